/*
 * Sends an operation-mode change and reports the reply. A timed-out request is retried through the
 * static recmd handle before the common response handling takes over.
 */
using System;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;

namespace OBVELIX.Model.Command
{
    class C2_StatusCommand : C2_RequestModelBase
    {
        private static RetryCommand recmd = null;

        public C2_StatusCommand()
        {

        }

        /// <summary>
        /// モード設定要求
        /// </summary>
        public void sendModeChange(int mode)
        {
            Log.dlog("[C2_StatusCommand] sendModeChange mode=" + mode);
            Byte[] sendDat = C2_UtilityCommand.createSetOperationRequestBase();
            // The mode is cast to one byte at the operation request index, so values above 255
            // keep only their low 8 bits.
            sendDat[C2_TelegramDefine.TELEGRAMF1_OPERATION_REQUEST] = (Byte)mode;
            recmd = C2_UtilityCommand.sendOperationRequest(sendDat, response);
        }

        /// <summary>
        /// 応答を処理
        /// </summary>
        /// <param name="packet">パケット</param>
        protected override void response(C2_Packet packet)
        {
            Log.dlog("[C2_StatusCommand] response");
            bool retryNow = false;
            // judgeUpdaterCommonError only decides whether to retry; the status sent to the
            // observers comes from BasicResponseProces, which checks the packet again with the
            // common receiver processing.
            CommonCheckStatus retstatus = C2_PacketUtil.judgeUpdaterCommonError(packet);
            if (retstatus == CommonCheckStatus.TimeOutError)
            {
                if (recmd != null)
                    retryNow = recmd.RetryChkAndSendC2();
            }
            if (retryNow == false)
            {
                recmd = null;
                BasicResponseProces(packet);
                //処理終了
            }
        }

    }
}
