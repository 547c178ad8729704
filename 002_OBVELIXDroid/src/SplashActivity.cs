using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Microsoft.Maui;
using OBVELIX.Droid.Dependencys;

namespace OBVELIX.Droid
{
    /// <summary>
    /// NoHistory drops the splash from the back stack once MainActivity starts, so pressing back
    /// from the main screen does not return here.
    /// </summary>
    [Activity(Icon = "@drawable/icon", Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Microsoft.Maui.MauiAppCompatActivity
    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;
        /// <summary>
        /// Delay in milliseconds before MainActivity is opened.
        /// </summary>
        static int SPLASH_TIME = 500;
        /// <summary>
        /// Posts the delayed start; OnPause drops it, and the next OnResume posts it again.
        /// </summary>
        readonly Handler handler = new Handler();

        /// <summary>
        /// This overload is only called for activities that persist across restarts; an ordinary
        /// launch uses the single-Bundle OnCreate, so these log lines may not appear.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            AndroidLog.initLog("------------------------------ SplashActivity OnCreate Start ------------------------------");

            base.OnCreate(savedInstanceState, persistentState);

            AndroidLog.initLog("------------------------------ SplashActivity OnCreate End ------------------------------");

        }

        protected override void OnResume()
        {
            AndroidLog.initLog("------------------------------ SplashActivity OnResume Start ------------------------------");
            base.OnResume();

            // The layout is set and the timer started in OnResume, so each resume posts a new
            // delayed start of MainActivity, and OnPause drops the one not yet run.
            SetContentView(Resource.Layout.SilentGame);
            // Handler() with no argument uses the current thread's looper, here the UI thread.
            handler.PostDelayed(SimulateStartup, SPLASH_TIME);
            AndroidLog.initLog("------------------------------ SplashActivity OnResume End ------------------------------");
        }

        protected override void OnPause()
        {
            base.OnPause();
            handler.RemoveCallbacksAndMessages(null);
        }

        private void SimulateStartup()
        {
            AndroidLog.initLog("------------------------------ SplashActivity SimulateStartup Start ------------------------------");
            // The application context is used to create the intent for MainActivity.
            StartActivity(new Intent(Application.Context, typeof(MainActivity)));
            AndroidLog.initLog("------------------------------ SplashActivity SimulateStartup End ------------------------------");
        }

        //Splash処理中に戻るキーを押されても何もしない
        public override void OnBackPressed()
        {
        }
    }
}
