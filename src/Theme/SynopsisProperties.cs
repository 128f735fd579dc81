/*
 * Holds one settable string for the synopsis vertical position, with no parsing or checks.
 */
namespace Assets.Scripts.Theme
{
    public class SynopsisProperties
    {
        public string VerticalPosition { get; set; }
    }
}
