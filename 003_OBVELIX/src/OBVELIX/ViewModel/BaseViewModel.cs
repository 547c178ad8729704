/*
 * Common base for view models: it provides property change notification, holds the shared _Data
 * slot that subclasses expose through typed properties, and maps communication statuses to
 * messages and error dialogs. The constructor wires InitialUpdateCommand, which shows a loading
 * indicator when no data has arrived yet and the adapter is not disconnected. Subclasses use
 * checkStatus to tell failing polling results apart from normal ones.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using static OBVELIX.Common.Constants;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.View;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Command;
using OBVELIX.ViewModel.Observer;

using Microsoft.Maui.Controls;

using static OBVELIX.View.UILanguageSwitcher;

namespace OBVELIX.ViewModel
{
    internal abstract class BaseViewModel : INotifyPropertyChanged, IObLoadingInvisible
    {
        /// <summary>
        /// Public, so code outside the hierarchy can read or replace it; subclasses cast it to
        /// their own data type.
        /// </summary>
        public BaseData _Data;
        private string _resultMessage;
        private string _commandMessage;
        // 子クラスのByteおよびコントロールの第一値設定
        public abstract void SetDummyData();

        public ICommand InitialUpdateCommand { get; }

        public BaseViewModel()
        {
            InitialUpdateCommand = new ActionNoReturnNoParams(InitialUpdate);
        }

        public string ResultMessage
        {
            get { return _resultMessage; }
            set
            {
                _resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }
        public string CommandMessage
        {
            get { return _commandMessage; }
            set
            {
                _commandMessage = value;
                OnPropertyChanged("CommandMessage");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from a property setter with no argument, CallerMemberName fills in that
        /// property's name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the event only when object.Equals reports a change, so assigning the same value
        /// twice notifies once; callerName defaults to the calling property.
        /// </summary>
        public void SetProperty<T>(ref T target, T value, [CallerMemberName] string callerName = "")
        {
            if (!Equals(target, value))
            {
                target = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(callerName));
            }
        }

        public void LoadingInvisibleExecute()
        {
            // Hides the TYPE8 loading indicator, separate from the TYPE7 and TYPE9 indicators used
            // elsewhere.
            FoundationPage.DispLoading(false, LoadingReq.TYPE8);
        }

        protected string checkStatus(CommonCheckStatus status)
        {
            // Returns a fixed message for the three communication failures and null for all
            // others; callers treat null as no error.
            switch (status)
            {
            case CommonCheckStatus.CanStoppage:
                return "MCUアダプタ間通信途絶";
            case CommonCheckStatus.TimeOutError:
                return "タイムアウトエラー";
            case CommonCheckStatus.PairingUnsolved:
                return "ペアリング未解決応答";
            default:
                break;
            }
            return null;
        }

        protected void DisplayCommunicationErrorDialog(CommonCheckStatus status){
            // 後続処理から呼ばれる（表示をデータの後に持ってきたいため）
            if (status == CommonCheckStatus.TimeOutError) {
                // A timeout gets a dialog with a hyperlink; a NAK response gets the NAK notice;
                // any other status shows nothing.
                CustomViewDialog dialog = DialogCreater.CreateTimeoutHyperlinkDialog("IDS_C2_DLGERROR_GET_TIMEOUT_TITLE", "IDS_C2_DLGERROR_GET_TIMEOUT1", "IDS_C2_DLGERROR_GET_TIMEOUT_LINK", "IDS_C2_DLGERROR_GET_TIMEOUT2", "IDS_COM_CLOSE", ()=>{
                    Common.Log.dlog("[C2_NotifyHyperLinkDialog] Connect Timeout push OK");
                });
                // Closes the dialog from the button only when the dialog reports that its default
                // behaviour will not close it.
                dialog.CancelCommand = new ActionNoReturnNoParams(() => {
                    //既定の挙動で消えないときはボタンから消す
                    if (dialog.CancelRequired) {
                        FoundationPage.closeDialog();
                    }
                });
                FoundationPage.showDialog(dialog);
            }else if(status == CommonCheckStatus.C2_NakResponse){
                CustomViewDialog dialog = DialogCreater.CreateNotifyDialog(DialogCreater.NotifyDialogTypes.C2NackNotify);
                FoundationPage.showDialog(dialog);
            }
        }

        /// <summary>
        /// 操作画面用
        /// </summary>
        protected void DisplayCommunicationErrorDialog_OperationDialog(Common.Constants.CommonCheckStatus status)
        {
             // 通信エラーの場合表示
            if (status == CommonCheckStatus.TimeOutError || status == CommonCheckStatus.C2_NakResponse)
            {
                // Unlike DisplayCommunicationErrorDialog, a timeout and a NAK both show the same
                // NAK notice here.
                CustomViewDialog dialog = DialogCreater.CreateNotifyDialog(DialogCreater.NotifyDialogTypes.C2NackNotify);
                FoundationPage.showDialog(dialog);
            }
        }

        private void InitialUpdate()
        {
            //#734 初期表示時のエラー：ペアリング取得の際にAdapterModel取得を待たず実行しエラーが発生
            if (_Data == null)
            {
                // The loading indicator appears only while no data is held and the adapter state
                // is anything but DisConnect; once data is present this command does nothing.
                if (AppController.GetInstance().AdapterConnectEnabled != AdapterConnectStates.DisConnect)
                {
                    FoundationPage.DispLoading(true, LoadingReq.TYPE9);
                }
            }
        }
    }
}
