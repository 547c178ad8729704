/*
 * Holds a unit's settings: four timer windows, state-of-charge bounds, feature flags and a current
 * setting, with defaults that apply until they are overwritten. TimerSetting converts each window
 * to and from a 5-byte record via PacketUtil: byte 0 is the enable flag, bytes 1–2 hold the start
 * as minutes past midnight, and bytes 3–4 hold the end the same way.
 */
using System;
using OBVELIX.Model.Telegram;

namespace OBVELIX.DataModel
{
    public class TimerSetting
    {
        public bool Enable { get; set; }
        public DateTime StartTime { get; set; } = new DateTime(2018, 1, 1, 0, 0, 0);
        public DateTime EndTime { get; set; } = new DateTime(2018, 1, 1, 0, 10, 0);
        /// <summary>
        /// Needs at least 5 bytes. Only a value of exactly 1 enables the timer. Times are built on
        /// the default DateTime date, so a stored 90 becomes 01:30.
        /// </summary>
        public static TimerSetting setTimerConfig(byte[] dat)
        {
            TimerSetting t = new TimerSetting();
            t.Enable = dat[0] == 1;
            t.StartTime = new DateTime().AddMinutes(PacketUtil.getUint(dat, 1, 2));
            t.EndTime = new DateTime().AddMinutes(PacketUtil.getUint(dat, 3, 2));

            return (t);
        }

        public byte[] getByteData()
        {
            byte[] byte_array = new byte[5];

            byte_array[0] = (byte)(Enable ? 0x01 : 0x00);
            // Only hour and minute are written, so the date part is dropped; 01:30 encodes as
            // 1*60+30 = 90. The defaults encode as 0 and 10.
            PacketUtil.setUint(byte_array, 1, 2, StartTime.Hour * 60 + StartTime.Minute);
            PacketUtil.setUint(byte_array, 3, 2, EndTime.Hour * 60 + EndTime.Minute);
            return byte_array;
        }




    }


    public class UnitSettingData : BaseData
    {
        public TimerSetting CHGTimer { get; set; } = new TimerSetting();
        public TimerSetting DCHTimer1 { get; set; } = new TimerSetting();
        public TimerSetting DCHTimer2 { get; set; } = new TimerSetting();
        public TimerSetting GrnTimer { get; set; } = new TimerSetting();
        public int UpperSOC { get; set; } = 100;
        public int LowerSOC { get; set; } = 10;
        public int ECHONETEn { get; set; } = 1;
        public bool AddCHGEn { get; set; } = false;
        public bool PVChgEn { get; set; } = false;
        public bool DisKeyExec { get; set; } = false;
        public bool PRDCHConEn { get; set; } = false;
        public bool SilentMode { get; set; } = false;
        public int CurrentSetting { get; set; } = 2000;

        public DateTime McuSysDate { get; set; } = new DateTime();
        public bool MainStateEnable
        {
            get;
            set;
        } = true;
    }


    public class UnitTimeUpdateSetting
    {
        public bool Enable { get; set; } = false;
        /// <summary>
        /// Defaults to the local time at which the object is constructed.
        /// </summary>
        public DateTime UpdateTime { get; set;} = DateTime.Now;

    }
}
