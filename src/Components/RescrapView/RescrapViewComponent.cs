using Valvatro.Api.Common;
using UnityEngine;

namespace Assets.Scripts.Components.RescrapView
{
    /// <summary>
    /// View identifying a media again by hand.
    /// </summary>
    public class RescrapViewComponent : MonoBehaviour
    {
        public MediaScas Media { get; set; }
        public bool NeedTechnicalInformation { get; set; }
        public bool MoveFileBeforeRescrap { get; set; }
    }
}
