// Stand-in for the server API library: server menus, their buttons and the refresh orders for them.
using System;

namespace Valvatro.Api.Common
{
    /// <summary>
    /// One entry of a server menu (a media, a group, a playlist, a module entry...).
    /// </summary>
    public class Button
    {
        public Guid Id { get; set; }
        public ButtonType Type { get; set; }
        public string Text { get; set; }
        public string Container { get; set; }
        /// <summary>Season and episode as "SxE".</summary>
        public string Episode { get; set; }
        public string PersonalSoundtrackId { get; set; }
        public SeenState SeenState { get; set; }
        public bool IsAnimatedBackgroundEnabled { get; set; }
        public bool IsAllowedForChildren { get; set; }
        public bool IsVideoType { get; set; }
        /// <summary>A custom video (MediaType.Other).</summary>
        public bool IsCustomVideo { get; set; }
        public ModuleActionType Action { get; set; }
    }

    /// <summary>
    /// A button of the favourite scenes menu; Text is empty for a scene not yet named.
    /// </summary>
    public class FavouriteSceneButton : Button
    {
    }

    /// <summary>
    /// A changed button and where it must be added, refreshed or removed.
    /// </summary>
    public class ButtonRefresh
    {
        public Button Button { get; set; }
        public ActionToPerform[] ActionsToPerform { get; set; }
    }

    public class ActionToPerform
    {
        /// <summary>False: remove the button from the target menu.</summary>
        public bool IsInThisMenu { get; set; }
        public Guid TargetMenuId { get; set; }
        /// <summary>Negative: append at the end.</summary>
        public int PositionInMenu { get; set; }
    }

    /// <summary>
    /// A server menu: its identity and its buttons.
    /// </summary>
    public class Menu
    {
        public Guid Id { get; set; }
        public MenuCode Code { get; set; }
        public MenuName Name { get; set; }
        public Button[] Buttons { get; set; }
    }

    /// <summary>
    /// Sort and disabled filters stored for one menu name.
    /// </summary>
    public class MenuSortAndFilters
    {
        public string Sort { get; set; }
        public string[] DisabledFilters { get; set; }
    }
}
