using UnityEngine;

namespace Assets.Scripts.Components.Stage
{
    /// <summary>
    /// Runs a component's tweens by name.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Runs the tweens named tweenName on the component's object and below it.
        /// </summary>
        public static void RunTween(this Component component, string tweenName)
        {
            foreach (TweenRectTransform tween in component.GetComponentsInChildren<TweenRectTransform>())
            {
                if (tween.name == tweenName)
                {
                    tween.DoRun();
                }
            }
        }
    }
}
