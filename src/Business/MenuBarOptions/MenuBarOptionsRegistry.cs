/*
 * Holds the crossbar's fixed table that pairs each menu-bar item value with the one option object
 * that serves it. The table is filled once, when the class is first used, by calling Entry for
 * each pair in the order the bar shows them. Each option is created there a single time, and every
 * reader of Options gets that same shared instance. Readers find an item's option by walking the
 * list, so a lookup follows the listed order.
 */
using System.Collections.Generic;
using Assets.Scripts.Business.CrossBarEnums;

namespace Assets.Scripts.Business.MenuBarOptions
{
    /// <summary>
    /// The crossbar's entries, in the order the bar lists them: the selected item's actions, its
    /// favourite scenes and groups, categories, modules, multiple selection, the menu's sort and
    /// filters, then the application's tools.
    /// </summary>
    public static class MenuBarOptionsRegistry
    {
        /// <summary>
        /// A list of pairs rather than a dictionary, so the position of each entry is its place on
        /// the bar: PlayMedia is at index 0 and Disconnect is last. Nothing here checks that keys
        /// are unique, and a repeated value would not throw as a dictionary would. A search that
        /// stops at the first match would find only the earlier entry. Readonly fixes only the
        /// field's reference, so anything added to or removed from this list changes what every
        /// reader sees.
        /// </summary>
        public static readonly IList<KeyValuePair<MenuBarItemsEnum, IMenuBarOption>> Options = new List<KeyValuePair<MenuBarItemsEnum, IMenuBarOption>>
        {
            Entry(MenuBarItemsEnum.PlayMedia, new PlayMediaOption()),
            Entry(MenuBarItemsEnum.PlayGroup, new PlayGroupOption()),
            Entry(MenuBarItemsEnum.PlayFavouriteScene, new PlayFavouriteSceneOption()),
            Entry(MenuBarItemsEnum.LaunchTrailerSelected, new LaunchTrailerSelectedOption()),
            Entry(MenuBarItemsEnum.ShowYoutubeBonus, new ShowYoutubeBonusOption()),
            Entry(MenuBarItemsEnum.SeenButton, new SeenButtonOption()),
            Entry(MenuBarItemsEnum.UnseenButton, new UnseenButtonOption()),
            Entry(MenuBarItemsEnum.OngoingButton, new OngoingButtonOption()),
            Entry(MenuBarItemsEnum.EditMedia, new EditMediaOption()),
            Entry(MenuBarItemsEnum.Rescrap, new RescrapOption()),
            Entry(MenuBarItemsEnum.RescrapToEmpty, new RescrapToEmptyOption()),
            Entry(MenuBarItemsEnum.ForceMediainfo, new ForceMediainfoOption()),
            Entry(MenuBarItemsEnum.SetPicture, new SetPictureOption()),
            Entry(MenuBarItemsEnum.SetPictureFromSaga, new SetPictureFromSagaOption()),
            Entry(MenuBarItemsEnum.SetThisAsGroupPicture, new SetThisAsGroupPictureOption()),
            Entry(MenuBarItemsEnum.DownloadSubtitles, new DownloadSubtitlesOption()),
            Entry(MenuBarItemsEnum.AddSoundtrackToItem, new AddSoundtrackToItemOption()),
            Entry(MenuBarItemsEnum.DeletePersonalSoundtrack, new DeletePersonalSoundtrackOption()),
            Entry(MenuBarItemsEnum.FavouriteScenesFromItem, new FavouriteScenesFromItemOption()),
            Entry(MenuBarItemsEnum.AssociateFavouriteScene, new AssociateFavouriteSceneOption()),
            Entry(MenuBarItemsEnum.CreateFavouriteScene, new CreateFavouriteSceneOption()),
            Entry(MenuBarItemsEnum.RenameFavouriteScene, new RenameFavouriteSceneOption()),
            Entry(MenuBarItemsEnum.DeleteFavouriteScene, new DeleteFavouriteSceneOption()),
            Entry(MenuBarItemsEnum.AllowForChildren, new AllowForChildrenOption()),
            Entry(MenuBarItemsEnum.ToggleIsAnimatedBackgroundEnabled, new ToggleIsAnimatedBackgroundEnabledOption()),
            Entry(MenuBarItemsEnum.GroupItem, new GroupItemOption()),
            Entry(MenuBarItemsEnum.UpdateGroup, new UpdateGroupOption()),
            Entry(MenuBarItemsEnum.DeleteFromGroup, new DeleteFromGroupOption()),
            Entry(MenuBarItemsEnum.DeleteGroup, new DeleteGroupOption()),
            Entry(MenuBarItemsEnum.EditCategoryLinks, new EditCategoryLinksOption()),
            Entry(MenuBarItemsEnum.DeleteFromNextModule, new DeleteFromNextModuleOption()),
            Entry(MenuBarItemsEnum.DeleteMedia, new DeleteMediaOption()),
            Entry(MenuBarItemsEnum.BlindTestPicture, new BlindTestPictureOption()),
            Entry(MenuBarItemsEnum.CreateCategory, new CreateCategoryOption()),
            Entry(MenuBarItemsEnum.EditCategory, new EditCategoryOption()),
            Entry(MenuBarItemsEnum.MoveCategory, new MoveCategoryOption()),
            Entry(MenuBarItemsEnum.CategoryToVideoType, new CategoryToVideoTypeOption()),
            Entry(MenuBarItemsEnum.DeleteCategory, new DeleteCategoryOption()),
            Entry(MenuBarItemsEnum.ResetCategories, new ResetCategoriesOption()),
            Entry(MenuBarItemsEnum.AddModule, new AddModuleOption()),
            Entry(MenuBarItemsEnum.MoveModule, new MoveModuleOption()),
            Entry(MenuBarItemsEnum.DisableModule, new DisableModuleOption()),
            Entry(MenuBarItemsEnum.SelectShowcasedModule, new SelectShowcasedModuleOption()),
            Entry(MenuBarItemsEnum.ResetModules, new ResetModulesOption()),
            Entry(MenuBarItemsEnum.MultipleSetStateAsSeenOperation, new MultipleSetStateAsSeenOperationOption()),
            Entry(MenuBarItemsEnum.MultipleSetStateAsUnseenOperation, new MultipleSetStateAsUnseenOperationOption()),
            Entry(MenuBarItemsEnum.MultipleAddToGroup, new MultipleAddToGroupOption()),
            Entry(MenuBarItemsEnum.MultipleRemoveFromGroup, new MultipleRemoveFromGroupOption()),
            Entry(MenuBarItemsEnum.MultipleAddToCategory, new MultipleAddToCategoryOption()),
            Entry(MenuBarItemsEnum.MultipleRemoveFromCategory, new MultipleRemoveFromCategoryOption()),
            Entry(MenuBarItemsEnum.MultipleAddForChildrenOperation, new MultipleAddForChildrenOperationOption()),
            Entry(MenuBarItemsEnum.MultipleRemoveForChildrenOperation, new MultipleRemoveForChildrenOperationOption()),
            Entry(MenuBarItemsEnum.Sort, new SortOption()),
            Entry(MenuBarItemsEnum.SeenFilter, new SeenFilterOption()),
            Entry(MenuBarItemsEnum.UnseenFilter, new UnseenFilterOption()),
            Entry(MenuBarItemsEnum.OngoingFilter, new OngoingFilterOption()),
            Entry(MenuBarItemsEnum.CustomVideoFilter, new CustomVideoFilterOption()),
            Entry(MenuBarItemsEnum.FavouriteScenesFromCommunityFilter, new FavouriteScenesFromCommunityFilterOption()),
            Entry(MenuBarItemsEnum.TogglePlayGroupLoop, new TogglePlayGroupLoopOption()),
            Entry(MenuBarItemsEnum.TogglePlayGroupRandom, new TogglePlayGroupRandomOption()),
            Entry(MenuBarItemsEnum.Search, new SearchOption()),
            Entry(MenuBarItemsEnum.CurrentTasks, new CurrentTasksOption()),
            Entry(MenuBarItemsEnum.ScrapErrors, new ScrapErrorsOption()),
            Entry(MenuBarItemsEnum.Identify, new IdentifyOption()),
            Entry(MenuBarItemsEnum.FoldersManager, new FoldersManagerOption()),
            Entry(MenuBarItemsEnum.EnableChildMode, new EnableChildModeOption()),
            Entry(MenuBarItemsEnum.DisableChildMode, new DisableChildModeOption()),
            Entry(MenuBarItemsEnum.RestrictMode, new RestrictModeOption()),
            Entry(MenuBarItemsEnum.Settings, new SettingsOption()),
            Entry(MenuBarItemsEnum.ButtonAppearanceManager, new ButtonAppearanceManagerOption()),
            Entry(MenuBarItemsEnum.CacheManager, new CacheManagerOption()),
            Entry(MenuBarItemsEnum.CollectionStat, new CollectionStatOption()),
            Entry(MenuBarItemsEnum.ValvatroNasStats, new ValvatroNasStatsOption()),
            Entry(MenuBarItemsEnum.NotificationsCenter, new NotificationsCenterOption()),
            Entry(MenuBarItemsEnum.RemoteHelper, new RemoteHelperOption()),
            Entry(MenuBarItemsEnum.OfflineBackup, new OfflineBackupOption()),
            Entry(MenuBarItemsEnum.ChooseUpdateSource, new ChooseUpdateSourceOption()),
            Entry(MenuBarItemsEnum.UpdateValvatro, new UpdateValvatroOption()),
            Entry(MenuBarItemsEnum.ShowSubscription, new ShowSubscriptionOption()),
            Entry(MenuBarItemsEnum.SwitchCollection, new SwitchCollectionOption()),
            Entry(MenuBarItemsEnum.ContactSupport, new ContactSupportOption()),
            Entry(MenuBarItemsEnum.About, new AboutOption()),
            Entry(MenuBarItemsEnum.Disconnect, new DisconnectOption())
        };

        /// <summary>
        /// Builds one pair, so each line of the initializer above stays a short call instead of
        /// repeating the full generic type.
        /// </summary>
        private static KeyValuePair<MenuBarItemsEnum, IMenuBarOption> Entry(MenuBarItemsEnum type, IMenuBarOption option)
        {
            // Keeps the option it is given, so the registry holds exactly the instances created in
            // the initializer.
            return new KeyValuePair<MenuBarItemsEnum, IMenuBarOption>(type, option);
        }
    }
}
