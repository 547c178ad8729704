/*
 * Builds and sends the unit's setting requests and reads its user and timer settings back. Each
 * set method starts from a base request from C2_UtilityCommand, writes only one setting's bytes at
 * fixed indexes and sends it with response as the callback; the get methods also pass
 * RetryResponse. Replies are parsed into the shared static Data and raw byte caches, and the
 * observers are notified once per request after any retries end. The static recmd handle is
 * shared, so only the latest request is tracked.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Observer;

namespace OBVELIX.Model.Command
{
    class C2_UnitSettingCommand : C2_RequestModelBase
    {
        /// <summary>
        /// Each converter in AnalyzeTelegram receives the current object, and its result replaces
        /// it; when the converter returns null, the object is kept.
        /// </summary>
        public static C2_UnitSettingData Data { get; protected set; } = new C2_UnitSettingData();

        /// <summary>
        /// Sized from the telegram constants until the first reply, after which AnalyzeTelegram
        /// replaces each array with the received data.
        /// </summary>
        public static Byte[] UserSettingDataBytes = new Byte[C2_TelegramDefine.TELEGRAM_DATA_SIZE_F7];
        public static Byte[] TimerSettingDataBytes = new Byte[C2_TelegramDefine.TELEGRAM_DATA_SIZE_F2];

        /// <summary>
        /// タイマー設定のEPC、配列対応表
        /// </summary>
        public static Dictionary<uint, int> TimerTypeDictionary = new Dictionary<uint, int>(){
            {0, 30},{1, 37},{2, 44},{3, 51}
        };


        /// <summary>
        /// Maps the keys accepted by sendToggleValue to the byte index of each on/off setting in
        /// the user-setting request; any other key is refused there.
        /// </summary>
        public static Dictionary<String, int> ToggleTypeDictionary = new Dictionary<string, int>()
        {
            {"TYPE_INTELLIGENT_DIS", C2_TelegramDefine.TELEGRAMF7INDEX_INTELLIGENTDISCHARGEENABLE},
            {"TYPE_INTELLIGENT_GREEN", C2_TelegramDefine.TELEGRAMF7INDEX_INTELLIGENTGREENENABLE},
            {"TYPE_SWITCHSELFOPERATION", C2_TelegramDefine.TELEGRAMF7INDEX_AUTOSWITCHSELFOPERATIONENABLE},
            {"TYPE_ECHONET_LITE", C2_TelegramDefine.TELEGRAMF7INDEX_ECHONETLITEENABLE},
            {"TYPE_AUTO_CONNECTORLOCK", C2_TelegramDefine.TELEGRAMF7INDEX_AUTOCONNECTORLOCKENABLE}
        };

        /// <summary>
        /// Holds the retry handle of the latest send only; response and RetryResponse clear it once
        /// a request is reported.
        /// </summary>
        private static RetryCommand recmd = null;

        public C2_UnitSettingCommand()
        {

        }

        /// <summary>
        /// タイマ設定をリクエストします
        /// </summary>
        public bool sendChangeTimerInfo(uint num, C2_TimerSetting setting)
        {
            Log.dlog("[C2_UnitSettingCommand] sendChangeTimerInfo");
            // Timer numbers other than 0 to 3 are logged and refused with false before anything is
            // sent.
            if (!TimerTypeDictionary.ContainsKey(num))
            {
                Log.errlog("[C2_UnitSettingCommand] sendChangeTimerInfo num=" + num + " uncontroled.");
                return false;
            }
            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingTimerInfoBase();
            // The offsets step by 7, one per field written below. For example, timer 2 starts at
            // 44, so its enable byte is at 44 + TELEGRAMF2INDEX_ENABLE.
            int offset = TimerTypeDictionary[num];
            sendDat[offset + C2_TelegramDefine.TELEGRAMF2INDEX_ENABLE] = setting.getTimerEnable();
            sendDat[offset + C2_TelegramDefine.TELEGRAMF2INDEX_KIND] = setting.getKind();
            sendDat[offset + C2_TelegramDefine.TELEGRAMF2INDEX_WEEK] = setting.getDayOfWeek();
            sendDat[offset + C2_TelegramDefine.TELEGRAMF2INDEX_BEGIN_HOUR] = setting.getBeginHour();
            sendDat[offset + C2_TelegramDefine.TELEGRAMF2INDEX_BEGIN_MINUTE] = setting.getBeginMinute();
            sendDat[offset + C2_TelegramDefine.TELEGRAMF2INDEX_END_HOUR] = setting.getEndHour();
            sendDat[offset + C2_TelegramDefine.TELEGRAMF2INDEX_END_MINUTE] = setting.getEndMinute();
            recmd = C2_UtilityCommand.sendSetUnitSettingTimerInfo(sendDat, response);
            return true;
        }

        /// <summary>
        /// 充停止設定をリクエストします
        /// </summary>
        public bool sendChargeStop(C2_SOCSetting setting)
        {
            Log.dlog("[C2_UnitSettingCommand] sendChargeStop");

            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();
            // Only the charge-stop and discharge-stop types write their pair of bytes; any other
            // type sends the base request unchanged and the method still returns true.
            switch (setting.SocStopTypes)
            {
                case C2_SOCSetting.SOCStopTypes.ChargeStop:
                    sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_CHARGESTOPGENERAL] = setting.getChargeStopGeneral();
                    sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_CHARGESTOPSPECIAL] = setting.getChargeStopSpecial();
                    break;
                case C2_SOCSetting.SOCStopTypes.DischargeStop:
                    sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_DISCHARGESTOPGENERAL] = setting.getDischargeStopGeneral();
                    sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_DISCHARGESTOPSPECIAL] = setting.getDischargeStopSpecial();
                    break;
            }
            // Every set method returns true once the request is handed to the sender; the outcome
            // arrives later through response.
            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }
        /// <summary>
        /// 余剰停止設定をリクエストします
        /// </summary>
        public bool sendSurplusStop(C2_SurplusSetting setting)
        {
            Log.dlog("[C2_UnitSettingCommand] sendSurplusStop");

            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_SURPLUSSTOP] = setting.getSurplusStop();
            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }

        /// <summary>
        /// 自動充停止設定をリクエストします
        /// </summary>
        public bool sendAutoCharge(C2_AutoChargeSetting setting)
        {
            Log.dlog("[C2_UnitSettingCommand] sendAutoCharge");

            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_AUTOCHARGEENABLE] = setting.getAutoChargeEnable();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_AUTOCHARGESOC] = setting.getAutoChargeSOC();
            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }

        /// <summary>
        /// ボタン無効設定をリクエストします
        /// </summary>
        public bool sendButtonDis(C2_ButtonDisSetting setting)
        {
            Log.dlog("[C2_UnitSettingCommand] sendButtonDis");

            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_BUTTONDIS] = setting.getButtonDis();
            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }

        /// <summary>
        /// 本体時計設定をリクエストします
        /// </summary>
        public bool sendUnitClock(C2_UnitClockSetting setting)
        {
            Log.dlog("[C2_UnitSettingCommand] sendUnitClock");

            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();

            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_YEAR] = setting.getUnitClock_Year();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_MONTH] = setting.getUnitClock_Month();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_DAY] = setting.getUnitClock_Day();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_HOUR] = setting.getUnitClock_Hour();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_UNITCLOCK_MINUTE] = setting.getUnitClock_Minute();
            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }

        /// <summary>
        /// 車両接続プラグ全流し設定をリクエストします
        /// </summary>
        public bool sendConnectVehicle(C2_ConnectVehicleSetting setting)
        {
            Log.dlog("[C2_UnitSettingCommand] sendConnectVehicle");

            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_CONNECTVEHICLE] = setting.getConnectVehicle();
            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }


        /// <summary>
        /// トグル型のリクエストを送る
        /// </summary>
        public bool sendToggleValue(String type, bool setting)
        {
            Log.dlog("[UnitSettingCommand] sendToggleValue");
            if (!ToggleTypeDictionary.ContainsKey(type))
            {
                Log.errlog("[UnitSettingCommand] sendToggleValue type=" + type + " uncontroled.");
                return false;
            }
            // 送信用電文の生成 
            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();
            int offset = ToggleTypeDictionary[type];
            // Writes 1 for on and 0 for off; for example, TYPE_ECHONET_LITE with true sets the
            // byte at TELEGRAMF7INDEX_ECHONETLITEENABLE to 0x01.
            sendDat[offset] = (Byte)(setting ? 0x01 : 0x00);
            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }

        /// <summary>
        /// 初期化をリクエストします
        /// </summary>
        public bool sendInit()
        {
            Log.dlog("[C2_UnitSettingCommand] sendInit");
            // Uses createSetExecProcBase and sendSetUnitSettingInitialize rather than the
            // unit-setting base, but the reply still comes through response.
            Byte[] sendDat = C2_UtilityCommand.createSetExecProcBase();
            sendDat[C2_TelegramDefine.TELEGRAMFD_EXECPROC] = C2_TelegramDefine.EXECPROC_CLEAR_INIT_SETTING;
            recmd = C2_UtilityCommand.sendSetUnitSettingInitialize(sendDat, response);
            return true;
        }

        /// <summary>
        /// 自立運転操作を行う設定をリクエストします
        /// </summary>
        public bool sendSelfContainedCommission()
        {
            Log.dlog("[C2_UnitSettingCommand] sendSelfContainedCommission");
            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingBase();
            // This method can only send BOOLEAN_TRUE; it has no way to send false.
            sendDat[C2_TelegramDefine.TELEGRAMF7INDEX_SELFCONTAINEDCOMMISSION] = C2_TelegramDefine.BOOLEAN_TRUE;

            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }


        /// <summary>
        /// ユーザー設定リクエストを送る
        /// </summary>
        public void sendGetUserSetting()
        {
            Log.dlog("[C2_UnitSettingCommand] sendGetUserSetting");
            // RetryResponse is passed as the second callback. Unlike response, it never calls
            // RetryChkAndSendC2, so a packet that reaches it ends the request whatever its status.
            recmd = C2_UtilityCommand.sendGetUserSettingInfo(response, RetryResponse);
        }


        /// <summary>
        /// タイマー設定リクエストを送る
        /// </summary>
        public void sendGetTimerSetting()
        {
            Log.dlog("[C2_UnitSettingCommand] sendGetTimerSetting");
            recmd = C2_UtilityCommand.sendGetUnitSettingTimerInfo(response, RetryResponse);
        }


        /// <summary>
        /// 応答を処理
        /// </summary>
        /// <param name="packet">パケット</param>
        protected override void response(C2_Packet packet)
        {
            Log.dlog("[C2_UnitSettingCommand] response");
            bool isSuccess = false;
            bool retryNow = false;
            // Acknowledged replies are parsed and reported as success. A timeout is retried while
            // RetryChkAndSendC2 sends another attempt. Any other status, or a timeout with no
            // retry left, is reported as a failure with that status.
            CommonCheckStatus retstatus = C2_PacketUtil.judgeUpdaterCommonError(packet);
            if (retstatus == CommonCheckStatus.C2_AckResponse)
            {
                AnalyzeTelegram(packet);
                isSuccess = true;
            }
            else if (retstatus == CommonCheckStatus.TimeOutError)
            {
                if (recmd != null)
                    retryNow = recmd.RetryChkAndSendC2();
                //処理終了
            }

            if (retryNow == false)
            {
                recmd = null;
                notifyLoadingObserver();
                notifyReceiverObserver(isSuccess, retstatus);
            }
        }

        /// <summary>
        /// Ends the request on any packet: an acknowledged reply is parsed as in response, and any
        /// other status is reported as a failure without another retry.
        /// </summary>
        protected void RetryResponse(C2_Packet packet)
        {
            Log.dlog("[C2_UnitSettingCommand] RetryResponse");
            bool isSuccess = false;
            CommonCheckStatus retstatus = C2_PacketUtil.judgeUpdaterCommonError(packet);
            if (retstatus == CommonCheckStatus.C2_AckResponse)
            {
                AnalyzeTelegram(packet);
                isSuccess = true;
            }
            recmd = null;
            notifyLoadingObserver();
            notifyReceiverObserver(isSuccess, retstatus);
        }

        /// <summary>
        /// 指定した電文から共有変数に情報を格納する
        /// </summary>
        /// <param name="packet">指定した電文</param>
        private void AnalyzeTelegram(C2_Packet packet)
        {
            // Packets that IsResponseEsvSet flags are not parsed, so Data and the byte caches
            // change only for packets it does not flag.
            if (C2_PacketUtil.IsResponseEsvSet(packet))
            {
                return;
            }

            foreach (C2_PacketCommand cmd in packet.cmdList)
            {
                Log.dlog(false, "[C2_UnitSettingCommand] AnalyzeTelegram pid=" + cmd.epc.ToString("X2") + ", dat=" + Util.convertHexString(cmd.edt));
                switch (cmd.epc)
                {
                    case C2_TelegramDefine.EPC_F2:
                        // A null result keeps the previous Data, while the raw bytes on the next
                        // line are replaced regardless.
                        Data = C2_PacketUtil.convertTelegram_F2(cmd.edt, cmd.pdc, Data) ?? Data;
                        TimerSettingDataBytes = cmd.edt;
                        break;
                    case C2_TelegramDefine.EPC_F7:
                        Data = C2_PacketUtil.convertTelegram_F7(cmd.edt, cmd.pdc, Data) ?? Data;
                        UserSettingDataBytes = cmd.edt;
                        break;
                }

            }

        }
    }
}
