/*
 * Runs the first-generation demo without the app around it. Each test builds a request Packet,
 * adds a CRC and applies the XOR encoding, and passes it to BaseDemo.SendReceiveProcess. The reply
 * is decoded the same way and then parsed with the app's own StatusUpdate and UnitSettingUpdate
 * parsers. xunit runs the tests of one class one after another. The state machine tests read
 * status a fixed number of times per phase, so they depend on the demo's phase lengths and on how
 * far each status read moves it on.
 */
using System;
using System.Collections.Generic;
using OBVELIX.DataModel;
using OBVELIX.Model.Demo;
using OBVELIX.Model.Telegram;
using OBVELIX.Model.Update;
using Xunit;
using static OBVELIX.Model.Telegram.TelegramDefine;

namespace OBVELIX.Tests
{
    /// <summary>
    /// The first-generation demo (Model/Demo through BaseDemo) answering request frames as the unit
    /// would. The demo state is static, so every test that steps it is in this one class.
    /// </summary>
    public class DModelDemoTests
    {
        /// <summary>
        /// Every request carries uid 1 and the session bytes 0x12 0x34; each property tuple is
        /// appended in order, and a null data array asks for that property's value.
        /// </summary>
        private static Packet Exchange(TelegramType ttype, byte cmd, params (byte pid, byte[] dat)[] props)
        {
            Packet req = new Packet { uid = 1, sid = new byte[] { 0x12, 0x34 }, cmd = cmd };
            foreach (var (pid, dat) in props)
                PacketUtil.addPacketCommand(req.cmdList, pid, dat);
            // The same XOR step both encodes the request and decodes the reply, and the CRC is
            // added before encoding.
            byte[] reply = BaseDemo.SendReceiveProcess(ttype, Adapter.encryptionXOR(PacketUtil.GetBytesAddCrc(req)));
            Packet res = PacketUtil.SetPacketFormat(Adapter.encryptionXOR(reply));
            Assert.NotNull(res);
            // The reply must echo the request's session bytes, which ties it to this request.
            Assert.Equal(req.sid, res.sid);
            return res;
        }

        private static StatusData Status()
        {
            // A status read asks for property 0x25 with no data and must be answered with CMD_22.
            Packet res = Exchange(TelegramType.TType_CMD21_StatusUpdate, CMD_21, (0x25, null));
            Assert.Equal(CMD_22, res.cmd);
            return StatusUpdate.ParseStatus(res);
        }

        private static void Key(int mode)
        {
            // A mode key is one byte in property 0x26; the demo must acknowledge it with CMD_32.
            Assert.Equal(CMD_32, Exchange(TelegramType.TType_CMD31_SendModeChange, CMD_31, (0x26, new byte[] { (byte)mode })).cmd);
        }

        [Fact]
        public void ChargeStopUnlockCycleFollowsTheStateMachine()
        {
            StatusData s = Status();
            Assert.Equal(1, s.V2hState);                            // idle
            Assert.Equal(-1, StatusUpdate.GetVehicleSOC(s));        // connector not connected
            Assert.True(s.OpeChargeEnable);
            Assert.False(s.OpeStopEnable);
            Assert.Equal(400, s.UOLineVoltage);
            Assert.False(s.OWLineVoltageEn);

            // The read counts below are exact: locking lasts two reads, preparing five (the one
            // right after plus the four in the loop), and ending three, before the next state
            // shows.
            Key(1);                                                 // charge
            Assert.Equal(2, Status().V2hState);                     // lock in progress, 3000 ms
            Assert.Equal(2, Status().V2hState);
            Assert.Equal(4, Status().V2hState);                     // preparing, 10000 ms
            for (int i = 0; i < 4; i++)
                Assert.Equal(4, Status().V2hState);
            s = Status();
            Assert.Equal(5, s.V2hState);                            // charging
            // The power arrow is 0 while charging and -1 once locked after stopping.
            Assert.Equal(0, StatusUpdate.GetPowerArrow(s));
            Assert.True(s.Power > 0);
            // At the start of charging the vehicle SOC is expected between 0 and 6, no longer -1.
            Assert.InRange(StatusUpdate.GetVehicleSOC(s), 0, 6);
            Assert.True(s.OpeStopEnable);

            Key(5);                                                 // stop
            Assert.Equal(8, Status().V2hState);                     // ending, 6000 ms
            Assert.Equal(8, Status().V2hState);
            Assert.Equal(8, Status().V2hState);
            s = Status();
            Assert.Equal(3, s.V2hState);                            // locked
            Assert.Equal(-1, StatusUpdate.GetPowerArrow(s));

            Key(4);                                                 // unlock
            Assert.Equal(3, Status().V2hState);
            Assert.Equal(1, Status().V2hState);                     // idle again
        }

        [Fact]
        public void UnlockKeyInIdleIsIgnored()
        {
            // Relies on the demo being idle, which is where the charge cycle test leaves it.
            Assert.Equal(1, Status().V2hState);
            Key(4);                                                 // unlock means nothing when idle
            Assert.Equal(1, Status().V2hState);
            Assert.Equal(1, Status().V2hState);
        }

        [Fact]
        public void UnitSettingWritesAreReadBack()
        {
            // Only the time of day counts: 1:30 and 5:00 are read back as 90 and 300 minutes after
            // midnight (1 * 60 + 30 and 5 * 60).
            byte[] timer = new TimerSetting { Enable = true, StartTime = new DateTime(1, 1, 1, 1, 30, 0), EndTime = new DateTime(1, 1, 1, 5, 0, 0) }.getByteData();
            Assert.Equal(CMD_32, Exchange(TelegramType.TType_CMD31_SendChangeTimer, CMD_31, (0x21, timer)).cmd);
            // Both SOC limits go in one frame, as properties 0x12 and 0x13; the readback expects
            // 20 as the lower and 90 as the upper limit.
            Exchange(TelegramType.TType_CMD31_SendUpperLowerSOC, CMD_31, (0x12, new byte[] { 20 }), (0x13, new byte[] { 90 }));
            Exchange(TelegramType.TType_CMD31_SendToggleValue, CMD_31, (0x18, new byte[] { 1 }));

            UnitSettingData d = UnitSettingUpdate.ParseUnitSetting(Exchange(TelegramType.TType_CMD21_UnitSettingUpdate, CMD_21, (0x21, null)));
            Assert.True(d.CHGTimer.Enable);
            Assert.Equal(90, d.CHGTimer.StartTime.Hour * 60 + d.CHGTimer.StartTime.Minute);
            Assert.Equal(300, d.CHGTimer.EndTime.Hour * 60 + d.CHGTimer.EndTime.Minute);
            Assert.Equal(20, d.LowerSOC);
            Assert.Equal(90, d.UpperSOC);
            Assert.True(d.PVChgEn);
            Assert.True(d.MainStateEnable);
        }

        [Fact]
        public void ClockWriteMovesTheDemoClock()
        {
            // Date bytes 25, 6, 30 come back as 30 June 2025; the time is 825 minutes (13 * 60 +
            // 45) written as a two-byte value at offset 0.
            Exchange(TelegramType.TType_CMD31_SendChangeClock, CMD_31,
                     (0x10, new byte[] { 25, 6, 30 }), (0x11, PacketUtil.setUint(new byte[2], 0, 2, 13 * 60 + 45)));
            Packet res = Exchange(TelegramType.TType_CMD21_UnitSettingUpdate, CMD_21, (0x10, null));
            Assert.Equal(new DateTime(2025, 6, 30, 13, 45, 0), UnitSettingUpdate.ParseUnitSetting(res).McuSysDate);
            res = Exchange(TelegramType.TType_CMD21_TimeUpdate, CMD_21, (0x11, null));     // the time sync's read
            // The minute value is read from the reply's second property entry, not its first.
            Assert.Equal(13 * 60 + 45, (int)PacketUtil.getUint(res.cmdList[1].dat, 0, 2));
        }

        [Fact]
        public void PairingDeleteStatusReportsDone()
        {
            // The delete carries property 0x1B with four data bytes and must be acknowledged with
            // CMD_F2; the following status request is answered with CMD_F5 whose first property is
            // 0xF3 with a zero first byte.
            Assert.Equal(CMD_F2, Exchange(TelegramType.TType_CMDF1_SendPairingDelete, CMD_F1, (0x1B, new byte[] { 1, 0, 0, 0 })).cmd);
            Packet res = Exchange(TelegramType.TType_CMDF4_SendGetStatus, CMD_F4);
            Assert.Equal(CMD_F5, res.cmd);
            Assert.Equal(0xF3, res.cmdList[0].pid);
            Assert.Equal(0x00, res.cmdList[0].dat[0]);
        }

        [Fact]
        public void GarbageRequestGetsNoReply()
        {
            // Three bytes are not a valid frame; the demo answers with null rather than throwing.
            Assert.Null(BaseDemo.SendReceiveProcess(TelegramType.TType_CMD21_StatusUpdate, new byte[] { 1, 2, 3 }));
        }
    }
}
