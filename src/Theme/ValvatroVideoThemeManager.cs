/*
 * Scene component that serves theme data through static methods. Start stores the component in a
 * static field, and every static method reads through it. Initialize then picks the current theme
 * from the settings theme name, falling back to "dark". Most getters return null while there is no
 * current theme. Sprite getters build Resources paths from the current theme's pack names, and
 * GetThemedSprite routes "component/themes/..." paths to them. GetAvailableThemes lists Dark plus
 * the themes unlocked by the purchase list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Assets.Scripts.Business;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common;

namespace Assets.Scripts.Theme
{
    public class ValvatroVideoThemeManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start. The static members dereference it, so calling them before Start
        /// raises a null reference, except GetThemesNames, which returns null.
        /// </summary>
        private static ValvatroVideoThemeManager _instance;

        [SerializeField]
        private ThemeDefinition[] _themes;

        /// <summary>
        /// Stays null until Initialize finds a match. Most getters test it and return null.
        /// </summary>
        private ThemeDefinition _currentTheme;

        private void Start()
        {
            _instance = this;
        }

        /// <summary>
        /// Swaps the list without recomputing _currentTheme, so call Initialize afterwards to
        /// select from the new set.
        /// </summary>
        public void SetThemes(ThemeDefinition[] themes)
        {
            this._themes = themes;
        }

        public static ThemeDefinition[] GetAllThemes()
        {
            return _instance._themes;
        }

        public static ThemeDefinition GetThemeDefinition(string themeName)
        {
            // Exact, case-sensitive name match. SingleOrDefault gives null when nothing matches
            // and throws when two themes share the name.
            return _instance._themes.Where(k => k.ThemeName == themeName).SingleOrDefault();
        }

        public static string[] GetThemesNames()
        {
            if (_instance == null) return null;
            return _instance._themes.Select(k => k.ThemeName).ToArray();
        }

        public static void Initialize()
        {
            // Case-insensitive comparison: a settings value of "DARK" selects the theme named
            // "Dark". SingleOrDefault throws if two names differ only by case.
            _instance._currentTheme = _instance._themes.Where(k => k.ThemeName.ToLowerInvariant() == ValvatroBusiness.Instance.Settings.Theme.ToLowerInvariant()).SingleOrDefault();
            if (_instance._currentTheme == null)
            {
                // Fallback when the configured theme is missing. If no "dark" theme exists either,
                // _currentTheme stays null and the guarded getters return null.
                _instance._currentTheme = _instance._themes.Where(k => k.ThemeName.ToLowerInvariant() == "dark").SingleOrDefault();
            }
        }

        #region Category

        public static Sprite GetCategorySprite(string name)
        {
            if (_instance._currentTheme == null) return null;
            // With pack "Flat" and name "Drama", this loads "Sprites/Categories/Flat/Drama".
            // Resources.Load returns null when no sprite is at that path.
            return Resources.Load<Sprite>("Sprites/Categories/" + _instance._currentTheme.CategoriesIconsPack + "/" + name);
        }

        #endregion

        #region Header

        public static Sprite GetHeaderSprite(string name)
        {
            if (_instance._currentTheme == null) return null;
            return Resources.Load<Sprite>("Sprites/Headers/" + _instance._currentTheme.HeadersIconsPack + "/" + name);
        }

        #endregion

        #region Bonus

        public static Sprite GetBonusSprite(string name)
        {
            if (_instance._currentTheme == null) return null;
            return Resources.Load<Sprite>("Sprites/Bonus/" + _instance._currentTheme.BonusIconsPack + "/" + name);
        }

        #endregion

        #region Modules

        public static Sprite GetModuleSprite(string name)
        {
            if (_instance._currentTheme == null) return null;
            return Resources.Load<Sprite>("Sprites/Modules/" + _instance._currentTheme.ModulesIconsPack + "/" + name);
        }

        #endregion

        #region DefaultMenu

        public static Sprite GetMainMenuSprite(string name)
        {
            if (_instance._currentTheme == null) return null;
            return Resources.Load<Sprite>("Sprites/MainMenu/" + _instance._currentTheme.MainMenuIconsPack + "/" + name);
        }

        #endregion

        #region Technical Info

        public static Sprite GetTechnicalInfoSprite(string group, string name)
        {
            if (_instance._currentTheme == null) return null;
            // Only the group is lowered, so "HDR" and "hdr" pick the same folder, while name keeps
            // its case.
            group = group.ToLowerInvariant();
            switch (group)
            {
                case "audiochannels":
                    return Resources.Load<Sprite>("Sprites/TechnicalInfo/AudioChannels/" + _instance._currentTheme.TechnicalInfoAudioChannelsLogosPack + "/" + name);
                case "audiocodec":
                    return Resources.Load<Sprite>("Sprites/TechnicalInfo/AudioCodec/" + _instance._currentTheme.TechnicalInfoAudioCodecLogosPack + "/" + name);
                case "container":
                    return Resources.Load<Sprite>("Sprites/TechnicalInfo/Container/" + _instance._currentTheme.TechnicalInfoContainerLogosPack + "/" + name);
                case "framerate":
                    return Resources.Load<Sprite>("Sprites/TechnicalInfo/Framerate/" + _instance._currentTheme.TechnicalInfoFramerateLogosPack + "/" + name);
                case "hdr":
                    return Resources.Load<Sprite>("Sprites/TechnicalInfo/HDR/" + _instance._currentTheme.TechnicalInfoHDRLogosPack + "/" + name);
                case "resolution":
                    return Resources.Load<Sprite>("Sprites/TechnicalInfo/Resolution/" + _instance._currentTheme.TechnicalInfoResolutionLogosPack + "/" + name);
                case "videocodec":
                    return Resources.Load<Sprite>("Sprites/TechnicalInfo/VideoCodec/" + _instance._currentTheme.TechnicalInfoVideoCodecLogosPack + "/" + name);
                // Any group outside the seven known ones yields null rather than an error.
                default:
                    return null;
            }
        }

        #endregion

        public static Sprite[] GetAllCategoriesSprites()
        {
            if (_instance._currentTheme == null) return null;
            // Loads every sprite in the category pack folder, not just one.
            return Resources.LoadAll<Sprite>("Sprites/Categories/" + _instance._currentTheme.CategoriesIconsPack);
        }

        #region Backgrounds

        public static Sprite GetDefaultBackground()
        {
            // Passes preventStackOverflow as true, so a missing "Any" entry returns null instead
            // of calling back into GetDefaultBackground.
            return GetBackground("Any", true);
        }

        public static Sprite GetBackground(string menuCode, bool preventStackOverflow = false)
        {
            if (_instance._currentTheme == null) return null;
            // Null, empty or whitespace codes go straight to the "Any" background.
            if (string.IsNullOrWhiteSpace(menuCode))
            {
                return GetDefaultBackground();
            }
            // Exact name match on the theme's Backgrounds entries; a duplicated name makes
            // SingleOrDefault throw.
            var background = _instance._currentTheme.Backgrounds.Where(k => k.Name == menuCode).SingleOrDefault();
            // Trace for a missing code "Search": the call becomes GetBackground("Any", true). If
            // "Any" is also missing, that call reaches the null return below and does not recurse
            // again.
            if (background == null && !preventStackOverflow)
            {
                // Get Default Background
                return GetDefaultBackground();
            }
            if (background == null) return null;
            return background.Sprite;
        }

        #endregion

        public static Sprite GetModuleEmptySelectorSprite()
        {
            if (_instance._currentTheme == null) return null;
            return _instance._currentTheme.ModuleEmptySelector;
        }

        public static Sprite GetModuleIconBackgroundSprite()
        {
            if (_instance._currentTheme == null) return null;
            return _instance._currentTheme.ModuleFullSelector;
        }

        public static GameObject GetSearchResult()
        {
            if (_instance._currentTheme == null) return null;
            return _instance._currentTheme.SearchRootMenu;
        }

        public static GameObject GetMovieSynopsis()
        {
            if (_instance._currentTheme == null) return null;
            return _instance._currentTheme.MovieSynopsis;
        }

        public static Sprite GetThemedSprite(string path)
        {
            // Prefixes are tested in this order, and the first one that matches decides the route.
            foreach (var pathtype in new[] { "categories", "modules", "mainmenu", "logos", "bonus", "headers" })
            {
                if (path.ToLowerInvariant().StartsWith(string.Format("component/themes/{0}/", pathtype)))
                {
                    // The whole path is lowercased before the prefix is removed, so the getters
                    // receive lowercase names. Replace removes every occurrence of the prefix, not
                    // only the leading one.
                    path = path.ToLowerInvariant().Replace(string.Format("component/themes/{0}/", pathtype), "");
                    switch (pathtype)
                    {
                        case "headers":
                            return GetHeaderSprite(path);
                        case "bonus":
                            return GetBonusSprite(path);
                        case "categories":
                            return GetCategorySprite(path);
                        case "modules":
                            return GetModuleSprite(path);
                        case "mainmenu":
                            return GetMainMenuSprite(path);
                        case "logos":
                            // "Component/Themes/Logos/HDR/X" becomes "hdr/x", giving group "hdr"
                            // and name "x". The remainder needs at least one slash for index 1 to
                            // exist.
                            return GetTechnicalInfoSprite(path.Split('/')[0], path.Split('/')[1]);
                        default:
                            return null;
                    }
                }
            }
            // Reached when the path starts with none of the six prefixes.
            return null;
        }

        public static GameObject GetActorButton()
        {
            if (_instance._currentTheme == null) return null;
            return _instance._currentTheme.ActorButton;
        }

        public static GameObject GetModelButton(MenuCode menuCode)
        {
            if (_instance._currentTheme == null) return null;
            // The resource library maps the menu code to a prefab name, and that name is looked up
            // among the current theme's Buttons entries.
            var buttonPrefabName = ValvatroController.Instance.ResourceLibrary.GetButtonPrefab(menuCode);
            // The ?. operator turns a missing entry into null instead of an error. A name listed
            // twice makes SingleOrDefault throw.
            return _instance._currentTheme.Buttons.Where(k => k.Name == buttonPrefabName).SingleOrDefault()?.Prefab;
        }

        public static GameObject GetSelector(MenuCode menuCode)
        {
            if (_instance._currentTheme == null) return null;
            // Same two-step lookup as GetModelButton, but against the Selectors entries.
            var selectorPrefabName = ValvatroController.Instance.ResourceLibrary.GetSelectorPrefab(menuCode);
            return _instance._currentTheme.Selectors.Where(k => k.Name == selectorPrefabName).SingleOrDefault()?.Prefab;
        }

        /// <summary>
        /// Returns the same prefab as GetSearchResult.
        /// </summary>
        public static GameObject GetSearchRootMenu()
        {
            if (_instance._currentTheme == null) return null;
            return _instance._currentTheme.SearchRootMenu;
        }

        public static ThemeDefinition[] GetAvailableThemes()
        {
            var themes = new List<ThemeDefinition>();
            // Dark is always listed first, whatever the purchases contain.
            themes.Add(GetThemeDefinition("Dark"));
            var themeDefinitions = GetAllThemes();
            foreach (var themeAchat in ValvatroBusiness.Instance.Settings.PurchaseList.ToList())
            {
                // Case-insensitive match on either the bare theme name or "Theme_" plus the name,
                // so "theme_ocean" and "Ocean" both unlock the theme "Ocean".
                var themeDefinition = themeDefinitions.Where(k => k.ThemeName.ToLowerInvariant() == themeAchat.ToLowerInvariant() || ("Theme_" + k.ThemeName).ToLowerInvariant() == themeAchat.ToLowerInvariant()).SingleOrDefault();
                if (themeDefinition != null)
                {
                    // Deduplicates by ThemeName, so an entry repeated in the purchase list, or
                    // matching Dark, adds nothing.
                    if (!themes.Any(k => k.ThemeName == themeDefinition.ThemeName)) themes.Add(themeDefinition);
                }
                else
                {
                    // An entry that names no theme is treated as a pack name. It is matched
                    // exactly and case-sensitively, and it adds every theme that bundles that
                    // pack.
                    var themeDefinitionsByPack = themeDefinitions.Where(k => k.PacksBundledIn.Any(z => z == themeAchat)).ToArray();
                    if (themeDefinitionsByPack != null)
                    {
                        foreach (var theme in themeDefinitionsByPack)
                            if (!themes.Any(k => k.ThemeName == theme.ThemeName)) themes.Add(theme);
                    }
                }
            }
            return themes.ToArray();
        }

        public static Sprite GetEmptyPortraitPicture()
        {
            // Unlike most getters, this reads the current theme without a null check, so
            // Initialize must already have selected one.
            return _instance._currentTheme.EmptyPortraitPicture;
        }

        public static Sprite GetEmptyLandscapePicture()
        {
            // Same precondition as GetEmptyPortraitPicture: _currentTheme must be set.
            return _instance._currentTheme.EmptyLandscapePicture;
        }
    }
}
