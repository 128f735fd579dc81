namespace Assets.Scripts.Controllers.ToolTips
{
    /// <summary>
    /// One-time tips; the name is the key stored in the configuration once shown.
    /// </summary>
    public enum TooltipSequences
    {
        NewHomeMenu
    }
}
