/*
 * Polls the unit's settings. update sends one CMD_21 request for every pid in RequestPids, and
 * response checks the reply like the other D-model updaters. On CMD_22, ParseUnitSetting builds a
 * new UnitSettingData that replaces the static Data before this class's observers are notified.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.TelegramDefine;

namespace OBVELIX.Model.Update
{
    /// <summary>
    /// 機能 UnitSetting　本体設定の取得（D model）
    /// </summary>
    public class UnitSettingUpdate : ObCycleUpdate
    {
        public static UnitSettingData Data { get; protected set; } = new UnitSettingData();

        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            get { return _UpdaterObservers; }
        }

        /// <summary>
        /// 0x10 precedes 0x11 here because ParseUnitSetting needs the date item before the time
        /// item in the reply.
        /// </summary>
        private static readonly byte[] RequestPids =
            { 0x10, 0x11, 0x21, 0x22, 0x23, 0x24, 0x12, 0x13, 0x2D, 0x29, 0x18, 0x15, 0x16, 0x17, 0x14, 0x28 };

        public void update()
        {
            Log.dlog(false, "[UnitSettingUpdate] update");
            updating = true;
            List<PacketCommand> list = new List<PacketCommand>();
            foreach (byte pid in RequestPids)
            {
                PacketUtil.addPacketCommand(list, pid);
            }
            AdapterSender.GetInstance().sendCommand(TelegramType.TType_CMD21_UnitSettingUpdate, CMD_21, list, response);
        }

        /// <summary>
        /// On a clean reply, CMD_23 and CMD_EF become CanStoppage and PairingUnsolved.
        /// </summary>
        private void response(Packet packet)
        {
            CommonCheckStatus status = PacketUtil.judgeUpdaterCommonError(packet);
            bool valid = false;
            if (status == CommonCheckStatus.NoError)
            {
                switch (packet.cmd)
                {
                    case CMD_22:
                        Data = ParseUnitSetting(packet);
                        valid = true;
                        break;
                    case CMD_23:
                        status = CommonCheckStatus.CanStoppage;
                        break;
                    case CMD_EF:
                        status = CommonCheckStatus.PairingUnsolved;
                        break;
                }
            }
            updating = false;
            notifyUpdaterObserver(valid, status);
        }

        /// <summary>0x22 reply to UnitSettingData (timers: 5 bytes, see TimerSetting).</summary>
        public static UnitSettingData ParseUnitSetting(Packet packet)
        {
            UnitSettingData d = new UnitSettingData();
            DateTime date = DateTime.MinValue;
            foreach (PacketCommand c in packet.cmdList)
            {
                // Zero-length items are skipped and leave the field as UnitSettingData starts it.
                if (c.len == 0) continue;
                switch (c.pid)
                {
                    // Byte 0 is years past 2000, and bytes 1 and 2 are month and day. 0x11's
                    // minutes are then added, so 90 gives 01:30 on that day.
                    case 0x10: date = new DateTime(2000 + c.dat[0], c.dat[1], c.dat[2]); break;
                    case 0x11: d.McuSysDate = date.AddMinutes(PacketUtil.getUint(c.dat, 0, 2)); break;
                    // Each timer item's bytes are handed whole to TimerSetting.setTimerConfig.
                    case 0x21: d.CHGTimer = TimerSetting.setTimerConfig(c.dat); break;
                    case 0x22: d.DCHTimer1 = TimerSetting.setTimerConfig(c.dat); break;
                    case 0x23: d.DCHTimer2 = TimerSetting.setTimerConfig(c.dat); break;
                    case 0x24: d.GrnTimer = TimerSetting.setTimerConfig(c.dat); break;
                    case 0x12: d.LowerSOC = c.dat[0]; break;
                    case 0x13: d.UpperSOC = c.dat[0]; break;
                    // ECHONETEn keeps the raw byte rather than a flag.
                    case 0x2D: d.ECHONETEn = c.dat[0]; break;
                    // These flags are true only for the byte 1; 0 and 2 both read as false.
                    case 0x29: d.AddCHGEn = c.dat[0] == 1; break;
                    case 0x18: d.PVChgEn = c.dat[0] == 1; break;
                    case 0x15: d.DisKeyExec = c.dat[0] == 1; break;
                    case 0x16: d.PRDCHConEn = c.dat[0] == 1; break;
                    case 0x17: d.SilentMode = c.dat[0] == 1; break;
                    case 0x14: d.CurrentSetting = PacketUtil.getInt(c.dat, 0, 2); break;
                    // True when the main state lies outside 3 to 6: 2 and 7 give true, 3 through 6
                    // give false.
                    case 0x28: d.MainStateEnable = c.dat[0] < 0x03 || c.dat[0] > 0x06; break;
                }
            }
            return d;
        }
    }
}
