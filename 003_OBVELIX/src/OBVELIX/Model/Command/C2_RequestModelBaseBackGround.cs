/*
 * Background counterpart of C2_RequestModelBase built on ObBackGround. BasicResponseProces turns a
 * reply into a success flag and status the same way, counting a null packet as a timeout, but it
 * notifies only the receiver observer and never touches the loading indicator.
 */
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.Controller;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;

namespace OBVELIX.Model.Command
{
    abstract class C2_RequestModelBaseBackGround : ObBackGround
    {
        /// <summary>
        /// 応答を処理
        /// </summary>
        /// <param name="packet">パケット</param>
        protected abstract void response(C2_Packet packet);

        protected void BasicResponseProces(C2_Packet packet)
        {
            Log.dlog("[RequestModelBaseBackGround] BasicResponseProces");
            bool isSuccess = true;
            CommonCheckStatus returnStatus = CommonCheckStatus.Non;//ここで、何らかの判定をする
            if (packet == null)
            {
                returnStatus = CommonCheckStatus.TimeOutError;
                isSuccess = false;
            }
            else
            {
                C2_AdapterReceiver.GetInstance().CommonRespnseProcess(packet, out isSuccess, out returnStatus);
            }
            notifyReceiverObserver(isSuccess, returnStatus);
        }
    }
}
