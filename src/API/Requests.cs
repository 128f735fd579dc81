using System;
using Valvatro.Api.Common;

namespace Assets.Scripts.API
{
    /// <summary>
    /// POST /IsAlive: asks the player status.
    /// </summary>
    public class IsAliveRequest
    {
    }

    /// <summary>
    /// POST /LaunchApp: starts an application by name (YouTube, Netflix) or package name.
    /// </summary>
    public class LaunchAppRequest
    {
        public string ApplicationName { get; set; }
    }

    /// <summary>
    /// POST /PlaybackInformation: asks the current playback status.
    /// </summary>
    public class PlaybackInformationRequest
    {
    }

    /// <summary>
    /// POST /LastMedia: asks the last media played.
    /// </summary>
    public class LastMediaRequest
    {
    }

    /// <summary>
    /// POST /StartVideo: starts the playback of a media of the collection.
    /// </summary>
    public class StartVideoRequest
    {
        public Guid MediaId { get; set; }
    }

    /// <summary>
    /// Sent to a player on the network to start a media there (port 8990, /StartVideo).
    /// </summary>
    public class StartVideoExRequest
    {
        public string ApiKey { get; set; }

        public string AuthKey { get; set; }

        public string Collection { get; set; }

        /// <summary>
        /// Address of the media server.
        /// </summary>
        public string Ip { get; set; }

        public int Port { get; set; }

        public Guid MediaId { get; set; }

        public string DatabasePath { get; set; }

        public Folder Folder { get; set; }
    }
}
