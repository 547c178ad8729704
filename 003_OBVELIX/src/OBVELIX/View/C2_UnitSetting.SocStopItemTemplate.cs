/*
 * Builds the data template for SOC stop items on the unit setting page. Each item view's values
 * and enabled state are bound to its data, and taps go to OnItemSelected.
 */
using OBVELIX.View.CustomView;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class C2_UnitSetting : CustomViewContentBody
{
    private DataTemplate CreateSocStopItemTemplate()
    {
        // The factory runs once per item, so each item gets its own view and its own Tapped
        // subscription.
        return new DataTemplate(() =>
        {
            var item = new CustomViewC2_UnitSettingSocStop();
            // Path strings must match the item data's property names, since the compiler does not
            // check them.
            item.SetBinding(CustomViewC2_UnitSettingSocStop.TitleProperty, "Title");
            item.SetBinding(CustomViewC2_UnitSettingSocStop.SubTitleGeneralProperty, "SubTitleGeneral");
            item.SetBinding(CustomViewC2_UnitSettingSocStop.SubTitleSpecialProperty, "SubTitleSpecial");
            item.SetBinding(CustomViewC2_UnitSettingSocStop.GeneralValProperty, "GeneralVal");
            item.SetBinding(CustomViewC2_UnitSettingSocStop.SpecialValProperty, "SpecialVal");
            item.SetBinding(CustomViewC2_UnitSettingSocStop.CommandParameterProperty, "CommandParameter");
            item.Tapped += OnItemSelected;
            item.SetBinding(CPContentViewBase.CellEnableProperty, "CellEnable");
            return item;
        });
    }
}
