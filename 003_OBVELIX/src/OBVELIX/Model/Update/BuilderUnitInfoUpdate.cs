/*
 * Reads the unit's clock for the diagnosis monitor. update asks for PID_10 (date) and PID_11
 * (time) in one CMD_21 request. response builds a fresh BuilderUnitInfoData from a CMD_22 reply,
 * swaps it into the static Data and notifies this class's observers.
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
    /// 機能 BuilderUnitInfo　診断モニタ用の本体時刻の取得（D model）
    /// </summary>
    public class BuilderUnitInfoUpdate : ObCycleUpdate
    {
        public static BuilderUnitInfoData Data { get; protected set; } = new BuilderUnitInfoData();

        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            get { return _UpdaterObservers; }
        }

        public void update()
        {
            Log.dlog(false, "[BuilderUnitInfoUpdate] update");
            updating = true;
            List<PacketCommand> list = new List<PacketCommand>();
            PacketUtil.addPacketCommand(list, PID_10);
            PacketUtil.addPacketCommand(list, PID_11);
            AdapterSender.GetInstance().sendCommand(TelegramType.TType_CMD21_BuilderUnitInfoUpdate, CMD_21, list, response);
        }

        private void response(Packet packet)
        {
            CommonCheckStatus status = PacketUtil.judgeUpdaterCommonError(packet);
            bool valid = false;
            if (status == CommonCheckStatus.NoError && packet.cmd == CMD_22)
            {
                BuilderUnitInfoData d = new BuilderUnitInfoData();
                DateTime date = DateTime.MinValue;
                // Order matters here: PID_11's minutes are added to the date from PID_10. A time
                // item that comes before the date, or arrives with no date, counts from
                // DateTime.MinValue. Items with zero length are skipped.
                foreach (PacketCommand c in packet.cmdList)
                {
                    if (c.len == 0) continue;
                    // Byte 0 is the year past 2000, and bytes 1 and 2 are the month and day. A
                    // month or day out of range makes the DateTime constructor throw.
                    if (c.pid == PID_10) date = new DateTime(2000 + c.dat[0], c.dat[1], c.dat[2]);
                    if (c.pid == PID_11) d.McuSysDate = date.AddMinutes(PacketUtil.getUint(c.dat, 0, 2));
                }
                Data = d;
                valid = true;
            }
            else if (status == CommonCheckStatus.NoError && packet.cmd == CMD_EF)
            {
                status = CommonCheckStatus.PairingUnsolved;
            }
            updating = false;
            notifyUpdaterObserver(valid, status);
        }
    }
}
