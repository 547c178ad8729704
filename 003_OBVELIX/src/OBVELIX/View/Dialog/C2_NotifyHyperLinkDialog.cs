using OBVELIX.Interface;
using OBVELIX.View.CustomParts;
using OBVELIX.View.CustomView;

namespace OBVELIX.View.Dialog
{
    /// <summary>
    /// Notice with a link: text1, the link text, text2 and one button (all text IDs). Tapping the
    /// link runs the link action, opens the web page in the phone's browser and closes the dialog
    /// without CancelRequired; the button sets CancelRequired and runs CancelCommand.
    /// </summary>
    public class C2_NotifyHyperLinkDialog : CustomViewDialog
    {
        /// <summary>The files name no address for the link text's web page: a placeholder (RFC 2606).</summary>
        public static readonly Uri LinkUri = new Uri("https://www.example.com/");

        public C2_NotifyHyperLinkDialog(string title, string text1, string link, string text2, string button, Action onLink)
        {
            DialogType = DialogTypes.NotifyDialog;
            TitleText = title;
            cancelButton.TextID = button;

            var linkLabel = new CPLabel { TextID = link, StyleID = "IDF_DLGBODYTXT", TextDecorations = TextDecorations.Underline };
            linkLabel.SetDynamicResource(Label.TextColorProperty, "HyperLinkTextColor");
            var linkTap = new TapGestureRecognizer();
            linkTap.Tapped += (s, e) =>
            {
                onLink?.Invoke();
                DependencyService.Get<IWebBrowserService>().Open(LinkUri);
                CancelRequired = false;
                FoundationPage.closeDialog();
                CancelCommand?.Execute(null);
            };
            linkLabel.GestureRecognizers.Add(linkTap);

            DialogContent = new ScrollView
            {
                Content = new VerticalStackLayout
                {
                    Padding = new Thickness(10),
                    Children =
                    {
                        new CPLabel { TextID = text1, StyleID = "IDF_DLGBODYTXT" },
                        linkLabel,
                        new CPLabel { TextID = text2, StyleID = "IDF_DLGBODYTXT" },
                    },
                },
            };
        }
    }
}
