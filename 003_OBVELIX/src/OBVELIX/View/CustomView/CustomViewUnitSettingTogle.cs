namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Unit-setting toggle row (UnitSettingEx): title, detail and switch, as the two-line settings
    /// toggle.
    /// </summary>
    public class CustomViewUnitSettingTogle : CustomViewAppSettingTogle2Line
    {
    }
}
