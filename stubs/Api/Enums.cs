// Stand-in for the server API library: the enums of its data classes.
namespace Valvatro.Api.Common
{
    public enum ButtonType
    {
        Movie,
        Series,
        TvShowEpisode,
        Group,
        Saga,
        Playlist,
        MediaScas,
        ShutdownProtocol,
        VideoFromFavouriteScene
    }

    public enum ItemType
    {
        Empty,
        Movie,
        TvShow,
        Series,
        Season,
        MediaScas
    }

    /// <summary>
    /// Kind of a media. Series and Tvshow are one value, so are Other and CustomVideo.
    /// </summary>
    public enum MediaType
    {
        Movie = 0,
        Series = 1,
        Tvshow = 1,
        Other = 2,
        CustomVideo = 2
    }

    /// <summary>
    /// Kind of a library folder. Movies and Movie are one value, so are Tv and TvShow.
    /// </summary>
    public enum FolderType
    {
        Movie = 0,
        Movies = 0,
        TvShow = 1,
        Tv = 1,
        CustomVideo = 2,
        File = 3
    }

    public enum MenuCode
    {
        Groups,
        GroupMenu,
        Synopsis,
        DetailSynopsis,
        TvShowSeasonsMenu,
        FavouriteScenesMenu,
        ParentalControl,
        Home,
        TvShows,
        Seasons,
        Categories
    }

    public enum MenuName
    {
        MoviesCollectionMenu,
        MoviesGroupsMenu,
        ShowPersonalizedMovieCollection,
        TagsAddedByUser,
        SortFilterOrientation,
        SortFilterPerson,
        SortFilterSorting,
        HomeMenu,
        NextMenu,
        TvShowsCollectionMenu,
        TvShowMenu,
        SeasonMenu,
        GroupMenu,
        CategoryMenu,
        SearchMenu
    }

    public enum MenuType
    {
        Video
    }

    /// <summary>
    /// Seen state of a media. All (fully watched) and Seen are one value.
    /// </summary>
    public enum SeenState
    {
        Unseen = 0,
        Partial = 1,
        Seen = 2,
        All = 2,
        SeenOutsideValvatro = 3
    }

    public enum DeleteType
    {
        AsVideoButton,
        AsPlaylist,
        Database
    }

    public enum TaskType
    {
        Rescrap,
        SCAS
    }

    public enum FolderInfoType
    {
        Device,
        RvolutionDrive,
        ShareGroup,
        RadioGroup,
        LabelledPartition,
        Folder
    }

    public enum BrowseStorageMethod
    {
        CLOUD
    }

    public enum DeviceTypeEnum
    {
        Unknown,
        RvolutionPlayer
    }

    public enum ModuleActionType
    {
        None,
        Exit
    }

    public enum SortMethods
    {
        ByPosition
    }

    public enum SaveMenusSortAndFiltersEnum
    {
        ForEveryMenus
    }

    /// <summary>
    /// Setting MarkPreviousEpisodes: whether marking an episode seen also marks the earlier ones;
    /// any other value asks each time.
    /// </summary>
    public enum UpdatePreviousEpisodeEnum
    {
        Never,
        Always
    }
}

namespace Valvatro.Api.Common.Enums
{
    public enum SearchType
    {
        Media,
        Person
    }
}

namespace Valvatro.Api.Common.UdpMessage
{
    public enum ServerRuntimeType
    {
        Local,
        Cloud
    }
}
