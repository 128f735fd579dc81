namespace Assets.Scripts.Business
{
    /// <summary>
    /// Where a media is played: on this device, or on a player on the network.
    /// </summary>
    public enum PlayType
    {
        Natif,
        Remote
    }
}
