/// <summary>
/// C2 エラー履歴 画面設定用データ
/// </summary>

namespace OBVELIX.DataModel;
/// <summary>
/// Both values start at zero until the error-history screen sets them.
/// </summary>
public class C2_BuilderErrorHistorySettingData : BaseData
{
	/// <summary>
	/// アラーム履歴
	/// </summary>
	public uint CurrentHistoryID { get; set; }
	public int HistoryKind { get; set; }
}
