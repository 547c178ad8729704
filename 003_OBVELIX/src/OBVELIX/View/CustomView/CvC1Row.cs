/*
 * Defines one ViewCell layout for list rows and a long set of empty subclasses that reuse it
 * unchanged. The cell binds to its BindingContext, expected to be a UnitSettingItem: Title goes
 * through CPLabel's TextID and Value is shown as plain text. The subclasses add nothing, so every
 * one of them renders the same two-column row and they differ only in type name.
 */
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;
using OBVELIX.ViewModel;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// A row of the C1 data lists (C1_PackProtocol, C1_UnitData, both ListViews): its item's Title
    /// (text ID) and Value side by side. Each C1 row type below is this row.
    /// </summary>
    public class CvC1Row : ViewCell
    {
        public CvC1Row()
        {
            var row = new Grid { Padding = new Thickness(15, 5), ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            var title = new CPLabel();
            // The path is relative to BindingContext, so the list's item object supplies Title,
            // not the cell itself; nameof keeps the path in step with UnitSettingItem's property
            // name.
            title.SetBinding(CPLabel.TextIDProperty, nameof(UnitSettingItem.Title));
            var value = new Label();
            // Value goes into a plain Label and is shown as given, while Title is treated as a
            // text ID by CPLabel.
            value.SetBinding(Label.TextProperty, nameof(UnitSettingItem.Value));
            row.Add(title, 0, 0);
            row.Add(value, 1, 0);
            // A ViewCell displays its View, so the grid becomes the whole cell.
            View = row;
        }
    }

    // C1_PackProtocol rows
    public class CvTv_Iii : CvC1Row { }
    /// <summary>
    /// Like CvTv_Iii above, each of these declares no members and draws exactly the CvC1Row layout.
    /// </summary>
    public class CvTv_Iiii : CvC1Row { }
    public class CvTv_Iiiii : CvC1Row { }
    public class CvTv_Iiiiii : CvC1Row { }
    public class CvTv_B3Text : CvC1Row { }
    public class CvPack : CvC1Row { }

    // C1_UnitData rows
    public class CvC1Title : CvC1Row { }
    /// <summary>
    /// These are empty subclasses as well, so any change to CvC1Row changes every C1 row type at
    /// once.
    /// </summary>
    public class CvC1BMSCostGage : CvC1Row { }
    public class CvC1BMSCostGage2 : CvC1Row { }
    public class CvC1BMSCostGage3 : CvC1Row { }
    public class CvC1BMSCostGage4 : CvC1Row { }
    public class CvC1BMSCostGage5 : CvC1Row { }
    public class CvC1BatteryTrianglePole : CvC1Row { }
    public class CvC1SocRange : CvC1Row { }
    public class CvC1CabinetTemp : CvC1Row { }
    public class CvC1Panel10x2 : CvC1Row { }
    public class CvC1Panel10x3 : CvC1Row { }
    public class CvTc1Panel20 : CvC1Row { }
    public class CvC1TcAMB : CvC1Row { }
    public class CvC1Panel21_3 : CvC1Row { }
    public class CvC1Panel6x4 : CvC1Row { }
    public class CvC1Panel6x2 : CvC1Row { }
    public class CvC1Panel6x3 : CvC1Row { }
    public class CvC1Item1_3 : CvC1Row { }
    public class CvC1Item1_2 : CvC1Row { }
    public class CvC1Item1_4 : CvC1Row { }
    public class CvC1Panel2x1 : CvC1Row { }
    public class CvC1Panel2x3 : CvC1Row { }
    public class CvC1ProtectionAppear : CvC1Row { }
    public class CvC1ProtectionAppearTempery : CvC1Row { }
    public class CvC1ProtectionAppear1_14 : CvC1Row { }
    public class CvC1ProtectionAppear2 : CvC1Row { }
    public class CvC1ProtectionAppear3 : CvC1Row { }
    public class CvC1ProtectionAppearTemp : CvC1Row { }
    public class CvC1ProtectionAppearSwTemp1 : CvC1Row { }
    public class CvC1ProtectionAppearSwTemp2 : CvC1Row { }
    public class CvC1ProtectionAppearHeater : CvC1Row { }
    public class CvC1AlertStatus : CvC1Row { }
    public class CvC1ProtectionStatus20 : CvC1Row { }
    public class CvC1TableTh1_7 : CvC1Row { }
    public class CvC1CheckListMcuOvLockStatus : CvC1Row { }
    public class CvC1CheckListIndoorAbnormal : CvC1Row { }
    public class CvC1CheckListTemp : CvC1Row { }
    public class CvC1CheckListTemp24 : CvC1Row { }
    public class CvC1CheckListVol : CvC1Row { }
    public class CvC1CheckList : CvC1Row { }
    public class CvC1Panel6x12 : CvC1Row { }
    public class CvC1Panel6x2Cell : CvC1Row { }
}
