using OBVELIX.Interface;

namespace OBVELIX.Common
{
    /// <summary>
    /// The screen's sleep: hands the setting on to the platform's ISleepScreen.
    /// </summary>
    public class SleepScreen
    {
        private static SleepScreen instance = null;

        public static SleepScreen GetInstance()
        {
            return instance ??= new SleepScreen();
        }

        /// <summary>
        /// true keeps the screen on (the MobileSleepDisable setting); false lets it sleep again.
        /// </summary>
        public void SleepSetting(bool disableSleep)
        {
            ISleepScreen service = DependencyService.Get<ISleepScreen>();
            if (disableSleep)
            {
                service.SleepDisabled();
            }
            else
            {
                service.SleepEnabled();
            }
        }
    }
}
