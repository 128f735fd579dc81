namespace Assets.Scripts.Helpers.UpdateHelpers
{
    /// <summary>
    /// The client versions offered by the update feed.
    /// </summary>
    public class AvailableVersionResult
    {
    }
}
