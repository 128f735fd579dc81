namespace Assets.Scripts.Business.Auth
{
    /// <summary>
    /// Outcome of a step of the authentication sequence; anything but None stops the sequence.
    /// </summary>
    public enum ConnectErrorEnum
    {
        None,
        Failed,
        UnreachableServer,
        UnableToGetSettings,
        InitDatabaseFailed,
        UnableToFindUnityVersion,
        UpdateUnityNeeded,
        UpdateServerNeeded,
        UpdateNeedAdminRights,
        UnableToUpdateServer,
        HasToStopSequence,
        GoToAutoConnect
    }
}
