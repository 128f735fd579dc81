/*
 * Binds the generic scroll list to ThemeElement items, with a ThemeSelectorComponent as the data
 * context.
 */
using Assets.Scripts.Components.ScrollList;
using Assets.Scripts.Components.SetPicture;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Components.Settings.Theme
{
    public class ScrollListThemeSelector : ScrollListComponent<ThemeElement, ThemeSelectorComponent>
    {
    }
}
