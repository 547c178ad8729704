/*
 * Polls the unit with one CMD_21 request for PID_28. On a CMD_22 reply it publishes the app
 * settings already held in AppController's saved data, not anything read from the reply. update
 * raises the inherited updating flag and sends. The reply comes back through response, which
 * clears the flag and then notifies the observers registered in this class's static list.
 */
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.TelegramDefine;

namespace OBVELIX.Model.Update
{
    /// <summary>
    /// 機能 AppSetting　アプリ設定画面の更新（D model）: checks that the unit answers and hands
    /// the saved app settings to the page.
    /// </summary>
    public class AppSettingUpdate : ObCycleUpdate
    {
        public static AppSettingData Data { get; protected set; } = new AppSettingData();

        /// <summary>
        /// Static, so every instance of this updater notifies one shared observer list, which is
        /// kept apart from the other updaters' lists.
        /// </summary>
        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            get { return _UpdaterObservers; }
        }

        public void update()
        {
            Log.dlog(false, "[AppSettingUpdate] update");
            updating = true;
            List<PacketCommand> list = new List<PacketCommand>();
            PacketUtil.addPacketCommand(list, PID_28);
            AdapterSender.GetInstance().sendCommand(TelegramType.TType_CMD21_AppSettingUpdate, CMD_21, list, response);
        }

        private void response(Packet packet)
        {
            CommonCheckStatus status = PacketUtil.judgeUpdaterCommonError(packet);
            bool valid = false;
            if (status == CommonCheckStatus.NoError)
            {
                // CMD_23 and CMD_EF turn a clean reply into CanStoppage or PairingUnsolved. Any
                // other command keeps NoError but reports valid as false.
                switch (packet.cmd)
                {
                    case CMD_22:
                        Data = AppController.GetInstance().SavedData.AppSetting;
                        valid = true;
                        break;
                    case CMD_23:
                        status = CommonCheckStatus.CanStoppage;
                        break;
                    case CMD_EF:
                        status = CommonCheckStatus.PairingUnsolved;
                        break;
                }
            }
            updating = false;
            notifyUpdaterObserver(valid, status);
        }
    }
}
