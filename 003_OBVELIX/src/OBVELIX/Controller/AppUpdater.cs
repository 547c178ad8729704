/*
 * Drives periodic model updates: a dispatcher timer raises an update request every 2 s, and a
 * background loop started in the constructor checks for a request every 50 ms, clears it and runs
 * one update pass for either the C2 or the non-C2 model. Each pass refreshes connection settings
 * and runs the matching reconnect step. Then, unless updates are paused or a reconnect is pending,
 * it starts time sync and the updater tied to the current page. The updateReq, updateEnable and
 * timerContinue flags are shared between the timer callback, the loop and the start/stop calls.
 * Each sub-updater is skipped while its own updating flag is set, so a slow update is not
 * restarted on top of itself.
 */
using OBVELIX.Common;
using OBVELIX.Model.Command;
using OBVELIX.Model.Update;
using OBVELIX.View;
using OBVELIX.ViewModel;

namespace OBVELIX.Controller
{
    // ステータス更新通知用コントローラです。
    public class AppUpdater
    {

        private ConnectSettingUpdate connectSettingUpdate = null;

        private StatusUpdate statusUpdate = null;
        private UnitSettingUpdate unitSettingUpdate = null;
        private AppSettingUpdate appSettingUpdate = null;
        private BuilderUnitInfoUpdate builderUnitInfoUpdate = null;
        private DefaultUpdate defaultUpdate = null;
        // C2用
        private C2_StatusUpdate statusUpdateC2 = null;
        private C2_UnitSettingUpdate unitSettingUpdateC2 = null;
        private C2_DefaultUpdate defaultUpdateC2 = null;

        /// <summary>
        /// Owns the reconnect controller, so its reconnectCheck guard lasts as long as this
        /// updater.
        /// </summary>
        private AppReConnecter appReConnecter = null;

        private AppAutoTimeSync appAutoTimeSync = null;
        private C2_AppAutoTimeSync appAutoTimeSyncC2 = null;

        private Model.Notify.NotifyControll notifyControll = null;

        /// <summary>
        /// Set from outside; selects which page-specific updater each pass runs.
        /// </summary>
        public Constants.PageName curPage { get; set; } = Constants.PageName.Non;

        /// <summary>
        /// Set by timer ticks and by TabChange or ShowDialog requests; cleared by the loop just
        /// before each pass.
        /// </summary>
        private bool updateReq = false;
        /// <summary>
        /// True while updates are wanted; the timer reads it on each tick to decide whether to keep
        /// running.
        /// </summary>
        private bool updateEnable = false;
        /// <summary>
        /// Records whether the timer is still ticking, so ModelUpdateStart can avoid starting a
        /// second timer.
        /// </summary>
        private bool timerContinue = false;

        public AppUpdater()
        {
            connectSettingUpdate = new ConnectSettingUpdate();
            statusUpdate = new StatusUpdate();
            unitSettingUpdate = new UnitSettingUpdate();
            builderUnitInfoUpdate = new BuilderUnitInfoUpdate();
            appSettingUpdate = new AppSettingUpdate();
            defaultUpdate = new DefaultUpdate();
            statusUpdateC2 = new C2_StatusUpdate();
            unitSettingUpdateC2 = new C2_UnitSettingUpdate();
            defaultUpdateC2 = new C2_DefaultUpdate();

            appReConnecter = new AppReConnecter();
            appAutoTimeSync = new AppAutoTimeSync();
            appAutoTimeSyncC2 = new C2_AppAutoTimeSync();

            notifyControll = new Model.Notify.NotifyControll();

            // The loop has no exit; exceptions are logged and polling continues after the next
            // iteration.
            Task.Run(async () => {
                while (true)
                {
                    try
                    {
                        if (updateReq)
                        {
                            // Cleared before the pass, so a request raised while the pass runs
                            // triggers another pass 50 ms later instead of being lost.
                            ModelUpdateRequest(ModelUpdateRequestTypes.RequestClear);
                            // The connected model is checked on every pass to choose between the
                            // two update paths.
                            if (!FoundationPageViewModel.IsConnectModelC2())
                            {
                                ModelUpdate();
                            }
                            else
                            {
                                ModelUpdate_C2();
                            }
                        }
                        await Task.Delay(50);
                    }
                    catch (Exception ex)
                    {
                        Common.Log.exlog(ex, "[AppUpdater] Task.Run");
                    }
                }
            });
        }

        public void ModelUpdateStart()
        {
            // Repeated Start calls are ignored while updates are enabled.
            if (!updateEnable)
            {
                updateEnable = true;
                // If Stop and Start fall within one tick, the old timer is still running and sees
                // updateEnable true on its next tick, so no new timer is created.
                if (!timerContinue)
                {
                    Common.Log.dlog($"[AppUpdater] Resume TimerStart");
                    ModelUpdateTimerStart();
                } else
                {
                    Common.Log.dlog($"[AppUpdater] Resume TimerContinue");
                }
            }
        }
        public void ModelUpdateStop()
        {
            if (updateEnable)
            {
                Common.Log.dlog($"[AppUpdater] Sleep TimerStopReq..");
                // Only clears the flag; the timer stops itself on its next tick, up to 2 s later,
                // after requesting one last pass.
                updateEnable = false;
            }
        }
         
        public void ModelUpdateTimerStart()
        {
            // Each tick returns timerContinue, and returning false stops the dispatcher timer.
            Application.Current.Dispatcher.StartTimer(TimeSpan.FromMilliseconds(2000), () => {
                ModelUpdateRequest(ModelUpdateRequestTypes.UpdateTimer);
                timerContinue = updateEnable;
                if (!timerContinue)
                {
                    Common.Log.dlog($"[AppUpdater] ModelUpdater TimerStop!!");
                }
                return timerContinue;
            });
        }

        public enum ModelUpdateRequestTypes
        {
            RequestClear,
            UpdateTimer,
            TabChange,
            ShowDialog,
        }

        public void ModelUpdateRequest(ModelUpdateRequestTypes type)
        {
            // TabChange has no case of its own and falls to default, so it is logged and requests
            // a pass like ShowDialog.
            switch (type)
            {
                case ModelUpdateRequestTypes.RequestClear:
                    updateReq = false;
                    break;
                case ModelUpdateRequestTypes.UpdateTimer:
                    updateReq = true;
                    break;
                case ModelUpdateRequestTypes.ShowDialog:
                default:
                    Common.Log.dlog($"[AppUpdater] ModelUpdateRequest type={type}");
                    updateReq = true;
                    break;
            }
        }

        public void ModelUpdate()
        {
            // A missing Wi-Fi connection is only logged; the pass still continues.
            if (!Common.WifiConnect.GetInstance().checkWifiConnection())
            {
                Common.Log.dlog($"[AppUpdater] ModelUpdate WiFi Disable...");
            }
            // Connection settings refresh on every pass, before the reconnect check, even while
            // disconnected or paused.
            if (!this.connectSettingUpdate.updating)
            {
                this.connectSettingUpdate.update();
            }

            // False means the adapter is not connected or a reconnect is running, so every other
            // update is skipped this pass.
            if (!appReConnecter.AdapterReconnectCheck(curPage))
            {
                Common.Log.dlog($"[AppUpdater] ReconnectCheck ...");
            }
            else if (AppController.GetInstance().ModelUpdatePaused)
            {
                Common.Log.dlog($"[AppUpdater] ModelUpdate Pause...");
            }
            else
            {
                // Time sync and notifications run on any page once the adapter is connected and
                // updates are unpaused.
                if (!this.appAutoTimeSync.updateing)
                {
                    this.appAutoTimeSync.update();
                }

                if (!this.notifyControll.updateing)
                {
                    this.notifyControll.update();
                }

                switch (curPage)
                {
                    // The pairing and router setup pages get no page update here, and neither does
                    // BuilderUnitInfo; pages not listed use the default updater.
                    case Constants.PageName.InitParing:
                    case Constants.PageName.InitRouter:
                        break;
                    case Constants.PageName.Status:
                        if (!this.statusUpdate.updating)
                        {
                            this.statusUpdate.update();
                        }
                        break;
                    case Constants.PageName.UnitSetting:
                    case Constants.PageName.EVPSClockSetting:
                        if (!this.unitSettingUpdate.updating)
                        {
                            this.unitSettingUpdate.update();
                        }
                        break;
                    // The AppSetting page runs both its own updater and the default one.
                    case Constants.PageName.AppSetting:
                        if (!this.appSettingUpdate.updating)
                        {
                            this.appSettingUpdate.update();
                        }
                        if (!this.defaultUpdate.updating)
                        {
                            this.defaultUpdate.update();
                        }
                        break;
                    case Constants.PageName.BuilderUnitInfo:
                        break;
                    case Constants.PageName.BuilderDiagnosisMonitor:
                        if (!this.builderUnitInfoUpdate.updating)
                        {
                            this.builderUnitInfoUpdate.update();
                        }
                        break;
                    default:
                        if (!this.defaultUpdate.updating)
                        {
                            this.defaultUpdate.update();
                        }
                        break;
                }
            }
        }
        public void ModelUpdate_C2()
        {
            if (!Common.WifiConnect.GetInstance().checkWifiConnection())
            {
                Common.Log.dlog($"[AppUpdater] ModelUpdate WiFi Disable...");
            }
            if (!this.connectSettingUpdate.updating)
            {
                this.connectSettingUpdate.update();
            }

            // アダプタ再接続
            appReConnecter.AdapterReconnectC2();

            // Unlike the non-C2 path, the reconnect step does not gate this block; only the pause
            // flag does, and AdapterReconnectC2 clears that flag whenever it gets past its pairing
            // and connected checks.
            if (AppController.GetInstance().ModelUpdatePaused)
            {
                Common.Log.dlog($"[AppUpdater] ModelUpdate Pause...");
            }
            else
            {
                if (!this.appAutoTimeSyncC2.updateing)
                {
                    this.appAutoTimeSyncC2.update();
                }

                // There is no default case, so C2 pages not listed, such as the connect-selection
                // pages, get no page update.
                switch (curPage)
                {
                    case Constants.PageName.C2_SelectConnectModels:
                    case Constants.PageName.C2_SelectConnectProduct:
                    case Constants.PageName.C2_ForcedConnect:
                        break;
                    case Constants.PageName.C2_Status:
                    case Constants.PageName.C2OEM_Status:
                        if (!this.statusUpdateC2.updating)
                        {
                            this.statusUpdateC2.update();
                        }
                        break;
                    case Constants.PageName.C2_UnitSetting:
                        if (!this.unitSettingUpdateC2.updating)
                        {
                            this.unitSettingUpdateC2.update();
                        }
                        break;
                    case Constants.PageName.C2_History:
                    case Constants.PageName.C2_AppSetting:
                    case Constants.PageName.C2_AppSoftwareInfo:
                    case Constants.PageName.C2_BuilderSetting:
                    case Constants.PageName.C2_BuilderSettingValue:
                    case Constants.PageName.C2_BuilderErrorHistory:
                    case Constants.PageName.C2_BuilderUnitInfo:
                    case Constants.PageName.C2_BuilderRWSettingValue:
                    case Constants.PageName.C2_BuilderSettingInstallation:
                    case Constants.PageName.C2_BuilderSettingService:
                    case Constants.PageName.C2_BuilderSettingFactory:
                        if (!this.defaultUpdateC2.updating)
                        {
                            this.defaultUpdateC2.update();
                        }
                        break;
                }
            }
        }
    }
}
