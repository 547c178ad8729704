using System.Windows.Input;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.ViewModel.Command;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// 接続機種選択画面: a C2 model goes on to the search for its units (C2_SelectConnectProduct),
    /// a first-generation model (D model, ConnectedModel 1) to its own status page, and the demo
    /// choice pairs the demo unit.
    /// </summary>
    internal class C2_SelectConnectModelsViewModel : BaseViewModel
    {
        // CommandParameter of the model buttons
        public const string MODEL_DNEVC_D6075 = "DNEVC_D6075";
        public const string MODEL_VCG_666CN7 = "VCG_666CN7";
        public const string MODEL_DNEVC_SD6075 = "DNEVC_SD6075";
        public const string MODEL_VSG3_666CN7 = "VSG3_666CN7";

        // SavedData.AppSetting.ConnectedModel: 1 is the D model, any other value C2
        public const int CONNECTED_MODEL_D = 1;
        public const int CONNECTED_MODEL_C2 = 2;

        public ICommand SelectModelCommand { get; }
        public ICommand SelectDemoCommand { get; }

        public C2_SelectConnectModelsViewModel()
        {
            SelectModelCommand = new ActionStringParam(SelectModel);
            SelectDemoCommand = new ActionNoReturnNoParams(SelectDemo);
        }

        public override void SetDummyData()
        {

        }

        private void SelectModel(string model)
        {
            Log.dlog("[C2_SelectConnectModelsViewModel] SelectModel " + model);
            // The 666CN7 units are the OEM ones (C2OEM_Status for C2).
            bool oem = model == MODEL_VCG_666CN7 || model == MODEL_VSG3_666CN7;
            if (model == MODEL_DNEVC_D6075 || model == MODEL_VCG_666CN7)
            {
                AppController.GetInstance().SavedData.AppSetting.ConnectedModel = CONNECTED_MODEL_D;
                AppController.GetInstance().SavedData.AppSetting.OEMflag = oem;
                AppController.GetInstance().SaveForPairing();
                FoundationPage.reloadView(FoundationPageViewModel.StatusPageName());
                return;
            }
            C2_SelectConnectProductViewModel.SelectedOEM = oem;
            FoundationPage.reloadView(PageName.C2_SelectConnectProduct);
        }

        /// <summary>
        /// デモモードを開く: the demo pairing, then the C2 status page answered by the demo unit.
        /// </summary>
        private void SelectDemo()
        {
            Log.dlog("[C2_SelectConnectModelsViewModel] SelectDemo");
            C2_Adapter.DemoPairingComplete();
            AppController.GetInstance().SavedData.AppSetting.ConnectedModel = CONNECTED_MODEL_C2;
            AppController.GetInstance().SaveForPairing();
            C2_SelectConnectProductViewModel.MarkConnected();
            FoundationPage.reloadView(FoundationPageViewModel.StatusPageName());
        }
    }
}
