/*
 * Checks the C2 frame codec and property parsers in C2_PacketUtil using fixed byte arrays only,
 * with no app and no network. A whole frame is parsed and rebuilt byte for byte, and corrupted
 * copies must parse to null. Replies are judged by their ESV. F0, F7, F2 and F3 property data are
 * laid out by offset and converted into status, unit setting and history objects. Each parser is
 * also given a length it must reject.
 */
using System;
using System.Linq;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using Xunit;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>C2 (ECHONET Lite) frame codec and property parsers.</summary>
    public class C2PacketTests
    {
        /// <summary>
        /// A reply frame: a 12-byte head whose last byte, the OPC, announces two properties. These
        /// follow as EPC, PDC and data: one with 3 data bytes and one with 12 ASCII bytes.
        /// </summary>
        private static readonly byte[] Frame =
        {
            0x10, 0x81, 0x01, 0x2C, 0x02, 0x7E, 0x01, 0x05, 0xFF, 0x01, 0x72, 0x02,
            0x8A, 0x03, 0x00, 0x00, 0xEB,
            0x8C, 0x0C, (byte)'V', (byte)'S', (byte)'G', (byte)'3', (byte)'-', (byte)'6', (byte)'6', (byte)'6', (byte)'C', (byte)'N', (byte)'7', (byte)' ',
        };

        [Fact]
        public void GoodFrameParsesAndBuildsBack()
        {
            C2_Packet packet = C2_PacketUtil.SetPacketFormat(Frame);

            Assert.Equal(new byte[] { 0x01, 0x2C }, packet.tid);
            Assert.Equal(new byte[] { 0x02, 0x7E, 0x01 }, packet.seoj);
            Assert.Equal(new byte[] { 0x05, 0xFF, 0x01 }, packet.deoj);
            Assert.Equal(0x72, packet.esv);
            // getInt reads the PDC bytes from offset 0 as one big-endian number, so 00 00 EB gives
            // 235.
            Assert.Equal(235, C2_PacketUtil.getInt(packet.cmdList[0].edt, 0, packet.cmdList[0].pdc));
            Assert.Equal("VSG3-666CN7 ", C2_PacketUtil.getAsciiString(packet.cmdList[1].edt));
            // Rebuilding must give back the same bytes, so the parse keeps every field GetBytes
            // writes.
            Assert.Equal(Frame, C2_PacketUtil.GetBytes(packet));
        }

        [Theory]
        [InlineData(0, 0x11)]      // EHD1 is not 0x10
        [InlineData(18, 0x0D)]     // PDC runs past the end
        [InlineData(11, 0x01)]     // OPC says one property, two follow
        [InlineData(-1, 0)]        // shorter than the 12-byte head
        public void BadFramesAreNull(int index, byte value)
        {
            // -1 cuts the frame to 11 bytes. The other rows patch one byte of a clone, so Frame
            // stays unchanged for the other tests.
            byte[] bad = index < 0 ? Frame.Take(11).ToArray() : (byte[])Frame.Clone();
            if (index >= 0)
            {
                // For example, row 18 sets the second PDC to 13 where only 12 bytes follow, one
                // past the end.
                bad[index] = value;
            }
            Assert.Null(C2_PacketUtil.SetPacketFormat(bad));
        }

        [Fact]
        public void RepliesAreJudgedByEsv()
        {
            C2_Packet packet = C2_PacketUtil.SetPacketFormat(Frame);
            // Frame's ESV 0x72 is an accepted reply. Changing it to 0x51 on the same object makes
            // it a refusal. A null packet, as when no reply comes, is a timeout.
            Assert.Equal(CommonCheckStatus.C2_AckResponse, C2_PacketUtil.judgeUpdaterCommonError(packet));
            packet.esv = 0x51;
            Assert.Equal(CommonCheckStatus.C2_NakResponse, C2_PacketUtil.judgeUpdaterCommonError(packet));
            Assert.Equal(CommonCheckStatus.TimeOutError, C2_PacketUtil.judgeUpdaterCommonError(null));
            Assert.False(C2_PacketUtil.IsResponseEsvSet(packet));
        }

        [Theory]
        [InlineData(0x53)]
        [InlineData(0x56)]
        public void StatusF0Parses(int size)
        {
            // Both 0x53 and 0x56 bytes parse, while 0x54 below gives null, so the length is not
            // checked only against a minimum.
            byte[] f0 = new byte[size];
            f0[0x1E] = 0x05;                                   // charging
            f0[0x1F] = 0x01;
            f0[0x21] = 0x12;                                   // discharge and stop allowed
            f0[0x25] = 61;
            // 0xF0F0 marks a value as absent: its En flag comes back false, as for the value at
            // 0x2E.
            C2_PacketUtil.setInt(f0, 0x26, 2, 0xF0F0);         // no power recovery time
            // Power is stored in thousandths: -1500 gives -1.5.
            C2_PacketUtil.setInt(f0, 0x28, 4, -1500);
            C2_PacketUtil.setInt(f0, 0x2C, 2, 202);
            C2_PacketUtil.setInt(f0, 0x2E, 2, 0xF0F0);
            // Grid current is stored in tenths: -74 gives -7.4.
            C2_PacketUtil.setInt(f0, 0x32, 2, -74);
            // The year byte is counted from 1900, so 126 gives 2026; month, day, hour and minute
            // follow.
            f0[0x38] = 126; f0[0x39] = 3; f0[0x3A] = 4; f0[0x3B] = 5; f0[0x3C] = 6;

            StatusData data = C2_PacketUtil.convertTelegram_F0(f0, (byte)size);

            Assert.Equal(5, data.V2hState);
            Assert.Equal(1, data.OperationReq);
            Assert.False(data.OpeChargeEnable);
            Assert.True(data.OpeDisChargeEnable && data.OpeStopEnable);
            Assert.Equal(61, data.VehicleSOC);
            Assert.False(data.PowerRecoveryRemainTimeEn);
            Assert.True(data.PowerEn);
            Assert.Equal(-1.5f, data.Power);
            Assert.True(data.UWLineVoltageEn);
            Assert.Equal(202, data.UWLineVoltage);
            Assert.False(data.UOLineVoltageEn);
            Assert.Equal(-7.4f, data.UPhaseGridCur, 3);
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 0), data.McuSysDate);
            // A 0x54-byte block is not an accepted length.
            Assert.Null(C2_PacketUtil.convertTelegram_F0(new byte[0x54], 0x54));
        }

        [Fact]
        public void UserSettingsAndTimersParse()
        {
            byte[] f7 = new byte[50];
            // F7 offsets: 30 charge stop, 32 discharge stop, 36 auto charge on, 37 its SOC, 38
            // surplus stop, 48 ECHONET Lite. Offsets 43 to 47 hold the unit clock, with the year
            // counted from 1900 (125 gives 2025).
            f7[30] = 90; f7[32] = 20; f7[36] = 1; f7[37] = 40; f7[38] = 3; f7[48] = 1;
            f7[43] = 125; f7[44] = 12; f7[45] = 31; f7[46] = 23; f7[47] = 59;
            byte[] f2 = new byte[58];
            // Each timer is seven bytes from offset 30: enable, kind, day flags, then begin hour
            // and minute and end hour and minute. Index 1 therefore starts at 37, and day flags
            // 0x41 are Sunday and Saturday.
            byte[] timer2 = { 1, 2, 0x41, 22, 30, 6, 0 };
            timer2.CopyTo(f2, 37);

            C2_UnitSettingData data = C2_PacketUtil.convertTelegram_F7(f7, 50, new C2_UnitSettingData());
            // F2 fills the same object F7 returned, so one C2_UnitSettingData carries both.
            data = C2_PacketUtil.convertTelegram_F2(f2, 58, data);

            Assert.Equal(90, data.ChargeStop.ChargeStopGeneral);
            Assert.Equal(20, data.DischargeStop.DischargeStopGeneral);
            Assert.True(data.AutoCharge.AutoChargeEnable);
            Assert.Equal(40, data.AutoCharge.AutoChargeSOC);
            // The surplus byte holds the value without its sign: 3 reads as -3.
            Assert.Equal(-3, data.Surplus.SurplusStopPercent);
            Assert.True(data.EchonetLiteEnable);
            Assert.Equal(new DateTime(2025, 12, 31, 23, 59, 0), data.UnitClock.UnitClockDate);
            C2_TimerSetting timer = data.TimerSettings[1];
            Assert.True(timer.TimerEnable);
            Assert.Equal(C2_TimerSetting.DayOfWeekFlags.Sunday | C2_TimerSetting.DayOfWeekFlags.Saturday, timer.DayOfWeek);
            Assert.Equal(new[] { 22, 30, 6, 0 }, new[] { timer.BeginHour, timer.BeginMinute, timer.EndHour, timer.EndMinute });
            Assert.False(data.TimerSettings[0].TimerEnable);
            // 49 bytes is one short of F7's 50 and gives null.
            Assert.Null(C2_PacketUtil.convertTelegram_F7(f7, 49, data));
        }

        [Fact]
        public void ChargeHistoryF3Parses()
        {
            // F3 layout: the year in 2 bytes at 0 and the month at 2, then 2-byte entries. These
            // are 31 days of this month from 0x08, 31 days of last month from 0x46, 12 months of
            // this year from 0x84 and 12 months of last year from 0x9C. The last entry ends at
            // 0x9C + 24 = 180, the whole block.
            byte[] f3 = new byte[180];
            C2_PacketUtil.setInt(f3, 0, 2, 2026);
            f3[2] = 3;
            C2_PacketUtil.setInt(f3, 0x08 + 4 * 2, 2, 123);    // 5th of this month
            C2_PacketUtil.setInt(f3, 0x84 + 2 * 2, 2, 456);    // March of this year
            C2_PacketUtil.setInt(f3, 0x46 + 2 * 2, 2, 77);     // 3rd of last month
            C2_PacketUtil.setInt(f3, 0x9C + 11 * 2, 2, 888);   // December of last year

            C2_PowerHistoryData data = C2_PacketUtil.convertTelegram_F3(f3, 180);

            Assert.Equal(2026, data.ThisYear);
            Assert.Equal(31, data.DailyChgDataA.Count);
            Assert.Equal(123u, data.DailyChgDataA[4]);
            Assert.Equal(456u, data.MonthlyChgDataA[2]);
            Assert.Empty(data.DailySupDataA);
            Assert.Equal(77u, data.DailyChgDataB[2]);
            Assert.Equal(888u, data.MonthlyChgDataB[11]);
            // One byte short of 180 gives null.
            Assert.Null(C2_PacketUtil.convertTelegram_F3(f3, 179));
        }
    }
}
