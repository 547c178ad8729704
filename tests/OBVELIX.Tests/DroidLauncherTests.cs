using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Net.Wifi;
using Android.Runtime;
using OBVELIX.Droid;
using Xunit;
using static OBVELIX.Tests.Waiting;

namespace OBVELIX.Tests
{
    /// <summary>
    /// The tests of the launched app run alone (after the parallel ones), on app data of their
    /// own: a fresh OBVELIX_ROOT, so the app starts as on a new phone.
    /// </summary>
    [CollectionDefinition("DroidLauncher", DisableParallelization = true)]
    public class DroidLauncherCollection : ICollectionFixture<DroidLauncherCollection.FreshRoot>
    {
        public class FreshRoot : IDisposable
        {
            readonly string root = Path.Combine(Path.GetTempPath(), "obvelix-tests-" + Guid.NewGuid().ToString("N"));

            public FreshRoot() { Environment.SetEnvironmentVariable("OBVELIX_ROOT", root); }

            public void Dispose()
            {
                try { Directory.Delete(root, true); } catch (IOException) { }
            }
        }
    }

    /// <summary>Waits for the launched app, which runs on its own threads.</summary>
    internal static class Waiting
    {
        /// <summary>Reads until done says yes or the time is up; the last value read.</summary>
        public static T WaitFor<T>(Func<T> read, Func<T, bool> done, int seconds = 20)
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

        public static bool WaitFor(Func<bool> done, int seconds = 20) => WaitFor(done, d => d, seconds);
    }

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

        /// <summary>The header's title, the first text under the page line.</summary>
        static string Title(string screen) => screen.Split('\n')[1];

        [Fact]
        public void LauncherShowsSplashThenCreateAppsPageAndAFooterTapChangesIt()
        {
            string screen = WaitFor(Host.Screen, s => s.Contains("==== FoundationPage ===="));
            Assert.Contains("==== FoundationPage ====", screen);
            Assert.Contains(StandIn.Records, r => r.Contains("SplashActivity OnResume End"));
            Assert.IsType<MainActivity>(Host.CurrentActivity);

            // With nothing paired the page offers the model choice and the demo, which brings the footer.
            if (!screen.Contains("[unitsettingButton]"))
            {
                Assert.True(Host.Tap("デモモードを開く"), screen);
                screen = WaitFor(Host.Screen, s => s.Contains("[unitsettingButton]"));
            }
            // Tests before this one may have left another page than the status page (状態) showing.
            Assert.True(Host.Tap(Title(screen) == "状態" ? "unitsettingButton" : "statusButton"), screen);
            string next = WaitFor(Host.Screen, s => Title(s) != Title(screen));
            Assert.NotEqual(Title(screen), Title(next));
        }

        [Fact]
        public void EveryPlatformServiceResolvesToTheHeadsImplementation()
        {
            var services = typeof(OBVELIX.Interface.ILog).Assembly.GetTypes()
                .Where(t => t.IsInterface && t.Namespace == "OBVELIX.Interface" && t != typeof(OBVELIX.Interface.ILoadingMessage));
            Assert.Equal(14, services.Count());
            foreach (var type in services)
            {
                object service = typeof(Microsoft.Maui.Controls.DependencyService).GetMethod("Get").MakeGenericMethod(type)
                    .Invoke(null, new object[] { Microsoft.Maui.Controls.DependencyFetchTarget.GlobalInstance });
                Assert.True(service?.GetType().Assembly == typeof(MainApplication).Assembly, type.Name);
            }
        }

        [Fact]
        public void WifiChangeReachesTheReceiverMainActivityRegistered()
        {
            WaitFor(Host.Screen, s => s.Contains("==== FoundationPage ===="));
            // As after back and a reopen in the same process: a new MainActivity, the first destroyed.
            var first = Host.CurrentActivity;
            Android.App.Application.Context.StartActivity(new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity)));
            var second = WaitFor(() => Host.CurrentActivity, a => a != first);
            first.Finish();
            Assert.IsType<MainActivity>(second);
            Assert.Same(second, AndroidWifiConnect.mainActivity);
            Assert.Same(second, AndroidSleepScreen.actvity);

            int before = StandIn.Records.Count(r => r.Contains("[AndroidWifiConnect] OnReceive()"));
            WifiManager.SetConnected(false);
            WifiManager.SetConnected(true);
            int after = WaitFor(() => StandIn.Records.Count(r => r.Contains("[AndroidWifiConnect] OnReceive()")), n => n >= before + 2);
            Assert.Equal(before + 2, after);
            // The joined network is secured; an open neighbour's access point comes first in the scan.
            var wifi = (AndroidWifiConnect)Microsoft.Maui.Controls.DependencyService.Get<OBVELIX.Interface.IWifiConnect>();
            Assert.Equal(OBVELIX.Common.Constants.CommonCheckStatus.NoError, wifi.getNetworkSecurity());
        }

        [Fact]
        public void LoadingMessageShowsOverTheCurrentActivity()
        {
            WaitFor(Host.Screen, s => s.Contains("==== FoundationPage ===="));
            var loading = new LoadingMessage();
            loading.Show("読み込み中");
            Assert.True(loading.IsShow);
            loading.Hide();
            Assert.Contains(StandIn.Records, r => r.Contains("progress dialog shown: 読み込み中"));
        }
    }
}
