// Stand-in for the media server: a small working replacement that answers each call from its stored collection.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Containers;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The media server's calls. Each one yields once, as a network call would, then runs on the
    /// collection kept by <see cref="ServerStore"/> and calls back with the result.
    /// </summary>
    public static class ValvatroClient
    {
        /// <summary>The collection the client connects with (the library sends it with each call); the calls act on its content.</summary>
        public static string Collection { get; set; }

        /// <summary>The settings object handed out by the last GetSettings; SaveSettings stores it.</summary>
        private static Settings _handedSettings;

        #region Account and collections

        /// <summary>The first sign-in names the account; later ones must use its e-mail.</summary>
        public static IEnumerator Auth(string email, string authKey, Action<AuthResult> onResult)
        {
            return Call(s =>
            {
                if (s.Account.Email == null)
                {
                    s.Account.Email = email;
                    s.Account.Key = Guid.NewGuid();
                }
                if (!string.Equals(s.Account.Email, email, StringComparison.OrdinalIgnoreCase))
                    return new AuthResult { ErrorCode = ErrorCode.LoginFailed };
                s.Settings.Email = s.Account.Email;
                return new AuthResult
                {
                    Key = s.Account.Key,
                    Products = s.Account.Products,
                    RoleNames = s.Account.RoleNames,
                    CollectionInfos = s.Collections.ToArray()
                };
            }, onResult);
        }

        public static IEnumerator InitDatabase(string alias, Action<InitDatabaseResult> onResult)
        {
            return Call(s =>
            {
                if (!s.Collections.Any(c => c.Collection == Collection))
                    s.Collections.Add(new CollectionInfo { Collection = Collection, Alias = alias });
                return new InitDatabaseResult();
            }, onResult);
        }

        /// <summary>The version this server runs and the client version it needs.</summary>
        public static IEnumerator IsAlive(Action<IsAliveResult> onResult)
        {
            return Call(s => new IsAliveResult { ServerVersion = s.ServerVersion, UnityVersionRequired = s.UnityVersionRequired }, onResult);
        }

        /// <summary>Of the client's personal soundtrack files, those that no stored media uses any more.</summary>
        public static IEnumerator CheckDatabase(string[] soundtracks, Action<CheckDatabaseResult> onResult)
        {
            return Call(s => new CheckDatabaseResult
            {
                ListSoundtrackToDelete = soundtracks.Where(t => !s.Medias.Any(m => m.PersonalSoundtrackId == t)).ToArray()
            }, onResult);
        }

        public static IEnumerator RenameCollection(string collection, string alias, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                var info = s.Collections.FirstOrDefault(c => c.Collection == collection);
                if (info == null) return Failed<ErrorCodeResult>();
                info.Alias = alias;
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator RemoveCollection(string collection, Action<ErrorCodeResult> onResult)
        {
            return Call(s => s.Collections.RemoveAll(c => c.Collection == collection) > 0 ? new ErrorCodeResult() : Failed<ErrorCodeResult>(), onResult);
        }

        public static IEnumerator StartCollectionRequest(CollectionInfo collectionInfo, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                if (s.Collections.Any(c => c.Collection == collectionInfo.Collection))
                    return new ErrorCodeResult { ErrorCode = ErrorCode.Exist };
                s.Collections.Add(new CollectionInfo { Collection = collectionInfo.Collection, Alias = collectionInfo.Alias });
                return new ErrorCodeResult();
            }, onResult);
        }

        /// <summary>Writes the collection as collection.csv in the server's data folder.</summary>
        public static IEnumerator SendCollectionCsv(Action<SendCsvCollectionResult> onResult)
        {
            return Call(s =>
            {
                Directory.CreateDirectory(ServerStore.DataFolder);
                File.WriteAllLines(Path.Combine(ServerStore.DataFolder, "collection.csv"),
                    new[] { "Id;Type;Title;Path;SeenState" }.Concat(s.Medias.Select(m => string.Join(";", m.Id, m.Type, m.Title, m.Path, m.SeenState))));
                return new SendCsvCollectionResult();
            }, onResult);
        }

        #endregion

        #region Settings, state, versions, tasks

        public static IEnumerator GetSettings(Action<SettingsResult> onResult)
        {
            return Call(s =>
            {
                _handedSettings = s.Settings;
                return new SettingsResult { Settings = s.Settings };
            }, onResult);
        }

        public static IEnumerator SaveSettings(Action<SettingsResult> onResult)
        {
            return Call(s =>
            {
                if (_handedSettings != null) s.Settings = _handedSettings;
                return new SettingsResult { Settings = s.Settings };
            }, onResult);
        }

        /// <summary>
        /// Counts and notifications of the collection. Notifications are delivered once; the
        /// replacement's tasks have no work to do (no identification), so they end with this poll.
        /// </summary>
        public static IEnumerator GetState(Action<StateResult> onResult)
        {
            return Call(s =>
            {
                var episodes = s.Medias.Where(m => m.Type == MediaType.Series).ToList();
                var result = new StateResult
                {
                    Movie = s.Medias.Count(m => m.Type == MediaType.Movie),
                    TvShow = episodes.Select(Show).Distinct().Count(),
                    TvShowEpisode = episodes.Count,
                    TaskCount = s.Tasks.Count,
                    Notifications = s.Notifications.ToArray(),
                    LastUserLicenceCheckUTC = s.LastUserLicenceCheckUTC,
                    IsCurrentUserInTrialMode = s.IsCurrentUserInTrialMode,
                    LastMediasScasErrorUpdate = s.LastMediasScasErrorUpdate
                };
                s.DeliveredNotifications.AddRange(s.Notifications);
                s.Notifications.Clear();
                s.Tasks.Clear();
                return result;
            }, onResult);
        }

        /// <summary>Every notification delivered with a state so far, oldest first.</summary>
        public static IEnumerator GetNotifications(Action<NotificationsResult> onResult)
        {
            return Call(s => new NotificationsResult { Notifications = s.DeliveredNotifications.ToArray() }, onResult);
        }

        public static IEnumerator SetTrialMode(bool isInTrialMode, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.IsCurrentUserInTrialMode = isInTrialMode;
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator GetMenusSortAndFilters(Action<MenusSortAndFiltersResult> onResult)
        {
            return Call(s => new MenusSortAndFiltersResult { Result = s.MenusSortAndFilters }, onResult);
        }

        public static IEnumerator CheckVersion(Action<CheckVersionResult> onResult)
        {
            return Call(s => new CheckVersionResult { CanUpgrade = new Version(s.AvailableVersion) > new Version(s.ServerVersion) }, onResult);
        }

        public static IEnumerator DownloadVersion(Action<DownloadVersionResult> onResult)
        {
            return Call(s =>
            {
                s.ServerVersion = s.AvailableVersion;
                return new DownloadVersionResult();
            }, onResult);
        }

        public static IEnumerator GetTaskList(Action<TaskListResult> onResult)
        {
            return Call(s => new TaskListResult { TaskArrays = s.Tasks.ToArray() }, onResult);
        }

        public static IEnumerator StartTask(TaskType taskType, Action<StartTaskResult> onResult)
        {
            return Call(s => AddTask(s, taskType.ToString(), new StartTaskResult()), onResult);
        }

        public static IEnumerator ScanStreaming(Action<ErrorCodeResult> onResult)
        {
            return Call(s => AddTask(s, "ScanStreaming", new ErrorCodeResult()), onResult);
        }

        public static IEnumerator CancelScasTask(Action<ErrorCodeResult> onResult)
        {
            return Call(s => s.Tasks.RemoveAll(t => t.Id == TaskType.SCAS.ToString()) > 0 ? new ErrorCodeResult() : Failed<ErrorCodeResult>(), onResult);
        }

        #endregion

        #region Menus and media

        /// <summary>
        /// A menu by id: a module's collection (movies and custom videos, TV shows, groups, categories,
        /// next), a group, a category, a TV show (its seasons) or a season (its episodes). Media
        /// not allowed for children are left out while parental control is on.
        /// </summary>
        public static IEnumerator GetMenu(Guid id, MenuType menuType, bool isParentalControlActive, Action<MenuResult> onResult)
        {
            return Call(s => BuildMenu(s, id, isParentalControlActive) is Menu menu ? new MenuResult { Menu = menu } : Failed<MenuResult>(), onResult);
        }

        /// <summary>The home menu: one button per enabled module.</summary>
        public static IEnumerator GetModules(Action<MenuResult> onResult)
        {
            return Call(s => new MenuResult { Menu = BuildMenu(s, StoredModule.HomeMenuId, false) }, onResult);
        }

        /// <summary>The menu of the showcased module, or of the first enabled one.</summary>
        public static IEnumerator GetShowcase(bool isParentalControlActive, Action<MenuResult> onResult)
        {
            return Call(s =>
            {
                var module = s.Modules.FirstOrDefault(m => m.IsEnabled && m.Id == s.ShowcasedModuleId) ?? s.Modules.FirstOrDefault(m => m.IsEnabled);
                return module == null ? Failed<MenuResult>() : new MenuResult { Menu = BuildMenu(s, module.Id, isParentalControlActive) };
            }, onResult);
        }

        /// <summary>The media whose title contains the text (case ignored), by title.</summary>
        public static IEnumerator Search(string text, bool isParentalControlActive, Action<MenuResult> onResult)
        {
            return Call(s => new MenuResult
            {
                Menu = new Menu
                {
                    Id = Guid.Empty,
                    Code = MenuCode.Synopsis,
                    Name = MenuName.SearchMenu,
                    Buttons = Allowed(s.Medias, isParentalControlActive)
                        .Where(m => !string.IsNullOrEmpty(text) && m.Title != null && m.Title.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                        .OrderBy(m => m.Title).Select(ToButton).ToArray()
                }
            }, onResult);
        }

        /// <summary>Stores the sorts and disabled filters by menu name; menus are built with them.</summary>
        public static IEnumerator SaveMenusSortAndFilters(System.Collections.Generic.Dictionary<string, MenuSortAndFilters> menusSortAndFilters, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.MenusSortAndFilters = menusSortAndFilters ?? new System.Collections.Generic.Dictionary<string, MenuSortAndFilters>();
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator GetMedia(Guid id, Action<MediaResult> onResult)
        {
            return Call(s => Find(s, id) is StoredMedia m ? new MediaResult { MediaInfo = m } : Failed<MediaResult>(), onResult);
        }

        public static IEnumerator SaveEditMedia(Media media)
        {
            return Call(s =>
            {
                var m = Find(s, media.Id);
                if (m == null) return false;
                m.Title = media.Title;
                m.ReleaseDate = media.ReleaseDate;
                m.Path = media.Path;
                m.Type = media.Type;
                m.Poster = media.Poster;
                m.TechnicalInfo = media.TechnicalInfo;
                m.SeenState = media.SeenState;
                m.AllowedForChildren = media.AllowedForChildren;
                return true;
            }, null);
        }

        public static IEnumerator GetPathMedia(Guid id, ButtonType buttonType, Action<PathHashMediaResult> onResult)
        {
            return Call(s => Find(s, id) is StoredMedia m ? new PathHashMediaResult { MediaPathHash = PathHash(m) }
                : MediasOf(s, id).FirstOrDefault() is StoredMedia episode ? new PathHashMediaResult { MediaPathHash = new MediaPathHash { Path = Show(episode), mediaType = MediaType.Series } }
                : buttonType == ButtonType.MediaScas && s.ScasErrors.FirstOrDefault(e => e.Id == id) is MediaScas e ? new PathHashMediaResult { MediaPathHash = new MediaPathHash { Path = e.Path, Hash = e.Hash } }
                : Failed<PathHashMediaResult>(), onResult);
        }

        /// <summary>Path and hash of every movie and custom video.</summary>
        public static IEnumerator GetAllMoviesHashPath(Action<GetAllPathHashMoviesResult> onResult)
        {
            return Call(s => new GetAllPathHashMoviesResult { MoviesPathHash = s.Medias.Where(m => m.Type != MediaType.Series).Select(PathHash).ToArray() }, onResult);
        }

        public static IEnumerator GetAllTvShowsHashPath(Action<GetAllPathHashTvShowsEpisodeResult> onResult)
        {
            return Call(s => new GetAllPathHashTvShowsEpisodeResult { TvShowsPathHash = s.Medias.Where(m => m.Type == MediaType.Series).Select(PathHash).ToArray() }, onResult);
        }

        /// <summary>
        /// Stores the files the client's scan found. A new file's title is its file name and its
        /// kind is that of the library folder holding it.
        /// </summary>
        public static IEnumerator ScanMedias(NewMedia[] medias, int totalCount, Action<ScanMediasResult> onResult)
        {
            return Call(s =>
            {
                foreach (var newMedia in medias)
                {
                    var m = s.Medias.FirstOrDefault(x => x.Path == newMedia.Path);
                    if (m == null)
                    {
                        m = new StoredMedia { Id = Guid.NewGuid(), Path = newMedia.Path, Type = TypeOfPath(s, newMedia.Path), Title = FileTitle(newMedia.Path) };
                        var episode = Regex.Match(m.Title, @"S(\d+)E(\d+)", RegexOptions.IgnoreCase);
                        if (episode.Success) m.Episode = int.Parse(episode.Groups[1].Value) + "x" + int.Parse(episode.Groups[2].Value);
                        s.Medias.Add(m);
                    }
                    m.Hash = newMedia.Hash;
                    if (newMedia.TechnicalInfo != null) m.TechnicalInfo = newMedia.TechnicalInfo;
                }
                return new ScanMediasResult();
            }, onResult);
        }

        public static IEnumerator RemoveMedias(string[] paths, Action<RemoveMediasResult> onResult)
        {
            return Call(s =>
            {
                var removed = s.Medias.Where(m => paths.Contains(m.Path)).ToList();
                var refresh = removed.Select(m => Refresh(s, m, false)).ToArray();
                removed.ForEach(m => Remove(s, m));
                return new RemoveMediasResult { ButtonsToRefresh = refresh };
            }, onResult);
        }

        /// <summary>Deletes a group, or a media (every type but AsPlaylist).</summary>
        public static IEnumerator Delete(Guid id, DeleteType deleteType, Action<DeleteItemResult> onResult)
        {
            return Call(s =>
            {
                if (deleteType != DeleteType.Database && s.Groups.RemoveAll(g => g.Id == id) > 0) return new DeleteItemResult();
                var medias = MediasOf(s, id);
                if (medias.Count == 0 || deleteType == DeleteType.AsPlaylist) return Failed<DeleteItemResult>();
                medias.ForEach(m => Remove(s, m));
                return new DeleteItemResult();
            }, onResult);
        }

        public static IEnumerator DeleteItemFromNextModule(Guid id, Action<DeleteItemFromNextModuleResult> onResult)
        {
            return Call(s => s.NextModule.Remove(id) ? new DeleteItemFromNextModuleResult() : Failed<DeleteItemFromNextModuleResult>(), onResult);
        }

        /// <summary>Sets the seen state; with updatePreviousEpisodes, also on the show's earlier episodes.</summary>
        public static IEnumerator ChangeState(Guid id, SeenState seenState, bool updatePreviousEpisodes, Action<SetSeenStateResult> onResult)
        {
            return Call(s =>
            {
                var medias = MediasOf(s, id);
                if (medias.Count == 0) return Failed<SetSeenStateResult>();
                var m = medias[0];
                var changed = s.Medias.Where(x => medias.Contains(x) || updatePreviousEpisodes && m.Type == MediaType.Series && x.Type == MediaType.Series
                    && Show(x) == Show(m) && EpisodeNumber(x) < EpisodeNumber(m)).ToList();
                changed.ForEach(x => x.SeenState = seenState);
                return new SetSeenStateResult { ButtonsToRefresh = Refreshes(s, changed) };
            }, onResult);
        }

        public static IEnumerator UpdateBookmarkPosition(int bookmarkInSeconds, Guid mediaId, Action<UpdateBookmarkPositionResult> onResult)
        {
            return Call(s => Change(s, mediaId, m => m.Bookmark = bookmarkInSeconds).Length == 0 ? Failed<UpdateBookmarkPositionResult>() : new UpdateBookmarkPositionResult(), onResult);
        }

        public static IEnumerator UpdateAllowForChildrenValue(Guid id, bool isAllowed, Action<SetAllowedForChildrenResult> onResult)
        {
            return Call(s => Change(s, id, m => m.AllowedForChildren = isAllowed) is { Length: > 0 } refresh
                ? new SetAllowedForChildrenResult { ButtonsToRefresh = refresh } : Failed<SetAllowedForChildrenResult>(), onResult);
        }

        public static IEnumerator UpdateIsAnimatedBackgroundEnabledValue(Guid id, bool isEnabled, Action<SetIsAnimatedBackgroundEnabledResult> onResult)
        {
            return Call(s => Change(s, id, m => m.IsAnimatedBackgroundEnabled = isEnabled).Length == 0 ? Failed<SetIsAnimatedBackgroundEnabledResult>() : new SetIsAnimatedBackgroundEnabledResult(), onResult);
        }

        public static IEnumerator OverrideTechnicalInformationWithMediaInfo(Guid id, TechnicalInfo technicalInfo, Action<OverrideTechnicalInformationResult> onResult)
        {
            return Call(s => Change(s, id, m => m.TechnicalInfo = technicalInfo).Length == 0 ? Failed<OverrideTechnicalInformationResult>() : new OverrideTechnicalInformationResult(), onResult);
        }

        public static IEnumerator DeletePersonalSoundtrack(Guid id, string personalSoundtrackId, Action<DeletePersonalSoundtrackResult> onResult)
        {
            return Call(s =>
            {
                var m = Find(s, id);
                if (m == null || m.PersonalSoundtrackId != personalSoundtrackId) return Failed<DeletePersonalSoundtrackResult>();
                m.PersonalSoundtrackId = null;
                return new DeletePersonalSoundtrackResult { ButtonsToRefresh = new[] { Refresh(s, m, true) } };
            }, onResult);
        }

        /// <summary>Takes the media back to an unidentified entry: its file name as title, no poster.</summary>
        public static IEnumerator RescrapToEmptyItem(string path, string hash, ItemType itemType, int position, Action<RescrapToEmptyResult> onResult)
        {
            return Call(s =>
            {
                var m = s.Medias.FirstOrDefault(x => x.Path == path || hash != null && x.Hash == hash);
                if (m == null) return Failed<RescrapToEmptyResult>();
                m.Title = FileTitle(m.Path);
                m.Poster = null;
                if (itemType == ItemType.Movie) m.Type = MediaType.Movie;
                if (itemType == ItemType.TvShow || itemType == ItemType.Series) m.Type = MediaType.Series;
                return new RescrapToEmptyResult { ButtonToRefresh = new[] { Refresh(s, m, true) } };
            }, onResult);
        }

        /// <summary>
        /// Stores the media under the title and type the user gave (a file of the identification
        /// errors becomes a media) and takes it off the errors. The episodes of a TV show's folder
        /// take the title followed by their episode.
        /// </summary>
        public static IEnumerator RescrapItem(string path, string hash, ItemType itemType, string title, Action<RescrapResult> onResult)
        {
            return Call(s =>
            {
                var episodes = s.Medias.Where(x => x.Type == MediaType.Series && Show(x) == path).ToList();
                if (episodes.Count > 0 && !string.IsNullOrWhiteSpace(title))
                {
                    episodes.ForEach(x => x.Title = title.Trim() + " " + x.Episode);
                    return new RescrapResult { ButtonToRefresh = Refreshes(s, episodes) };
                }
                var m = s.Medias.FirstOrDefault(x => x.Path == path || hash != null && x.Hash == hash);
                if (m == null && s.ScasErrors.Any(e => e.Path == path))
                {
                    m = new StoredMedia { Id = Guid.NewGuid(), Path = path, Hash = hash, Type = TypeOfPath(s, path) };
                    s.Medias.Add(m);
                }
                if (m == null || string.IsNullOrWhiteSpace(title)) return Failed<RescrapResult>();
                m.Title = title.Trim();
                if (itemType == ItemType.Movie) m.Type = MediaType.Movie;
                if (itemType == ItemType.TvShow || itemType == ItemType.Series) m.Type = MediaType.Series;
                if (s.ScasErrors.RemoveAll(e => e.Path == path) > 0) s.LastMediasScasErrorUpdate = DateTime.UtcNow;
                return new RescrapResult { ButtonToRefresh = new[] { Refresh(s, m, true) } };
            }, onResult);
        }

        /// <summary>The pictures of a media, or of a group's saga media.</summary>
        public static IEnumerator GetPictures(Guid id, ButtonType buttonType, Action<PicturesResult> onResult)
        {
            return Call(s =>
            {
                var medias = buttonType == ButtonType.Group ? s.Groups.Where(g => g.Id == id).Select(g => Find(s, g.SagaMediaId)).Where(m => m != null).ToList() : MediasOf(s, id);
                return medias.Count == 0 ? Failed<PicturesResult>() : new PicturesResult { Pictures = medias.SelectMany(m => m.Pictures).GroupBy(p => p.Hash).Select(p => p.First()).ToArray() };
            }, onResult);
        }

        /// <summary>Makes one of the item's pictures its poster or background (a group's poster).</summary>
        public static IEnumerator SetPicture(Guid id, ButtonType buttonType, PictureResult picture, Action<SetPictureResult> onResult)
        {
            return Call(s =>
            {
                var group = buttonType == ButtonType.Group ? s.Groups.FirstOrDefault(g => g.Id == id) : null;
                if (!MediasOf(s, group != null ? group.SagaMediaId : id).SelectMany(m => m.Pictures).Any(p => p.Hash == picture.Hash)) return Failed<SetPictureResult>();
                if (group != null)
                {
                    group.Poster = picture.Hash;
                    return new SetPictureResult { ButtonsToRefresh = new ButtonRefresh[0] };
                }
                return new SetPictureResult { ButtonsToRefresh = Change(s, id, m =>
                {
                    if (picture.IsBackground) m.Background = picture.Hash;
                    else m.Poster = picture.Hash;
                }) };
            }, onResult);
        }

        /// <summary>Gives the media the personal soundtrack the client copied under this id.</summary>
        public static IEnumerator AddPersonalSoundtrack(Guid id, string personalSoundtrackId, Action<AddPersonalSoundtrackResult> onResult)
        {
            return Call(s => Change(s, id, m => m.PersonalSoundtrackId = personalSoundtrackId) is { Length: > 0 } refresh
                ? new AddPersonalSoundtrackResult { ButtonsToRefresh = refresh } : Failed<AddPersonalSoundtrackResult>(), onResult);
        }

        #endregion

        #region Groups

        public static IEnumerator SetGroupSaga(Guid groupId, Guid buttonId, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                var group = GroupWith(s, groupId, buttonId);
                if (group == null) return Failed<ErrorCodeResult>();
                group.SagaMediaId = buttonId;
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator SetGroupPicture(Guid groupId, Guid buttonId, Action<SetGroupPictureResult> onResult)
        {
            return Call(s =>
            {
                var group = GroupWith(s, groupId, buttonId);
                if (group == null) return Failed<SetGroupPictureResult>();
                group.PictureMediaId = buttonId;
                return new SetGroupPictureResult { ButtonsToRefresh = new ButtonRefresh[0] };
            }, onResult);
        }

        #endregion

        #region Identification errors, demo trailers, folders

        public static IEnumerator CountScasMediaError(Action<CountMediaScasErrorResult> onResult)
        {
            return Call(s => new CountMediaScasErrorResult { CountMedias = s.ScasErrors.Count }, onResult);
        }

        public static IEnumerator GetScasMediaErrorList(int skip, int take, Action<ScasMediaErrorListResult> onResult)
        {
            return Call(s => new ScasMediaErrorListResult { MediaScasErrors = s.ScasErrors.Skip(skip).Take(take).ToList() }, onResult);
        }

        public static IEnumerator ClearMediaScasError(Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.ScasErrors.Clear();
                s.LastMediasScasErrorUpdate = DateTime.UtcNow;
                return new ErrorCodeResult();
            }, onResult);
        }

        /// <summary>Takes the identification errors off the list (the client's scan found them resolved).</summary>
        public static IEnumerator RemoveMediaScasErrors(Guid[] ids, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                if (s.ScasErrors.RemoveAll(e => ids.Contains(e.Id)) == 0) return Failed<ErrorCodeResult>();
                s.LastMediasScasErrorUpdate = DateTime.UtcNow;
                return new ErrorCodeResult();
            }, onResult);
        }

        /// <summary>Adds the demo trailers whose path the server does not know yet.</summary>
        public static IEnumerator AddDemoTrailers(DemoTrailer[] demoTrailers, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.DemoTrailers.AddRange(demoTrailers.Where(d => !s.DemoTrailers.Any(k => k.Path == d.Path)));
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator GetAllDemoTrailers(Action<GetAllDemoTrailersResult> onResult)
        {
            return Call(s => new GetAllDemoTrailersResult { DemoTrailers = s.DemoTrailers.ToArray() }, onResult);
        }

        /// <summary>Replaces the demo trailers played before the media.</summary>
        public static IEnumerator SaveDemoTrailersAssociatedToMedia(Guid mediaId, Guid[] demoTrailerIds, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                if (Find(s, mediaId) == null) return Failed<ErrorCodeResult>();
                s.DemoTrailerAssociations.RemoveAll(a => a.MediaId == mediaId);
                s.DemoTrailerAssociations.AddRange(demoTrailerIds.Select(d => new DemoTrailerAssociation { DemoTrailerId = d, MediaId = mediaId }));
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator GetDemoTrailersAssociatedToMedia(Guid mediaId, Action<DemoTrailerAssociationsResult> onResult)
        {
            return Call(s => new DemoTrailerAssociationsResult { DemoTrailerAssociations = s.DemoTrailerAssociations.Where(a => a.MediaId == mediaId).ToArray() }, onResult);
        }

        /// <summary>The sub-folders of a folder the server can reach.</summary>
        public static IEnumerator GetFolderRequest(string path, string user, string name, string workgroup, string cryptedPassword, Action<FoldersResult> onResult)
        {
            return Call(s => Directory.Exists(path)
                ? new FoldersResult { Folders = Directory.GetDirectories(path).OrderBy(d => d).Select(d => FolderInfo.Create(Path.GetFileName(d), d, FolderInfoType.Folder)).ToArray() }
                : Failed<FoldersResult>(), onResult);
        }

        #endregion

        #region Pictures

        /// <summary>The picture of the hash: Pictures/&lt;hash&gt;.jpg in the server's data folder (the size is not applied); null when there is none.</summary>
        public static IEnumerator GetPicture(string hash, int width, int height, Action<byte[]> onResult)
        {
            return Call(s =>
            {
                string path = Path.Combine(ServerStore.DataFolder, "Pictures", hash + ".jpg");
                return File.Exists(path) ? File.ReadAllBytes(path) : null;
            }, onResult);
        }

        #endregion

        #region Favourite scenes

        /// <summary>The favourite scenes menu of a media: one button per scene, by start time; a scene not yet named has an empty text.</summary>
        public static IEnumerator GetFavouriteScenes(Guid mediaId, Action<MenuResult> onResult)
        {
            return Call(s => Find(s, mediaId) == null ? Failed<MenuResult>() : new MenuResult
            {
                Menu = new Menu
                {
                    Id = mediaId,
                    Code = MenuCode.FavouriteScenesMenu,
                    Buttons = s.FavouriteScenes.Where(f => f.MediaId == mediaId).OrderBy(f => f.StartTimer)
                        .Select(f => (Button)new FavouriteSceneButton { Id = f.Id, Type = ButtonType.VideoFromFavouriteScene, Text = f.Name ?? string.Empty }).ToArray()
                }
            }, onResult);
        }

        /// <summary>The time range of a scene, or null when there is no such scene.</summary>
        public static IEnumerator GetFavouriteScene(Guid sceneId, Action<FavouriteSceneContainer> onResult)
        {
            return Call(s => s.FavouriteScenes.FirstOrDefault(f => f.Id == sceneId) is StoredFavouriteScene f
                ? new FavouriteSceneContainer { StartTimer = f.StartTimer, EndTimer = f.EndTimer, DurationInSeconds = f.EndTimer - f.StartTimer, MovieDuration = f.MovieDuration }
                : null, onResult);
        }

        /// <summary>Stores a recorded scene of a media, not yet named.</summary>
        public static IEnumerator CreateFavouriteScene(Guid mediaId, FavouriteSceneContainer scene, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                if (Find(s, mediaId) == null) return Failed<ErrorCodeResult>();
                s.FavouriteScenes.Add(new StoredFavouriteScene { Id = Guid.NewGuid(), MediaId = mediaId, Name = string.Empty, StartTimer = scene.StartTimer, EndTimer = scene.EndTimer, MovieDuration = scene.MovieDuration });
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator RenameFavouriteScene(Guid sceneId, string name, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                var scene = s.FavouriteScenes.FirstOrDefault(f => f.Id == sceneId);
                if (scene == null) return Failed<ErrorCodeResult>();
                scene.Name = name;
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator DeleteFavouriteScene(Guid sceneId, Action<ErrorCodeResult> onResult)
        {
            return Call(s => s.FavouriteScenes.RemoveAll(f => f.Id == sceneId) > 0 ? new ErrorCodeResult() : Failed<ErrorCodeResult>(), onResult);
        }

        #endregion

        #region Categories, groups, modules, multi-selection

        /// <summary>Every category, in position order; with a media id, only those holding that media.</summary>
        public static IEnumerator GetCategories(Guid? mediaId, Action<MenuResult> onResult)
        {
            return Call(s => new MenuResult { Menu = NewMenu(StoredModule.CategoriesMenuId, MenuCode.Categories, MenuName.TagsAddedByUser,
                s.Categories.Where(c => mediaId == null || MediasOf(s, mediaId.Value).Any(m => c.MediaIds.Contains(m.Id))).Select(CategoryButton)) }, onResult);
        }

        public static IEnumerator CreateCategory(string name, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.Categories.Add(new StoredCategory { Id = Guid.NewGuid(), Name = name });
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator RenameCategory(Guid id, string name, Action<ErrorCodeResult> onResult)
        {
            return Call(s => ChangeCategory(s, id, c => c.Name = name), onResult);
        }

        /// <summary>A category used as a video type becomes a category again, and the reverse.</summary>
        public static IEnumerator SwitchCategoryVideoType(Guid id, Action<ErrorCodeResult> onResult)
        {
            return Call(s => ChangeCategory(s, id, c => c.IsVideoType = !c.IsVideoType), onResult);
        }

        /// <summary>Deletes the category and the home module showing it.</summary>
        public static IEnumerator DeleteCategory(Guid id, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.Modules.RemoveAll(m => m.Id == id);
                return s.Categories.RemoveAll(c => c.Id == id) > 0 ? new ErrorCodeResult() : Failed<ErrorCodeResult>();
            }, onResult);
        }

        public static IEnumerator MoveCategory(Guid id, int position, Action<ErrorCodeResult> onResult)
        {
            return Call(s => MoveTo(s.Categories, s.Categories.FirstOrDefault(c => c.Id == id), position), onResult);
        }

        /// <summary>The default categories: none of the user's.</summary>
        public static IEnumerator ResetCategories(Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.Modules.RemoveAll(m => s.Categories.Any(c => c.Id == m.Id));
                s.Categories.Clear();
                return new ErrorCodeResult();
            }, onResult);
        }

        /// <summary>The media belongs to these categories and to no other one.</summary>
        public static IEnumerator SetMediaCategories(Guid mediaId, Guid[] categoryIds, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                var ids = MediasOf(s, mediaId).Select(m => m.Id).ToList();
                if (ids.Count == 0) return Failed<ErrorCodeResult>();
                foreach (var category in s.Categories)
                {
                    category.MediaIds.RemoveAll(ids.Contains);
                    if (categoryIds.Contains(category.Id)) category.MediaIds.AddRange(ids);
                }
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator AddToCategory(Guid categoryId, Guid[] mediaIds, Action<ErrorCodeResult> onResult)
        {
            return Call(s => ChangeCategory(s, categoryId, c => c.MediaIds.AddRange(mediaIds.Where(m => Find(s, m) != null && !c.MediaIds.Contains(m)))), onResult);
        }

        public static IEnumerator RemoveFromCategory(Guid categoryId, Guid[] mediaIds, Action<ErrorCodeResult> onResult)
        {
            return Call(s => ChangeCategory(s, categoryId, c => c.MediaIds.RemoveAll(mediaIds.Contains)), onResult);
        }

        /// <summary>Every media of the collection, by title.</summary>
        public static IEnumerator GetAllMedias(bool isParentalControlActive, Action<MenuResult> onResult)
        {
            return Call(s => new MenuResult { Menu = NewMenu(Guid.Empty, MenuCode.Synopsis, MenuName.SearchMenu,
                Allowed(s.Medias, isParentalControlActive).OrderBy(m => m.Title).Select(ToButton)) }, onResult);
        }

        public static IEnumerator GetGroups(Action<MenuResult> onResult)
        {
            return Call(s => new MenuResult { Menu = BuildMenu(s, StoredModule.GroupsMenuId, false) }, onResult);
        }

        /// <summary>A new group holding these media.</summary>
        public static IEnumerator CreateGroup(string name, Guid[] mediaIds, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.Groups.Add(new StoredGroup { Id = Guid.NewGuid(), Name = name, MediaIds = mediaIds.Where(m => Find(s, m) != null).ToList() });
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator RenameGroup(Guid id, string name, Action<ErrorCodeResult> onResult)
        {
            return Call(s => ChangeGroup(s, id, g => g.Name = name), onResult);
        }

        public static IEnumerator AddToGroup(Guid groupId, Guid[] mediaIds, Action<ErrorCodeResult> onResult)
        {
            return Call(s => ChangeGroup(s, groupId, g => g.MediaIds.AddRange(mediaIds.Where(m => Find(s, m) != null && !g.MediaIds.Contains(m)))), onResult);
        }

        public static IEnumerator RemoveFromGroup(Guid groupId, Guid[] mediaIds, Action<ErrorCodeResult> onResult)
        {
            return Call(s => ChangeGroup(s, groupId, g => g.MediaIds.RemoveAll(mediaIds.Contains)), onResult);
        }

        /// <summary>What can be added to the home: the disabled modules, then the groups and categories not yet there.</summary>
        public static IEnumerator GetAvailableModules(Action<MenuResult> onResult)
        {
            return Call(s => new MenuResult { Menu = NewMenu(StoredModule.HomeMenuId, MenuCode.Home, MenuName.HomeMenu,
                s.Modules.Where(m => !m.IsEnabled).Select(m => GroupButton(m.Id, m.Name))
                    .Concat(s.Groups.Where(g => s.Modules.All(m => m.Id != g.Id)).Select(g => GroupButton(g.Id, g.Name, ButtonType.Playlist)))
                    .Concat(s.Categories.Where(c => s.Modules.All(m => m.Id != c.Id)).Select(c => GroupButton(c.Id, c.Name, ButtonType.Playlist)))) }, onResult);
        }

        /// <summary>Enables a disabled module, or adds a group's or category's module at the end.</summary>
        public static IEnumerator AddModule(Guid id, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                var module = s.Modules.FirstOrDefault(m => m.Id == id);
                if (module != null)
                {
                    module.IsEnabled = true;
                    return new ErrorCodeResult();
                }
                string name = s.Groups.Where(g => g.Id == id).Select(g => g.Name).Concat(s.Categories.Where(c => c.Id == id).Select(c => c.Name)).FirstOrDefault();
                if (name == null) return Failed<ErrorCodeResult>();
                s.Modules.Add(new StoredModule { Id = id, Name = name });
                return new ErrorCodeResult();
            }, onResult);
        }

        /// <summary>Takes a module off the home (a built-in one stays, disabled).</summary>
        public static IEnumerator DisableModule(Guid id, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                var module = s.Modules.FirstOrDefault(m => m.Id == id);
                if (module == null) return Failed<ErrorCodeResult>();
                if (module.IsLegacy) module.IsEnabled = false;
                else s.Modules.Remove(module);
                return new ErrorCodeResult();
            }, onResult);
        }

        /// <summary>Puts the module at this position among the enabled modules.</summary>
        public static IEnumerator MoveModule(Guid id, int position, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                var enabled = s.Modules.Where(m => m.IsEnabled).ToList();
                var result = MoveTo(enabled, enabled.FirstOrDefault(m => m.Id == id), position);
                s.Modules = enabled.Concat(s.Modules.Where(m => !m.IsEnabled)).ToList();
                return result;
            }, onResult);
        }

        public static IEnumerator ResetModules(Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                s.Modules = StoredModule.Defaults();
                s.ShowcasedModuleId = Guid.Empty;
                return new ErrorCodeResult();
            }, onResult);
        }

        public static IEnumerator SetShowcasedModule(Guid id, Action<ErrorCodeResult> onResult)
        {
            return Call(s =>
            {
                if (!s.Modules.Any(m => m.IsEnabled && m.Id == id)) return Failed<ErrorCodeResult>();
                s.ShowcasedModuleId = id;
                return new ErrorCodeResult();
            }, onResult);
        }

        /// <summary>One seen state for all these media.</summary>
        public static IEnumerator ChangeStates(Guid[] ids, SeenState seenState, Action<SetSeenStateResult> onResult)
        {
            return Call(s => new SetSeenStateResult { ButtonsToRefresh = ids.SelectMany(id => Change(s, id, m => m.SeenState = seenState)).ToArray() }, onResult);
        }

        /// <summary>One children flag for all these media.</summary>
        public static IEnumerator UpdateAllowForChildrenValues(Guid[] ids, bool isAllowed, Action<SetAllowedForChildrenResult> onResult)
        {
            return Call(s => new SetAllowedForChildrenResult { ButtonsToRefresh = ids.SelectMany(id => Change(s, id, m => m.AllowedForChildren = isAllowed)).ToArray() }, onResult);
        }

        private static Button CategoryButton(StoredCategory c)
        {
            var button = GroupButton(c.Id, c.Name);
            button.IsVideoType = c.IsVideoType;
            return button;
        }

        private static ErrorCodeResult ChangeCategory(ServerStore s, Guid id, Action<StoredCategory> change)
        {
            var category = s.Categories.FirstOrDefault(c => c.Id == id);
            if (category == null) return Failed<ErrorCodeResult>();
            change(category);
            return new ErrorCodeResult();
        }

        private static ErrorCodeResult ChangeGroup(ServerStore s, Guid id, Action<StoredGroup> change)
        {
            var group = s.Groups.FirstOrDefault(g => g.Id == id);
            if (group == null) return Failed<ErrorCodeResult>();
            change(group);
            return new ErrorCodeResult();
        }

        private static ErrorCodeResult MoveTo<T>(System.Collections.Generic.List<T> items, T item, int position) where T : class
        {
            if (item == null || position < 0 || position >= items.Count) return Failed<ErrorCodeResult>();
            items.Remove(item);
            items.Insert(position, item);
            return new ErrorCodeResult();
        }

        #endregion

        #region Helpers

        private static IEnumerator Call<T>(Func<ServerStore, T> call, Action<T> onResult)
        {
            yield return null;
            T result = ServerStore.Run(call, Collection);
            if (onResult != null) onResult(result);
        }

        private static T Failed<T>() where T : ErrorCodeResult, new()
        {
            return new T { ErrorCode = ErrorCode.Failed };
        }

        private static T AddTask<T>(ServerStore s, string id, T result)
        {
            if (!s.Tasks.Any(t => t.Id == id)) s.Tasks.Add(new TaskInfo { Id = id });
            return result;
        }

        private static StoredMedia Find(ServerStore s, Guid id)
        {
            return s.Medias.FirstOrDefault(m => m.Id == id);
        }

        /// <summary>Changes the media of the id and gives the refreshes of their buttons, none when there is no such media.</summary>
        private static ButtonRefresh[] Change(ServerStore s, Guid id, Action<StoredMedia> change)
        {
            var medias = MediasOf(s, id);
            medias.ForEach(change);
            return Refreshes(s, medias);
        }

        /// <summary>The media with this id, or the episodes of the TV show or season with this id.</summary>
        private static System.Collections.Generic.List<StoredMedia> MediasOf(ServerStore s, Guid id)
        {
            return s.Medias.Where(m => m.Id == id || m.Type == MediaType.Series && (ShowId(Show(m)) == id || SeasonId(Show(m), SeasonNumber(m)) == id)).ToList();
        }

        /// <summary>The new buttons of these media, then of their TV shows and seasons, in the TV shows menu and in their show's menu.</summary>
        private static ButtonRefresh[] Refreshes(ServerStore s, System.Collections.Generic.List<StoredMedia> medias)
        {
            var shows = medias.Where(m => m.Type == MediaType.Series).Select(m => ShowId(Show(m))).Distinct().ToList();
            var ids = medias.Where(m => m.Type == MediaType.Series).Select(m => SeasonId(Show(m), SeasonNumber(m))).Concat(shows).ToList();
            return medias.Select(m => Refresh(s, m, true)).Concat(shows.Concat(shows.Take(1).Select(m => StoredModule.TvShowsMenuId)).SelectMany(menu => (BuildMenu(s, menu, false)?.Buttons ?? new Button[0])
                .Select((b, i) => new ButtonRefresh { Button = b, ActionsToPerform = new[] { new ActionToPerform { IsInThisMenu = true, TargetMenuId = menu, PositionInMenu = i } } }))
                .Where(r => ids.Contains(r.Button.Id))).ToArray();
        }

        private static StoredGroup GroupWith(ServerStore s, Guid groupId, Guid mediaId)
        {
            return s.Groups.FirstOrDefault(g => g.Id == groupId && g.MediaIds.Contains(mediaId));
        }

        private static void Remove(ServerStore s, StoredMedia m)
        {
            s.Medias.Remove(m);
            s.Groups.ForEach(g => g.MediaIds.Remove(m.Id));
            s.NextModule.Remove(m.Id);
        }

        private static System.Collections.Generic.IEnumerable<StoredMedia> Allowed(System.Collections.Generic.IEnumerable<StoredMedia> medias, bool isParentalControlActive)
        {
            return medias.Where(m => m != null && (!isParentalControlActive || m.AllowedForChildren));
        }

        private static Menu NewMenu(Guid id, MenuCode code, MenuName name, System.Collections.Generic.IEnumerable<Button> buttons)
        {
            return new Menu { Id = id, Code = code, Name = name, Buttons = buttons.ToArray() };
        }

        private static Button GroupButton(Guid id, string text, ButtonType type = ButtonType.Group)
        {
            return new Button { Id = id, Type = type, Text = text };
        }

        /// <summary>The menu with this id built from the collection, or null.</summary>
        private static Menu BuildMenu(ServerStore s, Guid id, bool parental)
        {
            var episodes = Allowed(s.Medias, parental).Where(m => m.Type == MediaType.Series).ToList();
            if (id == StoredModule.HomeMenuId)
                return NewMenu(id, MenuCode.Home, MenuName.HomeMenu, s.Modules.Where(m => m.IsEnabled)
                    .Select(m => GroupButton(m.Id, m.Name, m.IsLegacy ? ButtonType.Group : ButtonType.Playlist)));
            if (id == StoredModule.MoviesMenuId)
                return NewMenu(id, MenuCode.Synopsis, MenuName.MoviesCollectionMenu, Filtered(s, MenuName.MoviesCollectionMenu,
                    Allowed(s.Medias, parental).Where(m => m.Type != MediaType.Series)).Select(ToButton));
            if (id == StoredModule.NextMenuId)
                return NewMenu(id, MenuCode.Synopsis, MenuName.NextMenu, Allowed(s.NextModule.Select(n => Find(s, n)), parental).Select(ToButton));
            if (id == StoredModule.TvShowsMenuId)
                return NewMenu(id, MenuCode.TvShows, MenuName.TvShowsCollectionMenu, episodes.GroupBy(Show).OrderBy(g => g.Key)
                    .Select(g => new Button { Id = ShowId(g.Key), Type = ButtonType.Series, Text = FileTitle(g.Key), SeenState = SeenOf(g), IsAllowedForChildren = g.All(m => m.AllowedForChildren) }));
            if (id == StoredModule.GroupsMenuId)
                return NewMenu(id, MenuCode.Groups, MenuName.MoviesGroupsMenu, s.Groups.Select(g => GroupButton(g.Id, g.Name)));
            if (id == StoredModule.CategoriesMenuId)
                return NewMenu(id, MenuCode.Categories, MenuName.TagsAddedByUser, s.Categories.Select(CategoryButton));
            var group = s.Groups.FirstOrDefault(g => g.Id == id);
            if (group != null)
                return NewMenu(id, MenuCode.GroupMenu, MenuName.GroupMenu, Allowed(group.MediaIds.Select(m => Find(s, m)), parental).Select(ToButton));
            var category = s.Categories.FirstOrDefault(c => c.Id == id);
            if (category != null)
                return NewMenu(id, MenuCode.Synopsis, MenuName.CategoryMenu, Filtered(s, MenuName.CategoryMenu,
                    Allowed(category.MediaIds.Select(m => Find(s, m)), parental)).Select(ToButton));
            var show = episodes.GroupBy(Show).FirstOrDefault(g => ShowId(g.Key) == id);
            if (show != null)
                return NewMenu(id, MenuCode.Seasons, MenuName.TvShowMenu, show.GroupBy(SeasonNumber).OrderBy(g => g.Key)
                    .Select(g => new Button { Id = SeasonId(show.Key, g.Key), Type = ButtonType.Series, Text = "Season " + g.Key, SeenState = SeenOf(g), IsAllowedForChildren = g.All(m => m.AllowedForChildren) }));
            var season = episodes.GroupBy(m => SeasonId(Show(m), SeasonNumber(m))).FirstOrDefault(g => g.Key == id);
            if (season != null)
                return NewMenu(id, MenuCode.TvShowSeasonsMenu, MenuName.SeasonMenu, season.OrderBy(EpisodeNumber).Select(ToButton));
            return null;
        }

        /// <summary>Custom videos are left out when the menu's stored filters disable them.</summary>
        private static System.Collections.Generic.IEnumerable<StoredMedia> Filtered(ServerStore s, MenuName name, System.Collections.Generic.IEnumerable<StoredMedia> medias)
        {
            MenuSortAndFilters filters;
            bool noCustomVideo = s.MenusSortAndFilters != null && s.MenusSortAndFilters.TryGetValue(name.ToString(), out filters) && filters?.DisabledFilters != null && filters.DisabledFilters.Contains("CustomVideo");
            return medias.Where(m => !noCustomVideo || m.Type != MediaType.Other);
        }

        private static SeenState SeenOf(System.Collections.Generic.IEnumerable<StoredMedia> medias)
        {
            if (medias.All(m => m.SeenState == SeenState.Seen)) return SeenState.Seen;
            return medias.Any(m => m.SeenState != SeenState.Unseen) ? SeenState.Partial : SeenState.Unseen;
        }

        private static Guid ShowId(string show)
        {
            return NameId("show:" + show);
        }

        private static Guid SeasonId(string show, int season)
        {
            return NameId("season:" + show + ":" + season);
        }

        private static Guid NameId(string name)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(name)));
        }

        private static int SeasonNumber(StoredMedia m)
        {
            return EpisodeNumber(m) / 10000;
        }

        private static Button ToButton(StoredMedia m)
        {
            return new Button
            {
                Id = m.Id,
                Type = m.Type == MediaType.Series ? ButtonType.TvShowEpisode : ButtonType.Movie,
                Text = m.Title,
                Container = m.TechnicalInfo?.Container,
                Episode = m.Episode,
                PersonalSoundtrackId = m.PersonalSoundtrackId,
                SeenState = m.SeenState,
                IsAnimatedBackgroundEnabled = m.IsAnimatedBackgroundEnabled,
                IsAllowedForChildren = m.AllowedForChildren,
                IsVideoType = true,
                IsCustomVideo = m.Type == MediaType.Other
            };
        }

        /// <summary>The media's new button for every menu holding it: its collection, season, groups, categories, the next module and its synopsis (isInMenu false: to be removed).</summary>
        private static ButtonRefresh Refresh(ServerStore s, StoredMedia m, bool isInMenu)
        {
            var targets = s.Groups.Where(g => g.MediaIds.Contains(m.Id)).Select(g => Tuple.Create(g.Id, g.MediaIds.IndexOf(m.Id)))
                .Concat(s.Categories.Where(c => c.MediaIds.Contains(m.Id)).Select(c => Tuple.Create(c.Id, c.MediaIds.IndexOf(m.Id))))
                .Concat(s.NextModule.Contains(m.Id) ? new[] { Tuple.Create(StoredModule.NextMenuId, s.NextModule.IndexOf(m.Id)) } : new Tuple<Guid, int>[0])
                .Concat(isInMenu ? new[] { Tuple.Create(m.Id, 0) } : new Tuple<Guid, int>[0])
                .Concat(new[] { m.Type == MediaType.Series
                    ? Tuple.Create(SeasonId(Show(m), SeasonNumber(m)), s.Medias.Where(x => x.Type == MediaType.Series && Show(x) == Show(m) && SeasonNumber(x) == SeasonNumber(m)).Count(x => EpisodeNumber(x) < EpisodeNumber(m)))
                    : Tuple.Create(StoredModule.MoviesMenuId, s.Medias.Where(x => x.Type != MediaType.Series).ToList().IndexOf(m)) });
            return new ButtonRefresh
            {
                Button = ToButton(m),
                ActionsToPerform = targets.Select(t => new ActionToPerform { IsInThisMenu = isInMenu, TargetMenuId = t.Item1, PositionInMenu = t.Item2 }).ToArray()
            };
        }

        private static MediaPathHash PathHash(StoredMedia m)
        {
            return new MediaPathHash { Path = m.Path, Hash = m.Hash, mediaType = m.Type };
        }

        /// <summary>The kind of the library folder whose prefix (path, or "&lt;storage id&gt;") starts the path.</summary>
        private static MediaType TypeOfPath(ServerStore s, string path)
        {
            var folder = s.Settings.Folders.FirstOrDefault(f => path.StartsWith(f.StorageId == Guid.Empty ? f.Path : "<" + f.StorageId + ">"));
            if (folder == null || folder.Type == FolderType.Movie) return MediaType.Movie;
            return folder.Type == FolderType.TvShow ? MediaType.Series : MediaType.Other;
        }

        private static string FileTitle(string path)
        {
            string name = path.Substring(path.LastIndexOfAny(new[] { '/', '\\', '>' }) + 1);
            int dot = name.LastIndexOf('.');
            return dot > 0 ? name.Substring(0, dot) : name;
        }

        /// <summary>An episode's show: the folder holding its file.</summary>
        private static string Show(StoredMedia m)
        {
            return m.Path.Substring(0, Math.Max(0, m.Path.LastIndexOfAny(new[] { '/', '\\' })));
        }

        private static int EpisodeNumber(StoredMedia m)
        {
            if (m.Episode == null) return 0;
            var parts = m.Episode.Split('x');
            return int.Parse(parts[0]) * 10000 + int.Parse(parts[1]);
        }

        #endregion
    }
}
