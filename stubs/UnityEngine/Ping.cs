// Stand-in for the Unity engine: Ping. Nothing is sent: a loopback address (127.0.0.0/8) answers at once, any other never.
using System.Net;

namespace UnityEngine
{
    public sealed class Ping
    {
        public Ping(string address)
        {
            ip = address;
            isDone = IPAddress.TryParse(address, out IPAddress parsed) && IPAddress.IsLoopback(parsed) && parsed.GetAddressBytes().Length == 4;
            time = isDone ? 0 : -1;
        }

        public bool isDone { get; }

        public int time { get; }

        public string ip { get; }

        public void DestroyPing()
        {
        }
    }
}
