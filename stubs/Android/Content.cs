// Stand-in for Android.Content (Context, Intent, BroadcastReceiver ...), Android.Content.PM and
// Android.Content.Res. Contexts answer from the stand-in phone: its network managers, a files
// folder under OBVELIX_ROOT, granted permissions, the package named in the head's manifest.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public class Context
    {
        public const string WifiService = "wifi";
        public const string LocationService = "location";
        public const string ConnectivityService = "connectivity";

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public string PackageName => Host.PackageName;
        public PackageManager PackageManager { get; } = new PackageManager();
        public virtual Resources Resources => Resources.System;

        public object GetSystemService(string name) => name switch
        {
            WifiService => WifiManager.Device,
            LocationService => LocationManager.Device,
            ConnectivityService => ConnectivityManager.Device,
            _ => null,
        };

        /// <summary>The app's own files folder: OBVELIX_ROOT/files.</summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            string path = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "files");
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        /// <summary>
        /// Android answers Denied for a dangerous permission the user has not granted; this stub
        /// answers Granted for every permission, so no permission request is ever needed.
        /// </summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;

        public void StartActivity(Intent intent) => Host.StartActivity(intent);

        /// <summary>
        /// The filter's action is stored for Host broadcasts. Null is returned even where Android
        /// would return a matching sticky broadcast.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Host.RegisterReceiver(receiver, filter); return null; }

        public void UnregisterReceiver(BroadcastReceiver receiver) => Host.UnregisterReceiver(receiver);
    }

    public class ContextWrapper : Context
    {
        public Context BaseContext { get; private set; }
        protected virtual void AttachBaseContext(Context @base) { BaseContext = @base; }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        Configuration overrideConfiguration;
        /// <summary>
        /// Android throws if this is called after the resources were first read. The stub has no
        /// such check, and the override takes effect at any time.
        /// </summary>
        public void ApplyOverrideConfiguration(Configuration overrideConfiguration) { this.overrideConfiguration = overrideConfiguration; }
        public override Resources Resources => overrideConfiguration == null ? base.Resources : new Resources(overrideConfiguration);
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 0x1, NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, System.Type type) { Component = type; }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        /// <summary>The activity class an explicit intent names.</summary>
        public System.Type Component { get; }
        public ActivityFlags Flags { get; private set; }
        public string Type { get; private set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { Extras[name] = value; return this; }
        public Intent SetType(string type) { Type = type; return this; }

        /// <summary>The stand-in phone has an app for every implicit intent (mail, browser, settings).</summary>
        public ComponentName ResolveActivity(PackageManager pm) => new ComponentName(Component?.FullName ?? Action);

        public override string ToString()
        {
            string text = Action ?? Component?.Name;
            if (Data != null) text += " " + Data;
            if (Type != null) text += " type=" + Type;
            foreach (var extra in Extras)
                text += " " + extra.Key.Replace("android.intent.extra.", "") + "=" + (extra.Value is string[] list ? string.Join(",", list) : extra.Value);
            return text;
        }
    }

    public class IntentFilter
    {
        public IntentFilter(string action) { Action = action; }
        public string Action { get; }
    }

    public class ContentResolver { }

    public class ComponentName
    {
        public ComponentName(string className) { ClassName = className; }
        public string ClassName { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, FontScale = 0x40000000 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public class PackageManager
    {
        /// <summary>
        /// The package name and flags are ignored, so any name gets the head's version. Android
        /// throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            StandIn.Record("package " + packageName + " version " + Host.VersionName);
            return new PackageInfo { VersionName = Host.VersionName };
        }
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode { NightNo = 0x10, NightYes = 0x20, NightMask = 0x30 }

    public class Configuration
    {
        public Configuration() { }
        /// <summary>
        /// Only the night mode and font weight are copied. Android's copy constructor copies every
        /// field.
        /// </summary>
        public Configuration(Configuration o) { uiMode = o.uiMode; FontWeightAdjustment = o.FontWeightAdjustment; }
        UiMode uiMode = UiMode.NightNo;
        /// <summary>The stand-in phone runs the light (day) theme.</summary>
        public UiMode UiMode
        {
            get { StandIn.Record("theme " + (uiMode == UiMode.NightYes ? "dark" : "light")); return uiMode; }
            set { uiMode = value; }
        }
        public int FontWeightAdjustment { get; set; }
    }

    public class Resources
    {
        internal static readonly Resources System = new Resources(new Configuration());
        public Resources(Configuration configuration) { Configuration = configuration; }
        public Configuration Configuration { get; }
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}
