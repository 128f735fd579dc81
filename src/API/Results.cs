using Valvatro.Api.Common;

namespace Assets.Scripts.API
{
    public class LaunchAppResult
    {
        public ErrorCode ErrorCode { get; set; }
    }

    public class PlaybackInformationResult
    {
        /// <summary>
        /// Raw status answer of the local player.
        /// </summary>
        public string XmlContent { get; set; }
    }

    public class LastMediaResult
    {
        public ErrorCode ErrorCode { get; set; }

        public Media Media { get; set; }
    }

    public class StartVideoResult
    {
        public ErrorCode ErrorCode { get; set; }
    }

    /// <summary>
    /// Answer of a player to a StartVideoExRequest.
    /// </summary>
    public class StartVideoExResult
    {
        public ErrorCode ErrorCode { get; set; }
    }

    public class CheckThirdPartyResult
    {
    }
}
