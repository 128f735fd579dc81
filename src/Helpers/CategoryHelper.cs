/*
 * Runs the category actions of the user interface as coroutines. Each action asks the user through
 * a name popup, a yes/no popup or a multiple selection. It stops quietly when the user backs out
 * or a fetch fails. Otherwise it sends one server call through ApplyCoroutine, which reloads the
 * open menus only on success. Popups come from Prefabs and selection dialogs from
 * ValvatroController's MultipleSelectionHelper, so both singletons must exist before any coroutine
 * starts. The nested yields are awaited only when the coroutine is run through Unity's coroutine
 * runner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// The user's categories: create, rename, delete, move, reset, the categories of a media, the
    /// media of a category. Each change reloads the open menus.
    /// </summary>
    public class CategoryHelper
    {
        /// <summary>
        /// Looked up on every use, never cached.
        /// </summary>
        private static MultipleSelectionHelper Selection
        {
            get { return ValvatroController.Instance.MultipleSelectionHelper; }
        }

        public IEnumerator CreateCategoryCoroutine()
        {
            string name = null;
            yield return AskNameCoroutine("CustomCategory.CreateCategory", "CustomCategory.Name", string.Empty, k => name = k);
            // Null means the popup closed without a usable name; nothing is sent.
            if (name == null) yield break;
            yield return ApplyCoroutine(k => ValvatroClient.CreateCategory(name, k));
        }

        public IEnumerator EditCategoryCoroutine(Button category)
        {
            string name = null;
            yield return AskNameCoroutine("CustomCategory.EditCategory", "CustomCategory.Name", category.Text, k => name = k);
            if (name == null) yield break;
            // Only the category's Id is sent; its Text serves only as the popup's starting value.
            yield return ApplyCoroutine(k => ValvatroClient.RenameCategory(category.Id, name, k));
        }

        public IEnumerator DeleteCategoryCoroutine(Button category)
        {
            bool confirmed = false;
            // confirmed turns true only through the popup's yes callback.
            yield return ConfirmCoroutine("CustomCategory.DeleteCategory", "CustomCategory.DeleteCategoryDisclaimer", () => confirmed = true);
            if (!confirmed) yield break;
            yield return ApplyCoroutine(k => ValvatroClient.DeleteCategory(category.Id, k));
        }

        /// <summary>
        /// The category takes the place of the one chosen among the open menu's categories.
        /// </summary>
        public IEnumerator MoveCategoryCoroutine(Button category)
        {
            // Captured before the choice, so the index sent is the target's position in this
            // snapshot. For example, with [A, B, C], choosing A sends 0.
            var categories = MenuManagerComponent.Instance.LastMenuComponent.CurrentOrdering;
            Button target = null;
            yield return Selection.ChooseCoroutine("CustomCategory.MoveCategory", categories, k => target = k);
            if (target == null) yield break;
            yield return ApplyCoroutine(k => ValvatroClient.MoveCategory(category.Id, categories.IndexOf(target), k));
        }

        public IEnumerator ResetCategoriesCoroutine()
        {
            bool confirmed = false;
            yield return ConfirmCoroutine("CustomCategory.ResetCategories", "CustomCategory.ResetCategoriesDisclaimer", () => confirmed = true);
            if (!confirmed) yield break;
            // ResetCategories already has the call shape, so it is passed as it is.
            yield return ApplyCoroutine(ValvatroClient.ResetCategories);
        }

        /// <summary>
        /// Every category, those of the media marked; the media belongs to the ones confirmed.
        /// </summary>
        public IEnumerator EditCategoryLinksCoroutine(Button media)
        {
            MenuResult all = null;
            MenuResult linked = null;
            // The two lists are fetched one after the other. The first call passes no media id and
            // the second the media's id, whose results are the ones marked at the start.
            yield return ValvatroClient.GetCategories(null, k => all = k);
            yield return ValvatroClient.GetCategories(media.Id, k => linked = k);
            // Any missing or failed result ends the coroutine without a message.
            if (all == null || all.ErrorCode != ErrorCode.Ok || linked == null || linked.ErrorCode != ErrorCode.Ok) yield break;

            List<Button> selected = null;
            // Preselection is matched by Id.
            yield return Selection.SelectCoroutine("ContextMenu.EditCategoryLinks", all.Menu.Buttons, linked.Menu.Buttons.Select(b => b.Id), k => selected = k);
            if (selected == null) yield break;
            // An empty selection is still sent, unlike in the add and remove flows.
            yield return ApplyCoroutine(k => ValvatroClient.SetMediaCategories(media.Id, selected.Select(b => b.Id).ToArray(), k));
        }

        public IEnumerator CategoryToVideoTypeCoroutine(Button category)
        {
            yield return ApplyCoroutine(k => ValvatroClient.SwitchCategoryVideoType(category.Id, k));
        }

        /// <summary>
        /// The media not yet in the category; the marked ones are added.
        /// </summary>
        public IEnumerator MultipleAddToCategoryCoroutine(Button category)
        {
            MenuResult all = null;
            MenuResult content = null;
            // Both lists use the parental control flag as it stands when the call starts.
            yield return ValvatroClient.GetAllMedias(ValvatroBusiness.Instance.IsParentalControlActive, k => all = k);
            yield return ValvatroClient.GetMenu(category.Id, MenuType.Video, ValvatroBusiness.Instance.IsParentalControlActive, k => content = k);
            if (all == null || all.ErrorCode != ErrorCode.Ok || content == null || content.ErrorCode != ErrorCode.Ok) yield break;

            List<Button> selected = null;
            // Keeps the media whose Id appears nowhere in the category; each media is compared
            // with every item of the category.
            var candidates = all.Menu.Buttons.Where(m => content.Menu.Buttons.All(c => c.Id != m.Id));
            yield return Selection.SelectCoroutine("Category.AddToCategory", candidates, new Guid[0], k => selected = k);
            // A cancelled or empty selection sends nothing.
            if (selected == null || selected.Count == 0) yield break;
            yield return ApplyCoroutine(k => ValvatroClient.AddToCategory(category.Id, selected.Select(b => b.Id).ToArray(), k));
        }

        /// <summary>
        /// The media of the category; the marked ones are removed.
        /// </summary>
        public IEnumerator MultipleRemoveFromCategoryCoroutine(Button category)
        {
            MenuResult content = null;
            yield return ValvatroClient.GetMenu(category.Id, MenuType.Video, ValvatroBusiness.Instance.IsParentalControlActive, k => content = k);
            if (content == null || content.ErrorCode != ErrorCode.Ok) yield break;

            List<Button> selected = null;
            // Nothing is preselected, so only the media the user marks are removed.
            yield return Selection.SelectCoroutine("Category.RemoveFromCategory", content.Menu.Buttons, new Guid[0], k => selected = k);
            if (selected == null || selected.Count == 0) yield break;
            yield return ApplyCoroutine(k => ValvatroClient.RemoveFromCategory(category.Id, selected.Select(b => b.Id).ToArray(), k));
        }

        /// <summary>
        /// A text popup starting from the current name; onName gets the trimmed name, or nothing
        /// when the popup is closed (an empty name is refused by the popup).
        /// </summary>
        public IEnumerator AskNameCoroutine(string titleKey, string placeHolderKey, string current, Action<string> onName)
        {
            SimpleNamer namer = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleNamer>("ContextualViews/PopupWindows/OutlinedNameChoicePopup", k => namer = k);
            // A popup that fails to appear ends the coroutine without calling onName.
            if (namer == null) yield break;

            string name = null;
            // The keys are put into the texts as given.
            namer.Title.text = titleKey;
            namer.PlaceHolder.text = placeHolderKey;
            namer.Input.text = current ?? string.Empty;
            // name is set only on submit, so closing any other way leaves it null. If submit fires
            // more than once, the last text wins.
            namer.OnSubmit.AddListener(() => name = namer.Input.text);
            yield return namer.WaitForClose();

            // Whitespace-only text counts as no name. For example, "  Films " gives "Films".
            if (!string.IsNullOrWhiteSpace(name))
            {
                onName(name.Trim());
            }
        }

        /// <summary>
        /// A yes/no popup; onYes runs on yes only.
        /// </summary>
        public IEnumerator ConfirmCoroutine(string titleKey, string disclaimerKey, Action onYes)
        {
            SimpleConfirmPopup confirmPop = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleConfirmPopup>("ContextualViews/PopupWindows/OutlinedSimpleConfirmBox", k => confirmPop = k);
            if (confirmPop == null) yield break;
            confirmPop.Init(titleKey, disclaimerKey);
            // The callback is stored on the popup; this coroutine never checks the answer itself.
            confirmPop.OnYes = onYes;
            // Returns only once the popup closes, so the caller reads its flag after the answer.
            yield return confirmPop.WaitForClose();
        }

        /// <summary>
        /// Runs a server call and, when it succeeded, reloads the open menus.
        /// </summary>
        public IEnumerator ApplyCoroutine(Func<Action<ErrorCodeResult>, IEnumerator> call)
        {
            ErrorCodeResult result = null;
            // The call fills result through the callback before its coroutine ends.
            yield return call(k => result = k);
            // A failure is not reported here, and the menus are left as they were.
            if (result == null || result.ErrorCode != ErrorCode.Ok) yield break;
            yield return MenuManagerComponent.Instance.ReloadActiveMenusCoroutine();
        }
    }
}
