/*
 * Singleton subclass that plugs reply handling into the adapter's receive path. Its constructor
 * runs the base setup and then points the shared receiveCallback at its own handler. That handler
 * chooses the unicast or multicast listener from sendingCount and passes the datagram to
 * MessageReceived. MessageReceived parses the packet, finds the in-flight entry with the same tid,
 * checks the destination and source objects, marks the entry received, and calls the entry's
 * handler with the packet. CommonRespnseProcess turns such a packet, or the null a timeout
 * delivers, into a success flag and a status.
 */
using System;
using System.Linq;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.DataModel;
using OBVELIX.Model;
using OBVELIX.Model.Telegram;


namespace OBVELIX.Model.Telegram
{
    // 本APのメイン処理
    public sealed class C2_AdapterReceiver : C2_Adapter
    {
        private static C2_AdapterReceiver _instance;
        //================================================================
        //【Method】Constructor
        //================================================================
        private C2_AdapterReceiver() : base()
        {
            // base() runs first, creating the socket, starting the sender loop and reading
            // settings, so receiveCallback stays null until receiverStart below.
            Log.dlog("------------------------------ [SINGLETON] C2_AdapterReceiver Start ------------------------------");

            // 初期化
            receiverStart();

            Log.dlog("------------------------------ [SINGLETON] C2_AdapterReceiver End ------------------------------");
        }
        //================================================================
        //【Method】Singleton
        //【API】GetInstance
        //================================================================
        public static C2_AdapterReceiver GetInstance()
        {
            // Created on first use; that first call runs the whole base setup, so it also opens
            // the socket and starts the sender loop.
            if (_instance == null)
                _instance = new C2_AdapterReceiver();

            return _instance;
        }

        //================================================================
        //【Method】アダプタイベント登録
        //【API】receiverStart
        //================================================================
        private void receiverStart()
        {
            Log.dlog(true, "[C2_AdapterReceiver] MessageReceived Resist.");
            // Any earlier callback is replaced; ReceiveCallback reads this field on every
            // datagram.
            try
            {
                // メッセージ受信側のイベント登録
                receiveCallback = AdapterReceiver_MessageReceived;
                Log.dlog(true, "[C2_AdapterReceiver] MessageReceived Resist success!!");
            }
            catch (Exception he)
            {
                Log.exlog(he, "[C2_AdapterReceiver] receiverData MessageReceived Regist Error");
            }
        }

        // 通信アダプタからの受信イベント
        private bool AdapterReceiver_MessageReceived(byte[] bytes, string ip)
        {
            // A reply is charged to the unicast counter when any unicast send is counted,
            // otherwise to the multicast one. For example, sendingCount 1 gives cast type 0 and
            // drops the count to 0, which lets the sender loop dequeue again. Returning true keeps
            // the socket receiving even when the packet is rejected.
            Log.dlog("[C2_AdapterReceiver] AdapterReceiver_MessageReceived IP=" + ip + ", myIP=" + myIpAddressStr);


            // 送受信完了
            if (sendingCount != 0) ReceiverMessageReceived(bytes, ip, 0);
            else ReceiverMessageReceived(bytes, ip, 1);
            return true;
        }

        private void ReceiverMessageReceived(byte[] byteData, string ipAddress, int castType)
        {
            try
            {
                // Telegramベースの受信解析
                bool isMatched = MessageReceived(byteData, ipAddress);
                // The listener count is released only for a packet that matched an in-flight
                // entry; rejected packets leave the counts alone, and the timeout task releases
                // them later.
                if (isMatched)
                {
                    try
                    {
                        stopSocketListen(castType);
                    }
                    catch (Exception he)
                    {
                        Log.exlog(he, "[C2_AdapterReceiver] ReceiverMessageReceived MultiSocketProcess.");
                    }
                }
            }
            catch (Exception he)
            {
                Log.exlog(he, "[C2_AdapterReceiver] ReceiverMessageReceived.");
            }
        }
        //================================================================
        //【API】MessageReceived
        //================================================================
        public bool MessageReceived(byte[] receiveBytes, string ipAddress)
        { // Adapterから電文受信
            bool isSuccess = false;

            Log.dlog(true, "[Recv]" + Util.convertHexString(receiveBytes));

            C2_Packet receivePacket = C2_PacketUtil.SetPacketFormat(receiveBytes);
            // A null from the parser means the bytes do not form a packet; nothing is released and
            // the caller posts the next receive.
            if (receivePacket == null)
            {
                Log.errlog("[C2_AdapterReceiver] MessageReceived Unknown Packets.");
                return isSuccess; // notice problem
            }
            // 送受信Tid一致チェック
            SendData sendedData;
            // The match is by tid content across all in-flight entries, so the reply's source IP
            // is not compared with the target address.
            lock (currentDataList) sendedData = currentDataList.Find(a => a.sendTid.SequenceEqual(receivePacket.tid));
            if (sendedData == null || !sendedData.sendTid.SequenceEqual(receivePacket.tid))
            {// send tid <= receive tid (no send receive process.)
                Log.wlog("[C2_AdapterReceiver] MessageReceived Tid Unmatch. tid=" + Util.convertHexString(receivePacket.tid));
                return isSuccess;
            }

            // 宛先・送信元チェック

            // DEOJがコントローラオブジェクト(05FF)以外は受け取らない
            if (!(((receivePacket.deoj[0] == C2_TelegramDefine.EOJ_APP_X1) && (receivePacket.deoj[1] == C2_TelegramDefine.EOJ_APP_X2))))
            {
                Log.errlog("[C2_AdapterReceiver] MessageReceived DEOJ not target. DEOJ:" + Util.convertHexString(receivePacket.deoj.ToArray()));
                return isSuccess;
            }
            // SEOJがV2X(027E)以外は受け取らない
            if (!(((receivePacket.seoj[0] == C2_TelegramDefine.EOJ_V2H_X1) && (receivePacket.seoj[1] == C2_TelegramDefine.EOJ_V2H_X2))))
            {
                Log.errlog("[C2_AdapterReceiver] MessageReceived SEOJ not target. SEOJ:" + Util.convertHexString(receivePacket.seoj.ToArray()));
                return isSuccess;
            }

            // 送受信完了
            receivePacket.ttype = sendedData.TType;
            receivePacket.ipAddress = ipAddress;
            Byte[] sendTid = sendedData.sendTid;

            // Received is set before endTimeOutCheckTask, because that method waits until the
            // timeout task sees this flag and removes the entry.
            sendedData.Received = true;
            var responseHandler = sendedData.handler;


            // Tid毎のレスポンス処理（タイムアウト？）
            if (!endTimeOutCheckTask(sendTid))
            {
                // タイムアウト、レスポンスは受け取らない
                Log.wlog("[C2_AdapterReceiver] MessageReceived after Timeout response. tid=" + Util.convertHexString(receivePacket.tid));
                return isSuccess;
            }
            // レスポンス処理呼出し
            Log.dlog(true, "[C2_AdapterReceiver] responseHandler call. tid=" + Util.convertHexString(receivePacket.tid));
            // The handler runs on the receiving thread, which in demo mode is the task started by
            // the sender loop; ReceiverMessageReceived releases the listener count only after this
            // returns.
            responseHandler?.Invoke(receivePacket);
            Log.dlog(true, "[C2_AdapterReceiver] responseHandler ret. tid=" + Util.convertHexString(receivePacket.tid));

            isSuccess = true;
            return isSuccess;
        }
        //================================================================
        //【Method】CommonRespnseProcess
        //【API】CommonRespnseProcess
        //================================================================
        public void CommonRespnseProcess(C2_Packet receivePacket, out bool isSuccess, out OBVELIX.Common.Constants.CommonCheckStatus returnStatus)
        {
            // Null is what the timeout task passes to a handler, so it maps to TimeOutError. Any
            // ESV outside both groups below leaves isSuccess false with the status still Non.
            isSuccess = true;
            returnStatus = CommonCheckStatus.Non;
            //タイムアウトエラー
            if (receivePacket == null)
            {
                isSuccess = false;
                returnStatus = CommonCheckStatus.TimeOutError;
                return;
            }

            switch (receivePacket.esv)
            {
                case C2_TelegramDefine.ESV_SET_RES: //正常応答
                case C2_TelegramDefine.ESV_GET_RES:
                case C2_TelegramDefine.ESV_INF:
                case C2_TelegramDefine.ESV_INFC_RES:
                case C2_TelegramDefine.ESV_SETGET_RES:
                {
                    returnStatus = CommonCheckStatus.C2_AckResponse;
                }
                break;
                case C2_TelegramDefine.ESV_SETI_SNA: //不可応答
                case C2_TelegramDefine.ESV_SETC_SNA:
                case C2_TelegramDefine.ESV_GET_SNA:
                case C2_TelegramDefine.ESV_INF_SNA:
                case C2_TelegramDefine.ESV_SETGET_SNA:
                {
                    returnStatus = CommonCheckStatus.C2_NakResponse;
                    isSuccess = false;
                }
                break;
                default:
                {
                    isSuccess = false;
                }
                break;
            }
        }

    }
}
