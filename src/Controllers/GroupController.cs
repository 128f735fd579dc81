/*
 * Runs the group actions for the application controller as coroutines. Each action reads menus
 * from the server, lets the user choose through MultipleSelectionHelper or type a name through
 * CategoryHelper, then sends one add, remove, create or rename request through
 * CategoryHelper.ApplyCoroutine. A failed read, a cancelled choice, an empty selection or a null
 * name ends the coroutine with no request. DeleteFromGroupCoroutine takes the group from the last
 * menu opened in MenuManagerComponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.PutInCache;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Puts items into groups for the application controller.
    /// </summary>
    public class GroupController
    {
        private readonly ValvatroController _controller;
        private readonly LoadingOverlayComponent _overlay;

        public GroupController(ValvatroController controller, LoadingOverlayComponent overlay)
        {
            _controller = controller;
            _overlay = overlay;
        }

        /// <summary>
        /// Lets the user put the selected item into a group.
        /// </summary>
        public IEnumerator GroupSelectedCoroutine(Button selected)
        {
            MenuResult groups = null;
            yield return ValvatroClient.GetGroups(k => groups = k);
            if (groups == null || groups.ErrorCode != ErrorCode.Ok) yield break;

            // The last line creates a new group for the item.
            var create = new Button { Id = Guid.Empty, Text = "Groups.CreateGroup" };
            Button chosen = null;
            // A cancelled choice leaves chosen null.
            yield return _controller.MultipleSelectionHelper.ChooseCoroutine("Groups.GroupItem", groups.Menu.Buttons.Concat(new[] { create }), k => chosen = k);
            if (chosen == null) yield break;

            // Any existing group adds the item at once; only the extra create line asks for a
            // name.
            if (chosen != create)
            {
                yield return _controller.CategoryHelper.ApplyCoroutine(k => ValvatroClient.AddToGroup(chosen.Id, new[] { selected.Id }, k));
                yield break;
            }

            string name = null;
            // The prompt is built from the title and label keys and the item's text.
            yield return _controller.CategoryHelper.AskNameCoroutine("Groups.CreateGroup", "Groups.Name", selected.Text, k => name = k);
            if (name == null) yield break;
            yield return _controller.CategoryHelper.ApplyCoroutine(k => ValvatroClient.CreateGroup(name, new[] { selected.Id }, k));
        }

        public IEnumerator RenameGroupCoroutine(Button group)
        {
            string name = null;
            yield return _controller.CategoryHelper.AskNameCoroutine("Groups.RenameGroup", "Groups.Name", group.Text, k => name = k);
            if (name == null) yield break;
            yield return _controller.CategoryHelper.ApplyCoroutine(k => ValvatroClient.RenameGroup(group.Id, name, k));
        }

        /// <summary>
        /// Takes the item out of the group whose menu is open.
        /// </summary>
        public IEnumerator DeleteFromGroupCoroutine(Button selected)
        {
            // The group is whichever menu was opened last when this runs.
            var group = MenuManagerComponent.Instance.LastMenuComponent.MenuModel;
            yield return _controller.CategoryHelper.ApplyCoroutine(k => ValvatroClient.RemoveFromGroup(group.Id, new[] { selected.Id }, k));
        }

        /// <summary>
        /// The media not yet in the group; the marked ones are added.
        /// </summary>
        public IEnumerator MultipleAddToGroupCoroutine(Button group)
        {
            MenuResult all = null;
            MenuResult content = null;
            // The two reads run one after the other, and both must succeed.
            yield return ValvatroClient.GetAllMedias(ValvatroBusiness.Instance.IsParentalControlActive, k => all = k);
            yield return ValvatroClient.GetMenu(group.Id, MenuType.Video, ValvatroBusiness.Instance.IsParentalControlActive, k => content = k);
            if (all == null || all.ErrorCode != ErrorCode.Ok || content == null || content.ErrorCode != ErrorCode.Ok) yield break;

            List<Button> selected = null;
            // Keeps media whose id is in no group entry. For example, all holding A, B, C and the
            // group holding B gives A and C.
            var candidates = all.Menu.Buttons.Where(m => content.Menu.Buttons.All(c => c.Id != m.Id));
            // No media is marked beforehand.
            yield return _controller.MultipleSelectionHelper.SelectCoroutine("Groups.AddToGroup", candidates, new Guid[0], k => selected = k);
            if (selected == null || selected.Count == 0) yield break;
            // All marked ids go in a single request.
            yield return _controller.CategoryHelper.ApplyCoroutine(k => ValvatroClient.AddToGroup(group.Id, selected.Select(b => b.Id).ToArray(), k));
        }

        /// <summary>
        /// The media of the group; the marked ones are removed.
        /// </summary>
        public IEnumerator MultipleRemoveFromGroupCoroutine(Button group)
        {
            MenuResult content = null;
            yield return ValvatroClient.GetMenu(group.Id, MenuType.Video, ValvatroBusiness.Instance.IsParentalControlActive, k => content = k);
            if (content == null || content.ErrorCode != ErrorCode.Ok) yield break;

            List<Button> selected = null;
            yield return _controller.MultipleSelectionHelper.SelectCoroutine("Groups.RemoveFromGroup", content.Menu.Buttons, new Guid[0], k => selected = k);
            if (selected == null || selected.Count == 0) yield break;
            yield return _controller.CategoryHelper.ApplyCoroutine(k => ValvatroClient.RemoveFromGroup(group.Id, selected.Select(b => b.Id).ToArray(), k));
        }
    }
}
