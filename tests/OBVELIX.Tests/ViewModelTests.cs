/*
 * Exercises view models through the real pages and dialogs that own them. Page construction and
 * Show calls run on the Android main looper through OnMain, and assertions run afterwards on the
 * returned values. Status builds a synthetic F0 status telegram that two tests pass to Show.
 * Descendants walks the visual tree, so tests find buttons, delivery bars and collection views
 * where the page puts them. One test creates row views through the page's own template selector;
 * the last one changes a shared app setting and restores it in finally.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.View.CustomParts;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel;
using OBVELIX.ViewModel.Command;
using Xunit;

namespace OBVELIX.Tests
{
    /// <summary>
    /// The pages' view models: C2 status values and the operation menu's buttons, the OEM page's
    /// flow bar, and the C2 unit-setting rows as the page's templates show them.
    /// </summary>
    public class ViewModelTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so StandIn.Install runs again before every
        /// test.
        /// </summary>
        public ViewModelTests()
        {
            StandIn.Install();
        }

        /// <summary>
        /// Runs func on the main looper and hands its result back, so views are created and changed
        /// on the UI thread; tests return what they need as a tuple and assert outside.
        /// </summary>
        private static T OnMain<T>(System.Func<T> func) => Looper.MainLooper.Invoke(func);

        /// <summary>
        /// Pre-order, depth-first walk: each child is yielded before its own subtree. Visual
        /// children that are not Elements are skipped together with their subtrees. Tests that pick
        /// results by index, such as bars[0] and bars[1], depend on this order.
        /// </summary>
        private static IEnumerable<Element> Descendants(Element root)
        {
            foreach (Element child in ((IVisualTreeElement)root).GetVisualChildren().OfType<Element>())
            {
                yield return child;
                foreach (Element e in Descendants(child))
                {
                    yield return e;
                }
            }
        }

        /// <summary>A status (EPC F0, 83 bytes) with the given state, allowed operations, grid, SOC and power (W).</summary>
        private static StatusData Status(byte state, byte operations, byte grid, byte soc, int watts)
        {
            // All 0x53 (83) bytes start as 0xF0, and fields not written below keep it. The tests'
            // assertions read such fields as not available, as with U-O and the U-phase current.
            byte[] edt = Enumerable.Repeat((byte)0xF0, 0x53).ToArray();
            edt[0x1E] = state;
            edt[0x21] = operations;
            edt[0x22] = grid;
            edt[0x23] = 1;
            edt[0x24] = 1;
            edt[0x25] = soc;
            // setInt takes buffer, offset, byte count and value, so the power fills 4 bytes from
            // 0x28; negative watts, as in -2000, stand for discharge.
            C2_PacketUtil.setInt(edt, 0x28, 4, watts);
            C2_PacketUtil.setInt(edt, 0x2C, 2, 202);   // U-W; U-O stays "not available"
            C2_PacketUtil.setInt(edt, 0x34, 2, 100);   // W-phase 10.0 A; U-phase not available
            // The length passed here must match the 0x53-byte buffer built above.
            return C2_PacketUtil.convertTelegram_F0(edt, 0x53);
        }

        [Fact]
        public void C2StatusShowsTheUnitsStateAndTheMenuEnablesWhatItAllows()
        {
            // Buttons are grouped by their string CommandParameter, and a group counts as enabled
            // only if all its buttons are. This lets one mode appear on several buttons.
            var (vm, enabled) = OnMain(() =>
            {
                var dialog = new C2_OperationDialog();
                var model = (C2_StatusViewModel)dialog.BindingContext;
                // charging 3.5 kW during a power outage; the unit allows discharge and stop
                model.Show(Status(0x05, 0x02 | 0x10, 0x01, 50, 3500));
                var buttons = Descendants(dialog).OfType<CVButton>().Where(b => b.CommandParameter is string)
                    .GroupBy(b => (string)b.CommandParameter).ToDictionary(g => g.Key, g => g.All(b => b.IsEnabled));
                return (model, buttons);
            });

            Assert.Equal("充電中", vm.V2hState);
            Assert.Equal("status_supplypower_blackout.png", vm.GridState);
            Assert.True(vm.PowerEnable);
            Assert.Equal("status_arrow_charge.png", vm.PowerArrowPath);
            Assert.Equal("ope_charge.png", vm.ChgDisChg);
            // PowerABS is in kW, so 3500 W becomes 3500 / 1000 = 3.5.
            Assert.Equal(3.5f, vm.PowerABS);
            Assert.Equal("status_battery_3.png", vm.VehicleSOC);
            Assert.True(vm.UWLineVoltageEnable);
            Assert.False(vm.UOLineVoltageEnable);
            Assert.False(vm.UPhaseGridCurEnable);
            Assert.True(vm.WPhaseGridCurEnable);
            Assert.False(vm.PowerRecoveryRemainTimeEnable);

            Assert.False(enabled["MODE_CHG"]);
            Assert.True(enabled["MODE_DISCHG"]);
            Assert.True(enabled["MODE_STOP"]);
            Assert.False(enabled["MODE_LOCK"]);
            Assert.False(enabled["MODE_UNLOCK"]);

            // idle, no vehicle, no power: no arrow, no figure, empty battery picture
            OnMain(() => { vm.Show(Status(0x01, 0x01, 0x00, 0xFF, 0)); return 0; });
            // The same view model takes a second status, so these checks also show that Show
            // replaces the arrow and battery pictures from the charging status instead of keeping
            // them.
            Assert.False(vm.PowerEnable);
            Assert.Equal(Common.Constants.getEmptyImageResourcePath(), vm.PowerArrowPath);
            Assert.Equal(Common.Constants.getEmptyImageResourcePath(), vm.VehicleSOC);
            Assert.Equal("status_supplypower.png", vm.GridState);
        }

        [Fact]
        public void OemPageFlowBarAndSocFollowTheStatus()
        {
            var (vm, portrait, landscape) = OnMain(() =>
            {
                var page = new C2OEM_Status();
                var model = (C2OEM_StatusViewModel)page.BindingContext;
                // PowerString shows the magnitude in kW with one decimal: |-2000| / 1000 gives
                // "2.0", with no sign.
                model.Show(Status(0x06, 0x10, 0x00, 100, -2000)); // discharging 2 kW at 100 %
                // In tree order the first bar is the portrait one and the second is the landscape
                // one; the Up and Left assertions depend on that order.
                var bars = Descendants(page).OfType<CPSKDelivery>().ToList();
                return (model, bars[0].Direction, bars[1].Direction);
            });

            Assert.Equal("100", vm.SocString);
            Assert.Equal(100, vm.Soc);
            Assert.Equal("2.0", vm.PowerString);
            Assert.Equal(AnimeDirection.Up, portrait);
            Assert.Equal(AnimeDirection.Left, landscape);
            Assert.True(vm.IsVisibleV2hEllipse);
            Assert.False(vm.IsPowerOutage);
        }

        [Fact]
        public void C2UnitSettingRowsShowTheSettingsAndAToggleSendsOnlyWhenFlipped()
        {
            // Collects every parameter the ECHONET Lite row's command sends, so the test can check
            // that exactly one send happened.
            var sent = new List<ActionGenParam1>();
            var (vm, rows, toggle) = OnMain(() =>
            {
                var page = new C2_UnitSetting();
                var model = (C2_UnitSettingViewModel)page.BindingContext;
                var data = new C2_UnitSettingData();
                data.Surplus.SurplusStopPercent = -3;
                data.ChargeStop.ChargeStopGeneral = 90;
                data.ChargeStop.ChargeStopSpecial = 80;
                // Index 1 is the second timer, which is read back below as TYPE_TIMER + 1.
                data.TimerSettings[1] = new C2_TimerSetting { TimerEnable = true, BeginHour = 1, BeginMinute = 30, EndHour = 5, EndMinute = 0 };
                data.ButtonDis.ButtonDis = 2;
                model.Show(data);

                // Using the page's own selector gives each item the same row view type the page's
                // list would create for it.
                var selector = (CustomDataTemplateSelector)page.Resources["DataSelector"];
                var views = model.UnitSettingList.Select(item =>
                {
                    var view = (Microsoft.Maui.Controls.View)selector.SelectTemplate(item, page).CreateContent();
                    // Views created outside an items control are not bound automatically, so each
                    // one gets its item as BindingContext here.
                    view.BindingContext = item;
                    return view;
                }).ToList();
                var echonet = model.Item(C2_UnitSettingViewModel.TYPE_ECHONET_LITE);
                echonet.Command = new ActionParam<ActionGenParam1>(sent.Add);
                var row = (CvC2Toggle)views[model.UnitSettingList.IndexOf(echonet)];
                // The command is set before OnOff changes, so a send caused by this change would
                // show up in sent; only the switch flip below may send.
                echonet.OnOff = true;            // the unit reports it on: nothing is sent
                row.Switch.IsToggled = false;    // the user turns it off
                return (model, views, row);
            });

            // Counts by view type name: 4 timer rows, 2 SOC-stop rows, 5 toggles and an init row.
            string[] types = rows.Select(v => v.GetType().Name).ToArray();
            Assert.Equal(4, types.Count(t => t == "CvC2UnitSetTimer"));
            Assert.Equal(2, types.Count(t => t == "CvC2UnitSetSocStop"));
            Assert.Equal(5, types.Count(t => t == "CvC2Toggle"));
            Assert.Contains("CvC2UnitSetInit", types);

            Assert.Equal("-3%", vm.Item(C2_UnitSettingViewModel.TYPE_SURPLUSSTOP).Value);
            var chargeStop = (CvC2UnitSetSocStop)rows[vm.UnitSettingList.IndexOf(vm.Item(C2_UnitSettingViewModel.TYPE_CHARGESTOP))];
            Assert.Equal("90%", chargeStop.GeneralVal);
            Assert.Equal("80%", chargeStop.SpecialVal);
            Assert.Equal("IDS_C2_DETAILTXT_CHARGESTOP_GENERAL", chargeStop.SubTitleGeneral);
            var timer2 = vm.Item(C2_UnitSettingViewModel.TYPE_TIMER + 1);
            Assert.Equal("IDS_C2_DLGTXT_TIMER_ON", timer2.Value);
            // Begin 1:30 and end 5:00 are zero-padded to two digits each.
            Assert.Equal("01:30 - 05:00", timer2.Detail);
            Assert.Equal("IDS_C2_DETAILTXT_DISKEY_SENTENCE_2", vm.Item(C2_UnitSettingViewModel.TYPE_BUTTONDIS).Detail);

            var one = Assert.Single(sent);
            Assert.Equal("TYPE_ECHONET_LITE", one.type);
            Assert.False(one.chk);
            Assert.False(vm.Item(C2_UnitSettingViewModel.TYPE_ECHONET_LITE).OnOff);
            Assert.False(toggle.OnOff);
        }

        [Fact]
        public void UnitSettingPageHidesThePvRowsWhilePvSettingsAreHidden()
        {
            // The setting object is shared across tests, so its value is saved here and restored
            // in finally, even if an assertion fails.
            var settings = Controller.AppController.GetInstance().SavedData.AppSetting;
            bool saved = settings.McuPvInvisibleEnable;
            try
            {
                // Both values are checked in one test, with a fresh page built for each.
                foreach (bool hide in new[] { true, false })
                {
                    settings.McuPvInvisibleEnable = hide;
                    var shown = OnMain(() =>
                    {
                        var page = new UnitSettingEx();
                        // Called directly so the page fills its lists without being shown.
                        page.OnContentBodyDisplayed();
                        // The page may hold several collection views; Single picks the one whose
                        // parent is visible and throws if none or more than one are.
                        var list = Descendants(page).OfType<CollectionView>().Single(c => ((Microsoft.Maui.Controls.View)c.Parent).IsVisible);
                        return ((IEnumerable<UnitSettingItem>)list.ItemsSource).Select(i => i.CommandParameter).ToList();
                    });
                    Assert.Equal(!hide, shown.Contains("TYPE_PVCHG"));
                    Assert.Equal(!hide, shown.Contains("TIMER_GRN"));
                    // The additional-charge row stays whatever the setting is, so it confirms the
                    // list was filled.
                    Assert.Contains("TYPE_ADDCHG", shown);
                }
            }
            finally
            {
                settings.McuPvInvisibleEnable = saved;
            }
        }
    }
}
