/*
 * Builds a timer setting dialog in code from a current C2_TimerSetting. It has pickers for on/off,
 * kind and begin/end time, plus seven toggle buttons that flip bits in a day-of-week flag field.
 * When Yes is pressed, the picker selections and toggled flags are read back, checked, and passed
 * to SettingCommand as a new C2_TimerSetting. The helper classes pair display text with a kind, or
 * a day number with its flag and button. Describe formats a setting as one line using the same
 * kind labels and day names.
 */
using System.Collections.Generic;
using System.Linq;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.View.CustomParts;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel.Command;

namespace OBVELIX.View.Dialog;

/// <summary>
/// SOCコンボボックスのパラメータ型
/// </summary>
public class C2_TimerSettingDialogParam
{
    public string displayString;
    public C2_TimerSetting.SOCKind kind;
    public C2_TimerSettingDialogParam(string str, C2_TimerSetting.SOCKind val)
    {
        displayString = str;
        kind = val;
    }

    private C2_TimerSettingDialogParam()
    {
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
    public C2_TimerSettingDialogDayOfWeekParam(int num, C2_TimerSetting.DayOfWeekFlags flagVal)
    {
        dayOfWeekNum = num;
        flag = flagVal;
    }

    private C2_TimerSettingDialogDayOfWeekParam()
    {
        dayOfWeekNum = 0;
        flag = C2_TimerSetting.DayOfWeekFlags.Non;
        button = null;
    }
}

/// <summary>
/// Timer setting dialog (built in code on C2_UnitSettingDialog; there is no XAML): on/off, kind,
/// one button a day (a chosen day is marked ✓), begin and end time. OK checks that an enabled
/// timer has a day and a window, then hands the timer to SettingCommand (sendChangeTimerInfo).
/// </summary>
public class C2_TimerSettingDialog : C2_UnitSettingDialog
{
    /// <summary>
    /// The kind picker lists these in order, so when the dialog reads it back, its index is also an
    /// index into KindList.
    /// </summary>
    public static readonly List<C2_TimerSettingDialogParam> KindList = new List<C2_TimerSettingDialogParam>()
    {
        new C2_TimerSettingDialogParam("充電", C2_TimerSetting.SOCKind.Charge),
        new C2_TimerSettingDialogParam("放電", C2_TimerSetting.SOCKind.Discharge),
    };
    /// <summary>
    /// Indexed by day number 0 (Sunday) to 6 (Saturday); index i pairs with flag bit 1 &lt;&lt; i
    /// in the constructor and in Describe.
    /// </summary>
    private static readonly string[] DayNames = { "日", "月", "火", "水", "木", "金", "土" };

    private readonly List<C2_TimerSettingDialogDayOfWeekParam> DayOfWeekList = new List<C2_TimerSettingDialogDayOfWeekParam>();
    /// <summary>
    /// Working copy of the chosen days, toggled by the buttons; Yes reads this instead of
    /// now.DayOfWeek.
    /// </summary>
    private C2_TimerSetting.DayOfWeekFlags days;

    public C2_TimerSettingTypes TimerType { get; }

    internal new ActionParam<C2_TimerSetting> SettingCommand { get; set; }

    public C2_TimerSettingDialog(C2_TimerSettingTypes type, C2_TimerSetting now)
        : base("IDS_C2_DETAILTXT_TIMER" + ((int)type + 1))
    {
        TimerType = type;
        if (AppController.GetInstance().DemoEnable)
        {
            Body.Insert(0, new CPLabel { TextID = "IDS_C2_DLGTXT_TIMER_DEMO", StyleID = "IDF_LISTTXT" });
        }
        var onOff = new List<string> { Resource.lang_id.getTextID("IDS_C2_DLGTXT_TIMER_OFF"), Resource.lang_id.getTextID("IDS_C2_DLGTXT_TIMER_ON") };
        AddPicker("IDS_C2_DLGTXT_TIMER_ENDISCHOICE", onOff, onOff[now.TimerEnable ? 1 : 0]);
        // When the current kind has no entry in KindList, such as Unknown, null is passed as the
        // initial choice.
        AddPicker("IDS_C2_DLGTXT_TIMER_KIND", KindList.Select(k => k.displayString).ToList(), KindList.FirstOrDefault(k => k.kind == now.Kind)?.displayString);
        days = now.DayOfWeek;
        var buttons = new List<Microsoft.Maui.Controls.View>();
        for (int i = 0; i < DayNames.Length; i++)
        {
            // Day i gets bit 1 << i; for example, Wednesday (i = 3) gets 8.
            var param = new C2_TimerSettingDialogDayOfWeekParam(i, (C2_TimerSetting.DayOfWeekFlags)(1 << i));
            param.button = new CVButton { StyleId = param.flag.ToString(), WidthRequest = 40, HeightRequest = 40, Anime = false };
            param.button.Command = new ActionNoReturnNoParams(() =>
            {
                // param is declared inside the loop, so each closure captures its own day; XOR
                // turns that day on if it is off and off if it is on.
                days ^= param.flag;
                ShowDays();
            });
            DayOfWeekList.Add(param);
            buttons.Add(param.button);
        }
        AddRow("", buttons.ToArray());
        // Sets the initial labels so that days already in the setting show their tick before any
        // button is pressed.
        ShowDays();
        // A picker index equals its number; for example, index 7 is "07" and is read back as hour
        // 7.
        List<string> hours = Enumerable.Range(0, 24).Select(h => h.ToString("D2")).ToList();
        List<string> minutes = Enumerable.Range(0, 60).Select(m => m.ToString("D2")).ToList();
        AddRow("IDS_C2_DLGTXT_TIMER_STARTTIME", NewPicker(hours, now.BeginHour.ToString("D2")), new CPLabel { TextID = "IDS_C2_DLGTXT_TIMER_COLON" }, NewPicker(minutes, now.BeginMinute.ToString("D2")));
        AddRow("IDS_C2_DLGTXT_TIMER_STOPTIME", NewPicker(hours, now.EndHour.ToString("D2")), new CPLabel { TextID = "IDS_C2_DLGTXT_TIMER_COLON" }, NewPicker(minutes, now.EndMinute.ToString("D2")));

        YesCommand = new ActionNoReturnNoParams(() =>
        {
            // a picker with nothing chosen keeps the timer's value
            int[] index = Pickers.Select(p => p.SelectedIndex).ToArray();
            // index[0] to index[5] assume Pickers holds the on/off, kind, begin hour, begin
            // minute, end hour and end minute pickers in the order they were added above.
            var setting = new C2_TimerSetting
            {
                TimerEnable = index[0] < 0 ? now.TimerEnable : index[0] == 1,
                Kind = index[1] < 0 ? now.Kind : KindList[index[1]].kind,
                DayOfWeek = days,
                BeginHour = index[2] < 0 ? now.BeginHour : index[2],
                BeginMinute = index[3] < 0 ? now.BeginMinute : index[3],
                EndHour = index[4] < 0 ? now.EndHour : index[4],
                EndMinute = index[5] < 0 ? now.EndMinute : index[5],
            };
            // Checks run only for an enabled timer, which needs at least one day and a window
            // whose begin and end differ; a disabled timer is sent as it is.
            if (setting.TimerEnable && setting.DayOfWeek == C2_TimerSetting.DayOfWeekFlags.Non)
            {
                WarTextString = "IDS_C2_DLGERROR_TIMER_DAYOFWEEK";
            }
            else if (setting.TimerEnable && setting.BeginHour == setting.EndHour && setting.BeginMinute == setting.EndMinute)
            {
                WarTextString = "IDS_C2_DLGERROR_TIMER_NGCAPTION";
            }
            else
            {
                SettingCommand?.Execute(setting);
            }
        });
    }

    private void ShowDays()
    {
        foreach (var param in DayOfWeekList)
        {
            // For example, with days = 8, Wednesday shows "水✓" and the other buttons show the bare
            // day name.
            param.button.TextID = DayNames[param.dayOfWeekNum] + ((days & param.flag) != 0 ? "✓" : "");
        }
    }

    /// <summary>The timer's kind, days and window as its row shows them, e.g. "充電 月水金 01:30 - 05:00".</summary>
    public static string Describe(C2_TimerSetting t)
    {
        string kind = KindList.FirstOrDefault(k => k.kind == t.Kind)?.displayString;
        // Collects the names of the set bits from Sunday to Saturday, so days always appear in
        // week order.
        string dayText = string.Concat(Enumerable.Range(0, DayNames.Length).Where(i => ((int)t.DayOfWeek & (1 << i)) != 0).Select(i => DayNames[i]));
        string window = string.Format("{0:D2}:{1:D2} - {2:D2}:{3:D2}", t.BeginHour, t.BeginMinute, t.EndHour, t.EndMinute);
        // Empty parts are dropped, so a kind not in KindList together with no days gives only the
        // window, such as "00:00 - 00:00".
        return string.Join(" ", new[] { kind, dayText, window }.Where(s => !string.IsNullOrEmpty(s)));
    }
}
