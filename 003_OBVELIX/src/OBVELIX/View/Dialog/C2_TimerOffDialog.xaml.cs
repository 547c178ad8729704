/*
 * Shows a dialog whose body text is read and written straight through to the bodyText element.
 */
using OBVELIX.View.CustomView;

namespace OBVELIX.View.Dialog;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class C2_TimerOffDialog : CustomViewDialog
{
    #region Xaml公開変数

    /// <summary>
    /// ダイアログの中の表示文字列
    /// </summary>
    public string BodyText
    {
        get { return bodyText.Text; }
        set { bodyText.Text = value; }
    }

    #endregion

    public C2_TimerOffDialog()
    {
        InitializeComponent();
    }
}
