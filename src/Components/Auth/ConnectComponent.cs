/*
 * Drives the connect screen. Init wires the buttons and must run before Show, which restores the
 * last account, checks the configured server and fills the collection drop-down, in that order.
 * Choosing an account goes through a popup of the known e-mails plus a sign-in entry; signing in
 * asks two fields through AskText and stores the returned key in the saved configuration. Connect
 * writes the chosen collection to the configuration and hands over to the auth sequence. The
 * drop-down gets this component back during Init, and its rename and delete requests come back
 * through ShowRenameCollectionPopup and DeleteCollection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers.Applications;
using UnityEngine;
using UnityEngine.UI;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Components.Auth
{
    /// <summary>
    /// The connect screen: the chosen account, server and collection, and the Connect button.
    /// </summary>
    public class ConnectComponent : MonoBehaviour
    {
        /// <summary>
        /// The popup key for the sign-in entry and also its translation key. It must differ from
        /// every known e-mail, because both go into the same dictionary through Add.
        /// </summary>
        private const string NewUserKey = "Connect.NewUser";

        /// <summary>
        /// Opens the list of the known accounts, with an entry to sign a new one in.
        /// </summary>
        public UnityEngine.UI.Button UserButton;

        /// <summary>
        /// The server and whether it can be joined.
        /// </summary>
        public Text ServerText;

        public CanvasGroup CanvasGroup;

        public UnityEngine.UI.Button ConnectButton;

        public UnityEngine.UI.Button OfflineWithServerButton;

        /// <summary>
        /// Set when Show restores the last account, when the user picks a known account, or after a
        /// successful sign-in; null until one of these happens.
        /// </summary>
        public ConnectUser SelectedUser { get; set; }

        public ConnectServer SelectedServer { get; set; }

        public Collection SelectedCollection { get; set; }

        private ConnectCollectionDropDown _collectionDropDown;
        private Popup _userPopup;

        /// <summary>
        /// Found on first use, including inactive children, and kept afterwards.
        /// </summary>
        public ConnectCollectionDropDown CollectionDropDown
        {
            get
            {
                if (_collectionDropDown == null)
                {
                    _collectionDropDown = GetComponentInChildren<ConnectCollectionDropDown>(true);
                }

                return _collectionDropDown;
            }
        }

        /// <summary>
        /// The Connect button starts non-interactable, so SetDefaultSelectedElement gives focus to
        /// the account button until something else enables it; the offline button starts hidden.
        /// </summary>
        public void Init()
        {
            _userPopup = new Popup();
            CollectionDropDown.ConnectComponent = this;
            CollectionDropDown.Init();

            UserButton.onClick.AddListener(() => StartCoroutine(ChooseUserCoroutine()));
            ConnectButton.onClick.AddListener(Connect);
            OfflineWithServerButton.onClick.AddListener(() => ValvatroController.Instance.GoToOffline());
            ConnectButton.GetComponentInChildren<Text>().text = LocalizationComponent.TranslateText("Connect.Connect");
            OfflineWithServerButton.GetComponentInChildren<Text>().text = LocalizationComponent.TranslateText("Connect.OfflineWithServer");
            OfflineWithServerButton.gameObject.SetActive(false);
            ConnectButton.interactable = false;
        }

        /// <summary>
        /// Shows the last account used, the state of the server and the account's collections.
        /// </summary>
        public void Show()
        {
            StartCoroutine(ShowCoroutine());
        }

        /// <summary>
        /// The last account is restored only when none is chosen yet and its e-mail still has a
        /// stored key. Focus is set last, after the server check and the collection fill have
        /// finished.
        /// </summary>
        private IEnumerator ShowCoroutine()
        {
            var configuration = ValvatroBusiness.Instance.Configuration;
            string authKey;
            if (SelectedUser == null && !string.IsNullOrEmpty(configuration.Email)
                && configuration.KnowedUsers.TryGetValue(configuration.Email, out authKey))
            {
                SelectedUser = new ConnectUser { Email = configuration.Email, AuthKey = authKey };
            }

            ShowSelectedUser();
            yield return CheckServer();
            yield return CollectionDropDown.Fill();
            SetDefaultSelectedElement();
        }

        /// <summary>
        /// The server of the configuration is joinable when it answers and its versions suit this
        /// client.
        /// </summary>
        private IEnumerator CheckServer()
        {
            var configuration = ValvatroBusiness.Instance.Configuration;
            IsAliveResult isAlive = null;
            // The callback is left unset on failure, so a null result below means the server gave
            // no answer.
            yield return ValvatroClient.IsAlive(r => isAlive = r);

            // For example, a server that does not answer gives NotReachable, and the label ends
            // with the translation of "Connect.ServerNotReachable".
            var compatibility = isAlive == null
                ? Compatibility.NotReachable
                : NetworkAnalyse.IsCompatible(isAlive.ServerVersion, isAlive.UnityVersionRequired);

            SelectedServer = new ConnectServer { Name = configuration.ServerName, IsJoinable = compatibility };
            ServerText.text = string.Format("{0} ({1}:{2}) - {3}", configuration.ServerName, configuration.Ip, configuration.Port,
                LocalizationComponent.TranslateText("Connect.Server" + compatibility));
        }

        private void ShowSelectedUser()
        {
            UserButton.GetComponentInChildren<Text>().text = SelectedUser != null
                ? SelectedUser.Email
                : LocalizationComponent.TranslateText("Connect.ChooseUser");
        }

        /// <summary>
        /// A known account is taken as it is; a new one signs in first.
        /// </summary>
        private IEnumerator ChooseUserCoroutine()
        {
            var configuration = ValvatroBusiness.Instance.Configuration;
            // Maps popup key to shown label; a known account uses its e-mail as both.
            var users = new Dictionary<string, string>();
            foreach (var email in configuration.KnowedUsers.Keys)
            {
                users.Add(email, email);
            }

            users.Add(NewUserKey, LocalizationComponent.TranslateText(NewUserKey));

            _userPopup.Fill(users, "Connect.User");
            // Highlights the current account, or nothing when no account is chosen yet.
            _userPopup.SetSelectedKey(SelectedUser != null ? SelectedUser.Email : null, true);
            _userPopup.Show(true);
            yield return _userPopup.WaitForClose();

            string key = _userPopup.SelectedKey;
            // A new account signs in. Another known account is switched to. The same account, or a
            // popup closed with nothing chosen, only restores focus and skips reloading the
            // collections. After a failed sign-in SelectedUser is unchanged, but the label and the
            // collections are still refreshed.
            if (key == NewUserKey)
            {
                yield return SignInCoroutine();
            }
            else if (key != null && (SelectedUser == null || SelectedUser.Email != key))
            {
                SelectedUser = new ConnectUser { Email = key, AuthKey = configuration.KnowedUsers[key] };
            }
            else
            {
                SetDefaultSelectedElement();
                yield break;
            }

            ShowSelectedUser();
            yield return CollectionDropDown.Fill();
            SetDefaultSelectedElement();
        }

        /// <summary>
        /// Asks the e-mail and the password; the cloud gives the account's key, which is kept with
        /// the known accounts.
        /// </summary>
        private IEnumerator SignInCoroutine()
        {
            string email = null;
            yield return AskText("Connect.Email", "Connect.EmailPlaceHolder", r => email = r);
            // An empty answer, or a popup closed without submitting, cancels the sign-in before
            // the password is asked.
            if (string.IsNullOrEmpty(email))
            {
                yield break;
            }

            string password = null;
            yield return AskText("Connect.Password", "Connect.PasswordPlaceHolder", r => password = r);
            if (string.IsNullOrEmpty(password))
            {
                yield break;
            }

            AuthResult result = null;
            yield return ValvatroCloudClient.SignIn(email, password, r => result = r);
            // A missing result and an error code both end the sign-in with a notification, and
            // nothing is stored.
            if (result == null || result.ErrorCode != Valvatro.Api.Common.ErrorCode.NoError)
            {
                NotificatorComponent.Instance.Show("Connect.SignInFailed", NotificationType.Error);
                yield break;
            }

            var configuration = ValvatroBusiness.Instance.Configuration;
            // Signing in again with a known e-mail replaces its stored key, and the configuration
            // is saved before the account is selected.
            configuration.KnowedUsers[email] = result.Key.ToString();
            ValvatroBusiness.Instance.SaveConfiguration();
            SelectedUser = new ConnectUser { Email = email, AuthKey = result.Key.ToString() };
        }

        /// <summary>
        /// A one-field popup; onResult gets the text submitted, or null when it is closed without.
        /// </summary>
        private IEnumerator AskText(string title, string placeHolder, Action<string> onResult)
        {
            SimpleNamer namer = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleNamer>("ContextualViews/PopupWindows/PopupInputFieldSingle", r => namer = r);
            // If the popup cannot be created, onResult is never called, so the caller's variable
            // stays null, which reads the same as a cancel.
            if (namer == null)
            {
                yield break;
            }

            string submitted = null;
            namer.Title.text = title;
            namer.PlaceHolder.text = placeHolder;
            namer.Input.text = string.Empty;
            // submitted stays null unless Submit fires; closing any other way reports null.
            namer.OnSubmit.AddListener(() => submitted = namer.Input.text);
            yield return namer.WaitForClose();
            onResult(submitted);
        }

        /// <summary>
        /// Connects to the selected collection.
        /// </summary>
        public void Connect()
        {
            // With no collection selected nothing is saved or started.
            SelectedCollection = CollectionDropDown.SelectedItem as Collection;
            if (SelectedCollection == null)
            {
                return;
            }

            var configuration = ValvatroBusiness.Instance.Configuration;
            configuration.LastCollectionUsed = SelectedCollection.Id;
            configuration.LastCollectionUsedAlias = SelectedCollection.Alias;
            // The collection is stored and the server choice cleared, and the configuration is
            // saved before the auth sequence starts.
            configuration.ForceSelectServer = false;
            ValvatroBusiness.Instance.SaveConfiguration();

            AuthSequence.Instance.StartSequence();
        }

        /// <summary>
        /// Gives the selection to the screen's default control.
        /// </summary>
        public void SetDefaultSelectedElement()
        {
            // The Connect button takes focus once it can be used; otherwise the account button
            // does.
            if (ConnectButton.interactable)
            {
                ConnectButton.Select();
            }
            else
            {
                UserButton.Select();
            }
        }

        /// <summary>
        /// Asks a new name for the collection.
        /// </summary>
        public void ShowRenameCollectionPopup(string collection)
        {
            StartCoroutine(ShowRenameCollectionPopupCoroutine(collection));
        }

        private IEnumerator ShowRenameCollectionPopupCoroutine(string collection)
        {
            string newName = null;
            yield return AskText("Connect.RenameCollection", "AddCollection.placeholder", r => newName = r);
            // An empty name, or a cancelled popup, leaves the collection as it is.
            if (string.IsNullOrEmpty(newName))
            {
                yield break;
            }

            yield return CollectionDropDown.OnRenameCollection(collection, newName);
        }

        public void DeleteCollection(string collection)
        {
            // The delete runs as a coroutine on this component, so destroying this screen stops
            // it.
            StartCoroutine(CollectionDropDown.DeleteCollectionCoroutine(collection));
        }
    }
}
