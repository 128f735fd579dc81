namespace Assets.Scripts.Helpers.UpdateHelpers
{
    /// <summary>
    /// Update channels, from the most stable to the least.
    /// </summary>
    public enum VersionChannel
    {
        Stable,
        Alpha
    }
}
