/*
 * Screen metrics for layout scaling. Sizes are scaled from a 1920×1080 reference, and a physical
 * device description (diagonal in inches plus pixel size) gives a dpi estimate. In the editor a
 * fixed list of device profiles is exposed, and CurrentDevice falls back to the first one. On a
 * real screen the static constructor builds CurrentDevice from the screen's pixels and dpi, and
 * DeviceTypes stays null.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.ScreenHelpers
{
	public static class ScreenHelper
	{
		public static float ScreenDpi = Screen.dpi;

		/// <summary>
		/// Reference design resolution that AjustWidthHeightToCurrentScreenSize scales from.
		/// </summary>
		public static int ReferenceWidth = 1920;
		public static int ReferenceHeight = 1080;

		/// <summary>
		/// Filled only in the editor; outside it this remains null.
		/// </summary>
		public static PhysicalDeviceType[] DeviceTypes
		{
			get;
			private set;
		}

		private static PhysicalDeviceType _currentDevice;

		static ScreenHelper()
		{
			// The editor branch returns early, leaving CurrentDevice unset so its getter picks the
			// first profile.
			if (ApplicationHelper.IsRunningInEditor)
			{
				DeviceTypes = new PhysicalDeviceType[]
				{
					new PhysicalDeviceType { Name = "Player 4K", Diagonal = 9.1787f, Width = 1280, Height = 720}, 
					new PhysicalDeviceType { Name = "Player 4K HDR", Diagonal = 9.1787f, Width = 1920, Height = 1080}, 
					new PhysicalDeviceType { Name = "5k", Diagonal = 27.0f, Width = 5120, Height = 2880},
					new PhysicalDeviceType { Name = "HD", Diagonal = 15.0f, Width = 1366, Height = 768},
					new PhysicalDeviceType { Name = "iPhone X", Diagonal = 5.8f, Width = 2436, Height = 1125}, 
					new PhysicalDeviceType { Name = "iPhone 6+", Diagonal = 5.5f, Width = 2208, Height = 1242}, 
					new PhysicalDeviceType { Name = "iPhone 6 et 7", Diagonal = 4.7f, Width = 1334, Height = 750}, 
					new PhysicalDeviceType { Name = "iPhone 5", Diagonal = 4.0f, Width = 1136, Height = 640}, 
					new PhysicalDeviceType { Name = "iPad 9.7", Diagonal = 9.7f, Width = 2048, Height = 1536}, 
					new PhysicalDeviceType { Name = "iPad 12.9", Diagonal = 12.9f, Width = 2732, Height = 2048}, 
					new PhysicalDeviceType { Name = "LG6", Diagonal = 5.7f, Width = 2880, Height = 1440}, 
					new PhysicalDeviceType { Name = "Galaxy S7 S6", Diagonal = 5.1f, Width = 2560, Height = 1440}, 
					new PhysicalDeviceType { Name = "Galaxy S5", Diagonal = 5.1f, Width = 1920, Height = 1080}, 
					new PhysicalDeviceType { Name = "Xperia 25", Diagonal = 4.6f, Width = 1280, Height = 720}, 
					new PhysicalDeviceType { Name = "Archos", Diagonal = 4.0f, Width = 800, Height = 480}, 
				};
				return;
			}

			// ScreenDpi is read here, inside the static constructor, so its initializer takes the
			// screen's dpi before any code can assign it.
			Vector2 dimensions = GetCurrentScreenDimensionsInInches();
			// Continuing the example, sqrt(12² + 6.75²) = sqrt(189.5625) ≈ 13.77 inches.
			float diagonal = GetCurrentScreenDiagonalFromDimensionInInches(dimensions.x, dimensions.y);
			CurrentDevice = new PhysicalDeviceType {Name = "", Diagonal = diagonal, Width = Screen.width, Height = Screen.height};
		}

		/// <summary>
		/// Get / Set current device.
		/// If null, falls back to the first device type
		/// </summary>
		public static PhysicalDeviceType CurrentDevice
		{
			get
			{
				// Lazily falls back to the first listed profile; the list only exists in the
				// editor.
				if (_currentDevice == null)
				{
					_currentDevice = DeviceTypes[0];
				}
				return _currentDevice;
			}
			set { _currentDevice = value; }
		}

		private static Vector2 GetCurrentScreenDimensionsInInches()
		{
			return new Vector2(Screen.width / ScreenDpi, Screen.height / ScreenDpi);
		}

		private static float GetCurrentScreenDiagonalFromDimensionInInches(float width, float height)
		{
			return Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height, 2));
		}

		/// <summary>
		/// Divides the pixel diagonal by the inch diagonal: 3000×4000 pixels on a 5-inch diagonal
		/// gives 5000 / 5 = 1000 dpi.
		/// </summary>
		public static float GetDpiFromResolutionAndScreenDiag()
		{
			Vector2 res = new Vector2(CurrentDevice.Width, CurrentDevice.Height);
			return res.magnitude / CurrentDevice.Diagonal;
		}

		public static Vector2 AjustWidthHeightToCurrentScreenSize(int width, int height)
		{
			// Scales each axis independently, casting to float first to avoid integer division: on
			// a 1280×720 screen, 300×90 at the reference size becomes 200×60.
			return new Vector2((float)Screen.width*width/ReferenceWidth, (float)Screen.height*height/ReferenceHeight);
		}
	}
}
