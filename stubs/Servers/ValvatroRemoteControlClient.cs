// Stand-in for the player device's remote-control service: records the key presses.
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers
{
    public static class ValvatroRemoteControlClient
    {
        /// <summary>Every key press sent, as "target key", once per repetition.</summary>
        public static readonly List<string> Presses = new List<string>();

        /// <summary>Address of the player that receives the key presses.</summary>
        public static string Target { get; set; }
        public static string VirtualRemoteModel { get; set; }

        public static IEnumerator Press(string keyCode, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Presses.Add(Target + " " + keyCode);
            }
            yield return null;
        }
    }
}
