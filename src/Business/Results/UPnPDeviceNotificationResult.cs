namespace Assets.Scripts.Business.Results
{
    /// <summary>
    /// The headers of a device's answer to an SSDP search.
    /// </summary>
    public class UPnPDeviceNotificationResult
    {
        /// <summary>
        /// Address of the device description.
        /// </summary>
        public string Location { get; set; }

        public string USN { get; set; }
    }
}
