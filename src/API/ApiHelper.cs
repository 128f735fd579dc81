using JsonFx.Json;
using Valvatro.Api.Common;

namespace Assets.Scripts.API
{
    /// <summary>
    /// Converts the server's models into the forms the own HTTP API answers with.
    /// </summary>
    public static class ApiHelper
    {
        /// <summary>
        /// A copy of the media, so the answer does not share the recorded one.
        /// </summary>
        public static Media Convert(Media media)
        {
            return JsonReader.Deserialize<Media>(JsonWriter.Serialize(media));
        }
    }
}
