/*
 * Runs the collection drop-down of the connect screen. Once a user and a reachable server are
 * chosen, Fill authenticates, builds a dictionary of collections, fills the popup, preselects one
 * entry and saves the auth key, email and chosen collection to the configuration. The popup's tabs
 * send a chosen collection to be picked, renamed through the connect component, or deleted after a
 * confirmation popup that calls the connect component's DeleteCollection. The rename, delete and
 * create coroutines change both _collections and the popup items, then either reload the popup or
 * run Fill again. _collections is built only in Fill, so the rename, delete and create paths
 * expect Fill to have run first.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components.Elements;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.TaskList;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers;
using Assets.Scripts.Models.Popups;
using JsonFx.Json;
using Valvatro.Api.Common.Results;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Dropdown;
using Component = UnityEngine.Component;

namespace Assets.Scripts.Components.Auth
{
    public class ConnectCollectionDropDown : ConnectAbstractDropBox
    {
        /// <summary>
        /// Result of the latest Auth call in Fill. It is set to null before each call, so a call
        /// that never invokes its callback is caught by the null check and Fill returns early.
        /// </summary>
        private AuthResult _lastAuth;

        /// <summary>
        /// Keyed by the server's collection string for server collections, and by the generated
        /// Guid Id for local placeholders and newly created entries. Lookups by the chosen popup
        /// key rely on this.
        /// </summary>
        private Dictionary<string, Collection> _collections;

        /// <summary>
        /// Hands every frame to the base class's BaseUpdate.
        /// </summary>
        private void Update()
        {
            BaseUpdate();
        }

        /// <summary>
        /// Sets up three tabs. The choose tab is the default. A choice on the rename tab goes to
        /// ConnectComponent.ShowRenameCollectionPopup, and a choice on the delete tab goes to
        /// AskDeleteCollection.
        /// </summary>
        public override void Init()
        {
            base.Init();

            Popup.Title = "Connect.Collection";

            Popup.MultiActionTabs = new MultiActionTab[]
            {
                new MultiActionTab
                {
                    Header = "Connect.ChooseCollection",
                    Icon = "ContextualViews/icons/256x256/change-collection",
                    IsChoicesVisible = true,
                    IsDefaultTab = true
                },
                new MultiActionTab
                {
                    Header = "Connect.RenameCollection",
                    Icon = "ContextualViews/icons/256x256/rename-collection",
                    IsChoicesVisible = true,
                    OnSelectChoiceAction = ValvatroController.Instance.AuthSequence.ConnectComponent.ShowRenameCollectionPopup
                },
                new MultiActionTab
                {
                    Header = "Connect.DeleteCollection",
                    Icon = "ContextualViews/icons/256x256/delete-collection",
                    IsChoicesVisible = true,
                    OnSelectChoiceAction = AskDeleteCollection
                }
            };

            // The add button sits only on the choose tab. IsVisible is a lambda, so the
            // admin-or-tester check runs each time visibility is read, after Fill has set
            // RoleNames, and not once at Init.
            Popup.MultiActionTabs[0].ActionElements = new[]
            {
                new UiElement
                {
                    Type = UiElementTypes.Button,
                    Caption = "Connect.AddCollection",
                    Icon = "ContextualViews/icons/24x24/icones-barre-haut-add-24x24",
                    OnClickAction = () => CreateCollectionAutomatic(),
                    IsVisible = () => ValvatroBusiness.Instance.IsCurrentUserAdminOrTester
                }
            };
        }

        /// <summary>
        /// Wraps the coroutine in a plain method so it can serve as the tab's string action.
        /// </summary>
        private void AskDeleteCollection(string collection)
        {
            StartCoroutine(AskDeleteCollectionCoroutine(collection));
        }

        private IEnumerator AskDeleteCollectionCoroutine(string collection)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;

            // The popup is created asynchronously and handed back through the callback. If it
            // stays null, nothing is shown and no deletion can happen.
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup", (result) => confirmPop = result);

            if (confirmPop == null)
            {
                yield break;
            }

            var buttons = new List<SimpleFlexibleQuestionButtonModel>();

            // Only this button deletes. Cancel is the default selection, so confirming takes a
            // deliberate choice.
            buttons.Add(new SimpleFlexibleQuestionButtonModel
            {
                OnSelected = () =>
                {
                    ValvatroController.Instance.AuthSequence.ConnectComponent.DeleteCollection(collection);
                },
                AnswerValue = "Connect.DeleteCollectionConfirmSure"
            });

            buttons.Add(new SimpleFlexibleQuestionButtonModel
            {
                DefaultSelected = true,
                AnswerValue = "Button.Cancel"
            });

            confirmPop.Init(buttons.ToArray(), "Connect.DeleteCollectionConfirm", "Connect.DeleteCollectionConfirmDisclaimer",
                confirmPop.DestroyThis);
        }

        /// <summary>
        /// Resets the popup, the selection and both buttons first, so every early exit below leaves
        /// the screen unable to connect until a full pass succeeds.
        /// </summary>
        public override IEnumerator Fill()
        {
            Popup.Clear();
            Popup.SetSelectedKey(null);
            DropDown.Button.interactable = false;
            ConnectComponent.ConnectButton.interactable = false;

            if (ConnectComponent.SelectedUser == null)
            {
                yield break;
            }

            // Auth is not attempted when there is no server or it is NotReachable. The canvas
            // group is untouched at this point, so it is left as it was.
            if (ConnectComponent.SelectedServer == null
                || ConnectComponent.SelectedServer.IsJoinable == Compatibility.NotReachable)
            {
                yield break;
            }

            // Blocks the whole connect screen while Auth runs. Both the failure exit and the end
            // of Fill turn it back on.
            ConnectComponent.CanvasGroup.interactable = false;

            _lastAuth = null;
            yield return ValvatroClient.Auth(ConnectComponent.SelectedUser.Email, ConnectComponent.SelectedUser.AuthKey, result => _lastAuth = result);

            // No auth result
            if (_lastAuth == null || _lastAuth.Products == null || _lastAuth.ErrorCode != Valvatro.Api.Common.ErrorCode.Ok)
            {
                ConnectComponent.CanvasGroup.interactable = true;

                yield break;
            }

            // Stored before the admin-or-tester branch below.
            ValvatroBusiness.Instance.RoleNames = _lastAuth.RoleNames;

            _collections = new Dictionary<string, Collection>();
            
            if (_lastAuth.CollectionInfos != null && _lastAuth.CollectionInfos.Length > 0)
            {
                if (ValvatroBusiness.Instance.IsCurrentUserAdminOrTester)
                {
                    // Admins and testers get every collection, ordered by alias. Add throws if two
                    // infos share the same collection string.
                    foreach (var collectionInfo in _lastAuth.CollectionInfos.OrderBy(k => k.Alias))
                    {
                        _collections.Add(collectionInfo.Collection, Collection.From(collectionInfo));
                    }
                }
                else
                {
                    // Other users get only the first collection in the order the server sent.
                    var firstAndUniqueCollection = _lastAuth.CollectionInfos.First();

                    _collections.Add(firstAndUniqueCollection.Collection, Collection.From(firstAndUniqueCollection));
                }
            }
            else
            {
                // With no collections from the server, a single placeholder of type ToInit is
                // created with a fresh Guid as both its Id and its key.
                var newCollection = new Collection
                {
                    Alias = LocalizationComponent.TranslateText("AuthView.NewCollection"),
                    Id = Guid.NewGuid().ToString(),
                    Type = CollectionInitType.ToInit
                };

                _collections.Add(newCollection.Id, newCollection);
            }

            Popup.Fill(_collections);

            // Picks the key whose collection Id equals the saved LastCollectionUsed. If none
            // matches, the first non-null entry in enumeration order is used. Example: entries
            // with Ids "a" and "b" and a saved "b" select "b". A saved "z" falls back to the first
            // entry.
            var lastCollectionUsed =
                _collections
                    .Select(k => new { k, collection = k.Value })
                    .Where(a => a.collection != null && a.collection.Id == ValvatroBusiness.Instance.Configuration.LastCollectionUsed)
                    .Select(a => a.k.Key)
                    .FirstOrDefault();

            if (lastCollectionUsed == null)
            {
                lastCollectionUsed =
                    _collections
                        .Select(k => new { k, collection = k.Value })
                        .Where(a => a.collection != null)
                        .Select(a => a.k.Key)
                        .FirstOrDefault();
            }

            // Buttons are enabled only when something could be selected. The offline-with-server
            // button is hidden when the server's name equals "R_cloud".
            if (lastCollectionUsed != null)
            {
                Popup.SetSelectedKey(lastCollectionUsed);
                DropDown.Button.interactable = true;
                ConnectComponent.ConnectButton.interactable = true;
                ConnectComponent.OfflineWithServerButton.gameObject.SetActive(ConnectComponent.SelectedServer.Name != "R_cloud");
            }

            // Saved even when nothing was selected, in which case LastCollectionUsed is stored as
            // null.
            ValvatroBusiness.Instance.Configuration.AuthKey = _lastAuth.Key.ToString();
            ValvatroBusiness.Instance.Configuration.Email = ConnectComponent.SelectedUser.Email;
            ValvatroBusiness.Instance.Configuration.LastCollectionUsed = lastCollectionUsed;
            ValvatroBusiness.Instance.SaveConfiguration();

            ConnectComponent.CanvasGroup.interactable = true;

            ConnectComponent.SetDefaultSelectedElement();
        }

        #region ModifyCollection

        /// <summary>
        /// For Cloud collections the server rename runs first and its outcome is shown as a
        /// notification. For every type found in the dictionary, the local alias is then set to the
        /// new name and the popup is reloaded.
        /// </summary>
        public IEnumerator OnRenameCollection(string targetCollection, string newCollectionName)
        {
            Collection collection = null;
            // A key missing from _collections gives an error notification and changes nothing.
            _collections.TryGetValue(targetCollection, out collection);

            if (collection == null)
            {
                NotificatorComponent.Instance.Show(LocalizationComponent.TranslateText("Messages.CollectionNotRenamed"), NotificationType.Error);
                yield break;
            }

            if (collection.Type == CollectionInitType.Cloud)
            {
                ErrorCodeResult errorCode = null;

                yield return StartCoroutine(ValvatroClient.RenameCollection(targetCollection, newCollectionName, result => errorCode = result));

                if (errorCode != null && errorCode.ErrorCode == Valvatro.Api.Common.ErrorCode.Ok)
                {
                    NotificatorComponent.Instance.Show(LocalizationComponent.TranslateText("Messages.CollectionRenamed"), NotificationType.Information);
                }
                else
                {
                    NotificatorComponent.Instance.Show(LocalizationComponent.TranslateText("Messages.CollectionNotRenamed"), NotificationType.Error);
                }
            }

            collection.Alias = newCollectionName;

            ReloadPopup();
        }

        /// <summary>
        /// For Cloud collections the server is told first, then, once it has removed it, the
        /// collection's local folder is removed, and the list is rebuilt from a fresh auth.
        /// Local-only collections are just dropped from the popup and from the dictionary.
        /// </summary>
        public IEnumerator DeleteCollectionCoroutine(string coll)
        {
            Collection collection = null;
            _collections.TryGetValue(coll, out collection);

            if (collection == null)
            {
                NotificatorComponent.Instance.Show(LocalizationComponent.TranslateText("Messages.CollectionNotRenamed"), NotificationType.Error);
                yield break;
            }

            if (collection.Type == CollectionInitType.Cloud)
            {
                ErrorCodeResult errorCode = null;

                // The server call is awaited before the local folder is touched, so the folder is
                // removed only after the server reports Ok.
                yield return ValvatroClient.RemoveCollection(coll, result => errorCode = result);

                try
                {
                    // The folder is the collection string under the user path derived from the
                    // current auth key.
                    var collectionPath = Path.Combine(BusinessPath.GetUserPath(ValvatroBusiness.Instance.AuthKey), coll);

                    if (errorCode != null && errorCode.ErrorCode == Valvatro.Api.Common.ErrorCode.Ok && Directory.Exists(collectionPath))
                    {
                        Directory.Delete(collectionPath, true);
                    }
                }
                catch
                {
                    // Any exception while building the path or deleting the folder turns an Ok
                    // result into CantDeleteCollection, so the failure message is shown and Fill
                    // is not rerun.
                    if (errorCode != null)
                        errorCode.ErrorCode = Valvatro.Api.Common.ErrorCode.CantDeleteCollection;
                }

                if (errorCode != null && errorCode.ErrorCode == Valvatro.Api.Common.ErrorCode.Ok)
                {
                    NotificatorComponent.Instance.Show(LocalizationComponent.TranslateText("Messages.CollectionDeleted"), NotificationType.Information);
                }
                else
                {
                    NotificatorComponent.Instance.Show(LocalizationComponent.TranslateText("Messages.CollectionNotDeleted"), NotificationType.Error);

                    yield break;
                }

                // Rebuilds the list from a fresh Auth, so the popup matches the server after the
                // removal.
                StartCoroutine(Fill());
            }
            else
            {
                // Removed by Id, which for local entries is also their key. If the last entry
                // goes, Fill runs again and creates a new placeholder.
                Popup.Items.Remove(collection.Id);
                _collections.Remove(collection.Id);

                if (_collections.Any())
                {
                    ReloadPopup();
                }
                else
                {
                    StartCoroutine(Fill());
                }
            }
        }

        #endregion

        #region Create

        /// <summary>
        /// Builds a free alias from the translated "Connect.Collection" text plus a number that
        /// starts at 2. Example: with prefix P and aliases "P 2" and "P 3" taken, the loop stops at
        /// 4 and gives "P 4".
        /// </summary>
        private void CreateCollectionAutomatic(bool isV3Migration = false)
        {
            var indexCollection = 2;
            var collectionName = LocalizationComponent.TranslateText("Connect.Collection") + " ";
            while (_collections.Where(k => k.Value.Alias == collectionName + indexCollection).Any())
            {
                indexCollection++;
            }

            collectionName += indexCollection;
            StartCoroutine(OnAddCollection(collectionName, isV3Migration));

        }

        /// <summary>
        /// The new entry exists only locally, as V3Migration when the flag is set and otherwise as
        /// ToInit. It is added to both the dictionary and the popup, selected, and the popup is
        /// closed before Connect runs, so Connect sees it as the current choice.
        /// </summary>
        private IEnumerator OnAddCollection(string newCollectionName, bool isMigratedV3 = false)
        {

            var newCollection = new Collection
            {
                Alias = newCollectionName,
                Id = Guid.NewGuid().ToString(),
                Type = isMigratedV3 ? CollectionInitType.V3Migration : CollectionInitType.ToInit
            };

            _collections.Add(newCollection.Id, newCollection);
            Popup.Items.Add(newCollection.Id, newCollection);
            Popup.SetSelectedKey(newCollection.Id);
            Popup.Close();
            ConnectComponent.Connect();
            yield break;
        }

        #endregion
        /// <summary>
        /// Public entry point that starts the input popup coroutine.
        /// </summary>
        public void ShowAddColectionPopup(bool isV3Migration = false)
        {
            StartCoroutine(ShowAddCollectionPopup(isV3Migration));
        }

        private IEnumerator ShowAddCollectionPopup(bool isV3Migration)
        {
            Components.CollectionChoice.PopupInputFieldComponent collectionChoiceComponent = null;

            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<Components.CollectionChoice.PopupInputFieldComponent>(
                "ContextualViews/PopupWindows/PopupInputFieldView", (result) => collectionChoiceComponent = result);

            if (collectionChoiceComponent == null)
            {
                yield break;
            }
            collectionChoiceComponent.Title.text = "AddCollection.TitleRename";
            collectionChoiceComponent.PlaceHolder.text = "AddCollection.placeholder";
            // The disclaimer element is removed for this use of the shared input view.
            Destroy(collectionChoiceComponent.Disclaimer);

            // The typed text becomes the alias as it stands, so empty or repeated names are added
            // like any other.
            collectionChoiceComponent.OnSubmit.AddListener(() => StartCoroutine(OnAddCollection(collectionChoiceComponent.TargetField.text, isV3Migration)));
        }

        /// <summary>
        /// Builds a CollectionInfo from the arguments and keeps a loading overlay up while
        /// StartCollectionRequest runs. It then shows the task list for that collection. On Ok it
        /// adds the collection to the popup items, not to _collections, and selects it.
        /// </summary>
        private IEnumerator StartDownloadCollectionAction(string collection, string alias)
        {
            // Starts as a new result rather than null, so its ErrorCode can be read at the end
            // without a null check.
            var error = new ErrorCodeResult();
            var colinfo = new CollectionInfo();
            colinfo.Collection = collection;
            colinfo.Alias = alias;

            Components.PutInCache.LoadingOverlayComponent overlay = null;

            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<Components.PutInCache.LoadingOverlayComponent>(
                        "ContextualViews/PopupWindows/LoadingOverlay", (result) => overlay = result);

            if (overlay == null)
            {
                yield break;
            }

            yield return ValvatroClient.StartCollectionRequest(colinfo, result => error = result);
            // The overlay is removed as soon as the request returns, before the task list appears.
            overlay.Destroy();

            TaskNotificatorComponent taskNotificator = null;

            yield return ValvatroController.Instance.ShowTaskListCoroutine(collection, component => taskNotificator = component);

            // The task list's CheckDestroyModal is set to
            // TaskNotificatorComponent.IsRequiredTaskOver.
            taskNotificator.CheckDestroyModal = TaskNotificatorComponent.IsRequiredTaskOver;

            if (error.ErrorCode == Valvatro.Api.Common.ErrorCode.Ok)
            {
                var newCollection = Collection.From(colinfo);
                Popup.Items.Add(newCollection.Id, newCollection);
                Popup.SetSelectedKey(newCollection.Id);
            }
        }
    }
}
