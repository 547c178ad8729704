using System.Linq;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel;

namespace OBVELIX.View
{
    /// <summary>
    /// アプリ設定画面（C2）: the rows C2_AppSettingViewModel builds, one under another; a tap on a
    /// label row runs AppSettingCommand with the row's CommandParameter.
    /// </summary>
    public partial class C2_AppSetting : CustomViewContentBody
    {
        public C2_AppSetting()
        {
            InitializeComponent();
            var vm = (C2_AppSettingViewModel)BindingContext;
            vm.CreateDisplayList();
            foreach (CustomViewC2_AppSettingLabel row in vm.AppSettingList.OfType<CustomViewC2_AppSettingLabel>())
            {
                row.Tapped += (s, e) => vm.AppSettingCommand.Execute(row.CommandParameter);
            }
        }
    }
}
