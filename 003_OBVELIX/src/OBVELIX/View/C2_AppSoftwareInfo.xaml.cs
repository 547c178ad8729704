using Microsoft.Maui.Controls;
using OBVELIX.Controller;
using OBVELIX.Interface;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel;

namespace OBVELIX.View
{
    /// <summary>
    /// ソフトウェア情報画面: the app's version and the paired unit's MAC and IP address; three quick
    /// taps on the version run NumberTaps (the log export).
    /// </summary>
    public partial class C2_AppSoftwareInfo : CustomViewContentBody
    {
        public C2_AppSoftwareInfo()
        {
            InitializeComponent();
            var vm = (C2_AppSoftwareInfoViewModel)BindingContext;
            VersionRow.DefaultData2 = "Ver" + DependencyService.Get<IAssemblyService>().GetVersionName();
            MacRow.DefaultData2 = AppController.GetInstance().SavedData.Pairing.AdapterMacAddress;
            IpRow.DefaultData2 = AppController.GetInstance().SavedData.Pairing.AdapterIpAddress;
            VersionRow.Tapped += (s, e) => vm.NumberTaps.Execute(null);
        }
    }
}
