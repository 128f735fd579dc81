/*
 * Builds the account section of the settings screen and runs the account actions it offers.
 * GetItems returns a flat list of models in display order: the email with change and disconnect
 * buttons, the server name, the collection alias with a parental control toggle, and then the
 * token controls. Token operations call the cloud client inside coroutines that run on the
 * controller. They pass the resulting button models to the owner through the two callbacks given
 * to the constructor. Changing the email chains an input popup, the ChangeMail request and, when
 * the server asks for it, a PIN prompt that repeats until it succeeds, fails or is cancelled.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.Settings;
using Assets.Scripts.Components.Settings.Models;
using Assets.Scripts.Business;
using Assets.Scripts.Components.PinCode;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers;
using Valvatro.Api.Common.Results;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ErrorCode = Valvatro.Api.Common.ErrorCode;

namespace Assets.Scripts.Components.Settings
{
    public class UserSettingsSection : ISettingsSection
    {
        #region Fields

        /// <summary>
        /// Receives revoke buttons to add: the full list from GetTokenRequest, or a single button
        /// after AddNewTokenCoroutine succeeds.
        /// </summary>
        private Action<SettingsButtonModel[]> _onAddNewTokens;
        /// <summary>
        /// Receives the button whose token the server has released, so the owner can remove that
        /// row.
        /// </summary>
        private Action<SettingsButtonModel> _onRevokeToken;

        #endregion

        #region Constructor

        /// <summary>
        /// The first two callbacks go to the base section. The last two are kept for the token
        /// flows.
        /// </summary>
        public UserSettingsSection(Action<string> onRefreshChoiceElement, Action onRefreshSection
            , Action<SettingsButtonModel[]> onAddNewTokens, Action<SettingsButtonModel> onRevokeToken)
            : base(onRefreshChoiceElement, onRefreshSection)
        {
            _onAddNewTokens = onAddNewTokens;
            _onRevokeToken = onRevokeToken;
        }

        #endregion

        #region Methods

        #region Login Information

        /// <summary>
        /// Most labels are localization keys. The email, server name and collection alias are shown
        /// as raw values. The list ends with the TokenAdded title and has no token rows, because
        /// those arrive later through _onAddNewTokens.
        /// </summary>
        public override List<SettingsModel> GetItems()
        {
            List<SettingsModel> result = new List<SettingsModel>();

            result.Add(new SettingsTitleModel("AccountConfigView.Header"));
            result.Add(new SettingsSimpleTextModel(ValvatroBusiness.Instance.Settings.Email));
            // The models only store lambdas. The coroutines start on ValvatroController.Instance
            // when a button is pressed.
            result.Add(new SettingsButtonModel("AccountConfigView.ChangeEmail", () =>
            { ValvatroController.Instance.StartCoroutine(ChangeEmailCoroutine()); }));
            result.Add(new SettingsButtonModel("AccountConfigView.Disconnect", Disconnect));
            result.Add(new SettingsSpaceModel());

            result.Add(new SettingsTitleModel("AccountConfigView.Server"));
            result.Add(new SettingsSimpleTextModel(ValvatroBusiness.Instance.Configuration.ServerName));
            result.Add(new SettingsSpaceModel());

            result.Add(new SettingsTitleModel("AccountConfigView.Collection"));
            result.Add(new SettingsSimpleTextModel(ValvatroBusiness.Instance.Configuration.LastCollectionUsedAlias));
            // The toggle starts on when a parental code is stored. The new state is passed to
            // SetParentalControl.
            result.Add(new SettingsToggleModel("SettingsTabOptions.ActiveParentalControl",
                !string.IsNullOrEmpty(ValvatroBusiness.Instance.Settings.ParentalControlCode),
                k => { SetParentalControl(k); }));
            result.Add(new SettingsSpaceModel());

            result.Add(new SettingsTitleModel("AccountConfigView.TokenList"));
            result.Add(new SettingsButtonModel("AccountConfigView.TokenButton", () =>
            {
                ValvatroController.Instance.StartCoroutine(ShowAddNewTokenPopupCoroutine());
            }));
            result.Add(new SettingsSpaceModel());
            result.Add(new SettingsTitleModel("AccountConfigView.TokenAdded"));

            return result;
        }

        /// <summary>
        /// Fetches the account's tokens and hands one revoke button per token to _onAddNewTokens.
        /// If the result carries any error code, no buttons are passed. The result is read right
        /// after GetTokens finishes, so it relies on the callback having run by then.
        /// </summary>
        public IEnumerator GetTokenRequest()
        {
            TokensResult resultGetTokens = null;
            yield return ValvatroCloudClient.GetTokens(k =>
            {
                resultGetTokens = k;
            });

            if (!ErrorCode.NoError.Equals(resultGetTokens.ErrorCode))
                yield break;

            // Each label is the localized RevokeToken text with the token inserted.
            // RevokeTokenCoroutine later recovers the token by splitting this label on double
            // quotes, so the translation must put the token in quotes. For example, the label
            // Revoke "AB12" gives AB12.
            List<SettingsButtonModel> buttons = resultGetTokens.Tokens
                .Select(k => new SettingsButtonModel(LocalizationComponent.TranslateText("SettingsPopup.RevokeToken", k.Token), null)).ToList();

            // OnClick is set after the models are built because each handler needs its own model.
            // The foreach variable is a new variable on every iteration, so each closure captures
            // its own button.
            foreach (var model in buttons)
                model.OnClick = () =>
                {
                    ValvatroController.Instance.StartCoroutine(RevokeTokenCoroutine(model));
                };

            _onAddNewTokens(buttons.ToArray());
        }

        /// <summary>
        /// Opens the add-token popup and returns once it is set up. It does not wait for input;
        /// pressing submit later starts AddNewTokenCoroutine with the text typed at that moment.
        /// </summary>
        private IEnumerator ShowAddNewTokenPopupCoroutine()
        {
            AddTokenComponent tokenComponent = null;
            //Pop up de saisie de licence
            yield return (Prefabs.Instance.InstanciatePopupComponentWithGrid<AddTokenComponent>("ContextualViews/PopupWindows/OutlinedAddTokenPopup", result => tokenComponent = result));
            // If the popup could not be created, nothing else happens.
            if (tokenComponent == null)
                yield break;
            tokenComponent.SetTitle("AccountConfigView.NewToken");
            tokenComponent.SetMailTarget(ValvatroBusiness.Instance.Configuration.Email);
            tokenComponent.OnSubmitEvent += () =>
            {
                ValvatroController.Instance.StartCoroutine(AddNewTokenCoroutine(tokenComponent.TokenInput.text));
            };
            tokenComponent.DisableChangeAccountButton();
        }

        /// <summary>
        /// Blank or whitespace input is dropped without calling the server. On success, one revoke
        /// button is built the same way as in GetTokenRequest and passed to _onAddNewTokens. On an
        /// error code, nothing is added and no message is shown.
        /// </summary>
        public IEnumerator AddNewTokenCoroutine(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
                yield break;

            string deviceId = ValvatroBusiness.GetDeviceId();
            ErrorCodeResult errorCodeToken = null;
            yield return ValvatroCloudClient.ActivateToken(ValvatroBusiness.Instance.AuthKey, token, deviceId, k =>
            {
                errorCodeToken = k;
            });
            // As in GetTokenRequest, the callback must have run before this line, because
            // errorCodeToken is read without a null check.
            if (!ErrorCode.NoError.Equals(errorCodeToken.ErrorCode))
                yield break;

            SettingsButtonModel tokenModel = new SettingsButtonModel(LocalizationComponent.TranslateText("SettingsPopup.RevokeToken", token), null);
            tokenModel.OnClick = () =>
            {
                ValvatroController.Instance.StartCoroutine(RevokeTokenCoroutine(tokenModel));
            };

            _onAddNewTokens(new[] { tokenModel });
        }

        /// <summary>
        /// Takes the text between the first pair of double quotes in the label as the token and
        /// asks the server to release it. Only on NoError is the owner told to drop the button; any
        /// other code is just logged.
        /// </summary>
        private IEnumerator RevokeTokenCoroutine(SettingsButtonModel tokenModel)
        {
            ErrorCodeResult resultRemoveTokens = null;
            yield return ValvatroCloudClient.ReleaseToken(tokenModel.Label.Split('"')[1], k =>
            {
                resultRemoveTokens = k;
            });
            if (!ErrorCode.NoError.Equals(resultRemoveTokens.ErrorCode))
            {
                Debug.Log("Something gone wrong on RemoveTokenRequest.");
                yield break;
            }

            _onRevokeToken(tokenModel);
        }

        /// <summary>
        /// Turning the toggle on hands off to the controller's registration coroutine. Turning it
        /// off clears the stored code at once, with no confirmation.
        /// </summary>
        private void SetParentalControl(bool active)
        {
            if (active)
                ValvatroController.Instance.StartCoroutine(RegisterParentalCode());
            else
                ValvatroBusiness.Instance.Settings.ParentalControlCode = null;
        }

        public IEnumerator RegisterParentalCode()
        {
            yield return ValvatroController.Instance.RegisterParentalCodeCoroutine();
        }

        #endregion

        #region Mail Change

        /// <summary>
        /// Asks for the new address in a popup and waits for the popup to close. It then normalises
        /// the address with CheckMail, sends ChangeMail and acts on the returned error code.
        /// </summary>
        private IEnumerator ChangeEmailCoroutine()
        {
            // The element focused before the popups open is kept so that focus can be given back
            // after the server replies and after each PIN attempt.
            var currentFocus = EventSystem.current.currentSelectedGameObject;

            string newMail = null;
            SimpleNamer simpleNamerComponent = null;
            yield return (Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleNamer>("ContextualViews/PopupWindows/PopupInputFieldSingle", result => simpleNamerComponent = result));
            if (simpleNamerComponent == null)
                yield break;

            simpleNamerComponent.Title.text = "AccountConfigView.ChangeEmail";
            simpleNamerComponent.PlaceHolder.text = "AccountConfigView.NewEmail";
            simpleNamerComponent.Input.text = "";
            // newMail is set only on submit. Closing the popup any other way leaves it null, and
            // CheckMail then ends the flow.
            simpleNamerComponent.OnSubmit.AddListener(() =>
            {
                newMail = simpleNamerComponent.Input.text;
            });
            yield return simpleNamerComponent.WaitForClose();
            newMail = CheckMail(newMail);
            if (string.IsNullOrWhiteSpace(newMail))
                yield break;

            //Demande de changement de mail
            ErrorCodeResult errorCodeResult = null;
            yield return ValvatroCloudClient.ChangeMail(newMail, r => errorCodeResult = r);
            // Focus goes back to the original element whatever the server answered.
            currentFocus.GetComponent<Selectable>().Select();

            // A null result means ChangeMail never called back, and it gets the same generic error
            // as an unknown code. PendingUserAlready starts the PIN loop. NoError applies the new
            // address at once.
            if (errorCodeResult != null)
                switch (errorCodeResult.ErrorCode)
                {
                    case ErrorCode.PendingUserAlready:
                        yield return AskPinCode(newMail, currentFocus);
                        break;
                    case ErrorCode.PendingUserExists:
                        NotificatorComponent.Instance.Show("AccountConfigView.AlreadyPendingUser", NotificationType.Error);
                        break;
                    case ErrorCode.EmailAlreadyExists:
                        NotificatorComponent.Instance.Show("AccountConfigView.MailAlreadyExists", NotificationType.Error);
                        break;
                    case ErrorCode.NoError:
                        UpdateMail(newMail);
                        break;
                    default:
                        NotificatorComponent.Instance.Show("AccountConfigView.ErrorOccured", NotificationType.Error);
                        break;
                }
            else
                NotificatorComponent.Instance.Show("AccountConfigView.ErrorOccured", NotificationType.Error);

        }

        private string CheckMail(string newMail)
        {
            if (string.IsNullOrWhiteSpace(newMail))
                return null;

            string candidate = newMail.ToLowerInvariant();
            if (candidate.Equals(ValvatroBusiness.Instance.Configuration.Email))
            {
                NotificatorComponent.Instance.Show("AccountConfigView.InvalidEmail", NotificationType.Error);
                return null;
            }
            return candidate;
        }

        /// <summary>
        /// Rebuilds KnowedUsers so that the value stored under the old email moves to the new
        /// address. Any entry already keyed by the new address is dropped, so Add never meets a
        /// duplicate key. For example, {old:A, new:B, c:C} becomes {new:A, c:C}.
        /// </summary>
        private void UpdateMail(string newMail)
        {
            NotificatorComponent.Instance.Show("ValidationCode.ChangeMailSuccess", NotificationType.Information);

            var knowedUsers = new Dictionary<string, string>();
            foreach (var user in ValvatroBusiness.Instance.Configuration.KnowedUsers)
            {
                if (user.Key == ValvatroBusiness.Instance.Configuration.Email)
                    knowedUsers.Add(newMail, user.Value);
                else if (user.Key != newMail)
                    knowedUsers.Add(user.Key, user.Value);
            }
            ValvatroBusiness.Instance.Configuration.KnowedUsers = knowedUsers;

            // The email must change only after the loop, because the loop compares keys against
            // the old value. Both the configuration and the settings are then saved.
            ValvatroBusiness.Instance.Configuration.Email = newMail;
            ValvatroBusiness.Instance.SaveConfiguration();
            ValvatroController.Instance.SaveSettings(true);
        }

        /// <summary>
        /// Repeats single PIN attempts for as long as an attempt reports true, meaning a retry is
        /// wanted. Focus is restored after every attempt.
        /// </summary>
        private IEnumerator AskPinCode(string newMail, GameObject currentFocus)
        {
            bool needToAsk = true;
            while (needToAsk)
            {
                yield return AskPinCode(newMail, r =>
                {
                    needToAsk = r;
                    currentFocus.GetComponent<Selectable>().Select();
                });
            }
        }
        /// <summary>
        /// One PIN attempt. It reports false when the flow is over (success, cancel, too many tries
        /// or any other error) and true when the code was wrong or the server gave no answer. The
        /// cancel and error paths also call CancelMailChange.
        /// </summary>
        private IEnumerator AskPinCode(string newMail, Action<bool> onResult)
        {
            string code = null;
            yield return ValidateNewMail(newMail, r => code = r);

            // The code is blank when the user cancelled, or when the PIN popup could not be
            // created and ValidateNewMail never set it.
            if (string.IsNullOrWhiteSpace(code))
            {
                onResult?.Invoke(false);
                yield return CancelMailChange();
            }
            else
            {
                //VALIDATION DU MAIL
                ValidationCodeResult validationCodeResult = null;
                yield return ValvatroCloudClient.ValidationCode(newMail, code, r => validationCodeResult = r);
                if (validationCodeResult != null)
                    switch (validationCodeResult.ErrorCode)
                    {
                        case ErrorCode.NoError:
                            UpdateMail(newMail);
                            onResult?.Invoke(false);
                            break;
                        case ErrorCode.TryThresholdReached:
                            NotificatorComponent.Instance.Show("ValidationCode.TooMuchTry", NotificationType.Error);
                            yield return CancelMailChange();
                            onResult?.Invoke(false);
                            break;
                        // A wrong code only asks for another try. No message is shown and the
                        // pending change is not cancelled.
                        case ErrorCode.WrongActivationCode:
                            onResult?.Invoke(true);
                            break;
                        default:
                            yield return CancelMailChange();
                            onResult?.Invoke(false);
                            break;
                    }
                else
                {
                    // With no answer from the server, the attempt asks for a retry instead of
                    // cancelling the change.
                    onResult?.Invoke(true);
                    NotificatorComponent.Instance.Show("Impossible de contacter le serveur", NotificationType.Error);
                }
            }
        }

        /// <summary>
        /// Shows the PIN popup, reports the entered code (or null on cancel) and waits for the
        /// popup to close. Both handlers report first and then destroy the popup.
        /// </summary>
        private IEnumerator ValidateNewMail(string newMail, Action<string> OnResult)
        {
            SimpleFlexiblePinCodeComponent pin = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexiblePinCodeComponent>(
                "ContextualViews/PopupWindows/OutlinedSimpleFlexiblePinCodePopup", result => pin = result);

            // If the popup cannot be created, OnResult is never called, so the caller's code stays
            // null.
            if (pin == null)
                yield break;

            pin.Init("ValidationCode.Title", "ValidationCode.Disclaimer", "Button.Cancel", (code) =>
            {
                OnResult?.Invoke(code);
                pin.DestroyThis();
            });

            pin.OnCancel += () =>
            {
                OnResult?.Invoke(null);
                pin.DestroyThis();
            };

            yield return pin.WaitForClose();
        }

        /// <summary>
        /// Shows the cancellation notice first, then asks the server to drop the pending change.
        /// The server's result is captured but not checked.
        /// </summary>
        private IEnumerator CancelMailChange()
        {
            NotificatorComponent.Instance.Show("AccountConfigView.CancelChangeEmail", NotificationType.Error);
            ErrorCodeResult errorCodeResult = null;
            yield return ValvatroCloudClient.CancelChangeMail(r => errorCodeResult = r);
        }

        #endregion

        #region Misc

        /// <summary>
        /// Clears the stored auth key and then sends the user to the login screen.
        /// </summary>
        private void Disconnect()
        {
            ValvatroBusiness.Instance.Configuration.AuthKey = string.Empty;
            ValvatroController.Instance.GoToLogin();
        }

        #endregion

        #endregion
    }
}
