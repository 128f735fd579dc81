/*
 * Seven result values for a mount: Mounted, a plain Failed, and five specific causes.
 */
namespace Assets.Scripts.Helpers.PathHelpers
{
    public enum MountErrorCode
    {
        Mounted,
        Failed,
        FolderNotFound,
        DriveNotFound,
        BadHostName,
        BadSharedFolder,
        BadCredentials
    }
}
