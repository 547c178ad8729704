/*
 * Reads installer-facing settings and history from a second-generation unit. The results are kept
 * in static fields, so they stay readable after the instance is gone. Each settings read sends one
 * Get for its EPC and ends in response. A history read takes two steps: sendSetHistory writes kind
 * and ID to F5, and on ACK responseSetHistoryID issues the F6 read, choosing the access-log
 * telegram when the remembered historyKind is the access log. response resends on timeout through
 * recmd, parses ACK packets by EPC in AnalyzeTelegram, then reports through BasicResponseProces.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.C2_TelegramDefine;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// C2 工事者向けの読み出し：設定値（F8）、据付工事設定（F9）、出荷モード状態（FA）、
    /// サービス工事設定（FB）、履歴 ID 指定（F5）と履歴（F6）。
    /// F5 (35 bytes): 0x1E kind (0 operation, 1 event, 2 access log), 0x1F-0x22 history ID
    /// (GET_LATEST_HISTORY_ID = newest; for the access log, the number of entries wanted).
    /// F6 after kind 2 holds up to ACCESS_LOG_COUNT_MAX entries, each a length byte and ASCII text,
    /// newest first, ended by a length of 0.
    /// </summary>
    class C2_BuilderCommand : C2_RequestModelBase
    {
        /// <summary>FB の販社 No 位置</summary>
        private const int TELEGRAMFB_SALESNO = 0x1E;
        /// <summary>
        /// The kind value that both selects the access-log telegram for the F6 read and, per the F5
        /// layout, asks for the access log.
        /// </summary>
        private const byte HISTORY_KIND_ACCESS_LOG = 0x02;

        /// <summary>
        /// Static, so creating a new instance does not reset the last parsed results.
        /// </summary>
        public static C2_BuilderUnitInfoData ServiceData { get; private set; } = new C2_BuilderUnitInfoData();
        /// <summary>
        /// These start as zero-filled arrays of the expected size. After an ACK they are replaced
        /// by the reply's own edt array, so their length follows the reply.
        /// </summary>
        public static byte[] SettingValueDataBytes = new byte[TELEGRAM_DATA_SIZE_F8];
        public static byte[] SettingInstallationDataBytes = new byte[TELEGRAM_DATA_SIZE_F9];
        public static byte[] SettingFactoryDataBytes = new byte[TELEGRAM_DATA_SIZE_FA];
        public static byte[] SettingServiceDataBytes = new byte[TELEGRAM_DATA_SIZE_FB];
        public static byte[] HistoryDataBytes = new byte[TELEGRAM_DATA_SIZE_F6];
        public static List<C2_OperationHistoryData> HistoryDataList { get; private set; } = new List<C2_OperationHistoryData>();
        public static List<byte[]> AccessLogDataList { get; private set; } = new List<byte[]>();

        /// <summary>
        /// The RetryCommand of the request now pending. Each send replaces it, and the F5 write's
        /// command is replaced by the F6 read's once the write is acknowledged.
        /// </summary>
        private RetryCommand recmd = null;
        /// <summary>
        /// Remembered between the F5 write and its ACK, since the ACK handler has no other way to
        /// tell which F6 telegram type to request.
        /// </summary>
        private byte historyKind = 0;

        public void sendGetSettingValue()
        {
            recmd = C2_UtilityCommand.sendGetBuilder(C2_TelegramType.TType_CMD43_getBuilderSettingValue, EPC_F8, response);
        }
        public void sendGetSettingInstallation()
        {
            recmd = C2_UtilityCommand.sendGetBuilder(C2_TelegramType.TType_CMD45_getBuilderSettingInstallation, EPC_F9, response);
        }
        public void sendGetSettingService()
        {
            recmd = C2_UtilityCommand.sendGetBuilder(C2_TelegramType.TType_CMD47_getBuilderSettingService, EPC_FB, response);
        }
        public void sendGetSettingFactory()
        {
            recmd = C2_UtilityCommand.sendGetBuilder(C2_TelegramType.TType_CMD49_getBuilderSettingFactory, EPC_FA, response);
        }

        /// <summary>
        /// 履歴 ID を指定し（F5）、続けてその ID から古い順に最大 HISTORY_COUNT_MAX 件を読む（F6）
        /// </summary>
        public void sendSetHistoryID(int kind, uint id)
        {
            Log.dlog("[C2_BuilderCommand] sendSetHistoryID kind=" + kind + " id=" + id);
            // kind is narrowed to a byte, so only its low 8 bits are sent.
            sendSetHistory((byte)kind, id);
        }

        /// <summary>
        /// アクセスログを count 件まで読む
        /// </summary>
        public void sendSetHistoryID_AccessLog(int count)
        {
            Log.dlog("[C2_BuilderCommand] sendSetHistoryID_AccessLog count=" + count);
            // For the access log, the ID field carries the number of entries wanted.
            sendSetHistory(HISTORY_KIND_ACCESS_LOG, (uint)count);
        }

        private void sendSetHistory(byte kind, uint id)
        {
            // Must be stored before the write goes out, because responseSetHistoryID reads it when
            // the ACK arrives.
            historyKind = kind;
            byte[] sendDat = C2_UtilityCommand.createSetHistoryIDBase();
            // The kind goes in the first byte after the common area (0x1E for the 30-byte area),
            // and the 4-byte ID follows at 0x1F-0x22.
            sendDat[TELEGRAM_DATA_LEN_COMMON_INFO] = kind;
            C2_PacketUtil.setInt(sendDat, TELEGRAM_DATA_LEN_COMMON_INFO + 1, 4, id);
            // A resent F5 write also comes back to responseSetHistoryID, so an ACK to a retry
            // still triggers the F6 read.
            recmd = C2_UtilityCommand.sendSetHistoryID(sendDat, responseSetHistoryID);
        }

        private void responseSetHistoryID(C2_Packet packet)
        {
            if (C2_PacketUtil.judgeUpdaterCommonError(packet) == CommonCheckStatus.C2_AckResponse)
            {
                // On ACK the F6 read is chained, and its reply goes to response. Returning here
                // means observers hear nothing until F6 answers or fails.
                recmd = C2_UtilityCommand.sendGetHistory(historyKind == HISTORY_KIND_ACCESS_LOG
                    ? C2_TelegramType.TType_CMD35_getHistoryAccessLog : C2_TelegramType.TType_CMD34_getHistory, response);
                return;
            }
            // A failed or timed-out F5 write goes to response, which may resend it or report the
            // error.
            response(packet);
        }

        protected override void response(C2_Packet packet)
        {
            CommonCheckStatus status = C2_PacketUtil.judgeUpdaterCommonError(packet);
            // On a timeout with resends left, the same request is sent again and nothing is
            // reported. The reply re-enters through the request's retry handler.
            if (status == CommonCheckStatus.TimeOutError && recmd != null && recmd.RetryChkAndSendC2())
            {
                return;
            }
            recmd = null;
            // Only ACK replies are parsed. Other statuses are just reported, and the static
            // results keep their previous contents.
            if (status == CommonCheckStatus.C2_AckResponse)
            {
                AnalyzeTelegram(packet);
            }
            BasicResponseProces(packet);
        }

        private void AnalyzeTelegram(C2_Packet packet)
        {
            foreach (C2_PacketCommand cmd in packet.cmdList)
            {
                switch (cmd.epc)
                {
                    case EPC_F8:
                        // F8, F9 and FA are stored as received, with no size check.
                        SettingValueDataBytes = cmd.edt;
                        break;
                    case EPC_F9:
                        SettingInstallationDataBytes = cmd.edt;
                        break;
                    case EPC_FA:
                        SettingFactoryDataBytes = cmd.edt;
                        break;
                    case EPC_FB:
                        SettingServiceDataBytes = cmd.edt;
                        // The sales number is taken only from a full-size FB block. Its
                        // STRING_LEN_SALESNO bytes at offset 0x1E are read as ASCII.
                        if (cmd.pdc == TELEGRAM_DATA_SIZE_FB)
                        {
                            byte[] salesNo = new byte[STRING_LEN_SALESNO];
                            Array.Copy(cmd.edt, TELEGRAMFB_SALESNO, salesNo, 0, STRING_LEN_SALESNO);
                            ServiceData.SalesNo = C2_PacketUtil.getAsciiString(salesNo);
                        }
                        break;
                    case EPC_F6:
                        // An access-log reply is recognised by telegram type, not by size, so any
                        // length is parsed.
                        if (packet.ttype == C2_TelegramType.TType_CMD35_getHistoryAccessLog)
                        {
                            AccessLogDataList = convertAccessLog(cmd.edt);
                        }
                        else if (cmd.pdc == TELEGRAM_DATA_SIZE_F6)
                        {
                            // Operation and event history is replaced only when F6 is full size;
                            // otherwise the previous list stays.
                            HistoryDataBytes = cmd.edt;
                            HistoryDataList = C2_PacketUtil.convertTelegram_F6(cmd.edt, cmd.pdc);
                        }
                        break;
                }
            }
        }

        private static List<byte[]> convertAccessLog(byte[] edt)
        {
            List<byte[]> list = new List<byte[]>();
            int pos = 0;
            // The loop stops at the count limit, at the end of the data, at a zero length byte, or
            // at an entry that would run past the end. For example [3,'a','b','c',2,'d','e',0]
            // gives "abc" then "de", and the zero at index 7 ends it.
            while (list.Count < ACCESS_LOG_COUNT_MAX && pos < edt.Length && edt[pos] != 0 && pos + 1 + edt[pos] <= edt.Length)
            {
                byte[] entry = new byte[edt[pos]];
                Array.Copy(edt, pos + 1, entry, 0, entry.Length);
                list.Add(entry);
                // Skips the length byte and the entry itself. In the example above pos goes 0 → 4
                // → 7.
                pos += 1 + entry.Length;
            }
            // An entry cut off by the end of the data is dropped rather than returned in part.
            return list;
        }
    }
}
