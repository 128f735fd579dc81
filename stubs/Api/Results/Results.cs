// Stand-in for the server API library: the results of server and cloud calls.
using System;
using System.Collections.Generic;

namespace Valvatro.Api.Common.Results
{
    /// <summary>
    /// Base of every result: the call's error code.
    /// </summary>
    public class ErrorCodeResult
    {
        public ErrorCode ErrorCode { get; set; }
    }

    public class AuthResult : ErrorCodeResult
    {
        public Guid Key { get; set; }
        public string[] Products { get; set; }
        public string[] RoleNames { get; set; }
        public CollectionInfo[] CollectionInfos { get; set; }
    }

    public class CollectionInfo
    {
        public string Collection { get; set; }
        public string Alias { get; set; }
    }

    public class InitDatabaseResult : ErrorCodeResult
    {
    }

    public class CheckDatabaseResult : ErrorCodeResult
    {
        public string[] ListSoundtrackToDelete { get; set; }
    }

    public class SettingsResult : ErrorCodeResult
    {
        public Settings Settings { get; set; }
    }

    public class StateResult : ErrorCodeResult
    {
        public int Movie { get; set; }
        public int TvShow { get; set; }
        public int TvShowEpisode { get; set; }
        public int TaskCount { get; set; }
        public Notification[] Notifications { get; set; }
        /// <summary>Ticks (UTC) of the server's last licence check.</summary>
        public long LastUserLicenceCheckUTC { get; set; }
        public bool IsCurrentUserInTrialMode { get; set; }
        public DateTime LastMediasScasErrorUpdate { get; set; }
    }

    public class NotificationsResult : ErrorCodeResult
    {
        public Notification[] Notifications { get; set; }
    }

    public class MenusSortAndFiltersResult : ErrorCodeResult
    {
        /// <summary>Sort and filters by menu name.</summary>
        public Dictionary<string, MenuSortAndFilters> Result { get; set; }
    }

    public class IsAliveResult
    {
        public string ServerVersion { get; set; }
        public string UnityVersionRequired { get; set; }
    }

    public class CheckVersionResult : ErrorCodeResult
    {
        public bool CanUpgrade { get; set; }
    }

    public class DownloadVersionResult : ErrorCodeResult
    {
    }

    public class SaveDatabaseInCloudResult : ErrorCodeResult
    {
    }

    public class ContactSupportResult : ErrorCodeResult
    {
    }

    public class TokensResult : ErrorCodeResult
    {
        public TokenInfo[] Tokens { get; set; }
    }

    public class TokenInfo
    {
        public string Token { get; set; }
    }

    public class ValidationCodeResult : ErrorCodeResult
    {
    }

    public class GetValvatroTrailerResult : ErrorCodeResult
    {
        public string TrailerUrl { get; set; }
        /// <summary>Position in the generation queue; -1 when no trailer can be made.</summary>
        public int ElementInQueueToGenerate { get; set; }
    }

    public class MediaResult : ErrorCodeResult
    {
        public Media MediaInfo { get; set; }
    }

    public class MenuResult : ErrorCodeResult
    {
        public Menu Menu { get; set; }
    }

    public class PathHashMediaResult : ErrorCodeResult
    {
        public MediaPathHash MediaPathHash { get; set; }
    }

    public class GetAllPathHashMoviesResult : ErrorCodeResult
    {
        public MediaPathHash[] MoviesPathHash { get; set; }
    }

    public class GetAllPathHashTvShowsEpisodeResult : ErrorCodeResult
    {
        public MediaPathHash[] TvShowsPathHash { get; set; }
    }

    public class ScanMediasResult : ErrorCodeResult
    {
    }

    public class RemoveMediasResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonsToRefresh { get; set; }
    }

    public class CountMediaScasErrorResult : ErrorCodeResult
    {
        public int CountMedias { get; set; }
    }

    public class ScasMediaErrorListResult : ErrorCodeResult
    {
        public List<MediaScas> MediaScasErrors { get; set; }
    }

    public class TaskListResult : ErrorCodeResult
    {
        public TaskInfo[] TaskArrays { get; set; }
    }

    public class TaskInfo
    {
        public string Id { get; set; }
    }

    public class StartTaskResult : ErrorCodeResult
    {
    }

    public class SendCsvCollectionResult : ErrorCodeResult
    {
    }

    public class DeleteItemResult : ErrorCodeResult
    {
    }

    public class DeleteItemFromNextModuleResult : ErrorCodeResult
    {
    }

    public class DeletePersonalSoundtrackResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonsToRefresh { get; set; }
    }

    public class SetSeenStateResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonsToRefresh { get; set; }
    }

    public class SetAllowedForChildrenResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonsToRefresh { get; set; }
    }

    public class SetGroupPictureResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonsToRefresh { get; set; }
    }

    public class SetIsAnimatedBackgroundEnabledResult : ErrorCodeResult
    {
    }

    public class RescrapToEmptyResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonToRefresh { get; set; }
    }

    public class OverrideTechnicalInformationResult : ErrorCodeResult
    {
    }

    public class UpdateBookmarkPositionResult : ErrorCodeResult
    {
    }

    public class GetAllDemoTrailersResult : ErrorCodeResult
    {
        public DemoTrailer[] DemoTrailers { get; set; }
    }

    public class DemoTrailerAssociationsResult : ErrorCodeResult
    {
        public DemoTrailerAssociation[] DemoTrailerAssociations { get; set; }
    }

    public class FoldersResult : ErrorCodeResult
    {
        public FolderInfo[] Folders { get; set; }
    }

    public class FilesResult : ErrorCodeResult
    {
        public FolderInfo[] Files { get; set; }
    }
}
