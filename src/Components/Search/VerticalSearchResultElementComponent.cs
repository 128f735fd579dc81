/*
 * A search result row that shows the model's name. When the model has a button, a click opens that
 * result through the parent list's data context; otherwise the row is not interactable.
 */
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.ScrollList;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Search
{
    /// <summary>
    /// A row of the search results: the result's name; Return opens it.
    /// </summary>
    public class VerticalSearchResultElementComponent : AbstractScrollListElementComponent<VerticalSearchResultModel, SearchMenuComponent>
    {
        public override void Refresh()
        {
            GetComponent<Text>().text = Model.Name;
            var button = GetComponent<Button>();
            // Listeners from an earlier Refresh are removed first, so a click opens only the
            // current model's result.
            button.onClick.RemoveAllListeners();
            button.interactable = Model.Button != null;
            if (Model.Button != null)
            {
                button.onClick.AddListener(() => ScrollListParent.DataContext.OpenResult(Model.Button));
            }
        }

        public override void Unfocused()
        {
        }

        public override void Focused()
        {
        }
    }
}
