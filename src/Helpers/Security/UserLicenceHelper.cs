using System.Collections;
using System.Linq;
using Assets.Scripts.Business;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Helpers.Security
{
    public class UserLicenceHelper
    {
        /// <summary>
        /// Checks the user's licence again: the user leaves trial mode only while the cloud lists a
        /// licence token for the account.
        /// </summary>
        public IEnumerator CheckUserLicenceStatus()
        {
            TokensResult tokens = null;
            yield return ValvatroCloudClient.GetTokens(k => tokens = k);
            ValvatroBusiness.Instance.IsCurrentUserInTrialMode = tokens == null
                || !ErrorCode.NoError.Equals(tokens.ErrorCode)
                || tokens.Tokens == null
                || !tokens.Tokens.Any();
        }
    }
}
