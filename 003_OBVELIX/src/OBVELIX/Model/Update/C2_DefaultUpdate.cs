/*
 * Keeps the C2 connection flag current. update sends the default status read unless sends are held
 * back. response marks the unit connected on any outcome except a timeout.
 */
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.Model.Command;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Model.Update
{
    /// <summary>
    /// C2 既定の定期取得：状態・設定を表示しない画面で、動作状態（EPC 0x80）を読んで接続を確かめる。
    /// </summary>
    class C2_DefaultUpdate : ObCycleUpdate
    {
        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            get { return _UpdaterObservers; }
        }

        public void update()
        {
            // When sends are held back the cycle is skipped outright: updating stays as it was and
            // no observer is notified.
            if (C2_AdapterSender.GetInstance().SkipUpdateCommandSend)
            {
                return;
            }
            Log.dlog(false, "[C2_DefaultUpdate] update");
            updating = true;
            C2_UtilityCommand.sendGetDefaultStatus(response);
        }

        private void response(C2_Packet packet)
        {
            CommonCheckStatus status = C2_PacketUtil.judgeUpdaterCommonError(packet);
            C2_Adapter.setConnectV2H(status != CommonCheckStatus.TimeOutError);
            updating = false;
            // Only an ACK counts as success.
            notifyUpdaterObserver(status == CommonCheckStatus.C2_AckResponse, status);
        }
    }
}
