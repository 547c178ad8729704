/*
 * Polls the C2 unit for its status and publishes it. update sends the read unless sends are held
 * back. response turns each EPC 0xF0 item of an acknowledged reply into a new StatusData, stores
 * it in the static Data, updates the connection flag and notifies this class's observers.
 */
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Model.Update
{
    /// <summary>
    /// C2 状態（EPC 0xF0）の定期取得。レイアウトは C2_PacketUtil.convertTelegram_F0。
    /// </summary>
    class C2_StatusUpdate : ObCycleUpdate
    {
        /// <summary>最新の状態</summary>
        public static StatusData Data { get; protected set; } = new StatusData();

        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            get { return _UpdaterObservers; }
        }

        public void update()
        {
            // Log export reads the unit step by step; polling is held back meanwhile.
            if (C2_AdapterSender.GetInstance().SkipUpdateCommandSend)
            {
                return;
            }
            Log.dlog(false, "[C2_StatusUpdate] update");
            updating = true;
            C2_UtilityCommand.sendGetStatusInfo(response);
        }

        private void response(C2_Packet packet)
        {
            bool isSuccess = false;
            CommonCheckStatus status = C2_PacketUtil.judgeUpdaterCommonError(packet);
            if (status == CommonCheckStatus.C2_AckResponse)
            {
                // Items with another EPC, and F0 items the converter rejects with null, are passed
                // over and leave Data unchanged. If several F0 items parse, the last one wins. An
                // ACK with no usable F0 item reports failure.
                foreach (C2_PacketCommand cmd in packet.cmdList)
                {
                    StatusData data = cmd.epc == C2_TelegramDefine.EPC_F0 ? C2_PacketUtil.convertTelegram_F0(cmd.edt, cmd.pdc) : null;
                    if (data != null)
                    {
                        Data = data;
                        isSuccess = true;
                    }
                }
            }
            // Any answer shows the unit is reachable; AppReConnecter reconnects on this flag.
            C2_Adapter.setConnectV2H(status != CommonCheckStatus.TimeOutError);
            updating = false;
            notifyUpdaterObserver(isSuccess, status);
        }
    }
}
