// Stand-in for MAUI's Android platform classes MauiApplication and MauiAppCompatActivity
// (absent from plain net10.0): the application builds the MAUI app and its IApplication; an
// activity hosts the app's one window, whose lifecycle it forwards (Created, Stopped, Resumed),
// and hands the back key to the page.
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) { Current = this; }

        public static MauiApplication Current { get; private set; }
        public IServiceProvider Services { get; private set; }
        public IApplication Application { get; private set; }
        internal IWindow Window { get; private set; }
        internal bool Sleeping { get; set; }

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            StandIn.Install();
            IPlatformApplication.Current = this;
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }

        internal IWindow EnsureWindow()
        {
            if (Window != null) return Window;
            Window = Application.CreateWindow(null);
            Window.Created();
            return Window;
        }
    }

    public class MauiAppCompatActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            MauiApplication.Current.EnsureWindow();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            if (MauiApplication.Current.Sleeping)
            {
                MauiApplication.Current.Sleeping = false;
                MauiApplication.Current.Window?.Resumed();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            // The app goes to sleep when its last activity leaves the screen.
            if (Host.VisibleCount == 0 && !MauiApplication.Current.Sleeping)
            {
                MauiApplication.Current.Sleeping = true;
                MauiApplication.Current.Window?.Stopped();
            }
        }

        public override void OnBackPressed()
        {
            if (MauiApplication.Current.Window?.BackButtonClicked() != true) base.OnBackPressed();
        }
    }
}
