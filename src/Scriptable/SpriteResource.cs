using System;
using UnityEngine;

namespace Assets.Scripts.Scriptable
{
    /// <summary>
    /// A sprite of an asset, found by name.
    /// </summary>
    [Serializable]
    public class SpriteResource
    {
        public string Name;

        public Sprite Sprite;
    }
}
