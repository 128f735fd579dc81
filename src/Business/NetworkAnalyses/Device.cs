using System.Xml.Serialization;

namespace Assets.Scripts.Business.NetworkAnalyses
{
    /// <summary>
    /// The device element of a UPnP device description.
    /// </summary>
    [XmlRoot("device", Namespace = "urn:schemas-upnp-org:device-1-0")]
    public class Device
    {
        [XmlElement("friendlyName")]
        public string FriendlyName { get; set; }

        [XmlElement("modelName")]
        public string ModelName { get; set; }

        /// <summary>
        /// Base address of the device, from the description or its location.
        /// </summary>
        [XmlIgnore]
        public string URLBase { get; set; }
    }
}
