using System;
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// Base of the first-generation (D model) requests (twin of C2_RequestModelBase): every result
    /// clears the loading indicator before notifying observers.
    /// </summary>
    public abstract class RequestResponseModelBase : ObLoadingInvisible
    {
        /// <summary>
        /// 応答を処理
        /// </summary>
        protected abstract void response(Packet packet);

        /// <summary>
        /// No reply: TimeOutError; 0x22/0x32 (ACK): success; 0xEF (assignless): PairingUnsolved;
        /// 0x23/0x33 (COND): CanStoppage.
        /// </summary>
        protected void BasicResponseProces(Packet packet)
        {
            Log.dlog("[RequestResponseModelBase] BasicResponseProces");
            CommonCheckStatus returnStatus = PacketUtil.judgeUpdaterCommonError(packet);
            bool isSuccess = false;
            if (returnStatus == CommonCheckStatus.NoError)
            {
                switch (packet.cmd)
                {
                    case TelegramDefine.CMD_22:
                    case TelegramDefine.CMD_32:
                        isSuccess = true;
                        break;
                    case TelegramDefine.CMD_EF:
                        returnStatus = CommonCheckStatus.PairingUnsolved;
                        break;
                    case TelegramDefine.CMD_23:
                    case TelegramDefine.CMD_33:
                        returnStatus = CommonCheckStatus.CanStoppage;
                        break;
                }
            }
            notifyLoadingObserver();
            notifyReceiverObserver(isSuccess, returnStatus);
        }

        /// <summary>
        /// Appends one property (pid, len, dat) and creates the list when it is null.
        /// </summary>
        public List<PacketCommand> BuildBasicCommand(List<PacketCommand> cmdList, byte pid, byte[] dat)
        {
            if (cmdList == null)
            {
                cmdList = new List<PacketCommand>();
            }
            PacketUtil.addPacketCommand(cmdList, pid, dat);
            return cmdList;
        }
    }
}
