/*
 * Dialog whose body image, text and subscript are set through properties that pass straight
 * through to named elements from its markup, so callers fill the body without touching those
 * controls.
 */
namespace OBVELIX.View.Dialog;

/// <summary>
///  ConfirmDialog 클래스
/// </summary>
public partial class ConfirmDialog : View.CustomView.CustomViewDialog
{
    #region constructor
    /// <summary>
    /// 생성자
    /// </summary>
    public ConfirmDialog()
    {
        // Must run before any body property is used, because the properties read and write
        // elements it creates.
        InitializeComponent();
    }
    #endregion

    #region property

    /// <summary>
    /// BodyImageSource
    /// </summary>
    public Microsoft.Maui.Controls.ImageSource? BodyImage
    {
        get => bodyImage.Source;
        set => bodyImage.Source = value;
    }

    /// <summary>
    /// BodyText
    /// </summary>
    public string? BodyText
    {
        get => bodyText.Text;
        set => bodyText.Text = value;
    }

    /// <summary>
    /// BodySubscript
    /// </summary>
    public string? BodySubscript
    {
        get => bodysubscript.Text;
        set => bodysubscript.Text = value;
    }

    #endregion

}
