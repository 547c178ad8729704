/*
 * Code-behind for a XAML content page whose constructor only builds the markup-defined UI.
 */
using OBVELIX.ViewModel;
using Microsoft.Maui.ApplicationModel;

namespace OBVELIX.View.DebugPages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DebugPowerHistoryPage : ContentPage
{
    public DebugPowerHistoryPage()
    {
        InitializeComponent();
    }
}
