// Stand-in for the Unity engine: Screen (a 1920x1080 screen; SetResolution changes the reported size).
namespace UnityEngine
{
    public static class Screen
    {
        private static int _width = 1920;
        private static int _height = 1080;
        private static FullScreenMode _mode = FullScreenMode.FullScreenWindow;

        public static int width => _width;

        public static int height => _height;

        /// <summary>
        /// Fixed at 96 in this stub; Unity reports the display's DPI, or 0 when it cannot tell.
        /// </summary>
        public static float dpi => 96f;

        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static Resolution[] resolutions => new[] { currentResolution };

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static bool fullScreen
        {
            get { return _mode != FullScreenMode.Windowed; }
            set { _mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }

        public static FullScreenMode fullScreenMode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size is reported at once, while Unity applies the switch at the end of the
            // frame.
            _width = width;
            _height = height;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // The preferred refresh rate is ignored here; Unity applies it.
            SetResolution(width, height, fullscreen);
        }

        internal static void Reset()
        {
            _width = 1920;
            _height = 1080;
            _mode = FullScreenMode.FullScreenWindow;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
