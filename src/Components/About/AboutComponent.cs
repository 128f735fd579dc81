using UnityEngine;

namespace Assets.Scripts.Components.About
{
    /// <summary>
    /// The About view.
    /// </summary>
    public class AboutComponent : MonoBehaviour
    {
    }
}
