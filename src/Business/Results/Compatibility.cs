namespace Assets.Scripts.Business.Results
{
    /// <summary>
    /// Whether this client and a server can work together.
    /// </summary>
    public enum Compatibility
    {
        Ok,
        UpdateUnityNeeded,
        UpdateServerNeeded,
        NotReachable
    }
}
