/*
 * Holds the unit clock as a DateTime, and the getters split it into telegram bytes.
 */
using System;
using OBVELIX.Model.Telegram;

namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 本体時刻設定（年は BASE_YEAR からのオフセット、125 = 2025）
    /// </summary>
    public class C2_UnitClockSetting
    {
        public DateTime UnitClockDate { get; set; }

        /// <summary>
        /// The year byte is the offset from BASE_YEAR. The cast keeps only the low 8 bits, so the
        /// offset must be between 0 and 255 to survive.
        /// </summary>
        public byte getUnitClock_Year() { return (byte)(UnitClockDate.Year - C2_TelegramDefine.BASE_YEAR); }
        public byte getUnitClock_Month() { return (byte)UnitClockDate.Month; }
        public byte getUnitClock_Day() { return (byte)UnitClockDate.Day; }
        public byte getUnitClock_Hour() { return (byte)UnitClockDate.Hour; }
        public byte getUnitClock_Minute() { return (byte)UnitClockDate.Minute; }
    }
}
