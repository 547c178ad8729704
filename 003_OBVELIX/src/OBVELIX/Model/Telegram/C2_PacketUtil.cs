using System;
using System.Collections.Generic;
using System.Text;
using OBVELIX.DataModel;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// 2nd世代電文（ECHONET Lite）の組立て・解析
    /// </summary>
    public static class C2_PacketUtil
    {
        /// <summary>
        /// 受信バイト列を電文に変換します。EHD が 10 81 でない、短い、OPC と長さが合わない場合は null。
        /// </summary>
        public static C2_Packet SetPacketFormat(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 12
                || bytes[0] != C2_TelegramDefine.HEADER_1 || bytes[1] != C2_TelegramDefine.HEADER_2)
            {
                return null;
            }
            C2_Packet packet = new C2_Packet();
            Array.Copy(bytes, 2, packet.tid, 0, 2);
            Array.Copy(bytes, 4, packet.seoj, 0, 3);
            Array.Copy(bytes, 7, packet.deoj, 0, 3);
            packet.esv = bytes[10];
            int opc = bytes[11];
            int pos = 12;
            for (int i = 0; i < opc; i++)
            {
                if (pos + 2 > bytes.Length || pos + 2 + bytes[pos + 1] > bytes.Length)
                {
                    return null;
                }
                C2_PacketCommand cmd = new C2_PacketCommand();
                cmd.epc = bytes[pos];
                cmd.pdc = bytes[pos + 1];
                cmd.edt = new byte[cmd.pdc];
                Array.Copy(bytes, pos + 2, cmd.edt, 0, cmd.pdc);
                packet.cmdList.Add(cmd);
                pos += 2 + cmd.pdc;
            }
            return pos == bytes.Length ? packet : null;
        }

        /// <summary>
        /// 電文をバイト列に変換します（PDC は EDT の長さ）。
        /// </summary>
        public static byte[] GetBytes(C2_Packet packet)
        {
            List<byte> bytes = new List<byte> { C2_TelegramDefine.HEADER_1, C2_TelegramDefine.HEADER_2 };
            bytes.AddRange(packet.tid);
            bytes.AddRange(packet.seoj);
            bytes.AddRange(packet.deoj);
            bytes.Add(packet.esv);
            bytes.Add((byte)packet.cmdList.Count);
            foreach (C2_PacketCommand cmd in packet.cmdList)
            {
                bytes.Add(cmd.epc);
                bytes.Add((byte)cmd.edt.Length);
                bytes.AddRange(cmd.edt);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// 応答の判定：null はタイムアウト、応答 ESV は C2_AckResponse、不可応答は C2_NakResponse。
        /// </summary>
        public static CommonCheckStatus judgeUpdaterCommonError(C2_Packet packet)
        {
            if (packet == null)
            {
                return CommonCheckStatus.TimeOutError;
            }
            switch (packet.esv)
            {
                case C2_TelegramDefine.ESV_SET_RES:
                case C2_TelegramDefine.ESV_GET_RES:
                case C2_TelegramDefine.ESV_INF:
                case C2_TelegramDefine.ESV_INFC_RES:
                case C2_TelegramDefine.ESV_SETGET_RES:
                    return CommonCheckStatus.C2_AckResponse;
                case C2_TelegramDefine.ESV_SETI_SNA:
                case C2_TelegramDefine.ESV_SETC_SNA:
                case C2_TelegramDefine.ESV_GET_SNA:
                case C2_TelegramDefine.ESV_INF_SNA:
                case C2_TelegramDefine.ESV_SETGET_SNA:
                    return CommonCheckStatus.C2_NakResponse;
                default:
                    return CommonCheckStatus.Non;
            }
        }

        /// <summary>
        /// 書き込み要求の応答（Set_Res）か
        /// </summary>
        public static bool IsResponseEsvSet(C2_Packet packet)
        {
            return packet != null && packet.esv == C2_TelegramDefine.ESV_SET_RES;
        }

        /// <summary>
        /// ビッグエンディアンの整数（len バイト）
        /// </summary>
        public static int getInt(byte[] bytes, int offset, int len)
        {
            int value = 0;
            for (int i = 0; i < len; i++)
            {
                value = (value << 8) | bytes[offset + i];
            }
            return value;
        }

        /// <summary>
        /// ビッグエンディアンで value を len バイト書き込み、bytes を返します。
        /// </summary>
        public static byte[] setInt(byte[] bytes, int offset, int len, long value)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                bytes[offset + i] = (byte)(value & 0xFF);
                value >>= 8;
            }
            return bytes;
        }

        /// <summary>
        /// ASCII 文字列（末尾の NUL は除く、空白は残す）
        /// </summary>
        public static string getAsciiString(byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes ?? new byte[0]).TrimEnd('\0');
        }

        /// <summary>
        /// 状態（EPC 0xF0）。PDC は 0x53 または 0x56（_202504_BRUSHUP）、それ以外は null。
        /// Layout (big-endian; a field holding INVALID_VALUE / INVALID_VALUE_2BYTE (0xF0, 0xF0F0,
        /// 0xF0F0F0F0) is "not available" and sets the matching *En flag false):
        ///   0x00-0x1D common area (30 bytes, not read)
        ///   0x1E V2H state: 00 adapter check, 01 idle, 02 locking, 03 locked, 04 preparing,
        ///        05 charging, 06 discharging, 08 stopping, 09 unlocking
        ///   0x1F operation request in progress (the F1 code: 00 none, 01 charge, 02 discharge,
        ///        03 connector lock, 04 connector unlock, 05 stop)
        ///   0x20 main state
        ///   0x21 operations allowed now: b0 charge, b1 discharge, b2 connector lock,
        ///        b3 connector unlock, b4 stop (C2_OperationDialog's buttons)
        ///   0x22 grid status MCUGRIDSTATUS_0 grid-tied, _1 islanded (power outage),
        ///        _2 waiting for power recovery
        ///   0x23 adapter connection (0 not confirmed, 1 confirmed)
        ///   0x24 connector state (0 not connected, 1 connected)
        ///   0x25 vehicle SOC % (0xFF no vehicle)
        ///   0x26-0x27 power recovery remaining time, minutes
        ///   0x28-0x2B active power W, signed (charge &gt; 0, discharge &lt; 0)
        ///   0x2C-0x2D U-W, 0x2E-0x2F U-O, 0x30-0x31 O-W line voltage V
        ///   0x32-0x33 U-phase, 0x34-0x35 W-phase grid current 0.1 A signed
        ///   0x36-0x37 grid current 0.1 A
        ///   0x38-0x3C unit clock: year - BASE_YEAR, month, day, hour, minute
        ///   0x3D remote key code
        ///   0x3E-0x52 reserved (0x53-0x55 reserved too in the 0x56 form)
        /// </summary>
        public static StatusData convertTelegram_F0(byte[] edt, byte pdc)
        {
            if (edt == null || edt.Length < pdc
                || (pdc != C2_TelegramDefine.TELEGRAM_DATA_SIZE_F0 && pdc != C2_TelegramDefine.TELEGRAM_DATA_SIZE_F0_202504_BRUSHUP))
            {
                return null;
            }
            const int NA2 = C2_TelegramDefine.INVALID_VALUE_2BYTE;
            StatusData data = new StatusData();
            data.V2hState = edt[0x1E];
            data.OperationReq = edt[0x1F];
            data.MainState = edt[0x20];
            data.OpeChargeEnable = (edt[0x21] & 0x01) != 0;
            data.OpeDisChargeEnable = (edt[0x21] & 0x02) != 0;
            data.OpeConLockEnable = (edt[0x21] & 0x04) != 0;
            data.OpeConUnlockEnable = (edt[0x21] & 0x08) != 0;
            data.OpeStopEnable = (edt[0x21] & 0x10) != 0;
            data.MCUGridStatus = edt[0x22];
            data.McuAdapterConState = edt[0x23];
            data.ConLockStat = edt[0x24];
            data.VehicleSOC = edt[0x25];
            data.PowerRecoveryRemainTime = getInt(edt, 0x26, 2);
            data.PowerRecoveryRemainTimeEn = data.PowerRecoveryRemainTime != NA2;
            int power = getInt(edt, 0x28, 4);
            data.PowerEn = power != unchecked((int)0xF0F0F0F0);
            data.Power = data.PowerEn ? power / 1000f : 0;
            data.UWLineVoltage = getInt(edt, 0x2C, 2);
            data.UWLineVoltageEn = data.UWLineVoltage != NA2;
            data.UOLineVoltage = getInt(edt, 0x2E, 2);
            data.UOLineVoltageEn = data.UOLineVoltage != NA2;
            data.OWLineVoltage = getInt(edt, 0x30, 2);
            data.OWLineVoltageEn = data.OWLineVoltage != NA2;
            data.UPhaseGridCurEn = getInt(edt, 0x32, 2) != NA2;
            data.UPhaseGridCur = (short)getInt(edt, 0x32, 2) / 10f;
            data.WPhaseGridCurEn = getInt(edt, 0x34, 2) != NA2;
            data.WPhaseGridCur = (short)getInt(edt, 0x34, 2) / 10f;
            data.GridCurrent = getInt(edt, 0x36, 2) / 10f;
            data.McuSysDate = getClock(edt, 0x38) ?? DateTime.MinValue;
            data.RemoteKeycode = edt[0x3D];
            return data;
        }

        /// <summary>
        /// タイマー設定（EPC 0xF2, 58 バイト）。4 ブロック × 7 バイト（0x1E + k * 7）を prev に反映して返す。
        /// </summary>
        public static C2_UnitSettingData convertTelegram_F2(byte[] edt, byte pdc, C2_UnitSettingData prev)
        {
            if (edt == null || pdc != C2_TelegramDefine.TELEGRAM_DATA_SIZE_F2 || edt.Length < pdc)
            {
                return null;
            }
            C2_UnitSettingData data = prev ?? new C2_UnitSettingData();
            for (int k = 0; k < data.TimerSettings.Length; k++)
            {
                int offset = C2_TelegramDefine.TELEGRAMF2_OFFSET1 + k * C2_TelegramDefine.TELEGRAMF2_TIMER_BLOCKSIZE;
                C2_TimerSetting timer = new C2_TimerSetting();
                timer.TimerEnable = edt[offset + C2_TelegramDefine.TELEGRAMF2INDEX_ENABLE] == C2_TelegramDefine.BOOLEAN_TRUE;
                timer.Kind = (C2_TimerSetting.SOCKind)edt[offset + C2_TelegramDefine.TELEGRAMF2INDEX_KIND];
                timer.DayOfWeek = (C2_TimerSetting.DayOfWeekFlags)edt[offset + C2_TelegramDefine.TELEGRAMF2INDEX_WEEK];
                timer.BeginHour = edt[offset + C2_TelegramDefine.TELEGRAMF2INDEX_BEGIN_HOUR];
                timer.BeginMinute = edt[offset + C2_TelegramDefine.TELEGRAMF2INDEX_BEGIN_MINUTE];
                timer.EndHour = edt[offset + C2_TelegramDefine.TELEGRAMF2INDEX_END_HOUR];
                timer.EndMinute = edt[offset + C2_TelegramDefine.TELEGRAMF2INDEX_END_MINUTE];
                data.TimerSettings[k] = timer;
            }
            return data;
        }

        /// <summary>
        /// 利用者設定（EPC 0xF7, 50 バイト、TELEGRAMF7INDEX_*）を prev に反映して返す。
        /// </summary>
        public static C2_UnitSettingData convertTelegram_F7(byte[] edt, byte pdc, C2_UnitSettingData prev)
        {
            if (edt == null || pdc != C2_TelegramDefine.TELEGRAM_DATA_SIZE_F7 || edt.Length < pdc)
            {
                return null;
            }
            C2_UnitSettingData data = prev ?? new C2_UnitSettingData();
            data.ChargeStop.ChargeStopGeneral = edt[C2_TelegramDefine.TELEGRAMF7INDEX_CHARGESTOPGENERAL];
            data.ChargeStop.ChargeStopSpecial = edt[C2_TelegramDefine.TELEGRAMF7INDEX_CHARGESTOPSPECIAL];
            data.DischargeStop.DischargeStopGeneral = edt[C2_TelegramDefine.TELEGRAMF7INDEX_DISCHARGESTOPGENERAL];
            data.DischargeStop.DischargeStopSpecial = edt[C2_TelegramDefine.TELEGRAMF7INDEX_DISCHARGESTOPSPECIAL];
            data.IntelligentDischargeEnable = edt[C2_TelegramDefine.TELEGRAMF7INDEX_INTELLIGENTDISCHARGEENABLE] == C2_TelegramDefine.BOOLEAN_TRUE;
            data.IntelligentGreenEnable = edt[C2_TelegramDefine.TELEGRAMF7INDEX_INTELLIGENTGREENENABLE] == C2_TelegramDefine.BOOLEAN_TRUE;
            data.AutoCharge.AutoChargeEnable = edt[C2_TelegramDefine.TELEGRAMF7INDEX_AUTOCHARGEENABLE] == C2_TelegramDefine.BOOLEAN_TRUE;
            data.AutoCharge.AutoChargeSOC = edt[C2_TelegramDefine.TELEGRAMF7INDEX_AUTOCHARGESOC];
            data.Surplus.SurplusStopPercent = -edt[C2_TelegramDefine.TELEGRAMF7INDEX_SURPLUSSTOP];
            data.ConnectVehicle.ConnectVehicle = edt[C2_TelegramDefine.TELEGRAMF7INDEX_CONNECTVEHICLE];
            data.ButtonDis.ButtonDis = edt[C2_TelegramDefine.TELEGRAMF7INDEX_BUTTONDIS];
            data.SwitchSelfOperationEnable = edt[C2_TelegramDefine.TELEGRAMF7INDEX_AUTOSWITCHSELFOPERATIONENABLE] == C2_TelegramDefine.BOOLEAN_TRUE;
            data.SelfContainedCommission = edt[C2_TelegramDefine.TELEGRAMF7INDEX_SELFCONTAINEDCOMMISSION] == C2_TelegramDefine.BOOLEAN_TRUE;
            DateTime? clock = getClock(edt, C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_YEAR);
            data.UnitClockValid = clock != null;
            data.UnitClock.UnitClockDate = clock ?? DateTime.MinValue;
            data.EchonetLiteEnable = edt[C2_TelegramDefine.TELEGRAMF7INDEX_ECHONETLITEENABLE] == C2_TelegramDefine.BOOLEAN_TRUE;
            data.AutoConnectorLockEnable = edt[C2_TelegramDefine.TELEGRAMF7INDEX_AUTOCONNECTORLOCKENABLE] == C2_TelegramDefine.BOOLEAN_TRUE;
            return data;
        }

        /// <summary>
        /// 充電履歴（EPC 0xF3, 180 バイト）
        /// </summary>
        public static C2_PowerHistoryData convertTelegram_F3(byte[] edt, byte pdc)
        {
            return convertPowerHistory(edt, pdc, C2_TelegramDefine.TELEGRAM_DATA_SIZE_F3, true);
        }

        /// <summary>
        /// 放電履歴（EPC 0xF4, 180 バイト）
        /// </summary>
        public static C2_PowerHistoryData convertTelegram_F4(byte[] edt, byte pdc)
        {
            return convertPowerHistory(edt, pdc, C2_TelegramDefine.TELEGRAM_DATA_SIZE_F4, false);
        }

        /// <summary>
        /// F3/F4 layout (big-endian): 0x00-0x01 this year, 0x02 this month, 0x03-0x04 last year,
        /// 0x05 last month (the month before this one), 0x06-0x07 reserved;
        /// 0x08 31 × 2 bytes daily amounts of this month (A), 0x46 31 × 2 of last month (B),
        /// 0x84 12 × 2 monthly amounts of this year (A), 0x9C 12 × 2 of last year (B);
        /// amounts in 0.1 kWh. F3 fills the charge lists, F4 the discharge (supply) lists.
        /// </summary>
        private static C2_PowerHistoryData convertPowerHistory(byte[] edt, byte pdc, int size, bool charge)
        {
            if (edt == null || pdc != size || edt.Length < pdc)
            {
                return null;
            }
            C2_PowerHistoryData data = new C2_PowerHistoryData();
            data.ThisYear = getInt(edt, 0, 2);
            data.ThisMonth = edt[2];
            data.LastYear = getInt(edt, 3, 2);
            data.LastMonth = edt[5];
            List<uint> dailyA = charge ? data.DailyChgDataA : data.DailySupDataA;
            List<uint> dailyB = charge ? data.DailyChgDataB : data.DailySupDataB;
            List<uint> monthlyA = charge ? data.MonthlyChgDataA : data.MonthlySupDataA;
            List<uint> monthlyB = charge ? data.MonthlyChgDataB : data.MonthlySupDataB;
            for (int i = 0; i < C2_TelegramDefine.MONTH_DAYS; i++)
            {
                dailyA.Add((uint)getInt(edt, 0x08 + i * 2, 2));
                dailyB.Add((uint)getInt(edt, 0x46 + i * 2, 2));
            }
            for (int i = 0; i < C2_TelegramDefine.YEAR_MONTHS; i++)
            {
                monthlyA.Add((uint)getInt(edt, 0x84 + i * 2, 2));
                monthlyB.Add((uint)getInt(edt, 0x9C + i * 2, 2));
            }
            return data;
        }

        /// <summary>
        /// 履歴（EPC 0xF6, 224 バイト）= HISTORY_COUNT_MAX 件 × 32 バイト、新しい順。
        /// Record: 0-3 history ID (SKIP_HISTORY_ID = empty slot, not returned), 4-9 year - BASE_YEAR,
        /// month, day, hour, minute, second, 10 trigger, 11 event kind, 12-27 trigger detail
        /// (TRIGGER_DETAIL_LENGTH), 28-31 reserved.
        /// </summary>
        public static List<C2_OperationHistoryData> convertTelegram_F6(byte[] edt, byte pdc)
        {
            List<C2_OperationHistoryData> list = new List<C2_OperationHistoryData>();
            if (edt == null || pdc != C2_TelegramDefine.TELEGRAM_DATA_SIZE_F6 || edt.Length < pdc)
            {
                return list;
            }
            for (int i = 0; i < C2_TelegramDefine.HISTORY_COUNT_MAX; i++)
            {
                int offset = i * 32;
                uint id = (uint)getInt(edt, offset, 4);
                if (id == C2_TelegramDefine.SKIP_HISTORY_ID)
                {
                    continue;
                }
                C2_OperationHistoryData history = new C2_OperationHistoryData();
                history.HistoryID = id;
                history.RecordDateTime = (getClock(edt, offset + 4) ?? DateTime.MinValue).AddSeconds(edt[offset + 9] % 60);
                history.RecordTrigger = edt[offset + 10];
                history.EventKind = edt[offset + 11];
                history.TriggerDetail = new byte[C2_TelegramDefine.TRIGGER_DETAIL_LENGTH];
                Array.Copy(edt, offset + 12, history.TriggerDetail, 0, C2_TelegramDefine.TRIGGER_DETAIL_LENGTH);
                list.Add(history);
            }
            return list;
        }

        /// <summary>
        /// 5 バイトの時計（年 - BASE_YEAR, 月, 日, 時, 分）。存在しない日時は null。
        /// </summary>
        public static DateTime? getClock(byte[] bytes, int offset)
        {
            try
            {
                return new DateTime(C2_TelegramDefine.BASE_YEAR + bytes[offset], bytes[offset + 1], bytes[offset + 2],
                                    bytes[offset + 3], bytes[offset + 4], 0);
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }
    }
}
