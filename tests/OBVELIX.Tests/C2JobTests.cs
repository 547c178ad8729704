extern alias unit;
using System;
using System.Net;
using System.Net.Sockets;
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
using static OBVELIX.Tests.Waiting;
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

        /// <summary>
        /// xUnit builds a new instance for every test, so this launch and the pairing reset run
        /// before each one.
        /// </summary>
        public C2JobTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            // App.CreateApp runs when MainActivity starts; it clears the demo flag of the last run
            Assert.True(WaitFor(() => Host.Screen().Contains("==== FoundationPage ====")));
            // Set only after the page is up, so the reset App.CreateApp does on start cannot undo
            // them.
            AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = UnitAddress;
            AppController.GetInstance().SavedData.Pairing.DemoEnable = false;
        }

        /// <summary>
        /// Observer that keeps one command result. The fields are written before Done is set, so a
        /// thread returning from Done.Wait reads the finished result.
        /// </summary>
        internal class Receiver : IObReceiver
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

        /// <summary>
        /// Starts one status update and returns the status it produced. It waits for any running
        /// update to end, starts a new one, then waits until the static Data holds a different
        /// object than before. The check is by reference, so a reply with equal values still
        /// counts. If Data is never replaced, WaitFor's assertion fails.
        /// </summary>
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
        public void SilentUnitGetsOneRetryThenTimeout()
        {
            // a socket that takes the requests and never answers
            using (var silent = new UdpClient())
            {
                // Set before Bind, since the option only affects binds made after it.
                silent.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                silent.Client.Bind(new IPEndPoint(IPAddress.Parse("127.0.0.6"), 3610));
                int writes = 0;
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // The loop ends when the using disposes the client and Receive throws;
                            // the catch swallows that.
                            var from = new IPEndPoint(IPAddress.Any, 0);
                            byte[] request = silent.Receive(ref from);
                            // Counts only frames longer than the 12-byte head whose first EPC, at
                            // index 12, is F7, so reads and other requests are not counted.
                            // Interlocked because the test thread reads the count.
                            if (request.Length > 12 && request[12] == C2_TelegramDefine.EPC_F7) Interlocked.Increment(ref writes);
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
                AppController.GetInstance().ModelUpdatePaused = true;
                AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = "127.0.0.6";
                try
                {
                    var receiver = new Receiver();
                    var command = new C2_UnitSettingCommand();
                    command.addReceiverObserver(receiver);
                    command.sendButtonDis(new C2_ButtonDisSetting { ButtonDis = 2 });

                    // One wait covers the first send and every retry.
                    Assert.True(receiver.Done.Wait(TimeSpan.FromSeconds(15)));
                    Assert.Equal(CommonCheckStatus.TimeOutError, receiver.Status);
                    // The first write plus RETRY_MAX retries; for example, with RETRY_MAX at 1
                    // that is 2 writes.
                    Assert.Equal(1 + C2_UtilityCommand.RETRY_MAX, writes);
                }
                finally
                {
                    AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = UnitAddress;
                    AppController.GetInstance().ModelUpdatePaused = false;
                }
            }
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
            // Waits until the read and any correction have finished before the offset is checked.
            Assert.True(WaitFor(() => !sync.updateing));

            // The phone's local hour decides which outcome is expected.
            int hour = DateTime.Now.Hour;
            if (hour == 0 || hour == 23)
            {
                // no sync in the hours the unit clears its daily totals
                Assert.Equal(TimeSpan.FromMinutes(10), UnitModel.GetInstance().ClockOffset);
            }
            else
            {
                // A unit clock write carries year to minute and no seconds, so a corrected clock
                // can lag by up to a minute. For example, synced at 10:20:45, the unit gets 10:20
                // and the offset is -45 s.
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
                // Polls until the demo unit reports state 05, the charging state in
                // StatusF0Parses.
                Assert.True(WaitFor(() => PollStatus().V2hState == C2_TelegramDefine.V2HSTATE_05, 10));

                StatusData charging = PollStatus();
                Assert.True(charging.OpeStopEnable);
                Assert.True(charging.PowerEn);
                // it is the app's demo unit that charges, not the unit on the network
                var get = new C2_Packet { tid = new byte[] { 0x7F, 0x01 }, seoj = new byte[] { 0x05, 0xFF, 0x01 }, deoj = new byte[] { 0x02, 0x7E, 0x01 }, esv = C2_TelegramDefine.ESV_GET };
                get.cmdList.Add(new C2_PacketCommand(C2_TelegramDefine.EPC_F0, null));
                C2_PacketCommand f0 = C2_PacketUtil.SetPacketFormat(DemoPackets.GetInstance().SendReceiveProcess(C2_TelegramDefine.C2_TelegramType.TType_CMD11_statusUpdate, C2_PacketUtil.GetBytes(get))).cmdList[0];
                Assert.Equal(C2_TelegramDefine.V2HSTATE_05, C2_PacketUtil.convertTelegram_F0(f0.edt, f0.pdc).V2hState);

                vm.ModeChangeCommand.Execute("MODE_STOP");
                // Stopping brings the demo unit back to state 03 before demo mode is switched off.
                Assert.True(WaitFor(() => PollStatus().V2hState == C2_TelegramDefine.V2HSTATE_03, 10));
            }
            finally
            {
                AppController.GetInstance().SavedData.Pairing.DemoEnable = false;
            }
        }
    }
}
