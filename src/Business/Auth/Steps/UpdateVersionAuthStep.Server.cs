using System.Collections;

namespace Assets.Scripts.Business.Auth.Steps
{
    public partial class UpdateVersionAuthStep
    {
        /// <summary>
        /// The server is older than this client needs: asks whether to update it, then updates it.
        /// </summary>
        private IEnumerator CheckUpdateServer()
        {
            yield return AskServerUpdate();
            if (_context.CurrentConnectError == ConnectErrorEnum.None)
            {
                yield return StartServerDownload();
            }
        }
    }
}
