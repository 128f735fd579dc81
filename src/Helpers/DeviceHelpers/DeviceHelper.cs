/*
 * Abstract Unity component that describes the running device: each platform subclass supplies
 * type, family, OS version and screen rotation, and whichever instance awakes last becomes the
 * static Instance.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.DeviceHelpers
{
    public abstract class DeviceHelper : MonoBehaviour
    {
        public abstract string DeviceType { get; }
        public abstract string DeviceFamily { get; }
        public abstract string OsVersion { get; }
        public abstract void SetScreenAutoRotate();

        public static DeviceHelper Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The default check rejects only a zero width or height; negative values are accepted.
        /// </summary>
        public virtual bool IsPictureSupported(int width, int height)
        {
            //by default, is supported if width and height are not 0
            if (width == 0 || height == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Null means no file limit unless a subclass overrides it.
        /// </summary>
        public virtual int? FileLimit => null;
    }
}
