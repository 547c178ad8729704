/*
 * Reads and sets the unit clock over the second-generation protocol, without a loading indicator.
 * sendMCUTimeGet issues an F7 user-setting read whose reply and resend both go to responseTimeGet.
 * responseTimeGet takes the clock from a full-size F7 block in an ACK reply and then always falls
 * through to response. sendChangeClock writes only the clock bytes of an F7 write template. On
 * timeout, response resends through the stored RetryCommand up to RETRY_MAX times; otherwise it
 * clears that command and hands the packet to BasicResponseProces.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// C2 時刻自動調整：本体時計（F7 の 0x2B-0x2F）の読み出しと設定。ローディング表示なし。
    /// </summary>
    class C2_AutoTimeSyncCommand : C2_RequestModelBaseBackGround
    {
        /// <summary>
        /// This instance's own observer list, returned through the overridden ReceiverObservers.
        /// </summary>
        private readonly List<IObReceiver> _ReceiverObservers = new List<IObReceiver>();
        protected override List<IObReceiver> ReceiverObservers
        {
            get { return _ReceiverObservers; }
        }

        /// <summary>受信した本体時刻（時計が未設定なら DateTime.MinValue）</summary>
        public DateTime RecvMcuTime { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// The request now waiting for a reply. It is replaced on each send and cleared once a
        /// final result is reported.
        /// </summary>
        private RetryCommand recmd = null;

        /// <summary>
        /// 本体時刻の取得
        /// </summary>
        public void sendMCUTimeGet()
        {
            Log.dlog("[C2_AutoTimeSyncCommand] sendMCUTimeGet");
            // responseTimeGet is passed as both reply handler and retry handler, so the reply to a
            // resent read is parsed the same way.
            recmd = C2_UtilityCommand.sendGetUserSettingInfo(responseTimeGet, responseTimeGet);
        }

        /// <summary>
        /// 本体時刻の設定（分まで）
        /// </summary>
        public void sendChangeClock(DateTime time)
        {
            Log.dlog("[C2_AutoTimeSyncCommand] sendChangeClock " + time.ToString("yyyy/MM/dd HH:mm"));
            // C2_UnitClockSetting splits the DateTime into the single bytes written below. Seconds
            // are not sent.
            C2_UnitClockSetting clock = new C2_UnitClockSetting() { UnitClockDate = time };
            // The template has the common area filled and every other byte set to INVALID_VALUE,
            // so only the five clock bytes change on the unit.
            byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_YEAR] = clock.getUnitClock_Year();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_MONTH] = clock.getUnitClock_Month();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_DAY] = clock.getUnitClock_Day();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_HOUR] = clock.getUnitClock_Hour();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_MINUTE] = clock.getUnitClock_Minute();
            // The write reply has nothing to parse, so it goes straight to response.
            recmd = C2_UtilityCommand.sendChangeClock(sendDat, response);
        }

        private void responseTimeGet(C2_Packet packet)
        {
            if (C2_PacketUtil.judgeUpdaterCommonError(packet) == CommonCheckStatus.C2_AckResponse)
            {
                foreach (C2_PacketCommand cmd in packet.cmdList)
                {
                    // The clock is read only from an F7 block of exactly the expected size. A
                    // shorter block leaves RecvMcuTime unchanged.
                    if (cmd.epc == C2_TelegramDefine.EPC_F7 && cmd.pdc == C2_TelegramDefine.TELEGRAM_DATA_SIZE_F7)
                    {
                        // getClock returns null when the clock bytes do not form a time, and that
                        // case is stored as DateTime.MinValue.
                        RecvMcuTime = C2_PacketUtil.getClock(cmd.edt, C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_YEAR) ?? DateTime.MinValue;
                    }
                }
            }
            // Every reply, including errors and timeouts, continues to response so that a resend
            // or the observer notification still happens.
            response(packet);
        }

        protected override void response(C2_Packet packet)
        {
            // On a timeout with resends left, the request goes out again and nothing is reported
            // yet. The next reply re-enters through the stored retry handler.
            if (C2_PacketUtil.judgeUpdaterCommonError(packet) == CommonCheckStatus.TimeOutError
                && recmd != null && recmd.RetryChkAndSendC2())
            {
                return;
            }
            // Cleared so that a later timeout cannot resend an old request.
            recmd = null;
            BasicResponseProces(packet);
        }
    }
}
