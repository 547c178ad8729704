extern alias unit;
using System;
using System.Diagnostics;
using System.Threading;
using Android.Runtime;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Droid;
using OBVELIX.Model.Command;
using OBVELIX.Model.Telegram;
using OBVELIX.Model.Update;
using OBVELIX.ViewModel;
using OBVELIX.ViewModel.Observer;
using Xunit;
using static OBVELIX.Common.Constants;
using UnitModel = unit::OBVELIX.Model.Telegram.DemoPackets;

namespace OBVELIX.Tests
{
    /// <summary>
    /// C2 jobs in the launched app: against the unit stand-in (stubs/V2HUnit, 127.0.0.2:3610 on
    /// loopback) and in demo mode (DemoPackets in place of the network). The pairing search is in
    /// PairingTests.
    /// </summary>
    [Collection("DroidLauncher")]
    public class C2JobTests
    {
        private const string UnitAddress = "127.0.0.2";

        static C2JobTests()
        {
            unit::V2HUnit.Program.Start();
        }

        public C2JobTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = UnitAddress;
            AppController.GetInstance().SavedData.Pairing.DemoEnable = false;
        }

        private class Receiver : IObReceiver
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public bool IsSuccess;
            public CommonCheckStatus Status;

            public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
            {
                IsSuccess = isSuccess;
                Status = status;
                Done.Set();
            }
        }

        private static bool WaitFor(Func<bool> done, int seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Thread.Sleep(100);
            }
            return done();
        }

        private static StatusData PollStatus()
        {
            var update = new C2_StatusUpdate();
            StatusData before = C2_StatusUpdate.Data;
            Assert.True(WaitFor(() => !update.updating));
            update.update();
            Assert.True(WaitFor(() => C2_StatusUpdate.Data != before));
            return C2_StatusUpdate.Data;
        }

        [Fact]
        public void UnitSettingWriteIsReadBackFromTheUnit()
        {
            var write = new Receiver();
            var command = new C2_UnitSettingCommand();
            command.addReceiverObserver(write);
            command.sendChargeStop(new C2_SOCSetting { SocStopTypes = C2_SOCSetting.SOCStopTypes.ChargeStop, ChargeStopGeneral = 85, ChargeStopSpecial = 95 });
            Assert.True(write.Done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(CommonCheckStatus.C2_AckResponse, write.Status);

            var update = new C2_UnitSettingUpdate();
            Assert.True(WaitFor(() => !update.updating));
            update.update();
            Assert.True(WaitFor(() => !update.updating));
            Assert.Equal(85, C2_UnitSettingUpdate.Data.ChargeStop.ChargeStopGeneral);
            Assert.Equal(95, C2_UnitSettingUpdate.Data.ChargeStop.ChargeStopSpecial);
            Assert.Equal(30, C2_UnitSettingUpdate.Data.DischargeStop.DischargeStopGeneral);
            Assert.True(C2_Adapter.getConnectV2H());
        }

        [Fact]
        public void RefusedOperationIsReportedAsNak()
        {
            // the stand-in is idle in these tests: there is nothing to stop
            var receiver = new Receiver();
            var command = new C2_StatusCommand();
            command.addReceiverObserver(receiver);
            command.sendModeChange(StatusCommand.ModeChangeDictionary["MODE_STOP"]);

            Assert.True(receiver.Done.Wait(TimeSpan.FromSeconds(10)));
            Assert.False(receiver.IsSuccess);
            Assert.Equal(CommonCheckStatus.C2_NakResponse, receiver.Status);
        }

        [Fact]
        public void ClockSyncCorrectsTheUnitClock()
        {
            AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate.Enable = true;
            UnitModel.GetInstance().ClockOffset = TimeSpan.FromMinutes(10);
            var sync = new C2_AppAutoTimeSync();
            for (int i = 0; i < 30; i++)
            {
                sync.update();       // the 30th call (60 s at the 2 s poll) reads the unit clock
            }
            Assert.True(WaitFor(() => !sync.updateing));

            int hour = DateTime.Now.Hour;
            if (hour == 0 || hour == 23)
            {
                // no sync in the hours the unit clears its daily totals
                Assert.Equal(TimeSpan.FromMinutes(10), UnitModel.GetInstance().ClockOffset);
            }
            else
            {
                Assert.InRange(UnitModel.GetInstance().ClockOffset.TotalSeconds, -60, 1);
            }
        }

        [Fact]
        public void DemoModeAnswersOperationMenu()
        {
            AppController.GetInstance().SavedData.Pairing.DemoEnable = true;
            try
            {
                var vm = new C2_StatusViewModel();
                vm.ModeChangeCommand.Execute("MODE_STOP");
                Thread.Sleep(500);
                vm.ModeChangeCommand.Execute("MODE_CHG");
                Assert.True(WaitFor(() => PollStatus().V2hState == C2_TelegramDefine.V2HSTATE_05, 10));

                StatusData charging = PollStatus();
                Assert.True(charging.OpeStopEnable);
                Assert.True(charging.PowerEn);

                vm.ModeChangeCommand.Execute("MODE_STOP");
                Assert.True(WaitFor(() => PollStatus().V2hState == C2_TelegramDefine.V2HSTATE_03, 10));
            }
            finally
            {
                AppController.GetInstance().SavedData.Pairing.DemoEnable = false;
            }
        }
    }
}
