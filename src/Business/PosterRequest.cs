using Assets.Scripts.Business.Pictures;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// A picture that GetSprite could not get while offline, put in cache at the next online start.
    /// </summary>
    public class PosterRequest
    {
        public string Hash { get; set; }

        public PictureTypeEnum PictureType { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
