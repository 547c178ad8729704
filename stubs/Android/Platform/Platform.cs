// Stand-in for the Android member of MAUI Essentials' Platform class (CurrentActivity), which the
// plain net10.0 Platform lacks. Compiled into the head (002_OBVELIXDroid), where it takes the
// place of Essentials' empty Platform (warning CS0436); a second assembly defining it would clash.
namespace Microsoft.Maui.ApplicationModel
{
    public static class Platform
    {
        public static Android.App.Activity CurrentActivity => Android.Runtime.Host.CurrentActivity;
    }
}
