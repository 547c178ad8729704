using System.Windows.Input;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.Interface;
using OBVELIX.Model.Command;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Command;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// 接続先選択画面: the search (C2_ConnectSettingCommand) lists the units that answered with
    /// the app's maker and model; choosing one, or the previous one that answers, pairs the app
    /// with it and shows its status page. Nothing connectable found shows the search-again text.
    /// </summary>
    internal class C2_SelectConnectProductViewModel : BaseViewModel, IObReceiver
    {
        /// <summary>The model chosen on the model page is an OEM one (C2OEM_Status).</summary>
        public static bool SelectedOEM { get; set; }

        public ICommand SelectProductCommand { get; }
        public ICommand SelectPrevProductCommand { get; }
        public ICommand ReSearchCommand { get; }
        public ICommand LinkCommand { get; }

        private List<C2_AdapterInfo> productList = new List<C2_AdapterInfo>();
        public List<C2_AdapterInfo> ProductList
        {
            get { return productList; }
            set { productList = value; OnPropertyChanged(); }
        }

        private bool isNotFound = false;
        public bool IsNotFound
        {
            get { return isNotFound; }
            set { SetProperty(ref isNotFound, value); }
        }

        /// <summary>A unit was paired before: もとのV2Hに接続する.</summary>
        public bool IsPrevProduct
        {
            get { return !string.IsNullOrEmpty(AppController.GetInstance().SavedData.Pairing.AdapterIpAddress); }
        }

        private readonly C2_ConnectSettingCommand command = new C2_ConnectSettingCommand();
        // the result to come is the check of the previous unit
        private bool prevCheck = false;

        public C2_SelectConnectProductViewModel()
        {
            SelectProductCommand = new ActionParam<C2_AdapterInfo>(Pair);
            SelectPrevProductCommand = new ActionNoReturnNoParams(() => Request(true));
            ReSearchCommand = new ActionNoReturnNoParams(() => FoundationPage.reloadView(PageName.C2_SelectConnectProduct));
            // the same web page as the link of the timeout notice
            LinkCommand = new ActionNoReturnNoParams(() => DependencyService.Get<IWebBrowserService>().Open(C2_NotifyHyperLinkDialog.LinkUri));
        }

        public override void SetDummyData()
        {

        }

        public void StartSearch()
        {
            Request(false);
        }

        private void Request(bool prev)
        {
            Log.dlog("[C2_SelectConnectProductViewModel] Request prev=" + prev);
            prevCheck = prev;
            FoundationPage.DispLoading(true, LoadingReq.NONE);
            command.addLoadingObserver(this);
            command.addReceiverObserver(this);
            if (prev)
            {
                command.checkConnectPrevAdapter();
            }
            else
            {
                command.sendDetection();
            }
        }

        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            Log.dlog("[C2_SelectConnectProductViewModel] ReceiveExecute " + status);
            List<C2_AdapterInfo> list = new List<C2_AdapterInfo>(command.getAdapterInfoList());
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (status != CommonCheckStatus.ConnectAdapterComplete)
                {
                    DisplayCommunicationErrorDialog(status);
                }
                else if (prevCheck && list.Count > 0)
                {
                    Pair(list[0]);
                }
                else
                {
                    ProductList = list;
                    IsNotFound = list.Count == 0;
                }
            });
        }

        /// <summary>
        /// Saves the unit as the pairing and the chosen model as the connected one, then shows its
        /// status page.
        /// </summary>
        private void Pair(C2_AdapterInfo info)
        {
            Log.dlog("[C2_SelectConnectProductViewModel] Pair ip=" + info.ip_address + " serial=" + info.serial_number);
            var saved = AppController.GetInstance().SavedData;
            saved.Pairing.AdapterIpAddress = info.ip_address;
            saved.Pairing.WiFiSsid = WifiConnect.GetInstance().getNetworkInfo().SSID;
            saved.Pairing.DemoEnable = false;
            saved.Pairing.Complete = true;
            saved.AppSetting.ConnectedModel = C2_SelectConnectModelsViewModel.CONNECTED_MODEL_C2;
            saved.AppSetting.OEMflag = SelectedOEM;
            AppController.GetInstance().SaveForPairing();
            MarkConnected();
            FoundationPage.reloadView(FoundationPageViewModel.StatusPageName());
        }

        /// <summary>
        /// The unit just paired is reachable: AppReConnecter then sets the app connected and lifts
        /// the pause of polling that "connect" in the app settings put on.
        /// </summary>
        public static void MarkConnected()
        {
            AppController.GetInstance().AdapterConnectEnabled = AdapterConnectStates.DisConnect;
            C2_Adapter.setConnectV2H(true);
        }
    }
}
