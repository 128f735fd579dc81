/*
 * Carries the technical information produced by a media analysis.
 */
using Valvatro.Api.Common;

namespace Assets.Scripts.Components.MediaInfo
{
    public class MediaInfoAnalyseResult
    {
        public TechnicalInfo TechnicalInfo { get; set; }
    }
}
