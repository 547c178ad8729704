/*
 * Reads the C2 unit's settings in two chained requests. update sends the user-setting read, and
 * ReceiveExecute, called back by the command, sends the timer read once the first succeeds.
 * Observers are notified once per cycle, either after the timer read or after a failed first read.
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
    /// C2 本体設定の定期取得：利用者設定（F7）、続けてタイマー（F2）を C2_UnitSettingCommand で読む。
    /// </summary>
    class C2_UnitSettingUpdate : ObCycleUpdate, IObReceiver
    {
        /// <summary>最新の本体設定（C2_UnitSettingCommand.Data）</summary>
        public static C2_UnitSettingData Data
        {
            get { return C2_UnitSettingCommand.Data; }
        }

        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            get { return _UpdaterObservers; }
        }

        /// <summary>
        /// Per-instance step marker: false while the user-setting read is pending, true once the
        /// timer read has been sent. update resets it so each cycle starts at step one.
        /// </summary>
        private bool timerStep = false;

        public void update()
        {
            if (C2_AdapterSender.GetInstance().SkipUpdateCommandSend)
            {
                return;
            }
            Log.dlog(false, "[C2_UnitSettingUpdate] update");
            updating = true;
            timerStep = false;
            // A fresh command is made for each step, with this updater as its only observer.
            C2_UnitSettingCommand command = new C2_UnitSettingCommand();
            command.addReceiverObserver(this);
            command.sendGetUserSetting();
        }

        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            if (isSuccess && !timerStep)
            {
                timerStep = true;
                C2_UnitSettingCommand command = new C2_UnitSettingCommand();
                command.addReceiverObserver(this);
                command.sendGetTimerSetting();
                return;
            }
            C2_Adapter.setConnectV2H(status != CommonCheckStatus.TimeOutError);
            updating = false;
            notifyUpdaterObserver(isSuccess, status);
        }
    }
}
