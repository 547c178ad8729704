// Stand-in for the smaller Android, AndroidX and Java types the head calls: Android.OS (Bundle,
// Build, Environment), Views (Window flags), Widget (Toast), Util (DisplayMetrics, Log),
// Graphics, Provider, Media, Manifest, Print, Runtime, AndroidX.Core and Java.Lang/IO/Util.
// Window flags, orientation, toasts, scans and log lines are recorded by StandIn.
using System;
using Android.Content;
using Android.Runtime;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.OS
{
    public interface IParcelable { }
    public class Bundle { }
    public class PersistableBundle { }

    public static class Build
    {
        public static string Model => "stand-in";
        public static class VERSION
        {
            public static string Release => "14";
        }
    }

    public static class Environment
    {
        /// <summary>The phone's storage root: OBVELIX_ROOT (default ~/.obvelix).</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string root = StandIn.Setting("OBVELIX_ROOT", System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".obvelix"));
                System.IO.Directory.CreateDirectory(root);
                return new Java.IO.File(root);
            }
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 0x80 }

    [Flags]
    public enum GravityFlags { Top = 0x30 }

    public class WindowManagerLayoutParams
    {
        public WindowManagerFlags Flags { get; set; }
    }

    public class Window
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
        /// <summary>
        /// The colour is ignored here; Android paints the status bar with it.
        /// </summary>
        public void SetStatusBarColor(Android.Graphics.Color color) { }
        public void AddFlags(WindowManagerFlags flags) { Attributes.Flags |= flags; StandIn.Record("window flags added " + flags); }
        public void ClearFlags(WindowManagerFlags flags) { Attributes.Flags &= ~flags; StandIn.Record("window flags cleared " + flags); }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The context and duration are ignored, and Show records the text instead of drawing
        /// anything on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void SetGravity(Android.Views.GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show() => StandIn.Record("toast: " + text);
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; } = StandInDevice.WidthPixels;
        public int HeightPixels { get; set; } = StandInDevice.HeightPixels;
        public float Density { get; set; } = StandInDevice.Density;
        public float Xdpi { get; set; } = StandInDevice.Dpi;
        public float Ydpi { get; set; } = StandInDevice.Dpi;
    }

    public static class Log
    {
        public static int Warn(string tag, string msg) { StandIn.Record("W/" + tag + ": " + msg, log: true); return 0; }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public static Color Black => new Color();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";

        public static class System
        {
            public const string FontScale = "font_scale";
            /// <summary>The stand-in phone keeps the default font scale 1.0.</summary>
            public static float GetFloat(ContentResolver cr, string name, float def) => name == FontScale ? 1.0f : def;
        }
    }
}

namespace Android.Media
{
    public static class MediaScannerConnection
    {
        public interface IOnScanCompletedListener { }
        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
            => StandIn.Record("media scan " + string.Join(",", paths));
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    /// <summary>Resource ids are fixed at build time here; nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>The stand-in's user has never refused a permission.</summary>
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
    }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        /// <summary>
        /// The authority and file name are joined directly. Android maps the file through the
        /// provider's configured paths and throws for a file outside them.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
            => Android.Net.Uri.Parse("content://" + authority + "/" + System.Uri.EscapeDataString(file.Name));
    }
}

namespace Java.Lang
{
    public static class Integer
    {
        /// <summary>
        /// int.Parse accepts leading and trailing white space, which Java's parseInt rejects.
        /// </summary>
        public static int ParseInt(string s) => int.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string pathname) { Path = pathname; }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
    }
}

namespace Java.Util
{
    public class BitSet
    {
        long bits;
        /// <summary>
        /// C# uses only the low six bits of a long shift count, so index 64 sets bit 0 again.
        /// Java's BitSet grows for any index and throws on a negative one.
        /// </summary>
        public void Set(int bitIndex) { bits |= 1L << bitIndex; }
    }
}
