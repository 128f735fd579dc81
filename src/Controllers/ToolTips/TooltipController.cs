using UnityEngine;

namespace Assets.Scripts.Controllers.ToolTips
{
    /// <summary>
    /// Shows the tooltips of the application; added to the root object at start.
    /// </summary>
    public class TooltipController : MonoBehaviour
    {
    }
}
