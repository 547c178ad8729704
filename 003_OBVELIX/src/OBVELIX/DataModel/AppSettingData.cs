namespace OBVELIX.DataModel
{
    /// <summary>
    /// The app's settings, kept in the saved data.
    /// </summary>
    public class AppSettingData : BaseData
    {
        public string AppVersion { get; set; }
        public bool MobileSleepDisable { get; set; }
        public UnitTimeUpdateSetting unitTimeUpdate { get; set; } = new UnitTimeUpdateSetting();
        public bool McuPvInvisibleEnable { get; set; }
        /// <summary>The connected model: 1 = first generation (D model), else C2.</summary>
        public int ConnectedModel { get; set; }
        public bool OEMflag { get; set; }
        public string BuilderID { get; set; }
        /// <summary>C2_BuilderSettingData.AuthorityType as int.</summary>
        public int AuthorityType { get; set; }
    }
}
