/*
 * Holds a BSSID, an SSID and a capabilities string, all as plain text.
 */
namespace OBVELIX.DataModel
{
    public class AccessPointData
    {
        public string Bssid { get; set; }
        public string Ssid { get; set; }
        public string Capabilities { get; set; }
    }
}
