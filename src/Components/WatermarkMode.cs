namespace Assets.Scripts.Components
{
    /// <summary>
    /// What the watermark shows.
    /// </summary>
    public enum WatermarkMode
    {
        None,
        Interpreter
    }
}
