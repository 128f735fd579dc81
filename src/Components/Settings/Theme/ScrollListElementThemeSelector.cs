/*
 * One row of the theme list. When its CustomButton gains selection, Focused sends this row's theme
 * name and preview to the parent selector's DataContext to be shown. A click asks the stored
 * context to validate the row's ThemeElement. Refresh runs when a model is bound: it registers
 * with the layout grid, recalculates the grid, copies the name into the label and caches the
 * parent's DataContext into _context, and the click handler uses that field.
 */
using Assets.Scripts.Components.ScrollList;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Settings.Theme
{
    public class ScrollListElementThemeSelector : AbstractScrollListElementComponent<ThemeElement, ThemeSelectorComponent>
    {
        #region Fields

        [SerializeField]
        private GameObject _selector;
        [SerializeField]
        private Text _label;
        private Sprite _preview = null;
        [SerializeField]
        private Components.Layout.LayoutGridElement _gridElement;
        [SerializeField]
        private ThemeSelectorComponent _context;
        #endregion

        #region Methods

        private void Start()
        {
            // The handlers are attached once in Start, so later Refresh calls that rebind the
            // model keep the same handlers. The int argument of OnClick is ignored.
            GetComponent<CustomButton>().OnSelected += Focused;
            GetComponent<CustomButton>().OnClick += ScrollListElementThemeSelector_OnClick;
        }

        private void ScrollListElementThemeSelector_OnClick(int obj)
        {
            _context.Validate(Model);
        }

        public override void Focused()
        {
            ScrollListParent.DataContext.ChangeThemePreview(Model.Name, Model.Preview);
        }

        public override void Refresh()
        {
            _gridElement.RegisterToHandler();
            _gridElement.Recalculate();
            _label.text = Model.Name;
            _preview = Model.Preview;
            _context = ScrollListParent.DataContext;
        }

        public override void Unfocused()
        {
        }
        #endregion
    }
}
