using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Components.OfflineMode
{
    /// <summary>
    /// View that puts the collection in cache before going offline.
    /// </summary>
    public class OfflineModeComponent : MonoBehaviour
    {
        /// <summary>
        /// Waits until the view is gone; the callback gets true when the user cancelled.
        /// </summary>
        public IEnumerator WaitUntilDisposed(Action<bool> onDisposed)
        {
            throw new NotImplementedException();
        }
    }
}
