// Stand-in for the server API library: the results of the picture, rescrap and soundtrack calls.
namespace Valvatro.Api.Common.Results
{
    /// <summary>
    /// One picture the server has for an item: a poster, or a background.
    /// </summary>
    public class PictureResult
    {
        public string Hash { get; set; }
        public bool IsBackground { get; set; }
    }

    public class PicturesResult : ErrorCodeResult
    {
        public PictureResult[] Pictures { get; set; }
    }

    public class SetPictureResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonsToRefresh { get; set; }
    }

    public class RescrapResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonToRefresh { get; set; }
    }

    public class AddPersonalSoundtrackResult : ErrorCodeResult
    {
        public ButtonRefresh[] ButtonsToRefresh { get; set; }
    }
}
