// Stand-in for the server API library's client base: the API key sent to a player (none here).
namespace Valvatro.Api.Common
{
    public abstract class AbstractRvolutionClient
    {
        public static string GetApiKey()
        {
            return string.Empty;
        }
    }
}
