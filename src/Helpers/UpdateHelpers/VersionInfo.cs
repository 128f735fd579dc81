namespace Assets.Scripts.Helpers.UpdateHelpers
{
    public class VersionInfo
    {
        public string Version { get; set; }
        public VersionChannel Channel { get; set; }
    }
}
