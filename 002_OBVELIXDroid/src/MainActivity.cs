/*
 * Runs the app's main Android activity. OnCreate gives this activity and its application context
 * to static fields of the platform service classes, then builds the shared controller once per
 * process from the screen size in density-independent units and a font scale. Each OnStart starts
 * the controller again. The Wi-Fi receiver is registered only between OnResume and OnPause.
 * CheckMyPermission and OnRequestPermissionsResult share two public flags: a caller waits for
 * PermissionCheckComplete before trusting LastCheckPermissionResult.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using AndroidX.Core.App;
using OBVELIX.Common;
using OBVELIX.Droid.Dependencys;

namespace OBVELIX.Droid
{
    /// <summary>
    /// Orientation, screen-size and font-scale changes are declared as handled, so Android does not
    /// recreate the activity for them and OnCreate does not run again.
    /// </summary>
    [Activity(Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.FontScale, HardwareAccelerated = true)]
    public class MainActivity : Microsoft.Maui.MauiAppCompatActivity
    {

        /// <summary>
        /// Static, so it outlives a recreated activity for as long as the process lives.
        /// </summary>
        private static bool isInitialized = false;

        /// <summary>
        /// While this is null, OnResume and OnPause skip registering and unregistering the
        /// receiver.
        /// </summary>
        private AndroidWifiConnect mWifiConnect;

        //////////////////////////////////////////////////////////////////////
        // オーバーライド
        //////////////////////////////////////////////////////////////////////

        //============================================
        // アクティベートイベント
        //============================================
        protected override void OnCreate(Bundle bundle)
        {
            AndroidLog.initLog("------------------------------ MainActivity OnCreate Start ------------------------------");
            base.OnCreate(bundle);

            Log.dlog("------------------------------ MainActivity OnCreate Start(after Xamarin.Forms.Init) ------------------------------");

            //ステータスバーの色をブラックに変更
            this.Window.SetStatusBarColor(Android.Graphics.Color.Black);

            // Wifi接続寄りの変更を通知したいのでcurrent置いておく。
            AndroidWifiConnect.mainActivity = this;
            AndroidWifiConnect.appContext = this.ApplicationContext;
            // The Wi-Fi service is the receiver OnResume registers: created on the first call, it is
            // handed to this activity (SetWiFiConnect) before its first resume.
            SetWiFiConnect((AndroidWifiConnect)Microsoft.Maui.Controls.DependencyService.Get<OBVELIX.Interface.IWifiConnect>());

            AndroidFileSystem.mainActivity = this;
            AndroidFileSystem.appContext = this.ApplicationContext;

            AndroidSleepScreen.actvity = this;
            AndroidOrientationControl.actvity = this;

            AndroidMediaGalleryHelper.actvity = this;

            AndroidEnvInfo.actvity = this;

            AndroidCommonWidget.appContext = this.ApplicationContext;

            // Runs only once per process: isInitialized is static, so a recreated activity still
            // updates the status bar and points the services at itself but skips the CreateApp call.
            if (isInitialized == true) return;
            isInitialized = true;

            // Pixels divided by density give density-independent units, truncated by the int cast;
            // for example, 1080 px at density 2.625 gives 411.
            int width = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
            int height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);

            double fontScale = 1.0;
            // Each side in inches is pixels over dots per inch, and the diagonal follows by
            // Pythagoras. For example, 1080 px at 420 dpi and 2340 px at 420 dpi give 2.57 and
            // 5.57, so the diagonal is about 6.14 and fontScale drops to 0.75.
            double diagonal_inches = System.Math.Sqrt( ((Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Xdpi) * (Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Xdpi)) + ((Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Ydpi) * (Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Ydpi)));
            if (diagonal_inches < 6.5) {
              fontScale = 0.75;
            }


            // Reached only by the first OnCreate in the process.
            OBVELIX.Controller.App.CreateApp(width, height, fontScale);

            Log.dlog("------------------------------ MainActivity OnCreate End ------------------------------");

        }

        //--------------
        // デストラクタ
        //--------------
        protected override void OnDestroy()
        {
            Log.dlog("------------------------------ MainActivity OnDestroy ------------------------------");
            base.OnDestroy();
        }

        //--------------
        // 停止
        //--------------
        protected override void OnStop()
        {
            Log.dlog("------------------------------ MainActivity OnStop ------------------------------");
            base.OnStop();
        }

        /// <summary>
        /// The receiver stored here is the one OnResume registers and OnPause unregisters, so it
        /// takes effect only if set before the next resume.
        /// </summary>
        public void SetWiFiConnect(AndroidWifiConnect instance)
        {
            this.mWifiConnect = instance;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Runs on every start, including a return from the background, and after base.OnStart.
            OBVELIX.Controller.App.Start();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Wifi接続リスナー
            if (this.mWifiConnect != null)
            {
                // The receiver hears connectivity-change broadcasts only while the activity is in
                // the foreground.
                IntentFilter filter = new IntentFilter(ConnectivityManager.ConnectivityAction);
                this.RegisterReceiver(this.mWifiConnect, filter);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Wifi接続リスナー
            if (this.mWifiConnect != null)
            {
                // The same null check as OnResume keeps each unregister paired with a
                // registration; unregistering a receiver that was never registered makes Android
                // throw.
                this.UnregisterReceiver(this.mWifiConnect);
            }
        }

        protected override void AttachBaseContext(Android.Content.Context @base)
        {
            // Android 12対応対応の為追加。フォント自動調整対応。
            if (GetAndroidMajorVersion() > 11)
            {
                // A copy of the incoming configuration gets the weight adjustment. It is applied
                // as an override before base.AttachBaseContext, which runs ahead of OnCreate. The
                // check "greater than 11" means Android 12 or later.
                Android.Content.Res.Configuration configuration = new Android.Content.Res.Configuration(@base.Resources.Configuration);
                configuration.FontWeightAdjustment = 1;
                ApplyOverrideConfiguration(configuration);
            }
            base.AttachBaseContext(@base);
        }

        // -----------------------------------------------------------------
        // Androidパーミッションの確認 (START)
        // -----------------------------------------------------------------
        // リクエストに対する戻り値
        private const int REQUEST_CODE_PERMISSION = 2;

        /// <summary>
        /// False while a permission request dialog is pending; set true once the outcome is known.
        /// </summary>
        public bool PermissionCheckComplete { get; set; }
        /// <summary>
        /// Meaningful only after PermissionCheckComplete is true.
        /// </summary>
        public bool LastCheckPermissionResult { get; set; }

        /// <summary>
        /// Only the part before the first dot is parsed, so "6.0" gives 6 and "10" gives 10. A
        /// release string that does not start with a number makes ParseInt throw.
        /// </summary>
        public int GetAndroidMajorVersion()
        {
            // @"10"や@"6.0"
            string osver = Android.OS.Build.VERSION.Release;

            var heads = osver.Split('.');
            Log.dlog("osver = " + heads[0] + " (" + osver + ")");

            return Java.Lang.Integer.ParseInt(heads[0]);
        }

        //--------------
        // Androidパーミッションの確認(権限チェック)
        //--------------
        public bool CheckMyPermission(string permission)
        {
            // Both flags are reset first, so a result from an earlier check is never read as the
            // answer to this one.
            PermissionCheckComplete = false;
            LastCheckPermissionResult = false;

            int osverMajor = GetAndroidMajorVersion();
            // Android versions before 6 have no runtime permissions, so the check reports the
            // permission as granted.
            if (osverMajor < 6)
            {
                // バージョン6よりも古いOSの場合は、権限チェックは有効では行えない。ManifestのUses-permissionは有効。
                PermissionCheckComplete = true;
                LastCheckPermissionResult = true;
                return true;
            }
            if (ApplicationContext.CheckSelfPermission(permission) != Android.Content.PM.Permission.Granted)
            {
                // A rationale flag means the user already denied the permission. No dialog is
                // shown; the check completes with a false result.
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, permission))
                {
                    Log.dlog("********** 権限がOFFになっています **********," + permission);
                    PermissionCheckComplete = true;
                }
                else
                {
                    // The request is asynchronous. This call returns false, and the flags are
                    // settled later in OnRequestPermissionsResult.
                    RequestPermissions(new string[] { permission }, REQUEST_CODE_PERMISSION);
                }
                return false;
            }
            PermissionCheckComplete = true;
            LastCheckPermissionResult = true;
            return true;
        }
        //--------------
        // Androidパーミッションの確認(権限チェック結果)
        //--------------
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // requestCode がリクエストしたときに指定した値と一致しているか
            if (requestCode == REQUEST_CODE_PERMISSION)
            {
                // パーミッションがあるかどうか
                if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    // Only the first result is read, because each request asks for one permission.
                    // An empty array, as when the dialog is cancelled, leaves the result false.
                    LastCheckPermissionResult = true;
                }
                else if (grantResults.Length > 0 && grantResults[0] != Android.Content.PM.Permission.Granted)
                {
                    Log.dlog("********** 権限が許可されていません。 **********," + grantResults[0].ToString());
                }

                // Set even on denial or cancellation, so a caller waiting on this flag is not left
                // waiting.
                PermissionCheckComplete = true;
            }
            else
            {
                // Request codes not issued here are passed to the base class.
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }
        // -----------------------------------------------------------------
        // androidパーミッションの確認 (END)
        // -----------------------------------------------------------------
      }
}
