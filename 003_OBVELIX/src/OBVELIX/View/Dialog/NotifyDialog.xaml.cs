/*
 * Shows a notification dialog whose image, main text and optional second line are properties
 * passing straight through to elements named in the markup, with no copy kept here.
 */
using OBVELIX.View.CustomParts;
using static OBVELIX.View.CustomView.CustomViewDialog;

namespace OBVELIX.View.Dialog;

public partial class NotifyDialog
{
    /// <summary>
    /// ダイアログ画像
    /// </summary>
    public ImageSource BodyImage
    {
        get => bodyImage.Source;
        set => bodyImage.Source = value;
    }

    /// <summary>
    /// 1行目説明文
    /// </summary>
    public string BodyText
    {
        get => bodyText.Text;
        set => bodyText.Text = value;
    }

    /// <summary>
    /// (任意)２行目改行部補足説明文
    /// </summary>
    public string BodySubscript
    {
        get => bodysubscript.Text;
        set
        {
            bodysubscript.Text = value;
        }
    }

    public NotifyDialog()
    {
        // Creates the named elements the properties use.
        InitializeComponent();
    }
}
