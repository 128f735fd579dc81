namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Steps of the screensaver state machine of RootController.
    /// </summary>
    public enum SleepState
    {
        Awake,
        FallingAsleep,
        NearlySleeping,
        Sleeping,
        Awaking,
        NearlyAwake
    }
}
