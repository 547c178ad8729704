using OBVELIX.ViewModel;
using OBVELIX.View.CustomView;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View;

public partial class C2_UnitSetting : CustomView.CustomViewContentBody
{
	/// <summary>
	/// InitializeComponent builds the selector with its ten row templates before the collection
	/// renders items.
	/// </summary>
	public C2_UnitSetting()
	{
		InitializeComponent();
	}

	/// <summary>
	/// A row built by CreateSocStopItemTemplate (C2_UnitSetting.SocStopItemTemplate.cs) runs its item's command,
	/// as the XAML template rows do themselves.
	/// </summary>
	void OnItemSelected(object sender, EventArgs e)
	{
		CvC2UnitSetRow.RunItemCommand((CPContentViewBase)sender);
	}
}
