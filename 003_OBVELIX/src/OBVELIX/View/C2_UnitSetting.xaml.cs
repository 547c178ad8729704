using OBVELIX.ViewModel;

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
}
