/*
 * Reads and sets the unit clock over the first-generation protocol. sendMCUTimeGet asks for date,
 * minutes and main state in one CMD_21 frame and sends the reply to responseTime. responseTime
 * rebuilds RecvMcuTime and isMainStateEnable before the shared BasicResponseProces clears loading
 * and notifies observers. sendChangeClock writes date and minutes with CMD_31 and reports through
 * response alone. Callers should read the two properties only after the observer is notified,
 * because they are set during reply handling.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.Model.Telegram;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.TelegramDefine;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// 本体時刻の取得・設定（D model）: date pid 0x10 [yy-2000, mm, dd], time pid 0x11 minutes
    /// since 0:00, main state pid 0x28.
    /// </summary>
    public class AutoTimeSyncCommand : RequestResponseModelBase
    {
        /// <summary>
        /// Holds default(DateTime) until a CMD_22 reply is parsed, and keeps its last value when a
        /// later reply fails to parse.
        /// </summary>
        public DateTime RecvMcuTime { get; private set; }
        /// <summary>Main state 0x03-0x06 does not allow a clock change.</summary>
        public bool isMainStateEnable { get; private set; }

        public void sendMCUTimeGet()
        {
            Log.dlog("[AutoTimeSyncCommand] sendMCUTimeGet");
            // BuildBasicCommand creates the list on the first call and appends to it on the next
            // two, so date, time and main state go out as one request with no data.
            List<PacketCommand> list = BuildBasicCommand(null, PID_10, null);
            BuildBasicCommand(list, PID_11, null);
            BuildBasicCommand(list, PID_28, null);
            AdapterSender.GetInstance().sendCommand(TelegramType.TType_CMD21_TimeUpdate, CMD_21, list, responseTime);
        }

        public void sendChangeClock(DateTime time)
        {
            Log.dlog("[AutoTimeSyncCommand] sendChangeClock " + time.ToString("yyyy/MM/dd HH:mm"));
            // The year goes out as an offset from 2000 in one byte, followed by month and day.
            List<PacketCommand> list = BuildBasicCommand(null, PID_10, new byte[] { (byte)(time.Year - 2000), (byte)time.Month, (byte)time.Day });
            // Time of day goes out as minutes since midnight in 2 bytes; for example 14:35 is
            // 14*60+35 = 875.
            BuildBasicCommand(list, PID_11, PacketUtil.setUint(new byte[2], 0, 2, time.Hour * 60 + time.Minute));
            AdapterSender.GetInstance().sendCommand(TelegramType.TType_CMD31_SendChangeClock, CMD_31, list, response);
        }

        protected override void response(Packet packet)
        {
            BasicResponseProces(packet);
        }

        private void responseTime(Packet packet)
        {
            if (packet != null && packet.cmd == CMD_22)
            {
                try
                {
                    // The parse starts from the previous day so that a reply without PID_10 still
                    // yields a time on the last known date.
                    DateTime date = RecvMcuTime.Date;
                    uint minutes = 0;
                    foreach (PacketCommand c in packet.cmdList)
                    {
                        switch (c.pid)
                        {
                            // A short or out-of-range dat array throws here and lands in the catch
                            // below.
                            case PID_10: date = new DateTime(2000 + c.dat[0], c.dat[1], c.dat[2]); break;
                            case PID_11: minutes = PacketUtil.getUint(c.dat, 0, 2); break;
                            // Main states 0x03 through 0x06 forbid a clock change. For example
                            // 0x02 gives true and 0x04 gives false. A reply without PID_28 leaves
                            // the previous flag.
                            case PID_28: isMainStateEnable = c.dat[0] < 0x03 || c.dat[0] > 0x06; break;
                        }
                    }
                    // For example, with minutes 875 the result is 14:35 on the parsed date.
                    RecvMcuTime = date.AddMinutes(minutes);
                }
                catch (Exception ex)
                {
                    // On a parse failure the method clears loading and reports failure with status
                    // Non, then returns without BasicResponseProces, so RecvMcuTime keeps its old
                    // value.
                    Log.exlog(ex, "[AutoTimeSyncCommand] responseTime");
                    notifyLoadingObserver();
                    notifyReceiverObserver(false, CommonCheckStatus.Non);
                    return;
                }
            }
            // A null packet (no reply) and replies other than CMD_22 also reach this shared status
            // mapping.
            BasicResponseProces(packet);
        }
    }
}
