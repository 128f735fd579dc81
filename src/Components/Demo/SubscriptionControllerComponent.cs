using System;
using System.Collections;
using UnityEngine;
using ErrorCode = Valvatro.Api.Common.ErrorCode;

namespace Assets.Scripts.Components.Demo
{
    /// <summary>
    /// Subscription popup: tells why a licence is needed and lets the user subscribe.
    /// </summary>
    public class SubscriptionControllerComponent : MonoBehaviour
    {
        public void InitDisclaimers(ErrorCode errorCode)
        {
            throw new NotImplementedException();
        }

        public void SetVisibility(bool isVisible)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Waits until the popup closes; the callback gets true when the user subscribed.
        /// </summary>
        public IEnumerator WaitForClose(Action<bool> onResult)
        {
            throw new NotImplementedException();
        }
    }
}
