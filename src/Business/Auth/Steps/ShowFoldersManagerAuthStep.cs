/*
 * Waits one frame, then reports no error, with a status message about folder settings.
 */
using System.Collections;
using Assets.Scripts.Components;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class ShowFoldersManagerAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            yield return null;
            context.CurrentConnectError = ConnectErrorEnum.None;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("AuthView.ShowFolderSettings");
        }
    }
}
