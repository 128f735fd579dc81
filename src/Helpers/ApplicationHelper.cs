/*
 * Reports whether the code runs inside the Unity editor rather than a built player.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class ApplicationHelper
    {
        public static bool IsRunningInEditor
        {
            get { return Application.isEditor; }
        }
    }
}
