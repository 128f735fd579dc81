/*
 * Runs multi-selection popups over menu buttons and sends the outcome to the server in one call.
 * SelectCoroutine opens a new choice popup after every toggle and keeps the marks in a set of ids
 * between rounds, until the user confirms or leaves. ChooseCoroutine is a single, one-popup
 * choice. SetStateCoroutine and SetAllowedForChildrenCoroutine both go through
 * SelectInCurrentMenuCoroutine, send the marked ids to ValvatroClient and hand the returned button
 * refreshes to ValvatroController. Every method is a coroutine that must be started or yielded.
 * Results come back through callbacks, and a cancel or failure ends quietly.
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
using Assets.Scripts.Models.Popups;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Lets the user mark several items and applies one change to all of them in one server call.
    /// </summary>
    public class MultipleSelectionHelper
    {
        private const string ChoicePopupPath = "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup";

        /// <summary>
        /// One line per button, marked or not: Return on a line flips its mark, Button.Ok confirms
        /// with the marked buttons, Escape cancels (onConfirm is not called).
        /// </summary>
        public IEnumerator SelectCoroutine(string titleKey, IEnumerable<Button> buttons, IEnumerable<Guid> marked, Action<List<Button>> onConfirm)
        {
            // The buttons are copied once, so each round builds its lines in the same order, and
            // the confirmed list keeps that order, not the order of marking.
            var all = buttons.ToList();
            // Marks are kept by Id, so buttons sharing an Id are marked together; a marked id that
            // matches no button is never returned.
            var selection = new HashSet<Guid>(marked);
            Button toggled = null;
            while (true)
            {
                SimpleFlexibleQuestionPopupComponent popup = null;
                yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(ChoicePopupPath, k => popup = k);
                // A popup that fails to load ends the selection without calling onConfirm.
                if (popup == null) yield break;

                // last is the line toggled in the previous round, so the reopened popup puts the
                // cursor back on it; in the first round it is null and the cursor starts on the
                // confirm line.
                Button last = toggled;
                bool confirmed = false;
                toggled = null;
                var choices = all.Select(b => new SimpleFlexibleQuestionButtonModel
                {
                    AnswerValue = (selection.Contains(b.Id) ? "[x] " : "[ ] ") + b.Text,
                    DefaultSelected = b == last,
                    OnSelected = () => toggled = b
                }).ToList();
                // The confirm line is always last and takes the cursor when nothing was toggled in
                // the previous round.
                choices.Add(new SimpleFlexibleQuestionButtonModel { AnswerValue = "Button.Ok", DefaultSelected = last == null, OnSelected = () => confirmed = true });
                popup.Init(choices.ToArray(), titleKey, "MultipleSelection.Disclaimer", null);
                yield return popup.WaitForClose();

                // Example: with no marks, Return on A and then Ok runs two rounds. The first adds
                // A to the set; the second shows "[x] A" with the cursor on it, confirms, and
                // onConfirm gets [A].
                if (toggled == null)
                {
                    if (confirmed)
                    {
                        onConfirm(all.Where(b => selection.Contains(b.Id)).ToList());
                    }
                    yield break;
                }

                // Remove returns false when the id was not marked, so this flips the mark either
                // way; the loop then reopens the popup to show the change.
                if (!selection.Remove(toggled.Id))
                {
                    selection.Add(toggled.Id);
                }
            }
        }

        /// <summary>
        /// One line per button; Return on a line chooses it, Escape chooses nothing.
        /// </summary>
        public IEnumerator ChooseCoroutine(string titleKey, IEnumerable<Button> buttons, Action<Button> onChosen)
        {
            SimpleFlexibleQuestionPopupComponent popup = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(ChoicePopupPath, k => popup = k);
            if (popup == null) yield break;

            Button chosen = null;
            // No description key and no preselected line. chosen stays null when the popup closes
            // without a choice, and onChosen is then skipped.
            popup.Init(buttons.Select(b => new SimpleFlexibleQuestionButtonModel { AnswerValue = b.Text, OnSelected = () => chosen = b }).ToArray(), titleKey, string.Empty, null);
            yield return popup.WaitForClose();
            if (chosen != null)
            {
                onChosen(chosen);
            }
        }

        /// <summary>
        /// The marked buttons of the open menu get this seen state.
        /// </summary>
        public IEnumerator SetStateCoroutine(SeenState state)
        {
            List<Button> selected = null;
            // Any state other than Seen shows the unseen title, but the state itself is sent as
            // given.
            yield return SelectInCurrentMenuCoroutine(state == SeenState.Seen ? "CrossBar.MultipleSetStateAsSeenOperation" : "CrossBar.MultipleSetStateAsUnseenOperation", k => selected = k);
            // selected stays null when the selection was cancelled or no menu is open, because
            // onConfirm is then never called.
            if (selected == null || selected.Count == 0) yield break;

            SetSeenStateResult result = null;
            yield return ValvatroClient.ChangeStates(selected.Select(b => b.Id).ToArray(), state, k => result = k);
            // A missing result or any code other than Ok leaves the menus unrefreshed.
            if (result == null || result.ErrorCode != ErrorCode.Ok) yield break;
            yield return ValvatroController.Instance.ApplyButtonRefresh(result.ButtonsToRefresh);
        }

        /// <summary>
        /// The marked buttons of the open menu are allowed for children, or no longer.
        /// </summary>
        public IEnumerator SetAllowedForChildrenCoroutine(bool isAllowed)
        {
            List<Button> selected = null;
            yield return SelectInCurrentMenuCoroutine(isAllowed ? "CrossBar.MultipleAddForChildrenOperation" : "CrossBar.MultipleRemoveForChildrenOperation", k => selected = k);
            if (selected == null || selected.Count == 0) yield break;

            SetAllowedForChildrenResult result = null;
            // Same flow as SetStateCoroutine: one call carrying every marked id, then the server's
            // refreshes are applied.
            yield return ValvatroClient.UpdateAllowForChildrenValues(selected.Select(b => b.Id).ToArray(), isAllowed, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.Ok) yield break;
            yield return ValvatroController.Instance.ApplyButtonRefresh(result.ButtonsToRefresh);
        }

        private IEnumerator SelectInCurrentMenuCoroutine(string titleKey, Action<List<Button>> onConfirm)
        {
            // Offers the buttons of the last opened menu in their current ordering, with none
            // marked; with no menu or no ordering it ends without calling onConfirm.
            var menu = MenuManagerComponent.Instance.LastMenuComponent;
            if (menu == null || menu.CurrentOrdering == null) yield break;
            yield return SelectCoroutine(titleKey, menu.CurrentOrdering, new Guid[0], onConfirm);
        }
    }
}
