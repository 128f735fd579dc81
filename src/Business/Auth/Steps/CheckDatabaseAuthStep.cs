/*
 * Sends the names of the files found in the soundtrack folder to the server's database check; a
 * missing answer or an error code marks the step Failed, otherwise the answer is stored in the
 * shared context and the step reports None.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Components;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business.Auth.Steps
{
    /// <summary>
    /// Asks the server which of the local personal soundtracks its database no longer holds; the
    /// answer goes to the context for the soundtracks step.
    /// </summary>
    public class CheckDatabaseAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            // A missing folder sends an empty list instead of throwing; only file names are sent,
            // not full paths.
            string[] soundtracks = Directory.Exists(BusinessPath.SoundtrackPath)
                ? Directory.GetFiles(BusinessPath.SoundtrackPath).Select(Path.GetFileName).ToArray()
                : new string[0];

            CheckDatabaseResult result = null;
            // The callback fills result, so null after the yield means no answer came.
            yield return ValvatroClient.CheckDatabase(soundtracks, r => result = r);
            if (result == null || result.ErrorCode != Valvatro.Api.Common.ErrorCode.NoError)
            {
                context.CurrentConnectError = ConnectErrorEnum.Failed;
                yield break;
            }

            // Stored only on success, so a failed check leaves any earlier value in the context.
            context.CheckDatabaseResult = result;
            context.CurrentConnectError = ConnectErrorEnum.None;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return string.Format(LocalizationComponent.TranslateText("AuthView.CheckDatabase"), ValvatroBusiness.Instance.Configuration.LastCollectionUsedAlias);
        }
    }
}
