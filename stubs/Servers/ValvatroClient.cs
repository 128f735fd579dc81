// Stand-in for the media server: a small working replacement that answers each call from its stored collection.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The media server's calls. Each one yields once, as a network call would, then runs on the
    /// collection kept by <see cref="ServerStore"/> and calls back with the result.
    /// </summary>
    public static class ValvatroClient
    {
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
                    s.Settings.Email = email;
                }
                if (!string.Equals(s.Account.Email, email, StringComparison.OrdinalIgnoreCase))
                    return new AuthResult { ErrorCode = ErrorCode.LoginFailed };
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
                if (!s.Collections.Any(c => c.Alias == alias))
                    s.Collections.Add(new CollectionInfo { Collection = Guid.NewGuid().ToString(), Alias = alias });
                return new InitDatabaseResult();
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
                s.Notifications.Clear();
                s.Tasks.Clear();
                return result;
            }, onResult);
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

        /// <summary>The menu of a group: its media, only those allowed for children when parental control is on.</summary>
        public static IEnumerator GetMenu(Guid id, MenuType menuType, bool isParentalControlActive, Action<MenuResult> onResult)
        {
            return Call(s =>
            {
                var group = s.Groups.FirstOrDefault(g => g.Id == id);
                if (group == null) return Failed<MenuResult>();
                var buttons = group.MediaIds.Select(m => Find(s, m))
                    .Where(m => m != null && (!isParentalControlActive || m.AllowedForChildren))
                    .Select(ToButton).ToArray();
                return new MenuResult { Menu = new Menu { Id = group.Id, Code = MenuCode.GroupMenu, Buttons = buttons } };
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
            return Call(s => Find(s, id) is StoredMedia m ? new PathHashMediaResult { MediaPathHash = PathHash(m) } : Failed<PathHashMediaResult>(), onResult);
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
                var m = Find(s, id);
                if (m == null || deleteType == DeleteType.AsPlaylist) return Failed<DeleteItemResult>();
                Remove(s, m);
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
                var m = Find(s, id);
                if (m == null) return Failed<SetSeenStateResult>();
                var changed = s.Medias.Where(x => x == m || updatePreviousEpisodes && m.Type == MediaType.Series && x.Type == MediaType.Series
                    && Show(x) == Show(m) && EpisodeNumber(x) < EpisodeNumber(m)).ToList();
                changed.ForEach(x => x.SeenState = seenState);
                return new SetSeenStateResult { ButtonsToRefresh = changed.Select(x => Refresh(s, x, true)).ToArray() };
            }, onResult);
        }

        public static IEnumerator UpdateBookmarkPosition(int bookmarkInSeconds, Guid mediaId, Action<UpdateBookmarkPositionResult> onResult)
        {
            return Call(s => Change(s, mediaId, m => m.Bookmark = bookmarkInSeconds) == null ? Failed<UpdateBookmarkPositionResult>() : new UpdateBookmarkPositionResult(), onResult);
        }

        public static IEnumerator UpdateAllowForChildrenValue(Guid id, bool isAllowed, Action<SetAllowedForChildrenResult> onResult)
        {
            return Call(s => Change(s, id, m => m.AllowedForChildren = isAllowed) is ButtonRefresh refresh
                ? new SetAllowedForChildrenResult { ButtonsToRefresh = new[] { refresh } } : Failed<SetAllowedForChildrenResult>(), onResult);
        }

        public static IEnumerator UpdateIsAnimatedBackgroundEnabledValue(Guid id, bool isEnabled, Action<SetIsAnimatedBackgroundEnabledResult> onResult)
        {
            return Call(s => Change(s, id, m => m.IsAnimatedBackgroundEnabled = isEnabled) == null ? Failed<SetIsAnimatedBackgroundEnabledResult>() : new SetIsAnimatedBackgroundEnabledResult(), onResult);
        }

        public static IEnumerator OverrideTechnicalInformationWithMediaInfo(Guid id, TechnicalInfo technicalInfo, Action<OverrideTechnicalInformationResult> onResult)
        {
            return Call(s => Change(s, id, m => m.TechnicalInfo = technicalInfo) == null ? Failed<OverrideTechnicalInformationResult>() : new OverrideTechnicalInformationResult(), onResult);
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

        public static IEnumerator GetAllDemoTrailers(Action<GetAllDemoTrailersResult> onResult)
        {
            return Call(s => new GetAllDemoTrailersResult { DemoTrailers = s.DemoTrailers.ToArray() }, onResult);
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

        #region Helpers

        private static IEnumerator Call<T>(Func<ServerStore, T> call, Action<T> onResult)
        {
            yield return null;
            T result = ServerStore.Run(call);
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

        /// <summary>Changes a media and gives the refresh of its button, or null when there is no such media.</summary>
        private static ButtonRefresh Change(ServerStore s, Guid id, Action<StoredMedia> change)
        {
            var m = Find(s, id);
            if (m == null) return null;
            change(m);
            return Refresh(s, m, true);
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
                IsVideoType = true
            };
        }

        /// <summary>The media's new button for every group holding it (isInMenu false: to be removed).</summary>
        private static ButtonRefresh Refresh(ServerStore s, StoredMedia m, bool isInMenu)
        {
            return new ButtonRefresh
            {
                Button = ToButton(m),
                ActionsToPerform = s.Groups.Where(g => g.MediaIds.Contains(m.Id))
                    .Select(g => new ActionToPerform { IsInThisMenu = isInMenu, TargetMenuId = g.Id, PositionInMenu = g.MediaIds.IndexOf(m.Id) }).ToArray()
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
