/*
 * Answers ECHONET Lite request frames as a V2H unit would, from one shared instance whose state is
 * guarded by a single lock. SendReceiveProcess parses the frame and runs Advance to move charge or
 * discharge on by the time since the last request. It then sends each property to GetProperty or
 * SetProperty and builds the reply with the matching ESV. Writes feed later reads: F1 goes through
 * Operate and ChangeState, and F7, F2 and FD edit the stored settings. Accepted writes other than
 * F5, and every state change, append 32-byte history records that F6 returns. Energy per
 * unit-clock day, kept by Advance, is summed into F3, F4 and F8.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static OBVELIX.Model.Telegram.C2_TelegramDefine;

namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// デモ用の V2H（ECHONET Lite 機器 02 7E 01）：要求電文に、本物の機器と同じ形の応答電文を返す。
    /// It keeps its own state: writes (SetC) are read back by Get, an operation request (F1) moves
    /// charge / discharge / lock / stop, SOC, power and energy follow the elapsed time, and the
    /// history grows from that activity. Uses nothing but C2_TelegramDefine, so the unit stand-in
    /// (stubs/V2HUnit) compiles this file too. The telegram type is an app-side label and is not
    /// needed to answer.
    /// </summary>
    public sealed class DemoPackets
    {
        /// <summary>
        /// The constructor is private, so every caller shares this one instance and its simulated
        /// state.
        /// </summary>
        private static readonly DemoPackets instance = new DemoPackets();
        public static DemoPackets GetInstance() { return instance; }

        /// <summary>
        /// SOC is in percent points and moves 0.5 per elapsed second, so charging from 60 to 100
        /// takes 80 seconds.
        /// </summary>
        private const double SOC_PER_SECOND = 0.5;
        /// <summary>
        /// Power ramps by POWER_STEP_W per second up to this cap, so it reaches 6000 W after 12
        /// seconds of running.
        /// </summary>
        private const double POWER_MAX_W = 6000;
        private const double POWER_STEP_W = 500;
        /// <summary>
        /// Reported as the line voltage in F0, and used to turn power into current there.
        /// </summary>
        private const int LINE_VOLTAGE = 202;
        /// <summary>
        /// Discharge never goes below this SOC, even if the F7 discharge stop is set lower.
        /// </summary>
        private const int SOC_MIN = 10;
        /// <summary>
        /// Stored as the trigger byte of kind-0 history records, to tell an operation request from
        /// a settings write.
        /// </summary>
        private const byte TRIGGER_OPERATION = 0x01;
        private const byte TRIGGER_SETTING = 0x02;

        /// <summary>
        /// Taken for the whole of SendReceiveProcess; ClockOffset and UnitClock are read and
        /// written without it.
        /// </summary>
        private readonly object lockObject = new object();
        private readonly Dictionary<byte, byte[]> properties = new Dictionary<byte, byte[]>();
        /// <summary>
        /// Keyed by the unit-clock date, with Wh values: index 0 is charge and index 1 is
        /// discharge.
        /// </summary>
        private readonly Dictionary<DateTime, double[]> energyWh = new Dictionary<DateTime, double[]>();  // day -> {charge, discharge}
        /// <summary>
        /// Each record is 32 bytes; byte 11 is the kind (0 for operation and setting records, 1 for
        /// state events).
        /// </summary>
        private readonly List<byte[]> history = new List<byte[]>();
        /// <summary>
        /// Holds at most 20 entries; AddAccessLog drops the oldest entry.
        /// </summary>
        private readonly List<string> accessLog = new List<string>();
        /// <summary>
        /// IDs start at 1 and rise by one per record and are never reset, not even when history is
        /// cleared, so list order is also ID order.
        /// </summary>
        private uint nextHistoryId = 1;
        /// <summary>
        /// Elapsed time is measured in UTC, so changing ClockOffset never adds charge or energy.
        /// </summary>
        private DateTime lastAdvance = DateTime.UtcNow;

        private byte v2hState = V2HSTATE_01;
        private byte operationReq = OPE_REQ_00;
        private double soc = 60;
        private double powerW = 0;

        /// <summary>本体時計の進み（本体時計 = 現在時刻 + ClockOffset）</summary>
        public TimeSpan ClockOffset { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Local time plus the offset; all timestamps, the day key for energy and the clock fields
        /// come from it.
        /// </summary>
        public DateTime UnitClock { get { return DateTime.Now + ClockOffset; } }

        /// <summary>
        /// Fills the fixed identity properties, then the default settings, then zeroed buffers for
        /// F8 to FC with their text written just after the common info.
        /// </summary>
        private DemoPackets()
        {
            properties[EPC_80] = new byte[] { 0x30 };
            properties[EPC_8A] = new byte[] { 0x00, 0x00, 0xEB };
            properties[EPC_8C] = Encoding.ASCII.GetBytes(INFO_PRODUCT_CODE);
            properties[EPC_8D] = Encoding.ASCII.GetBytes("V2H-SN-00001");
            InitSettings();
            properties[EPC_F8] = new byte[TELEGRAM_DATA_SIZE_F8];
            properties[EPC_F9] = new byte[TELEGRAM_DATA_SIZE_F9];
            properties[EPC_FA] = new byte[TELEGRAM_DATA_SIZE_FA];
            properties[EPC_FB] = new byte[TELEGRAM_DATA_SIZE_FB];
            properties[EPC_FC] = new byte[TELEGRAM_DATA_SIZE_FC];
            Encoding.ASCII.GetBytes("000001V2H001").CopyTo(properties[EPC_FB], TELEGRAM_DATA_LEN_COMMON_INFO);   // sales no, device id
            Encoding.ASCII.GetBytes("000001").CopyTo(properties[EPC_FC], TELEGRAM_DATA_LEN_COMMON_INFO);         // serial no
            properties[EPC_F5] = new byte[TELEGRAM_DATA_SIZE_F5];
            // The kind byte at TELEGRAM_DATA_LEN_COMMON_INFO stays 0 and every later byte is 0xFF,
            // so any ID that CreateHistory reads from this span is 0xFFFFFFFF and excludes no
            // record.
            for (int i = TELEGRAM_DATA_LEN_COMMON_INFO + 1; i < TELEGRAM_DATA_SIZE_F5; i++)
            {
                properties[EPC_F5][i] = 0xFF;   // latest history
            }
        }

        /// <summary>F7/F2 の初期値（時計はそのまま）</summary>
        private void InitSettings()
        {
            // Built fresh on each call, so the clock bytes start at 0; GetProperty fills them from
            // UnitClock on every read, which is why the clock survives a reset.
            byte[] f7 = new byte[TELEGRAM_DATA_SIZE_F7];
            // Copied from the charge-stop index onward: the first value, 100, is the charge stop
            // that Advance reads, so charging runs to a full 100 by default.
            byte[] values = { 100, 100, 30, 50, 0, 0, 0, 30, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 1, 0 };
            values.CopyTo(f7, TELEGRAMF7INDEX_CHARGESTOPGENERAL);
            properties[EPC_F7] = f7;
            byte[] f2 = new byte[TELEGRAM_DATA_SIZE_F2];
            // All four timer blocks get kind byte 1; their enable bytes stay 0, so every timer
            // starts off.
            for (int k = 0; k < 4; k++)
            {
                f2[TELEGRAMF2_OFFSET1 + k * TELEGRAMF2_TIMER_BLOCKSIZE + TELEGRAMF2INDEX_KIND] = 0x01;
            }
            properties[EPC_F2] = f2;
        }

        /// <summary>
        /// 要求電文に応答電文を返す（応答しない要求は null）
        /// </summary>
        public byte[] SendReceiveProcess(C2_TelegramType ttype, byte[] request)
        {
            lock (lockObject)
            {
                // EHD 10 81 | TID | SEOJ | DEOJ(02 7E 00/01) | ESV | OPC | props
                if (request == null || request.Length < 12 || request[0] != HEADER_1 || request[1] != HEADER_2
                    || request[7] != EOJ_V2H_X1 || request[8] != EOJ_V2H_X2 || request[9] > 0x01)
                {
                    // No reply for a frame shorter than 12 bytes, a wrong EHD, a DEOJ class other
                    // than V2H, or a DEOJ instance above 1 (only 0 and 1 are answered).
                    return null;
                }
                List<KeyValuePair<byte, byte[]>> props = new List<KeyValuePair<byte, byte[]>>();
                // Properties start right after OPC at byte 11; bytes left after the OPC-th
                // property are ignored.
                int pos = 12;
                for (int i = 0; i < request[11]; i++)
                {
                    // If a property's EPC/PDC pair or its EDT runs past the end of the frame, the
                    // whole request gets no reply and nothing is applied.
                    if (pos + 2 > request.Length || pos + 2 + request[pos + 1] > request.Length)
                    {
                        return null;
                    }
                    // A zero PDC is allowed, as in a Get request, and gives an empty EDT.
                    byte[] edt = new byte[request[pos + 1]];
                    Array.Copy(request, pos + 2, edt, 0, edt.Length);
                    props.Add(new KeyValuePair<byte, byte[]>(request[pos], edt));
                    pos += 2 + edt.Length;
                }
                // Runs before any property is handled, so a Get sees SOC and energy up to now, and
                // a state change by Set starts its own timing from this moment.
                Advance();

                byte esv = request[10];
                bool ok = true;
                List<KeyValuePair<byte, byte[]>> answer = new List<KeyValuePair<byte, byte[]>>();
                foreach (var prop in props)
                {
                    byte[] value = null;
                    // A property with no value is still answered, with PDC 0, and makes the whole
                    // reply a Get_SNA; for example, a Get of F1 plus F0 returns F0's data with F1
                    // empty.
                    if (esv == ESV_GET)
                    {
                        value = GetProperty(prop.Key);
                        ok &= value != null;
                        answer.Add(new KeyValuePair<byte, byte[]>(prop.Key, value ?? new byte[0]));
                    }
                    else if (esv == ESV_SETC || esv == ESV_SETI)
                    {
                        bool set = SetProperty(prop.Key, prop.Value);
                        ok &= set;
                        // A successful write is echoed with PDC 0; a refused write echoes its EDT
                        // back, as ECHONET Lite does for failed properties.
                        answer.Add(new KeyValuePair<byte, byte[]>(prop.Key, set ? new byte[0] : prop.Value));
                        if (set && prop.Key != EPC_F5)   // choosing the history to read changes nothing
                        {
                            AddAccessLog(prop.Key);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                // A SetI that fully succeeds gets no reply; a partly failed SetI still answers
                // with SetI_SNA.
                if (esv == ESV_SETI && ok)
                {
                    return null;
                }
                byte replyEsv = esv == ESV_GET ? (ok ? ESV_GET_RES : ESV_GET_SNA)
                              : esv == ESV_SETC ? (ok ? ESV_SET_RES : ESV_SETC_SNA) : ESV_SETI_SNA;
                // The TID is copied back, the source becomes V2H instance 1, and the requester's
                // SEOJ (bytes 4–6) becomes the DEOJ.
                List<byte> reply = new List<byte> { HEADER_1, HEADER_2, request[2], request[3],
                                                    EOJ_V2H_X1, EOJ_V2H_X2, 0x01, request[4], request[5], request[6],
                                                    replyEsv, (byte)answer.Count };
                foreach (var prop in answer)
                {
                    reply.Add(prop.Key);
                    reply.Add((byte)prop.Value.Length);
                    reply.AddRange(prop.Value);
                }
                return reply.ToArray();
            }
        }

        /// <summary>
        /// Computed properties are built on each read; stored ones are cloned, so a caller cannot
        /// change the stored bytes.
        /// </summary>
        private byte[] GetProperty(byte epc)
        {
            switch (epc)
            {
                case EPC_F0: return CreateStatus();
                case EPC_F3: return CreatePowerHistory(0);
                case EPC_F4: return CreatePowerHistory(1);
                case EPC_F6: return CreateHistory();
                case EPC_F1:
                case EPC_F5:
                case EPC_FD:
                    // Returning null makes a Get of these properties fail with Get_SNA.
                    return null;    // write only
                case EPC_F7:
                    // The clone keeps the stored F7 free of clock bytes, since the clock lives
                    // only in ClockOffset.
                    byte[] f7 = (byte[])properties[EPC_F7].Clone();
                    PutClock(f7, TELEGRAMF7INDEX_UNITCLOCK_YEAR, UnitClock);
                    return f7;
                case EPC_F8:
                    // setting values: the user settings and timers as the unit applies them, then
                    // totals of its own activity (charge, discharge in 0.1 kWh, operation count)
                    byte[] f8 = (byte[])properties[EPC_F8].Clone();
                    // The same 20 bytes from the charge-stop index that InitSettings writes,
                    // placed at 0x1E of the stored F8, so a written F8 never masks the current
                    // settings there.
                    Array.Copy(properties[EPC_F7], TELEGRAMF7INDEX_CHARGESTOPGENERAL, f8, 0x1E, 20);
                    Array.Copy(properties[EPC_F2], TELEGRAMF2_OFFSET1, f8, 0x32, 28);
                    // Total is in Wh, so dividing by 100 gives 0.1 kWh units; 2350 Wh becomes 23.
                    PutInt(f8, 0x4E, 4, (long)(Total(0) / 100));
                    PutInt(f8, 0x52, 4, (long)(Total(1) / 100));
                    // Counts the kind-0 records still in history, so clearing history through FD
                    // brings this back to 0.
                    PutInt(f8, 0x56, 4, history.FindAll(h => h[11] == 0).Count);
                    return f8;
                default:
                    return properties.TryGetValue(epc, out byte[] value) ? (byte[])value.Clone() : null;
            }
        }

        /// <summary>
        /// Accepts only the EPCs listed below, and only with exactly their defined EDT size;
        /// anything else fails before any state changes.
        /// </summary>
        private bool SetProperty(byte epc, byte[] edt)
        {
            int size;
            switch (epc)
            {
                case EPC_F1: size = TELEGRAM_DATA_SIZE_F1; break;
                case EPC_F2: size = TELEGRAM_DATA_SIZE_F2; break;
                case EPC_F5: size = TELEGRAM_DATA_SIZE_F5; break;
                case EPC_F7: size = TELEGRAM_DATA_SIZE_F7; break;
                case EPC_FD: size = TELEGRAM_DATA_SIZE_FD; break;
                case EPC_F8: size = TELEGRAM_DATA_SIZE_F8; break;
                case EPC_F9: size = TELEGRAM_DATA_SIZE_F9; break;
                case EPC_FA: size = TELEGRAM_DATA_SIZE_FA; break;
                case EPC_FB: size = TELEGRAM_DATA_SIZE_FB; break;
                case EPC_FC: size = TELEGRAM_DATA_SIZE_FC; break;
                default: return false;
            }
            if (edt.Length != size)
            {
                return false;
            }
            switch (epc)
            {
                case EPC_F1:
                    // Only the operation-request byte is read. Operate adds its own history
                    // record, so F1 never reaches the settings record at the end.
                    return Operate(edt[TELEGRAMF1_OPERATION_REQUEST]);
                case EPC_F2:
                    // a block whose enable byte is INVALID_VALUE was not part of this write
                    for (int k = 0; k < 4; k++)
                    {
                        int offset = TELEGRAMF2_OFFSET1 + k * TELEGRAMF2_TIMER_BLOCKSIZE;
                        if (edt[offset] != INVALID_VALUE)
                        {
                            // Each accepted block is copied whole; fields inside a block are not
                            // merged with the stored ones.
                            Array.Copy(edt, offset, properties[EPC_F2], offset, TELEGRAMF2_TIMER_BLOCKSIZE);
                        }
                    }
                    break;
                case EPC_F7:
                    int year = TELEGRAMF7INDEX_UNITCLOCK_YEAR;
                    if (edt[year] != INVALID_VALUE)
                    {
                        try
                        {
                            // Seconds are set to 0; an impossible date, such as month 13, throws
                            // and the write fails before any F7 byte is stored.
                            DateTime clock = new DateTime(BASE_YEAR + edt[year], edt[year + 1], edt[year + 2], edt[year + 3], edt[year + 4], 0);
                            // Only the difference from local time is kept, so the unit clock goes
                            // on running from the written time.
                            ClockOffset = clock - DateTime.Now;
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            return false;
                        }
                    }
                    int vehicle = TELEGRAMF7INDEX_CONNECTVEHICLE;
                    // The loop runs only when the vehicle byte is valid and differs from the
                    // stored one. It must run before the copy loop below overwrites the stored
                    // byte, or the change would not be seen.
                    for (int k = 0; k < 4 && edt[vehicle] != INVALID_VALUE && edt[vehicle] != properties[EPC_F7][vehicle]; k++)
                    {
                        // a new connected vehicle turns every timer off
                        properties[EPC_F2][TELEGRAMF2_OFFSET1 + k * TELEGRAMF2_TIMER_BLOCKSIZE + TELEGRAMF2INDEX_ENABLE] = 0;
                    }
                    for (int i = TELEGRAMF7INDEX_CHARGESTOPGENERAL; i < TELEGRAM_DATA_SIZE_F7; i++)
                    {
                        // INVALID_VALUE bytes keep the stored value, and the five clock bytes are
                        // never stored because the clock is kept as ClockOffset.
                        if (edt[i] != INVALID_VALUE && (i < year || i > year + 4))
                        {
                            properties[EPC_F7][i] = edt[i];
                        }
                    }
                    break;
                case EPC_FD:
                    if (edt[TELEGRAMFD_EXECPROC] == EXECPROC_CLEAR_OPE_HISTORY)
                    {
                        // Only the records go; IDs keep counting, and this FD write itself adds a
                        // new setting record straight after.
                        history.Clear();
                    }
                    else if (edt[TELEGRAMFD_EXECPROC] == EXECPROC_CLEAR_INIT_SETTING)
                    {
                        // Resets F7 and F2 to their defaults; ClockOffset, SOC, state and history
                        // stay as they are.
                        InitSettings();
                    }
                    else
                    {
                        return false;
                    }
                    break;
                default:
                    // F5, F8, F9, FA, FB and FC are stored whole; for F8, GetProperty then
                    // overwrites its settings and totals on read.
                    properties[epc] = (byte[])edt.Clone();
                    break;
            }
            if (epc != EPC_F5)
            {
                // F5 only picks which history page F6 returns, so paging through history adds no
                // records.
                AddHistory(0, TRIGGER_SETTING, epc);
            }
            return true;
        }

        /// <summary>
        /// 操作要求：01 充電、02 放電、03 コネクタロック、04 ロック解除、05 停止。今できない操作は不可応答。
        /// </summary>
        private bool Operate(byte request)
        {
            byte next;
            // A request is accepted only when its bit is set for the current state; for example,
            // in V2HSTATE_01 (bits 0x07) charge, discharge and lock are accepted, while unlock and
            // stop are refused.
            if (request == OPE_REQ_01 && (OperationEnableBits() & 0x01) != 0) next = V2HSTATE_05;
            else if (request == OPE_REQ_02 && (OperationEnableBits() & 0x02) != 0) next = V2HSTATE_06;
            else if (request == OPE_REQ_03 && (OperationEnableBits() & 0x04) != 0) next = V2HSTATE_03;
            else if (request == OPE_REQ_04 && (OperationEnableBits() & 0x08) != 0) next = V2HSTATE_01;
            else if (request == OPE_REQ_05 && (OperationEnableBits() & 0x10) != 0) next = V2HSTATE_03;
            else return false;
            // Kept only for accepted requests and shown at 0x1F of F0.
            operationReq = request;
            // The operation record is added before ChangeState adds its event record, so it always
            // has the lower ID.
            AddHistory(0, TRIGGER_OPERATION, request);
            ChangeState(next);
            return true;
        }

        /// <summary>今できる操作：b0 充電、b1 放電、b2 ロック、b3 ロック解除、b4 停止</summary>
        private byte OperationEnableBits()
        {
            // Example: 0x12 while charging allows discharge (b1) and stop (b4); 0x0B in
            // V2HSTATE_03 allows charge, discharge and unlock; any state not listed allows
            // nothing.
            switch (v2hState)
            {
                case V2HSTATE_01: return 0x07;
                case V2HSTATE_03: return 0x0B;
                case V2HSTATE_05: return 0x12;
                case V2HSTATE_06: return 0x11;
                default: return 0x00;
            }
        }

        private void ChangeState(byte state)
        {
            if (v2hState == state)
            {
                // Re-entering the current state adds no event record and keeps the power.
                return;
            }
            v2hState = state;
            if (state != V2HSTATE_05 && state != V2HSTATE_06)
            {
                // Moving straight between charging and discharging keeps the power's size, because
                // Advance ramps from its absolute value; any other state drops it to 0.
                powerW = 0;
            }
            // Event record: the trigger is the new state and the detail is SOC, rounded towards
            // zero to a byte.
            AddHistory(1, state, (byte)soc);
        }

        /// <summary>
        /// 経過時間だけ充放電を進める：SOC、電力、日ごとの電力量。停止充電率に着いたら停止（ロック状態）。
        /// </summary>
        private void Advance()
        {
            DateTime now = DateTime.UtcNow;
            double seconds = (now - lastAdvance).TotalSeconds;
            // Updated even when idle, so time spent idle is never counted once charging starts.
            lastAdvance = now;
            if (v2hState != V2HSTATE_05 && v2hState != V2HSTATE_06)
            {
                return;
            }
            bool charge = v2hState == V2HSTATE_05;
            // The charge stop is capped at 100 and the discharge stop is raised to at least
            // SOC_MIN.
            double limit = charge ? Math.Min((int)properties[EPC_F7][TELEGRAMF7INDEX_CHARGESTOPGENERAL], 100)
                                  : Math.Max((int)properties[EPC_F7][TELEGRAMF7INDEX_DISCHARGESTOPGENERAL], SOC_MIN);
            // Signed by direction. From 0 W, a 3-second step gives 1500 W charging, or -1500 W
            // discharging.
            powerW = Math.Min(Math.Abs(powerW) + POWER_STEP_W * seconds, POWER_MAX_W) * (charge ? 1 : -1);
            // SOC can pass the limit within one step; it is clamped below. For example, 60 plus 10
            // s of charging gives 65.
            soc += (charge ? SOC_PER_SECOND : -SOC_PER_SECOND) * seconds;
            // The whole interval counts toward the unit-clock day of this request, even if it
            // crossed midnight.
            DateTime day = UnitClock.Date;
            if (!energyWh.ContainsKey(day))
            {
                energyWh[day] = new double[2];
            }
            // Wh = W × s / 3600, using the power after this step's ramp; 6000 W for 60 s adds 100
            // Wh.
            energyWh[day][charge ? 0 : 1] += Math.Abs(powerW) * seconds / 3600;
            if (charge ? soc >= limit : soc <= limit)
            {
                soc = limit;
                // Reaching the limit works like a stop: ChangeState zeroes the power and logs the
                // event with the clamped SOC.
                ChangeState(V2HSTATE_03);
            }
        }

        /// <summary>状態 F0（レイアウトは C2_PacketUtil.convertTelegram_F0）</summary>
        private byte[] CreateStatus()
        {
            byte[] f0 = new byte[TELEGRAM_DATA_SIZE_F0];
            bool running = v2hState == V2HSTATE_05 || v2hState == V2HSTATE_06;
            // Current in 0.1 A, negative when discharging: 6000 W / 202 V × 10 = 297.
            int current = (int)Math.Round(powerW / LINE_VOLTAGE * 10);
            f0[0x1E] = v2hState;
            f0[0x1F] = operationReq;
            f0[0x20] = (byte)(v2hState == V2HSTATE_05 ? 4 : v2hState == V2HSTATE_06 ? 5 : 1);
            f0[0x21] = OperationEnableBits();
            f0[0x22] = MCUGRIDSTATUS_0;
            f0[0x23] = 0x01;
            f0[0x24] = 0x01;
            f0[0x25] = (byte)Math.Round(soc);
            // This 2-byte field is always sent as INVALID_VALUE_2BYTE.
            PutInt(f0, 0x26, 2, INVALID_VALUE_2BYTE);
            PutInt(f0, 0x28, 4, (long)Math.Round(powerW));
            PutInt(f0, 0x2C, 2, LINE_VOLTAGE);
            // Each half of the line gets half the voltage: 202 / 2 = 101.
            PutInt(f0, 0x2E, 2, LINE_VOLTAGE / 2);
            PutInt(f0, 0x30, 2, LINE_VOLTAGE / 2);
            PutInt(f0, 0x32, 2, current);
            PutInt(f0, 0x34, 2, -current);
            // The magnitude of the current, sent only while charging or discharging.
            PutInt(f0, 0x36, 2, running ? Math.Abs(current) : 0);
            PutClock(f0, 0x38, UnitClock);
            return f0;
        }

        /// <summary>充電（kind 0）/ 放電（kind 1）履歴 F3/F4（レイアウトは C2_PacketUtil.convertPowerHistory）</summary>
        private byte[] CreatePowerHistory(int kind)
        {
            // F3 and F4 share this size and layout; only the kind index differs.
            byte[] data = new byte[TELEGRAM_DATA_SIZE_F3];
            DateTime thisMonth = new DateTime(UnitClock.Year, UnitClock.Month, 1);
            DateTime lastMonth = thisMonth.AddMonths(-1);
            PutInt(data, 0, 2, thisMonth.Year);
            data[2] = (byte)thisMonth.Month;
            // Bytes 0–5: this month's year and month, then a year and month for the previous
            // month.
            PutInt(data, 3, 2, thisMonth.Year - 1);
            data[5] = (byte)lastMonth.Month;
            foreach (var day in energyWh)
            {
                // Each day's Wh is cut down to whole 0.1 kWh units before being added, so 250 Wh
                // counts as 2.
                long amount = (long)(day.Value[kind] / 100);
                DateTime month = new DateTime(day.Key.Year, day.Key.Month, 1);
                // Two-byte slots: days of this month from 0x08, days of last month from 0x46, and
                // months of this and last year from 0x84 and 0x9C. Day 15 of this month lands at
                // 0x08 + 28 = 0x24.
                if (month == thisMonth) AddInt(data, 0x08 + (day.Key.Day - 1) * 2, amount);
                if (month == lastMonth) AddInt(data, 0x46 + (day.Key.Day - 1) * 2, amount);
                if (day.Key.Year == thisMonth.Year) AddInt(data, 0x84 + (day.Key.Month - 1) * 2, amount);
                if (day.Key.Year == thisMonth.Year - 1) AddInt(data, 0x9C + (day.Key.Month - 1) * 2, amount);
            }
            return data;
        }

        /// <summary>
        /// Sum of all stored days, in Wh, for the given kind.
        /// </summary>
        private double Total(int kind)
        {
            double total = 0;
            foreach (var day in energyWh.Values) total += day[kind];
            return total;
        }

        /// <summary>
        /// 履歴 F6：F5 で指定した種別（0 操作、1 イベント）の、指定 ID 以前の新しい順 7 件（32 バイト/件、
        /// レイアウトは C2_PacketUtil.convertTelegram_F6）。種別 2 はアクセスログ（長さ + ASCII）。
        /// </summary>
        private byte[] CreateHistory()
        {
            byte[] f5 = properties[EPC_F5];
            byte kind = f5[TELEGRAM_DATA_LEN_COMMON_INFO];
            // The requested ID is big-endian at 0x1F–0x22 of the last F5 written, or 0xFFFFFFFF
            // from the constructor.
            uint id = (uint)((f5[0x1F] << 24) | (f5[0x20] << 16) | (f5[0x21] << 8) | f5[0x22]);
            byte[] data = new byte[TELEGRAM_DATA_SIZE_F6];
            if (kind == 0x02)
            {
                int pos = 0;
                // Newest first, at most min(id, ACCESS_LOG_COUNT_MAX) entries; an ID of 0 returns
                // all zeros. Each entry takes 27 bytes: a length byte and 26 ASCII characters.
                for (int i = accessLog.Count - 1; i >= 0 && accessLog.Count - i <= Math.Min(id, ACCESS_LOG_COUNT_MAX); i--)
                {
                    byte[] text = Encoding.ASCII.GetBytes(accessLog[i]);
                    data[pos] = (byte)text.Length;
                    text.CopyTo(data, pos + 1);
                    pos += 1 + text.Length;
                }
                return data;
            }
            for (int i = 0; i < data.Length; i++)
            {
                // Slots with no record then read as all 0xFF.
                data[i] = 0xFF;
            }
            int count = 0;
            // Walks from newest to oldest, taking records of the chosen kind whose ID is at or
            // below the requested one. With IDs 1–20 and a requested ID of 10, it starts at record
            // 10.
            for (int i = history.Count - 1; i >= 0 && count < HISTORY_COUNT_MAX; i--)
            {
                byte[] record = history[i];
                uint recordId = (uint)((record[0] << 24) | (record[1] << 16) | (record[2] << 8) | record[3]);
                if (record[11] == kind && recordId <= id)
                {
                    record.CopyTo(data, count++ * 32);
                }
            }
            return data;
        }

        /// <summary>
        /// Layout: 0–3 ID (big-endian), 4–8 clock, 9 seconds, 10 trigger, 11 kind, 12 detail, 13
        /// rounded SOC; the rest stays 0.
        /// </summary>
        private void AddHistory(byte kind, byte trigger, byte detail)
        {
            byte[] record = new byte[32];
            PutInt(record, 0, 4, nextHistoryId++);
            DateTime now = UnitClock;
            PutClock(record, 4, now);
            record[9] = (byte)now.Second;
            record[10] = trigger;
            record[11] = kind;
            record[12] = detail;
            record[13] = (byte)Math.Round(soc);
            history.Add(record);
        }

        private void AddAccessLog(byte epc)
        {
            // Each entry is a 19-character timestamp, " SET " and the EPC as two hex digits.
            accessLog.Add(UnitClock.ToString("yyyy/MM/dd HH:mm:ss") + " SET " + epc.ToString("X2"));
            if (accessLog.Count > 20)
            {
                accessLog.RemoveAt(0);
            }
        }

        /// <summary>
        /// The year is one byte counted from BASE_YEAR; seconds are not included.
        /// </summary>
        private static void PutClock(byte[] data, int offset, DateTime time)
        {
            data[offset] = (byte)(time.Year - BASE_YEAR);
            data[offset + 1] = (byte)time.Month;
            data[offset + 2] = (byte)time.Day;
            data[offset + 3] = (byte)time.Hour;
            data[offset + 4] = (byte)time.Minute;
        }

        /// <summary>
        /// Big-endian; bytes above len are dropped and negative values come out as two's
        /// complement, so -297 in 2 bytes becomes FE D7.
        /// </summary>
        private static void PutInt(byte[] data, int offset, int len, long value)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                data[offset + i] = (byte)(value & 0xFF);
                value >>= 8;
            }
        }

        private static void AddInt(byte[] data, int offset, long value)
        {
            // Reads the big-endian 2-byte value already there, adds to it and caps the result at
            // 0xFFFF, so counts that pile up saturate instead of wrapping.
            PutInt(data, offset, 2, Math.Min(((data[offset] << 8) | data[offset + 1]) + value, 0xFFFF));
        }
    }
}
