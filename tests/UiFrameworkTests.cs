/*
 * Drives the running program through its interface with simulated key presses, then checks the
 * screen text, the selected object, the active view and the stored settings. Every test begins at
 * the first-start language list, so popups and views open over it, and several tests check that
 * closing one gives the focus back to that list. Open returns the component its callback has set,
 * and Begin returns a probe that turns true once the wrapped coroutine ends. In the screen text, a
 * "> " prefix marks the selected entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Elements;
using Assets.Scripts.Components.FoldersManager;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.Overlay;
using Assets.Scripts.Components.PinCode;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.PutInCache;
using Assets.Scripts.Components.Settings.Theme;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Controllers.ToolTips;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valvatro.Api.Common;
using Xunit;
using Button = UnityEngine.UI.Button;

namespace Valvatro.Tests
{
    public class UiFrameworkTests : SceneFixture
    {
        /// <summary>
        /// Starts the program and waits for the first-start language list, which has the focus.
        /// </summary>
        private void StartAtLanguageList()
        {
            StartScene();
            Assert.True(RunUntil(() => Screen().Contains("> English (United States)")), Screen());
        }

        private static GameObject SelectedObject()
        {
            return EventSystem.current.currentSelectedGameObject;
        }

        /// <summary>
        /// StartCoroutine runs the coroutine up to its first yield before returning, so the result
        /// is only what the callback has set by then and stays default(T) if the component comes
        /// later; the tests call Init or read fields on it right away.
        /// </summary>
        private T Open<T>(string path)
        {
            T component = default(T);
            Prefabs.Instance.StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<T>(path, k => component = k));
            return component;
        }

        /// <summary>
        /// Starts the coroutine; the result tells whether it has ended.
        /// </summary>
        private static Func<bool> Begin(IEnumerator wait)
        {
            // Each call makes its own flag, shared by the closure handed to Wrap and the returned
            // probe, so several waits can be polled one after another, as the popup tests do with
            // closed.
            bool ended = false;
            Prefabs.Instance.StartCoroutine(Wrap(wait, () => ended = true));
            return () => ended;
        }

        /// <summary>
        /// French is the second entry, so one DownArrow reaches it; choosing a language asks for
        /// confirmation, and only Yes stores the culture and closes both the question and the list.
        /// </summary>
        [Fact]
        public void FirstStartLanguageIsChosenWithKeysAndConfirmed()
        {
            StartAtLanguageList();

            Press("DownArrow");
            Assert.Contains("> français (France)", Screen());
            Press("Return");
            // The confirmation is a flexible question with No selected by default.
            Assert.Contains("> No - ", Screen());
            Assert.DoesNotContain("English (United States)", Screen());

            // No shows the list again; then French and Yes saves the choice.
            Press("Return");
            Assert.True(RunUntil(() => Screen().Contains("français (France)")), Screen());
            Press("DownArrow");
            Press("Return");
            // Yes sits above the default No, so one UpArrow selects it.
            Press("UpArrow");
            Assert.Contains("> Yes - ", Screen());
            Press("Return");

            Assert.Equal("fr-FR", ValvatroBusiness.Instance.Configuration.LastCultureUsed);
            Assert.DoesNotContain("Yes - ", Screen());
            Assert.DoesNotContain("français (France)", Screen());
        }

        /// <summary>
        /// The selection and the active view are captured before the popup opens, so the test can
        /// check that Escape restores both; closing the popup also marks the NewHomeMenu tooltip
        /// sequence done.
        /// </summary>
        [Fact]
        public void PopupOpensOverTheMenusAndGivesTheSelectionBackWhenClosed()
        {
            StartAtLanguageList();
            Press("DownArrow");
            GameObject before = SelectedObject();
            ViewComponent viewBefore = NavigationController.Instance.CurrentActiveView;

            Func<bool> closed = Begin(ValvatroController.Instance.ShowNewMenuInfo());
            // Two frames of 0.1 give the coroutine time to build the popup before the screen is
            // read.
            EngineHost.RunFrames(2, 0.1f);
            Assert.Contains("NewMainMenu.Title", Screen());
            Assert.Contains("> Button.Ok", Screen());
            // The selected Ok button's parent is the popup itself, which must sit under
            // PopupSection and be the current active view while it is open.
            GameObject popup = SelectedObject().transform.parent.gameObject;
            Assert.Same(ValvatroController.Instance.PopupSection.transform, popup.transform.parent);
            Assert.Same(popup, NavigationController.Instance.CurrentActiveView.gameObject);

            Press("Escape");

            Assert.True(closed(), Screen());
            Assert.DoesNotContain("NewMainMenu.Title", Screen());
            Assert.True(ValvatroBusiness.Instance.Configuration.IsSequenceDone(TooltipSequences.NewHomeMenu.ToString()));
            Assert.Same(before, SelectedObject());
            Assert.Same(viewBefore, NavigationController.Instance.CurrentActiveView);
        }

        private static Button AddButton(Transform parent, string label)
        {
            var button = new GameObject(label).AddComponent<Button>();
            button.transform.SetParent(parent);
            var text = new GameObject("Label").AddComponent<Text>();
            text.transform.SetParent(button.transform);
            text.text = label;
            return button;
        }

        /// <summary>
        /// The view holds A, B, C, an inactive D and a toggle T in that order, so Right walks the
        /// children and skips D, while Down from B follows B's dynamic targets. Every arrow press
        /// raises OnAnyNavigationKeyPressed, a press with no target goes to the view's OnLeft, and
        /// Return raises the element's action, then the view's OnSubmit, then the static
        /// InputsController.OnSubmit with the view.
        /// </summary>
        [Fact]
        public void ArrowsFollowDynamicNavigationThenOrderAndReturnSubmits()
        {
            StartAtLanguageList();
            var view = new GameObject("View").AddComponent<ViewComponent>();
            Button a = AddButton(view.transform, "A");
            Button b = AddButton(view.transform, "B");
            AddButton(view.transform, "C");
            Button hidden = AddButton(view.transform, "D");
            hidden.gameObject.SetActive(false);
            var toggle = new GameObject("T").AddComponent<Toggle>();
            toggle.transform.SetParent(view.transform);
            var list = new GameObject("List").AddComponent<ScrollListThemeSelector>();
            list.EntranceListTrigger = b;
            // D is inactive, so the second DownArrow from B ends on A, the target set just below
            // through the list whose entrance trigger is B.
            b.gameObject.AddComponent<DynamicNavigation>().OnDown.Add(hidden);
            list.ChangeEntranceTriggerNavigation(Assets.Scripts.Components.Menu.NavDirection.Down, a);
            var events = new List<string>();
            a.onClick.AddListener(() => events.Add("click A"));
            view.OnLeft.AddListener(() => events.Add("view left"));
            view.OnSubmit.AddListener(() => events.Add("view submit"));
            Action<ViewComponent> submitted = k => events.Add("submitted " + k.name);
            Action navigated = () => events.Add("key");
            // OnSubmit is static, so its handler is removed in the finally block to keep it from
            // firing in later tests.
            InputsController.OnSubmit += submitted;
            InputsController.Instance.OnAnyNavigationKeyPressed += navigated;
            try
            {
                view.FocusIn();
                Assert.Contains("> A", Screen());
                Press("DownArrow");
                Assert.Contains("> B", Screen());
                // B's side list (set through the scroll list's entrance trigger) comes first.
                Press("DownArrow");
                Assert.Contains("> A", Screen());
                // Nothing left of A: the focused view gets the key.
                Press("LeftArrow");
                Assert.Contains("> A", Screen());
                Press("Return");
                // The hidden D is skipped.
                Press("RightArrow");
                Press("RightArrow");
                Press("RightArrow");
                // "> [ ]" is the unchecked toggle T, reached on the third RightArrow because D is
                // skipped after C.
                Assert.Contains("> [ ]", Screen());
                Press("Return");
                Assert.True(toggle.isOn);
                // Traced: three arrows give three "key" entries, the blocked LeftArrow adds "view
                // left", Return on A adds the click and both submits, three RightArrows add three
                // more keys, and Return on the toggle adds both submits without a click.
                Assert.Equal(new[] { "key", "key", "key", "view left", "click A", "view submit", "submitted View", "key", "key", "key", "view submit", "submitted View" }, events);
                Assert.False(InputsController.Instance.HasMouseMovedThisFrame);
            }
            finally
            {
                InputsController.OnSubmit -= submitted;
            }
        }

        /// <summary>
        /// A focused view with a GridMenuComponent treats Escape as a request to leave: the first
        /// press only shows the ExitAppli information, and only the second asks the engine to quit.
        /// </summary>
        [Fact]
        public void EscapeOnAMenuWarnsThenExitsOnTheSecondPress()
        {
            StartAtLanguageList();
            var menu = new GameObject("Menu");
            menu.AddComponent<Assets.Scripts.Components.Menu.GridMenuComponent>();
            menu.AddComponent<ViewComponent>().FocusIn();

            Press("Escape");
            Assert.Contains("Information: Messages.ExitAppli", Screen());
            Assert.False(EngineHost.QuitRequested);
            Press("Escape");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void ConfirmPopupAnswersYesOnReturnAndNoOnEscape()
        {
            StartAtLanguageList();
            // The same popup is opened twice, once per key; Yes is selected at first, so Return
            // answers yes while Escape answers no, and either way the popup closes and the
            // language list regains the selection.
            foreach (string key in new[] { "Return", "Escape" })
            {
                var confirm = Open<SimpleConfirmPopup>("ContextualViews/PopupWindows/OutlinedSimpleConfirmBox");
                confirm.Init("Popup.AreYouSure", "Popup.Disclaimer");
                string answer = null;
                confirm.OnYes = () => answer = "yes";
                confirm.OnNo = () => answer = "no";
                Func<bool> closed = Begin(confirm.WaitForClose());
                Assert.Contains("Popup.AreYouSure", Screen());
                Assert.Contains("> Button.Yes", Screen());

                Press(key);

                Assert.Equal(key == "Return" ? "yes" : "no", answer);
                Assert.True(closed());
                Assert.Contains("> English (United States)", Screen());
            }
        }

        [Fact]
        public void PinCodeRegistersFourDigitsResetsOnAWrongCodeAndCancels()
        {
            StartAtLanguageList();
            // Settings may be null at first start, so a new one is assigned before any parental
            // code is stored.
            ValvatroBusiness.Instance.Settings = ValvatroBusiness.Instance.Settings ?? new Settings();

            Func<bool> registered = Begin(ValvatroController.Instance.RegisterParentalCodeCoroutine());
            EngineHost.RunFrames(2, 0.1f);
            // The typed digits show between brackets with an underscore after them for the next
            // one.
            Press("type 12");
            Assert.Contains("[12_]", Screen());
            // The fourth digit ends the registration without a Return.
            Press("type 34");
            Assert.True(registered());
            Assert.True(ValvatroBusiness.Instance.CheckParentalCode("1234"));

            ValvatroBusiness.Instance.ActiveParentalControl(true);
            // Turning children mode off while control is active asks for the code; its probe is
            // not kept, because the assertions on IsParentalControlActive show the outcome.
            Begin(ValvatroController.Instance.SwitchChildrenModeCoroutine(false));
            EngineHost.RunFrames(2, 0.1f);
            Press("type 0000");
            Assert.Contains("ParentalControl.WrongCode", Screen());
            Assert.Contains("[_]", Screen());
            Assert.True(ValvatroBusiness.Instance.IsParentalControlActive);
            Press("type 1234");
            Assert.False(ValvatroBusiness.Instance.IsParentalControlActive);
            Assert.DoesNotContain("ParentalControl.", Screen());

            // Cancelling the setup clears the code: the first Escape ends the typing, the second cancels.
            Func<bool> cancelled = Begin(ValvatroController.Instance.RegisterParentalCodeCoroutine());
            EngineHost.RunFrames(2, 0.1f);
            Press("type 5");
            Press("Escape");
            Press("Escape");
            Assert.True(cancelled());
            Assert.False(ValvatroBusiness.Instance.IsParentalControlConfigured);
        }

        /// <summary>
        /// The choices popup starts on the given value "b", so one DownArrow selects "c", and
        /// Return hands it to OnConfirm and closes the popup.
        /// </summary>
        [Fact]
        public void ChoicesPopupsGiveTheChosenValueAndNoneOnCancel()
        {
            StartAtLanguageList();
            var choices = Open<OutlinedChoicesPopupComponent>("ContextualViews/FoldersManager/OutlinedChoicesPopup");
            string confirmed = null;
            choices.Init("Sort.SortTitle", new List<string> { "a", "b", "c" }, "b");
            choices.OnConfirm += k => confirmed = k;
            Assert.Contains("> b", Screen());
            Press("DownArrow");
            Press("Return");
            Assert.Equal("c", confirmed);
            Assert.DoesNotContain("Sort.SortTitle", Screen());

            // Popup maps each key to a label: the screen shows labels and SelectedKey gives back
            // the key, so selecting "k2" shows "> Two".
            var popup = new Popup();
            bool cancelled = false;
            popup.Fill(new Dictionary<string, string> { { "k1", "One" }, { "k2", "Two" } }, "Pick");
            popup.SetSelectedKey("k2", true);
            popup.OnCancel = () => cancelled = true;
            // Show(false) opens it without cancel, so only a choice closes it; Show(true) below
            // allows Escape, which calls OnCancel and leaves SelectedKey null.
            popup.Show(false);
            Func<bool> closed = Begin(popup.WaitForClose());
            Assert.Contains("> Two", Screen());
            // A popup that cannot be cancelled stays on Escape.
            Press("Escape");
            Assert.Contains("> Two", Screen());
            Press("UpArrow");
            Press("Return");
            Assert.True(closed());
            Assert.Equal("k1", popup.SelectedKey);

            popup.Show(true);
            closed = Begin(popup.WaitForClose());
            Press("Escape");
            Assert.True(closed());
            Assert.True(cancelled);
            Assert.Null(popup.SelectedKey);

            // Tabs: the default one chooses; another hands the chosen key to its own action.
            var tabbed = new Popup();
            tabbed.Fill(new Dictionary<string, string> { { "c1", "Home" } }, "Connect.Collection");
            string renamed = null;
            int added = 0;
            // The first tab is the default: it shows the choices with its visible action elements,
            // and an element whose IsVisible returns false is never drawn.
            tabbed.MultiActionTabs = new[]
            {
                new MultiActionTab
                {
                    Header = "Connect.ChooseCollection", IsChoicesVisible = true, IsDefaultTab = true,
                    ActionElements = new[]
                    {
                        new UiElement { Caption = "Connect.AddCollection", OnClickAction = () => added++, IsVisible = () => true },
                        new UiElement { Caption = "Connect.Hidden", IsVisible = () => false }
                    }
                },
                new MultiActionTab { Header = "Connect.RenameCollection", IsChoicesVisible = true, OnSelectChoiceAction = k => renamed = k }
            };
            tabbed.Show(true);
            closed = Begin(tabbed.WaitForClose());
            Assert.Contains("[x] Connect.ChooseCollection", Screen());
            Assert.DoesNotContain("Connect.Hidden", Screen());
            foreach (string key in new[] { "DownArrow", "DownArrow", "DownArrow", "Return", "UpArrow", "Return" })
            {
                Press(key);
            }
            Assert.Equal(1, added);
            Assert.Contains("[x] Connect.RenameCollection", Screen());
            Assert.DoesNotContain("Connect.AddCollection", Screen());
            Press("UpArrow");
            Press("UpArrow");
            Press("Return");
            // In the rename tab, choosing a choice hands its key to OnSelectChoiceAction and
            // closes the popup without setting SelectedKey.
            Assert.Equal("c1", renamed);
            Assert.True(closed());
            Assert.Null(tabbed.SelectedKey);
        }

        /// <summary>
        /// An empty field refuses Return, so nothing is submitted and the popup stays open; typed
        /// text shows inside the brackets before the "_" cursor, and Return then submits once and
        /// closes.
        /// </summary>
        [Fact]
        public void NamerTakesTheTypedTextOnReturnAndRefusesAnEmptyOne()
        {
            StartAtLanguageList();
            var namer = Open<SimpleNamer>("ContextualViews/PopupWindows/PopupInputFieldSingle");
            namer.Title.text = "AccountConfigView.ChangeEmail";
            int submitted = 0;
            namer.OnSubmit.AddListener(() => submitted++);
            Func<bool> closed = Begin(namer.WaitForClose());
            EngineHost.RunFrames(2, 0.1f);
            Assert.Contains("[_]", Screen());

            Press("Return");
            Assert.Equal(0, submitted);
            Assert.Contains("[_]", Screen());

            Press("type me@example.org");
            Assert.Contains("[me@example.org_]", Screen());
            Press("Return");
            Assert.Equal(1, submitted);
            Assert.Equal("me@example.org", namer.Input.text);
            Assert.True(closed());
        }

        /// <summary>
        /// Notifications from Show and from the server share the screen: the same Notification
        /// object shown twice gives one line, sixty frames of 0.1 outlast both, and in Silent mode
        /// a new one is never drawn.
        /// </summary>
        [Fact]
        public void NotificationsShowForAFewSecondsUnlessSilent()
        {
            StartAtLanguageList();
            NotificatorComponent.Instance.Show("Messages.ExitAppli", NotificationType.Information);
            var fromServer = new Notification { Id = Guid.NewGuid(), Message = "Scan finished" };
            NotificatorComponent.Instance.ShowNotificationFromServer(fromServer);
            NotificatorComponent.Instance.ShowNotificationFromServer(fromServer);
            EngineHost.RunFrames(1, 0.1f);
            Assert.Contains("Information: Messages.ExitAppli", Screen());
            Assert.Single(Screen().Split('\n'), k => k.Contains("Scan finished"));

            EngineHost.RunFrames(60, 0.1f);
            Assert.DoesNotContain("Messages.ExitAppli", Screen());
            Assert.DoesNotContain("Scan finished", Screen());

            NotificatorComponent.Instance.Mode = NotificatorMode.Silent;
            NotificatorComponent.Instance.Show("Messages.AnotherTaskPending", NotificationType.Error);
            EngineHost.RunFrames(1, 0.1f);
            Assert.DoesNotContain("Messages.AnotherTaskPending", Screen());
        }

        /// <summary>
        /// The loader stays while any LoadingItem is undisposed or a loading overlay exists: with
        /// two items, disposing the first keeps it and only the second removes it.
        /// </summary>
        [Fact]
        public void LoaderStaysWhileALoadingItemOrOverlayIsAlive()
        {
            StartAtLanguageList();
            var first = new LoadingItem();
            var second = new LoadingItem();
            Assert.Contains("Messages.Loading", Screen());
            first.Dispose();
            Assert.Contains("Messages.Loading", Screen());
            second.Dispose();
            Assert.DoesNotContain("Messages.Loading", Screen());

            var overlay = Open<LoadingOverlayComponent>("ContextualViews/PopupWindows/LoadingOverlay");
            Assert.Contains("Messages.Loading", Screen());
            overlay.Destroy();
            // One frame runs after Destroy so the removal has taken effect before the screen is
            // read, which must then show the language list again.
            EngineHost.RunFrames(1, 0.1f);
            Assert.DoesNotContain("Messages.Loading", Screen());
            Assert.Contains("> English (United States)", Screen());
        }
    }
}
