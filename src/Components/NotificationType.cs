namespace Assets.Scripts.Components
{
    /// <summary>
    /// Kind of a notification shown by NotificatorComponent.
    /// </summary>
    public enum NotificationType
    {
        Information,
        Warning,
        Error
    }
}
