/*
 * When online, asks the server for its state and opens the task list if the server reports any
 * tasks. Offline it skips the call. Either way it reports no error.
 */
using System.Collections;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers.Applications;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class ShowTasksAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            if (!context.Configuration.IsOffline)
            {
                // state begins as a new StateResult rather than null; the null check below still
                // covers a callback that passes null.
                var state = new Valvatro.Api.Common.Results.StateResult();
                yield return ValvatroClient.GetState(result => state = result);
                if (state != null && state.TaskCount != 0)
                    ValvatroController.Instance.ShowTaskList(null);
            }
            context.CurrentConnectError = ConnectErrorEnum.None;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("AuthView.ShowTasks");
        }
    }
}
