/**
  * @file   AppSettingCommand.cs
  * @brief  iOSアプリ設定前状態取得用コマンドクラス定義
 */ 
using System.Collections.Generic;
using System.Resources;

namespace OBVELIX.Model.Command
{
    // アプリ設定コマンド実行クラス
    class AppSettingCommand : RequestResponseModelBase
    {
        /// <summary>
        /// The pairing delete's retry; the status request has its own, so each handler retries its
        /// own command.
        /// </summary>
        private RetryCommand recmd;
        private RetryCommand recmdStatus;

        /// <summary>
        /// iOS初期設定アプリペアリング削除コマンド送信処理
        /// </summary>
        public bool sendPairingDelete(byte uniq_id)
        {
            Common.Log.dlog("[AppSettingCommand] sendPairingDelete");

            // Four-byte parameter for PID 1B, one flag byte per slot; all bytes start at zero so
            // at most one flag is set.
            byte[] pid_dat = new byte[4];

            pid_dat[0] = 0x00;
            pid_dat[1] = 0x00;
            pid_dat[2] = 0x00;
            pid_dat[3] = 0x00;

            // Only uniq_id 1 to 4 selects a slot. For example, uniq_id 3 sets pid_dat[2], giving
            // 00 00 01 00. A value of 0 or above 4 leaves all four bytes zero, and the command is
            // still sent.
            if(uniq_id > 0 && uniq_id <= 4)
            {
                pid_dat[uniq_id - 1] = 0x01;
            }

            // コマンドパラメータ編集
            List<OBVELIX.Model.Telegram.PacketCommand> PairingDeleteCommandData = BuildBasicCommand(null, Telegram.TelegramDefine.PID_1B, pid_dat);

            // Kept in the field so that response can call RetryChkAndSend on it after a failure.
            // It is built from the same command type, CMD F1, parameter list and handler that are
            // sent just below.
            recmd = new RetryCommand(Telegram.TelegramDefine.TelegramType.TType_CMDF1_SendPairingDelete,
                                Telegram.TelegramDefine.CMD_F1,
                                PairingDeleteCommandData,
                                new Telegram.ResponseHandler(response),
                                50,
                                1);

            // クライアントへコマンド送信
            OBVELIX.Model.Telegram.AdapterSender.GetInstance().sendCommand(OBVELIX.Model.Telegram.TelegramDefine.TelegramType.TType_CMDF1_SendPairingDelete,
                                Telegram.TelegramDefine.CMD_F1,
                                PairingDeleteCommandData,
                                new Telegram.ResponseHandler(response),
                                50);
            // The result of the send is not checked here; success or failure reaches the observers
            // later through response.
            return true;
        }

        /// <summary>
        /// 状態取得コマンド送信処理
        /// </summary>
        /// <returns></returns>
        public bool sendGetStatus()
        {
            // CMD F4 carries no parameters, so both the retry object and the send get a null
            // command list. Each call replaces recmdStatus before sending.
            Common.Log.dlog("[AppSettingCommand] sendGetStatus");

            // パケットパラメータ設定
            recmdStatus = new RetryCommand(OBVELIX.Model.Telegram.TelegramDefine.TelegramType.TType_CMDF4_SendGetStatus,
                                Telegram.TelegramDefine.CMD_F4,
                                null,
                                new Telegram.ResponseHandler(responseGetStatus),
                                50,
                                12);

            // クライアントへコマンド送信
            Model.Telegram.AdapterSender.GetInstance().sendCommand(OBVELIX.Model.Telegram.TelegramDefine.TelegramType.TType_CMDF4_SendGetStatus,
                                Telegram.TelegramDefine.CMD_F4,
                                null,
                                new Telegram.ResponseHandler(responseGetStatus),
                                50);
            // Always true; the outcome arrives later through responseGetStatus.
            return true;
        }

        /// <summary>
        /// ペアリング削除応答処理
        /// </summary>
        /// <param name="packet">応答パケット</param>
        protected override void response(Telegram.Packet packet)
        {
            Common.Log.dlog("[AppSettingCommand] response");
            // responsestatus starts true and is cleared only by a timeout or by a PID F0 entry in
            // an F3 reply. checkStatus starts as the common judgement and is overwritten by the
            // cases below.
            bool responsestatus = true;
            bool retry = false;
            // Only a TimeOutError result is handled specially here. Any other result is kept as
            // checkStatus unless the command code matches EF, F2 or F3.
            Common.Constants.CommonCheckStatus checkStatus = Model.Telegram.PacketUtil.judgeUpdaterCommonError(packet);

            if (checkStatus == Common.Constants.CommonCheckStatus.TimeOutError)
            {
                // 無応答の場合（リトライオーバー時）の処理
                responsestatus = false;
                // A timeout is passed to the observers as InitFail with a false status.
                checkStatus = Common.Constants.CommonCheckStatus.InitFail;
            }
            else
            {
                switch (packet.cmd)
                {
                    // EF and F2 replies are both treated as completion, and responsestatus stays
                    // true.
                    case Telegram.TelegramDefine.CMD_EF:
                    case Telegram.TelegramDefine.CMD_F2:
                        checkStatus = Common.Constants.CommonCheckStatus.InitRequestComplete;
                        break;
                    // F3 is the error reply. Every entry in cmdList is logged, but only PID F0
                    // entries change the outcome.
                    case Telegram.TelegramDefine.CMD_F3:
                        // エラーの場合（基本エラー）の処理
                        // 詳細ステータスチェック
                        foreach (OBVELIX.Model.Telegram.PacketCommand cmd in packet.cmdList)
                        {
                            Common.Log.dlog(false, "[AppSettingCommand] InitSetting error response pid="
                                           + cmd.pid.ToString("X2") + ", dat=" + OBVELIX.Common.Util.convertHexString(cmd.dat));
                            switch (cmd.pid)
                            {
                                case Telegram.TelegramDefine.PID_F0:

                                    // 共通エラーの場合（応答ステータスエラー）の処理
                                    switch (cmd.dat[0])
                                    {
                                        case 0x02:      // 02:処理中
                                            responsestatus = false;
                                            if (checkStatus != Common.Constants.CommonCheckStatus.InitRequestAdapterError)
                                            {
                                                checkStatus = Common.Constants.CommonCheckStatus.InitRequestAdapterError;
                                            }
                                            break;
                                        case 0x03:      // 03:アダプタビジー
                                            responsestatus = false;
                                            if (checkStatus != Common.Constants.CommonCheckStatus.InitRequestProcError)
                                            {
                                                checkStatus = Common.Constants.CommonCheckStatus.InitRequestProcError;
                                            }
                                            break;
                                        default:
                                            responsestatus = false;
                                            if (checkStatus != Common.Constants.CommonCheckStatus.InitRequestAdapterError)
                                            {
                                                checkStatus = Common.Constants.CommonCheckStatus.InitRequestAdapterError;
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }
                        break;
                    // Any other command code leaves responsestatus true and keeps the common
                    // judgement as checkStatus.
                    default:
                        break;
                }
            }

            // 応答ステータスエラーの場合で、リトライの実行が可能な場合は
            if ((!responsestatus) && recmd.RetryChkAndSend())
            {
                // リトライコマンドを送信
                retry = true;
            }

            // 状態取得応答シーケンス完了の場合
            if (!retry)
            {
                // This point is reached on success, or on failure once RetryChkAndSend has
                // returned false. The loading observer is notified before the receiver observer
                // gets the final status.
                notifyLoadingObserver();

                // Viewへレスポンスがあったことを通知
                notifyReceiverObserver(responsestatus, checkStatus);
            }
        }


        /// <summary>
        /// 状態取得応答処理
        /// </summary>
        /// <param name="packet">応答パケット</param>
        protected void responseGetStatus(Telegram.Packet packet)
        {
            Common.Log.dlog("[AppSettingCommand] responseGetStatus");
            bool responsestatus = true;
            bool retry = false;
            // Unlike response, this handler retries only when there is no reply at all. A status
            // error that the adapter reports is passed straight to the observers.
            bool timeOutFlg = false;            // リトライ回数オーバー発生でtrue

            Common.Constants.CommonCheckStatus checkStatus = Model.Telegram.PacketUtil.judgeUpdaterCommonError(packet);

            if (checkStatus == Common.Constants.CommonCheckStatus.TimeOutError)
            {
                // 無応答の場合（リトライオーバー時）の処理
                responsestatus = false;
                // As in response, a timeout is reported as InitFail with a false status. The flag
                // also enables the retry check further down.
                checkStatus = Common.Constants.CommonCheckStatus.InitFail;

                // 継続でリトライ回数オーバーの場合
                timeOutFlg = true;
            }
            else
            {
                switch (packet.cmd)
                {
                    // Only an F5 reply is examined. Within it, only a PID F3 entry carries the
                    // status byte.
                    case Telegram.TelegramDefine.CMD_F5:
                        foreach (OBVELIX.Model.Telegram.PacketCommand cmd in packet.cmdList)
                        {
                            Common.Log.dlog(false, "[AppSettingCommand] InitSetting GetState response pid="
                                           + cmd.pid.ToString("X2") + ", dat=" + OBVELIX.Common.Util.convertHexString(cmd.dat));
                            switch (cmd.pid)
                            {
                                case Telegram.TelegramDefine.PID_F3:
                                    // Status byte values: 00 gives InitStatusRequestComplete, 01
                                    // or any unknown value gives InitStatusRequestError with a
                                    // false status, and 02 gives InitStatusResuestRun. If several
                                    // F3 entries are present, the last one decides checkStatus,
                                    // although an earlier error leaves responsestatus false.
                                    switch (cmd.dat[0])
                                    {
                                        case 0x00:       // 完了
                                            checkStatus = Common.Constants.CommonCheckStatus.InitStatusRequestComplete;
                                            break;
                                        case 0x01:      // 状態取得エラー
                                            responsestatus = false;
                                            checkStatus = Common.Constants.CommonCheckStatus.InitStatusRequestError;
                                            break;
                                        // The 02 (in progress) state keeps responsestatus true, so
                                        // observers receive a successful response carrying the
                                        // running status rather than an error.
                                        case 0x02:      // 算出中
                                            checkStatus = Common.Constants.CommonCheckStatus.InitStatusResuestRun;
                                            break;
                                        default:
                                            responsestatus = false;
                                            checkStatus = Common.Constants.CommonCheckStatus.InitStatusRequestError;
                                            break;
                                    }
                                    break;
                            }
                        }
                        break;
                    // Other command codes keep responsestatus true along with the common
                    // judgement.
                    default:
                        break;
                }
            }

            // recmdStatus is consulted only here, after a timeout. It is the object that the
            // latest sendGetStatus created.
            if (timeOutFlg)
            {
                // リトライの実行が可能な場合は
                if (recmdStatus.RetryChkAndSend())
                {
                    // リトライコマンドを送信
                    retry = true;
                }
            }

            // 状態取得応答シーケンス完了の場合
            if (!retry)
            {
                // Observers are notified once per sequence, either after a non-timeout reply or
                // after a timeout with no retry left. Loading is cleared first, then the receiver
                // gets the status.
                notifyLoadingObserver();

                // Viewへレスポンスがあったことを通知
                notifyReceiverObserver(responsestatus, checkStatus);
            }
        }
    }
}
