/*
 * Discovers players by sending an empty UDP broadcast to port 8080 and reading JSON replies.
 * StartBroadcast clears the results, arms an asynchronous receive and sends. ServerLookup re-arms
 * the receive, parses each reply and stores one entry per reported IP in a dictionary shared under
 * _lock. PlayerDiscovered copies the values, and Close ends the receive loop.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business.Results;
using JsonFx.Json;


namespace Assets.Scripts.Business.NetworkAnalyses {
    public class ValvatroNetworkAnalyse {
        private const int Port = 8080;

        private readonly IPAddress _address;
        private readonly UdpClient _udpClient;
        private IPEndPoint _ipBroadcastPoint;
        private IPEndPoint _ipClientPoint;

        private readonly object _lock = new object();
        private readonly Dictionary<uint, Player4KInfoResult> _playerDiscovered = new Dictionary<uint, Player4KInfoResult>();
        public Player4KInfoResult[] PlayerDiscovered {
            get {
                lock (_lock) {
                    return _playerDiscovered.Values.ToArray();
                }
            }
        }

        /// <summary>
        /// Setup errors are only logged and the fields may stay null, so later calls then fail
        /// inside their own try blocks.
        /// </summary>
        public ValvatroNetworkAnalyse() {
            try {
                _udpClient = new UdpClient { DontFragment = true };
                _address = IPAddress.Parse("239.255.255.250");
                // Joined once: a second join of the group throws, which would stop a rescan.
                _udpClient.JoinMulticastGroup(_address);
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        public void StartBroadcast() {
            try {
                lock (_lock) {
                    _playerDiscovered.Clear();
                }

                _udpClient.MulticastLoopback = true;
                _udpClient.EnableBroadcast = true;

                _ipBroadcastPoint = new IPEndPoint(IPAddress.Broadcast, Port);

                _udpClient.BeginReceive(ServerLookup, null);

                var empty = new byte[0];

                _udpClient.Send(empty, empty.Length, _ipBroadcastPoint);

            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        public void Close() {
            try {
                _udpClient.Close();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        private void ServerLookup(IAsyncResult ar) {
            string text = null;
            try {
                try {
                    var buf = _udpClient.EndReceive(ar, ref _ipClientPoint);
                    text = Encoding.ASCII.GetString(buf);
                } finally {
                    // Re-arming in finally keeps listening after a bad read; once Close has run it
                    // throws ObjectDisposedException, which the outer catch ignores.
                    _udpClient.BeginReceive(ServerLookup, null);
                }

                Debug.Log(text);
                // Malformed JSON, or an IpAdress that is not a literal IP, throws here or in
                // CleanLocation, and the reply is logged and skipped.
                var result = JsonReader.Deserialize<ValvatroNetworkAnalyseResult>(text);

                // The key comes from the IpAdress field inside the reply, not from the packet's
                // sender.
                var key = CleanLocation(result.IpAdress);
                lock (_lock) {
                    // Si on a déjà détécté le player on le rajoute pas
                    if (!_playerDiscovered.ContainsKey(key)) {
                        // The first reply for a key wins; later replies do not update the name or
                        // model.
                        _playerDiscovered.Add(key, new Player4KInfoResult {
                            Ip = key,
                            Name = result.FriendlyName,
                            PlayerModel = result.ModelName,
                        });
                    }
                }
            } catch (ObjectDisposedException) {
                // NOTHING TO DO
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        private uint CleanLocation(string ipBase) {
            // Reads the address bytes as one uint in machine byte order, so bytes 1,2,3,4 give
            // 67305985 on a little-endian machine; for an IPv6 value only the first four bytes are
            // used.
            return BitConverter.ToUInt32(IPAddress.Parse(ipBase).GetAddressBytes(), 0);
        }
    }
}
