using OBVELIX.DataModel;
using OBVELIX.ViewModel;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// C2 on/off setting row, bound to its list item (UnitSettingItem: Title, Detail, OnOff,
    /// CellEnable). When the user flips it, the item's Command runs with
    /// ActionGenParam1(CommandParameter, new value).
    /// </summary>
    public class CvC2Toggle : CustomViewAppSettingTogle2Line
    {
        public CvC2Toggle()
        {
            this.SetBinding(TitleProperty, nameof(UnitSettingItem.Title));
            this.SetBinding(DetailProperty, nameof(UnitSettingItem.Detail));
            this.SetBinding(OnOffProperty, nameof(UnitSettingItem.OnOff));
            this.SetBinding(CommandParameterProperty, nameof(UnitSettingItem.CommandParameter));
            this.SetBinding(CellEnableProperty, nameof(UnitSettingItem.CellEnable));
            toggleHandle += (s, e) =>
            {
                if (BindingContext is UnitSettingItem item && item.Command != null)
                {
                    item.Command.Execute(new ActionGenParam1(CommandParameter, OnOff));
                }
            };
        }
    }
}
