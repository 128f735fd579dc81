// Stand-in for the online subtitle service: nothing is sent off the machine, so no subtitle is downloaded.
namespace Assets.Scripts.Business
{
    public class SubtitlesScraper
    {
        public bool ObsoleteDownloadSub(string subtitleId, string mediaPath, string language)
        {
            return false;
        }
    }
}
