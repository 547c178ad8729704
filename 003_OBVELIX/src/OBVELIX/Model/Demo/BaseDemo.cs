/*
 * Stands in for the adapter in first-generation demo mode. SendReceiveProcess decodes an outgoing
 * frame with Adapter.encryptionXOR, parses it, and picks a reply builder by telegram type.
 * StatusDemo, TimeDemo and UnitSettingDemo answer from their kept state; pairing delete, status
 * get and adapter search get fixed replies. Any other type is answered with the request command
 * plus one, carrying only the main state for CMD_21. The reply is addressed back to the sender,
 * stamped with the demo MAC and IP, given a CRC and encoded again. setDemoPairingData points the
 * pairing record at this demo adapter.
 */
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using static OBVELIX.Model.Telegram.TelegramDefine;

namespace OBVELIX.Model.Demo
{
    /// <summary>
    /// Base of the first-generation demo classes: answers a request frame the way a unit would,
    /// from the state kept in StatusDemo, TimeDemo and UnitSettingDemo.
    /// </summary>
    public class BaseDemo
    {
        /// <summary>デモ用アダプタのUID</summary>
        public const byte DEMO_ADAPTER_UID = 1;
        /// <summary>デモ用アダプタのMACアドレス</summary>
        public const string DEMO_ADAPTER_MAC = "64:65:6D:6F:00:01";

        /// <summary>
        /// Overwrites the pairing record with the demo adapter: paired, demo on.
        /// </summary>
        public static void setDemoPairingData(ConnectSettingData.PairingData pairing)
        {
            // Marks the record as a completed demo pairing, so later requests are treated as
            // paired.
            pairing.DemoEnable = true;
            pairing.Complete = true;
            pairing.AdapterUid = DEMO_ADAPTER_UID;
            pairing.AdapterMacAddress = DEMO_ADAPTER_MAC;
            pairing.AdapterIpAddress = C2_Adapter.DEMO_IP_ADDRESS;
            // The SSID of the network the phone is on now is stored with the demo pairing.
            pairing.WiFiSsid = WifiConnect.GetInstance().getNetworkInfo().SSID;
        }

        /// <summary>
        /// 応答パケット作成
        /// </summary>
        protected static Packet makeRecvCommand(byte cmd, List<PacketCommand> cmdList)
        {
            Packet p = new Packet();
            p.cmd = cmd;
            // cnt is the property count at creation. A caller that adds properties afterwards must
            // set cnt again, as the status-get and CMD_21 branches do.
            p.cnt = (byte)cmdList.Count;
            p.cmdList = cmdList;
            return p;
        }

        /// <summary>
        /// Takes an encrypted request frame and returns the encrypted reply frame (same uid and
        /// sid), or null if the request does not parse.
        /// </summary>
        public static byte[] SendReceiveProcess(TelegramType ttype, byte[] request)
        {
            // The same XOR routine decodes the request here and encodes the reply at the end.
            Packet req = PacketUtil.SetPacketFormat(Adapter.encryptionXOR(request));
            // A request that does not parse gets no reply at all.
            if (req == null)
                return null;
            Packet res;
            switch (ttype)
            {
                case TelegramType.TType_CMD21_StatusUpdate: res = StatusDemo.CreateUpdateData(req); break;
                case TelegramType.TType_CMD31_SendModeChange: res = StatusDemo.CreateModeChangeData(req); break;
                case TelegramType.TType_CMD21_TimeUpdate: res = TimeDemo.CreateUpdateData(req); break;
                case TelegramType.TType_CMD21_UnitSettingUpdate: res = UnitSettingDemo.CreateUpdateData(req); break;
                case TelegramType.TType_CMD31_SendChangeTimer: res = UnitSettingDemo.CreateTimerChangeData(req); break;
                case TelegramType.TType_CMD31_SendUpperLowerSOC: res = UnitSettingDemo.CreateUpperLowerChangeData(req); break;
                case TelegramType.TType_CMD31_SendECHONET: res = UnitSettingDemo.CreateECHONETChangeData(req); break;
                case TelegramType.TType_CMD31_SendToggleValue: res = UnitSettingDemo.CreateToggleChangeData(req); break;
                case TelegramType.TType_CMD31_SendCurrentValue: res = UnitSettingDemo.CreateCurrentChangeData(req); break;
                case TelegramType.TType_CMD31_SendChangeClock: res = UnitSettingDemo.CreateMcuDateData(req); break;
                // Pairing delete is answered with an empty F2.
                case TelegramType.TType_CMDF1_SendPairingDelete: res = makeRecvCommand(CMD_F2, new List<PacketCommand>()); break;
                case TelegramType.TType_CMDF4_SendGetStatus:
                    res = makeRecvCommand(CMD_F5, new List<PacketCommand>());
                    // A single property 0xF3 with value 0x00. cnt is set to 1 because
                    // makeRecvCommand counted the empty list.
                    PacketUtil.addPacketCommand(res.cmdList, 0xF3, new byte[] { 0x00 });   // 完了
                    res.cnt = 1;
                    break;
                // The search reply carries the MAC set below, which is the same DEMO_ADAPTER_MAC
                // that setDemoPairingData stores.
                case TelegramType.TType_CMD01_searchAdapter: res = makeRecvCommand(CMD_02, new List<PacketCommand>()); break;
                default:
                    // その他の状態取得はメイン状態のみ返す
                    res = makeRecvCommand((byte)(req.cmd + 1), new List<PacketCommand>());
                    if (req.cmd == CMD_21)
                    {
                        // The main state from StatusDemo is sent as a single byte under PID_28.
                        PacketUtil.addPacketCommand(res.cmdList, PID_28, new byte[] { (byte)StatusDemo.getMainState() });
                        res.cnt = 1;
                    }
                    break;
            }
            // uid and sid are copied from the request so the reply matches it.
            res.uid = req.uid;
            res.sid = req.sid;
            // The MAC text is hexadecimal and the IP text dotted decimal, hence the 16 and 10
            // passed with each.
            res.mac = Util.StringsToBytes(DEMO_ADAPTER_MAC.Split(':'), 16);
            res.ip = Util.StringsToBytes(C2_Adapter.DEMO_IP_ADDRESS.Split('.'), 10);
            // Source and destination are swapped, so the reply travels back to the requester.
            res.sct = req.dct;
            res.dct = req.sct;
            // The CRC is added before the frame is encoded.
            return Adapter.encryptionXOR(PacketUtil.GetBytesAddCrc(res));
        }
    }
}
