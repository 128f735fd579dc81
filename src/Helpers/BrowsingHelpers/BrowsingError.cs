/*
 * Browsing failure reasons; AccessDenied is the only one.
 */
namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public enum BrowsingError
    {
        AccessDenied
    }
}
