using System.Windows.Input;
using OBVELIX.View.CustomParts;
using OBVELIX.ViewModel.Command;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Base of the dialogs FoundationPage shows over the page: a title bar (TitleText), the
    /// dialog's own DialogContent and the buttons its DialogType asks for. Yes runs YesCommand;
    /// the cancel / close / OK button sets CancelRequired and runs CancelCommand. Both commands
    /// close the dialog until a caller replaces them.
    /// </summary>
    public class CustomViewDialog : ContentView
    {
        public enum DialogTypes
        {
            /// <summary>OK and cancel.</summary>
            YesNoDialog,
            /// <summary>Close only.</summary>
            NotifyDialog,
            /// <summary>OK only.</summary>
            OkDialog,
            /// <summary>No button (work in progress).</summary>
            Progress,
            /// <summary>A menu that fills the screen in either orientation; close only.</summary>
            OrientationDialog,
        }

        /// <summary>
        /// Hands a communication result (a CommonCheckStatus as int) to an open dialog.
        /// </summary>
        public delegate void NotifyParamToDialogFunc(int param);

        public NotifyParamToDialogFunc NotifyToDialogFunc { get; set; }

        public static readonly BindableProperty DialogContentProperty =
            BindableProperty.Create(nameof(DialogContent), typeof(Microsoft.Maui.Controls.View), typeof(CustomViewDialog), null,
                propertyChanged: (b, o, n) => ((CustomViewDialog)b).contentArea.Content = (Microsoft.Maui.Controls.View)n);

        public Microsoft.Maui.Controls.View DialogContent
        {
            get => (Microsoft.Maui.Controls.View)GetValue(DialogContentProperty);
            set => SetValue(DialogContentProperty, value);
        }

        private DialogTypes dialogType = DialogTypes.NotifyDialog;
        public DialogTypes DialogType
        {
            get => dialogType;
            set
            {
                dialogType = value;
                ShowButtons();
            }
        }

        public string TitleText
        {
            get => titleLabel.Text;
            set
            {
                titleLabel.TextID = value;
                titleBar.IsVisible = !string.IsNullOrEmpty(value);
            }
        }

        public ICommand YesCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Set when the user pressed the cancel / close button (or by a caller beforehand): the
        /// CancelCommand must then close the dialog itself.
        /// </summary>
        public bool CancelRequired { get; set; }

        private readonly CPLabel titleLabel = new CPLabel { StyleID = "IDF_DLGBODYTXT", TextColor = Colors.White, Margin = new Thickness(10) };
        private readonly Grid titleBar = new Grid { IsVisible = false };
        private readonly ContentView contentArea = new ContentView();
        protected readonly CVButton yesButton = new CVButton { ButtonVecID = "IDG_BTNVEC_DLGBTN", TextColorID = "IDC_PRT_COM_WHITE", HeightRequest = 44, Margin = new Thickness(5) };
        protected readonly CVButton cancelButton = new CVButton { ButtonVecID = "IDG_BTNVEC_DLGBTN", TextColorID = "IDC_PRT_COM_WHITE", HeightRequest = 44, Margin = new Thickness(5) };
        private readonly Grid buttonRow = new Grid { ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() } };

        public CustomViewDialog()
        {
            YesCommand = new ActionNoReturnNoParams(FoundationPage.closeDialog);
            CancelCommand = new ActionNoReturnNoParams(FoundationPage.closeDialog);

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            titleBar.SetDynamicResource(BackgroundColorProperty, "DialogTitleBackgroundColor");
            titleBar.Children.Add(titleLabel);
            yesButton.Command = new ActionNoReturnNoParams(() => YesCommand?.Execute(null));
            cancelButton.Command = new ActionNoReturnNoParams(() =>
            {
                CancelRequired = true;
                CancelCommand?.Execute(null);
            });

            var root = new Grid
            {
                RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto) },
            };
            root.Add(titleBar, 0, 0);
            root.Add(contentArea, 0, 1);
            root.Add(buttonRow, 0, 2);
            Content = root;
            ShowButtons();
        }

        private void ShowButtons()
        {
            buttonRow.Children.Clear();
            switch (dialogType)
            {
                case DialogTypes.YesNoDialog:
                    yesButton.TextID = "IDS_COM_OK";
                    cancelButton.TextID = "IDS_COM_CANCEL";
                    buttonRow.Add(cancelButton, 0, 0);
                    Grid.SetColumnSpan(cancelButton, 1);
                    buttonRow.Add(yesButton, 1, 0);
                    break;
                case DialogTypes.OkDialog:
                    cancelButton.TextID = "IDS_COM_OK";
                    buttonRow.Add(cancelButton, 0, 0);
                    Grid.SetColumnSpan(cancelButton, 2);
                    break;
                case DialogTypes.NotifyDialog:
                case DialogTypes.OrientationDialog:
                    cancelButton.TextID = "IDS_COM_CLOSE";
                    buttonRow.Add(cancelButton, 0, 0);
                    Grid.SetColumnSpan(cancelButton, 2);
                    break;
                case DialogTypes.Progress:
                    break;
            }
        }
    }
}
