/*
 * Wraps the search input field. value reads its text, or an empty string when no field is
 * assigned. IsUserTypingOnSearchField compares the event system's current selection with the
 * field. The handler for the static submit event is subscribed in Start, removed in OnDestroy, and
 * does nothing.
 */
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Search
{
    public class SearchComponent : MonoBehaviour
    {
        #region Unity Editor
        public InputField SearchInput;
        #endregion

        #region Mono
        void Start()
        {
            InputsController.OnSubmit += OnSubmitPerformed;
        }

        private void OnDestroy()
        {
            InputsController.OnSubmit -= OnSubmitPerformed;
        }
        #endregion

        #region Events
        private void OnSubmitPerformed(ViewComponent viewComponentSource)
        {
        }
        #endregion

        #region Public
        public string value
        {
            get
            {
                return (SearchInput != null) ? SearchInput.text : "";
            }
        }

        public bool IsUserTypingOnSearchField()
        {
            return (EventSystem.current.currentSelectedGameObject == SearchInput.gameObject);
        }
        #endregion
    }
}
