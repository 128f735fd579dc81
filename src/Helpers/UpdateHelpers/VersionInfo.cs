namespace Assets.Scripts.Helpers.UpdateHelpers
{
    /// <summary>
    /// A client version of the update feed.
    /// </summary>
    public class VersionInfo
    {
        public string Version { get; set; }
        public VersionChannel Channel { get; set; }

        /// <summary>
        /// Where its installer is downloaded from.
        /// </summary>
        public string Url { get; set; }
    }
}
