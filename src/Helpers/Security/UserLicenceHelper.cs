using System;
using System.Collections;

namespace Assets.Scripts.Helpers.Security
{
    public class UserLicenceHelper
    {
        /// <summary>
        /// Checks the user's licence again.
        /// </summary>
        public IEnumerator CheckUserLicenceStatus()
        {
            throw new NotImplementedException();
        }
    }
}
