using UnityEngine;

namespace Assets.Scripts.Components.Demo
{
    /// <summary>
    /// The "get the product" screen.
    /// </summary>
    public class GetValvatroComponent : MonoBehaviour
    {
    }
}
