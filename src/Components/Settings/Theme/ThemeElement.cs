/*
 * Plain data for one selectable theme: its display name and an optional preview sprite.
 */
using UnityEngine;

namespace Assets.Scripts.Components.Settings.Theme
{
    public class ThemeElement
    {
        public string Name;
        public Sprite Preview = null;
    }
}
