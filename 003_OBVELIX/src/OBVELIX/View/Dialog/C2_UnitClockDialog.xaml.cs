/*
 * Lets the user set a unit clock to a date and time through five combo boxes (year, month, day,
 * hour, minute) and passes the result to a caller-supplied command. The constructor fills each
 * combo with the numbers from its MIN to its MAX, and the public int properties turn selections
 * into numbers and back through GetValue and SetValue. On confirm, IsEnableDate tries to build a
 * DateTime from the selections, and only a real calendar date reaches SettingCommand. A separately
 * bound UnitClockNowDate shows the device's current clock as text, and status notifications put a
 * red warning line on screen from the main thread.
 */
using OBVELIX.Common;
using OBVELIX.DataModel;

namespace OBVELIX.View.Dialog;
[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]


public partial class C2_UnitClockDialog : CustomView.CustomViewDialog
{
    private const int UNITCLOCK_YEAR_MAX = 2099;
    private const int UNITCLOCK_YEAR_MIN = 2001;
    private const int UNITCLOCK_YEAR_INCREMENT = 1;
    /// <summary>
    /// Counts intervals, not entries: (2099 - 2001) / 1 = 98, and ComboListValue loops 0..98
    /// inclusive, so the year combo holds 99 items. The other STEPS constants work the same way,
    /// giving 12 months, 31 days, 24 hours and 60 minutes.
    /// </summary>
    private const int UNITCLOCK_YEAR_STEPS = (UNITCLOCK_YEAR_MAX - UNITCLOCK_YEAR_MIN) / UNITCLOCK_YEAR_INCREMENT;

    private const int UNITCLOCK_MONTH_MAX = 12;
    private const int UNITCLOCK_MONTH_MIN = 1;
    private const int UNITCLOCK_MONTH_INCREMENT = 1;
    private const int UNITCLOCK_MONTH_STEPS = (UNITCLOCK_MONTH_MAX - UNITCLOCK_MONTH_MIN) / UNITCLOCK_MONTH_INCREMENT;

    private const int UNITCLOCK_DAY_MAX = 31;
    private const int UNITCLOCK_DAY_MIN = 1;
    private const int UNITCLOCK_DAY_INCREMENT = 1;
    private const int UNITCLOCK_DAY_STEPS = (UNITCLOCK_DAY_MAX - UNITCLOCK_DAY_MIN) / UNITCLOCK_DAY_INCREMENT;

    private const int UNITCLOCK_HOUR_MAX = 23;
    private const int UNITCLOCK_HOUR_MIN = 0;
    private const int UNITCLOCK_HOUR_INCREMENT = 1;
    private const int UNITCLOCK_HOUR_STEPS = (UNITCLOCK_HOUR_MAX - UNITCLOCK_HOUR_MIN) / UNITCLOCK_HOUR_INCREMENT;

    private const int UNITCLOCK_MINUTE_MAX = 59;
    private const int UNITCLOCK_MINUTE_MIN = 0;
    private const int UNITCLOCK_MINUTE_INCREMENT = 1;
    private const int UNITCLOCK_MINUTE_STEPS = (UNITCLOCK_MINUTE_MAX - UNITCLOCK_MINUTE_MIN) / UNITCLOCK_MINUTE_INCREMENT;

    public int UnitClock_Year
    {
        get
        {
            int defaultValue = UNITCLOCK_YEAR_MIN;
            // Falls back to 2001 when nothing valid is selected.
            return GetValue(ComboUnitClock_Year.SelectedIndex, ComboUnitClock_Year.Items, defaultValue);
        }
        set
        {
            int defaultValue = 0;
            // A year not in the list, such as 2100, maps to index 0 and so selects 2001.
            ComboUnitClock_Year.SelectedIndex = SetValue(value, ComboUnitClock_Year.Items, defaultValue);
        }
    }

    public int UnitClock_Month
    {
        get
        {
            int defaultValue = 1;
            return GetValue(ComboUnitClock_Month.SelectedIndex, ComboUnitClock_Month.Items, defaultValue);
        }
        set
        {
            int defaultValue = 0;
            ComboUnitClock_Month.SelectedIndex = SetValue(value, ComboUnitClock_Month.Items, defaultValue);
        }
    }

    public int UnitClock_Day
    {
        get
        {
            int defaultValue = 1;
            return GetValue(ComboUnitClock_Day.SelectedIndex, ComboUnitClock_Day.Items, defaultValue);
        }
        set
        {
            int defaultValue = 0;
            ComboUnitClock_Day.SelectedIndex = SetValue(value, ComboUnitClock_Day.Items, defaultValue);
        }
    }

    public int UnitClock_Hour
    {
        get
        {
            int defaultValue = 0;
            return GetValue(ComboUnitClock_Hour.SelectedIndex, ComboUnitClock_Hour.Items, defaultValue);
        }
        set
        {
            int defaultValue = 0;
            ComboUnitClock_Hour.SelectedIndex = SetValue(value, ComboUnitClock_Hour.Items, defaultValue);
        }
    }

    public int UnitClock_Minute
    {
        get
        {
            int defaultValue = 0;
            return GetValue(ComboUnitClock_Minute.SelectedIndex, ComboUnitClock_Minute.Items, defaultValue);
        }
        set
        {
            int defaultValue = 0;
            ComboUnitClock_Minute.SelectedIndex = SetValue(value, ComboUnitClock_Minute.Items, defaultValue);
        }
    }

    internal ViewModel.Command.ActionParam<C2_UnitClockSetting>? SettingCommand { get; set; } = null;

    public DateTime UnitClockNowDate
    {
        get { return (DateTime)GetValue(UnitClockNowDateProperty); }
        set { SetValue(UnitClockNowDateProperty, value); }
    }
    public DateTime UnitClockDate
    {
        // Write-only. It pushes each part into its combo, and a part missing from a list falls
        // back to that combo's first entry.
        set
        {
            // Seconds and smaller units are dropped because there is no combo for them.
            UnitClock_Year = value.Year;
            UnitClock_Month = value.Month;
            UnitClock_Day = value.Day;
            UnitClock_Hour = value.Hour;
            UnitClock_Minute = value.Minute;
        }

    }
    /// <summary>
    /// Takes a text resource ID, not display text.
    /// </summary>
    private string? WarTextString
    {
        set
        {
            WarText.TextID = value;
            if ((string.IsNullOrEmpty(value) == false))
            {
                // The scroll is started without being awaited, so the setter returns before the
                // scroll animation ends.
                DialogScroll.ScrollToAsync(WarText, ScrollToPosition.Center, true);
            }
        }
    }

    public C2_UnitClockDialog()
    {

        InitializeComponent();

        // The lists must be in place before any value property is set, because SetValue finds
        // indexes by searching these items.
        ComboUnitClock_Year.ItemsSource = ComboListValue(UNITCLOCK_YEAR_STEPS, UNITCLOCK_YEAR_MIN);
        ComboUnitClock_Month.ItemsSource = ComboListValue(UNITCLOCK_MONTH_STEPS, UNITCLOCK_MONTH_MIN);
        ComboUnitClock_Day.ItemsSource = ComboListValue(UNITCLOCK_DAY_STEPS, UNITCLOCK_DAY_MIN);
        ComboUnitClock_Hour.ItemsSource = ComboListValue(UNITCLOCK_HOUR_STEPS, UNITCLOCK_HOUR_MIN);
        // ComboListValue is called without an increment here, so it uses its own default step of
        // 1, not the *_INCREMENT constants.
        ComboUnitClock_Minute.ItemsSource = ComboListValue(UNITCLOCK_MINUTE_STEPS, UNITCLOCK_MINUTE_MIN);

        ///////////////////////////////////////////////////////////////////////
        // Validate the input and apply the unit clock setting
        YesCommand = new ViewModel.Command.ActionNoReturnNoParams(() =>
        {
            // error confirmation
            if (SettingCommand is not null)
            {
                // CheckValidation also updates the warning text, so the user sees why nothing was
                // applied.
                if (CheckValidation())
                {
                    // Generate UnitClock from set value
                    DateTime newUnitClockDate = new DateTime(UnitClock_Year, UnitClock_Month, UnitClock_Day, UnitClock_Hour, UnitClock_Minute, 0);

                    // Saving the UnitClock settings
                    C2_UnitClockSetting unitClockSet = new C2_UnitClockSetting();
                    unitClockSet.UnitClockDate = newUnitClockDate;
                    // The command may refuse the setting. In that case the dialog stays as it is
                    // and nothing is sent.
                    if (SettingCommand.CanExecute(unitClockSet))
                    {
                        SettingCommand.Execute(unitClockSet);
                    }
                }
            }
            else
            {
                Common.Log.errlog("[C2_UnitClockDialog] SettingCommand is null.");
                // With nowhere to deliver the result, the dialog closes as if cancelled.
                CancelCommand.Execute(null);
            }
        }
        );

        ///////////////////////////////////////////////////////////////////////
        // Status notification
        NotifyToDialogFunc = delegate (int param)
        {
            // The int from the notifier is read as a CommonCheckStatus value.
            Constants.CommonCheckStatus status = (Constants.CommonCheckStatus)(param);
            // The caller may not be on the UI thread, so the label update is queued onto the main
            // thread.
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
            {
                WarTextString = DialogUtility.getDispCommunicationErrorString(status);
                WarText.ColorID = "IDC_PRT_COM_RED";
            });
        };
    }

    private List<string> ComboListValue(int step, int min, int increment = 1)
    {
        List<string> valuelist = new List<string>();
        for (int i = 0; i <= step; i++)
        {
            // With min 0 and increment 1, i = 5 gives "5". Entries carry no zero padding, which
            // SetValue's string match relies on.
            int value = min + (i * increment);
            valuelist.Add(value.ToString());
        }

        return valuelist;
    }

    private int SetValue(int value, IList<string> list, int defaultValue)
    {
        // Matching is done on the plain ToString form, so 7 matches "7" and never "07".
        int selectedIndex = list.IndexOf(value.ToString());
        if (selectedIndex == -1)
        {
            // For the setters, this default is an index into the list, not a value.
            selectedIndex = defaultValue;
        }

        return selectedIndex;
    }
    private int GetValue(int index, IList<string> list, int defaultValue)
    {
        int value = 0;
        bool result = false;

        // SelectedIndex is -1 when nothing is selected, and that also gives the default value.
        if (index >= list.Count() || index < 0)
        {
            value = defaultValue;
        }
        else
        {
            // Items are built from ints, so parsing normally succeeds, and the default covers
            // anything else.
            result = Int32.TryParse(list[index], out value);
            if (result == false)
            {
                value = defaultValue;
            }
        }

        return value;
    }

    private bool CheckValidation()
    {
        bool valid = true;

        // Validation the input UnitClock
        if (IsEnableDate() == false)
        {
            valid = false;
            // For an impossible date such as February 30, an error text replaces the guidance text
            // and is scrolled into view.
            WarTextString = "IDS_C2_DLGERROR_UNITCLOCK_NONE";
            WarText.ColorID = "IDC_PRT_COM_RED";
        }
        else
        {
            // Valid input restores the normal guidance text. It is set on WarText directly, so
            // this path does not scroll.
            WarText.TextID = "IDS_C2_DLGTXT_UNITCLOCK_SENTENCE2";
            // Reads the colour ID from the application's resource dictionary at run time.
            WarText.ColorID = Application.Current.Resources["TimerDayOfWeekTextColorID"].ToString();
        }

        return valid;
    }

    private bool IsEnableDate()
    {
        bool isEnable = true;

        // Reads the strings straight from each ItemsSource at the current selection, apart from
        // the UnitClock_* properties.
        string? Uclock_yyyy = ComboUnitClock_Year.ItemsSource[ComboUnitClock_Year.SelectedIndex] as string;
        string? Uclock_mm = ComboUnitClock_Month.ItemsSource[ComboUnitClock_Month.SelectedIndex] as string;
        string? Uclock_dd = ComboUnitClock_Day.ItemsSource[ComboUnitClock_Day.SelectedIndex] as string;
        string? Uclock_hh = ComboUnitClock_Hour.ItemsSource[ComboUnitClock_Hour.SelectedIndex] as string;
        string? Uclock_mn = ComboUnitClock_Minute.ItemsSource[ComboUnitClock_Minute.SelectedIndex] as string;
        string? Uclock_se = "0";

        try
        {
            // The DateTime is built only to test it. Its constructor throws for a day past the
            // month's end, so 2023/2/29 fails while 2024/2/29 passes.
            new DateTime(int.Parse(Uclock_yyyy!), int.Parse(Uclock_mm!), int.Parse(Uclock_dd!), int.Parse(Uclock_hh!), int.Parse(Uclock_mn!), int.Parse(Uclock_se!));
        }
        catch (Exception ex)
        {
            Log.exlog(ex, $"[IsEnableData] getHist mm={Uclock_mm}, dd={Uclock_dd}, min={Uclock_mn}, sec={Uclock_se}");
            // Any exception counts as an invalid date. The error is logged and never rethrown.
            isEnable = false;
        }

        return isEnable;
    }

    public static readonly BindableProperty UnitClockNowDateProperty =
           BindableProperty.Create("UnitClockNowDate", typeof(DateTime), typeof(C2_UnitClockDialog), null,
               BindingMode.OneWay,
               propertyChanged: (bindable, oldValue, newValue) =>
               {
                   C2_UnitClockDialog thisDialog = (C2_UnitClockDialog)bindable;
                   // Formats the value for display, so 5 March 2024 at 14:07 shows as "2024/03/05
                   // 14:07". This label is separate from the combo selections.
                   thisDialog.DispUnitClockDate.Text = ((DateTime)newValue).ToString("yyyy/MM/dd HH:mm");
               });
}
