namespace Assets.Scripts.Components.Stage
{
    /// <summary>
    /// Side towards which a view slides out.
    /// </summary>
    public enum AnimationDirection
    {
        OnLeft,
        OnRight
    }
}
