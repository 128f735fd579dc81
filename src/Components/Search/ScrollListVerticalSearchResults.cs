using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.ScrollList;

namespace Assets.Scripts.Components.Search
{
    /// <summary>
    /// Vertical scroll list of search results, with the search menu as its data context.
    /// </summary>
    public class ScrollListVerticalSearchResults : ScrollListComponent<VerticalSearchResultModel, SearchMenuComponent>
    {
    }
}
