/*
 * Fetches the server settings during the auth sequence and applies them. A missing or failed
 * result records UnableToGetSettings and stops the step. Otherwise the settings are stored on
 * ValvatroBusiness and folder duplicates are cleaned. The interface language is then saved as the
 * last culture used and becomes the UI culture.
 */
using System.Collections;
using Assets.Scripts.Components;
using System.Globalization;
using Assets.Scripts.Framework;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class GetSettingsAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            SettingsResult settings = null;
            // settings stays null unless the callback runs, so a call that never delivers a result
            // is handled like an error below.
            yield return ValvatroClient.GetSettings(result => settings = result);

            if (settings == null || settings.ErrorCode != Valvatro.Api.Common.ErrorCode.NoError)
            {
                context.CurrentConnectError = ConnectErrorEnum.UnableToGetSettings;
                yield break;
            }
            ValvatroBusiness.Instance.Settings = settings.Settings;
            ValvatroBusiness.Instance.CleanFolderDuplicates();
            context.Configuration.LastCultureUsed = settings.Settings.InterfaceLanguage;
            LanguageLoader.SetCultureInfo(CultureInfo.CreateSpecificCulture(settings.Settings.InterfaceLanguage));
            context.CurrentConnectError = ConnectErrorEnum.None;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("AuthView.GetSettings");
        }
    }
}
