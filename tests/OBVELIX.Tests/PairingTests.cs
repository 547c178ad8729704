extern alias unit;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Android.Runtime;
using OBVELIX.Controller;
using OBVELIX.Droid;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.ViewModel;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>
    /// Pairing with a unit over loopback: the app as the launcher starts it, the unit stand-in on
    /// 127.0.0.2, and for the replies the stand-in never gives, a one-off answerer on 127.0.0.3.
    /// One app a process, so these run in the launcher's collection.
    /// </summary>
    [Collection("DroidLauncher")]
    public class PairingTests : IDisposable
    {
        private static readonly Lazy<UdpClient> Unit = new Lazy<UdpClient>(unit::V2HUnit.Program.Start);
        /// <summary>
        /// A loopback address where no peer listens, so requests sent there get no reply.
        /// </summary>
        private const string NOBODY = "127.0.0.5";

        public PairingTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            _ = Unit.Value;
            WaitFor(() => Host.Screen().Contains("==== FoundationPage ===="));
        }

        /// <summary>The page a test ends on asks the update loop for a pass: let it run before the next test.</summary>
        public void Dispose()
        {
            Thread.Sleep(300);
        }

        /// <summary>
        /// "Connect to the previous unit" with the saved unit at the address: the notice it shows.
        /// </summary>
        private static CustomViewDialog PreviousUnitNotice(string address)
        {
            var pairing = AppController.GetInstance().SavedData.Pairing;
            string saved = pairing.AdapterIpAddress;
            try
            {
                // The command is pointed at the test's address through the saved pairing; finally
                // restores the old address.
                pairing.AdapterIpAddress = address;
                new C2_SelectConnectProductViewModel().SelectPrevProductCommand.Execute(null);
                // Waits up to ten seconds for a notice. If none shows, getShowingDialog gives
                // null.
                WaitFor(FoundationPage.checkDlg, 10);
                return FoundationPage.getShowingDialog();
            }
            finally
            {
                // The dialog is closed after its reference is taken, so callers only check its
                // type.
                FoundationPage.closeDialog();
                pairing.AdapterIpAddress = saved;
            }
        }

        /// <summary>A unit on 127.0.0.3 that answers every request with this ESV and model name (null: no model).</summary>
        private static UdpClient Answerer(byte esv, string model)
        {
            var socket = new UdpClient();
            socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // ReuseAddress is set before Bind, as it must be to take effect. Port 3610 is where
            // the app's requests have to arrive.
            socket.Client.Bind(new IPEndPoint(IPAddress.Parse("127.0.0.3"), 3610));
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        // Blocks until a request comes in. Disposing the socket makes this throw,
                        // and the catches below end the thread.
                        byte[] request = socket.Receive(ref from);
                        // Anything shorter than twelve bytes also ends the loop.
                        if (request.Length < 12)
                        {
                            return;     // closed
                        }
                        // tid is copied from request bytes 2 and 3, and deoj from bytes 4 to 6.
                        // seoj is fixed, and esv is the value the test passed in.
                        var packet = new C2_Packet { tid = new[] { request[2], request[3] }, seoj = new byte[] { 0x02, 0x7E, 0x01 }, deoj = new[] { request[4], request[5], request[6] }, esv = esv };
                        packet.cmdList.Add(new C2_PacketCommand(0x8A, new byte[] { 0x00, 0x00, 0xEB }));
                        // With model null, property 0x8C is left out, which is the case the
                        // not-found test uses.
                        if (model != null) packet.cmdList.Add(new C2_PacketCommand(0x8C, Encoding.ASCII.GetBytes(model)));
                        // Every reply carries the text OTHER-0001, which the other-model test
                        // checks is never listed.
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
                // Model updates stay paused while the model choice is open.
                Assert.True(AppController.GetInstance().ModelUpdatePaused);

                Assert.True(Host.Tap("VSG3-666CN7"));
                Assert.True(WaitFor(() => Host.Screen().Contains("V2H-SN-00001")), Host.Screen());
                Assert.True(Host.Tap("V2H-SN-00001"));

                // Pairing shows the OEM status page and saves the unit's address and model 2 with
                // OEMflag set.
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
                // Returns the app to the first pairing screen with no dialog, so the next test
                // starts from there.
                FoundationPage.showInitialParingAndCloseDialog();
            }
        }

        [Fact]
        public void StartWithASavedPairingShowsItsStatusAndReconnects()
        {
            var saved = AppController.GetInstance().SavedData;
            var before = (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag);
            try
            {
                (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag) = (true, "127.0.0.2", 2, false);
                // as a new process finds it
                AppController.GetInstance().AdapterConnectEnabled = AdapterConnectStates.DisConnect;
                // With the adapter and the V2H link both marked down, the start below has to
                // reconnect on its own.
                C2_Adapter.setConnectV2H(false);

                // Reruns the page setup on the main looper, now with a saved and complete pairing.
                Android.OS.Looper.MainLooper.Invoke(() => App.InitialPageSetup(360, 640, 0.75));
                Assert.True(WaitFor(() => FoundationPage.nowPage == PageName.C2_Status));
                Assert.True(WaitFor(() => AppController.GetInstance().AdapterConnectEnabled == AdapterConnectStates.Connected));
            }
            finally
            {
                (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag) = before;
                // Reruns the setup with the restored settings, so the pages match them again.
                Android.OS.Looper.MainLooper.Invoke(() => App.InitialPageSetup(360, 640, 0.75));
            }
        }

        [Fact]
        public void SearchWithNoUnitShowsTheTimeoutNoticeAndStopLeadsBackToTheModels()
        {
            // No peer answers at this address, so the search must time out.
            Environment.SetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS", NOBODY);
            try
            {
                FoundationPage.showInitialParingAndCloseDialog();
                Assert.True(WaitFor(() => Host.Screen().Contains("VSG3-666CN7")));
                Assert.True(Host.Tap("VSG3-666CN7"));
                Assert.True(WaitFor(() => Host.Screen().Contains("接続を中断する")), Host.Screen());
                // The timeout notice is shown over the product page.
                Assert.Equal(PageName.C2_SelectConnectProduct, FoundationPage.nowPage);

                Assert.True(Host.Tap("接続を中断する"));
                // Stop closes the notice and goes back to the model choice.
                Assert.True(WaitFor(() => FoundationPage.nowPage == PageName.C2_SelectConnectModels && !FoundationPage.checkDlg()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS", "127.0.0.2");
            }
        }

        [Fact]
        public void SearchedUnitOfAnotherModelIsNotListedAndSearchAgainFindsTheUnit()
        {
            Environment.SetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS", "127.0.0.3");
            try
            {
                // This answerer replies with a different model name. Leaving the using block
                // disposes the socket, which ends its thread.
                using (Answerer(0x72, "OTHER-MODEL "))
                {
                    FoundationPage.showInitialParingAndCloseDialog();
                    Assert.True(WaitFor(() => Host.Screen().Contains("VSG3-666CN7")));
                    Assert.True(Host.Tap("VSG3-666CN7"));
                    Assert.True(WaitFor(() => Host.Screen().Contains("戻って検索")), Host.Screen());
                    Assert.Contains("接続できるV2Hが見つかりませんでした", Host.Screen());
                    // The unit of the other model is not offered.
                    Assert.DoesNotContain("OTHER-0001", Host.Screen());
                }
                Environment.SetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS", "127.0.0.2");
                Assert.True(Host.Tap("戻って検索"));
                Assert.True(WaitFor(() => Host.Screen().Contains("V2H-SN-00001")), Host.Screen());
                Assert.DoesNotContain("戻って検索", Host.Screen());
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS", "127.0.0.2");
                FoundationPage.showInitialParingAndCloseDialog();
            }
        }

        [Fact]
        public void PreviousUnitRefusingShowsTheNakNotice()
        {
            // The model name is right but the ESV is 0x52. Connecting to the previous unit must
            // then show a NotifyDialog.
            using (Answerer(0x52, "VSG3-666CN7 "))
            {
                Assert.IsType<NotifyDialog>(PreviousUnitNotice("127.0.0.3"));
            }
        }

        [Fact]
        public void PreviousUnitAnsweringWithoutItsModelIsNotFound()
        {
            var pairing = AppController.GetInstance().SavedData.Pairing;
            string saved = pairing.AdapterIpAddress;
            using (Answerer(0x72, null))
            {
                try
                {
                    pairing.AdapterIpAddress = "127.0.0.3";
                    // The test keeps its own view model so it can poll that instance's IsNotFound
                    // flag.
                    var model = new C2_SelectConnectProductViewModel();
                    model.SelectPrevProductCommand.Execute(null);
                    Assert.True(WaitFor(() => model.IsNotFound, 10));
                }
                finally
                {
                    pairing.AdapterIpAddress = saved;
                }
            }
        }

        [Fact]
        public void PreviousUnitSilentShowsTheTimeoutNotice()
        {
            // A unit that never replies gives the hyperlink notice rather than NotifyDialog.
            Assert.IsType<C2_NotifyHyperLinkDialog>(PreviousUnitNotice(NOBODY));
        }
    }
}
