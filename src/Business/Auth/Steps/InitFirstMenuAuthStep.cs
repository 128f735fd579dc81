/*
 * Prepares the first menu after login. It resets the client task controller and the picture
 * download manager, loads theme settings, bakes the sprite buffer and starts the poster preload,
 * then waits five seconds before reporting no error. Theme loading tries the configured variation
 * first, with up to three fallbacks, each taken only when the previous attempt left things
 * unusable: a variation rebuilt for the server's theme, the default variation, then the default
 * variation with the theme forced to "Dark". Each fallback writes the variation it tried into the
 * configuration, which is saved at the end whatever happened.
 */
using Assets.Scripts.Business.Pictures;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Models;
using Assets.Scripts.Theme;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class InitFirstMenuAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            yield return InitFirstMenu();
            context.CurrentConnectError = ConnectErrorEnum.None;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("AuthView.LoadingThemeSettings");
        }

        private IEnumerator InitFirstMenu()
        {
            ClientTasksController.ResetTaskController();
            ValvatroPictureDownloadManager.Instance.ResetManager();
            yield return LoadThemeSettings();
            ValvatroController.Instance.BakeCleverSpriteBuffer();
            ValvatroController.Instance.PreloadPostersInCacheAndScan();
            // The wait sits inside the coroutine that DoWork yields, so the step stays unfinished
            // for these five seconds and reports None only afterward.
            yield return new WaitForSeconds(5);
        }

        private IEnumerator LoadThemeSettings()
        {
            ValvatroVideoThemeManager.Initialize();
            // The callback stores the result on ValvatroBusiness, and the checks below read it
            // from there rather than from a local.
            yield return ValvatroBusiness.Instance.LoadThemeSettingsResources(ValvatroBusiness.Instance.Configuration.ThemeVariation, (ThemeSettings settings) =>
            {
                ValvatroBusiness.Instance.ThemeSettings = settings;
            });
            // A variation that loaded but belongs to another theme is swapped for the same suffix
            // under the server's current theme.
            if (ValvatroBusiness.Instance.ThemeSettings != null && ValvatroBusiness.Instance.ThemeSettings.AssetsPackageName != ValvatroBusiness.Instance.Settings.Theme)
            {
                Debug.LogError("The current variation isn't the one for the current theme");
                var themeVariationSplit = ValvatroBusiness.Instance.Configuration.ThemeVariation.Split('_');
                // Only the segment after the first underscore is kept: variation "Light_Blue" with
                // theme "Dark" gives "Dark_Blue", and "Light_Blue_X" also gives "Dark_Blue".
                string variationForCurrentTheme = string.Format("{0}_{1}", ValvatroBusiness.Instance.Settings.Theme, themeVariationSplit[1]);
                Debug.LogError(string.Format("Load {0} for {1} theme, instead.", variationForCurrentTheme, ValvatroBusiness.Instance.Settings.Theme));
                yield return ValvatroBusiness.Instance.LoadThemeSettingsResources(variationForCurrentTheme, (ThemeSettings settings) =>
                {
                    ValvatroBusiness.Instance.ThemeSettings = settings;
                });
                ValvatroBusiness.Instance.Configuration.ThemeVariation = variationForCurrentTheme;
            }
            // Reached when the configured variation was not found at all, or when the rebuilt
            // variation also failed to load; the variation from GetDefaultThemeVariation is tried
            // next.
            if (ValvatroBusiness.Instance.ThemeSettings == null)
            {
                Debug.LogError("The current variation isn't found");
                var variationForCurrentTheme = ValvatroBusiness.Instance.GetDefaultThemeVariation();
                Debug.LogError(string.Format("Load {0} for {1} theme, instead.", variationForCurrentTheme, ValvatroBusiness.Instance.Settings.Theme));
                yield return ValvatroBusiness.Instance.LoadThemeSettingsResources(variationForCurrentTheme, (ThemeSettings settings) =>
                {
                    ValvatroBusiness.Instance.ThemeSettings = settings;
                });
                ValvatroBusiness.Instance.Configuration.ThemeVariation = variationForCurrentTheme;
            }

            if (ValvatroBusiness.Instance.ThemeSettings == null)
            {
                Debug.LogError("Heavy fall back to default theme");
                // Last resort: the theme setting is overwritten with "Dark" in memory before the
                // default variation is loaded once more.
                ValvatroBusiness.Instance.Settings.Theme = "Dark";
                yield return ValvatroBusiness.Instance.LoadThemeSettingsResources(ValvatroBusiness.Instance.GetDefaultThemeVariation(),
                    (ThemeSettings settings) =>
                    {
                        ValvatroBusiness.Instance.ThemeSettings = settings;
                    });
                ValvatroBusiness.Instance.Configuration.ThemeVariation = ValvatroBusiness.Instance.GetDefaultThemeVariation();
            }
            // The save happens on every path, so whichever variation was tried last is kept in the
            // configuration.
            ValvatroBusiness.Instance.SaveConfiguration();

            RootController.Instance.UnloadUnusedAssets(); // clean when changing variations
        }
    }
}
