using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Components.Stage
{
    /// <summary>
    /// Moves a RectTransform between two positions.
    /// </summary>
    public class TweenRectTransform : MonoBehaviour
    {
        public Vector2 FromPosition;
        public Vector2 ToPosition;
        public TweenMethod Method;
        public UnityEvent OnCompleted = new UnityEvent();

        /// <summary>
        /// Seconds a run lasts.
        /// </summary>
        private const float Duration = 0.3f;

        /// <summary>
        /// Moves the RectTransform from where it is to ToPosition, then raises OnCompleted.
        /// </summary>
        public void DoRun()
        {
            StopAllCoroutines();
            StartCoroutine(Run());
        }

        private IEnumerator Run()
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            Vector2 start = rectTransform.anchoredPosition;
            for (float elapsed = 0; elapsed < Duration; elapsed += Time.deltaTime)
            {
                rectTransform.anchoredPosition = start + (ToPosition - start) * (elapsed / Duration);
                yield return null;
            }

            rectTransform.anchoredPosition = ToPosition;
            OnCompleted.Invoke();
        }
    }
}
