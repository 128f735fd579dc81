// Stand-in for the server API library: media, scan, search, trailer and notification data classes.
using System;

namespace Valvatro.Api.Common
{
    public class Media
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        /// <summary>Release date as DateTime ticks; 0 when unknown.</summary>
        public long ReleaseDate { get; set; }
        /// <summary>Database path of the file or folder.</summary>
        public string Path { get; set; }
        public MediaType Type { get; set; }
        public string Poster { get; set; }
        public TechnicalInfo TechnicalInfo { get; set; }
        public SeenState SeenState { get; set; }
        public bool AllowedForChildren { get; set; }
    }

    public class TechnicalInfo
    {
        public string Container { get; set; }
        /// <summary>Duration in seconds.</summary>
        public int Runtime { get; set; }
        public string VideoCodec { get; set; }
        public string AudioCodec { get; set; }
        /// <summary>Width x height of the video, e.g. "1920x1080"; null without video.</summary>
        public string Resolution { get; set; }
    }

    /// <summary>
    /// A media the server could not identify.
    /// </summary>
    public class MediaScas
    {
        public Guid Id { get; set; }
        public string Path { get; set; }
        public string Hash { get; set; }
        public string Title { get; set; }
        public ItemType Type { get; set; }
    }

    public class MediaPathHash
    {
        public string Path { get; set; }
        public string Hash { get; set; }
        public MediaType mediaType { get; set; }
    }

    /// <summary>
    /// A file found by the client's scan, sent to the server.
    /// </summary>
    public class NewMedia
    {
        public string Path { get; set; }
        public string Hash { get; set; }
        public TechnicalInfo TechnicalInfo { get; set; }
    }

    /// <summary>
    /// A scanned media with the local path it was read from.
    /// </summary>
    public class NewMediaContainer
    {
        public NewMedia NewMedia { get; set; }
        public string ContextualPath { get; set; }
    }

    public class SearchItem
    {
        public string Title { get; set; }
        public string BackgroundHash { get; set; }
    }

    public class SubtitlesInfo
    {
        public string IDSubtitleFile { get; set; }
        public string SubLanguageID { get; set; }
    }

    public class DemoTrailer
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public class DemoTrailerAssociation
    {
        public Guid DemoTrailerId { get; set; }
        public Guid MediaId { get; set; }
    }

    /// <summary>
    /// A message the server sends with its state.
    /// </summary>
    public class Notification
    {
        public Guid Id { get; set; }
        public string Message { get; set; }
    }
}
