// Stand-in for Android.App: Application, Activity, the manifest attributes and ProgressDialog.
// Only the members the head calls; the lifecycle is driven by Android.Runtime.Host.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool HardwareAccelerated { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : ContextWrapper
    {
        /// <summary>The application context of the running process.</summary>
        public static Context Context { get; private set; }

        public Application() { Context = this; }

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }

    public class Activity : ContextThemeWrapper
    {
        ScreenOrientation orientation = ScreenOrientation.Unspecified;

        public Window Window { get; } = new Window();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public ScreenOrientation RequestedOrientation
        {
            get => orientation;
            set { orientation = value; StandIn.Record("orientation " + value); }
        }

        public void SetContentView(int layoutResID) => Host.SetContentView(this, layoutResID);

        /// <summary>
        /// Here requestCode is ignored and no result is ever delivered, unlike Android, which calls
        /// OnActivityResult with that code when the started activity finishes.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => StartActivity(intent);

        /// <summary>The stand-in's user grants every request; the answer arrives on the main thread.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            StandIn.Record("permission request " + string.Join(",", permissions));
            Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, Array.ConvertAll(permissions, p => Permission.Granted)));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public void Finish() => Host.Finish(this);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) => OnCreate(savedInstanceState);
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() => Finish();

        // The host's entry points into the protected lifecycle.
        internal void PerformAttach(Context @base) => AttachBaseContext(@base);
        internal void PerformCreate() => OnCreate(null);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class ProgressDialog
    {
        string message;
        readonly Context context;
        public ProgressDialog(Context context) { this.context = context; }
        public bool Indeterminate { get; set; }
        /// <summary>
        /// Both setters ignore their argument in this stub, whereas on Android they set the
        /// dialog's progress style and whether back or an outside touch cancels it.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }
        public void SetCancelable(bool flag) { }
        public void SetMessage(string message) { this.message = message; }
        /// <summary>As on Android (WindowManager.BadTokenException), a dialog needs an activity's window.</summary>
        public void Show()
        {
            if (!(context is Activity)) throw new InvalidOperationException("Unable to add window -- token null is not valid; is your activity running?");
            StandIn.Record("progress dialog shown: " + message);
        }
        public void Dismiss() => StandIn.Record("progress dialog dismissed");
    }
}
