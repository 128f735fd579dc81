namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// The search menu; data context of the vertical search result lists.
    /// </summary>
    public class SearchMenuComponent : BaseMenuComponent
    {
    }
}
