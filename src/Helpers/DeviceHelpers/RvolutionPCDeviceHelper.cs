/*
 * PC device helper that reads the model and operating system from Unity's SystemInfo, always
 * reports the family "Windows", and makes screen auto-rotation a no-op.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.DeviceHelpers
{
    public class RvolutionPCDeviceHelper : DeviceHelper
    {
        public override string DeviceType => SystemInfo.deviceModel;

        public override string DeviceFamily => "Windows";

        public override string OsVersion => SystemInfo.operatingSystem;

        public override void SetScreenAutoRotate()
        {
            //empty
        }
    }
}
