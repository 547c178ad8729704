using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.Net.Wifi;
using Android.Runtime;
using OBVELIX.Droid;
using Xunit;

namespace OBVELIX.Tests
{
    [CollectionDefinition("DroidLauncher", DisableParallelization = true)]
    public class DroidLauncherCollection { }

    /// <summary>
    /// The app as the launcher starts it: MainApplication, SplashActivity, then MainActivity with
    /// App.CreateApp's page. One app per process, so these tests share it.
    /// </summary>
    [Collection("DroidLauncher")]
    public class DroidLauncherTests
    {
        public DroidLauncherTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
        }

        static T WaitFor<T>(Func<T> read, Func<T, bool> done, int seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            T value = read();
            while (!done(value) && clock.Elapsed.TotalSeconds < seconds)
            {
                Thread.Sleep(100);
                value = read();
            }
            return value;
        }

        [Fact]
        public void LauncherShowsSplashThenCreateAppsPage()
        {
            string screen = WaitFor(Host.Screen, s => s.Contains("==== FoundationPage ===="));
            Assert.Contains("==== FoundationPage ====", screen);
            Assert.Contains(StandIn.Records, r => r.Contains("SplashActivity OnResume End"));
            Assert.IsType<MainActivity>(Host.CurrentActivity);
        }

        [Fact]
        public void WifiChangeReachesTheReceiverMainActivityRegistered()
        {
            WaitFor(Host.Screen, s => s.Contains("==== FoundationPage ===="));
            int before = StandIn.Records.Count(r => r.Contains("[AndroidWifiConnect] OnReceive()"));
            WifiManager.SetConnected(false);
            WifiManager.SetConnected(true);
            int after = WaitFor(() => StandIn.Records.Count(r => r.Contains("[AndroidWifiConnect] OnReceive()")), n => n >= before + 2);
            Assert.Equal(before + 2, after);
        }
    }
}
