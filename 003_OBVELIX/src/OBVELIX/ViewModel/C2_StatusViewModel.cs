using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.Model.Update;
using OBVELIX.View;
using OBVELIX.ViewModel.Command;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// C2 status page (C2_Status) and operation menu (C2_OperationDialog): the twin of
    /// StatusViewModel for a C2 unit. It turns C2_StatusUpdate.Data (EPC F0, see
    /// C2_PacketUtil.convertTelegram_F0) into the bound texts, images and enable flags, and sends
    /// the menu's mode changes with C2_StatusCommand (F1).
    /// </summary>
    internal class C2_StatusViewModel : BaseViewModel, IObReceiver, IObUpdater
    {
        public ICommand ModeChangeCommand { get; }

        public C2_StatusViewModel()
        {
            Log.dlog(START_BLOCK + "C2_StatusViewModel Start" + END_BLOCK);
            ModeChangeCommand = new ActionStringParam(ModeChangeAction);
            new C2_StatusUpdate().addUpdaterObserver(this);
            Log.dlog(START_BLOCK + "C2_StatusViewModel End" + END_BLOCK);
        }

        public override void SetDummyData()
        {
        }

        /// <summary>
        /// Sends the menu's mode (MODE_CHG, MODE_DISCHG, MODE_LOCK, MODE_UNLOCK, MODE_STOP: the F1
        /// codes of StatusCommand.ModeChangeDictionary) from a worker thread; the reply comes back
        /// through ReceiveExecute.
        /// </summary>
        private void ModeChangeAction(string mode)
        {
            Log.dlog("[C2_StatusViewModel] ModeChangeAction mode=" + mode);
            if (!StatusCommand.ModeChangeDictionary.TryGetValue(mode ?? "", out int code))
            {
                Log.errlog("[C2_StatusViewModel] ModeChangeAction mode=" + mode + " uncontroled.");
                return;
            }
            FoundationPage.DispLoading(true, LoadingReq.TYPE27); // 処理中
            Task.Run(() =>
            {
                var command = new C2_StatusCommand();
                command.addLoadingObserver(this);
                command.addReceiverObserver(this);
                command.sendModeChange(code);
            });
        }

        /// <summary>
        /// Reply to a mode change: closes the menu, then a NAK or a timeout shows the operation
        /// screen's notice (operation failed); the new state is seen on the next poll.
        /// </summary>
        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            Log.dlog("[C2_StatusViewModel] ReceiveExecute success=" + isSuccess + ", status=" + status);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                FoundationPage.closeDialog();
                DisplayCommunicationErrorDialog_OperationDialog(status);
            });
        }

        /// <summary>
        /// Poll result: on success every bound value is worked out again from C2_StatusUpdate.Data;
        /// a failure leaves them as they were.
        /// </summary>
        public void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer)
        {
            Log.dlog(false, "[C2_StatusViewModel] UpdateExecute success=" + isSuccess + ", status=" + status);
            if (isSuccess)
            {
                Show(C2_StatusUpdate.Data);
            }
        }

        /// <summary>Sets every bound value from one status.</summary>
        public virtual void Show(StatusData data)
        {
            Data = data;
            // F0 numbers the V2H states and gives the power sign as the D model does, so the D
            // model's StatusUpdate helpers read it.
            V2hState = StatusUpdate.getV2hStateName(data);
            int grid = data.MCUGridStatus == 0 ? 0 : 1;
            GridState = getImageResourcePath(Status_GridStateImageResourceList, grid);
            GridState2 = getImageResourcePath(Status_GridStateImageResourceList2, grid);
            McuAdapterConState = getImageResourcePath(Status_McuAdapterConStateImageResourceList, data.McuAdapterConState);
            McuAdapterConState2 = getImageResourcePath(Status_McuAdapterConStateImageResourceList2, data.McuAdapterConState);
            ConLockState = getImageResourcePath(Status_ConLockStateImageResourceList, data.ConLockStat);
            ConLockState2 = getImageResourcePath(Status_ConLockStateImageResourceList2, data.ConLockStat);

            int arrow = StatusUpdate.GetPowerArrow(data);
            PowerEnable = arrow != -1;
            PowerArrowPath = getImageResourcePath(Status_PowerArrowImageResourceList, arrow);
            PowerArrowPath2 = getImageResourcePath(Status_PowerArrowImageResourceList2, arrow);
            ChgDisChg = getImageResourcePath(Status_OpeMenu_ChgDisChgImageResourceList, arrow);
            PowerABS = StatusUpdate.GetPowerABS(data);

            VehicleSOC = getImageResourcePath(Status_BatteryImageResourceList, StatusUpdate.GetVehicleSOC(data));

            UWLineVoltageEnable = data.UWLineVoltageEn;
            UOLineVoltageEnable = data.UOLineVoltageEn;
            OWLineVoltageEnable = data.OWLineVoltageEn;
            UPhaseGridCurEnable = data.UPhaseGridCurEn;
            WPhaseGridCurEnable = data.WPhaseGridCurEn;
            PowerRecoveryRemainTimeEnable = data.PowerRecoveryRemainTimeEn;
            PowerRecoveryRemainTime = data.PowerRecoveryRemainTimeEn ? data.PowerRecoveryRemainTime + "分" : "";
        }

        // 状態取得データ（Data.* の表示は毎回更新する）
        public StatusData Data
        {
            get => (StatusData)_Data;
            private set
            {
                _Data = value;
                OnPropertyChanged();
            }
        }

        #region プロパティ
        private string _v2hState, _gridState, _gridState2, _mcuAdapterConState, _mcuAdapterConState2, _conLockState, _conLockState2;
        private string _chgDisChg, _powerArrowPath, _powerArrowPath2, _vehicleSOC, _powerRecoveryRemainTime;
        private bool _powerEnable, _uwEnable, _uoEnable, _owEnable, _uEnable, _wEnable, _recoveryEnable;
        private float _powerABS;

        public string V2hState { get => _v2hState; private set => SetProperty(ref _v2hState, value); }
        public string GridState { get => _gridState; private set => SetProperty(ref _gridState, value); }
        public string GridState2 { get => _gridState2; private set => SetProperty(ref _gridState2, value); }
        public string McuAdapterConState { get => _mcuAdapterConState; private set => SetProperty(ref _mcuAdapterConState, value); }
        public string McuAdapterConState2 { get => _mcuAdapterConState2; private set => SetProperty(ref _mcuAdapterConState2, value); }
        public string ConLockState { get => _conLockState; private set => SetProperty(ref _conLockState, value); }
        public string ConLockState2 { get => _conLockState2; private set => SetProperty(ref _conLockState2, value); }
        public string ChgDisChg { get => _chgDisChg; private set => SetProperty(ref _chgDisChg, value); }
        public string PowerArrowPath { get => _powerArrowPath; private set => SetProperty(ref _powerArrowPath, value); }
        public string PowerArrowPath2 { get => _powerArrowPath2; private set => SetProperty(ref _powerArrowPath2, value); }
        public bool PowerEnable { get => _powerEnable; private set => SetProperty(ref _powerEnable, value); }
        public float PowerABS { get => _powerABS; private set => SetProperty(ref _powerABS, value); }
        public string VehicleSOC { get => _vehicleSOC; private set => SetProperty(ref _vehicleSOC, value); }
        public bool UWLineVoltageEnable { get => _uwEnable; private set => SetProperty(ref _uwEnable, value); }
        public bool UOLineVoltageEnable { get => _uoEnable; private set => SetProperty(ref _uoEnable, value); }
        public bool OWLineVoltageEnable { get => _owEnable; private set => SetProperty(ref _owEnable, value); }
        public bool UPhaseGridCurEnable { get => _uEnable; private set => SetProperty(ref _uEnable, value); }
        public bool WPhaseGridCurEnable { get => _wEnable; private set => SetProperty(ref _wEnable, value); }
        public string PowerRecoveryRemainTime { get => _powerRecoveryRemainTime; private set => SetProperty(ref _powerRecoveryRemainTime, value); }
        public bool PowerRecoveryRemainTimeEnable { get => _recoveryEnable; private set => SetProperty(ref _recoveryEnable, value); }
        #endregion
    }
}
