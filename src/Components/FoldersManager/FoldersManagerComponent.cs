using UnityEngine;

namespace Assets.Scripts.Components.FoldersManager
{
    /// <summary>
    /// The view that manages the library folders.
    /// </summary>
    public class FoldersManagerComponent : MonoBehaviour
    {
    }
}
