using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// View listing the notifications received from the server.
    /// </summary>
    public class NotificationsCenterComponent : MonoBehaviour
    {
        public IEnumerator WaitForClose()
        {
            throw new NotImplementedException();
        }
    }
}
