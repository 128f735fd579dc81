/*
 * Unity asset, created from the Valvatro/Theme asset menu, that bundles one theme's settings. It
 * holds an availability flag, the pack names that unlock it, sprites, icon-pack folder names and
 * prefabs. ValvatroVideoThemeManager finds a definition by ThemeName and uses each pack string as
 * a folder segment in a Resources path. It also looks up Backgrounds, Buttons and Selectors
 * entries by their Name.
 */
using Assets.Scripts.Scriptable;
using UnityEngine;

namespace Assets.Scripts.Theme
{
    [CreateAssetMenu(fileName = "ThemeDefinition.asset", menuName = "Valvatro/Theme")]
    public class ThemeDefinition : ScriptableObject
    {
        [Header("Main")]
        [Space(20)]
        public bool Available;
        /// <summary>
        /// GetAvailableThemes unlocks this theme when a purchase entry equals one of these names
        /// exactly, and it reads this array without a null check.
        /// </summary>
        public string[] PacksBundledIn;
        /// <summary>
        /// Matched case-sensitively by GetThemeDefinition but case-insensitively by Initialize and
        /// GetAvailableThemes.
        /// </summary>
        public string ThemeName;
        public Sprite Preview;

        [Header("Sprites")]
        [Space(20)]
        public SpriteResource[] Backgrounds;
        public Sprite EmptyPortraitPicture;
        public Sprite EmptyLandscapePicture;

        [Header("Icons Packs")]
        [Space(20)]
        public string CategoriesIconsPack;
        public string ModulesIconsPack;
        public string MainMenuIconsPack;
        public string BonusIconsPack;
        public string HeadersIconsPack;

        [Header("Technical Infos Logos Packs")]
        [Space(20)]
        public string TechnicalInfoAudioChannelsLogosPack;
        public string TechnicalInfoAudioCodecLogosPack;
        public string TechnicalInfoContainerLogosPack;
        public string TechnicalInfoFramerateLogosPack;
        public string TechnicalInfoHDRLogosPack;
        public string TechnicalInfoResolutionLogosPack;
        public string TechnicalInfoVideoCodecLogosPack;

        [Header("Liste des modules")]
        [Space(20)]
        public Sprite ModuleEmptySelector;
        public Sprite ModuleFullSelector;

        [Header("Prefabs")]
        [Space(20)]
        public GameObject SearchRootMenu;
        public GameObject ActorButton;
        public GameObject MovieSynopsis;
        public PrefabResource[] Buttons;
        public PrefabResource[] Selectors;
    }
}
