using OBVELIX.Common;
using static OBVELIX.Common.Constants;

namespace OBVELIX.View;

/// <summary>
/// 接続機種選択画面: the first page of a new install and of "connect" in the C2 app settings.
/// </summary>
public partial class C2_SelectConnectModels : CustomView.CustomViewContentBody
{
	public C2_SelectConnectModels()
	{
		InitializeComponent();
		// A search stopped from the timeout notice comes back here with the loading still shown.
		ContentBodyDisplayed += (s, e) => FoundationPage.DispLoading(false, LoadingReq.NONE);
	}
}
