using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Components.Alert
{
    /// <summary>
    /// Popup showing a broadcast alert once.
    /// </summary>
    public class GlobalAlertComponent : MonoBehaviour
    {
        public void Prepare(string content, int index)
        {
            throw new NotImplementedException();
        }

        public IEnumerator WaitForClose()
        {
            throw new NotImplementedException();
        }
    }
}
