namespace Assets.Scripts.Components.ScrollList
{
    /// <summary>
    /// Scroll wheel sensitivity (stored by name in the settings); the value is the number of frames
    /// to wait between two scroll events.
    /// </summary>
    public enum ScrollSensivityEnum
    {
        Medium = 5
    }
}
