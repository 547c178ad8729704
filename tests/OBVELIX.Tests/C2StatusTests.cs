extern alias unit;
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Droid;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.C2_TelegramDefine;
using UnitModel = unit::OBVELIX.Model.Telegram.DemoPackets;

namespace OBVELIX.Tests
{
    /// <summary>
    /// The C2 status page, the OEM status page and the operation menu in the launched app, paired
    /// with the unit stand-in (stubs/V2HUnit, 127.0.0.2:3610 on loopback): the menu's buttons as
    /// the user taps them, the unit's state on the next poll, the notice of a failed operation.
    /// </summary>
    [Collection("DroidLauncher")]
    public class C2StatusTests
    {
        private const string UnitAddress = "127.0.0.2";

        static C2StatusTests()
        {
            unit::V2HUnit.Program.Start();
        }

        public C2StatusTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            Assert.True(WaitFor(() => Host.Screen().Contains("==== FoundationPage ====")));
            Looper.MainLooper.Invoke(FoundationPage.closeDialog);
        }

        /// <summary>Brings the stand-in to idle (stop, then unlock), whatever earlier tests left.</summary>
        private static void UnitIdle()
        {
            foreach (byte request in new[] { OPE_REQ_05, OPE_REQ_04 })
            {
                byte[] f1 = new byte[TELEGRAM_DATA_SIZE_F1];
                f1[TELEGRAMF1_OPERATION_REQUEST] = request;
                var packet = new C2_Packet { tid = new byte[] { 0x7E, request }, seoj = new byte[] { 0x05, 0xFF, 0x01 }, deoj = new byte[] { 0x02, 0x7E, 0x01 }, esv = ESV_SETC };
                packet.cmdList.Add(new C2_PacketCommand(EPC_F1, f1));
                UnitModel.GetInstance().SendReceiveProcess(default, C2_PacketUtil.GetBytes(packet));
            }
        }

        /// <summary>Runs the body on the status page of a C2 pairing with the stand-in, then puts the saved data back.</summary>
        private static void OnStatusPage(bool oem, Action body)
        {
            var saved = AppController.GetInstance().SavedData;
            var before = (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.Pairing.DemoEnable, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag);
            PageName page = FoundationPage.nowPage;
            try
            {
                UnitIdle();
                saved.Pairing.Complete = true;
                saved.Pairing.AdapterIpAddress = UnitAddress;
                saved.Pairing.DemoEnable = false;
                saved.AppSetting.ConnectedModel = C2_SelectConnectModelsViewModel.CONNECTED_MODEL_C2;
                saved.AppSetting.OEMflag = oem;
                AppController.GetInstance().ModelUpdatePaused = false;
                C2_SelectConnectProductViewModel.MarkConnected();
                Host.Tap("statusButton");
                Assert.Equal(oem ? PageName.C2OEM_Status : PageName.C2_Status, FoundationPage.nowPage);
                Assert.True(WaitFor(() => Host.Screen().Contains("充放電モード")), Host.Screen());
                body();
            }
            finally
            {
                (saved.Pairing.Complete, saved.Pairing.AdapterIpAddress, saved.Pairing.DemoEnable, saved.AppSetting.ConnectedModel, saved.AppSetting.OEMflag) = before;
                AppController.GetInstance().ModelUpdatePaused = false;
                UnitIdle();
                Looper.MainLooper.Invoke(FoundationPage.closeDialog);
                FoundationPage.reloadView(page);
            }
        }

        /// <summary>Opens the operation menu with the page's button and waits for the status it shows.</summary>
        private static C2_StatusViewModel OpenMenu(string menuButton)
        {
            Assert.True(Host.Tap(menuButton));
            var menu = (C2_StatusViewModel)FoundationPage.getShowingDialog().BindingContext;
            Assert.True(WaitFor(() => menu.Data != null));
            return menu;
        }

        /// <summary>
        /// Taps the menu's button once the last poll allows it; the unit's answer closes the menu
        /// and the next poll shows the state the unit went to.
        /// </summary>
        private static void Operate(string menuButton, string button, Func<StatusData, bool> allowed, string state)
        {
            var menu = OpenMenu(menuButton);
            Assert.True(WaitFor(() => allowed(menu.Data)), button);
            Assert.True(Host.Tap(button));
            Assert.True(WaitFor(() => !FoundationPage.checkDlg()), Host.Screen());
            Assert.True(WaitFor(() => Host.Screen().Contains(state)), Host.Screen());
        }

        private static T Body<T>() => Looper.MainLooper.Invoke(() => (T)((NavigationPage)Application.Current.MainPage)
            .CurrentPage.GetVisualTreeDescendants().OfType<CustomViewContentBody>().Single().BindingContext);

        [Fact]
        public void EachMenuButtonMovesTheUnitAndThePageShowsIt()
        {
            OnStatusPage(false, () =>
            {
                Operate("main_header_menu.png", "充電開始", d => d.OpeChargeEnable, "充電中");
                var page = Body<C2_StatusViewModel>();
                Assert.True(WaitFor(() => page.PowerABS > 0));
                Assert.Equal("status_arrow_charge.png", page.PowerArrowPath);
                Assert.Contains("kW", Host.Screen());

                Operate("main_header_menu.png", "停止", d => d.OpeStopEnable, "制御ロック完了");
                Assert.False(page.PowerEnable);
                Operate("main_header_menu.png", "放電開始", d => d.OpeDisChargeEnable, "放電中");
                Assert.True(WaitFor(() => page.PowerABS > 0));
                Assert.Equal("status_arrow_discharge.png", page.PowerArrowPath);
                Operate("main_header_menu.png", "停止", d => d.OpeStopEnable, "制御ロック完了");
                Operate("main_header_menu.png", "コネクタロック解除", d => d.OpeConUnlockEnable, "充放電モード");
                Operate("main_header_menu.png", "コネクタロック", d => d.OpeConLockEnable, "制御ロック完了");
                Operate("main_header_menu.png", "コネクタロック解除", d => d.OpeConUnlockEnable, "充放電モード");
            });
        }

        [Fact]
        public void OemPageShowsTheUnitAndItsButtonOpensTheMenu()
        {
            OnStatusPage(true, () =>
            {
                // the page draws its own header: the frame's title and buttons give way
                Assert.DoesNotContain("[main_header_menu.png]", Host.Screen());
                Assert.DoesNotContain("[main_header_demo.png]", Host.Screen());

                Operate("操作メニュー", "充電開始", d => d.OpeChargeEnable, "充電中");
                var page = Body<C2OEM_StatusViewModel>();
                Assert.True(WaitFor(() => page.PowerString != "0.0" && page.PowerString != "-"));
                Assert.Equal(UnitModelSoc(), page.Soc, 1.0);
                Assert.True(page.IsVisibleV2hEllipse);
                Operate("操作メニュー", "停止", d => d.OpeStopEnable, "制御ロック完了");
            });
        }

        /// <summary>The SOC the stand-in reports now.</summary>
        private static double UnitModelSoc()
        {
            var get = new C2_Packet { tid = new byte[] { 0x7E, 0x00 }, seoj = new byte[] { 0x05, 0xFF, 0x01 }, deoj = new byte[] { 0x02, 0x7E, 0x01 }, esv = ESV_GET };
            get.cmdList.Add(new C2_PacketCommand(EPC_F0, null));
            C2_PacketCommand f0 = C2_PacketUtil.SetPacketFormat(UnitModel.GetInstance().SendReceiveProcess(default, C2_PacketUtil.GetBytes(get))).cmdList[0];
            return C2_PacketUtil.convertTelegram_F0(f0.edt, f0.pdc).VehicleSOC;
        }

        [Fact]
        public void RefusedOrUnansweredOperationShowsTheFailureNotice()
        {
            OnStatusPage(false, () =>
            {
                // a menu whose status is out of date: the idle unit has nothing to stop
                OpenMenu("main_header_menu.png").ModeChangeCommand.Execute("MODE_STOP");
                Assert.True(WaitFor(() => FoundationPage.getShowingDialog()?.TitleText == "操作に失敗しました"), Host.Screen());
                Looper.MainLooper.Invoke(FoundationPage.closeDialog);

                // the unit falls silent (no polls meanwhile): after the retry, the same notice
                var menu = OpenMenu("main_header_menu.png");
                AppController.GetInstance().ModelUpdatePaused = true;
                AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = "127.0.0.6";
                menu.ModeChangeCommand.Execute("MODE_CHG");
                Assert.True(WaitFor(() => FoundationPage.getShowingDialog()?.TitleText == "操作に失敗しました", 30), Host.Screen());
                Assert.Contains("充放電モード", Host.Screen());
            });
        }
    }
}
