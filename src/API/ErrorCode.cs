namespace Assets.Scripts.API
{
    /// <summary>
    /// Result code of the project's own HTTP API (and of the player's start request).
    /// The spellings of success are one value.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,
        Ok = 0,
        None = 0,
        Failed,
        Exist
    }
}
