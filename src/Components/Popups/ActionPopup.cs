using UnityEngine;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A popup of actions to choose from.
    /// </summary>
    public class ActionPopup : MonoBehaviour
    {
    }
}
