/*
 * Plain data for a device: its name, diagonal, width and height, with no behaviour.
 */
namespace Assets.Scripts.Helpers.ScreenHelpers
{
    public class PhysicalDeviceType
    {
        public string Name { get; set; }
        public float Diagonal { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
