namespace Assets.Scripts.Components.Elements
{
    /// <summary>
    /// Kind of control a UiElement is drawn as.
    /// </summary>
    public enum UiElementTypes
    {
        Button
    }
}
