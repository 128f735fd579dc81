/*
 * Discovers media renderers on the local network through SSDP. StartBroadcast clears earlier
 * results, arms an asynchronous receive and sends an M-SEARCH request. ServerLookup handles each
 * reply: it re-arms the receive, reads the LOCATION and USN headers, checks that the location host
 * is the replying address, then downloads the description XML and keeps device elements with one
 * model name. Results live in a list shared with the callback under _lock, PlayerDiscovered
 * returns a copy, and Close ends the receive loop.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using Assets.Scripts.Business.Results;

namespace Assets.Scripts.Business.NetworkAnalyses
{
    public class UPnPNetworkAnalyse
    {
        protected readonly IPAddress _address;
        protected readonly UdpClient _udpClient;
        protected IPEndPoint _ipBroadcastPoint;
        protected IPEndPoint _ipClientPoint;

        /// <summary>
        /// Set to 1900 by the constructor and used both as the send port and in the HOST header.
        /// </summary>
        public int Port { get; private set; }

        private readonly object _lock = new object();
        private readonly List<Player4KInfoResult> _playerDiscovered = new List<Player4KInfoResult>();
        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it while replies keep
        /// arriving.
        /// </summary>
        public Player4KInfoResult[] PlayerDiscovered
        {
            get
            {
                lock (_lock) {
                    return _playerDiscovered.ToArray();
                }
            }
        }

        /// <summary>
        /// If socket setup throws, the error is only logged and the fields may stay null, so later
        /// StartBroadcast and Close calls fail inside their own try blocks and log as well.
        /// </summary>
        public UPnPNetworkAnalyse()
        {
            Port = 1900;

            try
            {
                _udpClient = new UdpClient { DontFragment = true };
                _address = IPAddress.Parse("239.255.255.250");
                // Joined once: a second join of the group throws, which would stop a rescan.
                _udpClient.JoinMulticastGroup(_address);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public void StartBroadcast() {
            try {
                lock (_lock) {
                    // Results from an earlier scan are dropped each time a scan starts.
                    _playerDiscovered.Clear();
                }

                _udpClient.MulticastLoopback = true;
                _udpClient.EnableBroadcast = true;

                // The request goes to the limited broadcast address on the SSDP port, while the
                // HOST header still names the multicast group.
                _ipBroadcastPoint = new IPEndPoint(IPAddress.Broadcast, Port);

                _udpClient.BeginReceive(ServerLookup, null);

                var buf = GetSearchDeviceRequest(_address, Port, "MediaRenderer");

                _udpClient.Send(buf, buf.Length, _ipBroadcastPoint);
            } catch(Exception e) {
                Debug.LogException(e);
            }
        }

        private byte[] GetSearchDeviceRequest(IPAddress destination, int port, string deviceType) {
            // Asks for devices of the given type, version 1; with MediaRenderer the ST line reads
            // urn:schemas-upnp-org:device:MediaRenderer:1, and the trailing blank line ends the
            // header block.
            var text = string.Format("M-SEARCH * HTTP/1.1\r\n" +
                                     "HOST: {0}:{1}\r\n" +
                                     "ST: urn:schemas-upnp-org:device:{2}:1\r\n" +
                                     "MAN: \"ssdp:discover\"\r\n" +
                                     "MX: 3\r\n\r\n", destination, port, deviceType);
            return Encoding.UTF8.GetBytes(text);
        }

        public void Close()  {
            try {
                _udpClient.Close();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Runs as the receive callback for each datagram, apart from the caller of StartBroadcast,
        /// which is why the shared list is only touched under _lock.
        /// </summary>
        private void ServerLookup(IAsyncResult ar)  {
            string text = null;
            IPAddress sender = null;

            try {
                try {
                    // _ipClientPoint receives the reply's sender, which is later compared with the
                    // host named in LOCATION.
                    var buf = _udpClient.EndReceive(ar, ref _ipClientPoint);
                    sender = _ipClientPoint != null ? _ipClientPoint.Address : null;
                    text = Encoding.ASCII.GetString(buf);
                } finally {
                    // After Close this throws ObjectDisposedException, which is swallowed below.
                    _udpClient.BeginReceive(ServerLookup, null);
                }

                text = text.Replace("\r\n", "\n");
                var lines = text.Split('\n');
                var upnp = new UPnPDeviceNotificationResult();

                foreach (var line in lines){
                    // Header matching is case-sensitive and needs one space after the colon; a
                    // later matching line overwrites an earlier one.
                    var match = Regex.Match(line, ".*LOCATION: (.+)");
                    if (match.Success){
                        upnp.Location = match.Result("$1");
                    }
                    match = Regex.Match(line, ".*USN: (.+)");
                    if (match.Success) {
                        upnp.USN = match.Result("$1");
                    }
                }

                Uri location;
                // Replies whose LOCATION is missing, not an absolute http or https URL, or not on
                // the sending machine are dropped before any request is made.
                if (!IsDeviceLocation(upnp.Location, sender, out location)) {
                    return;
                }

                // The lock is held through the whole HTTP fetch and parse, so PlayerDiscovered and
                // other replies wait until it finishes.
                lock (_lock) {
                    try {
                        var request = (HttpWebRequest)WebRequest.Create(location);
                        // Redirects are refused, so the request stays on the host that
                        // IsDeviceLocation accepted.
                        request.AllowAutoRedirect = false;
                        using (var responseStream = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()))
                        {
                            var xmlSerializer = new XmlSerializer(typeof(Device));                          
                            using (var reader = XmlReader.Create(responseStream))
                            {
                                string urlBase = null;
                                while (reader.Read())
                                {
                                    // URLBase only applies to device elements that come after it
                                    // in the document; before that, the LOCATION value is used as
                                    // the base.
                                    if (reader.Name == "URLBase")
                                    {
                                        urlBase = reader.ReadElementContentAsString();
                                    }
                                    if (reader.Name == "device")
                                    {
                                        
                                        var device = (Device)xmlSerializer.Deserialize(reader.ReadSubtree());
                                        device.URLBase = urlBase ?? upnp.Location;
                                        // Only one model name is kept, and nothing checks for
                                        // duplicates, so a device answering twice is listed twice
                                        // until the next scan clears the list.
                                        if (device.ModelName == "Realtek DLNA DMR") {
                                            _playerDiscovered.Add(new Player4KInfoResult {
                                                Ip = CleanLocation(device.URLBase),
                                                Name = device.FriendlyName
                                            });
                                        }
                                    }
                                }
                            }           
                        }
                    } catch (Exception e) {
                        Debug.LogException(e);
                    }
                }
            } catch (ObjectDisposedException) {
                // NOTHING TO DO
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// True only when location parses as an absolute http or https URI whose host is a literal
        /// IP equal to the sender; a host name, or a reply sent from a different machine than the
        /// URL host, gives false.
        /// </summary>
        private static bool IsDeviceLocation(string location, IPAddress sender, out Uri uri) {
            IPAddress host;
            return Uri.TryCreate(location, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                && sender != null
                && IPAddress.TryParse(uri.Host, out host)
                && host.Equals(sender);
        }

        private uint CleanLocation(string urlBase) {
            var regex = new Regex("http:\\/\\/(.*):");
            var match = regex.Match(urlBase);
            if (match.Success) {
                return BitConverter.ToUInt32(IPAddress.Parse(match.Result("$1")).GetAddressBytes(), 0);
            }

            return 0;
        }
    }
}
