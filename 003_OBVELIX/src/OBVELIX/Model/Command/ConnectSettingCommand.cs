using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.Model.Telegram;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.TelegramDefine;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// 再接続時のアダプタ検出と疎通確認（D model）.
    /// </summary>
    public class ConnectSettingCommand : RequestResponseModelBase
    {
        /// <summary>
        /// Searches the paired adapter at its saved address: a search reply (0x02) from the paired
        /// MAC gives DeviceDetectionComplete (and refreshes its address), one from another adapter
        /// DeviceDetectionError, none TimeOutError.
        /// </summary>
        public void sendDetectionReconnect()
        {
            Log.dlog("[ConnectSettingCommand] sendDetectionReconnect");
            AdapterSender.GetInstance().searchAdapterReconnect(0, responseDetection);
        }

        /// <summary>
        /// 疎通確認: state read of the main state; ACK gives Non, COND CanStoppage, assignless
        /// PairingUnsolved, no reply TimeOutError.
        /// </summary>
        public void sendConnectCheck()
        {
            Log.dlog("[ConnectSettingCommand] sendConnectCheck");
            List<PacketCommand> list = BuildBasicCommand(null, PID_28, null);
            AdapterSender.GetInstance().sendCommand(TelegramType.TType_CMD21_PairingUpdate, CMD_21, list, response);
        }

        private void responseDetection(Packet packet)
        {
            if (packet == null)
            {
                notifyReceiverObserver(false, CommonCheckStatus.TimeOutError);
            }
            else if (packet.cmd == CMD_02 && string.Equals(Util.convertHexString(packet.mac).Replace(" ", ":"), Adapter.Pairing.AdapterMacAddress, System.StringComparison.OrdinalIgnoreCase))
            {
                Adapter.Pairing.AdapterIpAddress = packet.ipAddress;
                notifyReceiverObserver(true, CommonCheckStatus.DeviceDetectionComplete);
            }
            else
            {
                notifyReceiverObserver(false, CommonCheckStatus.DeviceDetectionError);
            }
        }

        protected override void response(Packet packet)
        {
            CommonCheckStatus status = PacketUtil.judgeUpdaterCommonError(packet);
            if (status == CommonCheckStatus.NoError)
            {
                switch (packet.cmd)
                {
                    case CMD_22: status = CommonCheckStatus.Non; break;
                    case CMD_23: status = CommonCheckStatus.CanStoppage; break;
                    case CMD_EF: status = CommonCheckStatus.PairingUnsolved; break;
                }
            }
            notifyReceiverObserver(status == CommonCheckStatus.Non || status == CommonCheckStatus.CanStoppage, status);
        }
    }
}
