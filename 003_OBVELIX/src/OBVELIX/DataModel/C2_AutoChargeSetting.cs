/*
 * Holds the C2 auto-charge setting. The getters give each value as a telegram byte: enable becomes
 * 1 or 0, and the SOC is cast to byte.
 */
namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 自動充電設定
    /// </summary>
    public class C2_AutoChargeSetting
    {
        public bool AutoChargeEnable { get; set; }
        public int AutoChargeSOC { get; set; }

        public byte getAutoChargeEnable() { return (byte)(AutoChargeEnable ? 0x01 : 0x00); }
        public byte getAutoChargeSOC() { return (byte)AutoChargeSOC; }
    }
}
