extern alias unit;
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.OS;
using Android.Runtime;
using OBVELIX.Controller;
using OBVELIX.Droid;
using OBVELIX.View;
using OBVELIX.ViewModel;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;
using UnitModel = unit::OBVELIX.Model.Telegram.DemoPackets;

namespace OBVELIX.Tests
{
    /// <summary>
    /// C2 charge / discharge history (the parse is in C2PacketTests): the history tab of the
    /// launched app reading the unit stand-in (stubs/V2HUnit, 127.0.0.2:3610 on loopback).
    /// </summary>
    [Collection("DroidLauncher")]
    public class C2HistoryTests
    {
        static C2HistoryTests()
        {
            unit::V2HUnit.Program.Start();
        }

        /// <summary>
        /// Sets the stand-in's charged and discharged energy of its today (Wh), as its own charging
        /// and discharging would have added it up.
        /// </summary>
        private static void UnitEnergyToday(double chargeWh, double dischargeWh)
        {
            var days = (Dictionary<DateTime, double[]>)typeof(UnitModel).GetField("energyWh", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnitModel.GetInstance());
            days[UnitModel.GetInstance().UnitClock.Date] = new[] { chargeWh, dischargeWh };   // the unit is idle: nothing else writes it
        }

        [Fact]
        public void HistoryTabShowsTheUnitsHistoryAndReloadReadsItAgain()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            Assert.True(WaitFor(() => Host.Screen().Contains("==== FoundationPage ====")));
            var saved = AppController.GetInstance().SavedData;
            int model = saved.AppSetting.ConnectedModel;
            PageName page = FoundationPage.nowPage;
            saved.Pairing.AdapterIpAddress = "127.0.0.2";
            saved.Pairing.DemoEnable = false;
            saved.AppSetting.ConnectedModel = C2_SelectConnectModelsViewModel.CONNECTED_MODEL_C2;
            DateTime today = UnitModel.GetInstance().UnitClock;
            try
            {
                UnitEnergyToday(1234, 5678);
                Assert.True(Host.Tap("historyButton"));
                Assert.Equal(PageName.C2_History, FoundationPage.nowPage);
                // a row is the day (or month), the charged and the discharged kWh
                Assert.True(WaitFor(() => Host.Screen().Contains(today.Day + "日\n1.2\n5.6\n")), Host.Screen());
                string screen = Host.Screen();
                Assert.Contains("今月 " + today.Year + "/" + today.Month + "\n充電(kWh)\n放電(kWh)\n", screen);
                Assert.Contains("今年 " + today.Year + "\n", screen);
                Assert.Contains("\n" + today.Month + "月\n1.2\n5.6\n", screen);
                Assert.Contains("去年 " + (today.Year - 1) + "\n", screen);

                UnitEnergyToday(2345, 6789);
                Assert.True(Host.Tap("main_header_reload.png"));     // the header's reload icon
                Assert.True(WaitFor(() => Host.Screen().Contains(today.Day + "日\n2.3\n6.7\n")), Host.Screen());
            }
            finally
            {
                saved.AppSetting.ConnectedModel = model;
                Looper.MainLooper.Invoke(() => FoundationPage.reloadView(page));
            }
        }
    }
}
