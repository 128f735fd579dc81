using UnityEngine;

namespace Assets.Scripts.Components.Background
{
    /// <summary>
    /// Swaps the background or overlay pictures behind the menus.
    /// </summary>
    public class ImagesSwapperComponent : MonoBehaviour
    {
    }
}
