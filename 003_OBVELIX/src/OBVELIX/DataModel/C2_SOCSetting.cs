/*
 * Holds general and special stop percentages for both charge and discharge, and each getter casts
 * one of them to a telegram byte.
 */
namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 充電停止 / 放電停止 充電率設定（%）
    /// </summary>
    public class C2_SOCSetting
    {
        public enum SOCStopTypes
        {
            ChargeStop,
            DischargeStop,
        }

        /// <summary>
        /// Tags which stop kind this instance stands for; all four values exist whatever the tag.
        /// </summary>
        public SOCStopTypes SocStopTypes { get; set; }
        public int ChargeStopGeneral { get; set; }
        public int ChargeStopSpecial { get; set; }
        public int DischargeStopGeneral { get; set; }
        public int DischargeStopSpecial { get; set; }

        /// <summary>
        /// The cast keeps only the low 8 bits, so values from 0 to 255 pass unchanged.
        /// </summary>
        public byte getChargeStopGeneral() { return (byte)ChargeStopGeneral; }
        public byte getChargeStopSpecial() { return (byte)ChargeStopSpecial; }
        public byte getDischargeStopGeneral() { return (byte)DischargeStopGeneral; }
        public byte getDischargeStopSpecial() { return (byte)DischargeStopSpecial; }
    }
}
