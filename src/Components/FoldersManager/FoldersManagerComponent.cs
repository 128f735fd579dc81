/*
 * Shows the library folders as a list of buttons and edits that list in place in
 * ValvatroBusiness.Instance.Settings.Folders. Start calls Refresh to draw it. A folder's button
 * runs the removal prompt, and Add runs the folder picker and then a choice of type. Both flows
 * are coroutines guarded by the shared _isBusy flag, so only one dialog flow runs at a time. Each
 * flow ends with Save and then Refresh. Save sets _hasChanged, and Close reads that flag to start
 * the scan offer on the application controller before this object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.FolderMobile;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Models.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valvatro.Api.Common;
using Button = UnityEngine.UI.Button;

namespace Assets.Scripts.Components.FoldersManager
{
    /// <summary>
    /// The view that manages the library folders: lists them with their type, adds one through the
    /// folder picker (then asks its type), removes one; each change is saved in the settings on
    /// the server. Closing after a change offers the scan.
    /// </summary>
    public class FoldersManagerComponent : MonoBehaviour, ICancelHandler
    {
        /// <summary>
        /// Order of the type choices when adding a folder. Each name becomes the key "FolderType."
        /// + name, and Add maps the chosen key back to its value, so the names must give distinct
        /// keys.
        /// </summary>
        private static readonly FolderType[] Types = { FolderType.Movie, FolderType.TvShow, FolderType.CustomVideo };

        /// <summary>
        /// Set by Save after the server call even when that call reported an error, so Close offers
        /// the scan after any attempted change.
        /// </summary>
        private bool _hasChanged;
        /// <summary>
        /// True while Add or AskRemove runs; a second flow started meanwhile returns at once, and
        /// Close does nothing.
        /// </summary>
        private bool _isBusy;

        private void Start()
        {
            Refresh();
        }

        /// <summary>
        /// Draws the folders, then Add and Close.
        /// </summary>
        private void Refresh()
        {
            // The children are copied to a list first, because detaching them changes the child
            // list during the loop. They are detached because Destroy only takes effect at the end
            // of the frame, and the new controls must not mix with the old ones.
            foreach (Transform child in transform.Cast<Transform>().ToList())
            {
                child.SetParent(null);
                Destroy(child.gameObject);
            }

            PopupControls.AddText(transform, "Title", LocalizationComponent.TranslateText("FoldersManager.Title"));
            Button first = null;
            foreach (Folder folder in ValvatroBusiness.Instance.Settings.Folders)
            {
                // Copy of the loop variable, so each button's callback removes its own folder.
                Folder entry = folder;
                string label = string.Format("{0} ({1})", AbstractPathHelper.GetUiPath(CalcDisplayPath(folder)), LocalizationComponent.TranslateText("FolderType." + folder.Type));
                Button button = PopupControls.AddButton(transform, label, () => StartCoroutine(AskRemove(entry)));
                // The first folder's button gets the focus; with no folders, the Add button does.
                first = first ?? button;
            }

            Button add = PopupControls.AddButton(transform, LocalizationComponent.TranslateText("FoldersManager.Add"), () => StartCoroutine(Add()));
            PopupControls.AddButton(transform, LocalizationComponent.TranslateText("Button.Close"), Close);
            PopupControls.Select(first ?? add);
        }

        /// <summary>
        /// A folder of a removable drive shows as "&lt;Removable&gt;path".
        /// </summary>
        private static string CalcDisplayPath(Folder folder)
        {
            // When CalcPrefix returns the whole path, the path is shown unchanged; otherwise the
            // prefix is put in front of it.
            return AbstractPathHelper.CalcPrefix(folder) == folder.Path ? folder.Path : AbstractPathHelper.CalcPrefix(folder) + folder.Path;
        }

        private IEnumerator Add()
        {
            if (_isBusy)
            {
                yield break;
            }
            _isBusy = true;

            FolderSelectComponent folderSelect = null;
            // The callback fills folderSelect once the popup exists, and the next line relies on
            // it being set.
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<FolderSelectComponent>(
                "ContextualViews/FoldersManager/OutlinedFolderSelectorPopup", view => folderSelect = view);
            yield return folderSelect.WaitForClose();
            // Null when the picker closed without a folder, which skips straight to the redraw.
            Folder folder = folderSelect.SelectedFolder;

            if (folder != null)
            {
                string chosenType = null;
                // The choices are keys such as "FolderType.Movie", and AskChoice preselects the
                // first one. chosenType stays null unless the popup raises OnConfirm.
                yield return AskChoice("FoldersManager.ChooseType", Types.Select(k => "FolderType." + k).ToList(), k => chosenType = k);
                if (chosenType != null)
                {
                    // Maps the key back to its value, for example "FolderType.TvShow" gives
                    // FolderType.TvShow.
                    folder.Type = Types.First(k => "FolderType." + k == chosenType);
                    // The folder is added before Save, which drops duplicates, so adding a folder
                    // that is already listed leaves a single entry.
                    ValvatroBusiness.Instance.Settings.Folders.Add(folder);
                    yield return Save();
                }
            }

            // The flag is cleared and the list redrawn on every path, including a cancelled picker
            // or choice.
            _isBusy = false;
            Refresh();
        }

        private IEnumerator AskRemove(Folder folder)
        {
            if (_isBusy)
            {
                yield break;
            }
            _isBusy = true;

            string choice = null;
            // Remove comes first, so it is the preselected choice; any other outcome leaves the
            // list unchanged.
            yield return AskChoice("FoldersManager.RemoveFolder", new List<string> { "FoldersManager.Remove", "Button.Cancel" }, k => choice = k);
            if (choice == "FoldersManager.Remove")
            {
                // Removes the same object captured when Refresh drew the list.
                ValvatroBusiness.Instance.Settings.Folders.Remove(folder);
                yield return Save();
            }

            _isBusy = false;
            Refresh();
        }

        /// <summary>
        /// Opens the choices popup, subscribes onChoice before Init and waits until the popup
        /// closes. choices[0] is used as the default, so an empty list throws.
        /// </summary>
        private static IEnumerator AskChoice(string titleKey, List<string> choices, System.Action<string> onChoice)
        {
            OutlinedChoicesPopupComponent popup = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<OutlinedChoicesPopupComponent>(
                "ContextualViews/FoldersManager/OutlinedChoicesPopup", view => popup = view);
            popup.OnConfirm += onChoice;
            popup.Init(titleKey, choices, choices[0]);
            yield return popup.WaitForClose();
        }

        /// <summary>
        /// Drops the duplicates and saves the settings on the server.
        /// </summary>
        private IEnumerator Save()
        {
            ValvatroBusiness.Instance.CleanFolderDuplicates();
            // Errors are only reported through a notification; the local list keeps the change
            // either way.
            yield return ValvatroClient.SaveSettings(result =>
            {
                if (result == null || result.ErrorCode != ErrorCode.NoError)
                {
                    NotificatorComponent.Instance.Show("Messages.UnableToSaveSettings", NotificationType.Error);
                }
            });
            _hasChanged = true;
        }

        /// <summary>
        /// Closes the view; after a change, offers to scan the folders now.
        /// </summary>
        private void Close()
        {
            if (_isBusy)
            {
                return;
            }
            // The scan is offered only when at least one folder remains after the changes.
            if (_hasChanged && ValvatroBusiness.Instance.Settings.Folders.Any())
            {
                // Runs on ValvatroController because this object is destroyed on the next line,
                // which would stop a coroutine started on it.
                ValvatroController.Instance.StartCoroutine(OfferScan());
            }
            Destroy(gameObject);
        }

        private static IEnumerator OfferScan()
        {
            SimpleFlexibleQuestionPopupComponent popup = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup", view => popup = view);
            var choices = new[]
            {
                new SimpleFlexibleQuestionButtonModel { AnswerValue = "Button.Yes", DefaultSelected = true, OnSelected = () => ValvatroController.Instance.Scan(false) },
                new SimpleFlexibleQuestionButtonModel { AnswerValue = "Button.No" }
            };
            // popup.DestroyThis is handed to Init as its callback; Yes starts the scan through its
            // OnSelected, and No has no action.
            popup.Init(choices, "FoldersManager.Title", "FoldersManager.ScanNow", popup.DestroyThis);
            yield return popup.WaitForClose();
        }

        /// <summary>
        /// Escape closes the view.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            // Goes through Close, so Escape is also ignored while a flow is busy.
            Close();
        }
    }
}
