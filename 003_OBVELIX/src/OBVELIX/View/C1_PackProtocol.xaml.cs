/*
 * Code-behind whose constructor only builds the view's XAML-declared content.
 */
namespace OBVELIX.View;

public partial class C1_PackProtocol : CustomView.CustomViewContentBody
{
	public C1_PackProtocol()
	{
		InitializeComponent();
	}
}
