using UnityEngine;

namespace Assets.Scripts.Components.ScrollList
{
    /// <summary>
    /// Scrolls its ScrollRect so the selected element stays in view, while enabled.
    /// </summary>
    public class ScrollFollowSelection : MonoBehaviour
    {
    }
}
