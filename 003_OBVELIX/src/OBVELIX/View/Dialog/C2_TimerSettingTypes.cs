/*
 * Four timer settings; implicit values 0 to 3 follow declaration order.
 */
namespace OBVELIX.View.Dialog
{
    /// <summary>
    /// タイマー設定内容の種類
    /// </summary>
    public enum C2_TimerSettingTypes
    {
        Timer1,
        Timer2,
        Timer3,
        Timer4,
    }
}
