namespace Assets.Scripts.Models
{
    /// <summary>
    /// How a theme lays out the synopsis view.
    /// </summary>
    [System.Serializable]
    public class SynopsisSettings
    {
        /// <summary>
        /// Size in pixels the background pictures are loaded at.
        /// </summary>
        public int BackgroundWidth;

        public int BackgroundHeight;
    }
}
