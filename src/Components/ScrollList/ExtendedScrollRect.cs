/*
 * Scroll view that ignores dragging and throttles wheel events. OnScroll passes wheel input to the
 * base scroll unless line-by-line mode is set, and raises OnScrolled at most once per
 * settings-driven frame delay. Each raised scroll turns off a sibling ScrollFollowSelection, and
 * LateUpdate turns it back on once more than two frames pass without one. An optional overlay is
 * shown on navigation key presses and hidden on mouse movement; subscribing happens in Start and
 * unsubscribing in OnDestroy.
 */
using System;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.ScrollList
{
    public class ExtendedScrollRect : ScrollRect
    {
        #region Unity Editor
        [SerializeField]
        private bool _scrollLineByLine = false;
        [SerializeField]
        private bool _allowScrollSensivityModification = false;
        [SerializeField]
        private GameObject _cachePreventMouseInteraction = null;
        #endregion

        #region Public
        public event Action<PointerEventData, bool> OnScrolled;

        /// <summary>
        /// These empty overrides mean dragging never moves the content through the base class.
        /// </summary>
        public override void OnBeginDrag(PointerEventData eventData) {}

        public override void OnDrag(PointerEventData eventData) {}

        public override void OnEndDrag(PointerEventData eventData){}

        protected override void Start()
        {
            _scrollFollowSelection = GetComponent<ScrollFollowSelection>();

            InputsController.Instance.OnMouseMove += HideCachePreventMouseInteraction;
            InputsController.Instance.OnAnyNavigationKeyPressed += ShowCachePreventMouseInteraction;
        }

        public override void OnScroll(PointerEventData data)
        {
            if (!_scrollLineByLine)
            {
                base.OnScroll(data);
            }
            // Throttle example: with a delay of d frames, a scroll raised on frame 100 blocks
            // further events until frame 100+d.
            if (Time.frameCount < _lastFrameScrolled + GetScrollSensivityFrameDelay())
            {
                return;
            }

            // Listeners get the mode flag. In line-by-line mode the base scroll was skipped above.
            OnScrolled?.Invoke(data, _scrollLineByLine);

            _lastFrameScrolled = Time.frameCount;

            if (_scrollFollowSelection != null) _scrollFollowSelection.enabled = false;
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            if (_scrollFollowSelection == null)
            {
                return;
            }
            // For example, a last raised scroll on frame 40 re-enables selection following on
            // frame 43.
            if (Time.frameCount > _lastFrameScrolled + 2)
            {
                _scrollFollowSelection.enabled = true;
            }
        }

        protected override void OnDestroy()
        {
            InputsController.Instance.OnMouseMove -= HideCachePreventMouseInteraction;
            InputsController.Instance.OnAnyNavigationKeyPressed -= ShowCachePreventMouseInteraction;
        }
        #endregion

        #region Private

        int _lastFrameScrolled;
        ScrollFollowSelection _scrollFollowSelection;

        /// <summary>
        /// The enum value itself is the frame delay. Medium is used when no setting is stored.
        /// Enum.Parse throws if the stored text names no member.
        /// </summary>
        private int GetScrollSensivityFrameDelay()
        {
            ScrollSensivityEnum scrollSensivity = ScrollSensivityEnum.Medium;

            if (ValvatroBusiness.Instance?.Settings?.ScrollSensivity != null)
            {
                scrollSensivity = (ScrollSensivityEnum)Enum.Parse(typeof(ScrollSensivityEnum), ValvatroBusiness.Instance.Settings.ScrollSensivity);
            }

            return (int)scrollSensivity;
        }

        private void ShowCachePreventMouseInteraction()
        {
            // The overlay is optional. Without one, these input events do nothing.
            if (_cachePreventMouseInteraction == null) return;

            _cachePreventMouseInteraction.SetActive(true);
        }

        private void HideCachePreventMouseInteraction()
        {
            if (_cachePreventMouseInteraction == null) return;

            _cachePreventMouseInteraction.SetActive(false);
        }

        #endregion
    }
}
