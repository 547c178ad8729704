using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel;

namespace OBVELIX.View
{
    /// <summary>
    /// アプリ設定画面（D model）: the rows AppSettingViewModel builds, one under another; a tap on a
    /// label row runs ChangeDataCommand with the row's CommandParameter.
    /// </summary>
    public partial class AppSetting : CustomViewContentBody
    {
        private readonly AppSettingViewModel vm;

        public AppSetting()
        {
            InitializeComponent();
            vm = (AppSettingViewModel)BindingContext;
            vm.CreateDisplayList();
            WireRows(vm.AppSettingList);
            // Polling results rebuild the rows in the same collection.
            vm.AppSettingList.CollectionChanged += (s, e) => WireRows(e.NewItems);
            this.ContentBodyDisplayed += (s, e) => vm.CreateDisplayList();
        }

        private void WireRows(IList rows)
        {
            if (rows == null) return;
            foreach (CustomViewAppSettingLabel row in rows.OfType<CustomViewAppSettingLabel>())
            {
                row.Tapped += (s, e) =>
                {
                    if (row.CommandParameter != null)
                    {
                        vm.ChangeDataCommand.Execute(row.CommandParameter);
                    }
                };
            }
        }
    }
}
