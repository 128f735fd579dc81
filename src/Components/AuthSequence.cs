using System;
using Assets.Scripts.Components.Auth;
using UnityEngine;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// The authentication view: runs the IAuthStep list, stopping on an error.
    /// </summary>
    public class AuthSequence : MonoBehaviour
    {
        public static AuthSequence Instance { get; private set; }

        public ConnectComponent ConnectComponent;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// From here on the user can no longer cancel the sequence.
        /// </summary>
        public void PreventCancellationFromUser()
        {
            throw new NotImplementedException();
        }
    }
}
