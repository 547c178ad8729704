using OBVELIX.Model.Telegram;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel;

namespace OBVELIX.View;

/// <summary>
/// 接続先選択画面: searches when shown, then lists the units that answered as the app's model.
/// </summary>
public partial class C2_SelectConnectProduct : CustomViewContentBody
{
	public C2_SelectConnectProduct()
	{
		InitializeComponent();
		var vm = (C2_SelectConnectProductViewModel)BindingContext;
		// One button a unit, named by its serial number; a tap pairs with that unit.
		BindableLayout.SetItemTemplate(ProductListLayout, new DataTemplate(() =>
		{
			var button = new CVButton { ButtonVecID = "IDG_BTNVEC_INITPAIRINGBTN", TextColorID = "IDC_PRT_COM_TEXT_DARK", HeightRequest = 48, Command = vm.SelectProductCommand };
			button.BindingContextChanged += (s, e) =>
			{
				if (button.BindingContext is C2_AdapterInfo info)
				{
					button.TextID = info.serial_number ?? info.ip_address;
					button.CommandParameter = info;
				}
			};
			return button;
		}));
		ContentBodyDisplayed += (s, e) => vm.StartSearch();
	}
}
