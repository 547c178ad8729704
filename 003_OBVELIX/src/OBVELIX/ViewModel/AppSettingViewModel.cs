/*
 * Backs the app settings screen: it builds the list of toggle and label rows, writes toggle
 * changes straight into the controller's saved settings, and drives pairing deletion. A row press
 * sends its string parameter through ChangeDataCommand to ActionChangeData, which either reloads
 * another page or asks for confirmation before deleting the pairing. Deletion sends a request with
 * this instance registered as receiver, and ReceiveExecute keeps re-requesting the status until it
 * completes or fails. Polling results arrive in UpdateExecute, which refreshes Data and the
 * pairing label and rebuilds the row list only after CreateDisplayList has run once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using OBVELIX.Controller;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.Interface;
using OBVELIX.Model.Update;
using OBVELIX.Model.Command;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using OBVELIX.View.CustomView;
using OBVELIX.View.CustomParts;
using OBVELIX.ViewModel.Observer;
using OBVELIX.ViewModel.Command;
using OBVELIX.DataModel;

using Microsoft.Maui.Controls;
using static Microsoft.Maui.Controls.Application;
using static OBVELIX.View.UILanguageSwitcher;
using Microsoft.Maui.ApplicationModel;
using CommunityToolkit.Mvvm.Messaging;

namespace OBVELIX.ViewModel
{
    internal class AppSettingViewModel : BaseViewModel, IObReceiver, IObUpdater
    {
        /// <summary>
        /// Null until CreateDisplayList first runs; after that the same collection instance is
        /// reused.
        /// </summary>
        private ObservableCollection<CPContentViewBase> _AppSettingList;

        public ICommand ChangeDataCommand { get; }
        /// <summary>
        /// Set at the end of CreateDisplayList; from then on every UpdateExecute rebuilds the rows
        /// so labels built from current values, such as the pairing state, pick up new data.
        /// </summary>
        private bool OneShotUpdate = false;
        
        public AppSettingViewModel()
        {
            Common.Log.dlog("------------------------------ AppSettingViewModel Start ------------------------------");
            // Starts with an empty settings object that UpdateExecute replaces once a successful
            // polling result arrives.
            Data = new AppSettingData();
            ChangeDataCommand = new ActionStringParam(new ActionStringParam.ActionWithStringParam(ActionChangeData));
            // Registers this instance as updater observer, so polling results come back through
            // UpdateExecute.
            UpdateTimer();
            Common.Log.dlog("------------------------------ AppSettingViewModel End ------------------------------");
        }

        public override void SetDummyData()
        {
        }

        /// <summary>
        /// The type values match the CommandParameter strings on the rows built in
        /// CreateDisplayList, for example "SET_PAIRRING" and "BUILDER_SET"; any unknown string
        /// falls to default and does nothing.
        /// </summary>
        private void ActionChangeData(string type)
        {
            switch (type)
            {
            case "SET_PAIRRING":
                FoundationPage.reloadView(PageName.AppPairingSetting, null);
                break;
            case "DELETE_PAIRING":
                // Cancel only closes the dialog; Yes goes to StartPairingDataDelete, which closes
                // it itself before continuing.
                ConfirmDialog PairingDeleteConfirmDialog = DialogCreater.CreateConfirmDialog(DialogCreater.ConfirmDialogTypes.PairingDeleteConfirm);
                PairingDeleteConfirmDialog.CancelCommand = new ActionNoReturnNoParams(FoundationPage.closeDialog);
                PairingDeleteConfirmDialog.YesCommand = new ActionNoReturnNoParams(StartPairingDataDelete);
                FoundationPage.showDialog(PairingDeleteConfirmDialog);
                break;
            case "PAIRINGBACK":
                FoundationPage.reloadView(PageName.AppSetting, null);
                break;
            case "BUILDER_SET":
                // The permission check is awaited on a worker thread, and the builder page is
                // reloaded whatever the status; a missing file permission only adds a
                // "FileOpePermissionOff" broadcast through the messenger.
                Task.Run(async () => {
                    CommonCheckStatus status = await FileSystem.GetInstance().checkFilePermission();
                    switch(status){
                    case CommonCheckStatus.FileOpePermissionOff:
                        WeakReferenceMessenger.Default.Send("FileOpePermissionOff");
                        break;
                    case CommonCheckStatus.Non:
                        break;
                    default:
                        break;
                    }
                    FoundationPage.reloadView(PageName.BuilderSetting, null);
                });
                break;
            default:
                break;
            }
        }

        private void StartPairingDataDelete()
        {
            // The confirmation closes before the progress dialog opens; the progress dialog stays
            // up until DeletePairingCmplete or DeletePairingFail closes it.
            FoundationPage.closeDialog();

            InProgressDialog InProgressDialog = null;

            InProgressDialog = DialogCreater.CreateInProgressDialog(DialogCreater.InProgressTypes.PairingDeleting);
            FoundationPage.showDialog(InProgressDialog);

            SendPairingDataDelete();
        }


        private void SendPairingDataDelete()
        {
            AppSettingCommand command = new AppSettingCommand();
            command.addReceiverObserver(this);
            // The reply comes back through ReceiveExecute because this instance was registered as
            // receiver on this command object.
            command.sendPairingDelete(AppController.GetInstance().SavedData.Pairing.AdapterUid);
        }

        private void SendPairingDataDeleteGetStatus()
        {
            // Each call builds a fresh command with this instance as receiver, so every status
            // reply causes another ReceiveExecute call.
            Task.Run(() => {
                AppSettingCommand command = new AppSettingCommand();
                command.addReceiverObserver(this);
                command.sendGetStatus();
            });
        }

        //ポーリング開始
        private void UpdateTimer()
        {
            AppSettingUpdate update = new AppSettingUpdate();
            update.addUpdaterObserver(this);
        }

        //ポーリング結果反映
        public void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer)
        {
            Log.dlog(false, "[AppSettingViewModel] UpdateExecute success=" + isSuccess + ", status=" + status);
            // Hides the TYPE7 loading indicator whatever the outcome.
            FoundationPage.DispLoading(false, LoadingReq.TYPE7);

            // CommonCheckStatusからアラート文字列に変換
            string alertMessage = checkStatus(status);

            if (alertMessage == null) {
                // Only success with no alert replaces Data with the shared AppSettingUpdate.Data;
                // a failure status keeps the old Data but still refreshes the pairing label.
                if (isSuccess)
                {
                    Data = AppSettingUpdate.Data;
                    OnPropertyChanged("PairingState");

                    // The AppVersion setter also writes the value into the saved settings.
                    AppVersion = AppSettingUpdate.Data.AppVersion;
                    
                }
            } else {
                OnPropertyChanged("PairingState");
                Log.wlog("[AppSettingViewModel] UpdateExecute message=" + alertMessage);
            }

            // Before the screen has built its rows once, polling results must not create the list
            // early.
            if(OneShotUpdate)
            {
                CreateDisplayList();
            }
        }

        public void UpdateForDisConnect()
        {
            AppSettingUpdate update = new AppSettingUpdate();
            // No observer is registered on this update object, unlike the one created in
            // UpdateTimer.
            update.update();
        }

        private void DeletePairingCmplete()
        {
            // Marshalled to the main thread because ReceiveExecute can run on the worker thread
            // started in SendPairingDataDeleteGetStatus.
            MainThread.BeginInvokeOnMainThread(() => {
                //ダイアログを閉じる
                FoundationPage.closeDialog();

                NotifyDialog PairingDeleteComplateNotifyDialog = null;

                PairingDeleteComplateNotifyDialog = DialogCreater.CreateNotifyDialog(DialogCreater.NotifyDialogTypes.PairingDeleteComplateNotify);
                FoundationPage.showDialog(PairingDeleteComplateNotifyDialog);
                //ダイアログが閉じたタイミングで
                PairingDeleteComplateNotifyDialog.CancelCommand = new ActionNoReturnNoParams(FoundationPage.showInitialParingAndCloseDialog);
            });
        }
       
        private void DeletePairingFail()
        {
            MainThread.BeginInvokeOnMainThread(() => {

                //ダイアログを閉じる
                FoundationPage.closeDialog();

                ConfirmDialog PairingDeleteFailConfirmDialog = null;

                PairingDeleteFailConfirmDialog = DialogCreater.CreateConfirmDialog(DialogCreater.ConfirmDialogTypes.PairingDeleteFailConfirm);
                FoundationPage.showDialog(PairingDeleteFailConfirmDialog);
                // Only Yes is wired; it resets local data without sending any further command to
                // the device.
                PairingDeleteFailConfirmDialog.YesCommand = new ActionNoReturnNoParams(StartPairingDataForceDelete);

            });
        }

        private void StartPairingDataForceDelete()
        {
            // Clears controller state first so the initial pairing screen opened next starts from
            // reset data.
            AppController.GetInstance().Reset();
            FoundationPage.showInitialParingAndCloseDialog();
        }

        //受信時はここを通る
        public async void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            Log.dlog("[AppSettingViewModel] ReceiveExecute success=" + isSuccess + ", status=" + status);
            // Success statuses form a polling loop: for example, request complete leads to a
            // one-second wait and a status request; a "running" reply waits and asks again; a
            // "complete" reply ends the loop. Statuses not listed are ignored and leave the
            // progress dialog showing.
            if (isSuccess)
            {
                switch (status)
                {
                case CommonCheckStatus.InitRequestComplete:
                case CommonCheckStatus.InitStatusResuestRun:
                    await Task.Delay(1000);
                    SendPairingDataDeleteGetStatus();

                    break;
                case CommonCheckStatus.InitStatusRequestComplete:
                    // Reset runs before the completion notice so the pairing screen reached from
                    // that notice sees cleared data.
                    AppController.GetInstance().Reset();
                    DeletePairingCmplete();
                    break;
                default:
                    break;
                }
            }
            else
            {
                // Only the three communication failure statuses lead to the forced-delete offer;
                // other failures are ignored.
                switch (status)
                {
                case CommonCheckStatus.CanStoppage:
                case CommonCheckStatus.TimeOutError:
                case CommonCheckStatus.PairingUnsolved:
                    DeletePairingFail();
                    break;
                default:
                    break;
                }
            }
            
        }

        public void CreateDisplayList()
        {
            // Clearing and re-adding keeps the same ObservableCollection bound to the view instead
            // of replacing it; each rebuild makes new row views and subscribes new handlers.
            AppSettingList?.Clear();
            CustomViewAppSettingTogle AppSettingToggleSSD = new CustomViewAppSettingTogle()
            {
                Title = "IDS_APPSETSSD",
                OnOff = this.MobileSleepDisable,
            };
            AppSettingToggleSSD.toggleHandle += new EventHandler(OnToggleEventSsd);

            CustomViewAppSettingTogle2Line AppSettingToggleUtu = new CustomViewAppSettingTogle2Line()
            {
                Title = "IDS_APPSETUTU",
                Detail = "IDS_APPSETUTUDETAIL",
                OnOff = this.McuSysDateAutoUpdateEnable,
            };
            AppSettingToggleUtu.toggleHandle += new EventHandler(OnToggleEventUtu);

            var assemblyService = DependencyService.Get<IAssemblyService>(DependencyFetchTarget.GlobalInstance);
            var assemblyService2 = DependencyService.Get<IAssemblyService>(DependencyFetchTarget.NewInstance);

            // The version name comes from the global IAssemblyService instance and is prefixed
            // "Ver", so "1.2.3" becomes "Ver1.2.3"; the setter also stores it in the saved
            // settings.
            AppVersion = "Ver" + assemblyService.GetVersionName();

            CustomViewAppSettingLabel AppSettingLabelVer = new CustomViewAppSettingLabel()
            {
                Title = "IDS_APPSETVER",
                DefaultData2 = AppVersion,
                TransitionMarkVisible = false
            };
            // The row shows PairingState as read at build time, which is why UpdateExecute
            // rebuilds the list; it is disabled while demo mode is on.
            CustomViewAppSettingLabel AppSettingLabelPairing = new CustomViewAppSettingLabel()
            {
                Title = "IDS_APPSETPAIRING",
                DefaultData2 = PairingState,
                CommandParameter = "SET_PAIRRING",
                CellEnable = !AppController.GetInstance().DemoEnable,
            };

            // 開発者向け
            CustomViewAppSettingLabel AppSettingLabelBuilder = new CustomViewAppSettingLabel()
            {
                Title = "IDS_APPSETADMIN",
                CommandParameter = "BUILDER_SET",
            };

            // PV不可視 #662
            CustomViewAppSettingTogle AppSettingTogglePVC = new CustomViewAppSettingTogle()
            {
                Title = "IDS_APPSETPVSV",
                OnOff = this.McuPvInvisibleEnable,
            };
            AppSettingTogglePVC.toggleHandle += new EventHandler(OnToggleEventPvInvisible);

            // This order is the display order of the rows.
            List<CPContentViewBase> AppSettingListArray = new List<CPContentViewBase>
            {
                AppSettingToggleSSD,
                AppSettingToggleUtu,
                AppSettingLabelVer,
                AppSettingLabelPairing,
                AppSettingLabelBuilder,
                AppSettingTogglePVC, // PV不可視 #662
            };

            if (AppSettingList == null)
            {
                // Only the first call creates the collection; later calls refill it through Add so
                // collection change notifications reach the view.
                AppSettingList = new ObservableCollection<CPContentViewBase>(AppSettingListArray);
            }
            else
            {
                AppSettingListArray.ForEach(AppSettingList.Add);
            }
            OneShotUpdate = true;
        }

        void OnToggleEventSsd(object sender, EventArgs e)
        {
            // Events whose args are not ToggledEventArgs are ignored.
            if (e is ToggledEventArgs toggledEvent)
            {
                MobileSleepDisable = toggledEvent.Value;
            }
        }
        void OnToggleEventUtu(object sender, EventArgs e)
        {
            if (e is ToggledEventArgs toggledEvent)
            {
                McuSysDateAutoUpdateEnable = toggledEvent.Value;
            }
        }

        void OnToggleEventPvInvisible(object sender, EventArgs e)
        {
            if (e is ToggledEventArgs toggledEvent)
            {
                McuPvInvisibleEnable = toggledEvent.Value;
            }
        }

        /// <summary>
        /// Stored in the base class field _Data and cast back to AppSettingData on every read.
        /// </summary>
        public AppSettingData Data
        {
            get { return (AppSettingData)_Data; }
            private set
            {
                _Data = value;
                OnPropertyChanged("Data");
            }
        }
        public bool MobileSleepDisable
        {
            get { return AppController.GetInstance().SavedData.AppSetting.MobileSleepDisable; }
            // The new value is written to the saved settings and applied to the screen sleep
            // behaviour at once.
            set
            {
                AppController.GetInstance().SavedData.AppSetting.MobileSleepDisable = value;
                SleepScreen.GetInstance().SleepSetting(AppController.GetInstance().SavedData.AppSetting.MobileSleepDisable);
                OnPropertyChanged("MobileSleepDisable");
            }
        }
        public bool McuSysDateAutoUpdateEnable
        {
            // Maps to the unitTimeUpdate.Enable flag in the saved settings.
            get { return AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate.Enable; }
            set
            {
                AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate.Enable = value;
                OnPropertyChanged("McuSysDateAutoUpdateEnable");
            }
        }

        public string AppVersion
        {
            get { return AppController.GetInstance().SavedData.AppSetting.AppVersion; }
            set
            {
                AppController.GetInstance().SavedData.AppSetting.AppVersion = value;
                OnPropertyChanged("AppVersion");
            }
        }
        public string PairingState
        {
            // A null Pairing is treated the same as an incomplete one, so one of the two fixed
            // label strings is always returned.
            get {
                string ret = "";
                if (Adapter.Pairing != null && Adapter.Pairing.Complete) {
                    ret = "通信設定済み";
                } else {
                    ret = "通信未設定";
                }

                return ret;
            }
        }

        // PV不可視 #662
        public bool McuPvInvisibleEnable
        {
            // Reads and writes the McuPvInvisibleEnable flag in the saved settings, with no
            // further action on change.
            get { return AppController.GetInstance().SavedData.AppSetting.McuPvInvisibleEnable; }
            set
            {
                AppController.GetInstance().SavedData.AppSetting.McuPvInvisibleEnable = value;
                OnPropertyChanged("McuPvInvisibleEnable");
            }
        }
        public ObservableCollection<CPContentViewBase> AppSettingList 
        {
            get { return _AppSettingList; }
            // Only CreateDisplayList assigns it, once, when the list is still null.
            private set
            {
                _AppSettingList = value;
                OnPropertyChanged("AppSettingList");
            }
        }
    }
}
