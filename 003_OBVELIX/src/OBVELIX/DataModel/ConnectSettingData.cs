namespace OBVELIX.DataModel
{
    /// <summary>
    /// Connection state shown by the connect-setting screens: the phone's network and the pairing.
    /// </summary>
    public class ConnectSettingData : BaseData
    {
        public NetworkInfoData NetworkInfo { get; set; }
        public PairingData Pairing { get; set; }

        /// <summary>
        /// The paired adapter, kept in the saved data.
        /// </summary>
        public class PairingData
        {
            public bool Complete { get; set; }
            public bool DemoEnable { get; set; }
            public string AdapterIpAddress { get; set; }
            public string AdapterMacAddress { get; set; }
            public byte AdapterUid { get; set; }
            /// <summary>The unique number given to this phone, "xx:xx:..".</summary>
            public string MacAddress { get; set; }
            public string WiFiSsid { get; set; }
        }
    }
}
