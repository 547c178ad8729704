/*
 * Maps the system night-mode setting to the app's Theme value: Dark in night mode, Light
 * otherwise.
 */
using Android.Content.Res;
using OBVELIX.Interface;

namespace OBVELIX.Droid.Dependencys
{
    public class AndroidSystemTheme : ISystemTheme
    {
        public Theme GetOperatingSystemTheme()
        {
            // Masking keeps only the night bits of UiMode, and an undefined night value falls to
            // default and yields Light.
            UiMode currentModeType = Android.App.Application.Context.Resources.Configuration.UiMode & UiMode.NightMask;
            Theme reVal = Theme.Light;
            switch (currentModeType)
            {
                case UiMode.NightYes:
                    reVal = Theme.Dark;
                    break;
                case UiMode.NightNo:
                default:
                    reVal = Theme.Light;
                    break;
            }           
            return reVal;
        }
    }
}
