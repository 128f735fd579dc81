namespace Assets.Scripts.Business.CrossBarEnums
{
    /// <summary>
    /// What the crossbar is opened on: the kind of the selected element or view.
    /// </summary>
    public enum MenuBarContextsEnum
    {
        MediaButton,
        MovieButton,
        MovieButtonInGroup,
        MovieButtonInModule,
        MovieSynopsis,
        MovieCategoryButton,
        TvShowButton,
        TvShowSeasonButton,
        TvShowCategoryButton,
        TVShowEpisodeButton,
        TVShowEpisodeButtonInModule,
        TVShowEpisodeSynopsis,
        CustomButton,
        CustomGroupButton,
        CustomModuleButton,
        CustomSynopsis,
        CategoryButton,
        FavouriteSceneButton,
        ScasMediaButton,
        FeedMediaButton,
        TokenMediaButton,
        TokenShowButton,
        EditButton,
        SearchMediaButton,
        SearchView,
        PosterView,
        /// <summary>A tab of the home's modules: no media, only the modules' and the application's entries.</summary>
        ModuleButton
    }
}
