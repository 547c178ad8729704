/*
 * Backs the shared header and footer. The tab commands ask FoundationPage for the page of the
 * connected model, which is decided on each tap. ConnectState feeds the connection icon and is set
 * only in UpdateExecute, which recomputes it from the Wi-Fi check and
 * AppController.AdapterConnectEnabled without looking at isSuccess or status. DemoEnd clears the
 * demo and pairing flags and saves them before showing the first pairing.
 */
using System.ComponentModel;
using System.Windows.Input;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.Model.Update;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Command;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// View model of the header and the footer: the tabs, the demo-end, reload and menu buttons and
    /// the connection icon (ConnectState: 0 Wi-Fi off, 1 connected, 2 C2 adapter unreachable,
    /// 3 D-model adapter unreachable).
    /// </summary>
    public class FoundationPageViewModel : INotifyPropertyChanged, IObUpdater
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand TabStatusCommand { get; }
        public ICommand TabUnitSettingCommand { get; }
        public ICommand TabHistoryCommand { get; }
        public ICommand TabAppSettingCommand { get; }
        public ICommand DemoEndCommand { get; }
        public ICommand ReloadCommand { get; }
        public ICommand MenuCommand { get; }

        /// <summary>
        /// Starts at 1, so the icon shows as connected until the first update result arrives.
        /// </summary>
        private int connectState = 1;
        public int ConnectState
        {
            get => connectState;
            set
            {
                // PropertyChanged is raised only when the value really changes, so repeated update
                // results with the same state do not redraw the icon.
                if (connectState != value)
                {
                    connectState = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConnectState)));
                }
            }
        }

        public FoundationPageViewModel()
        {
            // The lambdas call IsConnectModelC2 when tapped, not when constructed, so a model
            // change after startup is followed.
            TabStatusCommand = new ActionNoReturnNoParams(() => FoundationPage.reloadView(StatusPageName()));
            TabUnitSettingCommand = new ActionNoReturnNoParams(() => FoundationPage.reloadView(IsConnectModelC2() ? PageName.C2_UnitSetting : PageName.UnitSetting));
            TabHistoryCommand = new ActionNoReturnNoParams(() => FoundationPage.reloadView(IsConnectModelC2() ? PageName.C2_History : PageName.History));
            TabAppSettingCommand = new ActionNoReturnNoParams(() => FoundationPage.reloadView(IsConnectModelC2() ? PageName.C2_AppSetting : PageName.AppSetting));
            DemoEndCommand = new ActionNoReturnNoParams(DemoEnd);
            ReloadCommand = new ActionNoReturnNoParams(() => FoundationPage.reloadView(FoundationPage.nowPage));
            MenuCommand = new ActionNoReturnNoParams(() =>
            {
                var dialog = new C2_OperationDialog();
                dialog.TitleText = "IDS_DLGTITLETXT_MENU";
                FoundationPage.showDialog(dialog);
            });
            // Adds itself as an observer without calling update, so ConnectState keeps its start
            // value until some update result reaches UpdateExecute.
            new ConnectSettingUpdate().addUpdaterObserver(this);
        }

        /// <summary>
        /// The D model is ConnectedModel 1 (the one the D-model sender serves); any other value is
        /// the C2 generation.
        /// </summary>
        public static bool IsConnectModelC2()
        {
            // For example, ConnectedModel 0, which DemoEnd writes, is not 1, so it counts as C2
            // here.
            return AppController.GetInstance().SavedData.AppSetting.ConnectedModel != 1;
        }

        /// <summary>
        /// The status page of the connected model.
        /// </summary>
        public static PageName StatusPageName()
        {
            if (!IsConnectModelC2())
            {
                return PageName.Status;
            }
            return AppController.GetInstance().SavedData.AppSetting.OEMflag ? PageName.C2OEM_Status : PageName.C2_Status;
        }

        /// <summary>
        /// Confirms, then leaves demo mode as a new start does and goes to the first pairing.
        /// </summary>
        private void DemoEnd()
        {
            var dialog = DialogCreater.CreateConfirmDialog(DialogCreater.ConfirmDialogTypes.DemoEndConfirm);
            // The flags are cleared and saved only when the user confirms; the pairing screen is
            // shown after SaveForPairing.
            dialog.YesCommand = new ActionNoReturnNoParams(() =>
            {
                var saved = AppController.GetInstance().SavedData;
                saved.Pairing.DemoEnable = false;
                saved.Pairing.Complete = false;
                saved.AppSetting.ConnectedModel = 0;
                AppController.GetInstance().SaveForPairing();
                FoundationPage.showInitialParingAndCloseDialog();
            });
            FoundationPage.showDialog(dialog);
        }

        public void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer)
        {
            // Wi-Fi is checked first, so with Wi-Fi off the icon shows 0 whatever the adapter
            // state is.
            if (!WifiConnect.GetInstance().checkWifiConnection())
            {
                ConnectState = 0;
            }
            else if (AppController.GetInstance().AdapterConnectEnabled != AdapterConnectStates.DisConnect)
            {
                ConnectState = 1;
            }
            else
            {
                // For example, with Wi-Fi on, the adapter at DisConnect and ConnectedModel 1, the
                // state becomes 3.
                ConnectState = IsConnectModelC2() ? 2 : 3;
            }
        }
    }
}
