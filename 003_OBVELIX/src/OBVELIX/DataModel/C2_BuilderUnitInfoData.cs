/// <summary>
/// C2 本体情報 構成情報 通信データ
/// </summary>

namespace OBVELIX.DataModel;
/// <summary>
/// Holds unit configuration text as plain settable strings, each initialised from its paired Init_
/// constant so every default lives in one place.
/// </summary>
public class C2_BuilderUnitInfoData : BaseData
{
	/// <summary>
	/// The const may follow the property because compile-time constants can be used as initialisers
	/// regardless of declaration order.
	/// </summary>
	public string McuSoft { get; set; } = Init_McuSoft;
	public const string Init_McuSoft = "";

	public string EvpcsSoft { get; set; } = Init_EvpcsSoft;
	public const string Init_EvpcsSoft = "";

	public string ComOsNo { get; set; } = Init_ComOsNo;
	public const string Init_ComOsNo = "";

	public string ComSoftVersion { get; set; } = Init_ComSoftVersion;
	public const string Init_ComSoftVersion = "";

	public string SerialNo { get; set; } = Init_SerialNo;
	public const string Init_SerialNo = "";

	public string SalesNo { get; set; } = Init_SalesNo;
	public const string Init_SalesNo = "";
}
