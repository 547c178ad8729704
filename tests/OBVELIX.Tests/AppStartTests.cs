using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.Runtime;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Droid;
using OBVELIX.Model.Storage;
using OBVELIX.Model.Update;
using OBVELIX.ViewModel.Observer;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>
    /// The app's start as the head runs it (App.CreateApp, App.Start): the first page, the saved
    /// data and the update loop of AppController.
    /// </summary>
    [Collection("DroidLauncher")]
    public class AppStartTests
    {
        public AppStartTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
        }

        /// <summary>Times of the passes of the update loop (ConnectSettingUpdate runs in each).</summary>
        private class PassRecorder : IObUpdater
        {
            public readonly List<DateTime> Times = new List<DateTime>();
            public void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer)
            {
                lock (Times) Times.Add(DateTime.UtcNow);
            }
            public int Count { get { lock (Times) return Times.Count; } }
        }

        [Fact]
        public void SaveForPairingWritesTheDataTheNextStartReads()
        {
            AppController app = AppController.GetInstance();
            string path = FileOperationModelBase.getRootFolder(AppController.SAVED_DATA_FILE);
            Assert.True(File.Exists(path)); // CreateApp saved at start
            string builder = app.SavedData.AppSetting.BuilderID;
            try
            {
                app.SavedData.AppSetting.BuilderID = "B-0042";
                app.SavedData.AppSetting.unitTimeUpdate.Enable = true;
                app.SaveForPairing();
                var next = (AppController)Activator.CreateInstance(typeof(AppController), true);
                Assert.Equal("B-0042", next.SavedData.AppSetting.BuilderID);
                Assert.True(next.SavedData.AppSetting.unitTimeUpdate.Enable);

                // A file that cannot be read gives fresh data instead of stopping the start.
                File.WriteAllText(path, "not xml");
                next = (AppController)Activator.CreateInstance(typeof(AppController), true);
                Assert.Null(next.SavedData.AppSetting.BuilderID);
                Assert.False(next.SavedData.Pairing.Complete);
            }
            finally
            {
                app.SavedData.AppSetting.BuilderID = builder;
                app.SavedData.AppSetting.unitTimeUpdate.Enable = false;
                app.SaveForPairing();
            }
        }

        [Fact]
        public void UpdateLoopRunsEveryTwoSecondsAndStopsWhileAsleep()
        {
            AppController app = AppController.GetInstance();
            var passes = new PassRecorder();
            var update = new ConnectSettingUpdate();
            // A page without unit requests, so that no reply or dialog asks for extra passes.
            PageName page = app.Updater.curPage;
            app.Updater.curPage = PageName.Non;
            update.addUpdaterObserver(passes);
            try
            {
                // A page change or a dialog elsewhere in the app may ask for a pass of its own, so
                // the spacing is judged by the median.
                WaitFor(() => passes.Count, n => n >= 6, 16);
                List<double> gaps = new List<double>();
                lock (passes.Times)
                {
                    for (int i = 1; i < passes.Times.Count; i++) gaps.Add((passes.Times[i] - passes.Times[i - 1]).TotalMilliseconds);
                }
                Assert.True(gaps.Count >= 5);
                gaps.Sort();
                Assert.InRange(gaps[gaps.Count / 2], 1700, 2300);

                app.Sleep();
                Thread.Sleep(2300); // the timer ends at its next tick
                int asleep = passes.Count;
                Thread.Sleep(4300);
                Assert.InRange(passes.Count - asleep, 0, 1); // a running timer gives two

                app.Resume();
                WaitFor(() => passes.Count, n => n >= asleep + 2, 6);
                Assert.True(passes.Count >= asleep + 2);
            }
            finally
            {
                app.Resume();
                update.deleteUpdaterObserver(passes);
                app.Updater.curPage = page;
            }
        }

        [Fact]
        public void ResetForgetsThePairingInTheAdapterAndTheFile()
        {
            AppController app = AppController.GetInstance();
            var before = new ConnectSettingData.PairingData();
            CopyPairing(app.SavedData.Pairing, before);
            AdapterConnectStates connected = app.AdapterConnectEnabled;
            try
            {
                app.SavedData.Pairing.Complete = true;
                app.SavedData.Pairing.AdapterIpAddress = "127.0.0.2";
                app.AdapterConnectEnabled = AdapterConnectStates.Connected;

                app.Reset();

                Assert.False(app.SavedData.Pairing.Complete);
                Assert.Null(app.SavedData.Pairing.AdapterIpAddress);
                Assert.Same(app.SavedData.Pairing, OBVELIX.Model.Telegram.C2_Adapter.Pairing);
                Assert.Equal(AdapterConnectStates.DisConnect, app.AdapterConnectEnabled);
                var next = (AppController)Activator.CreateInstance(typeof(AppController), true);
                Assert.False(next.SavedData.Pairing.Complete);
            }
            finally
            {
                // The other tests of the launched app keep the pairing they set.
                CopyPairing(before, app.SavedData.Pairing);
                app.AdapterConnectEnabled = connected;
                app.SaveForPairing();
            }
        }

        private static void CopyPairing(ConnectSettingData.PairingData from, ConnectSettingData.PairingData to)
        {
            to.Complete = from.Complete;
            to.DemoEnable = from.DemoEnable;
            to.AdapterIpAddress = from.AdapterIpAddress;
            to.AdapterMacAddress = from.AdapterMacAddress;
            to.AdapterUid = from.AdapterUid;
            to.MacAddress = from.MacAddress;
            to.WiFiSsid = from.WiFiSsid;
        }
    }
}
