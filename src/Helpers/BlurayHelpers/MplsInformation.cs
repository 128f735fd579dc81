namespace Assets.Scripts.Helpers.BlurayHelpers
{
    /// <summary>
    /// A Blu-ray playlist.
    /// </summary>
    public class MplsInformation
    {
    }
}
