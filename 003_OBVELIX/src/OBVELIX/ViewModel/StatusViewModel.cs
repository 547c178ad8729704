/*
 * Drives the charge and discharge status screen: it takes status replies through a StatusUpdate
 * observer and turns each one into bindable image paths and flags, and it sends mode-change
 * requests through StatusCommand. The constructor creates the command and registers this object
 * with StatusUpdate. After that, UpdateExecute is called back with each status result and
 * ReceiveExecute with each mode-change reply. Every property setter raises PropertyChanged, so
 * bound views refresh as soon as a callback assigns a value. Data, the last accepted reply, is
 * shared state: UpdateExecute reads it, replaces it, and clears it on a stoppage.
 */
using System;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Update;
using OBVELIX.Model.Command;
using OBVELIX.View;
using OBVELIX.ViewModel.Observer;
using OBVELIX.ViewModel.Command;
using System.Windows.Input;
using System.Threading.Tasks;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// [仕様  ] 操作メニュー において充放電画面のViewModel
    ///	[説明  ] 操作メニュー において充放電画面のViewModel
    /// </summary>
    internal class StatusViewModel : BaseViewModel, IObReceiver, IObUpdater
    {
        /// <summary>
        /// Bound command; its string parameter is the key that ModeChangeAction looks up in
        /// StatusCommand.ModeChangeDictionary.
        /// </summary>
        public ICommand ModeChangeCommand { get; }
        /// <summary>
        /// [機能概要] 操作メニュー>充放電 ViewModel
        /// [説明  ] コンストラクタ
        /// </summary>
        /// <returns> void </returns>
        public StatusViewModel()
        {
            Log.dlog("------------------------------ StatusViewModel Start ------------------------------");

            // The property is get-only, so the constructor is the only place it can be assigned.
            ModeChangeCommand = new ActionStringParam(ModeChangeAction);
            // Registers this object as the receiver of status results; UpdateExecute is reached
            // only through this registration.
            UpdateTimer();

            Log.dlog("------------------------------ StatusViewModel End ------------------------------");
        }

        /// <summary>
        /// Left empty: every displayed value here comes from StatusUpdate replies handled in
        /// UpdateExecute.
        /// </summary>
        public override void SetDummyData()
        {
        }


        /// <summary>
        /// [機能概要] 操作メニュー>充放電 モード変更送信処理
        /// [説明  ] モード変更伴うメソッドを呼出
        /// </summary>
        /// <param name="mode">モード</param>
        /// <returns> void </returns>
        private void ModeChangeAction(String mode)
        {
            // The loading display is shown on the calling thread before the work moves to a task.
            // It is ended below with TYPE28 when the mode is unknown.
            FoundationPage.DispLoading(true, Constants.LoadingReq.TYPE27); // 処理中

            // The lookup and send run on a thread-pool task, so the calling thread returns at
            // once.
            Task.Run(() =>
            {
                StatusCommand statusCommand = new StatusCommand();
                // A fresh StatusCommand is made for each request, and this object is registered on
                // it so that the reply reaches ReceiveExecute.
                statusCommand.addLoadingObserver(this);
                statusCommand.addReceiverObserver(this);

                Log.dlog("[StatusViewModel] ModeChangeAction mode=" + mode);

                // 0 serves as the not-found value, so a mode missing from the dictionary and one
                // mapped to 0 both take the error branch. For example, an unlisted key leaves
                // modeTmp at 0, logs an error, ends the loading display with TYPE28, and sends
                // nothing.
                int modeTmp = 0;
                if (StatusCommand.ModeChangeDictionary.ContainsKey(mode))
                {
                    modeTmp = StatusCommand.ModeChangeDictionary[mode];
                }
                if (modeTmp != 0)
                {
                    statusCommand.sendModeChange(modeTmp);
                }
                else
                {
                    Log.errlog("[StatusViewModel] ModeChangeAction mode=" + mode + " uncontroled.");
                    FoundationPage.DispLoading(false, Constants.LoadingReq.TYPE28); // 処理失敗
                }
            });
        }

        /// <summary>
        /// [機能概要] 操作メニュー>充放電 モード変更応答受信
        /// [説明  ] 応答受信時の処理を呼出
        /// </summary>
        /// <param name="isSuccess">通信受信可否</param>
        /// <param name="status">通信可否詳細ステータス</param>
        /// <returns> void </returns>
        public void ReceiveExecute(bool isSuccess, Constants.CommonCheckStatus status, IObReceiver observer)
        {
            Log.dlog("[StatusViewModel] ReceiveExecute success=" + isSuccess.ToString() + ", status=" + status.ToString());


            // 通信不可状態チェック
            String message = checkStatus(status);
            if (message != null)
            {
                CommandMessage = message;
            }
            // The completed or failed text is shown only where checkStatus gave no explanation.
            else if (isSuccess)
            {
                CommandMessage = "モード変更が完了しました。";
            }
            else
            {
                CommandMessage = "モード変更が失敗しました。";
            }

            // Runs in every outcome, after CommandMessage has been set.
            FoundationPage.closeDialog();
        }

        /// <summary>
        /// [機能概要] 操作メニュー>充放電 状態取得送信処理
        /// [説明  ] 状態取得送信（定期実行）処理を実施する
        /// </summary>
        /// <returns> void </returns>
        private void UpdateTimer()
        {
            // タイマーの定期間隔で実行
            var update = new StatusUpdate();
            // The StatusUpdate is not kept in a field; only the observer registration links it to
            // this object. Its replies are read from the static StatusUpdate.Data in
            // UpdateExecute.
            update.addUpdaterObserver(this);
        }

        /// <summary>
        /// [機能概要] 操作メニュー>充放電 状態取得応答受信
        /// [説明  ] 状態取得応答受信時、取得データを表示項目に反映する
        /// </summary>
        /// <param name="isSuccess">通信受信可否</param>
        /// <param name="status">通信可否詳細ステータス</param>
        /// <returns> void </returns>
        public void UpdateExecute(bool isSuccess, Constants.CommonCheckStatus status, IObUpdater observer)
        {
            Log.dlog(false, "[StatusViewModel] UpdateExecute success=" + isSuccess.ToString() + ", status=" + status.ToString());
            // Runs on every callback while no reply has been accepted, before status is checked.
            // So the first calls, and every call after a stoppage clears _Data, end the loading
            // display with TYPE29.
            if (Data == null)
            {
                FoundationPage.DispLoading(false, Constants.LoadingReq.TYPE29); // 状態取得失敗
            }

            // 通信不可状態チェック
            String message = checkStatus(status);
            // Properties change only when checkStatus gives no message and isSuccess is true. A
            // failed reply with an acceptable status leaves every displayed value as it was.
            if (message == null)
            {
                if (isSuccess)
                {
                    // Data is copied from the static StatusUpdate.Data rather than passed in, so
                    // it holds whatever StatusUpdate last stored.
                    Data = StatusUpdate.Data;
                    V2hState = StatusUpdate.getV2hStateName(Data);
                    // Each numbered pair of properties reads two image lists keyed by the same
                    // status value, giving two renderings of one state.
                    GridState = Constants.getImageResourcePath(Constants.Status_GridStateImageResourceList, Data.MCUGridStatus);
                    GridState2 = Constants.getImageResourcePath(Constants.Status_GridStateImageResourceList2, Data.MCUGridStatus);
                    McuAdapterConState = Constants.getImageResourcePath(Constants.Status_McuAdapterConStateImageResourceList, Data.McuAdapterConState);
                    McuAdapterConState2 = Constants.getImageResourcePath(Constants.Status_McuAdapterConStateImageResourceList2, Data.McuAdapterConState);
                    ConLockState = Constants.getImageResourcePath(Constants.Status_ConLockStateImageResourceList, Data.ConLockStat);
                    ConLockState2 = Constants.getImageResourcePath(Constants.Status_ConLockStateImageResourceList2, Data.ConLockStat);

                    // A value of -1 from GetPowerArrow means no value. Any other number indexes
                    // the three power-arrow image lists alike.
                    int powerArrowVal = StatusUpdate.GetPowerArrow(Data); // 基準値は「なし」
                    if (powerArrowVal == -1) // 空値として処理
                    {
                        PowerArrowPath = "UD.Resources.Images." + Constants.getEmbeddedEmptyImageResourcePath();
                        PowerArrowPath2 = "UD.Resources.Images." + Constants.getEmbeddedEmptyImageResourcePath();
                        ChgDisChg = Constants.getEmptyImageResourcePath();

                        // PowerABS is not touched here, so it keeps its last number; PowerEnable
                        // set to false is what marks that number as not current.
                        PowerEnable = false;
                    }
                    else
                    {
                        // The arrow paths get the "UD.Resources.Images." prefix while ChgDisChg
                        // uses the plain path. This matches the two different empty-path helpers
                        // used in the branch above.
                        PowerArrowPath = "UD.Resources.Images." + Constants.getImageResourcePath(Constants.Status_PowerArrowImageResourceList, powerArrowVal);
                        PowerArrowPath2 = "UD.Resources.Images." + Constants.getImageResourcePath(Constants.Status_PowerArrowImageResourceList2, powerArrowVal);
                        ChgDisChg = Constants.getImageResourcePath(Constants.Status_OpeMenu_ChgDisChgImageResourceList, powerArrowVal);
                        PowerEnable = true;
                        PowerABS = StatusUpdate.GetPowerABS(Data);
                    }

                    // Same convention as the power arrow: -1 selects the empty image, and any
                    // other value indexes the battery image list.
                    int vehicleSOCVal = StatusUpdate.GetVehicleSOC(Data); // 基準値は「なし」
                    if (vehicleSOCVal == -1) // 空値として処理
                    {
                        VehicleSOC = Constants.getEmptyImageResourcePath();
                    }
                    else
                    {
                        VehicleSOC = Constants.getImageResourcePath(Constants.Status_BatteryImageResourceList, vehicleSOCVal);
                    }
                }
            }
            else
            {
                // Only CanStoppage changes the display: the adapter connection images fall back to
                // index 0 and the stored reply is dropped. Any other message is only logged.
                if (status == Constants.CommonCheckStatus.CanStoppage)
                {
                    McuAdapterConState = Constants.getImageResourcePath(Constants.Status_McuAdapterConStateImageResourceList, 0);
                    McuAdapterConState2 = Constants.getImageResourcePath(Constants.Status_McuAdapterConStateImageResourceList2, 0);
                    // Assigned through the field, so no "Data" change is raised, yet the next
                    // UpdateExecute sees Data as null.
                    _Data = null;
                }
                Log.wlog("[StatusViewModel] UpdateExecute message=" + message);
            }
        }

        // 言語変更時のV2hStateを強制的に更新する対応
        public void ForcePropertyChangedV2hState()
        {
            // Null means no reply has set the state yet, so there is nothing to refresh.
            if (V2hState != null)
            {
                String temp = V2hState;
                // Setting a different value first and then the original makes the setter raise
                // PropertyChanged twice. Bindings then re-read the same text even though it did
                // not change.
                V2hState = "";
                V2hState = temp;
            }
        }

        // 状態取得データ
        public new StatusData Data
        {
            // new hides the base Data with a StatusData view of the inherited _Data field. The
            // cast expects _Data to be null or a StatusData and throws InvalidCastException
            // otherwise.
            get { return (StatusData)_Data; }
            private set
            {
                // The private setter means only this class replaces the reply; it writes the
                // inherited field that the getter reads.
                _Data = value;
                OnPropertyChanged("Data");
            }
        }

        #region プロパティ

        // V2H状態
        private String _v2hState;
        /// <summary>
        /// Like every property in this region, the setter raises PropertyChanged with a literal
        /// name on every assignment, without comparing values. A renamed property needs its string
        /// changed too.
        /// </summary>
        public String V2hState
        {
            get { return _v2hState; }
            private set
            {
                _v2hState = value;
                OnPropertyChanged("V2hState");
            }
        }


        // グリッド状態
        private String _gridState;
        public String GridState
        {
            get { return _gridState; }
            private set
            {
                _gridState = value;
                OnPropertyChanged("GridState");
            }
        }
        private String _gridState2;
        public String GridState2
        {
            get { return _gridState2; }
            private set
            {
                _gridState2 = value;
                OnPropertyChanged("GridState2");
            }
        }


        // MCU-アダプタ間接続状態
        private String _mcuAdapterConState;
        public String McuAdapterConState
        {
            get { return _mcuAdapterConState; }
            private set
            {
                _mcuAdapterConState = value;
                OnPropertyChanged("McuAdapterConState");
            }
        }
        // MCU-アダプタ間接続状態
        private String _mcuAdapterConState2;
        public String McuAdapterConState2
        {
            get { return _mcuAdapterConState2; }
            private set
            {
                _mcuAdapterConState2 = value;
                OnPropertyChanged("McuAdapterConState2");
            }
        }


        // コネクタロック状態
        private String _ConLockState;
        public String ConLockState
        {
            get { return _ConLockState; }
            private set
            {
                _ConLockState = value;
                OnPropertyChanged("ConLockState");
            }
        }
        private String _ConLockState2;
        public String ConLockState2
        {
            get { return _ConLockState2; }
            private set
            {
                _ConLockState2 = value;
                OnPropertyChanged("ConLockState2");
            }
        }



        // 充電負荷「★」状態
        private String _PowerArrow;
        public String PowerArrow
        {
            get { return _PowerArrow; }
            private set
            {
                _PowerArrow = value;
                OnPropertyChanged("PowerArrow");
            }
        }
        // 充電負荷「★」状態2
        private String _PowerArrow2;
        public String PowerArrow2
        {
            get { return _PowerArrow2; }
            private set
            {
                _PowerArrow2 = value;
                OnPropertyChanged("PowerArrow2");
            }
        }

        // 充放電状態説明の表示文字列
        private String _ChgDisChg;
        public String ChgDisChg
        {
            get { return _ChgDisChg; }
            private set
            {
                _ChgDisChg = value;
                OnPropertyChanged("ChgDisChg");
            }
        }

        // 充電負荷「★」xaml表示パス
        private String _PowerArrowPath;
        public String PowerArrowPath
        {
            get { return _PowerArrowPath; }
            private set
            {
                _PowerArrowPath = value;
                OnPropertyChanged("PowerArrowPath");
            }
        }
        // 充電負荷「★」xaml表示パス
        private String _PowerArrowPath2;
        public String PowerArrowPath2
        {
            get { return _PowerArrowPath2; }
            private set
            {
                _PowerArrowPath2 = value;
                OnPropertyChanged("PowerArrowPath2");
            }
        }

        /// <summary>
        /// Stays false until the first reply with a power value. It tells whether PowerABS belongs
        /// to the latest reply.
        /// </summary>
        private bool _PowerEnable = false;
        public bool PowerEnable
        {
            get { return _PowerEnable; }
            private set
            {
                _PowerEnable = value;
                OnPropertyChanged("PowerEnable");
            }
        }

        // 車両SOC状態
        private String _VehicleSOC;
        public String VehicleSOC
        {
            get { return _VehicleSOC; }
            private set
            {
                _VehicleSOC = value;
                OnPropertyChanged("VehicleSOC");
            }
        }

        // 充放電負荷数値
        private float _PowerABS;
        /// <summary>
        /// Magnitude from GetPowerABS. It is assigned only in the same branch that sets PowerEnable
        /// to true.
        /// </summary>
        public float PowerABS
        {
            get { return _PowerABS; }
            private set
            {
                _PowerABS = value;
                OnPropertyChanged("PowerABS");
            }
        }

        #endregion
    }
}
