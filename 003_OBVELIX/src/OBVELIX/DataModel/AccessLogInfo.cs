namespace OBVELIX.DataModel.BuilderAccessLogData
{
    /// <summary>
    /// One record of the unit's access log, as written to access_log_data.csv.
    /// </summary>
    public class AccessLogInfo
    {
        public DateTime AccessTime { get; set; }
        public string MacAddress { get; set; }
        public string IpAddress { get; set; }
        public bool PairingEnable { get; set; }
        public int LogEventType { get; set; }
        public byte[] Detail { get; set; }
    }
}
