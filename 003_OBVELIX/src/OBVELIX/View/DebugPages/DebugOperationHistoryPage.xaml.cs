/*
 * Debug page whose code-behind only loads its XAML layout.
 */
using Microsoft.Maui.Controls;

namespace OBVELIX.View.DebugPages;

public partial class DebugOperationHistoryPage : ContentPage
{
    public DebugOperationHistoryPage()
    {
        InitializeComponent();
    }
}
