using Microsoft.Maui.Controls;

namespace OBVELIX.View.DebugPages;

public partial class DebugAppSettingPage : ContentPage
{
    /// <summary>
    /// The AppSettingViewModel binding context is created by the XAML.
    /// </summary>
    public DebugAppSettingPage()
    {
        InitializeComponent();
    }
}
