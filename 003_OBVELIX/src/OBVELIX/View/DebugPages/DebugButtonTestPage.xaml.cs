/*
 * Code-behind for a MAUI debug page whose layout is defined in XAML and compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using OBVELIX.ViewModel;


namespace OBVELIX.View.DebugPages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DebugButtonTestPage : ContentPage
{
    //============================================================================
    //!< コンストラクタ
    //============================================================================
    public DebugButtonTestPage()
    {
        // Builds the page's controls from the XAML; named elements are unset until it runs.
        InitializeComponent();
    }
}
