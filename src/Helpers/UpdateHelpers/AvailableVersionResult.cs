namespace Assets.Scripts.Helpers.UpdateHelpers
{
    /// <summary>
    /// The client versions offered by the update feed, oldest first.
    /// </summary>
    public class AvailableVersionResult
    {
        public VersionInfo[] Versions { get; set; }
    }
}
