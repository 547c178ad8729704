using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.ApplicationModel;
using OBVELIX.View.CustomParts;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel.Command;
using static OBVELIX.Common.Constants;

namespace OBVELIX.View.Dialog
{
    /// <summary>
    /// Setting dialog of the C2 unit-setting rows without a dialog of their own (charge / discharge
    /// stop SOC, auto charge, button disable, connected vehicle), in the pattern of
    /// C2_SurplusStopDialog: a sentence, one row of pickers per value, a warning line. OK hands the
    /// pickers' indexes (-1 = none chosen) to SettingCommand; a NAK or timeout shows its notice.
    /// </summary>
    public class C2_UnitSettingDialog : CustomViewDialog
    {
        protected readonly StackLayout Body = new StackLayout { Spacing = 10, Padding = new Thickness(15, 10) };
        private readonly CPLabel WarText = new CPLabel { StyleID = "IDF_LISTTXT", ColorID = "IDC_PRT_COM_RED" };
        public List<CPPicker> Pickers { get; } = new List<CPPicker>();

        internal ActionParam<int[]> SettingCommand { get; set; }

        /// <summary>The warning line (a text ID; empty clears it).</summary>
        public string WarTextString
        {
            get => WarText.TextID;
            set => WarText.TextID = value;
        }

        public C2_UnitSettingDialog(string title, params string[] sentences)
        {
            DialogType = DialogTypes.YesNoDialog;
            TitleText = title;
            foreach (string sentence in sentences)
            {
                Body.Add(new CPLabel { TextID = sentence, StyleID = "IDF_LISTTXT" });
            }
            Body.Add(WarText);
            DialogContent = new ScrollView { Content = Body };
            YesCommand = new ActionNoReturnNoParams(() => SettingCommand?.Execute(Pickers.Select(p => p.SelectedIndex).ToArray()));
            NotifyToDialogFunc = param => MainThread.BeginInvokeOnMainThread(() =>
                WarTextString = DialogUtility.getDispCommunicationErrorString((CommonCheckStatus)param));
        }

        /// <summary>Adds a row: the label (text ID) and a picker of these items at the chosen one.</summary>
        public CPPicker AddPicker(string label, IList<string> items, string selected)
        {
            CPPicker picker = NewPicker(items, selected);
            AddRow(label, picker);
            return picker;
        }

        /// <summary>A picker of these items at the chosen one, counted in Pickers.</summary>
        protected CPPicker NewPicker(IList<string> items, string selected)
        {
            var picker = new CPPicker { StyleID = "IDF_DROPDOWNTXT", ItemsSource = items.ToList() };
            picker.SelectedIndex = items.IndexOf(selected);
            Pickers.Add(picker);
            return picker;
        }

        /// <summary>Adds a row of views after a label, above the warning line.</summary>
        protected void AddRow(string label, params Microsoft.Maui.Controls.View[] views)
        {
            var row = new HorizontalStackLayout { Spacing = 10 };
            row.Add(new CPLabel { TextID = label, StyleID = "IDF_DEFAULTTXT", VerticalOptions = LayoutOptions.Center });
            foreach (var view in views)
            {
                row.Add(view);
            }
            Body.Insert(Body.Count - 1, row);
        }
    }
}
