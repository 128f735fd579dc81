using UnityEngine;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// Sort bar of the menus, on the application controller's object.
    /// </summary>
    public class SortComponent : MonoBehaviour
    {
    }
}
