/*
 * Builds telegrams for the adapter and sends them through one shared AdapterSender. Each public
 * send returns early unless the saved connected model is 1. It then builds a Packet, serialises it
 * with a CRC through PacketUtil.GetBytesAddCrc, logs the hex and passes the bytes through
 * encryptionXOR. Finally it hands them to an inherited send routine along with a telegram type, a
 * timeout count, a retry count, the packet's sid and the response handler. Search and pairing
 * packets come from PacketUtil factories, while sendCommand fills in the header fields itself from
 * the pairing uid and the stored MAC and IP.
 */
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.Model.Notify;

namespace OBVELIX.Model.Telegram
{
    public sealed class AdapterSender : Adapter
    {
        /// <summary>
        /// Created lazily by GetInstance on its first call; because the constructor is private,
        /// every caller shares this one object.
        /// </summary>
        private static AdapterSender _instance = null;
        private AdapterSender()
        {
            Log.dlog("------------------------------ [SINGLETON] AdapterSender Start ------------------------------");
            Log.dlog("------------------------------ [SINGLETON] AdapterSender End ------------------------------");
        }
        public static AdapterSender GetInstance()
        {
            if (_instance == null)
            {
                _instance = new AdapterSender();
            }
            return _instance;
        }

        public void searchAdapter(ResponseHandler handler)
        {

            if (!isTargetModel())
                return;
            Log.dlog(true, "[AdapterSender] searchAdapter");
            try
            {
                // The same search packet is built in searchAdapterReconnect; only the send routine
                // and its counts differ.
                Packet packetSendTemp = PacketUtil.createSearchAdapterPacket(getSid(), Adapter.myMacAddress, Adapter.myIpAddress);

                byte[] packet = PacketUtil.GetBytesAddCrc(packetSendTemp); //crc 
                Log.dlog(true, "[Send]" + Util.convertHexString(packet));

                byte[] sendData = encryptionXOR(packet);
                // Sent as a multicast with a timeout count of 50 and a retry count of 1, passing
                // the sid that was stamped into the built packet.
                SendAdapterMulticast(TelegramDefine.TelegramType.TType_CMD01_searchAdapter, 50, 1, packetSendTemp.sid, sendData, handler);
            }
            catch (Exception ex)
            {
                Log.exlog(ex, "[AdapterSender] searchAdapter");
            }
        }

        public void searchAdapterReconnect(int CastType, ResponseHandler handler)
        {
            if (!isTargetModel())
                return;
            Log.dlog(true, "[AdapterSender] searchAdapterReconnect");
            try
            {
                Packet packetSendTemp = PacketUtil.createSearchAdapterPacket(getSid(), Adapter.myMacAddress, Adapter.myIpAddress);

                byte[] packet = PacketUtil.GetBytesAddCrc(packetSendTemp); //crc 
                Log.dlog(true, "[Send]" + Util.convertHexString(packet));

                byte[] sendData = encryptionXOR(packet);
                // Differs from searchAdapter only in passing CastType through and using a timeout
                // count of 20 instead of 50.
                SendAdapterReconnect(TelegramDefine.TelegramType.TType_CMD01_searchAdapter, CastType, 20, 1, packetSendTemp.sid, sendData, handler);
            }
            catch (Exception ex)
            {
                Log.exlog(ex, "[AdapterSender] searchAdapterReconnect");
            }
        }

        public void DevicePairing(bool startFlag, ResponseHandler handler)
        {
            if (!isTargetModel())
                return;
            Log.dlog(true, "[AdapterSender] DevicePairing");

            try
            {
                // Adapter.pairingStatus shapes the packet, and the command byte of the result
                // picks the telegram type below.
                Packet packetSendTemp = PacketUtil.createPairingPacket(Adapter.pairingStatus, getSid(), Adapter.myMacAddress, Adapter.myIpAddress);

                byte[] packet = PacketUtil.GetBytesAddCrc(packetSendTemp); //crc 
                Log.dlog(true, "[Send]" + Util.convertHexString(packet));

                byte[] sendData = encryptionXOR(packet);

                TelegramDefine.TelegramType ttype;

                // A CMD_11 packet is sent as the CMD11 pairing type; any other command byte falls
                // back to the CMD14 pairing type.
                if (packetSendTemp.cmd == TelegramDefine.CMD_11)
                    ttype = TelegramDefine.TelegramType.TType_CMD11_DevicePairing;
                else
                    ttype = TelegramDefine.TelegramType.TType_CMD14_DevicePairing;

                // A start request uses a retry count of 1; any other call uses 12.
                int retryCount = startFlag ? 1 : 12;

                SendAdapter(ttype, 50, retryCount, packetSendTemp.sid, sendData, handler);
            }
            catch (Exception ex)
            {
                Log.exlog(ex, "[AdapterSender] DevicePairing");
            }
        }

        public void sendCommand(TelegramDefine.TelegramType TType, byte argCmd, List<PacketCommand>? cmdList, ResponseHandler handler, int timeoutCount = 20)
        {
            if (!isTargetModel())
                return;
            Log.dlog(true, "[AdapterSender] sendCommand cmd=" + argCmd.ToString("X2"));

            // While the adapter is not Connected, the listed control and query types are dropped:
            // nothing is sent and the handler gets null at once. Types that are not listed fall
            // through to the default case and are still sent.
            if (AppController.GetInstance().AdapterConnectEnabled != Constants.AdapterConnectStates.Connected)
            {
                switch (TType)
                {
                    case TelegramDefine.TelegramType.TType_CMD03_systemOperation:

                    case TelegramDefine.TelegramType.TType_CMD04_configurationVersion:

                    case TelegramDefine.TelegramType.TType_CMD05_getDeviceInformation:

                    case TelegramDefine.TelegramType.TType_CMD06_getDeviceOperatingStatus:

                    case TelegramDefine.TelegramType.TType_CMD15_allDevice_on_with_Brightness:

                    case TelegramDefine.TelegramType.TType_CMD16_allDevice_off:

                    case TelegramDefine.TelegramType.TType_CMD20_dimmingValue:

                    case TelegramDefine.TelegramType.TType_CMD22_settingDeviceGroup:

                    case TelegramDefine.TelegramType.TType_CMD23_settingSwitchLinkageList:

                    case TelegramDefine.TelegramType.TType_CMD25_settingSceneList:

                    case TelegramDefine.TelegramType.TType_CMD26_sceneGroupRequest:

                    case TelegramDefine.TelegramType.TType_CMD27_changeColorTemperature:

                    case TelegramDefine.TelegramType.TType_CMD28_OTA:

                    case TelegramDefine.TelegramType.TType_CMD2A_autoScheduler:

                        Log.dlog($"[AdapterSender] Skipping Send for reconnecting. TType={TType}");
                        handler?.Invoke(null);
                        return;

                    default:
                        break;
                }
            }


            // The PID_1C entry is appended before the notify check and before the count is taken,
            // so it is included in cnt.
            if (argCmd == TelegramDefine.CMD_21)
            {
                PacketUtil.addPacketCommand(cmdList, TelegramDefine.PID_1C);
            }

            NotifyControll.notifySndCheck(argCmd, cmdList);

            try
            {
                Packet packetSend = new Packet();
                packetSend.uid = Pairing.AdapterUid;
                packetSend.sid = getSid();

                packetSend.mac = Util.StringsToBytes(Adapter.myMacAddress, 16);
                packetSend.ip = Util.StringsToBytes(Adapter.myIpAddress, 10);

                // The source field is 0x00 followed by the adapter uid; the destination field is
                // fixed at 0x00, 0x10.
                packetSend.sct = new byte[] { 0x00, packetSend.uid };
                packetSend.dct = new byte[] { 0x00, 0x10 };
                packetSend.cmd = argCmd;

                // The (byte) cast keeps only the low 8 bits of the count, so a list of 256 entries
                // gives cnt 0. A null list gives cnt 0 and leaves cmdList unset.
                if (cmdList != null)
                {
                    packetSend.cnt = (byte)cmdList.Count;
                    packetSend.cmdList = cmdList;
                }
                else
                {
                    packetSend.cnt = 0;
                }
                byte[] packet = PacketUtil.GetBytesAddCrc(packetSend); //crc 
                Log.dlog(true, "[Send]" + Util.convertHexString(packet));

                byte[] sendData = encryptionXOR(packet);
                // The retry count is 0 here, unlike the search and pairing sends; timeoutCount
                // defaults to 20.
                SendAdapter(TType, timeoutCount, 0, packetSend.sid, sendData, handler);
            }
            catch (Exception ex)
            {
                // If building or sending fails, the handler still receives null, the same result
                // as the skipped-send path above.
                Log.exlog(ex, "[AdapterSender] sendCommand");
                handler?.Invoke(null);
            }
        }

        /// <summary>
        /// Builds a raw header as a byte list: uid, two sid bytes, each MAC entry parsed in base
        /// 16, each IP entry passed through Convert.ToByte, then 0x00, uid, 0x00 and 16.
        /// </summary>
        private List<byte> createByteHeader(byte uid)   //#COMMAND_PACKET
        {
            List<byte> byteData = new List<byte>();

            //command Packet header
            byteData.Add(uid);        //nu     1byte    01
            // Only the first two bytes of the sid are copied into the header.
            byte[] sid = getSid();
            byteData.Add(sid[0]);
            byteData.Add(sid[1]);   //sid    2byte    0123

            foreach (var item in Adapter.myMacAddress)
            {
                byteData.Add(Convert.ToByte(item, 16));
            }

            foreach (var item in Adapter.myIpAddress)
            {
                byteData.Add(Convert.ToByte(item));
            }

            byteData.Add(0x00);            //sct     1byte    00    
            byteData.Add(uid);          //nu     1byte    01
            byteData.Add(0x00);                //dct     1byte    00    
            byteData.Add(16);               //1byte    10

            return byteData;
        }

        private bool isTargetModel()
        {
            // Every public send checks this first; a ConnectedModel other than 1 makes the send a
            // no-op that does not call the handler.
            return AppController.GetInstance().SavedData.AppSetting.ConnectedModel == 1;
        }
    }
}
