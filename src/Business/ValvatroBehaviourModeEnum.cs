namespace Assets.Scripts.Business
{
    /// <summary>
    /// The deployment mode, which limits what the user can do.
    /// </summary>
    public enum ValvatroBehaviourModeEnum
    {
        Standalone,
        Server,
        ReadOnly,
        FullReadOnly,
        Integrator,
        VideoRemote,
        ChildrenSchool,
        HealthFacility
    }
}
