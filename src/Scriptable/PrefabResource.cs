using System;
using UnityEngine;

namespace Assets.Scripts.Scriptable
{
    /// <summary>
    /// A prefab of an asset, found by name.
    /// </summary>
    [Serializable]
    public class PrefabResource
    {
        public string Name;

        public GameObject Prefab;
    }
}
