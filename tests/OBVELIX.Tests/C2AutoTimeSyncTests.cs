extern alias unit;
using System;
using System.Diagnostics;
using System.Threading;
using Android.Runtime;
using OBVELIX.Controller;
using OBVELIX.Droid;
using Xunit;
using UnitModel = unit::OBVELIX.Model.Telegram.DemoPackets;

namespace OBVELIX.Tests
{
    /// <summary>
    /// The automatic time sync's rules against the unit stand-in's clock (stubs/V2HUnit on
    /// loopback); the sync of a 10-minute drift is C2JobTests.ClockSyncCorrectsTheUnitClock.
    /// </summary>
    [Collection("DroidLauncher")]
    public class C2AutoTimeSyncTests
    {
        static C2AutoTimeSyncTests()
        {
            unit::V2HUnit.Program.Start();
        }

        public C2AutoTimeSyncTests()
        {
            Host.Launch(typeof(MainApplication).Assembly);
            var clock = Stopwatch.StartNew();
            while (!Host.Screen().Contains("==== FoundationPage ====") && clock.Elapsed.TotalSeconds < 20)
            {
                Thread.Sleep(100);
            }
            AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = "127.0.0.2";
            AppController.GetInstance().SavedData.Pairing.DemoEnable = false;
        }

        [Theory]
        [InlineData(false, 10, 0)]      // the setting is off
        [InlineData(true, 120, 0)]      // 2 hours off: too far to be a drift
        [InlineData(true, 0, 2009)]     // a clock before 2010 is the unit's default, not a time
        public void ClockSyncLeavesTheUnitClock(bool enable, int minutes, int year)
        {
            var setting = AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate;
            bool before = setting.Enable;
            setting.Enable = enable;
            TimeSpan offset = year == 0 ? TimeSpan.FromMinutes(minutes) : new DateTime(year, 6, 1, 12, 0, 0) - DateTime.Now;
            UnitModel.GetInstance().ClockOffset = offset;
            try
            {
                var sync = new C2_AppAutoTimeSync();
                for (int i = 0; i < 30; i++)
                {
                    sync.update();       // the 30th call reads the unit clock
                }
                var clock = Stopwatch.StartNew();
                while (sync.updateing && clock.Elapsed.TotalSeconds < 20)
                {
                    Thread.Sleep(100);
                }
                Assert.False(sync.updateing);
                Assert.Equal(offset, UnitModel.GetInstance().ClockOffset);
            }
            finally
            {
                setting.Enable = before;
                UnitModel.GetInstance().ClockOffset = TimeSpan.Zero;
            }
        }
    }
}
