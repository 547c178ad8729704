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
    /// <summary>
    /// Reads and writes unit settings. Each setter starts from a fresh template and writes only its
    /// own bytes, so one request changes one setting group.
    /// </summary>
    class C2_UnitSettingCommand : C2_RequestModelBase
    {
        public static C2_UnitSettingData Data { get; protected set; } = new C2_UnitSettingData();

        public static Byte[] UserSettingDataBytes = new Byte[50];
        public static Byte[] TimerSettingDataBytes = new Byte[57 + 1];

        /// <summary>
        /// タイマー設定のEPC、配列対応表
        /// </summary>
        public static Dictionary<uint, int> TimerTypeDictionary = new Dictionary<uint, int>(){
            {0, 30},{1, 37},{2, 44},{3, 51}
        };


        /// <summary>
        /// Byte offset in the unit-setting request for each on/off setting; an unknown key is
        /// rejected by sendToggleValue.
        /// </summary>
        public static Dictionary<String, int> ToggleTypeDictionary = new Dictionary<string, int>()
        {
            {"TYPE_INTELLIGENT_DIS", 34}, {"TYPE_INTELLIGENT_GREEN", 35},
            {"TYPE_SWITCHSELFOPERATION", 41},{"TYPE_ECHONET_LITE",48},{"TYPE_AUTO_CONNECTORLOCK",49}
        };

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
            // An unmapped timer number sends nothing and returns false.
            if (!TimerTypeDictionary.ContainsKey(num))
            {
                Log.errlog("[C2_UnitSettingCommand] sendChangeTimerInfo num=" + num + " uncontroled.");
                return false;
            }
            Byte[] sendDat = C2_UtilityCommand.createSetUnitSettingTimerInfoBase();
            int offset = TimerTypeDictionary[num];
            sendDat[offset] = setting.getTimerEnable();
            sendDat[offset + 1] = setting.getKind();
            sendDat[offset + 2] = setting.getDayOfWeek();
            sendDat[offset + 3] = setting.getBeginHour();
            sendDat[offset + 4] = setting.getBeginMinute();
            sendDat[offset + 5] = setting.getEndHour();
            sendDat[offset + 6] = setting.getEndMinute();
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
            // Any other stop type writes nothing and still sends the unchanged template.
            switch (setting.SocStopTypes)
            {
                case C2_SOCSetting.SOCStopTypes.ChargeStop:
                    sendDat[30] = setting.getChargeStopGeneral();
                    sendDat[31] = setting.getChargeStopSpecial();
                    break;
                case C2_SOCSetting.SOCStopTypes.DischargeStop:
                    sendDat[32] = setting.getDischargeStopGeneral();
                    sendDat[33] = setting.getDischargeStopSpecial();
                    break;
            }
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
            sendDat[38] = setting.getSurplusStop();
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
            sendDat[36] = setting.getAutoChargeEnable();
            sendDat[37] = setting.getAutoChargeSOC();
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
            sendDat[40] = setting.getButtonDis();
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

            // Each clock field is one byte, so the year must fit in 0–255.
            sendDat[43] = setting.getUnitClock_Year();
            sendDat[44] = setting.getUnitClock_Month();
            sendDat[45] = setting.getUnitClock_Day();
            sendDat[46] = setting.getUnitClock_Hour();
            sendDat[47] = setting.getUnitClock_Minute();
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
            sendDat[39] = setting.getConnectVehicle();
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
            Byte[] sendDat = C2_UtilityCommand.createSetExecProcBase();
            // Value 2 in byte 30 of the execute-process template selects initialization.
            sendDat[30] = 0x02;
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
            sendDat[42] = 0x01;

            recmd = C2_UtilityCommand.sendSetUnitSetting(sendDat, response);
            return true;
        }


        /// <summary>
        /// ユーザー設定リクエストを送る
        /// </summary>
        public void sendGetUserSetting()
        {
            Log.dlog("[C2_UnitSettingCommand] sendGetUserSetting");
            // Read requests give retry replies to RetryResponse, which ends the request whatever
            // the result.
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
        /// Final handler after a retry: always notifies and does not retry again.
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
            // Replies to set requests carry no setting data, so they are not parsed; the request
            // still counts as a success.
            if (C2_PacketUtil.IsResponseEsvSet(packet))
            {
                return;
            }

            foreach (C2_PacketCommand cmd in packet.cmdList)
            {
                Log.dlog(false, "[C2_UnitSettingCommand] AnalyzeTelegram pid=" + cmd.epc.ToString("X2") + ", dat=" + Util.convertHexString(cmd.edt));
                switch (cmd.epc)
                {
                    case 0xF2:
                        // The previous Data is passed in and kept when the conversion returns
                        // null.
                        Data = C2_PacketUtil.convertTelegram_F2(cmd.edt, cmd.pdc, Data) ?? Data;
                        TimerSettingDataBytes = cmd.edt;
                        break;
                    case 0xF7:
                        Data = C2_PacketUtil.convertTelegram_F7(cmd.edt, cmd.pdc, Data) ?? Data;
                        UserSettingDataBytes = cmd.edt;
                        break;
                }

            }

        }
    }
}
