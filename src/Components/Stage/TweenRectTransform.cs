using System;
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

        public void DoRun()
        {
            throw new NotImplementedException();
        }
    }
}
