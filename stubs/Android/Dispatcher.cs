// Stand-in for MAUI's Android platform services that plain net10.0 lacks: the dispatcher (runs
// dispatched work and timers on the main Looper), MainThread, DeviceDisplay and DeviceInfo.
// StandIn.Install() sets them; the launcher calls it, and so may a test that needs bindings,
// MainThread or timers without starting the app.
using System;
using System.Reflection;
using Android.OS;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;

namespace Android.Runtime
{
    public class LooperDispatcher : IDispatcher, IDispatcherProvider
    {
        public static readonly LooperDispatcher Main = new LooperDispatcher();

        public bool IsDispatchRequired => !Looper.MainLooper.IsCurrentThread;
        public bool Dispatch(Action action) { Looper.MainLooper.Post(action); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) { Looper.MainLooper.Post(action, (long)delay.TotalMilliseconds); return true; }
        public IDispatcherTimer CreateTimer() => new LooperTimer();
        // One main thread serves every caller, as on the phone.
        public IDispatcher GetForCurrentThread() => this;

        class LooperTimer : IDispatcherTimer
        {
            int generation;
            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning { get; private set; }
            public event EventHandler Tick;

            public void Start()
            {
                if (IsRunning) return;
                IsRunning = true;
                Schedule(++generation);
            }

            public void Stop() { IsRunning = false; generation++; }

            void Schedule(int gen) => Looper.MainLooper.Post(() =>
            {
                if (gen != generation || !IsRunning) return;
                if (!IsRepeating) IsRunning = false;
                Tick?.Invoke(this, EventArgs.Empty);
                if (IsRunning && gen == generation) Schedule(gen);
            }, (long)Interval.TotalMilliseconds);
        }
    }

    /// <summary>The phone the stand-in plays: a 1080x2340 px portrait screen at 420 dpi (density 2.625).</summary>
    class StandInDevice : IDeviceDisplay, IDeviceInfo
    {
        public const int WidthPixels = 1080, HeightPixels = 2340;
        public const float Density = 2.625f, Dpi = 420f;

        public bool KeepScreenOn { get; set; }
        public DisplayInfo MainDisplayInfo => new DisplayInfo(WidthPixels, HeightPixels, Density, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }

        public string Model => Build.Model;
        public string Manufacturer => "stand-in";
        public string Name => "stand-in";
        public string VersionString => Build.VERSION.Release;
        public Version Version => new Version(int.Parse(Build.VERSION.Release), 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    public static partial class StandIn
    {
        static bool installed;

        /// <summary>Sets the dispatcher, MainThread, DeviceDisplay and DeviceInfo for MAUI (once).</summary>
        public static void Install()
        {
            if (installed) return;
            installed = true;
            DispatcherProvider.SetCurrent(LooperDispatcher.Main);
            // Essentials keeps these setters internal; the platform build fills them itself.
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
            typeof(MainThread).GetMethod("SetCustomImplementation", flags)
                .Invoke(null, new object[] { (Func<bool>)(() => Looper.MainLooper.IsCurrentThread), (Action<Action>)(a => Looper.MainLooper.Post(a)) });
            var device = new StandInDevice();
            typeof(DeviceDisplay).GetMethod("SetCurrent", flags).Invoke(null, new object[] { device });
            typeof(DeviceInfo).GetMethod("SetCurrent", flags).Invoke(null, new object[] { device });
        }
    }
}
