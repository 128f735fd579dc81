using UnityEngine;

namespace Assets.Scripts.Components.UI
{
    /// <summary>
    /// A drop-down control; its Button opens the list.
    /// </summary>
    public class DropDown : MonoBehaviour
    {
        public UnityEngine.UI.Button Button;
    }
}
