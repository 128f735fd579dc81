/*
 * An empty class that declares no members and has no behaviour.
 */
namespace Assets.Scripts.Helpers
{
    public class RipAudioCodecNasHelper
    {
    }
}
