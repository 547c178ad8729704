using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace OBVELIX.Common
{
    /// <summary>
    /// Facts of the device the pages depend on.
    /// </summary>
    public static class EnvInfo
    {
        /// <summary>
        /// Keeps the page inside the screen's safe area (notch, home bar) where the platform has one.
        /// </summary>
        public static void SetSafeArea(Microsoft.Maui.Controls.Page page)
        {
            page.On<iOS>().SetUseSafeArea(true);
        }
    }
}
