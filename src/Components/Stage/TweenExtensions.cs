using System;
using UnityEngine;

namespace Assets.Scripts.Components.Stage
{
    /// <summary>
    /// Runs a component's tweens by name.
    /// </summary>
    public static class TweenExtensions
    {
        public static void RunTween(this Component component, string tweenName)
        {
            throw new NotImplementedException();
        }
    }
}
