/*
 * Code-behind for a content page that only loads its XAML layout.
 */
namespace OBVELIX.View.DebugPages;

public partial class DebugStatusPage : ContentPage
{
    public DebugStatusPage()
    {
        // Builds the controls declared in the page's XAML; without this call the page stays empty.
        InitializeComponent();
    }
}
