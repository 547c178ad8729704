using System.Collections.ObjectModel;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// C1 unit data list (C1_UnitData). No C1 unit is read by this app, so the list stays empty;
    /// each row would name its template in UnitSettingItem.Template.
    /// </summary>
    internal class C1_UnitDataViewModel : BaseViewModel
    {
        public ObservableCollection<UnitSettingItem> _UnitDataList { get; } = new ObservableCollection<UnitSettingItem>();

        public override void SetDummyData()
        {
        }
    }
}
