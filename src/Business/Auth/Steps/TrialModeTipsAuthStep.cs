/*
 * For a user in trial mode who has no folders yet, starts the trial tip with a three-second delay.
 * The step finishes at once with no error.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers.Applications;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class TrialModeTipsAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            DisplayTip();
            context.CurrentConnectError = ConnectErrorEnum.None;
            yield break;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("");
        }

        void DisplayTip()
        {
            if (!ValvatroBusiness.Instance.IsCurrentUserInTrialMode || ValvatroBusiness.Instance.Settings.Folders.Any())
                return;
            // The call is not awaited, so the step does not wait for the tip to appear.
            ValvatroController.Instance.StartTrialTipWithDelay(3);
        }
    }
}
