/*
 * Drives the launched app's FoundationPage from the test thread. Each UI read or change is
 * marshalled onto the Android main looper, while footer and dialog buttons are pressed through
 * Host.Tap. The constructor waits until the navigation stack shows a FoundationPage and closes any
 * dialog that is open. Tests that change saved settings or the current page copy them first and
 * restore them in finally, reloading the saved page. This matters because all tests in the
 * collection share one app and its AppController instance.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Droid;
using OBVELIX.View;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel;
using OBVELIX.ViewModel.Command;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>
    /// The frame of the running app: FoundationPage's header, body and footer and its dialogs, as
    /// the launcher starts the app and as taps drive it.
    /// </summary>
    [Collection("DroidLauncher")]
    public class FrameTests
    {
        public FrameTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            // Polls until the navigation page's current page is a FoundationPage. Each read runs
            // on the main looper, the thread the MAUI views belong to.
            WaitFor(() => Looper.MainLooper.Invoke(() => (Application.Current?.MainPage as NavigationPage)?.CurrentPage as FoundationPage), p => p != null);
            // Each test starts with no dialog showing, and the checkDlg assertions below rely on
            // that.
            Looper.MainLooper.Invoke(FoundationPage.closeDialog);
        }

        /// <summary>
        /// Single throws unless exactly one content body is in the visual tree. A page switch that
        /// left the old body attached would therefore fail here.
        /// </summary>
        private static CustomViewContentBody Body() => Looper.MainLooper.Invoke(() =>
            ((NavigationPage)Application.Current.MainPage).CurrentPage.GetVisualTreeDescendants().OfType<CustomViewContentBody>().Single());

        [Fact]
        public void FooterTabsShowThePageOfTheConnectedModel()
        {
            // The model and the current page are kept so finally can put them back for the other
            // tests that share this instance.
            var setting = AppController.GetInstance().SavedData.AppSetting;
            int model = setting.ConnectedModel;
            PageName page = FoundationPage.nowPage;
            try
            {
                // The footer picks its page by the connected model at the moment of the tap, so
                // changing the model between taps changes what the same button opens.
                setting.ConnectedModel = C2_SelectConnectModelsViewModel.CONNECTED_MODEL_C2;
                Assert.True(Host.Tap("appsettingButton"));
                Assert.Equal(PageName.C2_AppSetting, FoundationPage.nowPage);
                // The updater's curPage follows the footer as well.
                Assert.Equal(PageName.C2_AppSetting, AppController.GetInstance().Updater.curPage);
                Assert.Equal("アプリ設定", Looper.MainLooper.Invoke(() => FoundationPageHeader.lblTitle.Text));
                var appSetting = Body();
                Assert.IsType<C2_AppSetting>(appSetting);

                Assert.True(Host.Tap("unitsettingButton"));
                Assert.Equal(PageName.C2_UnitSetting, FoundationPage.nowPage);
                var body = Body();
                Assert.IsType<C2_UnitSetting>(body);
                Assert.True(body.IsActive);
                // The body shown before the switch must now be inactive.
                Assert.False(appSetting.IsActive);

                // With the D model the same button opens UnitSettingEx, and the header title
                // changes with it.
                setting.ConnectedModel = C2_SelectConnectModelsViewModel.CONNECTED_MODEL_D;
                Assert.True(Host.Tap("unitsettingButton"));
                Assert.Equal(PageName.UnitSetting, FoundationPage.nowPage);
                Assert.IsType<UnitSettingEx>(Body());
                Assert.Equal("本体設定", Looper.MainLooper.Invoke(() => FoundationPageHeader.lblTitle.Text));

                setting.ConnectedModel = C2_SelectConnectModelsViewModel.CONNECTED_MODEL_C2;
                Assert.True(Host.Tap("statusButton"));
                Assert.Equal(PageName.C2_Status, FoundationPage.nowPage);
                Assert.IsType<C2_Status>(Body());
            }
            finally
            {
                setting.ConnectedModel = model;
                // reloadView runs on the main looper, unlike the plain field writes above.
                Looper.MainLooper.Invoke(() => FoundationPage.reloadView(page));
            }
        }

        [Fact]
        public void ConfirmDialogRunsYesAndClosesByCancel()
        {
            int yes = 0;
            Looper.MainLooper.Invoke(() =>
            {
                // Built and shown on the main looper. The Yes command only counts its calls, so
                // the test can see that OK ran it.
                var dialog = DialogCreater.CreateConfirmDialog(DialogCreater.ConfirmDialogTypes.PairingDeleteConfirm);
                dialog.YesCommand = new ActionNoReturnNoParams(() => yes++);
                FoundationPage.showDialog(dialog);
            });
            string screen = Host.Screen();
            Assert.Contains("---- ConfirmDialog ----", screen);
            Assert.Contains("ペアリング情報を削除しますか？", screen);
            Assert.True(FoundationPage.checkDlg());

            Assert.True(Host.Tap("OK"));
            Assert.Equal(1, yes);
            // OK runs the Yes command but leaves the dialog showing. Only Cancel closes it below.
            Assert.IsType<ConfirmDialog>(FoundationPage.getShowingDialog());

            Assert.True(Host.Tap("キャンセル"));
            Assert.False(FoundationPage.checkDlg());
            Assert.Null(FoundationPage.getShowingDialog());
            Assert.DoesNotContain("ConfirmDialog", Host.Screen());
        }

        [Fact]
        public void ServiceRowAsksThePassCodeThenOpensTheBuilderSettings()
        {
            var setting = AppController.GetInstance().SavedData.AppSetting;
            var before = (setting.BuilderID, setting.AuthorityType);
            PageName page = FoundationPage.nowPage;
            try
            {
                // With no BuilderID saved, the service row must open the pass code dialog.
                setting.BuilderID = null;
                Looper.MainLooper.Invoke(() => new C2_AppSettingViewModel().AppSettingCommand.Execute(TYPE_APPSET_SERVICE));
                var dialog = Assert.IsType<C2_PassCodeDialog>(FoundationPage.getShowingDialog());
                Assert.Contains("パスコード入力", Host.Screen());

                Looper.MainLooper.Invoke(() =>
                {
                    dialog.BuildId = "BUILDER-01"; // refused by the entry: not alphanumeric
                    Assert.Equal("", dialog.BuildId);
                    dialog.BuildId = "BUILDER001";
                    dialog.PassCode = "2580";
                });
                // OK with an accepted builder ID and pass code closes the dialog, stores the ID
                // with the service authority and opens the builder settings.
                Assert.True(Host.Tap("OK"));
                Assert.False(FoundationPage.checkDlg());
                Assert.Equal(PageName.C2_BuilderSetting, FoundationPage.nowPage);
                Assert.Equal("BUILDER001", setting.BuilderID);
                Assert.Equal((int)C2_BuilderSettingData.AuthorityType.AUTHORITY_TYPE_SERVICE, setting.AuthorityType);
            }
            finally
            {
                (setting.BuilderID, setting.AuthorityType) = before;
                // Saves the restored values, so the stored copy matches what it was before the
                // test.
                AppController.GetInstance().SaveForPairing();
                Host.Tap("statusButton"); // the header keeps the last title it was given
                Looper.MainLooper.Invoke(() => FoundationPage.reloadView(page));
            }
        }

        [Fact]
        public void DemoEndButtonLeavesTheDemoForTheModelChoice()
        {
            var saved = AppController.GetInstance().SavedData;
            var before = (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.AppSetting.ConnectedModel);
            PageName page = FoundationPage.nowPage;
            try
            {
                // Starts from the model choice, where the demo button is offered.
                Looper.MainLooper.Invoke(() => FoundationPage.reloadView(PageName.C2_SelectConnectModels));
                Assert.True(Host.Tap("デモモードを開く"));
                Assert.True(AppController.GetInstance().DemoEnable);
                Assert.Equal(PageName.C2_Status, FoundationPage.nowPage);
                Assert.True(Looper.MainLooper.Invoke(() => FoundationPageHeader.imgDemoIcon.IsVisible));

                // the header's demo icon, then OK on the confirmation
                Looper.MainLooper.Invoke(() => ((CVButton)FoundationPageHeader.imgDemoIcon.Children[0]).Command.Execute(""));
                // Running the demo icon's button command opens the end-of-demo confirmation.
                Assert.Contains("デモを終了します。", Host.Screen());
                Assert.True(Host.Tap("OK"));
                Assert.False(AppController.GetInstance().DemoEnable);
                // Ending the demo clears the pairing and the connected model and returns to the
                // model choice.
                Assert.False(saved.Pairing.Complete);
                Assert.Equal(0, saved.AppSetting.ConnectedModel);
                Assert.Equal(PageName.C2_SelectConnectModels, FoundationPage.nowPage);
                Assert.False(FoundationPage.checkDlg());
            }
            finally
            {
                // Turns the demo off even when an assertion failed before the OK tap.
                saved.Pairing.DemoEnable = false;
                (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.AppSetting.ConnectedModel) = before;
                AppController.GetInstance().SaveForPairing();
                Host.Tap("statusButton"); // the header keeps the last title it was given
                Looper.MainLooper.Invoke(() => FoundationPage.reloadView(page));
            }
        }

        [Fact]
        public void UnitClockDialogChecksTheDateWithTheThemeColours()
        {
            C2_UnitClockSetting sent = null;
            var dialog = Looper.MainLooper.Invoke(() =>
            {
                var d = new C2_UnitClockDialog();
                // A valid date, which OK must pass to SettingCommand unchanged.
                d.UnitClockDate = new DateTime(2025, 4, 30, 12, 34, 0);
                d.SettingCommand = new ActionParam<C2_UnitClockSetting>(s => sent = s);
                FoundationPage.showDialog(d);
                return d;
            });
            Assert.True(Host.Tap("OK"));
            Assert.Equal(new DateTime(2025, 4, 30, 12, 34, 0), sent?.UnitClockDate);

            sent = null;
            Looper.MainLooper.Invoke(() => dialog.UnitClock_Day = 31); // 31 April does not exist
            Assert.True(Host.Tap("OK"));
            // A day of 31 in a 30-day month is refused. SettingCommand is not called and an error
            // text is shown, with the dialog still open for Cancel.
            Assert.Null(sent);
            Assert.Contains("存在しない日付です", Host.Screen());
            Assert.True(Host.Tap("キャンセル"));
            Assert.False(FoundationPage.checkDlg());
        }
    }
}
