/*
 * Debug page code-behind: its reset handler calls Reset on whatever controller
 * AppController.GetInstance() returns, ignoring the sender and event arguments.
 */
namespace OBVELIX.View.DebugPages;

using OBVELIX.Controller;
using OBVELIX.ViewModel;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DebugConnectSettingPage : ContentPage
{
    public DebugConnectSettingPage()
    {
        InitializeComponent();
    }
    private void OnResetClicked(object sender, EventArgs args)
    {
        AppController.GetInstance().Reset();
    }
}
