/*
 * When the server runs in the cloud, asks the cloud client to save the database for the current
 * auth key and collection. In every case the step reports no error, whatever the save returned.
 * The status message reuses the check-database text with the last collection alias.
 */
using System.Collections;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common.Results;
using Valvatro.Api.Common.UdpMessage;

namespace Assets.Scripts.Business.Auth.Steps
{
    class SaveDatabaseInCloudAuthStep : IAuthStep
    {
        AuthSequenceContext _context;
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            _context = context;
            // Any runtime type other than Cloud skips the save entirely.
            if (ValvatroBusiness.Instance.Configuration.ServerRuntimeType != ServerRuntimeType.Cloud)
            {
                _context.CurrentConnectError = ConnectErrorEnum.None;
                yield break;
            }

            SaveDatabaseInCloudResult result = null;
            yield return ValvatroCloudClient.SaveDatabaseInCloud(ValvatroBusiness.Instance.AuthKey, ValvatroBusiness.Instance.Collection, k => result = k);

            _context.CurrentConnectError = ConnectErrorEnum.None;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return string.Format(LocalizationComponent.TranslateText("AuthView.CheckDatabase"), ValvatroBusiness.Instance.Configuration.LastCollectionUsedAlias);
        }
    }
}
