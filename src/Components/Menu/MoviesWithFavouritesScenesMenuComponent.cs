namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// Menu of the movies that have favourite scenes.
    /// </summary>
    public class MoviesWithFavouritesScenesMenuComponent : BaseMenuComponent
    {
    }
}
