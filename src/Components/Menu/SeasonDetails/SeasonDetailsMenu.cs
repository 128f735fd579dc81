namespace Assets.Scripts.Components.Menu.SeasonDetails
{
    /// <summary>
    /// Detail page of a TV show season.
    /// </summary>
    public class SeasonDetailsMenu : BaseMenuComponent
    {
    }
}
