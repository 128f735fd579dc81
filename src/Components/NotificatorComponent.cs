using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Valvatro.Api.Common;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Shows short notifications (a localisation key or a text) over the application.
    /// </summary>
    public class NotificatorComponent : MonoBehaviour
    {
        /// <summary>
        /// Seconds a notification stays on screen.
        /// </summary>
        private const float DisplaySeconds = 5f;

        public static NotificatorComponent Instance { get; private set; }

        public NotificatorMode Mode { get; set; }

        private readonly HashSet<Guid> _shownServerNotifications = new HashSet<Guid>();

        private void Awake()
        {
            Instance = this;
        }

        public void Show(string keyOrText, NotificationType type)
        {
            if (Mode == NotificatorMode.Silent)
            {
                return;
            }

            var notification = new GameObject("Notification" + type);
            notification.transform.SetParent(transform);
            notification.AddComponent<Text>().text = type + ": " + LocalizationComponent.TranslateText(keyOrText);
            Destroy(notification, DisplaySeconds);
        }

        /// <summary>
        /// Shows a notification that the media server sent with its state, once.
        /// </summary>
        public void ShowNotificationFromServer(Notification notification)
        {
            if (_shownServerNotifications.Add(notification.Id))
            {
                Show(notification.Message, NotificationType.Information);
            }
        }
    }
}
