/*
 * Five result values for playing, with None kept apart from Success.
 */
namespace Assets.Scripts.Helpers.PlayerHelpers
{
    public enum PlayErrorCode
    {
        None,
        Success,
        FileNotExists,
        VideoCanceled,
        VideoCanceledTooEarly
    }
}
