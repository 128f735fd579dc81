namespace Assets.Scripts.Components.Stage
{
    /// <summary>
    /// How a tween uses its positions.
    /// </summary>
    public enum TweenMethod
    {
        To
    }
}
