using OBVELIX.DataModel;
using OBVELIX.View.CustomView;

namespace OBVELIX.View.Dialog;

/// <summary>
/// SOCコンボボックスのパラメータ型
/// </summary>
public class C2_TimerSettingDialogParam
{
    /// <summary>
    /// The text shown in the SOC picker. The kind is the value it stands for.
    /// </summary>
    public string displayString;
    public C2_TimerSetting.SOCKind kind;
    public C2_TimerSettingDialogParam(string str, C2_TimerSetting.SOCKind val)
    {
        displayString = str;
        kind = val;
    }

    private C2_TimerSettingDialogParam()
    {
        // The parameterless constructor is private, so callers must supply both fields. The
        // defaults mark the entry as unknown.
        displayString = "";
        kind = C2_TimerSetting.SOCKind.Unknown;
    }
}

/// <summary>
/// 繰り返し曜日
/// </summary>
public class C2_TimerSettingDialogDayOfWeekParam
{
    /// <summary>
    /// DateTimeクラス内部で使っている0～6の日曜－土曜の繰り返し曜日の値
    /// 0。日曜日、1。月曜日、2。火曜日、3。水曜日、4。木曜日、5。金曜日、6。土曜日
    /// </summary>
    public int dayOfWeekNum;
    /// <summary>
    /// Byte型でフラグ管理された曜日フラグ
    /// </summary>
    public C2_TimerSetting.DayOfWeekFlags flag;
    /// <summary>
    /// 曜日アイコンボタンのクラス
    /// </summary>
    public CVButton button;
    /// <summary>
    /// The button is left null here and must be assigned before it is used.
    /// </summary>
    public C2_TimerSettingDialogDayOfWeekParam(int num, C2_TimerSetting.DayOfWeekFlags flagVal)
    {
        dayOfWeekNum = num;
        flag = flagVal;
    }

    private C2_TimerSettingDialogDayOfWeekParam()
    {
        dayOfWeekNum = 0;
        // The private default means no weekday: day number 0 with the Non flag.
        flag = C2_TimerSetting.DayOfWeekFlags.Non;
        button = null;
    }
}
