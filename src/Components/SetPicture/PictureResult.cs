namespace Assets.Scripts.Components.SetPicture
{
    /// <summary>
    /// One picture offered in the set-picture list.
    /// </summary>
    public class PictureResult
    {
    }
}
