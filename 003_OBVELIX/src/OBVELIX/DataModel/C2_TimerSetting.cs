/*
 * Holds one C2 timer entry: enable, run kind, repeat days, and begin and end times. Each getter
 * turns one field into a byte of the 7-byte block, taking enum values directly from their byte
 * base.
 */
using System;

namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 タイマー設定 1 件（F2 の 7 バイトブロック）
    /// </summary>
    public class C2_TimerSetting
    {
        /// <summary>運転種別</summary>
        public enum SOCKind : byte
        {
            /// <summary>
            /// Unknown is 0 and is the property default, so a new timer has no run kind.
            /// </summary>
            Unknown = 0,
            Charge = 1,
            Discharge = 2,
        }

        /// <summary>繰り返し曜日（bit n = DayOfWeek n、日曜 = bit 0）</summary>
        [Flags]
        public enum DayOfWeekFlags : byte
        {
            /// <summary>
            /// The flags combine by OR: Monday | Friday is 0x22, and Non means no day is set.
            /// </summary>
            Non = 0x00,
            Sunday = 0x01,
            Monday = 0x02,
            Tuesday = 0x04,
            Wednesday = 0x08,
            Thursday = 0x10,
            Friday = 0x20,
            Saturday = 0x40,
        }

        public bool TimerEnable { get; set; }
        public SOCKind Kind { get; set; } = SOCKind.Unknown;
        public DayOfWeekFlags DayOfWeek { get; set; } = DayOfWeekFlags.Non;
        public int BeginHour { get; set; }
        public int BeginMinute { get; set; }
        public int EndHour { get; set; }
        public int EndMinute { get; set; }

        /// <summary>
        /// Enable becomes 1 or 0; the hour and minute getters cast with no range check.
        /// </summary>
        public byte getTimerEnable() { return (byte)(TimerEnable ? 0x01 : 0x00); }
        public byte getKind() { return (byte)Kind; }
        /// <summary>
        /// Returns the combined flags byte, for example 0x41 for Sunday and Saturday.
        /// </summary>
        public byte getDayOfWeek() { return (byte)DayOfWeek; }
        public byte getBeginHour() { return (byte)BeginHour; }
        public byte getBeginMinute() { return (byte)BeginMinute; }
        public byte getEndHour() { return (byte)EndHour; }
        public byte getEndMinute() { return (byte)EndMinute; }
    }
}
