using UnityEngine;

namespace Assets.Scripts.Components.ScasError
{
    /// <summary>
    /// The popup that lists the media whose identification failed.
    /// </summary>
    public class ScasErrorPopupComponent : MonoBehaviour
    {
    }
}
