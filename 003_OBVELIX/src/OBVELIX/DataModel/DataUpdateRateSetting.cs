namespace OBVELIX.DataModel
{
    /// <summary>
    /// データ更新頻度の設定（DataUpdateRateSettingDialog）: enable and minutes as chosen.
    /// </summary>
    public class DataUpdateRateSetting
    {
        public bool Enable { get; set; }
        public string Minute { get; set; }
    }
}
