/*
 * Drives the launched app's handling of a lost unit from xunit. Each test sets the saved pairing
 * and the connection state on the AppController singleton. It then feeds status-poll results in,
 * either by calling an updater's observer notification directly or by letting the app's own polls
 * reach the address in the saved pairing. Finally it checks the dialog FoundationPage shows, the
 * connection state, the timeout count and the header icon. AppController, FoundationPage and the
 * unit started in the static constructor are shared by every test, so each test saves what it
 * changes and puts it back in a finally block.
 */
extern alias unit;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Microsoft.Maui.Controls;
using OBVELIX.Controller;
using OBVELIX.Droid;
using OBVELIX.Model.Telegram;
using OBVELIX.Model.Update;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>
    /// Losing the unit in the launched app: the poll results as the status poll hands them to
    /// ObCycleUpdate (a timeout is what a poll to the silent address returns, after some seconds),
    /// the timeout and re-pairing notices, the header's connection icon, and the return through
    /// the app's own polls of the unit stand-in (stubs/V2HUnit, 127.0.0.2:3610 on loopback).
    /// </summary>
    [Collection("DroidLauncher")]
    public class ConnectionLossTests
    {
        private const string UnitAddress = "127.0.0.2";
        /// <summary>
        /// A loopback address no test listens on, so the app's polls sent here get no answer; the
        /// first test points the pairing here to make the unit fall silent.
        /// </summary>
        private const string NOBODY = "127.0.0.5";

        /// <summary>
        /// A static constructor runs once before the class is first used, so the unit starts once
        /// even though xunit builds a new instance for every test.
        /// </summary>
        static ConnectionLossTests()
        {
            unit::V2HUnit.Program.Start();
        }

        /// <summary>
        /// Runs before every test because xunit constructs the class per test: the host is
        /// launched, the foundation page must appear, and any open dialog is closed so the dialog
        /// checks start from none.
        /// </summary>
        public ConnectionLossTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            Assert.True(WaitFor(() => Host.Screen().Contains("==== FoundationPage ====")));
            // closeDialog is posted to the main looper because it changes the UI.
            Looper.MainLooper.Invoke(FoundationPage.closeDialog);
        }

        /// <summary>The image the header's connection icon shows.</summary>
        private static string ConnectionIcon() => Looper.MainLooper.Invoke(() =>
            FoundationPageHeader.imgWifiIcon.Children.OfType<Image>().Where(i => i.IsVisible).Select(i => ((FileImageSource)i.Source).File).SingleOrDefault());

        /// <summary>What the status poll's response does with a request that got no answer.</summary>
        private static void PollTimesOut()
        {
            // The connect flag is cleared before the failed result is handed on, so each call
            // stands for one poll that got no answer; the tests expect the third such call in a
            // row to raise the notice.
            C2_Adapter.setConnectV2H(false);
            new C2_StatusUpdate().notifyUpdaterObserver(false, CommonCheckStatus.TimeOutError);
        }

        /// <summary>
        /// Paired C2 setup, not demo, at the unit's address: two timeouts leave no dialog, the
        /// third shows the hyperlink notice, and the unit's next answer to the app's own poll
        /// closes it.
        /// </summary>
        [Fact]
        public void ThreeTimeoutsInARowBringTheNoticeAndTheUnitsNextAnswerClosesIt()
        {
            var app = AppController.GetInstance();
            var saved = app.SavedData;
            // A tuple snapshot of the five saved settings this test overwrites, written back in
            // one deconstructing assignment in finally.
            var before = (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.Pairing.DemoEnable, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag);
            PageName page = FoundationPage.nowPage;
            try
            {
                saved.Pairing.Complete = true;
                saved.Pairing.AdapterIpAddress = UnitAddress;
                saved.Pairing.DemoEnable = false;
                saved.AppSetting.ConnectedModel = C2_SelectConnectModelsViewModel.CONNECTED_MODEL_C2;
                saved.AppSetting.OEMflag = false;
                // The app's own polls must run here, because only a real poll to the unit can
                // close the notice later on.
                app.ModelUpdatePaused = false;
                FoundationPage.reloadView(PageName.C2_Status);
                // Both the controller state and the adapter flag must report connected before the
                // streak starts, so the timeouts count from a connected state.
                Assert.True(WaitFor(() => app.AdapterConnectEnabled == AdapterConnectStates.Connected && C2_Adapter.getConnectV2H()));
                Assert.True(WaitFor(() => ConnectionIcon() == "main_header_wifi_on.png"), ConnectionIcon());

                // The unit falls silent.
                saved.Pairing.AdapterIpAddress = NOBODY;
                Thread.Sleep(500);
                app.ModelUpdateTimeoutCount = 0;   // not a streak that earlier tests' polls left
                PollTimesOut();
                PollTimesOut();
                // The failure message is the title of whatever dialog is showing, which tells
                // which notice came up too early.
                Assert.False(FoundationPage.checkDlg(), FoundationPage.getShowingDialog()?.TitleText);
                PollTimesOut();
                // Asserted at once, without WaitFor: the third notification has to show the dialog
                // and set DisConnect before it returns.
                var notice = Assert.IsType<C2_NotifyHyperLinkDialog>(FoundationPage.getShowingDialog());
                Assert.Equal("通信がありません", notice.TitleText);
                Assert.Equal(AdapterConnectStates.DisConnect, app.AdapterConnectEnabled);
                Assert.True(WaitFor(() => ConnectionIcon() == "c2_status_adpt_can_ng.png"), ConnectionIcon());

                // It answers again: the next poll reconnects, which closes the notice.
                saved.Pairing.AdapterIpAddress = UnitAddress;
                // Nothing is called here; the notice closes only once a poll the app sends by
                // itself reaches the unit, so the test waits and dumps the screen on failure.
                Assert.True(WaitFor(() => !FoundationPage.checkDlg()), Host.Screen());
                Assert.Equal(AdapterConnectStates.Connected, app.AdapterConnectEnabled);
                // A successful answer sets the timeout count back to zero, not just below three.
                Assert.Equal(0, app.ModelUpdateTimeoutCount);
                Assert.True(WaitFor(() => ConnectionIcon() == "main_header_wifi_on.png"), ConnectionIcon());
            }
            finally
            {
                (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.Pairing.DemoEnable, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag) = before;
                // Closes the notice in case an assertion failed while it was open, then returns to
                // the page the test started on.
                Looper.MainLooper.Invoke(FoundationPage.closeDialog);
                FoundationPage.reloadView(page);
            }
        }

        [Fact]
        public void AnAnswerBetweenTimeoutsStartsTheCountAgain()
        {
            var app = AppController.GetInstance();
            var state = app.AdapterConnectEnabled;
            try
            {
                // No page polls meanwhile, so only these results reach the count.
                app.AdapterConnectEnabled = AdapterConnectStates.Connected;
                app.ModelUpdatePaused = true;
                app.ModelUpdateTimeoutCount = 0;
                PollTimesOut();
                PollTimesOut();
                // A successful answer between the pairs: the count goes 1, 2, then back to 0, then
                // 1, 2, so it ends at 2 rather than 4 and stays one short of the notice.
                new C2_StatusUpdate().notifyUpdaterObserver(true, CommonCheckStatus.C2_AckResponse);
                PollTimesOut();
                PollTimesOut();
                Assert.Equal(2, app.ModelUpdateTimeoutCount);
                Assert.False(FoundationPage.checkDlg());
                Assert.Equal(AdapterConnectStates.Connected, app.AdapterConnectEnabled);
            }
            finally
            {
                // The count and the pause are reset so later tests start with polling on and no
                // streak.
                app.ModelUpdatePaused = false;
                app.ModelUpdateTimeoutCount = 0;
                app.AdapterConnectEnabled = state;
            }
        }

        [Fact]
        public void AnUnpairedAnswerAsksToPairAgainAndEndsTheTimeoutStreak()
        {
            var app = AppController.GetInstance();
            try
            {
                // Two timeouts already counted, one short of the notice, so the test can tell that
                // the unpaired result resets the count instead of adding to it.
                app.ModelUpdateTimeoutCount = 2;
                // This goes through the first-generation StatusUpdate rather than C2_StatusUpdate;
                // it is expected to zero the count and show a plain NotifyDialog asking to pair
                // again.
                new StatusUpdate().notifyUpdaterObserver(false, CommonCheckStatus.PairingUnsolved);
                Assert.Equal(0, app.ModelUpdateTimeoutCount);
                var notice = Assert.IsType<NotifyDialog>(FoundationPage.getShowingDialog());
                Assert.Contains("再度ペアリングをしてください", notice.BodyText);
            }
            finally
            {
                Looper.MainLooper.Invoke(FoundationPage.closeDialog);
            }
        }

        [Fact]
        public void TheHeadersIconShowsTheWifiGoingOffAndBack()
        {
            var app = AppController.GetInstance();
            var state = app.AdapterConnectEnabled;
            try
            {
                app.AdapterConnectEnabled = AdapterConnectStates.Connected;
                // The adapter state is Connected throughout, so the icon switching to the off
                // image comes from the Wi-Fi state alone.
                WifiManager.SetConnected(false);
                Assert.True(WaitFor(() => ConnectionIcon() == "main_header_wifi_off.png"), ConnectionIcon());
                WifiManager.SetConnected(true);
                Assert.True(WaitFor(() => ConnectionIcon() == "main_header_wifi_on.png"), ConnectionIcon());
            }
            finally
            {
                // Wi-Fi is switched back on even if an assertion failed, so later tests do not
                // start without it.
                WifiManager.SetConnected(true);
                app.AdapterConnectEnabled = state;
            }
        }

        [Fact]
        public void TheNoticesLinkOpensTheWebPageInTheBrowser()
        {
            var app = AppController.GetInstance();
            var state = app.AdapterConnectEnabled;
            bool complete = C2_Adapter.Pairing.Complete;
            try
            {
                // Not paired, so no reconnect closes the notice first.
                C2_Adapter.Pairing.Complete = false;
                // The notice is shown directly, without any timeouts, on the main looper.
                Looper.MainLooper.Invoke(FoundationPage.ContinuingTimeoutNotify);
                Assert.IsType<C2_NotifyHyperLinkDialog>(FoundationPage.getShowingDialog());

                Assert.True(Host.Tap("V2Hウェブサイト"));
                // StandIn.Records collects what the app asked of the platform; a VIEW intent
                // carrying the dialog's LinkUri is expected.
                Assert.Contains("intent android.intent.action.VIEW " + C2_NotifyHyperLinkDialog.LinkUri, StandIn.Records);
                // Tapping the link also closes the notice.
                Assert.False(FoundationPage.checkDlg());
            }
            finally
            {
                C2_Adapter.Pairing.Complete = complete;
                app.AdapterConnectEnabled = state;
            }
        }
    }
}
