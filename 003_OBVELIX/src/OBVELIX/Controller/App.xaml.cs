/*
 * Starts the MAUI application and sets up its first page, screen size and theme. The constructor
 * reads the main display, converts pixels to dp and hands them to InitialPageSize, then shows an
 * empty NavigationPage. CreateApp is a separate static entry that takes the size from its caller.
 * It creates the AppController singleton, then InitialPageSetup clears any demo pairing, applies
 * the OS theme and swaps in a NavigationPage rooted at a FoundationPage on the Status page. Sleep
 * and resume events pass straight to AppController, and the theme methods replace
 * Application.Current.Resources as a whole.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using System;
using Microsoft.Maui.Controls.Compatibility;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.StyleSheets;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.Model.Command;
using OBVELIX.ViewModel.Observer;
using OBVELIX.View;
using OBVELIX.Interface;
using OBVELIX.Resource;
using Microsoft.Maui.Devices;

namespace OBVELIX.Controller
{
    public partial class App : Application
    {
        public static bool IsPortrait;
        public static double ContentMainHeight = -1;

		public static int ScreenShortDp { get; private set;}
		public static int ScreenLongDp { get; private set; }
		public static double Magnification { get; private set; }

		/// <summary>
		/// Root page built by InitialPageSetup; it stays null until that runs.
		/// </summary>
		private static FoundationPage foundationPage = null;

		public App()
        {
            Log.dlog("------------------------------ App Constructor Start ------------------------------");

            try
            {
                double w = DeviceDisplay.Current.MainDisplayInfo.Width;
                double h = DeviceDisplay.Current.MainDisplayInfo.Height;
                double mag = DeviceDisplay.Current.MainDisplayInfo.Density;
                // Pixels divided by density give dp, and the cast truncates: 1080 / 2.625 = 411.43
                // becomes 411.
                int widthdp = (int)(w / mag);
                int heightdp = (int)(h / mag);
                double screenmag = 1.0;
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                {
                    // Phones get 0.75 (24/32) and other idioms keep 1.0. This factor, not the
                    // display density, is what InitialPageSize stores as Magnification.
                    screenmag = 24.0 / 32.0;
                }
                InitialPageSize(widthdp, heightdp, screenmag);
                // This placeholder page only shows until InitialPageSetup replaces MainPage.
                this.MainPage = new NavigationPage();

                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, so the App is still built, but sizes and
                // orientation can be left at their defaults.
                Log.exlog(ex,"App Constructor Failed.");
            }

            Log.dlog("------------------------------ App Constructor End ------------------------------");
        }

        public static void CreateApp(int width, int height, double mag)
        {
            Log.dlog("------------------------------ App Constructor Start ------------------------------");

            try
            {
                // Singletonインスタンス化
                AppController.GetInstance();
                // GetInstance runs first so the singleton exists before SaveForPairing and
                // InitialPageSetup read its SavedData.
                AppController.GetInstance().SaveForPairing();

                //App初期ページセットアップ
                InitialPageSetup(width,height, mag);

            }
            catch (Exception ex)
            {
                Log.exlog(ex,"App CreateApp Failed.");
            }
            
            Log.dlog("------------------------------ App Constructor End ------------------------------");
        }

        public static void Start()
        {
            // Nothing in App calls this; the host decides when the controller starts.
            AppController.GetInstance().Start();
        }

        protected override void OnStart()
        {
            Log.dlog("------------------------------ App OnStart Start ------------------------------");
            Log.dlog("------------------------------ App OnStart End ------------------------------");
        }

        protected override void OnSleep()
        {
            Log.dlog("------------------------------ App OnSleep ------------------------------");

            AppController.GetInstance().Sleep();
        }

        protected override void OnResume()
        {
            Log.dlog("------------------------------ App OnResume ------------------------------");

            AppController.GetInstance().Resume();
        }

        //アプリ初期ページのセットアップ
        public static void InitialPageSetup(int w,int h,double m)
        {
            Log.dlog("App parameter w=" + w.ToString() + ", h=" + h.ToString() + ", m=" + m.ToString());

            // The sizes passed in here replace those the constructor derived from DeviceDisplay.
            InitialPageSize(w, h, m);
            // Demo pairing is not kept across startups: the demo and completion flags are cleared
            // and ConnectedModel is reset to 0 before the first page is built.
            if (AppController.GetInstance().SavedData.Pairing.DemoEnable)
            {
                AppController.GetInstance().SavedData.Pairing.DemoEnable = false;
                AppController.GetInstance().SavedData.Pairing.Complete = false;
                AppController.GetInstance().SavedData.AppSetting.ConnectedModel = 0;
            }

            // The theme is applied before FoundationPage is built, so the page is created with the
            // chosen resource dictionary already in place.
            ChangeTheme();
            //Top設定
            foundationPage = new FoundationPage(PageName.Status);
            Application.Current.MainPage = new NavigationPage(foundationPage);
        }

        /// <summary>
        /// Stores sizes by orientation rather than by axis, so ScreenLongDp is always the larger
        /// side; equal sides count as portrait.
        /// </summary>
        public static void InitialPageSize(int w, int h, double m)
        {
            // Example: w=411, h=914 gives ScreenLongDp 914, ScreenShortDp 411 and portrait; w=914,
            // h=411 gives the same sizes but landscape.
            Log.dlog("App parameter w=" + w.ToString() + ", h=" + h.ToString() + ", m=" + m.ToString());

            // サイズは基準値で持つ
            if (w > h)
            {
                ScreenLongDp = w;
                ScreenShortDp = h;
                IsPortrait = false;
            }
            else
            {
                ScreenLongDp = h;
                ScreenShortDp = w;
                IsPortrait = true;
            }
            Magnification = m;
        }

        public static void ChangeTheme()
        {
            // Any result other than Theme.Dark, including an unspecified theme, falls through to
            // LightTheme.
            Theme nowos = DependencyService.Get<ISystemTheme>().GetOperatingSystemTheme();

            if (Theme.Dark==nowos){
                Application.Current.Resources = new DarkTheme();
            }
            else
            {
                Application.Current.Resources = new LightTheme();
            }
        }

        public static void ChangeForceDarkTheme()
        {
            // The forced variants ignore the OS setting and stay in effect until another theme
            // method runs.
            Application.Current.Resources = new DarkTheme();
        }

        public static void ChangeForceLightTheme()
        {
            Application.Current.Resources = new LightTheme();
        }

    }
}
