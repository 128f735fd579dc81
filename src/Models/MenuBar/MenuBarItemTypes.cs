namespace Assets.Scripts.Models.MenuBar
{
    /// <summary>
    /// How the crossbar view draws an item.
    /// </summary>
    public enum MenuBarItemTypes
    {
        Button,
        Toggle,
        Tasks,
        ScrapErrors,
        ChooseUpdateSourceButton
    }
}
