/*
 * Code-behind for a XAML resource dictionary whose compiled entries load when it is constructed.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace OBVELIX.Resource
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            // Without this call, the dictionary holds none of its XAML-defined entries.
            InitializeComponent();
        }
    }
}
