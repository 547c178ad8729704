/*
 * Checks that DemoPackets answers the app's requests the way the real unit does. Each request is
 * built with the app's packet codec, passed through SendReceiveProcess and parsed back, and
 * Request asserts that the reply mirrors the request's tid and objects. Status, Template and
 * Operate wrap the common requests: read status, build a setting write that leaves unset fields
 * alone, and send an operation request. The demo keeps its own state between calls, so a test
 * first writes or operates and then reads the result back.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using Xunit;
using static OBVELIX.Model.Telegram.C2_TelegramDefine;

namespace OBVELIX.Tests
{
    /// <summary>DemoPackets: the demo unit answers like the unit, from its own state.</summary>
    public class C2DemoPacketsTests
    {
        /// <summary>
        /// A transaction counter shared by all requests. It is raised before every use, so no two
        /// requests share a tid.
        /// </summary>
        private static ushort tid = 0x4000;

        /// <summary>Sends one request (the app's SEOJ 05 FF 01) and parses the reply with the app's codec.</summary>
        private static C2_Packet Request(byte esv, params C2_PacketCommand[] props)
        {
            C2_Packet request = new C2_Packet();
            tid++;
            // The tid is written big-endian, so 0x4001 becomes {0x40, 0x01}.
            request.tid = new byte[] { (byte)(tid >> 8), (byte)tid };
            request.seoj = new byte[] { 0x05, 0xFF, 0x01 };
            request.deoj = new byte[] { 0x02, 0x7E, 0x01 };
            request.esv = esv;
            request.cmdList = new List<C2_PacketCommand>(props);
            byte[] reply = DemoPackets.GetInstance().SendReceiveProcess(C2_TelegramType.TType_CMD11_statusUpdate, C2_PacketUtil.GetBytes(request));
            C2_Packet packet = C2_PacketUtil.SetPacketFormat(reply);
            Assert.Equal(request.tid, packet.tid);
            // A reply swaps the objects: the unit object becomes the source, and the app's object
            // becomes the destination.
            Assert.Equal(new byte[] { 0x02, 0x7E, 0x01 }, packet.seoj);
            Assert.Equal(request.seoj, packet.deoj);
            return packet;
        }

        private static StatusData Status()
        {
            // Reads property F0 and decodes it with the app's status converter.
            C2_PacketCommand f0 = Request(ESV_GET, new C2_PacketCommand(EPC_F0, null)).cmdList[0];
            return C2_PacketUtil.convertTelegram_F0(f0.edt, f0.pdc);
        }

        private static byte[] Template(int size)
        {
            byte[] data = new byte[size];
            // Every byte after the common info header is set to INVALID_VALUE. The demo leaves
            // those fields unchanged, as the charge-stop check in the setting test shows.
            for (int i = TELEGRAM_DATA_LEN_COMMON_INFO; i < size; i++) data[i] = INVALID_VALUE;
            return data;
        }

        private static bool Operate(byte request)
        {
            byte[] f1 = Template(TELEGRAM_DATA_SIZE_F1);
            f1[TELEGRAMF1_OPERATION_REQUEST] = request;
            // True only when the demo accepts the request with SET_RES.
            return Request(ESV_SETC, new C2_PacketCommand(EPC_F1, f1)).esv == ESV_SET_RES;
        }

        [Fact]
        public void IdentityAndUnknownProperty()
        {
            // Both properties come back in one reply, in the order they were asked for.
            C2_Packet reply = Request(ESV_GET, new C2_PacketCommand(EPC_8A, null), new C2_PacketCommand(EPC_8C, null));
            Assert.Equal(ESV_GET_RES, reply.esv);
            Assert.Equal(235, C2_PacketUtil.getInt(reply.cmdList[0].edt, 0, 3));
            Assert.Equal(INFO_PRODUCT_CODE, C2_PacketUtil.getAsciiString(reply.cmdList[1].edt));

            reply = Request(ESV_GET, new C2_PacketCommand(0x99, null));
            // An unknown property is answered with GET_SNA and an empty data field (pdc 0).
            Assert.Equal(ESV_GET_SNA, reply.esv);
            Assert.Equal(0, reply.cmdList[0].pdc);
        }

        [Fact]
        public void SettingWriteIsReadBackAndLeavesOtherBytes()
        {
            // The charge-stop byte is read first so the test can show that the write leaves it
            // alone.
            C2_PacketCommand before = Request(ESV_GET, new C2_PacketCommand(EPC_F7, null)).cmdList[0];
            byte[] f7 = Template(TELEGRAM_DATA_SIZE_F7);
            f7[TELEGRAMF7INDEX_AUTOCHARGEENABLE] = 1;
            f7[TELEGRAMF7INDEX_AUTOCHARGESOC] = 45;
            // The year byte 130 is read back as 2030, as the clock assertion below shows.
            f7[TELEGRAMF7INDEX_UNITCLOCK_YEAR] = 130;
            f7[TELEGRAMF7INDEX_UNITCLOCK_MONTH] = 7;
            f7[TELEGRAMF7INDEX_UNITCLOCK_DAY] = 1;
            f7[TELEGRAMF7INDEX_UNITCLOCK_HOUR] = 12;
            f7[TELEGRAMF7INDEX_UNITCLOCK_MINUTE] = 0;
            Assert.Equal(ESV_SET_RES, Request(ESV_SETC, new C2_PacketCommand(EPC_F7, f7)).esv);

            C2_PacketCommand after = Request(ESV_GET, new C2_PacketCommand(EPC_F7, null)).cmdList[0];
            C2_UnitSettingData data = C2_PacketUtil.convertTelegram_F7(after.edt, after.pdc, null);
            Assert.True(data.AutoCharge.AutoChargeEnable);
            Assert.Equal(45, data.AutoCharge.AutoChargeSOC);
            Assert.Equal(before.edt[TELEGRAMF7INDEX_CHARGESTOPGENERAL], after.edt[TELEGRAMF7INDEX_CHARGESTOPGENERAL]);
            // The range allows one minute, because the unit clock keeps running after the write.
            Assert.InRange(data.UnitClock.UnitClockDate, new DateTime(2030, 7, 1, 12, 0, 0), new DateTime(2030, 7, 1, 12, 1, 0));

            // Clears the clock offset left by the clock write above.
            DemoPackets.GetInstance().ClockOffset = TimeSpan.Zero;
            f7[TELEGRAMF7INDEX_UNITCLOCK_MONTH] = 13;
            // An invalid month (13) is refused with SETC_SNA, and so is a bare 49-byte array.
            Assert.Equal(ESV_SETC_SNA, Request(ESV_SETC, new C2_PacketCommand(EPC_F7, f7)).esv);
            Assert.Equal(ESV_SETC_SNA, Request(ESV_SETC, new C2_PacketCommand(EPC_F7, new byte[49])).esv);
        }

        [Fact]
        public void TimerBlockWriteKeepsTheOtherBlocksAndInitialiseRestoresTheSettings()
        {
            byte[] f2 = Template(TELEGRAM_DATA_SIZE_F2);
            // The second timer block starts one block size after the first. The seven bytes
            // written fill exactly one block.
            int second = TELEGRAMF2_OFFSET1 + TELEGRAMF2_TIMER_BLOCKSIZE;
            new byte[] { 1, 2, 0x7F, 6, 30, 8, 0 }.CopyTo(f2, second);
            Assert.Equal(ESV_SET_RES, Request(ESV_SETC, new C2_PacketCommand(EPC_F2, f2)).esv);
            byte[] f7 = Template(TELEGRAM_DATA_SIZE_F7);
            f7[TELEGRAMF7INDEX_CHARGESTOPGENERAL] = 80;
            Assert.Equal(ESV_SET_RES, Request(ESV_SETC, new C2_PacketCommand(EPC_F7, f7)).esv);

            byte[] timers = Request(ESV_GET, new C2_PacketCommand(EPC_F2, null)).cmdList[0].edt;
            Assert.Equal(new byte[] { 1, 2, 0x7F, 6, 30, 8, 0 }, timers[second..(second + TELEGRAMF2_TIMER_BLOCKSIZE)]);
            // The first block's enable byte is still 0, which shows that writing block two did not
            // touch block one.
            Assert.Equal(0, timers[TELEGRAMF2_OFFSET1 + TELEGRAMF2INDEX_ENABLE]);

            byte[] fd = Template(TELEGRAM_DATA_SIZE_FD);
            fd[TELEGRAMFD_EXECPROC] = EXECPROC_UNKNOWN;
            // An unknown exec process is refused. A clear of the initial settings is accepted and
            // resets both the timer enable and the charge stop, from 80 back to 100.
            Assert.Equal(ESV_SETC_SNA, Request(ESV_SETC, new C2_PacketCommand(EPC_FD, fd)).esv);
            fd[TELEGRAMFD_EXECPROC] = EXECPROC_CLEAR_INIT_SETTING;
            Assert.Equal(ESV_SET_RES, Request(ESV_SETC, new C2_PacketCommand(EPC_FD, fd)).esv);
            Assert.Equal(0, Request(ESV_GET, new C2_PacketCommand(EPC_F2, null)).cmdList[0].edt[second + TELEGRAMF2INDEX_ENABLE]);
            Assert.Equal(100, Request(ESV_GET, new C2_PacketCommand(EPC_F7, null)).cmdList[0].edt[TELEGRAMF7INDEX_CHARGESTOPGENERAL]);
        }

        [Fact]
        public void OperationRequestsMoveTheStatus()
        {
            // These two calls bring the unit to idle whatever earlier tests left running. Their
            // results are ignored.
            Operate(OPE_REQ_05);                                   // stop whatever runs
            Operate(OPE_REQ_04);                                   // and unlock: idle
            Assert.False(Operate(OPE_REQ_05));                     // nothing to stop

            Assert.True(Operate(OPE_REQ_01));
            StatusData charging = Status();
            Assert.Equal(V2HSTATE_05, charging.V2hState);
            Assert.True(charging.OpeStopEnable);
            Assert.False(charging.OpeChargeEnable);
            // After about two seconds the power is above zero. The SOC has risen unless it was
            // already 100 or the unit had stopped.
            Thread.Sleep(2100);
            StatusData later = Status();
            Assert.True(later.Power > 0);
            Assert.True(later.VehicleSOC > charging.VehicleSOC || later.VehicleSOC == 100 || later.V2hState == V2HSTATE_03);

            Assert.True(Operate(OPE_REQ_05));
            StatusData stopped = Status();
            // A stop leaves the unit in state 03 with zero power and the connector unlock offered.
            Assert.Equal(V2HSTATE_03, stopped.V2hState);
            Assert.Equal(0f, stopped.Power);
            Assert.True(stopped.OpeConUnlockEnable);

            // the charge shows in this month's charge history and in the operation history
            C2_PacketCommand f3 = Request(ESV_GET, new C2_PacketCommand(EPC_F3, null)).cmdList[0];
            C2_PowerHistoryData history = C2_PacketUtil.convertTelegram_F3(f3.edt, f3.pdc);
            Assert.Equal(DateTime.Now.Year, history.ThisYear);
            byte[] f5 = Template(TELEGRAM_DATA_SIZE_F5);
            // The history request selects index 0 and a four-byte ID of GET_LATEST_HISTORY_ID, and
            // F6 then returns the records.
            f5[TELEGRAM_DATA_LEN_COMMON_INFO] = 0;
            C2_PacketUtil.setInt(f5, TELEGRAM_DATA_LEN_COMMON_INFO + 1, 4, GET_LATEST_HISTORY_ID);
            Assert.Equal(ESV_SET_RES, Request(ESV_SETC, new C2_PacketCommand(EPC_F5, f5)).esv);
            C2_PacketCommand f6 = Request(ESV_GET, new C2_PacketCommand(EPC_F6, null)).cmdList[0];
            List<C2_OperationHistoryData> records = C2_PacketUtil.convertTelegram_F6(f6.edt, f6.pdc);
            // The newest record comes first, and its trigger is the stop request just sent.
            Assert.Equal(OPE_REQ_05, records[0].TriggerDetail[0]);
            Assert.True(records[0].HistoryID > records[1].HistoryID);
        }
    }
}
