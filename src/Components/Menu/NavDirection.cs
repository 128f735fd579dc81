namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// A side of a selectable that navigation leaves from.
    /// </summary>
    public enum NavDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
