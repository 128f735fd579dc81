/*
 * Starts background watchers once logged in. A one-off coroutine refreshes the media
 * identification error count, and ValvatroController calls GetApplicationState every three
 * seconds, starting immediately. The step itself finishes at once with no error.
 */
using System.Collections;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers.Applications;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class LaunchApplicationStateWatcherAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            // The identification errors' count is read once here; the polls read it again when it changes.
            ValvatroController.Instance.StartCoroutine(ValvatroController.Instance.MediaScasErrorManagerComponent.UpdateMediaScasErrorCount(null));
            // InvokeRepeating finds the method by its name string, so renaming GetApplicationState
            // on the controller stops the polling without any compile error.
            ValvatroController.Instance.InvokeRepeating("GetApplicationState", 0, 3);
            context.CurrentConnectError = ConnectErrorEnum.None;
            yield break;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("AuthView.LaunchBackgroundTasks");
        }
    }
}
