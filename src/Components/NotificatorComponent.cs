using System;
using UnityEngine;
using Valvatro.Api.Common;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Shows short notifications (a localisation key or a text) over the application.
    /// </summary>
    public class NotificatorComponent : MonoBehaviour
    {
        public static NotificatorComponent Instance { get; private set; }

        public NotificatorMode Mode { get; set; }

        private void Awake()
        {
            Instance = this;
        }

        public void Show(string keyOrText, NotificationType type)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows a notification that the media server sent with its state.
        /// </summary>
        public void ShowNotificationFromServer(Notification notification)
        {
            throw new NotImplementedException();
        }
    }
}
