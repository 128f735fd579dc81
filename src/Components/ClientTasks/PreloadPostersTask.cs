using System;
using System.Collections;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// Puts in cache the posters requested while offline.
    /// </summary>
    public class PreloadPostersTask : ClientTask
    {
        protected override TaskItemModel InitTaskItemModel()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerator ProtectedRun()
        {
            throw new NotImplementedException();
        }
    }
}
