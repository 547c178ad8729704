extern alias unit;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;
using OBVELIX.Controller;
using OBVELIX.Droid;
using OBVELIX.Model.Command;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.ViewModel;
using OBVELIX.ViewModel.Observer;
using Xunit;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>
    /// Pairing with a unit over loopback: the app as the launcher starts it, the unit stand-in on
    /// 127.0.0.2, and for the replies the stand-in never gives, a one-off answerer on 127.0.0.3.
    /// One app a process, so these run in the launcher's collection.
    /// </summary>
    [Collection("DroidLauncher")]
    public class PairingTests
    {
        private static readonly Lazy<UdpClient> Unit = new Lazy<UdpClient>(unit::V2HUnit.Program.Start);
        private const string NOBODY = "127.0.0.5";

        public PairingTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            _ = Unit.Value;
        }

        static bool WaitFor(Func<bool> done, int seconds = 15)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Thread.Sleep(100);
            }
            return done();
        }

        /// <summary>Collects the result the connect command reports.</summary>
        private class Result : IObReceiver
        {
            public readonly TaskCompletionSource<CommonCheckStatus> Status = new TaskCompletionSource<CommonCheckStatus>();
            public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer) => Status.TrySetResult(status);
        }

        /// <summary>Checks the saved unit at the address, as "connect to the previous unit" does.</summary>
        private static (CommonCheckStatus, int) CheckPrevious(string address)
        {
            var pairing = AppController.GetInstance().SavedData.Pairing;
            string saved = pairing.AdapterIpAddress;
            try
            {
                pairing.AdapterIpAddress = address;
                var command = new C2_ConnectSettingCommand();
                var result = new Result();
                command.addReceiverObserver(result);
                command.checkConnectPrevAdapter();
                Assert.True(result.Status.Task.Wait(TimeSpan.FromSeconds(10)));
                return (result.Status.Task.Result, command.getAdapterInfoList().Count);
            }
            finally
            {
                pairing.AdapterIpAddress = saved;
            }
        }

        /// <summary>A unit on 127.0.0.3 that answers every request with this ESV and model name.</summary>
        private static UdpClient Answerer(byte esv, string model)
        {
            var socket = new UdpClient();
            socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Client.Bind(new IPEndPoint(IPAddress.Parse("127.0.0.3"), 3610));
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] request = socket.Receive(ref from);
                        if (request.Length < 12)
                        {
                            return;     // closed
                        }
                        var packet = new C2_Packet { tid = new[] { request[2], request[3] }, seoj = new byte[] { 0x02, 0x7E, 0x01 }, deoj = new[] { request[4], request[5], request[6] }, esv = esv };
                        packet.cmdList.Add(new C2_PacketCommand(0x8A, new byte[] { 0x00, 0x00, 0xEB }));
                        packet.cmdList.Add(new C2_PacketCommand(0x8C, Encoding.ASCII.GetBytes(model)));
                        packet.cmdList.Add(new C2_PacketCommand(0x8D, Encoding.ASCII.GetBytes("OTHER-0001")));
                        byte[] reply = C2_PacketUtil.GetBytes(packet);
                        socket.Send(reply, reply.Length, from);
                    }
                }
                catch (ObjectDisposedException) { }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
            return socket;
        }

        [Fact]
        public void ConnectRowSearchFindsTheUnitAndChoosingItPairs()
        {
            var saved = AppController.GetInstance().SavedData;
            var before = (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag);
            Environment.SetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS", "127.0.0.2");
            try
            {
                FoundationPage.reloadView(PageName.C2_AppSetting);
                Assert.True(WaitFor(() => FoundationPage.nowPage == PageName.C2_AppSetting));
                new C2_AppSettingViewModel().AppSettingCommand.Execute(TYPE_APPSET_CONNECT);
                Assert.True(WaitFor(() => FoundationPage.nowPage == PageName.C2_SelectConnectModels));
                Assert.True(AppController.GetInstance().ModelUpdatePaused);

                Assert.True(Host.Tap("VSG3-666CN7"));
                Assert.True(WaitFor(() => Host.Screen().Contains("V2H-SN-00001")), Host.Screen());
                Assert.True(Host.Tap("V2H-SN-00001"));

                Assert.True(WaitFor(() => FoundationPage.nowPage == PageName.C2OEM_Status));
                Assert.True(saved.Pairing.Complete);
                Assert.Equal("127.0.0.2", saved.Pairing.AdapterIpAddress);
                Assert.Equal(2, saved.AppSetting.ConnectedModel);
                Assert.True(saved.AppSetting.OEMflag);
                // the reconnecter takes the paired unit as connected and polling goes on
                Assert.True(WaitFor(() => AppController.GetInstance().AdapterConnectEnabled == AdapterConnectStates.Connected && !AppController.GetInstance().ModelUpdatePaused));
            }
            finally
            {
                (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag) = before;
                AppController.GetInstance().SaveForPairing();
                FoundationPage.showInitialParingAndCloseDialog();
            }
        }

        [Fact]
        public void SearchWithNoUnitShowsTheTimeoutNoticeAndStopLeadsBackToTheModels()
        {
            Environment.SetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS", NOBODY);
            try
            {
                FoundationPage.showInitialParingAndCloseDialog();
                Assert.True(WaitFor(() => Host.Screen().Contains("VSG3-666CN7")));
                Assert.True(Host.Tap("VSG3-666CN7"));
                Assert.True(WaitFor(() => Host.Screen().Contains("接続を中断する")), Host.Screen());
                Assert.Equal(PageName.C2_SelectConnectProduct, FoundationPage.nowPage);

                Assert.True(Host.Tap("接続を中断する"));
                Assert.True(WaitFor(() => FoundationPage.nowPage == PageName.C2_SelectConnectModels && !FoundationPage.checkDlg()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS", "127.0.0.2");
            }
        }

        [Fact]
        public void PreviousUnitOfAnotherModelIsNotListed()
        {
            using (Answerer(0x72, "OTHER-MODEL "))
            {
                Assert.Equal((CommonCheckStatus.ConnectAdapterComplete, 0), CheckPrevious("127.0.0.3"));
            }
            Assert.Equal((CommonCheckStatus.ConnectAdapterComplete, 1), CheckPrevious("127.0.0.2"));
        }

        [Fact]
        public void PreviousUnitRefusingIsNak()
        {
            using (Answerer(0x52, "VSG3-666CN7 "))
            {
                Assert.Equal(CommonCheckStatus.C2_NakResponse, CheckPrevious("127.0.0.3").Item1);
            }
        }

        [Fact]
        public void PreviousUnitSilentIsTimeout()
        {
            Assert.Equal((CommonCheckStatus.TimeOutError, 0), CheckPrevious(NOBODY));
        }
    }
}
