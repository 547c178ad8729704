/*
 * Builds second-generation request payloads and sends them, returning a RetryCommand for each. The
 * create*Base helpers produce write templates sized per EPC, with the common area filled from
 * device name, app version and builder ID. Callers overwrite their own bytes and pass the array to
 * a SetC sender. Every sender funnels into send, which wraps one EPC in a command list, records it
 * for resending and hands it to C2_AdapterSender. Writes use one handler for both reply and
 * resend; several reads take a separate retryHandler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.Model.Telegram;
using static OBVELIX.Model.Telegram.C2_TelegramDefine;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// 2nd世代 要求電文の雛形と送信。
    /// Write templates start with the 30-byte common area (smartphone model name 12, application
    /// version 6, builder ID 12, ASCII padded with spaces); every other byte is INVALID_VALUE, which
    /// the unit leaves unchanged, so a setter only writes its own bytes.
    /// Each send returns the RetryCommand that resends the same request to retryHandler.
    /// </summary>
    static class C2_UtilityCommand
    {
        /// <summary>タイムアウト時の再送回数</summary>
        public const int RETRY_MAX = 1;

        /// <summary>
        /// Each template's size is the data size of the EPC it is written to, and all bytes after
        /// the common area start as INVALID_VALUE.
        /// </summary>
        public static byte[] createSetUnitSettingBase() { return createBase(TELEGRAM_DATA_SIZE_F7); }
        public static byte[] createSetUnitSettingTimerInfoBase() { return createBase(TELEGRAM_DATA_SIZE_F2); }
        public static byte[] createSetOperationRequestBase() { return createBase(TELEGRAM_DATA_SIZE_F1); }
        public static byte[] createSetExecProcBase() { return createBase(TELEGRAM_DATA_SIZE_FD); }
        public static byte[] createSetHistoryIDBase() { return createBase(TELEGRAM_DATA_SIZE_F5); }

        private static byte[] createBase(int size)
        {
            byte[] data = new byte[size];
            // The loop starts after the common area, which putAscii fills below.
            for (int i = TELEGRAM_DATA_LEN_COMMON_INFO; i < size; i++)
            {
                data[i] = INVALID_VALUE;
            }
            // Builder ID and app version come from the saved app settings, and the model name from
            // the current network info.
            var appSetting = AppController.GetInstance().SavedData.AppSetting;
            putAscii(data, 0, TELEGRAM_DATA_LEN_COMMON_SMARTPHONEMODELNAME, WifiConnect.GetInstance().getNetworkInfo().DeviceName);
            putAscii(data, TELEGRAM_DATA_LEN_COMMON_SMARTPHONEMODELNAME, TELEGRAM_DATA_LEN_COMMON_APPLICATIONVERSION, appSetting.AppVersion);
            putAscii(data, TELEGRAM_DATA_LEN_COMMON_SMARTPHONEMODELNAME + TELEGRAM_DATA_LEN_COMMON_APPLICATIONVERSION,
                     TELEGRAM_DATA_LEN_COMMON_BUIDLERID, appSetting.BuilderID);
            return data;
        }

        private static void putAscii(byte[] data, int offset, int len, string text)
        {
            // The text is padded with spaces to len; null counts as empty. For example, builder ID
            // "AB" in a 12-byte field becomes "AB" followed by 10 spaces. Characters outside ASCII
            // encode as '?'.
            byte[] ascii = Encoding.ASCII.GetBytes((text ?? "").PadRight(len));
            // Exactly len bytes are copied, so longer text is cut. A 15-character name in a
            // 12-byte field keeps its first 12.
            Array.Copy(ascii, 0, data, offset, len);
        }

        // ---- writes (SetC) ----
        public static RetryCommand sendOperationRequest(byte[] data, ResponseHandlerC2 handler)
        {
            // The same handler gets both the first reply and the reply to any resend.
            return send(C2_TelegramType.TType_CMD12_setOperationRequest, ESV_SETC, EPC_F1, data, handler, handler);
        }
        public static RetryCommand sendSetUnitSetting(byte[] data, ResponseHandlerC2 handler)
        {
            return send(C2_TelegramType.TType_CMD22_setUnitSettingInfo, ESV_SETC, EPC_F7, data, handler, handler);
        }
        public static RetryCommand sendSetUnitSettingTimerInfo(byte[] data, ResponseHandlerC2 handler)
        {
            return send(C2_TelegramType.TType_CMD23_setUnitSettingTimerInfo, ESV_SETC, EPC_F2, data, handler, handler);
        }
        public static RetryCommand sendSetUnitSettingInitialize(byte[] data, ResponseHandlerC2 handler)
        {
            return send(C2_TelegramType.TType_CMD24_setUnitSettingInitialize, ESV_SETC, EPC_FD, data, handler, handler);
        }
        public static RetryCommand sendChangeClock(byte[] data, ResponseHandlerC2 handler)
        {
            return send(C2_TelegramType.TType_CMD25_setAutoTimeSync, ESV_SETC, EPC_F7, data, handler, handler);
        }
        public static RetryCommand sendSetHistoryID(byte[] data, ResponseHandlerC2 handler)
        {
            return send(C2_TelegramType.TType_CMD33_setHistoryID, ESV_SETC, EPC_F5, data, handler, handler);
        }

        // ---- reads (Get) ----
        public static RetryCommand sendGetStatusInfo(ResponseHandlerC2 handler)
        {
            return send(C2_TelegramType.TType_CMD11_statusUpdate, ESV_GET, EPC_F0, null, handler, handler);
        }
        public static RetryCommand sendGetDefaultStatus(ResponseHandlerC2 handler)
        {
            return send(C2_TelegramType.TType_CMD13_defaultStatusUpdate, ESV_GET, EPC_80, null, handler, handler);
        }
        /// <summary>
        /// The first reply goes to handler, and replies to resends through the returned
        /// RetryCommand go to retryHandler.
        /// </summary>
        public static RetryCommand sendGetUserSettingInfo(ResponseHandlerC2 handler, ResponseHandlerC2 retryHandler)
        {
            return send(C2_TelegramType.TType_CMD4E_getUserSettingInfo, ESV_GET, EPC_F7, null, handler, retryHandler);
        }
        public static RetryCommand sendGetUnitSettingTimerInfo(ResponseHandlerC2 handler, ResponseHandlerC2 retryHandler)
        {
            return send(C2_TelegramType.TType_CMD4D_getUnitSettingTimerInfo, ESV_GET, EPC_F2, null, handler, retryHandler);
        }
        public static RetryCommand sendGetChargeSOCHistoryRequest(ResponseHandlerC2 handler, ResponseHandlerC2 retryHandler)
        {
            return send(C2_TelegramType.TType_CMD31_getHistoryCharge, ESV_GET, EPC_F3, null, handler, retryHandler);
        }
        public static RetryCommand sendGetDishargeSOCHistoryRequest(ResponseHandlerC2 handler, ResponseHandlerC2 retryHandler)
        {
            return send(C2_TelegramType.TType_CMD32_getHistoryDischarge, ESV_GET, EPC_F4, null, handler, retryHandler);
        }
        /// <summary>
        /// ttype alone distinguishes history from access-log reads, since both use EPC F6.
        /// </summary>
        public static RetryCommand sendGetHistory(C2_TelegramType ttype, ResponseHandlerC2 handler)
        {
            return send(ttype, ESV_GET, EPC_F6, null, handler, handler);
        }
        /// <summary>
        /// One sender serves every installer read; the caller picks the telegram type and EPC.
        /// </summary>
        public static RetryCommand sendGetBuilder(C2_TelegramType ttype, byte epc, ResponseHandlerC2 handler)
        {
            return send(ttype, ESV_GET, epc, null, handler, handler);
        }

        private static RetryCommand send(C2_TelegramType ttype, byte esv, byte epc, byte[] data, ResponseHandlerC2 handler, ResponseHandlerC2 retryHandler)
        {
            // data is null for reads, so a Get carries only the EPC.
            List<C2_PacketCommand> list = new List<C2_PacketCommand> { new C2_PacketCommand(epc, data) };
            // The RetryCommand keeps the same list instance, a TIMEOUT_COUNT timeout and RETRY_MAX
            // resends. Its resend counter starts at zero.
            RetryCommand recmd = new RetryCommand(ttype, esv, list, retryHandler, C2_AdapterSender.TIMEOUT_COUNT, RETRY_MAX);
            // The first send passes no timeout, while resends pass TIMEOUT_COUNT explicitly.
            C2_AdapterSender.GetInstance().sendCommand(ttype, esv, list, handler);
            // The caller must keep this object and call RetryChkAndSendC2 on timeout; it sends
            // nothing on its own.
            return recmd;
        }
    }
}
