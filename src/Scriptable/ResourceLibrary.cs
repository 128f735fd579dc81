using UnityEngine;
using Valvatro.Api.Common;

namespace Assets.Scripts.Scriptable
{
    /// <summary>
    /// Names the button and selector prefabs each menu uses; the theme holds the prefabs by name.
    /// </summary>
    public class ResourceLibrary : ScriptableObject
    {
        public string GetButtonPrefab(MenuCode menuCode)
        {
            return menuCode + "Button";
        }

        public string GetSelectorPrefab(MenuCode menuCode)
        {
            return menuCode + "Selector";
        }
    }
}
