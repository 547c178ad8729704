/*
 * Common base for the unit command classes. Subclasses implement response for their replies and
 * can fall back on BasicResponseProces, which turns a reply into a success flag and status and
 * notifies the loading and then the receiver observers. BuildBasicCommand appends one property to
 * a command list.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.Controller;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;

namespace OBVELIX.Model.Command
{
    abstract class C2_RequestModelBase : ObLoadingInvisible
    {
        /// <summary>
        /// 応答を処理
        /// </summary>
        /// <param name="packet">パケット</param>
        protected abstract void response(C2_Packet packet);

        protected void BasicResponseProces(C2_Packet packet)
        {
            Log.dlog("[C2_RequestModelBase] BasicResponseProces");
            bool isSuccess = true;
            CommonCheckStatus returnStatus = CommonCheckStatus.Non;//ここで、何らかの判定をする
            // A null packet counts as a timeout failure without calling the receiver.
            if (packet == null)
            {
                returnStatus = CommonCheckStatus.TimeOutError;
                isSuccess = false;
            }
            else
            {
                C2_AdapterReceiver.GetInstance().CommonRespnseProcess(packet, out isSuccess, out returnStatus);
            }
            notifyLoadingObserver();
            notifyReceiverObserver(isSuccess, returnStatus);
        }


        /// <summary>
        /// Creates the list when it is null, so the first call can pass null and later calls pass
        /// the returned list. pdc is the parameter length cast to a byte, which in the default
        /// unchecked context keeps only the low 8 bits; for example, 300 bytes gives 44. A null
        /// param throws.
        /// </summary>
        public List<C2_PacketCommand> BuildBasicCommand(List<C2_PacketCommand> cmdList, Byte pid, Byte[] param)
        {
            if (cmdList == null)
            {
                cmdList = new List<C2_PacketCommand>();
            }
            C2_PacketCommand cmd = new C2_PacketCommand();
            cmd.epc = pid;
            cmd.pdc = (byte)param.Length;
            cmd.edt = param;
            cmdList.Add(cmd);
            return cmdList;
        }


    }
}
