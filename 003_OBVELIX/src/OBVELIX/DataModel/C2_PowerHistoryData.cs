/// <summary>
/// C2 電力取引履歴情報
/// </summary>
using System.Collections.Generic;

namespace OBVELIX.DataModel;

/// <summary>
/// 電力取引履歴 生データ出力 1バイト管理項目
/// </summary>
public class ByteValueCommon
{
	/// <summary>
	/// Common部 1バイト目
	/// V2H状態 前データ
	/// </summary>
	public int v2hStatusPrevious;

	/// <summary>
	/// Common部 2バイト目
	/// 空充電通知タイミング
	/// </summary>
	public int timerNotification;

	/// <summary>
	/// Common部 3バイト目
	/// 満充電判定回数
	/// </summary>
	public int surplusChargeCount;

	/// <summary>
	/// Common部 4バイト目
	/// 車載電池SOC
	/// </summary>
	public int vehicleSoc;

	/// <summary>
	/// Common部 5バイト目
	/// V2H状態
	/// </summary>
	public int v2hStatus;

	/// <summary>
	/// Common部 バイト数
	/// </summary>
	public const int COMMON_BYTE_SIZE = 5;

	/// <summary>
	/// Reads the first five bytes in field order, so bytes must hold at least COMMON_BYTE_SIZE
	/// entries or an index exception is thrown. Example: {1,2,3,80,4} gives vehicleSoc 80 and
	/// v2hStatus 4.
	/// </summary>
	public static void HistoryInfo_Common(byte[] bytes, ref ByteValueCommon bv)
	{
		// Keep the read order matched to the byte positions in the field comments; reordering
		// shifts every value.
		int i = 0;
		bv.v2hStatusPrevious = bytes[i++];
		bv.timerNotification = bytes[i++];
		bv.surplusChargeCount = bytes[i++];
		bv.vehicleSoc = bytes[i++];
		bv.v2hStatus = bytes[i++];
	}
}

/// <summary>
/// Each A/B pair of lists starts empty rather than null, so callers can add or enumerate without a
/// null check.
/// </summary>
public class C2_PowerHistoryData : BaseData
{
	/// <summary>
	/// 今年
	/// </summary>
	public int ThisYear { get; set; }

	/// <summary>
	/// 去年
	/// </summary>
	public int LastYear { get; set; }

	/// <summary>
	/// 今月
	/// </summary>
	public int ThisMonth { get; set; }

	/// <summary>
	/// 先月
	/// </summary>
	public int LastMonth { get; set; }
	/// <summary>
	/// 日々の積算放電電力量
	/// </summary>
	public List<uint> DailySupDataA { get; set; } = new List<uint>();
	public List<uint> DailySupDataB { get; set; } = new List<uint>();

	/// <summary>
	/// 日々の積算充電力量
	/// </summary>
	public List<uint> DailyChgDataA { get; set; } = new List<uint>();
	public List<uint> DailyChgDataB { get; set; } = new List<uint>();

	/// <summary>
	/// 毎月の積算放電電力量
	/// </summary>
	public List<uint> MonthlySupDataA { get; set; } = new List<uint>();
	public List<uint> MonthlySupDataB { get; set; } = new List<uint>();

	/// <summary>
	/// 毎月の積算充電電力量
	/// </summary>
	public List<uint> MonthlyChgDataA { get; set; } = new List<uint>();
	public List<uint> MonthlyChgDataB { get; set; } = new List<uint>();

}
