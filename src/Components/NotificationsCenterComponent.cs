/*
 * Shows the server's notifications as text lines, newest first, in a view closed by its button or
 * by the cancel event. Start is a coroutine: it sets up the close button, waits until the client
 * call hands back its result through the callback, and then fills the content. A caller can yield
 * on WaitForClose to resume once the view has been destroyed.
 */
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// View listing the notifications received from the server.
    /// </summary>
    public class NotificationsCenterComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private Transform _content = null;
        [SerializeField]
        private Button _closeButton = null;

        private IEnumerator Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            _closeButton.Select();

            NotificationsResult result = null;
            yield return ValvatroClient.GetNotifications(k => result = k);
            // A null result, a missing array and an empty array all end with the single
            // empty-state line.
            if (result == null || result.Notifications == null || result.Notifications.Length == 0)
            {
                AddLine("NotificationsCenter.Empty".TranslateText());
                yield break;
            }
            // The latest notification comes first.
            for (int i = result.Notifications.Length - 1; i >= 0; i--)
            {
                AddLine(result.Notifications[i].Message);
            }
        }

        public IEnumerator WaitForClose()
        {
            // A destroyed component compares equal to null under Unity's overloaded equality, so
            // the loop ends on the first frame after the destruction takes effect.
            while (this != null)
            {
                yield return null;
            }
        }

        private void AddLine(string text)
        {
            var line = new GameObject("Notification");
            line.transform.SetParent(_content, false);
            line.AddComponent<Text>().text = text;
        }

        /// <summary>
        /// Escape closes the view.
        /// </summary>
        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            Destroy(gameObject);
        }
    }
}
