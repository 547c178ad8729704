namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// C2 settings row: a title and the "&gt;" mark; a tap raises Tapped with CommandParameter set.
    /// </summary>
    public class CustomViewC2_AppSettingLabel : CustomViewAppSettingLabel
    {
    }
}
