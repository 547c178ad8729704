using System.Collections.Generic;
using OBVELIX.Common;

namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// 2nd世代 送信側シングルトン：ECHONET Lite 電文を組み立て、C2_Adapter の送信キューに積む。
    /// The app is controller object 05 FF 01; the unit is 02 7E xx (instance 0 = all instances).
    /// </summary>
    public sealed class C2_AdapterSender : C2_Adapter
    {
        /// <summary>応答待ち（100 ms 単位）</summary>
        public const int TIMEOUT_COUNT = 30;
        /// <summary>検索の応答待ち（100 ms 単位）。この間に届いた応答をすべて集める。</summary>
        public const int SEARCH_TIMEOUT_COUNT = 20;

        private static C2_AdapterSender _instance;
        private static readonly object instanceLock = new object();

        /// <summary>
        /// ログ取得中など、定期更新（C2_*Update）の送信を止めている
        /// </summary>
        public bool SkipUpdateCommandSend { get; private set; } = false;

        private C2_AdapterSender() : base()
        {
            // Replies are dropped until the receiver has registered its callback.
            C2_AdapterReceiver.GetInstance();
        }

        public static C2_AdapterSender GetInstance()
        {
            lock (instanceLock)
            {
                if (_instance == null)
                    _instance = new C2_AdapterSender();
                return _instance;
            }
        }

        public void setSkipUpdateCommandSend(bool skip)
        {
            Log.dlog("[C2_AdapterSender] setSkipUpdateCommandSend " + skip);
            SkipUpdateCommandSend = skip;
        }

        /// <summary>
        /// 検索（castType 1 マルチキャスト、2 一斉同報）：動作状態 0x80 の Get を全インスタンスへ
        /// </summary>
        public void searchAdapterConnect(int castType, ResponseHandlerC2 handler)
        {
            List<C2_PacketCommand> list = new List<C2_PacketCommand> { new C2_PacketCommand(C2_TelegramDefine.EPC_80, null) };
            byte[] tid = getTid();
            byte[] bytes = createFrame(tid, C2_TelegramDefine.ESV_GET, 0x01, 0x00, list);
            SendAdapterConnect(C2_TelegramDefine.C2_TelegramType.TType_CMD01_searchAdapter, castType, SEARCH_TIMEOUT_COUNT, 0, tid, bytes, handler);
        }

        /// <summary>
        /// 接続確認：メーカーコード、規格形名、製造番号の Get を ip へユニキャスト
        /// </summary>
        public void CheckAdapterConnect(string ip, byte seojInstance, byte deojInstance, ResponseHandlerC2 handler)
        {
            List<C2_PacketCommand> list = new List<C2_PacketCommand>
            {
                new C2_PacketCommand(C2_TelegramDefine.EPC_8A, null),
                new C2_PacketCommand(C2_TelegramDefine.EPC_8C, null),
                new C2_PacketCommand(C2_TelegramDefine.EPC_8D, null),
            };
            byte[] tid = getTid();
            // The unit's instance (its SEOJ in the search reply) is addressed; our own instance is
            // the DEOJ it answered to (0 when not known yet).
            byte[] bytes = createFrame(tid, C2_TelegramDefine.ESV_GET, deojInstance == 0 ? (byte)0x01 : deojInstance, seojInstance, list);
            SendAdapterConnect(C2_TelegramDefine.C2_TelegramType.TType_CMD02_CheckConnectAdapter, 0, TIMEOUT_COUNT, 0, tid, bytes, handler, ip);
        }

        /// <summary>
        /// ペアリング済みアダプタへの要求（ユニキャスト）
        /// </summary>
        public void sendCommand(C2_TelegramDefine.C2_TelegramType TType, byte esv, List<C2_PacketCommand> cmdList, ResponseHandlerC2 handler, int timeoutCount = TIMEOUT_COUNT)
        {
            byte[] tid = getTid();
            byte[] bytes = createFrame(tid, esv, 0x01, 0x01, cmdList);
            Log.dlog(true, "[C2_AdapterSender] sendCommand TType=" + TType + " [Send]" + Util.convertHexString(bytes));
            SendAdapter(TType, timeoutCount, 0, tid, bytes, handler);
        }

        private static byte[] createFrame(byte[] tid, byte esv, byte seojInstance, byte deojInstance, List<C2_PacketCommand> cmdList)
        {
            C2_Packet packet = new C2_Packet();
            packet.tid = tid;
            packet.seoj = new byte[] { C2_TelegramDefine.EOJ_APP_X1, C2_TelegramDefine.EOJ_APP_X2, seojInstance };
            packet.deoj = new byte[] { C2_TelegramDefine.EOJ_V2H_X1, C2_TelegramDefine.EOJ_V2H_X2, deojInstance };
            packet.esv = esv;
            packet.cmdList = cmdList;
            return C2_PacketUtil.GetBytes(packet);
        }
    }
}
