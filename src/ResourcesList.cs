/*
 * Maps C# constant names to slash-separated asset paths, every one of them beginning with
 * ContextualViews/, so other code can refer to a view or an image through a checked identifier
 * instead of repeating a literal. The outer class only groups two nested tables: Prefabs, whose
 * names copy the last path segment, and Sprites, whose names are built from hyphenated file names.
 * Nothing here runs or holds state, and every string is a const read through its type, so no call
 * has to come first. Editing a value changes the path callers receive, while renaming an
 * identifier leaves the path unchanged, so moving a file on disk means editing its string.
 */
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Declares no fields of its own; its members are an empty constructor and the two nested
    /// classes, so the constants are reached as ResourcesList.Prefabs.Name or
    /// ResourcesList.Sprites.Name without building an instance. The class is not static, so new
    /// ResourcesList() compiles, but the object it yields carries no data.
    /// </summary>
    public class ResourcesList
    {
        /// <summary>
        /// Has an empty body and takes no arguments. No constant depends on it running, because
        /// const members belong to the type and are fixed at compile time rather than assigned
        /// during construction.
        /// </summary>
        public ResourcesList()
        {

        }
        
        /// <summary>
        /// Each const is a view path of the form ContextualViews/Folder/Name, with a few one level
        /// deeper, such as PopupWindows/Buttons/Outline or Settings/SettingElements. The identifier
        /// repeats the final segment character for character, casing included, so Seenstate keeps
        /// its lower-case s. Folders appear in alphabetical order. Because these are const, the
        /// compiler copies each literal into every place that reads it, so code compiled in another
        /// assembly keeps the old text until it is rebuilt.
        /// </summary>
        public class Prefabs
        {
            /// <summary>
            /// Three views share the About folder. The constant's name never includes its folder,
            /// so MemberLine, which has no About prefix, can be found here only by its path.
            /// </summary>
            public const string AboutValvatro = "ContextualViews/About/AboutValvatro";
            public const string AboutTechnology = "ContextualViews/About/AboutTechnology";
            public const string MemberLine = "ContextualViews/About/MemberLine";
            /// <summary>
            /// ClufSection and ClufView share the Account folder with the log-in, new-account and
            /// reset-password entries. LogInPopup and ResetPasswordPopup end in Popup while
            /// NewAccount does not, so a name's suffix does not tell which folder an entry belongs
            /// to; only the path does.
            /// </summary>
            public const string ClufSection = "ContextualViews/Account/ClufSection";
            public const string ClufView = "ContextualViews/Account/ClufView";
            public const string LogInPopup = "ContextualViews/Account/LogInPopup";
            public const string NewAccount = "ContextualViews/Account/NewAccount";
            public const string ResetPasswordPopup = "ContextualViews/Account/ResetPasswordPopup";
            /// <summary>
            /// PopupInputFieldComponent lives under Auth, while the similarly named
            /// PopupInputFieldSingle and PopupInputFieldView live under PopupWindows. These are
            /// three separate paths, so picking a constant by its name prefix alone can select the
            /// wrong one.
            /// </summary>
            public const string AuthView = "ContextualViews/Auth/AuthView";
            public const string CheckSecurity = "ContextualViews/Auth/CheckSecurity";
            public const string ConnectView = "ContextualViews/Auth/ConnectView";
            public const string PopupInputFieldComponent = "ContextualViews/Auth/PopupInputFieldComponent";
            /// <summary>
            /// The folder is spelled Crossbar with a lower-case b, while all three identifiers
            /// write CrossBar. The string keeps the folder's own spelling, so a new entry here must
            /// copy Crossbar and not the casing of the identifiers.
            /// </summary>
            public const string CrossBar = "ContextualViews/Crossbar/CrossBar";
            public const string CrossBarElement = "ContextualViews/Crossbar/CrossBarElement";
            public const string CrossBarHorizontalElement = "ContextualViews/Crossbar/CrossBarHorizontalElement";
            /// <summary>
            /// Two entries share Demo. HelpDemo is not in Helpers, which holds the other
            /// help-related view HelpConfigFolderPanel, so the Help prefix does not point to a
            /// single folder.
            /// </summary>
            public const string GetValvatro = "ContextualViews/Demo/GetValvatro";
            public const string HelpDemo = "ContextualViews/Demo/HelpDemo";
            /// <summary>
            /// Four entries under DownloadSubtitle, a singular folder name. The Sprites icon
            /// DownloadSubtitles is plural and sits under icons/128x128, so the two constants are
            /// unrelated strings despite sharing a stem.
            /// </summary>
            public const string DownloadSubtitleElement = "ContextualViews/DownloadSubtitle/DownloadSubtitleElement";
            public const string DownloadSubtitleView = "ContextualViews/DownloadSubtitle/DownloadSubtitleView";
            public const string FlagTab = "ContextualViews/DownloadSubtitle/FlagTab";
            public const string SubtitleDetail = "ContextualViews/DownloadSubtitle/SubtitleDetail";
            /// <summary>
            /// EditMedia holds twenty-one entries, from Category to TopBannerPopup. Several come in
            /// plural-and-singular pairs, such as EditableAudioTracksWindow with EditableAudioTrack
            /// and EditableChoicesWindow with EditableChoice, and each half has its own path.
            /// Category here is a view path with no link to the CreateCategory or EditCategory
            /// icons in Sprites.
            /// </summary>
            public const string Category = "ContextualViews/EditMedia/Category";
            public const string DemoTrailerLine = "ContextualViews/EditMedia/DemoTrailerLine";
            public const string DemoTrailerView = "ContextualViews/EditMedia/DemoTrailerView";
            public const string EditableAudioTrack = "ContextualViews/EditMedia/EditableAudioTrack";
            public const string EditableAudioTracksWindow = "ContextualViews/EditMedia/EditableAudioTracksWindow";
            public const string EditableChoice = "ContextualViews/EditMedia/EditableChoice";
            public const string EditableChoicesWindow = "ContextualViews/EditMedia/EditableChoicesWindow";
            public const string EditMediaOption = "ContextualViews/EditMedia/EditMediaOption";
            public const string EditMediaView = "ContextualViews/EditMedia/EditMediaView";
            public const string InputFieldMultilinePopup = "ContextualViews/EditMedia/InputFieldMultilinePopup";
            /// <summary>
            /// The Outlined entries in this folder differ from like-named ones elsewhere. For
            /// example, OutlinedEditMediaChoicesPopup is here while OutlinedChoicesPopup is under
            /// FoldersManager. OutlinedLanguageSelectPopup and its Button and Tab companions are
            /// all kept in EditMedia.
            /// </summary>
            public const string OutlinedDatePopup = "ContextualViews/EditMedia/OutlinedDatePopup";
            public const string OutlinedDurationPopup = "ContextualViews/EditMedia/OutlinedDurationPopup";
            public const string OutlinedEditMediaChoicesPopup = "ContextualViews/EditMedia/OutlinedEditMediaChoicesPopup";
            public const string OutlinedEditMediaChoicesPopupOption = "ContextualViews/EditMedia/OutlinedEditMediaChoicesPopupOption";
            public const string OutlinedHDRPopup = "ContextualViews/EditMedia/OutlinedHDRPopup";
            public const string OutlinedLanguageSelectButton = "ContextualViews/EditMedia/OutlinedLanguageSelectButton";
            public const string OutlinedLanguageSelectPopup = "ContextualViews/EditMedia/OutlinedLanguageSelectPopup";
            public const string OutlinedLanguageSelectTab = "ContextualViews/EditMedia/OutlinedLanguageSelectTab";
            public const string OutlinedRatingPopup = "ContextualViews/EditMedia/OutlinedRatingPopup";
            /// <summary>
            /// TopBannerButton and TopBannerPopup are in EditMedia, whereas TopBannerSection
            /// belongs to ShowcaseMenu. The shared TopBanner prefix spans two folders, so the path
            /// decides which one a caller gets.
            /// </summary>
            public const string TopBannerButton = "ContextualViews/EditMedia/TopBannerButton";
            public const string TopBannerPopup = "ContextualViews/EditMedia/TopBannerPopup";
            /// <summary>
            /// Nine entries. The first repeats its folder name, which gives the path
            /// ContextualViews/FoldersManager/FoldersManager. OutlinedChoicesPopupEntry sits beside
            /// OutlinedChoicesPopup in the same folder. The Wizzard entry here keeps its double z,
            /// so a search for Wizard with one z finds only the Helpers views.
            /// </summary>
            public const string FoldersManager = "ContextualViews/FoldersManager/FoldersManager";
            public const string FoldersManagerEntry = "ContextualViews/FoldersManager/FoldersManagerEntry";
            public const string OutlinedAddManualDevicePopup = "ContextualViews/FoldersManager/OutlinedAddManualDevicePopup";
            public const string OutlinedAskFolderCredentialsPopup = "ContextualViews/FoldersManager/OutlinedAskFolderCredentialsPopup";
            public const string OutlinedChoicesPopup = "ContextualViews/FoldersManager/OutlinedChoicesPopup";
            public const string OutlinedChoicesPopupEntry = "ContextualViews/FoldersManager/OutlinedChoicesPopupEntry";
            public const string OutlinedFolderSelectorPopup = "ContextualViews/FoldersManager/OutlinedFolderSelectorPopup";
            public const string OutlinedOSXShareFolderWizzardPopup = "ContextualViews/FoldersManager/OutlinedOSXShareFolderWizzardPopup";
            public const string OutlinedWaitForFolderSharePopup = "ContextualViews/FoldersManager/OutlinedWaitForFolderSharePopup";
            /// <summary>
            /// The only two entries under Games; nothing in Sprites uses a Games folder.
            /// </summary>
            public const string AnswerButton = "ContextualViews/Games/AnswerButton";
            public const string BlindTestPictureView = "ContextualViews/Games/BlindTestPictureView";
            /// <summary>
            /// Helpers is also a Sprites folder: Wizard, WizardLeftRightButtons and
            /// WizardMenuButton share ContextualViews/Helpers with the help images listed in
            /// Sprites, so both tables point into the same directory.
            /// </summary>
            public const string HelpConfigFolderPanel = "ContextualViews/Helpers/HelpConfigFolderPanel";
            public const string Wizard = "ContextualViews/Helpers/Wizard";
            public const string WizardLeftRightButtons = "ContextualViews/Helpers/WizardLeftRightButtons";
            public const string WizardMenuButton = "ContextualViews/Helpers/WizardMenuButton";
            /// <summary>
            /// Loader and ExternalAssetDownloader sit in Loaders, the same folder as the Sprites
            /// entries SlidingBarSpritesheet and WaitingBarSprites. LoadingOverlay is under
            /// PopupWindows, not here, despite its name.
            /// </summary>
            public const string ExternalAssetDownloader = "ContextualViews/Loaders/ExternalAssetDownloader";
            public const string Loader = "ContextualViews/Loaders/Loader";
            /// <summary>
            /// Five entries. NasStatsView comes with two entry kinds, DiscRipProgressEntry and
            /// DiskStatusEntry, and RipsHistoryView comes with RipsHistoryElement. The Sprites icon
            /// NasStats is a different string under icons/128x128, with a lower-case hyphenated
            /// file name.
            /// </summary>
            public const string DiscRipProgressEntry = "ContextualViews/NasStats/DiscRipProgressEntry";
            public const string DiskStatusEntry = "ContextualViews/NasStats/DiskStatusEntry";
            public const string NasStatsView = "ContextualViews/NasStats/NasStatsView";
            public const string RipsHistoryElement = "ContextualViews/NasStats/RipsHistoryElement";
            public const string RipsHistoryView = "ContextualViews/NasStats/RipsHistoryView";
            /// <summary>
            /// The folder is NeoSetPictures, while all three names begin OutlinedSetPicture; the
            /// Neo part appears only in the path.
            /// </summary>
            public const string OutlinedSetPicture = "ContextualViews/NeoSetPictures/OutlinedSetPicture";
            public const string OutlinedSetPictureBackgroundEntry = "ContextualViews/NeoSetPictures/OutlinedSetPictureBackgroundEntry";
            public const string OutlinedSetPicturePosterEntry = "ContextualViews/NeoSetPictures/OutlinedSetPicturePosterEntry";
            /// <summary>
            /// NextEpisodeView and OutlinedNextEpisodePopup are separate paths in one folder. A
            /// plain view beside an Outlined counterpart recurs in this class, as with RescrapView
            /// and OutlinedRescrapView, and each constant names only its own file.
            /// </summary>
            public const string NextEpisodeView = "ContextualViews/NextEpisode/NextEpisodeView";
            public const string OutlinedNextEpisodePopup = "ContextualViews/NextEpisode/OutlinedNextEpisodePopup";
            /// <summary>
            /// Two entries under Notifications. The notification images in Sprites are under
            /// icons/96x96, not in a Notifications folder.
            /// </summary>
            public const string NotificationDetails = "ContextualViews/Notifications/NotificationDetails";
            public const string NotificationsCenterView = "ContextualViews/Notifications/NotificationsCenterView";
            /// <summary>
            /// In OfflineMode and Overscan, each folder holds a single view whose name is the
            /// folder name with View appended, so the identifier and its path differ only by that
            /// suffix.
            /// </summary>
            public const string OfflineModeView = "ContextualViews/OfflineMode/OfflineModeView";
            public const string OverscanConfigurationView = "ContextualViews/Overscan/OverscanConfigurationView";
            /// <summary>
            /// This folder is PlayOverlay. The Sprites overlay images use a different folder,
            /// ContextualViews/Overlay, so the two share no directory.
            /// </summary>
            public const string SynopsisMedia = "ContextualViews/PlayOverlay/SynopsisMedia";
            /// <summary>
            /// PopupWindows is the largest Prefabs folder, with thirty-six direct entries and three
            /// more in subfolders. AddTokenView here, OutlinedAddTokenPopup further down, and
            /// AddToken under Settings/subviews are three different paths for similarly named
            /// views.
            /// </summary>
            public const string AddTokenView = "ContextualViews/PopupWindows/AddTokenView";
            public const string CategoryMover = "ContextualViews/PopupWindows/CategoryMover";
            public const string CategoryPlacerTouch = "ContextualViews/PopupWindows/CategoryPlacerTouch";
            public const string ChangelogEntry = "ContextualViews/PopupWindows/ChangelogEntry";
            public const string CustomRemoteCommand = "ContextualViews/PopupWindows/CustomRemoteCommand";
            public const string EditCustomRemoteCommands = "ContextualViews/PopupWindows/EditCustomRemoteCommands";
            public const string FirmwareBlurayMenuPopup = "ContextualViews/PopupWindows/FirmwareBlurayMenuPopup";
            public const string GlobalAlertView = "ContextualViews/PopupWindows/GlobalAlertView";
            public const string ImagePickerElement = "ContextualViews/PopupWindows/ImagePickerElement";
            public const string ImagePickerSubElement = "ContextualViews/PopupWindows/ImagePickerSubElement";
            public const string ImagePickerView = "ContextualViews/PopupWindows/ImagePickerView";
            /// <summary>
            /// LoadingOverlay lives here and not under Loaders, so it cannot be found by looking in
            /// the folder its name suggests.
            /// </summary>
            public const string LoadingOverlay = "ContextualViews/PopupWindows/LoadingOverlay";
            /// <summary>
            /// MultiActionPopup is directly under PopupWindows, while OutlinedMultiActionPopup and
            /// OutlinedMultiActionTabPopupValue are two levels deeper, under Buttons/Outline.
            /// Adding or removing Outlined therefore changes the folder as well as the name.
            /// </summary>
            public const string MultiActionPopup = "ContextualViews/PopupWindows/MultiActionPopup";
            public const string OutlinedAddTokenPopup = "ContextualViews/PopupWindows/OutlinedAddTokenPopup";
            public const string OutlinedAskPlayBackOptionsPopup = "ContextualViews/PopupWindows/OutlinedAskPlayBackOptionsPopup";
            public const string OutlinedCollectionStats = "ContextualViews/PopupWindows/OutlinedCollectionStats";
            public const string OutlinedFavouriteSceneNameChoicePopup = "ContextualViews/PopupWindows/OutlinedFavouriteSceneNameChoicePopup";
            /// <summary>
            /// The image-picker family spans five constants: ImagePickerView, ImagePickerElement,
            /// ImagePickerSubElement, OutlinedImagePickerPopup and OutlinedImagePickerSubElement.
            /// All are in PopupWindows, while the Sprites entry ImagePickerSelect is under Borders.
            /// </summary>
            public const string OutlinedImagePickerPopup = "ContextualViews/PopupWindows/OutlinedImagePickerPopup";
            public const string OutlinedImagePickerSubElement = "ContextualViews/PopupWindows/OutlinedImagePickerSubElement";
            public const string OutlinedSimpleConfirmBox = "ContextualViews/PopupWindows/OutlinedSimpleConfirmBox";
            public const string OutlinedSimpleFlexiblePinCodePopup = "ContextualViews/PopupWindows/OutlinedSimpleFlexiblePinCodePopup";
            public const string OutlinedSimpleFlexibleQuestionButton = "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionButton";
            public const string OutlinedSimpleFlexibleQuestionPopup = "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup";
            public const string OutlinedSubscriptionControllerPopup = "ContextualViews/PopupWindows/OutlinedSubscriptionControllerPopup";
            public const string OutlinedTextFieldPopup = "ContextualViews/PopupWindows/OutlinedTextFieldPopup";
            public const string OutlinedTrialLimitPopup = "ContextualViews/PopupWindows/OutlinedTrialLimitPopup";
            public const string PopupInputFieldSingle = "ContextualViews/PopupWindows/PopupInputFieldSingle";
            public const string PopupInputFieldView = "ContextualViews/PopupWindows/PopupInputFieldView";
            /// <summary>
            /// PopupNoScroll and PopupNoScrollNew are both present as distinct paths, and
            /// PopupWithScroll is a third. A caller picks one by constant; none of them aliases
            /// another.
            /// </summary>
            public const string PopupNoScroll = "ContextualViews/PopupWindows/PopupNoScroll";
            public const string PopupNoScrollNew = "ContextualViews/PopupWindows/PopupNoScrollNew";
            public const string PopupWithScroll = "ContextualViews/PopupWindows/PopupWithScroll";
            public const string SimpleInputFieldPopup = "ContextualViews/PopupWindows/SimpleInputFieldPopup";
            public const string SimpleNamer = "ContextualViews/PopupWindows/SimpleNamer";
            public const string SoundtrackView = "ContextualViews/PopupWindows/SoundtrackView";
            public const string Tooltip = "ContextualViews/PopupWindows/Tooltip";
            public const string UpdaterView = "ContextualViews/PopupWindows/UpdaterView";
            /// <summary>
            /// These three entries sit one level deeper than the rest of PopupWindows. Sprites also
            /// uses PopupWindows/Buttons/Outline, so that directory is shared by both tables.
            /// </summary>
            public const string OutlinedMultiActionPopup = "ContextualViews/PopupWindows/Buttons/Outline/OutlinedMultiActionPopup";
            public const string OutlinedMultiActionTabPopupValue = "ContextualViews/PopupWindows/Buttons/Outline/OutlinedMultiActionTabPopupValue";
            /// <summary>
            /// PinDisplayer is under PopupWindows/PinCode, while the Sprites entry Star256x256 is
            /// under FormItems/PinCode. Two different folders are named PinCode.
            /// </summary>
            public const string PinDisplayer = "ContextualViews/PopupWindows/PinCode/PinDisplayer";
            /// <summary>
            /// Nine Rescrap entries. OutlinedRescrapTvShowPopup comes with its Season and Episode
            /// entries, and SeasonEpisode comes with SeasonEpisodePopup. More rescrap views are
            /// under Scrolllist, so the Rescrap name spans two folders.
            /// </summary>
            public const string OutlinedRescrapTvShowEpisodeEntry = "ContextualViews/Rescrap/OutlinedRescrapTvShowEpisodeEntry";
            public const string OutlinedRescrapTvShowPopup = "ContextualViews/Rescrap/OutlinedRescrapTvShowPopup";
            public const string OutlinedRescrapTvShowSeasonEntry = "ContextualViews/Rescrap/OutlinedRescrapTvShowSeasonEntry";
            public const string OutlinedRescrapView = "ContextualViews/Rescrap/OutlinedRescrapView";
            public const string RescrapSearchResult = "ContextualViews/Rescrap/RescrapSearchResult";
            public const string RescrapTvShowSeasonButton = "ContextualViews/Rescrap/RescrapTvShowSeasonButton";
            public const string RescrapView = "ContextualViews/Rescrap/RescrapView";
            public const string SeasonEpisode = "ContextualViews/Rescrap/SeasonEpisode";
            public const string SeasonEpisodePopup = "ContextualViews/Rescrap/SeasonEpisodePopup";
            /// <summary>
            /// The folder and the view share the name RestrictMode. The matching Sprites icon
            /// RestrictModeIcon is under icons/RestrictModes, a plural folder.
            /// </summary>
            public const string RestrictMode = "ContextualViews/RestrictMode/RestrictMode";
            /// <summary>
            /// Two ScasError views live here. PanelElementScasError is under SlideMenu instead, and
            /// the ScasError icons are in Sprites under icons/128x128, so the prefix spreads over
            /// three locations.
            /// </summary>
            public const string OutlinedScasErrorEntry = "ContextualViews/ScasError/OutlinedScasErrorEntry";
            public const string OutlinedScasErrorPopup = "ContextualViews/ScasError/OutlinedScasErrorPopup";
            /// <summary>
            /// A single view in ScreenSavers.
            /// </summary>
            public const string TradeshowScreenSaver = "ContextualViews/ScreenSavers/TradeshowScreenSaver";
            /// <summary>
            /// The folder is spelled Scrolllist, with three l's and a lower-case l, while both
            /// identifiers write ScrollList. New entries must copy the folder text, not the
            /// identifier casing.
            /// </summary>
            public const string OutlinedScrollListRescrapEntry = "ContextualViews/Scrolllist/OutlinedScrollListRescrapEntry";
            public const string ScrollListRescrapResult = "ContextualViews/Scrolllist/ScrollListRescrapResult";
            /// <summary>
            /// Twelve entries. Duration, ReleaseYear and ReleaseYearAndDuration are three separate
            /// paths, not a composite of one another. Seenstate here is distinct from SeenStates
            /// under ShowcaseMenu; the two differ in case and plurality as well as folder.
            /// </summary>
            public const string AgeClassification = "ContextualViews/SeasonDetailsMenu/AgeClassification";
            public const string Duration = "ContextualViews/SeasonDetailsMenu/Duration";
            public const string EpisodesCount = "ContextualViews/SeasonDetailsMenu/EpisodesCount";
            public const string EpisodeTitleScrollListElement = "ContextualViews/SeasonDetailsMenu/EpisodeTitleScrollListElement";
            public const string HdrAndDefinition = "ContextualViews/SeasonDetailsMenu/HdrAndDefinition";
            public const string RatingSection = "ContextualViews/SeasonDetailsMenu/RatingSection";
            public const string ReleaseYear = "ContextualViews/SeasonDetailsMenu/ReleaseYear";
            public const string ReleaseYearAndDuration = "ContextualViews/SeasonDetailsMenu/ReleaseYearAndDuration";
            public const string SeasonDetailsMenu = "ContextualViews/SeasonDetailsMenu/SeasonDetailsMenu";
            public const string Seenstate = "ContextualViews/SeasonDetailsMenu/Seenstate";
            public const string SubtitlesContainer = "ContextualViews/SeasonDetailsMenu/SubtitlesContainer";
            public const string TracksInfo = "ContextualViews/SeasonDetailsMenu/TracksInfo";
            /// <summary>
            /// Settings holds five direct entries and three subfolders: FolderSelect with four
            /// entries, SettingElements with seven and subviews with two. The subviews folder is
            /// spelled in lower case, unlike its siblings.
            /// </summary>
            public const string OutlinedCacheManagerPopup = "ContextualViews/Settings/OutlinedCacheManagerPopup";
            public const string OutlinedSettingsEntry = "ContextualViews/Settings/OutlinedSettingsEntry";
            public const string OutlinedSettingsPopup = "ContextualViews/Settings/OutlinedSettingsPopup";
            public const string Settings = "ContextualViews/Settings/Settings";
            public const string ThemeSelectorView = "ContextualViews/Settings/ThemeSelectorView";
            /// <summary>
            /// FolderSelect repeats its folder name in its third entry, so the path ends
            /// FolderSelect/FolderSelect.
            /// </summary>
            public const string DirectoryValue = "ContextualViews/Settings/FolderSelect/DirectoryValue";
            public const string FileValue = "ContextualViews/Settings/FolderSelect/FileValue";
            public const string FolderSelect = "ContextualViews/Settings/FolderSelect/FolderSelect";
            public const string PopupFolderInternalOrNetwork = "ContextualViews/Settings/FolderSelect/PopupFolderInternalOrNetwork";
            /// <summary>
            /// SettingsElementButton is spelled with Settings, while its six neighbours begin
            /// SettingElement or have other names. The path matches the identifier, so the spelling
            /// must be copied exactly.
            /// </summary>
            public const string FolderSetting = "ContextualViews/Settings/SettingElements/FolderSetting";
            public const string SettingElementDropDown = "ContextualViews/Settings/SettingElements/SettingElementDropDown";
            public const string SettingElementHeader = "ContextualViews/Settings/SettingElements/SettingElementHeader";
            public const string SettingElementLabel = "ContextualViews/Settings/SettingElements/SettingElementLabel";
            public const string SettingElementToggle = "ContextualViews/Settings/SettingElements/SettingElementToggle";
            public const string SettingsElementButton = "ContextualViews/Settings/SettingElements/SettingsElementButton";
            public const string TokenAdded = "ContextualViews/Settings/SettingElements/TokenAdded";
            /// <summary>
            /// The lower-case subviews folder holds AddShare and AddToken. AddToken is distinct
            /// from AddTokenView and OutlinedAddTokenPopup under PopupWindows.
            /// </summary>
            public const string AddShare = "ContextualViews/Settings/subviews/AddShare";
            public const string AddToken = "ContextualViews/Settings/subviews/AddToken";
            /// <summary>
            /// Eleven entries. ShowcaseMenu repeats the folder name as a file name, as
            /// FoldersManager and FolderSelect do elsewhere. SeenStates here differs from Seenstate
            /// under SeasonDetailsMenu.
            /// </summary>
            public const string ChildrenIcon = "ContextualViews/ShowcaseMenu/ChildrenIcon";
            public const string GroupIcon = "ContextualViews/ShowcaseMenu/GroupIcon";
            public const string Modules = "ContextualViews/ShowcaseMenu/Modules";
            public const string PosterPicture = "ContextualViews/ShowcaseMenu/PosterPicture";
            public const string SeenStates = "ContextualViews/ShowcaseMenu/SeenStates";
            public const string ShowcaseMenu = "ContextualViews/ShowcaseMenu/ShowcaseMenu";
            public const string ShowcaseModuleElement = "ContextualViews/ShowcaseMenu/ShowcaseModuleElement";
            public const string SortBarChoice = "ContextualViews/ShowcaseMenu/SortBarChoice";
            public const string SortBarScrollList = "ContextualViews/ShowcaseMenu/SortBarScrollList";
            public const string TitleSection = "ContextualViews/ShowcaseMenu/TitleSection";
            public const string TopBannerSection = "ContextualViews/ShowcaseMenu/TopBannerSection";
            /// <summary>
            /// Nine SlideMenu entries: six PanelElement kinds, plus PanelHeader, SlideMenu and
            /// SlidePanel. The folder name recurs as the file name SlideMenu.
            /// </summary>
            public const string PanelElementButton = "ContextualViews/SlideMenu/PanelElementButton";
            public const string PanelElementInputField = "ContextualViews/SlideMenu/PanelElementInputField";
            public const string PanelElementScasError = "ContextualViews/SlideMenu/PanelElementScasError";
            public const string PanelElementTask = "ContextualViews/SlideMenu/PanelElementTask";
            public const string PanelElementText = "ContextualViews/SlideMenu/PanelElementText";
            public const string PanelElementToggle = "ContextualViews/SlideMenu/PanelElementToggle";
            public const string PanelHeader = "ContextualViews/SlideMenu/PanelHeader";
            public const string SlideMenu = "ContextualViews/SlideMenu/SlideMenu";
            public const string SlidePanel = "ContextualViews/SlideMenu/SlidePanel";
            /// <summary>
            /// Sliders is also a Sprites folder; RoundedSlider shares ContextualViews/Sliders with
            /// the three bar images listed there.
            /// </summary>
            public const string RoundedSlider = "ContextualViews/Sliders/RoundedSlider";
            public const string VideoPlayerView = "ContextualViews/Streaming/VideoPlayerView";
            /// <summary>
            /// The folder is TaskView (singular), while the view is TasksView (plural); Task,
            /// OutlinedTaskEntry and OutlinedTasksPopup complete the folder. The difference of one
            /// letter means the folder cannot be inferred from the view name.
            /// </summary>
            public const string OutlinedTaskEntry = "ContextualViews/TaskView/OutlinedTaskEntry";
            public const string OutlinedTasksPopup = "ContextualViews/TaskView/OutlinedTasksPopup";
            public const string Task = "ContextualViews/TaskView/Task";
            public const string TasksView = "ContextualViews/TaskView/TasksView";
            /// <summary>
            /// Two TopBar views. The toolbar icons in Sprites live under icons at several sizes,
            /// not in a TopBar folder.
            /// </summary>
            public const string ContextMenu = "ContextualViews/TopBar/ContextMenu";
            public const string TopBarMobile = "ContextualViews/TopBar/TopBarMobile";
            /// <summary>
            /// VideoButtonAppearance is a folder shared with Sprites, which lists the
            /// gestion-apparence images and the outline checkbox images in the same directory.
            /// </summary>
            public const string ButtonAppearanceManagerView = "ContextualViews/VideoButtonAppearance/ButtonAppearanceManagerView";
            public const string OutlinedButtonToggle = "ContextualViews/VideoButtonAppearance/OutlinedButtonToggle";
            /// <summary>
            /// VirtualRemote is the last Prefabs folder. The Sprites entry VirtualRcX4 is under
            /// Backgrounds, not here.
            /// </summary>
            public const string VirtualRemote = "ContextualViews/VirtualRemote/VirtualRemote";
        }

        /// <summary>
        /// Paths of images, grouped by folder under ContextualViews. Some names also exist in
        /// Prefabs with a different path. Sprites.AboutValvatro is an icon under icons/128x128,
        /// while Prefabs.AboutValvatro is a view under About. Sprites.Settings and Prefabs.Settings
        /// differ the same way, so always qualify the name with its class.
        /// </summary>
        public class Sprites 
        {
            /// <summary>
            /// Unlike Prefabs, these identifiers are built from hyphenated lower-case file names:
            /// each hyphen-separated word is capitalised and the hyphens are dropped. For example,
            /// fd-ligne-1x46 becomes FdLigne1x46 and reflet-cadre-720p-droite-bas becomes
            /// RefletCadre720pDroiteBas. The path keeps the original hyphens, so the string must
            /// always be copied from the file name, never rebuilt from the identifier.
            /// </summary>
            public const string CategorySelectBack = "ContextualViews/Backgrounds/categorySelectBack";
            public const string ContourGrisCadres = "ContextualViews/Backgrounds/contour-gris-cadres";
            public const string FdGeneralCenter = "ContextualViews/Backgrounds/fd-general-center";
            public const string FdLigne1x46 = "ContextualViews/Backgrounds/fd-ligne-1x46";
            public const string FondGrisDroite = "ContextualViews/Backgrounds/fond-gris-droite";
            public const string FondOnglets1x74 = "ContextualViews/Backgrounds/fond-onglets-1x74";
            public const string MasqueMenu = "ContextualViews/Backgrounds/masque-menu";
            public const string RefletCadre720pDroiteBas = "ContextualViews/Backgrounds/reflet-cadre-720p-droite-bas";
            public const string RefletCadre720pGaucheBas = "ContextualViews/Backgrounds/reflet-cadre-720p-gauche-bas";
            public const string Transparent1x1 = "ContextualViews/Backgrounds/transparent-1x1";
            /// <summary>
            /// VirtualRcX4 is an image under Backgrounds; the view VirtualRemote is a separate
            /// prefab path under its own folder.
            /// </summary>
            public const string VirtualRcX4 = "ContextualViews/Backgrounds/virtual-rc-x4";
            /// <summary>
            /// Joining the digits loses separators: RectWhiteBorder-28x28-10p becomes
            /// RectWhiteBorder28x2810p, and the 1p and 4p variants become 28x281p and 28x284p. Read
            /// the string, not the identifier, to tell the three apart. ContourBouton144x14424p is
            /// built from contour-bouton-144x144-24p in the same way.
            /// </summary>
            public const string ContourBouton144x14424p = "ContextualViews/Borders/contour-bouton-144x144-24p";
            public const string ImagePickerSelect = "ContextualViews/Borders/ImagePickerSelect";
            public const string RectWhiteBorder28x2810p = "ContextualViews/Borders/RectWhiteBorder-28x28-10p";
            public const string RectWhiteBorder28x281p = "ContextualViews/Borders/RectWhiteBorder-28x28-1p";
            public const string RectWhiteBorder28x284p = "ContextualViews/Borders/RectWhiteBorder-28x28-4p";
            public const string Selection32x3214p = "ContextualViews/Borders/selection-32x32-14p";
            /// <summary>
            /// This folder is FavouriteScene/Icons with a capital I, while the other icon sets are
            /// under a lower-case icons folder. The six fs- images are separate from the seven
            /// ScenesFavorites images under icons/96x96, which are spelled Favorites rather than
            /// Favourite.
            /// </summary>
            public const string FsAdd = "ContextualViews/FavouriteScene/Icons/fs-add";
            public const string FsDelete = "ContextualViews/FavouriteScene/Icons/fs-delete";
            public const string FsEdit = "ContextualViews/FavouriteScene/Icons/fs-edit";
            public const string FsPlay = "ContextualViews/FavouriteScene/Icons/fs-play";
            public const string FsRepeatPlay = "ContextualViews/FavouriteScene/Icons/fs-repeat-play";
            public const string FsTri = "ContextualViews/FavouriteScene/Icons/fs-tri";
            /// <summary>
            /// Seven FormItems images, with sizes built into the names, such as
            /// bouton-general-84x200 becoming BoutonGeneral84x200. The three case- images form a
            /// set, as do the two bouton-radio images.
            /// </summary>
            public const string BoutonComboBox132x160 = "ContextualViews/FormItems/bouton-combo-box-132x160";
            public const string BoutonGeneral84x200 = "ContextualViews/FormItems/bouton-general-84x200";
            public const string BoutonRadioPlein88x88 = "ContextualViews/FormItems/bouton-radio-plein-88x88";
            public const string BoutonRadioVide88x88 = "ContextualViews/FormItems/bouton-radio-vide-88x88";
            public const string CaseCoche128x124 = "ContextualViews/FormItems/case-coche-128x124";
            public const string CaseRollover128x124 = "ContextualViews/FormItems/case-rollover-128x124";
            public const string CaseVide128x124 = "ContextualViews/FormItems/case-vide-128x124";
            /// <summary>
            /// Star256x256 is the only entry in FormItems/PinCode, a different folder from the
            /// PinCode folder under PopupWindows that holds PinDisplayer.
            /// </summary>
            public const string Star256x256 = "ContextualViews/FormItems/PinCode/star-256x256";
            /// <summary>
            /// These images come in language pairs that differ only by suffix, but the suffix case
            /// differs between pairs: the AideTelecommande paths end -EN and -FR, while the
            /// ScenesFavoritesInfoTelecommande, TokenPage and r_video paths end -en and -fr.
            /// Picking the constant avoids building a path with the wrong case.
            /// </summary>
            public const string AideTelecommande1EN = "ContextualViews/Helpers/aide-telecommande-1-EN";
            public const string AideTelecommande1FR = "ContextualViews/Helpers/aide-telecommande-1-FR";
            public const string AideTelecommandeEN = "ContextualViews/Helpers/aide-telecommande-EN";
            public const string AideTelecommandeFR = "ContextualViews/Helpers/aide-telecommande-FR";
            public const string BdUhdMenusValvatroLifestyle1920x811 = "ContextualViews/Helpers/bd-uhd-menus-valvatro-lifestyle-1920x811";
            public const string HelpMenuButton = "ContextualViews/Helpers/help-menu-button";
            /// <summary>
            /// Here the identifier keeps the underscores of osx_share_folder_wizzard and
            /// capitalises only the first letter, because the file name has no hyphens to split on.
            /// </summary>
            public const string Osx_share_folder_wizzard = "ContextualViews/Helpers/osx_share_folder_wizzard";
            public const string ValvatroPlayer4kTokenSousLecteur = "ContextualViews/Helpers/valvatro-player-4k-token-sous-lecteur";
            public const string ScenesFavoritesInfoTelecommandeEn = "ContextualViews/Helpers/scenes-favorites-info-telecommande-en";
            public const string ScenesFavoritesInfoTelecommandeFr = "ContextualViews/Helpers/scenes-favorites-info-telecommande-fr";
            public const string TokenPageEn = "ContextualViews/Helpers/token-page-en";
            public const string TokenPageFr = "ContextualViews/Helpers/token-page-fr";
            public const string WizzardTelecommandeEpisodeSuivantPrecedent = "ContextualViews/Helpers/wizzard-telecommande-episode-suivant-precedent";
            public const string WizzardTelecommandeValvatroMenu = "ContextualViews/Helpers/wizzard-telecommande-valvatro-menu";
            /// <summary>
            /// The hyphen rule can merge digits: r_video-touches-1-9-et-autres-en becomes
            /// R_videoTouches19EtAutresEn, with the separate 1 and 9 shown as 19, while the
            /// underscore in r_video stays. The FLECHES pair keeps its upper-case word in both path
            /// and identifier.
            /// </summary>
            public const string WizzardTelecommandeR_videoTouches19EtAutresEn = "ContextualViews/Helpers/wizzard-telecommande-r_video-touches-1-9-et-autres-en";
            public const string WizzardTelecommandeR_videoTouches19EtAutresFr = "ContextualViews/Helpers/wizzard-telecommande-r_video-touches-1-9-et-autres-fr";
            public const string WizzardTelecommandeR_videoTouchesFLECHESEn = "ContextualViews/Helpers/wizzard-telecommande-r_video-touches-FLECHES-en";
            public const string WizzardTelecommandeR_videoTouchesFLECHESFr = "ContextualViews/Helpers/wizzard-telecommande-r_video-touches-FLECHES-fr";
            /// <summary>
            /// icons/128x128 holds one hundred and nine images, by far the largest folder. Each
            /// identifier follows the hyphen rule, as in add-module-in-showcase becoming
            /// AddModuleInShowcase. The Settings and AboutValvatro names in this block also exist
            /// in Prefabs with other paths.
            /// </summary>
            public const string AboutValvatro = "ContextualViews/icons/128x128/about-valvatro";
            public const string AddFolder = "ContextualViews/icons/128x128/add-folder";
            public const string AddModuleInShowcase = "ContextualViews/icons/128x128/add-module-in-showcase";
            public const string AddModule = "ContextualViews/icons/128x128/add-module";
            public const string AddSoundtrackToItem = "ContextualViews/icons/128x128/add-soundtrack-to-item";
            public const string AddToGroup = "ContextualViews/icons/128x128/add-to-group";
            public const string AppearanceOfTheCovers = "ContextualViews/icons/128x128/appearance-of-the-covers";
            public const string BonusExtras = "ContextualViews/icons/128x128/bonus-extras";
            /// <summary>
            /// Five cache-manager images here have counterparts in the separate CacheManager folder
            /// further down. The names do not line up one to one: cache-manager-miscellaneous here
            /// corresponds in position to OtherIcon there. The two sets are distinct paths.
            /// </summary>
            public const string CacheManagerAnimatedBackgrounds = "ContextualViews/icons/128x128/cache-manager-animated-backgrounds";
            public const string CacheManagerDelete = "ContextualViews/icons/128x128/cache-manager-delete";
            public const string CacheManagerImages = "ContextualViews/icons/128x128/cache-manager-images";
            public const string CacheManagerMiscellaneous = "ContextualViews/icons/128x128/cache-manager-miscellaneous";
            public const string CacheManagerSoundtracks = "ContextualViews/icons/128x128/cache-manager-soundtracks";
            /// <summary>
            /// CategoryOrVideoTypeConversion is the only file name in this folder written in
            /// PascalCase without hyphens, so its identifier equals the file name exactly.
            /// </summary>
            public const string CategoryOrVideoTypeConversion = "ContextualViews/icons/128x128/CategoryOrVideoTypeConversion"; 
            public const string ChangeThePicture = "ContextualViews/icons/128x128/change-the-picture";
            /// <summary>
            /// CheckEmpty and Check are a separate pair from the CaseCoche and CaseVide images
            /// under FormItems and from the checkbox images under VideoButtonAppearance; the three
            /// sets are separate paths.
            /// </summary>
            public const string CheckEmpty = "ContextualViews/icons/128x128/check-empty";
            public const string Check = "ContextualViews/icons/128x128/check";
            public const string Children = "ContextualViews/icons/128x128/children";
            public const string ClearCache = "ContextualViews/icons/128x128/clear-cache";
            public const string CollectionStats = "ContextualViews/icons/128x128/collection-stats";
            public const string ContactUserSupport = "ContextualViews/icons/128x128/contact-user-support";
            public const string CreateCategory = "ContextualViews/icons/128x128/create-category";
            public const string CreateWithoutIdentify = "ContextualViews/icons/128x128/create-without-identify";
            public const string DeleteCategory = "ContextualViews/icons/128x128/delete-category";
            public const string DeleteFolder = "ContextualViews/icons/128x128/delete-folder";
            public const string DeleteFromGroup = "ContextualViews/icons/128x128/delete-from-group";
            public const string DeleteFromNext = "ContextualViews/icons/128x128/delete-from-next";
            public const string DeleteGroup = "ContextualViews/icons/128x128/delete-group";
            public const string DeleteSoundtrack = "ContextualViews/icons/128x128/delete-soundtrack";
            public const string DeleteTheMedia = "ContextualViews/icons/128x128/delete-the-media";
            public const string DisableModule = "ContextualViews/icons/128x128/disable-module";
            public const string DownloadSubtitles = "ContextualViews/icons/128x128/download-subtitles";
            public const string DownloadUpdate = "ContextualViews/icons/128x128/download-update";
            public const string EditCategory = "ContextualViews/icons/128x128/edit-category";
            public const string EditFolder = "ContextualViews/icons/128x128/edit-folder";
            public const string EditInfo = "ContextualViews/icons/128x128/edit-info";
            /// <summary>
            /// Nineteen edit-option images follow, from EditOptionActors to EditOptionVideoCodec,
            /// each named edit-option-something in the path. EditOptionHdr is spelled with a
            /// lower-case dr, unlike the Hdr entries under Synopsis/HDR.
            /// </summary>
            public const string EditOptionActors = "ContextualViews/icons/128x128/edit-option-actors";
            public const string EditOptionAdditionalTopBanner = "ContextualViews/icons/128x128/edit-option-additional-top-banner";
            public const string EditOptionAspectRatio = "ContextualViews/icons/128x128/edit-option-aspect-ratio";
            public const string EditOptionAudioChannels = "ContextualViews/icons/128x128/edit-option-audio-channels";
            public const string EditOptionAudioCodec = "ContextualViews/icons/128x128/edit-option-audio-codec";
            public const string EditOptionContainer = "ContextualViews/icons/128x128/edit-option-container";
            public const string EditOptionDirectors = "ContextualViews/icons/128x128/edit-option-directors";
            public const string EditOptionDuration = "ContextualViews/icons/128x128/edit-option-duration";
            public const string EditOptionFrequency = "ContextualViews/icons/128x128/edit-option-frequency";
            public const string EditOptionHdr = "ContextualViews/icons/128x128/edit-option-hdr";
            public const string EditOptionLanguages = "ContextualViews/icons/128x128/edit-option-languages";
            public const string EditOptionRating = "ContextualViews/icons/128x128/edit-option-rating";
            public const string EditOptionReleaseDate = "ContextualViews/icons/128x128/edit-option-release-date";
            public const string EditOptionResolution = "ContextualViews/icons/128x128/edit-option-resolution";
            public const string EditOptionSubtitles = "ContextualViews/icons/128x128/edit-option-subtitles";
            public const string EditOptionSynopsis = "ContextualViews/icons/128x128/edit-option-synopsis";
            public const string EditOptionTitle = "ContextualViews/icons/128x128/edit-option-title";
            public const string EditOptionTrailer = "ContextualViews/icons/128x128/edit-option-trailer";
            public const string EditOptionVideoCodec = "ContextualViews/icons/128x128/edit-option-video-codec";
            public const string EditRelatedCategories = "ContextualViews/icons/128x128/edit-related-categories";
            /// <summary>
            /// EditableChoiceDelete and EditableChoiceMove are images, while EditableChoice in
            /// Prefabs is a view path under EditMedia; only the stem is shared.
            /// </summary>
            public const string EditableChoiceDelete = "ContextualViews/icons/128x128/editable-choice-delete";
            public const string EditableChoiceMove = "ContextualViews/icons/128x128/editable-choice-move";
            public const string ForceMediaInfo = "ContextualViews/icons/128x128/force-media-info";
            public const string HelpRc = "ContextualViews/icons/128x128/help-rc";
            /// <summary>
            /// The size in the file name matches its folder here, but some names elsewhere carry a
            /// size that differs from their folder, so the folder segment is what places each file.
            /// </summary>
            public const string IconeAgeRating128x128= "ContextualViews/icons/128x128/icone-age-rating-128x128";
            public const string ImportCollection = "ContextualViews/icons/128x128/import-collection";
            public const string InstallerMode = "ContextualViews/icons/128x128/installer-mode";
            public const string Logout = "ContextualViews/icons/128x128/logout";
            public const string MoveACategory = "ContextualViews/icons/128x128/move-a-category";
            public const string MoveModule = "ContextualViews/icons/128x128/move-module";
            public const string MultipleAdd = "ContextualViews/icons/128x128/multiple-add";
            public const string MultipleRemove = "ContextualViews/icons/128x128/multiple-remove";
            public const string MultipleSelectionAddChildren = "ContextualViews/icons/128x128/multiple-selection-add-children";
            public const string MultipleSelectionRemoveChildren = "ContextualViews/icons/128x128/multiple-selection-remove-children";
            public const string MultipleSelectionSeenState = "ContextualViews/icons/128x128/multiple-selection-seen-state";
            public const string MultipleSelectionUnseenState = "ContextualViews/icons/128x128/multiple-selection-unseen-state";
            public const string NasStats = "ContextualViews/icons/128x128/nas-stats";
            public const string NotificationCenter = "ContextualViews/icons/128x128/notification-center";
            public const string OfflineMode = "ContextualViews/icons/128x128/offline-mode";
            public const string Overscan = "ContextualViews/icons/128x128/overscan";
            public const string PlayGroup = "ContextualViews/icons/128x128/play-group";
            public const string Play = "ContextualViews/icons/128x128/play";
            public const string Remove = "ContextualViews/icons/128x128/remove";
            public const string RenameGroup = "ContextualViews/icons/128x128/rename-group";
            public const string Rescrap = "ContextualViews/icons/128x128/rescrap";
            public const string ResetCategories = "ContextualViews/icons/128x128/reset-categories";
            public const string ResetModules = "ContextualViews/icons/128x128/reset-modules";
            /// <summary>
            /// The four scas-error images are the icon side of the ScasError entries; the views are
            /// under the ScasError and SlideMenu folders in Prefabs.
            /// </summary>
            public const string ScasErrorAutoRescrap = "ContextualViews/icons/128x128/scas-error-auto-rescrap";
            public const string ScasErrorPlay = "ContextualViews/icons/128x128/scas-error-play";
            public const string ScasErrorRescrap = "ContextualViews/icons/128x128/scas-error-rescrap";
            public const string ScasErrorScrapEmpty = "ContextualViews/icons/128x128/scas-error-scrap-empty";
            public const string Search = "ContextualViews/icons/128x128/search";
            /// <summary>
            /// Twelve section images follow, from SectionCollection to SectionVarious.
            /// SectionFavoritescenes writes scenes in lower case, because the file name
            /// section-favoritescenes has no hyphen before it.
            /// </summary>
            public const string SectionCollection = "ContextualViews/icons/128x128/section-collection";
            public const string SectionEdit = "ContextualViews/icons/128x128/section-edit";
            public const string SectionFavoritescenes = "ContextualViews/icons/128x128/section-favoritescenes";
            public const string SectionFilters = "ContextualViews/icons/128x128/section-filters";
            public const string SectionGroups = "ContextualViews/icons/128x128/section-groups";
            public const string SectionIdentify = "ContextualViews/icons/128x128/section-identify";
            public const string SectionInfo = "ContextualViews/icons/128x128/section-info";
            public const string SectionModules = "ContextualViews/icons/128x128/section-modules";
            public const string SectionMultipleOperations = "ContextualViews/icons/128x128/section-multiple-operations";
            public const string SectionPlayback = "ContextualViews/icons/128x128/section-playback";
            public const string SectionState = "ContextualViews/icons/128x128/section-state";
            public const string SectionVarious = "ContextualViews/icons/128x128/section-various";
            public const string Settings = "ContextualViews/icons/128x128/settings";
            public const string Sorting = "ContextualViews/icons/128x128/sorting";
            public const string StartIdentification = "ContextualViews/icons/128x128/start-identification";
            /// <summary>
            /// StateOngoing, StateSeen and StateUnseen are separate from the SeenState images under
            /// Synopsis and from the vu icons in the toolbar sets.
            /// </summary>
            public const string StateOngoing = "ContextualViews/icons/128x128/state-ongoing";
            public const string StateSeen = "ContextualViews/icons/128x128/state-seen";
            public const string StateUnseen = "ContextualViews/icons/128x128/state-unseen";
            public const string Trailer = "ContextualViews/icons/128x128/trailer";
            public const string VideoTestPatterns = "ContextualViews/icons/128x128/video-test-patterns";
            public const string XToIdentify = "ContextualViews/icons/128x128/x-to-identify";
            /// <summary>
            /// The 16x16 set holds only five toolbar icons, each also present at 24x24 and 64x64,
            /// so a caller choosing a size must check that the name exists in the set it picks.
            /// </summary>
            public const string IconesBarreHautModeEnfant16x16 = "ContextualViews/icons/16x16/icones-barre-haut-mode-enfant-16x16";
            public const string IconesBarreHautModeRestreint16x16 = "ContextualViews/icons/16x16/icones-barre-haut-mode-restreint-16x16";
            public const string IconesBarreHautSorts16x16 = "ContextualViews/icons/16x16/icones-barre-haut-sorts-16x16";
            public const string IconesBarreHautStatistiques16x16 = "ContextualViews/icons/16x16/icones-barre-haut-statistiques-16x16";
            public const string IconesBarreHautXAIdentifier16x16 = "ContextualViews/icons/16x16/icones-barre-haut-x-a-identifier-16x16";
            /// <summary>
            /// The change-server icon is named icones-barre-change-server without haut at 24x24 and
            /// 64x64, unlike its neighbours; 96x96 has both spellings as two separate files.
            /// </summary>
            public const string IconesBarreChangeServer24x24 = "ContextualViews/icons/24x24/icones-barre-change-server-24x24";
            public const string IconesBarreHautAdd24x24 = "ContextualViews/icons/24x24/icones-barre-haut-add-24x24";
            public const string IconesBarreHautAnalyser24x24 = "ContextualViews/icons/24x24/icones-barre-haut-analyser-24x24";
            public const string IconesBarreHautBack24x24 = "ContextualViews/icons/24x24/icones-barre-haut-back-24x24";
            public const string IconesBarreHautCaseCochee24x24 = "ContextualViews/icons/24x24/icones-barre-haut-case-cochee-24x24";
            public const string IconesBarreHautCaseNonCochee24x24 = "ContextualViews/icons/24x24/icones-barre-haut-case-non-cochee-24x24";
            public const string IconesBarreHautChangeUser24x24 = "ContextualViews/icons/24x24/icones-barre-haut-change-user-24x24";
            public const string IconesBarreHautChangerBibliotheque24x24 = "ContextualViews/icons/24x24/icones-barre-haut-changer-bibliotheque-24x24";
            public const string IconesBarreHautChangerImage24x24 = "ContextualViews/icons/24x24/icones-barre-haut-changer-image-24x24";
            public const string IconesBarreHautCopy24x24 = "ContextualViews/icons/24x24/icones-barre-haut-copy-24x24";
            public const string IconesBarreHautCustomVideos24x24 = "ContextualViews/icons/24x24/icones-barre-haut-custom-videos-24x24";
            public const string IconesBarreHautCut24x24 = "ContextualViews/icons/24x24/icones-barre-haut-cut-24x24";
            public const string IconesBarreHautDelete24x24 = "ContextualViews/icons/24x24/icones-barre-haut-delete-24x24";
            /// <summary>
            /// Joined digits can mislead here too: icones-barre-haut-delete2-24x24 becomes
            /// IconesBarreHautDelete224x24, and vu2 and vu3 become Vu224x24 and Vu324x24. The
            /// numbers 224 and 324 are not sizes.
            /// </summary>
            public const string IconesBarreHautDelete224x24 = "ContextualViews/icons/24x24/icones-barre-haut-delete2-24x24";
            public const string IconesBarreHautDisconnect24x24 = "ContextualViews/icons/24x24/icones-barre-haut-disconnect-24x24";
            public const string IconesBarreHautDownload24x24 = "ContextualViews/icons/24x24/icones-barre-haut-download-24x24";
            public const string IconesBarreHautDune24x24 = "ContextualViews/icons/24x24/icones-barre-haut-dune-24x24";
            public const string IconesBarreHautEdit24x24 = "ContextualViews/icons/24x24/icones-barre-haut-edit-24x24";
            public const string IconesBarreHautFilters24x24 = "ContextualViews/icons/24x24/icones-barre-haut-filters-24x24";
            /// <summary>
            /// CustomVideos, Fullscreen and Refresh exist at 24x24 but have no counterpart in the
            /// 64x64 set below, so the toolbar sets are not identical across sizes.
            /// </summary>
            public const string IconesBarreHautFullscreen24x24 = "ContextualViews/icons/24x24/icones-barre-haut-fullscreen-24x24";
            public const string IconesBarreHautGroup24x24 = "ContextualViews/icons/24x24/icones-barre-haut-group-24x24";
            public const string IconesBarreHautHome24x24 = "ContextualViews/icons/24x24/icones-barre-haut-home-24x24";
            public const string IconesBarreHautIdentifierDeNouveau24x24 = "ContextualViews/icons/24x24/icones-barre-haut-identifier-de-nouveau-24x24";
            public const string IconesBarreHautInfos24x24 = "ContextualViews/icons/24x24/icones-barre-haut-infos-24x24";
            public const string IconesBarreHautLogout24x24 = "ContextualViews/icons/24x24/icones-barre-haut-logout-24x24";
            public const string IconesBarreHautLoupe24x24 = "ContextualViews/icons/24x24/icones-barre-haut-loupe-24x24";
            public const string IconesBarreHautModeEnfant24x24 = "ContextualViews/icons/24x24/icones-barre-haut-mode-enfant-24x24";
            public const string IconesBarreHautModeRestreint24x24 = "ContextualViews/icons/24x24/icones-barre-haut-mode-restreint-24x24";
            public const string IconesBarreHautNewFolder24x24 = "ContextualViews/icons/24x24/icones-barre-haut-new-folder-24x24";
            public const string IconesBarreHautOffline24x24 = "ContextualViews/icons/24x24/icones-barre-haut-offline-24x24";
            public const string IconesBarreHautPaste24x24 = "ContextualViews/icons/24x24/icones-barre-haut-paste-24x24";
            public const string IconesBarreHautPlay24x24 = "ContextualViews/icons/24x24/icones-barre-haut-play-24x24";
            public const string IconesBarreHautRefresh24x24 = "ContextualViews/icons/24x24/icones-barre-haut-refresh-24x24";
            public const string IconesBarreHautRemote24x24 = "ContextualViews/icons/24x24/icones-barre-haut-remote-24x24";
            public const string IconesBarreHautRename24x24 = "ContextualViews/icons/24x24/icones-barre-haut-rename-24x24";
            /// <summary>
            /// ValvatroMarket comes after Rename in this block. Entries are grouped by folder, not
            /// strictly sorted, and their order has no effect at run time.
            /// </summary>
            public const string IconesBarreHautValvatroMarket24x24 = "ContextualViews/icons/24x24/icones-barre-haut-valvatro-market-24x24";
            /// <summary>
            /// The entries after ValvatroMarket continue the same folder and naming pattern as
            /// those before it.
            /// </summary>
            public const string IconesBarreHautSelect24x24 = "ContextualViews/icons/24x24/icones-barre-haut-select-24x24";
            public const string IconesBarreHautSelectAll24x24 = "ContextualViews/icons/24x24/icones-barre-haut-select-all-24x24";
            public const string IconesBarreHautSettings24x24 = "ContextualViews/icons/24x24/icones-barre-haut-settings-24x24";
            public const string IconesBarreHautSorts24x24 = "ContextualViews/icons/24x24/icones-barre-haut-sorts-24x24";
            public const string IconesBarreHautStatistiques24x24 = "ContextualViews/icons/24x24/icones-barre-haut-statistiques-24x24";
            public const string IconesBarreHautVu24x24 = "ContextualViews/icons/24x24/icones-barre-haut-vu-24x24";
            public const string IconesBarreHautVu224x24 = "ContextualViews/icons/24x24/icones-barre-haut-vu2-24x24";
            public const string IconesBarreHautVu324x24 = "ContextualViews/icons/24x24/icones-barre-haut-vu3-24x24";
            public const string IconesBarreHautXAIdentifier24x24 = "ContextualViews/icons/24x24/icones-barre-haut-x-a-identifier-24x24";
            /// <summary>
            /// Six images in icons/256x256. The folders are listed in string order, so 256x256
            /// falls between 24x24 and 64x64, the same way 128x128 came before 16x16.
            /// </summary>
            public const string AccountLogout = "ContextualViews/icons/256x256/account-logout";
            public const string AccountSelect = "ContextualViews/icons/256x256/account-select";
            public const string ChangeCollection = "ContextualViews/icons/256x256/change-collection";
            public const string DeleteCollection = "ContextualViews/icons/256x256/delete-collection";
            public const string RenameCollection = "ContextualViews/icons/256x256/rename-collection";
            public const string ServerSelect = "ContextualViews/icons/256x256/server-select";
            /// <summary>
            /// The 64x64 set mirrors most of 24x24 and adds IconesChoixPostersFanartsFleche64x64,
            /// which appears at no other size.
            /// </summary>
            public const string IconesBarreChangeServer64x64 = "ContextualViews/icons/64x64/icones-barre-change-server-64x64";
            public const string IconesBarreHautAdd64x64 = "ContextualViews/icons/64x64/icones-barre-haut-add-64x64";
            public const string IconesBarreHautAnalyser64x64 = "ContextualViews/icons/64x64/icones-barre-haut-analyser-64x64";
            public const string IconesBarreHautBack64x64 = "ContextualViews/icons/64x64/icones-barre-haut-back-64x64";
            public const string IconesBarreHautCaseCochee64x64 = "ContextualViews/icons/64x64/icones-barre-haut-case-cochee-64x64";
            public const string IconesBarreHautCaseNonCochee64x64 = "ContextualViews/icons/64x64/icones-barre-haut-case-non-cochee-64x64";
            public const string IconesBarreHautChangeUser64x64 = "ContextualViews/icons/64x64/icones-barre-haut-change-user-64x64";
            public const string IconesBarreHautChangerBibliotheque64x64 = "ContextualViews/icons/64x64/icones-barre-haut-changer-bibliotheque-64x64";
            public const string IconesBarreHautChangerImage64x64 = "ContextualViews/icons/64x64/icones-barre-haut-changer-image-64x64";
            public const string IconesBarreHautCopy64x64 = "ContextualViews/icons/64x64/icones-barre-haut-copy-64x64";
            public const string IconesBarreHautCut64x64 = "ContextualViews/icons/64x64/icones-barre-haut-cut-64x64";
            public const string IconesBarreHautDelete64x64 = "ContextualViews/icons/64x64/icones-barre-haut-delete-64x64";
            public const string IconesBarreHautDelete264x64 = "ContextualViews/icons/64x64/icones-barre-haut-delete2-64x64";
            public const string IconesBarreHautDisconnect64x64 = "ContextualViews/icons/64x64/icones-barre-haut-disconnect-64x64";
            public const string IconesBarreHautDownload64x64 = "ContextualViews/icons/64x64/icones-barre-haut-download-64x64";        
            public const string IconesBarreHautDune64x64 = "ContextualViews/icons/64x64/icones-barre-haut-dune-64x64";
            public const string IconesBarreHautEdit64x64 = "ContextualViews/icons/64x64/icones-barre-haut-edit-64x64";
            public const string IconesBarreHautFilters64x64 = "ContextualViews/icons/64x64/icones-barre-haut-filters-64x64";
            public const string IconesBarreHautGroup64x64 = "ContextualViews/icons/64x64/icones-barre-haut-group-64x64";
            public const string IconesBarreHautHome64x64 = "ContextualViews/icons/64x64/icones-barre-haut-home-64x64";
            public const string IconesBarreHautIdentifierDeNouveau64x64 = "ContextualViews/icons/64x64/icones-barre-haut-identifier-de-nouveau-64x64";
            public const string IconesBarreHautInfos64x64 = "ContextualViews/icons/64x64/icones-barre-haut-infos-64x64";
            public const string IconesBarreHautLogout64x64 = "ContextualViews/icons/64x64/icones-barre-haut-logout-64x64";
            public const string IconesBarreHautLoupe64x64 = "ContextualViews/icons/64x64/icones-barre-haut-loupe-64x64";
            public const string IconesBarreHautModeEnfant64x64 = "ContextualViews/icons/64x64/icones-barre-haut-mode-enfant-64x64";
            public const string IconesBarreHautModeRestreint64x64 = "ContextualViews/icons/64x64/icones-barre-haut-mode-restreint-64x64" ;
            public const string IconesBarreHautNewFolder64x64 = "ContextualViews/icons/64x64/icones-barre-haut-new-folder-64x64";
            public const string IconesBarreHautOffline64x64 = "ContextualViews/icons/64x64/icones-barre-haut-offline-64x64";
            public const string IconesBarreHautPaste64x64 = "ContextualViews/icons/64x64/icones-barre-haut-paste-64x64";
            public const string IconesBarreHautPlay64x64 = "ContextualViews/icons/64x64/icones-barre-haut-play-64x64";
            public const string IconesBarreHautRemote64x64 = "ContextualViews/icons/64x64/icones-barre-haut-remote-64x64";
            public const string IconesBarreHautRename64x64 = "ContextualViews/icons/64x64/icones-barre-haut-rename-64x64";
            public const string IconesBarreHautValvatroMarket64x64 = "ContextualViews/icons/64x64/icones-barre-haut-valvatro-market-64x64";
            public const string IconesBarreHautSelect64x64 = "ContextualViews/icons/64x64/icones-barre-haut-select-64x64";
            public const string IconesBarreHautSelectAll64x64 = "ContextualViews/icons/64x64/icones-barre-haut-select-all-64x64";
            public const string IconesBarreHautSettings64x64 = "ContextualViews/icons/64x64/icones-barre-haut-settings-64x64";
            public const string IconesBarreHautSorts64x64 = "ContextualViews/icons/64x64/icones-barre-haut-sorts-64x64";
            public const string IconesBarreHautStatistiques64x64 = "ContextualViews/icons/64x64/icones-barre-haut-statistiques-64x64";
            public const string IconesBarreHautVu64x64 = "ContextualViews/icons/64x64/icones-barre-haut-vu-64x64";
            public const string IconesBarreHautVu264x64 = "ContextualViews/icons/64x64/icones-barre-haut-vu2-64x64";
            public const string IconesBarreHautVu364x64 = "ContextualViews/icons/64x64/icones-barre-haut-vu3-64x64";
            public const string IconesBarreHautXAIdentifier64x64 = "ContextualViews/icons/64x64/icones-barre-haut-x-a-identifier-64x64";
            public const string IconesChoixPostersFanartsFleche64x64 = "ContextualViews/icons/64x64/icones-choix-posters-fanarts-fleche-64x64";
            /// <summary>
            /// Four names in this folder carry 128x128 although the folder is 96x96:
            /// Fullscreen_128x128, IconForward128x128, IconLoading128x128 and IconRewind128x128.
            /// The folder segment in the string is the one that locates each file.
            /// </summary>
            public const string Add = "ContextualViews/icons/96x96/add";
            public const string Fullscreen_128x128 = "ContextualViews/icons/96x96/fullscreen_128x128";
            public const string IconForward128x128 = "ContextualViews/icons/96x96/icon-forward-128x128";
            public const string IconLoading128x128 = "ContextualViews/icons/96x96/icon-loading-128x128";
            public const string IconPause96x96 = "ContextualViews/icons/96x96/icon-pause-96x96";
            public const string IconPlay96x96 = "ContextualViews/icons/96x96/icon-play-96x96";
            public const string IconRewind128x128 = "ContextualViews/icons/96x96/icon-rewind-128x128";
            public const string IconSettings96x96 = "ContextualViews/icons/96x96/icon-settings-96x96";
            public const string IconVolume96x96 = "ContextualViews/icons/96x96/icon-volume-96x96";
            /// <summary>
            /// IconesBarreChangeServer96x96 and IconesBarreHautChangeServer96x96 are two different
            /// files in the same folder, differing only by haut in the path.
            /// </summary>
            public const string IconesBarreChangeServer96x96 = "ContextualViews/icons/96x96/icones-barre-change-server-96x96";
            public const string IconesBarreCroix = "ContextualViews/icons/96x96/icones-barre-croix";
            public const string IconesBarreHautBack96x96 = "ContextualViews/icons/96x96/icones-barre-haut-back-96x96";
            public const string IconesBarreHautChangeServer96x96 = "ContextualViews/icons/96x96/icones-barre-haut-change-server-96x96";
            public const string IconesBarreHautChangeUser96x96 = "ContextualViews/icons/96x96/icones-barre-haut-change-user-96x96";
            public const string IconesBarreHautDisconnect96x96 = "ContextualViews/icons/96x96/icones-barre-haut-disconnect-96x96";
            public const string IconesBarreHautFilters96x96 = "ContextualViews/icons/96x96/icones-barre-haut-filters-96x96";
            public const string IconesBarreHautGroup96x96 = "ContextualViews/icons/96x96/icones-barre-haut-group-96x96";
            public const string IconesBarreHautHome96x96 = "ContextualViews/icons/96x96/icones-barre-haut-home-96x96";
            public const string IconesBarreHautInfos96x96 = "ContextualViews/icons/96x96/icones-barre-haut-infos-96x96";
            /// <summary>
            /// The language icon exists only at 96x96 among the toolbar sets.
            /// </summary>
            public const string IconesBarreHautLanguage96x96 = "ContextualViews/icons/96x96/icones-barre-haut-language-96x96";
            /// <summary>
            /// Three numbered notification images and three named error, info and warning images
            /// share this folder; each is its own path.
            /// </summary>
            public const string Notifications1 = "ContextualViews/icons/96x96/notifications-1";
            public const string Notifications2 = "ContextualViews/icons/96x96/notifications-2";
            public const string Notifications3 = "ContextualViews/icons/96x96/notifications-3";
            public const string NotificationsError = "ContextualViews/icons/96x96/notifications-error";
            public const string NotificationsInfo = "ContextualViews/icons/96x96/notifications-info";
            public const string NotificationsWarning = "ContextualViews/icons/96x96/notifications-warning";
            /// <summary>
            /// Seven ScenesFavorites images, separate from the six fs- images under
            /// FavouriteScene/Icons.
            /// </summary>
            public const string ScenesFavoritesDelete = "ContextualViews/icons/96x96/scenes-favorites-delete";
            public const string ScenesFavoritesNew = "ContextualViews/icons/96x96/scenes-favorites-new";
            public const string ScenesFavoritesOwn = "ContextualViews/icons/96x96/scenes-favorites-own";
            public const string ScenesFavoritesPlay = "ContextualViews/icons/96x96/scenes-favorites-play";
            public const string ScenesFavoritesRefresh = "ContextualViews/icons/96x96/scenes-favorites-refresh";
            public const string ScenesFavoritesRename = "ContextualViews/icons/96x96/scenes-favorites-rename";
            public const string ScenesFavorites = "ContextualViews/icons/96x96/scenes-favorites";
            public const string TopMovieCover = "ContextualViews/icons/96x96/top-movie-cover";
            public const string Tri = "ContextualViews/icons/96x96/tri";
            /// <summary>
            /// These five CacheManager images use PascalCase file names ending in Icon, so each
            /// identifier equals its file name, unlike the hyphenated cache-manager set under
            /// 128x128.
            /// </summary>
            public const string AnimatedBackgroundsIcon = "ContextualViews/icons/CacheManager/AnimatedBackgroundsIcon";
            public const string DeleteIcon = "ContextualViews/icons/CacheManager/DeleteIcon";
            public const string ImagesIcon = "ContextualViews/icons/CacheManager/ImagesIcon";
            public const string OtherIcon = "ContextualViews/icons/CacheManager/OtherIcon";
            public const string SoundtracksIcon = "ContextualViews/icons/CacheManager/SoundtracksIcon";
            /// <summary>
            /// RestrictModes is plural here, while the Prefabs folder is RestrictMode; the icon and
            /// the view live in different directories.
            /// </summary>
            public const string RestrictModeIcon = "ContextualViews/icons/RestrictModes/restrict-mode-icon";
            /// <summary>
            /// icons/Settings holds ten images: five bouton- images, four settings- images and
            /// ButtonList256x256, whose file name keeps its size.
            /// </summary>
            public const string BoutonCompte = "ContextualViews/icons/Settings/bouton-compte";
            public const string BoutonDossiers = "ContextualViews/icons/Settings/bouton-dossiers";
            public const string BoutonIdentifications = "ContextualViews/icons/Settings/bouton-identifications";
            public const string BoutonOutils = "ContextualViews/icons/Settings/bouton-outils";
            public const string BoutonPartage = "ContextualViews/icons/Settings/bouton-partage";
            public const string ButtonList256x256 = "ContextualViews/icons/Settings/button-list-256x256";
            public const string SettingsAdvanced = "ContextualViews/icons/Settings/settings-advanced";
            public const string SettingsGeneral = "ContextualViews/icons/Settings/settings-general";
            public const string SettingsIdentification = "ContextualViews/icons/Settings/settings-identification";
            public const string SettingsUser = "ContextualViews/icons/Settings/settings-user";
            /// <summary>
            /// Thirteen images under icons/Technologies. Mixed case and underscores in the file
            /// names survive into the identifiers, following the hyphen rule.
            /// </summary>
            public const string AboutFfmpegLogo = "ContextualViews/icons/Technologies/about-ffmpeg-logo";
            public const string AboutLogo_SQLitePractice = "ContextualViews/icons/Technologies/about-Logo_SQLitePractice";
            public const string AboutMediaInfo_Logo = "ContextualViews/icons/Technologies/about-MediaInfo_Logo";
            public const string AboutMono = "ContextualViews/icons/Technologies/about-mono";
            public const string AboutOpenSubtitles = "ContextualViews/icons/Technologies/about-open-subtitles";
            public const string AboutServicestack = "ContextualViews/icons/Technologies/about-Servicestack";
            public const string AboutThetvdb = "ContextualViews/icons/Technologies/about-thetvdb";
            public const string AboutUnity3d = "ContextualViews/icons/Technologies/about-unity3d";
            public const string Cat = "ContextualViews/icons/Technologies/cat";
            public const string IconServicestack = "ContextualViews/icons/Technologies/icon-servicestack";
            public const string LogoYoutubeDark = "ContextualViews/icons/Technologies/logo-youtube-dark";
            public const string LogoYoutube = "ContextualViews/icons/Technologies/logo-youtube";
            public const string TmdbLogo = "ContextualViews/icons/Technologies/tmdbLogo";
            /// <summary>
            /// Two images in Loaders, the same folder that holds the Loader and
            /// ExternalAssetDownloader views in Prefabs.
            /// </summary>
            public const string SlidingBarSpritesheet = "ContextualViews/Loaders/sliding-bar-spritesheet";
            public const string WaitingBarSprites = "ContextualViews/Loaders/waiting-bar-sprites";
            /// <summary>
            /// Overlay is a separate folder from PlayOverlay in Prefabs. The file names mix
            /// underscores and hyphens, so overlay_liste-episodes becomes Overlay_listeEpisodes and
            /// Overlay_movie_syno keeps its capital O from the file itself.
            /// </summary>
            public const string OverlayHomepageGroup = "ContextualViews/Overlay/overlay-homepage-group";
            public const string Overlay_listeEpisodes = "ContextualViews/Overlay/overlay_liste-episodes";
            public const string Overlay_movie_syno = "ContextualViews/Overlay/Overlay_movie_syno";
            public const string Overlay_seasons = "ContextualViews/Overlay/overlay_seasons";
            /// <summary>
            /// ButtonSelected and ButtonUnselected sit directly in PopupWindows/Buttons, one level
            /// above the Outline folder that follows.
            /// </summary>
            public const string ButtonSelected = "ContextualViews/PopupWindows/Buttons/button-selected";
            public const string ButtonUnselected = "ContextualViews/PopupWindows/Buttons/button-unselected";
            /// <summary>
            /// Fifteen images in PopupWindows/Buttons/Outline, the directory that also holds two
            /// Prefabs views. Most come in selected and unselected or empty and full pairs. In the
            /// two Inputfield names the path keeps a capital I.
            /// </summary>
            public const string BackgroundLettresAlphabet = "ContextualViews/PopupWindows/Buttons/Outline/background-lettres-alphabet";
            public const string BackgroundModule = "ContextualViews/PopupWindows/Buttons/Outline/background-module";
            public const string OutlineButtonClicked = "ContextualViews/PopupWindows/Buttons/Outline/outline-button-clicked";
            public const string OutlineButtonDisabled = "ContextualViews/PopupWindows/Buttons/Outline/outline-button-disabled";
            public const string OutlineButtonSelected = "ContextualViews/PopupWindows/Buttons/Outline/outline-button-selected";
            public const string OutlineButtonTransparentSelected = "ContextualViews/PopupWindows/Buttons/Outline/outline-button-transparent-selected";
            public const string OutlineCircleSelectorEmpty = "ContextualViews/PopupWindows/Buttons/Outline/outline-circle-selector-empty";
            public const string OutlineCircleSelectorFull = "ContextualViews/PopupWindows/Buttons/Outline/outline-circle-selector-full";
            public const string OutlineDropdownButtonSelected = "ContextualViews/PopupWindows/Buttons/Outline/outline-dropdown-button-selected";
            public const string OutlineDropdownButtonUnselected = "ContextualViews/PopupWindows/Buttons/Outline/outline-dropdown-button-unselected";
            public const string OutlineInputfieldButtonSelected = "ContextualViews/PopupWindows/Buttons/Outline/outline-Inputfield-button-selected";
            public const string OutlineInputfieldButtonUnselected = "ContextualViews/PopupWindows/Buttons/Outline/outline-Inputfield-button-unselected";
            public const string OutlineToggleButtonSelected = "ContextualViews/PopupWindows/Buttons/Outline/outline-toggle-button-selected";
            /// <summary>
            /// Two scrollbar images, each named with a 720p marker in its file name.
            /// </summary>
            public const string Scrollbar720pBouton = "ContextualViews/Scrollbars/scrollbar-720p-bouton";
            public const string Scrollbar720pFond = "ContextualViews/Scrollbars/scrollbar-720p-fond";
            /// <summary>
            /// Left, center and right bar images at 96x96 in Sliders, the folder that also holds
            /// the RoundedSlider view.
            /// </summary>
            public const string BarCenter96x96 = "ContextualViews/Sliders/bar-center-96x96";
            public const string BarLeft96x96 = "ContextualViews/Sliders/bar-left-96x96";
            public const string BarRight96x96 = "ContextualViews/Sliders/bar-right-96x96";
            /// <summary>
            /// Five SortIndex images, each named index- plus a sort key.
            /// </summary>
            public const string IndexAbc = "ContextualViews/SortIndex/index-abc";
            public const string IndexCreationDate = "ContextualViews/SortIndex/index-creation-date";
            public const string IndexDuration = "ContextualViews/SortIndex/index-duration";
            public const string IndexRating = "ContextualViews/SortIndex/index-rating";
            public const string IndexReleaseDate = "ContextualViews/SortIndex/index-release-date";
            /// <summary>
            /// Synopsis/AudioCodecs holds thirty-six images. Identifiers follow the hyphen rule
            /// while keeping underscores, so pcm-24_96 becomes Pcm24_96 and the 24_96 variants of
            /// other codecs likewise keep their underscore.
            /// </summary>
            public const string AacEld = "ContextualViews/Synopsis/AudioCodecs/aac-eld";
            public const string AacLc = "ContextualViews/Synopsis/AudioCodecs/aac-lc";
            public const string AacLd = "ContextualViews/Synopsis/AudioCodecs/aac-ld";
            public const string AacPlus = "ContextualViews/Synopsis/AudioCodecs/aac-plus";
            public const string Aac = "ContextualViews/Synopsis/AudioCodecs/aac";
            public const string Auro_3D = "ContextualViews/Synopsis/AudioCodecs/auro_3D";
            public const string Dolby_atmos = "ContextualViews/Synopsis/AudioCodecs/dolby_atmos";
            public const string Dolby_digital = "ContextualViews/Synopsis/AudioCodecs/dolby_digital";
            public const string Dolby_digital_ex = "ContextualViews/Synopsis/AudioCodecs/dolby_digital_ex";
            public const string Dolby_digital_plus = "ContextualViews/Synopsis/AudioCodecs/dolby_digital_plus";
            public const string Dolby_surround = "ContextualViews/Synopsis/AudioCodecs/dolby_surround";
            public const string Dolby_truehd = "ContextualViews/Synopsis/AudioCodecs/dolby_truehd";
            public const string Dts24_96 = "ContextualViews/Synopsis/AudioCodecs/dts-24_96";
            public const string Dts = "ContextualViews/Synopsis/AudioCodecs/dts";
            public const string Dtsx = "ContextualViews/Synopsis/AudioCodecs/dtsx";
            public const string Dts_es24_96 = "ContextualViews/Synopsis/AudioCodecs/dts_es-24_96";
            public const string Dts_es = "ContextualViews/Synopsis/AudioCodecs/dts_es";
            public const string Dts_es_discrete = "ContextualViews/Synopsis/AudioCodecs/dts_es_discrete";
            public const string Dts_es_matrix = "ContextualViews/Synopsis/AudioCodecs/dts_es_matrix";
            public const string Dts_express = "ContextualViews/Synopsis/AudioCodecs/dts_express";
            public const string Dts_hd_hra = "ContextualViews/Synopsis/AudioCodecs/dts_hd_hra";
            public const string Dts_hd_ma = "ContextualViews/Synopsis/AudioCodecs/dts_hd_ma";
            public const string Flac = "ContextualViews/Synopsis/AudioCodecs/flac";
            public const string HeAacV2 = "ContextualViews/Synopsis/AudioCodecs/he-aac-v2";
            public const string HeAac = "ContextualViews/Synopsis/AudioCodecs/he-aac";
            public const string LogoMpegH = "ContextualViews/Synopsis/AudioCodecs/logo-mpeg-h";
            public const string MonkeyAudioApe = "ContextualViews/Synopsis/AudioCodecs/monkey-audio-ape";
            public const string Mp3 = "ContextualViews/Synopsis/AudioCodecs/mp3";
            public const string MpegPlus = "ContextualViews/Synopsis/AudioCodecs/mpeg-plus";
            public const string Mpeg = "ContextualViews/Synopsis/AudioCodecs/mpeg";
            public const string OggVorbis = "ContextualViews/Synopsis/AudioCodecs/ogg-vorbis";
            public const string Opus = "ContextualViews/Synopsis/AudioCodecs/opus";
            public const string Pcm24_96 = "ContextualViews/Synopsis/AudioCodecs/pcm-24_96";
            public const string Pcm = "ContextualViews/Synopsis/AudioCodecs/pcm";
            public const string Wma = "ContextualViews/Synopsis/AudioCodecs/wma";
            public const string XheAac = "ContextualViews/Synopsis/AudioCodecs/xhe-aac";
            /// <summary>
            /// Three definition images, Hd, Sd and Uhd, under Synopsis/Definition.
            /// </summary>
            public const string Hd = "ContextualViews/Synopsis/Definition/hd";
            public const string Sd = "ContextualViews/Synopsis/Definition/sd";
            public const string Uhd = "ContextualViews/Synopsis/Definition/uhd";
            /// <summary>
            /// Six images under Synopsis/HDR, a folder written in upper case. Hdr10Plus keeps the
            /// capital P from its file name hdr10Plus.
            /// </summary>
            public const string Dv = "ContextualViews/Synopsis/HDR/dv";
            public const string Hdr = "ContextualViews/Synopsis/HDR/hdr";
            public const string Hdr10 = "ContextualViews/Synopsis/HDR/hdr10";
            public const string Hdr10Plus = "ContextualViews/Synopsis/HDR/hdr10Plus";
            public const string Hlg = "ContextualViews/Synopsis/HDR/hlg";
            public const string Sdr = "ContextualViews/Synopsis/HDR/sdr";
            /// <summary>
            /// The SeenState images end in Syno and form a set separate from the 128x128 State
            /// images; the folder is SeenState, singular.
            /// </summary>
            public const string OngoingSyno = "ContextualViews/Synopsis/SeenState/ongoingSyno";
            public const string SeenSyno = "ContextualViews/Synopsis/SeenState/seenSyno";
            public const string UnseenSyno = "ContextualViews/Synopsis/SeenState/unseenSyno";
            /// <summary>
            /// The last folder, VideoButtonAppearance, shared with two Prefabs views.
            /// OutlineCheckboxOff and OutlineCheckboxOn are here and not among the Outline button
            /// images under PopupWindows/Buttons/Outline.
            /// </summary>
            public const string GestionApparenceBanniere = "ContextualViews/VideoButtonAppearance/gestion-apparence-banniere";
            public const string GestionApparenceIconeEnfants = "ContextualViews/VideoButtonAppearance/gestion-apparence-icone-enfants";
            public const string GestionApparenceIconeGroupe = "ContextualViews/VideoButtonAppearance/gestion-apparence-icone-groupe";
            public const string GestionApparenceIconeVisualisation = "ContextualViews/VideoButtonAppearance/gestion-apparence-icone-visualisation";
            public const string GestionApparenceMask = "ContextualViews/VideoButtonAppearance/gestion-apparence-mask";
            public const string GestionApparencePoster = "ContextualViews/VideoButtonAppearance/gestion-apparence-poster";
            public const string GestionApparenceRefletBandeau = "ContextualViews/VideoButtonAppearance/gestion-apparence-reflet-bandeau";
            public const string OutlineCheckboxOff = "ContextualViews/VideoButtonAppearance/outline-checkbox-off";
            public const string OutlineCheckboxOn = "ContextualViews/VideoButtonAppearance/outline-checkbox-on";
        }
 
    }
    
}
