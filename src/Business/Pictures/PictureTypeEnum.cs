namespace Assets.Scripts.Business.Pictures
{
    /// <summary>
    /// Kind of a picture of the server; its name is the cache folder of the pictures of that kind.
    /// </summary>
    public enum PictureTypeEnum
    {
        Background,
        Thumbnail
    }
}
