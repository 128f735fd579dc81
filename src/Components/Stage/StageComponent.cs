using UnityEngine;

namespace Assets.Scripts.Components.Stage
{
    /// <summary>
    /// One animated stage of a menu (set up in the prefab).
    /// </summary>
    public class StageComponent : MonoBehaviour
    {
    }
}
