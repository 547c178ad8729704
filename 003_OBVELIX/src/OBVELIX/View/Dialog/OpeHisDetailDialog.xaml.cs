/*
 * Operation-history detail dialog: event name, occurrence time and detail text are string
 * properties written straight into markup text elements, the time passed as given without date
 * parsing.
 */
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.Dialog;

public partial class OpeHisDetailDialog
{
    /// <summary>
    /// ダイアログタイトル部履歴イベント名称
    /// </summary>
    public string HisTitle
    {
        get => hisTitle.Text;
        set => hisTitle.Text = value;
    }

    /// <summary>
    /// ダイアログタイトル部発生日時DATETIME
    /// </summary>
    public string TriggerDate
    {
        get => triggerDate.Text;
        set => triggerDate.Text = value;
    }

    /// <summary>
    /// ダイアログ本文部詳細表示テキスト
    /// </summary>
    public string DetailText
    {
        get => detailText.Text;
        set => detailText.Text = value;
    }

    public OpeHisDetailDialog()
	{
		// Creates the named elements used above.
		InitializeComponent();
	}
}
