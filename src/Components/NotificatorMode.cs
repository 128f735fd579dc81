namespace Assets.Scripts.Components
{
    /// <summary>
    /// Whether NotificatorComponent shows the notifications (Verbose) or keeps them quiet (Silent).
    /// </summary>
    public enum NotificatorMode
    {
        Verbose,
        Silent
    }
}
