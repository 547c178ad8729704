/*
 * Code-behind for a page whose layout comes entirely from XAML.
 */
using OBVELIX.ViewModel.Builder;
namespace OBVELIX.View.DebugPages;

public partial class DebugInstallationSettingPage : ContentPage
{
    public DebugInstallationSettingPage()
    {
        // Creates the controls declared in the page's markup.
        InitializeComponent();
    }
}
