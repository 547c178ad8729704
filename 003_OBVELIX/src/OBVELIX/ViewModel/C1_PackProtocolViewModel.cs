using System.Collections.ObjectModel;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// C1 pack protocol list (C1_PackProtocol). No C1 unit is read by this app, so the list stays
    /// empty; each row would name its template in UnitSettingItem.Template.
    /// </summary>
    internal class C1_PackProtocolViewModel : BaseViewModel
    {
        public ObservableCollection<UnitSettingItem> packProtocolItemList { get; } = new ObservableCollection<UnitSettingItem>();

        public override void SetDummyData()
        {
        }
    }
}
