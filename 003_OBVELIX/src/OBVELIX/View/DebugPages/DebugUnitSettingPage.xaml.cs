using Microsoft.Maui.Controls;

namespace OBVELIX.View.DebugPages;

public partial class DebugUnitSettingPage : ContentPage
{
    /// <summary>
    /// The UnitSettingViewModel binding context is created by the XAML.
    /// </summary>
    public DebugUnitSettingPage()
    {
        InitializeComponent();
    }
}
