/*
 * Requests the adapter's operation mode with command CMD_21 carrying a single PID_28 entry, and
 * records in the shared Data whether the main state is enabled. update builds the request, keeps a
 * RetryCommand copy of it and sends it with response as the callback. response checks for common
 * errors and parses an ACK. An invalid result triggers a resend through the retry command. Only
 * once no retry is pending does it clear the busy flag, notify the static observer list and raise
 * Notify.
 */
using System;
using System.Collections.Generic;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.TelegramDefine;
using OBVELIX.Model.Update;
using OBVELIX.Common;


namespace OBVELIX.Model.Update
{
    /// <summary>
    /// 機能 Default　デフォルト情報の取得
    /// </summary>
    class DefaultUpdate : ObCycleUpdate
    {
        /// <summary>
        /// 最新情報を返します。
        /// </summary>
        public static DefaultData Data { get; protected set; } = new DefaultData();
        /// <summary>
        /// Static, so subscribers hear from every instance; it fires right after observers are
        /// notified, once no retry is pending.
        /// </summary>
        public static event EventHandler Notify;
        /// <summary>
        /// リトライ用コマンド
        /// </summary>
        private RetryCommand recmd;

        /// <summary>
        /// UpdaterObserverリスト
        /// </summary>
        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            get { return _UpdaterObservers; }
        }

        /// <summary>
        /// アップデート
        /// </summary>
        public void update()
        {
            Log.dlog(false, "[DefaultUpdate] update");
            updating = true;
            List<PacketCommand> list = new List<PacketCommand>();
            PacketUtil.addPacketCommand(list, PID_28);   // Mainモード
            // Built with the same type, command, packet list and callback as the send below, so a
            // retry repeats the identical request.
            recmd = new RetryCommand(TelegramType.TType_CMD21_DefaultUpdate, CMD_21, list, response, 20, 0);
            AdapterSender.GetInstance().sendCommand(TelegramType.TType_CMD21_DefaultUpdate, CMD_21, list, response, 20);
        }

        /// <summary>
        /// コールバック関数
        /// </summary>
        /// <param name="packet">返信パケット</param>
        private void response(Packet packet)
        {
            Log.dlog(false, "[DefaultUpdate] response");

            // _packetの判定
            bool validDatum = true;   // データ値としては有効か
            bool retrying = false;
            // Any common error marks the datum invalid and skips parsing; the status is passed on
            // to observers unless a retry follows.
            CommonCheckStatus status = PacketUtil.judgeUpdaterCommonError(packet);
            if (status != CommonCheckStatus.NoError)
            {
                validDatum = false;
            }
            else
            {
                switch (packet.cmd)
                {
                    case CMD_22:  // ACK
                        validDatum = true;
                        foreach (PacketCommand command in packet.cmdList)
                        {
                            Log.dlog(false, "[DefaultUpdate] response pid=" + command.pid.ToString("X2") + ", dat=" + Util.convertHexString(command.dat));
                            switch (command.pid)
                            {
                                // Session info is accepted but not stored.
                                case PID_1C: // セッション情報
                                    break;
                                case PID_28:  // オペレーションモードヘンコウ 正常動作モード1
                                    {
                                        bool enable = true;
                                        // Only the first data byte is read, so dat needs at least
                                        // one byte. For example, 0x04 sets MainStateEnable false,
                                        // while 0x01 or any value outside 0x03–0x06 leaves it
                                        // true.
                                        switch (command.dat[0])
                                        {
                                            case 0x03:
                                            case 0x04:
                                            case 0x05:
                                            case 0x06:
                                                enable = false;
                                                break;

                                            default:
                                                break;
                                        }

                                        Data.MainStateEnable = enable;
                                    }
                                    break;
                                default:
                                    Log.errlog("[DefaultUpdate] response pid=" + command.pid.ToString("X2") + " uncontroled.");
                                    break;
                            }
                        }
                        break;
                    case CMD_23:  // COND
                        // A COND reply counts as invalid and triggers a retry, with the status
                        // still NoError.
                        validDatum = false;
                        break;
                    case CMD_EF:  // アサインレス
                        validDatum = false;
                        // PairingUnsolved reaches observers only if no retry is sent; a later
                        // response recomputes the status.
                        status = CommonCheckStatus.PairingUnsolved;
                        break;
                    // Any other command keeps validDatum true, so observers get a valid NoError
                    // result and Data stays unchanged.
                    default:
                        break;
                }
            }
            if (false == validDatum)
            {
                // A true result means a resend went out, so updating stays set and notification
                // waits for the next response.
                retrying = recmd.RetryChkAndSend();
            }
            if (false == retrying)
            {
                // 更新終了
                updating = false;
                notifyUpdaterObserver(validDatum, status);// 更新完了通知
                Notify?.Invoke(this, EventArgs.Empty);
            }
        }
    }

}
