namespace OBVELIX.DataModel
{
    /// <summary>
    /// The phone's network as the Wi-Fi service reports it.
    /// </summary>
    public class NetworkInfoData
    {
        public enum NetworkTypes
        {
            NetworkTypesUnknown,
            NetworkTypesNone,
            NetworkTypesWiFi,
            NetworkTypesMobile,
            NetworkTypesEther,
        }

        public NetworkTypes NetworkType { get; set; }
        public string IpAddress { get; set; }
        public string MacAddress { get; set; }
        public string SSID { get; set; }
        public string DeviceName { get; set; }

        /// <summary>
        /// Sets IpAddress from the platform's int, whose lowest byte is the first part ("a.b.c.d").
        /// </summary>
        public void setIpAddress(int ip)
        {
            IpAddress = (ip & 0xFF) + "." + ((ip >> 8) & 0xFF) + "." + ((ip >> 16) & 0xFF) + "." + ((ip >> 24) & 0xFF);
        }
    }
}
