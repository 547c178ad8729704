/// <summary>
/// C2 強制接続
/// </summary>

namespace OBVELIX.DataModel;
public class C2_ForcedConnectData : BaseData
{
	/// <summary>
	/// Kept as an unparsed string; its starting value comes from the const below.
	/// </summary>
	public string ForcedConnectIpAddress { get; set; } = Init_ForcedConnectIpAddress;
	public const string Init_ForcedConnectIpAddress = "";
}
