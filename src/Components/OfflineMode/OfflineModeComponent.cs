using System;
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Components.ClientTasks;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.OfflineMode
{
    /// <summary>
    /// View that puts the collection in cache before going offline.
    /// </summary>
    public class OfflineModeComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private Text _status = null;
        [SerializeField]
        private Button _cancelButton = null;

        private bool _isCanceled;

        private IEnumerator Start()
        {
            PopupControls.AddText(_cancelButton.transform, "Label", "Button.Cancel".TranslateText());
            _cancelButton.onClick.AddListener(() =>
            {
                _isCanceled = true;
                Destroy(gameObject);
            });
            _cancelButton.Select();

            // The posters of the collection go in the local cache, then the collection and key are
            // kept for the offline connection.
            _status.text = "OfflineMode.Caching".TranslateText();
            yield return gameObject.AddComponent<PreloadPostersTask>().Run();

            ValvatroBusiness.Instance.Configuration.CacheCollection = ValvatroBusiness.Instance.Collection;
            ValvatroBusiness.Instance.Configuration.CacheAuthKey = ValvatroBusiness.Instance.AuthKey;
            ValvatroBusiness.Instance.SaveConfiguration();
            Destroy(gameObject);
        }

        /// <summary>
        /// Waits until the view is gone; the callback gets true when the user cancelled.
        /// </summary>
        public IEnumerator WaitUntilDisposed(Action<bool> onDisposed)
        {
            while (this != null)
            {
                yield return null;
            }
            onDisposed?.Invoke(_isCanceled);
        }

        /// <summary>
        /// Escape closes the view.
        /// </summary>
        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            _isCanceled = true;
            Destroy(gameObject);
        }
    }
}
