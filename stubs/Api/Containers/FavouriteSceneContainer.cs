// Stand-in for the server API library: a favourite scene being recorded.
namespace Valvatro.Api.Common.Containers
{
    public class FavouriteSceneContainer
    {
        public int StartTimer { get; set; }
        public int EndTimer { get; set; }
        public int DurationInSeconds { get; set; }
        public int MovieDuration { get; set; }
    }
}
