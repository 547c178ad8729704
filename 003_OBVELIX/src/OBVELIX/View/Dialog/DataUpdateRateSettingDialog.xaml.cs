/*
 * Lets the user turn periodic data updates on or off and choose an interval of 1, 10, 30 or 60
 * minutes. The constructor fills the picker, makes the picker usable only while the toggle is on,
 * and sets YesCommand. Yes packs the toggle and chosen minute into a DataUpdateRateSetting and
 * hands it to SettingCommand, then closes the dialog.
 */
using System;
using System.Collections.Generic;
using OBVELIX.View.CustomParts;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel.Command;
using static Microsoft.Maui.ApplicationModel.Permissions;
using static OBVELIX.View.CustomParts.CPUtils;

namespace OBVELIX.View.Dialog;

public partial class DataUpdateRateSettingDialog : CustomViewDialog
{
    public bool Enable
    {
        get { return updateEnable.IsToggled; }
        set
        {
            updateEnable.IsToggled = value;

            // Keeps the picker's enabled state matching the new toggle value.
            EnableToggleUpdate();
        }
    }

    public string Minute
    {
        // Reads the item at SelectedIndex, so the picker needs a selection first.
        get { return updateMinuite.ItemsSource[updateMinuite.SelectedIndex] as string; }

        set 
        { 
            // Looks up the list index, e.g. "30" gives 2; any string not in the table throws
            // KeyNotFoundException.
            updateMinuite.SelectedIndex = converttbl[value];
        }
    }

    /// <summary>
    /// Keys and indexes must follow the order of the list built in the constructor.
    /// </summary>
    Dictionary<string, int> converttbl = new Dictionary<string, int>
    {
        {"1", 0},
        {"10", 1},
        {"30", 2},
        {"60", 3},

    };

    internal ActionParam<DataModel.DataUpdateRateSetting> SettingCommand { get; set; } = null;

    public DataUpdateRateSettingDialog()
    {
        InitializeComponent();

        List<string> list = new List<string>
        {
            "1",
            "10",
            "30",
            "60"
        };

        updateMinuite.ItemsSource = list;
        updateEnable.Toggled += OnEnableToggled;

        YesCommand = new ActionNoReturnNoParams(() =>
        {

            if (SettingCommand != null)
            {
                if (CheckValidation())
                {
                    var db = new DataModel.DataUpdateRateSetting
                    {
                        Enable = this.Enable,
                        Minute = this.Minute,
                    };

                    if (SettingCommand.CanExecute(db))
                    {
                        SettingCommand.Execute(db);
                    }
                }
                // The dialog is closed through CancelCommand even after the setting is passed on.
                CancelCommand.Execute(null);
            }
            else
            {
                Common.Log.errlog("[TimerSettingDialog] SettingCommand is null.");
                CancelCommand.Execute(null);
            }
        });

    }

    void OnEnableToggled(object? sender, EventArgs e)
    {
        EnableToggleUpdate();
    }

    void EnableToggleUpdate()
    {
        if (updateEnable.IsToggled)
        {
            updateMinuite.IsEnabled = true;
        }
        else
        {
            updateMinuite.IsEnabled = false;
        }
    }

    bool CheckValidation()
    {
        return true;
    }

}
