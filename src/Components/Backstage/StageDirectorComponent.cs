using UnityEngine;

namespace Assets.Scripts.Components.Backstage
{
    /// <summary>
    /// Drives the menu stages' entrance and exit animations.
    /// </summary>
    public class StageDirectorComponent : MonoBehaviour
    {
    }
}
