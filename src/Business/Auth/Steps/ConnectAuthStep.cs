using System.Collections;
using Assets.Scripts.Components;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business.Auth.Steps
{
    /// <summary>
    /// The connect stage: tells the server the collection used, asks it whether it is alive (its
    /// versions go to the context), then signs the saved account in and takes its roles.
    /// </summary>
    public class ConnectAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            ValvatroClient.Collection = context.Configuration.LastCollectionUsed;
            IsAliveResult isAlive = null;
            yield return ValvatroClient.IsAlive(r => isAlive = r);
            if (isAlive == null)
            {
                context.CurrentConnectError = ConnectErrorEnum.UnreachableServer;
                yield break;
            }

            context.IsAliveInformation = isAlive;

            AuthResult auth = null;
            yield return ValvatroClient.Auth(context.Configuration.Email, context.Configuration.AuthKey, r => auth = r);
            if (auth == null || auth.ErrorCode != Valvatro.Api.Common.ErrorCode.NoError)
            {
                context.CurrentConnectError = ConnectErrorEnum.Failed;
                yield break;
            }

            ValvatroBusiness.Instance.RoleNames = auth.RoleNames;
            context.CurrentConnectError = ConnectErrorEnum.None;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return string.Format(LocalizationComponent.TranslateText("AuthView.Connect"), context.Configuration.ServerName);
        }
    }
}
