/*
 * Runs D-model jobs in the launched app with ConnectedModel set to 1. The constructor waits for
 * startup, copies the pairing values and the model, then fills the shared pairing with the demo's
 * data. That way a test talks to the demo unless it calls UseUnit, which turns the demo off and
 * points the pairing at the unit on its own address. xunit calls Dispose after every test, and it
 * copies the saved values back. Results arrive through an IObReceiver that sets an event the test
 * waits on. Otherwise the test polls an updater's static Data until it changes.
 */
using System;
using System.Threading;
using Android.Runtime;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Droid;
using OBVELIX.Model.Command;
using OBVELIX.Model.Demo;
using OBVELIX.Model.Update;
using OBVELIX.View;
using OBVELIX.ViewModel;
using OBVELIX.ViewModel.Observer;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>
    /// D-model jobs in the launched app (ConnectedModel 1, the D-model choice), answered by the
    /// D-model demo (Model/Demo) or by the unit stand-in (stubs/DModelUnit on 127.0.0.3:3610, so
    /// that it does not share an address with the C2 stand-in). Each test puts the pairing and the
    /// connected model back afterwards.
    /// </summary>
    [Collection("DroidLauncher")]
    public class DModelJobTests : IDisposable
    {
        private const string UnitAddress = "127.0.0.3";
        /// <summary>
        /// A static field initializer runs once per class, so the unit starts once for all tests;
        /// UseUnit asserts the result is not null before pointing the app at it.
        /// </summary>
        private static readonly object unitSocket = DModelUnit.Program.Start(UnitAddress);

        /// <summary>
        /// A separate copy of the pairing values, not the shared object, which would change along
        /// with the tests.
        /// </summary>
        private readonly ConnectSettingData.PairingData savedPairing;
        private readonly int savedModel;

        public DModelJobTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            // the start clears a demo pairing (App.InitialPageSetup): let it run first
            Assert.True(WaitFor(() => FoundationPage.nowPage != PageName.Non));
            ApplicationSavedData saved = AppController.GetInstance().SavedData;
            // the pairing object is shared with C2_Adapter.Pairing: keep it, copy its values
            savedPairing = Copy(saved.Pairing, new ConnectSettingData.PairingData());
            savedModel = saved.AppSetting.ConnectedModel;
            // Demo pairing data goes into the shared object, so tests that never call UseUnit are
            // answered by the demo.
            BaseDemo.setDemoPairingData(saved.Pairing);
            saved.AppSetting.ConnectedModel = 1;
        }

        public void Dispose()
        {
            ApplicationSavedData saved = AppController.GetInstance().SavedData;
            saved.AppSetting.ConnectedModel = savedModel;
            // Values are copied back into the existing object instead of replacing it, because
            // other code holds that same instance.
            Copy(savedPairing, saved.Pairing);
        }

        /// <summary>
        /// Only these six fields are saved and restored; it returns the target so the constructor
        /// can copy and assign in one expression.
        /// </summary>
        private static ConnectSettingData.PairingData Copy(ConnectSettingData.PairingData from, ConnectSettingData.PairingData to)
        {
            to.Complete = from.Complete;
            to.DemoEnable = from.DemoEnable;
            to.AdapterIpAddress = from.AdapterIpAddress;
            to.AdapterMacAddress = from.AdapterMacAddress;
            to.AdapterUid = from.AdapterUid;
            to.WiFiSsid = from.WiFiSsid;
            return to;
        }

        /// <summary>Paired with the unit stand-in in place of the demo.</summary>
        private static void UseUnit()
        {
            Assert.NotNull(unitSocket);
            AppController.GetInstance().SavedData.Pairing.DemoEnable = false;
            AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = UnitAddress;
        }

        private class Receiver : IObReceiver
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public bool IsSuccess;
            public CommonCheckStatus Status;

            /// <summary>
            /// The results are stored before Set, so a test that returns from Done.Wait reads the
            /// values of this callback.
            /// </summary>
            public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
            {
                IsSuccess = isSuccess;
                Status = status;
                Done.Set();
            }
        }

        /// <summary>
        /// Waits until no poll is under way before starting one, then treats a new
        /// StatusUpdate.Data reference as the sign that this poll finished.
        /// </summary>
        private static StatusData PollStatus()
        {
            var update = new StatusUpdate();
            StatusData before = StatusUpdate.Data;
            Assert.True(WaitFor(() => !update.updating));
            update.update();
            Assert.True(WaitFor(() => StatusUpdate.Data != before));
            return StatusUpdate.Data;
        }

        [Fact]
        public void DModelPagesShowFromTheFooter()
        {
            try
            {
                Assert.True(Host.Tap("appsettingButton"));
                Assert.Equal(PageName.AppSetting, FoundationPage.nowPage);
                string screen = Host.Screen();
                Assert.Contains("バージョン情報", screen);
                Assert.Contains("ペアリング設定", screen);
                Assert.True(Host.Tap("施工者設定"));
                Assert.True(WaitFor(() => FoundationPage.nowPage == PageName.BuilderSetting));

                Assert.True(Host.Tap("statusButton"));
                Assert.Equal(PageName.Status, FoundationPage.nowPage);
                // the AppUpdater's D-model pass polls StatusUpdate for this page
                Assert.True(WaitFor(() => Host.Screen().Contains("充放電モード")));
            }
            finally
            {
                // The model is restored here as well as in Dispose, because the tap that follows
                // already runs with the saved model.
                AppController.GetInstance().SavedData.AppSetting.ConnectedModel = savedModel;
                Host.Tap("statusButton");
            }
        }

        [Fact]
        public void ModeChangeDrivesTheDemoUnit()
        {
            // Retried until the demo reports idle, since it may still be in another state when the
            // test begins.
            Assert.True(WaitFor(() => PollStatus().V2hState == 1));     // idle
            var vm = new StatusViewModel();
            vm.ModeChangeCommand.Execute("MODE_CHG");
            // A longer wait is passed here because the demo passes through locking and preparing
            // before it reports charging.
            Assert.True(WaitFor(() => PollStatus().V2hState == 5, 30));
            Assert.Equal(0, StatusUpdate.GetPowerArrow(StatusUpdate.Data));

            vm.ModeChangeCommand.Execute("MODE_STOP");
            Assert.True(WaitFor(() => PollStatus().V2hState == 3, 30));
            vm.ModeChangeCommand.Execute("MODE_UNLOCK");
            Assert.True(WaitFor(() => PollStatus().V2hState == 1, 30));
        }

        [Fact]
        public void ReconnectFindsThePairedUnit()
        {
            UseUnit();
            AppController.GetInstance().AdapterConnectEnabled = AdapterConnectStates.DisConnect;
            // The call itself must return false; the Connected state is only expected later, so
            // the reconnection finishes after the call returns.
            Assert.False(new AppReConnecter().AdapterReconnectCheck(PageName.Status));
            Assert.True(WaitFor(() => AppController.GetInstance().AdapterConnectEnabled == AdapterConnectStates.Connected));
            // The pairing still holds the unit's address, so the unit was found where it was
            // paired.
            Assert.Equal(UnitAddress, AppController.GetInstance().SavedData.Pairing.AdapterIpAddress);
        }

        [Fact]
        public void UnitSettingWriteIsReadBack()
        {
            UseUnit();
            var write = new Receiver();
            var command = new UnitSettingCommand();
            command.addReceiverObserver(write);
            // Writes 2 and then reads the unit settings with a fresh updater, expecting the same
            // value back.
            command.sendECHONET(2);
            Assert.True(write.Done.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(write.IsSuccess);

            var update = new UnitSettingUpdate();
            Assert.True(WaitFor(() => !update.updating));
            update.update();
            Assert.True(WaitFor(() => UnitSettingUpdate.Data.ECHONETEn == 2));
        }

        [Fact]
        public void PairingDeleteCompletes()
        {
            UseUnit();
            var delete = new Receiver();
            var command = new AppSettingCommand();
            command.addReceiverObserver(delete);
            // Deletes the pairing by the saved adapter UID; the status request afterwards uses a
            // new command object with its own receiver.
            command.sendPairingDelete(AppController.GetInstance().SavedData.Pairing.AdapterUid);
            Assert.True(delete.Done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(CommonCheckStatus.InitRequestComplete, delete.Status);

            var status = new Receiver();
            command = new AppSettingCommand();
            command.addReceiverObserver(status);
            command.sendGetStatus();
            Assert.True(status.Done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(CommonCheckStatus.InitStatusRequestComplete, status.Status);
        }

        [Fact]
        public void ClockSyncCorrectsTheUnitClock()
        {
            UseUnit();
            // Clock sync is switched on for the unit, since otherwise nothing is corrected.
            AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate.Enable = true;
            DateTime now = DateTime.Now;
            StatusDemo.McuTime = now.AddMinutes(-20);       // the demo reports its clock +30 min: 10 min ahead
            var sync = new AppAutoTimeSync();
            for (int i = 0; i < 30; i++)
            {
                sync.update();       // the 30th call (60 s at the 2 s poll) reads the unit clock
            }
            Assert.True(WaitFor(() => !sync.updateing));

            // When 12 minutes from now falls on the next day, the clock is expected to stay where
            // it was set.
            if (now.AddMinutes(12).Day != now.Day)
            {
                // no correction across midnight
                Assert.Equal(now.AddMinutes(-20), StatusDemo.McuTime);
            }
            else
            {
                // A corrected clock lies between 61 s behind and 1 s ahead of the test's start
                // time; the uncorrected value would be 1200 s behind.
                Assert.InRange((StatusDemo.McuTime - now).TotalSeconds, -61, 1);
            }
        }
    }
}
