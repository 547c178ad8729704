using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;
using OBVELIX.ViewModel;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// C2 unit-setting row shown by C2_UnitSetting's templates. It binds to its list item
    /// (UnitSettingItem): Title (text ID) and Value on one line, Detail (text ID) under them,
    /// CellEnable; a tap on an enabled row runs the item's Command with its CommandParameter.
    /// </summary>
    public class CvC2UnitSetRow : CPContentViewBase
    {
        public CvC2UnitSetRow()
        {
            var row = new Grid { Padding = new Thickness(15, 10), ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            row.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            row.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            var title = new CPLabel();
            title.SetBinding(CPLabel.TextIDProperty, nameof(UnitSettingItem.Title));
            var value = new CPLabel();
            value.SetBinding(CPLabel.TextIDProperty, nameof(UnitSettingItem.Value));
            var detail = new CPLabel();
            detail.SetBinding(CPLabel.TextIDProperty, nameof(UnitSettingItem.Detail));
            row.Add(title, 0, 0);
            row.Add(value, 1, 0);
            row.Add(detail, 0, 1);
            Grid.SetColumnSpan(detail, 2);
            BodyArea = row;
            this.SetBinding(CellEnableProperty, nameof(UnitSettingItem.CellEnable));
            Tapped += (s, e) => RunItemCommand(this);
        }

        /// <summary>Runs the tapped row's item command, unless the row is disabled.</summary>
        internal static void RunItemCommand(CPContentViewBase row)
        {
            if (row.CellEnable && row.BindingContext is UnitSettingItem item && item.Command != null && item.Command.CanExecute(item.CommandParameter))
            {
                item.Command.Execute(item.CommandParameter);
            }
        }
    }

    /// <summary>Timer row: title, ON/OFF, and kind, days and window under them.</summary>
    public class CvC2UnitSetTimer : CvC2UnitSetRow { }
    /// <summary>Surplus-power charge stop row: title, the drop that stops it, explanation.</summary>
    public class CvC2UnitSetSurplusStop : CvC2UnitSetRow { }
    /// <summary>Automatic charge row: title, ON/OFF and level, explanation.</summary>
    public class CvC2UnitSetAutoCharge : CvC2UnitSetRow { }
    /// <summary>Plug-holder button disable row: title and which buttons are disabled.</summary>
    public class CvC2UnitSetButtonDis : CvC2UnitSetRow { }
    /// <summary>Unit clock row: title and the unit's date and time.</summary>
    public class CvC2UnitSetUnitClock : CvC2UnitSetRow { }
    /// <summary>Self-contained trial run row: title only.</summary>
    public class CvC2UnitSetSelfContainedCommission : CvC2UnitSetRow { }
    /// <summary>Settings initialisation row: title only.</summary>
    public class CvC2UnitSetInit : CvC2UnitSetRow { }
    /// <summary>Connected vehicle row: title and the vehicle type.</summary>
    public class CvC2UnitSetConnectVehicle : CvC2UnitSetRow { }
}
