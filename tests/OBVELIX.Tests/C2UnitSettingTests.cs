extern alias unit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.OS;
using Android.Runtime;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Droid;
using OBVELIX.Model.Command;
using OBVELIX.View;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel;
using OBVELIX.ViewModel.Observer;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>
    /// C2 unit settings in the launched app: the bytes of each write, the unit-setting tab's
    /// dialogs writing to the unit stand-in (stubs/V2HUnit, 127.0.0.2:3610) and reading back, their
    /// checks, and the notice of a refused write. (F7/F2 parse: C2PacketTests.) The pickers are set
    /// here by index, as a choice in the list would set them.
    /// </summary>
    [Collection("DroidLauncher")]
    public class C2UnitSettingTests
    {
        static C2UnitSettingTests()
        {
            unit::V2HUnit.Program.Start();
        }

        /// <summary>
        /// The controller's saved data, read after launch. The tests change its pairing and
        /// connected model and restore them in finally.
        /// </summary>
        private readonly ApplicationSavedData saved;

        public C2UnitSettingTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            Assert.True(WaitFor(() => Host.Screen().Contains("==== FoundationPage ====")));
            saved = AppController.GetInstance().SavedData;
            saved.Pairing.AdapterIpAddress = "127.0.0.2";
            saved.Pairing.DemoEnable = false;
        }

        /// <summary>
        /// Keeps only the status of a command result. Status is written before Done is set, so it
        /// is complete once Wait returns.
        /// </summary>
        private class Receiver : IObReceiver
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public CommonCheckStatus Status;

            public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
            {
                Status = status;
                Done.Set();
            }
        }

        /// <summary>
        /// A unit on 127.0.0.7 that keeps each write request and answers it with this ESV (0x71
        /// accepted, 0x51 refused).
        /// </summary>
        private sealed class RecordingUnit : IDisposable
        {
            /// <summary>
            /// Bound in the constructor; ReuseAddress is set before Bind because it only affects
            /// later binds.
            /// </summary>
            private readonly UdpClient socket = new UdpClient();
            /// <summary>
            /// Filled by the receive thread. The tests read it after the command's result has come
            /// back.
            /// </summary>
            public readonly List<byte[]> Writes = new List<byte[]>();

            public RecordingUnit(byte esv)
            {
                socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                socket.Client.Bind(new IPEndPoint(IPAddress.Parse("127.0.0.7"), 3610));
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var from = new IPEndPoint(IPAddress.Any, 0);
                            byte[] r = socket.Receive(ref from);
                            // Keeps only frames of at least 14 bytes, enough for the head plus the
                            // first EPC and PDC, whose ESV at index 10 is 0x61. Anything else,
                            // reads included, gets no reply.
                            if (r.Length < 14 || r[10] != 0x61) continue;
                            lock (Writes) Writes.Add(r);
                            // The reply repeats the request's TID from bytes 2 and 3 so it pairs
                            // with the request. It swaps the objects (bytes 7 to 9 become the
                            // source, 4 to 6 the destination), carries the chosen ESV, and has one
                            // property echoing the EPC with PDC 0.
                            byte[] reply = { 0x10, 0x81, r[2], r[3], r[7], r[8], r[9], r[4], r[5], r[6], esv, 0x01, r[12], 0x00 };
                            socket.Send(reply, reply.Length, from);
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Closing the socket makes the pending Receive throw, which ends the thread through
            /// its catch.
            /// </summary>
            public void Dispose() => socket.Dispose();
        }

        /// <summary>
        /// The unit clock row sends 2030 as 130, the year minus 1900. Timer 3 is index 2, so its
        /// seven bytes start at 30 + 7 × 2 = 44, and Friday is flag 0x20. Surplus -3 is sent as 3.
        /// </summary>
        public static IEnumerable<object[]> Writes()
        {
            // name, write, EPC, offset/value pairs in the property data; every other byte from 30 on stays 0xF0
            var table = new (string, Func<C2_UnitSettingCommand, bool>, byte, int[])[]
            {
                ("charge stop", c => c.sendChargeStop(new C2_SOCSetting { SocStopTypes = C2_SOCSetting.SOCStopTypes.ChargeStop, ChargeStopGeneral = 90, ChargeStopSpecial = 80 }), 0xF7, new[] { 30, 90, 31, 80 }),
                ("discharge stop", c => c.sendChargeStop(new C2_SOCSetting { SocStopTypes = C2_SOCSetting.SOCStopTypes.DischargeStop, DischargeStopGeneral = 20, DischargeStopSpecial = 40 }), 0xF7, new[] { 32, 20, 33, 40 }),
                ("surplus stop", c => c.sendSurplusStop(new C2_SurplusSetting { SurplusStopPercent = -3 }), 0xF7, new[] { 38, 3 }),
                ("auto charge", c => c.sendAutoCharge(new C2_AutoChargeSetting { AutoChargeEnable = true, AutoChargeSOC = 40 }), 0xF7, new[] { 36, 1, 37, 40 }),
                ("connected vehicle", c => c.sendConnectVehicle(new C2_ConnectVehicleSetting { ConnectVehicle = 2 }), 0xF7, new[] { 39, 2 }),
                ("button disable", c => c.sendButtonDis(new C2_ButtonDisSetting { ButtonDis = 4 }), 0xF7, new[] { 40, 4 }),
                ("self-contained commissioning", c => c.sendSelfContainedCommission(), 0xF7, new[] { 42, 1 }),
                ("unit clock", c => c.sendUnitClock(new C2_UnitClockSetting { UnitClockDate = new DateTime(2030, 1, 2, 3, 4, 0) }), 0xF7, new[] { 43, 130, 44, 1, 45, 2, 46, 3, 47, 4 }),
                ("intelligent discharge", c => c.sendToggleValue("TYPE_INTELLIGENT_DIS", true), 0xF7, new[] { 34, 1 }),
                ("intelligent green", c => c.sendToggleValue("TYPE_INTELLIGENT_GREEN", true), 0xF7, new[] { 35, 1 }),
                ("self-operation switch", c => c.sendToggleValue("TYPE_SWITCHSELFOPERATION", false), 0xF7, new[] { 41, 0 }),
                ("ECHONET Lite", c => c.sendToggleValue("TYPE_ECHONET_LITE", true), 0xF7, new[] { 48, 1 }),
                ("auto connector lock", c => c.sendToggleValue("TYPE_AUTO_CONNECTORLOCK", true), 0xF7, new[] { 49, 1 }),
                ("timer 3", c => c.sendChangeTimerInfo(2, new C2_TimerSetting { TimerEnable = true, Kind = C2_TimerSetting.SOCKind.Discharge, DayOfWeek = C2_TimerSetting.DayOfWeekFlags.Friday, BeginHour = 22, BeginMinute = 30, EndHour = 6, EndMinute = 15 }),
                    0xF2, new[] { 44, 1, 45, 2, 46, 0x20, 47, 22, 48, 30, 49, 6, 50, 15 }),
                ("initialise", c => c.sendInit(), 0xFD, new[] { 30, 2 }),
            };
            // Each tuple becomes an object[] for MemberData. The write delegate travels as object
            // and is cast back in the test.
            return table.Select(t => new object[] { t.Item1, t.Item2, t.Item3, t.Item4 });
        }

        [Theory]
        [MemberData(nameof(Writes))]
        public void EachWriteSendsOnlyItsOwnBytes(string name, object write, byte epc, int[] bytes)
        {
            // Answers every write with 0x71, an accepted reply.
            using (var unit = new RecordingUnit(0x71))
            {
                // Paused and redirected only for this row, and both are undone in finally before
                // the next row.
                AppController.GetInstance().ModelUpdatePaused = true;
                saved.Pairing.AdapterIpAddress = "127.0.0.7";
                try
                {
                    var receiver = new Receiver();
                    var command = new C2_UnitSettingCommand();
                    command.addReceiverObserver(receiver);
                    // The send method must report true, and its result must then come back through
                    // the observer within 10 s.
                    Assert.True(((Func<C2_UnitSettingCommand, bool>)write)(command), name);
                    Assert.True(receiver.Done.Wait(TimeSpan.FromSeconds(10)), name);
                    Assert.Equal(CommonCheckStatus.C2_AckResponse, receiver.Status);

                    // Exactly one request, so an accepted write is sent once.
                    byte[] request = Assert.Single(unit.Writes);
                    Assert.Equal(epc, request[12]);
                    // The property data starts after the EPC at 12 and its PDC at 13. A PDC equal
                    // to the rest of the frame means the request carries this one property.
                    byte[] edt = request.Skip(14).ToArray();
                    Assert.Equal(request[13], edt.Length);
                    // Expected bytes from offset 30 on are all 0xF0 except the row's pairs. For
                    // example, for surplus stop every one is 0xF0 but index 8 (offset 38), which
                    // is 3. Bytes before 30 are not checked.
                    var expected = Enumerable.Repeat(0xF0, edt.Length - 30).ToArray();
                    for (int i = 0; i < bytes.Length; i += 2)
                    {
                        expected[bytes[i] - 30] = bytes[i + 1];
                    }
                    Assert.Equal(expected, edt.Skip(30).Select(b => (int)b));
                }
                finally
                {
                    saved.Pairing.AdapterIpAddress = "127.0.0.2";
                    AppController.GetInstance().ModelUpdatePaused = false;
                }
            }
        }

        /// <summary>
        /// Reads the open dialog on the main looper, where the page's views live.
        /// </summary>
        private static CustomViewDialog Dialog() => Looper.MainLooper.Invoke(FoundationPage.getShowingDialog);

        /// <summary>Taps the row, chooses these picker indexes in its dialog (-1 leaves one) and taps OK.</summary>
        private static void Change(string row, params int[] choices)
        {
            Choose(row, choices);
            Assert.True(Host.Tap("OK"));
        }

        private static void Choose(string row, params int[] choices)
        {
            Assert.True(Host.Tap(row), row);
            var dialog = Assert.IsAssignableFrom<C2_UnitSettingDialog>(Dialog());
            // Sets the pickers on the main looper, in the order of dialog.Pickers. A negative
            // entry leaves that picker untouched.
            Looper.MainLooper.Invoke(() =>
            {
                for (int i = 0; i < choices.Length; i++)
                {
                    if (choices[i] >= 0) dialog.Pickers[i].SelectedIndex = choices[i];
                }
            });
        }

        private static void WaitForScreen(string text)
        {
            Assert.True(WaitFor(() => Host.Screen().Contains(text)), Host.Screen());
        }

        private PageName OpenUnitSetting()
        {
            PageName page = FoundationPage.nowPage;
            saved.AppSetting.ConnectedModel = C2_SelectConnectModelsViewModel.CONNECTED_MODEL_C2;
            Assert.True(Host.Tap("unitsettingButton"));
            Assert.Equal(PageName.C2_UnitSetting, FoundationPage.nowPage);
            WaitForScreen("充電停止充電率\n通常\n100%\n");
            return page;
        }

        [Fact]
        public void EveryDialogWritesItsSettingAndTheRowShowsTheUnitsValue()
        {
            int model = saved.AppSetting.ConnectedModel;
            PageName page = OpenUnitSetting();
            try
            {
                Change("充電停止充電率", 8, 7);            // 90 %, 80 %
                WaitForScreen("充電停止充電率\n通常\n90%\nグリーン/余剰電力充電\n80%\n");
                Change("放電停止充電率", 1, 3);            // 20 %, 40 %
                WaitForScreen("放電停止充電率\n通常\n20%\n自立\n40%\n");
                Change("自動充電", 4);                     // 40 %
                WaitForScreen("自動充電\n40%\n");
                Change("プラグホルダ ボタン無効設定", 3);
                WaitForScreen("プラグホルダ ボタン無効設定\n放電のみ無効です\n");

                // Six pickers: on, discharge, then hour and minute indexes for 01:30 and 05:00.
                // The day is a separate toggle, tapped next.
                Choose("タイマー3", 1, 1, 1, 30, 5, 0);     // on, discharge, 01:30 - 05:00
                Assert.True(Host.Tap("火"));
                Assert.True(Host.Tap("OK"));
                WaitForScreen("タイマー3\nON\n放電 火 01:30 - 05:00\n");

                // a new vehicle turns the timers off; the notice says so
                Change("接続車両", 2);
                WaitForScreen("---- C2_TimerOffDialog ----\n確認\nタイマーがOFFになりました。\n再設定してください。\n");
                Assert.True(Host.Tap("閉じる"));
                // Only the timer's ON flag is cleared; its kind, day and times stay as written.
                WaitForScreen("タイマー3\nOFF\n放電 火 01:30 - 05:00\n");
                WaitForScreen("接続車両\n2\n");

                Assert.True(Host.Tap("余剰電力充電停止"));
                // This dialog is set through its property rather than a picker.
                Looper.MainLooper.Invoke(() => ((C2_SurplusStopDialog)Dialog()).SurplusStopPercent = -2);
                Assert.True(Host.Tap("OK"));
                WaitForScreen("余剰電力充電停止\n-2%\n");
                Assert.True(Host.Tap("本体時刻設定"));
                Looper.MainLooper.Invoke(() => ((C2_UnitClockDialog)Dialog()).UnitClockDate = new DateTime(2031, 5, 6, 7, 8, 0));
                Assert.True(Host.Tap("OK"));
                WaitForScreen("本体時刻設定\n2031/05/06 07:0");

                // initialise: the unit's settings go back to its first ones
                Assert.True(Host.Tap("設定初期化"));
                Assert.True(Host.Tap("OK"));
                // Initialise puts the unit back to its first values, the same 100 % the page
                // opened with.
                WaitForScreen("充電停止充電率\n通常\n100%\n");
                WaitForScreen("タイマー3\nOFF\n充電 00:00 - 00:00\n");
                string screen = Host.Screen();
                Assert.Contains("プラグホルダ ボタン無効設定\n無効なボタンはありません\n", screen);
                Assert.Contains("余剰電力充電停止\n自動\n", screen);
            }
            finally
            {
                // the unit's first settings for the tests after this one
                var reset = new Receiver();
                var command = new C2_UnitSettingCommand();
                command.addReceiverObserver(reset);
                command.sendInit();
                reset.Done.Wait(TimeSpan.FromSeconds(10));
                unit::OBVELIX.Model.Telegram.DemoPackets.GetInstance().ClockOffset = TimeSpan.Zero;
                saved.AppSetting.ConnectedModel = model;
                Looper.MainLooper.Invoke(() => FoundationPage.reloadView(page));
            }
        }

        [Fact]
        public void DialogChecksKeepABadChoiceFromTheUnit()
        {
            int model = saved.AppSetting.ConnectedModel;
            PageName page = OpenUnitSetting();
            try
            {
                // an enabled timer needs a day
                Change("タイマー1", 1);
                // The dialog stays open with its warning key, so the write is held back.
                Assert.Equal("IDS_C2_DLGERROR_TIMER_DAYOFWEEK", ((C2_UnitSettingDialog)Dialog()).WarTextString);
                Assert.True(Host.Tap("キャンセル"));
                // the charge stop stays above the discharge stop (30 %)
                Change("充電停止充電率", 2, -1);
                // Given that index 8 is 90 %, index 2 is 30 %, equal to the discharge stop, so it
                // is refused.
                Assert.Equal("IDS_C2_DLGERROR_CHARGESTOP1", ((C2_UnitSettingDialog)Dialog()).WarTextString);
                Assert.True(Host.Tap("キャンセル"));
                Thread.Sleep(3000);   // a poll or two
                string screen = Host.Screen();
                // After the polls the rows still show the unit's old values, so neither refused
                // choice was written.
                Assert.Contains("タイマー1\nOFF\n", screen);
                Assert.Contains("充電停止充電率\n通常\n100%\n", screen);
            }
            finally
            {
                saved.AppSetting.ConnectedModel = model;
                Looper.MainLooper.Invoke(() => FoundationPage.reloadView(page));
            }
        }

        [Fact]
        public void RefusedWriteShowsItsNoticeInTheDialogOrOverThePage()
        {
            int model = saved.AppSetting.ConnectedModel;
            PageName page = OpenUnitSetting();
            // Answers every write with 0x51, a refusal.
            using (var unit = new RecordingUnit(0x51))
            {
                AppController.GetInstance().ModelUpdatePaused = true;
                Thread.Sleep(500);   // the page's timer read (F2 after F7) ends at the stand-in, not unanswered ahead of the writes
                // Redirected only after that read, so only the writes go to the recording unit.
                saved.Pairing.AdapterIpAddress = "127.0.0.7";
                try
                {
                    // A dialog row: its refusal shows inside the dialog.
                    Change("プラグホルダ ボタン無効設定", 2);
                    WaitForScreen("本体に設定できませんでした\nもう一度やり直してください");
                    Assert.IsType<C2_UnitSettingDialog>(Dialog());    // stays open for another try
                    Assert.True(Host.Tap("キャンセル"));

                    // a toggle has no dialog: the common notice, and the row shows the unit's value again
                    Assert.True(Host.Tap("off"));
                    // The tap on the toggle wrote at once, with no dialog to hold it.
                    WaitForScreen("操作に失敗しました\nしばらくしてからもう一度操作してください");
                    // One request from the dialog and one from the toggle, so a refused write is
                    // sent once and not retried.
                    Assert.Equal(2, unit.Writes.Count);
                    Assert.True(Host.Tap("閉じる"));
                    // After the notice closes, the toggle shows off again, its value before the
                    // tap.
                    Assert.Contains("インテリ・放電制御\n放電中に出力が小さい場合、直近の利用状況に基づき放電を一時停止または完全停止します(系統からの買電になります)\n[off]", Host.Screen());
                }
                finally
                {
                    // Restored before the using disposes the recording unit.
                    saved.Pairing.AdapterIpAddress = "127.0.0.2";
                    AppController.GetInstance().ModelUpdatePaused = false;
                    saved.AppSetting.ConnectedModel = model;
                    Looper.MainLooper.Invoke(() => FoundationPage.reloadView(page));
                }
            }
        }
    }
}
