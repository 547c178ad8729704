/*
 * Requests the charge or discharge history from the unit and keeps the latest parsed result in
 * static fields for other code to read. Each send stores its retry handle in recmd. response
 * retries on timeout through that handle and notifies the observers once, when the request is
 * finished.
 */
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;

namespace OBVELIX.Model.Command
{
    class C2_HistoryCommand : C2_RequestModelBase
    {
        /// <summary>
        /// Points to whichever record was parsed last, so after a discharge request it holds
        /// discharge data even if charge data was fetched earlier.
        /// </summary>
        public static C2_PowerHistoryData PowerHistoryData { get; set; } = new C2_PowerHistoryData();
        /// <summary>
        /// Initial buffer only; AnalyzeTelegram replaces it with the received array, so its length
        /// then follows the packet.
        /// </summary>
        public static byte[] PowerHistoryDataBytes = new byte[3 * 60];
        private static C2_PowerHistoryData ChargePowerHistoryData = new C2_PowerHistoryData();
        private static C2_PowerHistoryData DisChargePowerHistoryData = new C2_PowerHistoryData();
        /// <summary>
        /// One handle shared by all instances, so starting a second request before the first
        /// finishes replaces the handle the first request's retries use.
        /// </summary>
        private static RetryCommand recmd = null;

        /// <summary>
        /// 充電履歴
        /// </summary>
        public void sendGetChargeHistoryRequest()
        {
            Log.dlog("[C2_HistoryCommand] sendGetChargeHistoryRequest");
            // The same callback is passed twice, so the reply to a retried request is handled by
            // response again and can retry further, as far as RetryChkAndSendC2 allows.
            recmd = C2_UtilityCommand.sendGetChargeSOCHistoryRequest(response, response);
        }

        /// <summary>
        /// 放電履歴
        /// </summary>
        public void sendGetDisChargeHistoryRequest()
        {
            Log.dlog("[C2_HistoryCommand] sendGetDisChargeHistoryRequest");
            recmd = C2_UtilityCommand.sendGetDishargeSOCHistoryRequest(response, response);
        }

        /// <summary>
        /// 応答を処理
        /// </summary>
        /// <param name="packet">パケット</param>
        protected override void response(C2_Packet packet)
        {
            Log.dlog("[C2_HistoryCommand] response");
            bool isSuccess = false;
            bool retryNow = false;
            CommonCheckStatus retstatus = C2_PacketUtil.judgeUpdaterCommonError(packet);
            switch (retstatus)
            {
                case CommonCheckStatus.C2_AckResponse:
                    AnalyzeTelegram(packet);
                    isSuccess = true;
                    break;
                case CommonCheckStatus.TimeOutError:
                    // True from RetryChkAndSendC2 means another attempt was sent, so this timeout
                    // is not reported and the next reply comes back here.
                    if (recmd != null)
                        retryNow = recmd.RetryChkAndSendC2();
                    break;
                default:
                    Log.dlog("[C2_HistoryCommand] response error:" + retstatus);
                    break;
            }
            if (retryNow == false)
            {
                recmd = null;
                notifyLoadingObserver();
                notifyReceiverObserver(isSuccess, retstatus);
            }
        }

        /// <summary>
        /// 指定した電文から共有変数に情報を格納する
        /// </summary>
        /// <param name="packet">指定した電文</param>
        private void AnalyzeTelegram(C2_Packet packet)
        {
            foreach (C2_PacketCommand cmd in packet.cmdList)
            {
                Log.dlog(false, "[C2_HistoryCommand] response epc=" + cmd.epc.ToString("X2") + ", dat=" + Util.convertHexString(cmd.edt));
                switch (cmd.epc)
                {
                    case C2_TelegramDefine.EPC_F3:
                        // If the converter returns null, the previous record is kept, while the
                        // raw bytes are still replaced.
                        ChargePowerHistoryData = C2_PacketUtil.convertTelegram_F3(cmd.edt, cmd.pdc) ?? ChargePowerHistoryData;
                        PowerHistoryData = ChargePowerHistoryData;
                        PowerHistoryDataBytes = cmd.edt;
                        break;
                    case C2_TelegramDefine.EPC_F4:
                        DisChargePowerHistoryData = C2_PacketUtil.convertTelegram_F4(cmd.edt, cmd.pdc) ?? DisChargePowerHistoryData;
                        PowerHistoryData = DisChargePowerHistoryData;
                        PowerHistoryDataBytes  = cmd.edt;
                        break;

                }
            }

        }

    }
}
