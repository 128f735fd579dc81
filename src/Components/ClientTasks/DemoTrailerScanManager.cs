using System;
using System.Collections;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// Scans the demo trailer folders.
    /// </summary>
    public class DemoTrailerScanManager
    {
        public IEnumerator ScanDemoTrailerFoldersCoroutine()
        {
            throw new NotImplementedException();
        }
    }
}
