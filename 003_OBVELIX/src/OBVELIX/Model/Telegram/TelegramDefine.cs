/*
 * Defines two callback delegate types for a received packet, one taking Packet and one taking
 * C2_Packet, and a static table of byte constants for UID, CMD and PID fields, registered order
 * types, operation requests, UI and ECHONET request responses, timer requests and unit states,
 * plus the TelegramType enum. All members are const or enum values, so they are copied into
 * calling code at compile time and a change needs dependents rebuilt. Names resemble those in
 * C2_TelegramDefine but the values are separate: OPE_REQ_10 is 0x0A here and 0x10 there, and the
 * two TelegramType enums share a name only at value 0.
 */
namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// Callback signature for a received Packet; it returns void, so a handler can report results
    /// only through side effects.
    /// </summary>
    public delegate void ResponseHandler(Packet receivePacket);
    /// <summary>
    /// Same void shape, taking C2_Packet instead of Packet.
    /// </summary>
    public delegate void ResponseHandlerC2(C2_Packet receivePacket);

    /// <summary>
    /// Static, so it can't be instantiated and only groups constants and the enum.
    /// </summary>
    public static class TelegramDefine
    {

        #region field

        //  UID
        public const byte UID_08 = 0x08;
        /// <summary>
        /// UID codes 0x08, 0x10 and 0xFF; 0xFF is the largest value a byte can hold.
        /// </summary>
        public const byte UID_10 = 0x10;
        public const byte UID_FF = 0xFF;
        //  CMD
        public const byte CMD_01 = 0x01;
        /// <summary>
        /// CMD codes are not listed in numeric order; they fall into the groups 0x01–0x02,
        /// 0x11–0x15, 0x21–0x23, 0x31–0x33, 0x41, 0xF1–0xF5, 0xC1–0xC5, 0xEF and 0x00.
        /// </summary>
        public const byte CMD_02 = 0x02;
        public const byte CMD_11 = 0x11;
        public const byte CMD_12 = 0x12;
        public const byte CMD_13 = 0x13;
        public const byte CMD_14 = 0x14;
        public const byte CMD_15 = 0x15;
        public const byte CMD_21 = 0x21;
        public const byte CMD_22 = 0x22;
        public const byte CMD_23 = 0x23;
        public const byte CMD_31 = 0x31;
        public const byte CMD_32 = 0x32;
        public const byte CMD_33 = 0x33;
        public const byte CMD_41 = 0x41;
        public const byte CMD_F1 = 0xF1;
        public const byte CMD_F2 = 0xF2;
        public const byte CMD_F3 = 0xF3;
        public const byte CMD_F4 = 0xF4;
        public const byte CMD_F5 = 0xF5;
        public const byte CMD_C1 = 0xC1;
        public const byte CMD_C2 = 0xC2;
        public const byte CMD_C3 = 0xC3;
        public const byte CMD_C4 = 0xC4;
        public const byte CMD_C5 = 0xC5;
        public const byte CMD_EF = 0xEF;
        /// <summary>
        /// CMD_00 is the lowest code even though it comes last.
        /// </summary>
        public const byte CMD_00 = 0x00;
        //  PID
        public const byte PID_10 = 0x10;
        /// <summary>
        /// PID codes skip values, e.g. nothing between 0x1C and 0x21, so a PID outside this list
        /// has no name here.
        /// </summary>
        public const byte PID_11 = 0x11;
        public const byte PID_12 = 0x12;
        public const byte PID_13 = 0x13;
        public const byte PID_14 = 0x14;
        public const byte PID_15 = 0x15;
        public const byte PID_16 = 0x16;
        public const byte PID_17 = 0x17;
        public const byte PID_18 = 0x18;
        public const byte PID_19 = 0x19;
        public const byte PID_1A = 0x1A;
        public const byte PID_1B = 0x1B;
        public const byte PID_1C = 0x1C;
        public const byte PID_21 = 0x21;
        public const byte PID_22 = 0x22;
        public const byte PID_23 = 0x23;
        public const byte PID_24 = 0x24;
        public const byte PID_25 = 0x25;
        public const byte PID_26 = 0x26;
        public const byte PID_27 = 0x27;
        public const byte PID_28 = 0x28;
        public const byte PID_29 = 0x29;
        public const byte PID_2A = 0x2A;
        /// <summary>
        /// PID_2B and PID_2C are not defined; the run resumes at 0x2D.
        /// </summary>
        public const byte PID_2D = 0x2D;
        public const byte PID_2E = 0x2E;
        public const byte PID_30 = 0x30;
        public const byte PID_31 = 0x31;
        public const byte PID_33 = 0x33;
        public const byte PID_34 = 0x34;
        public const byte PID_35 = 0x35;
        public const byte PID_36 = 0x36;
        public const byte PID_37 = 0x37;
        public const byte PID_3A = 0x3A;
        public const byte PID_3B = 0x3B;
        public const byte PID_3C = 0x3C;
        public const byte PID_40 = 0x40;
        public const byte PID_41 = 0x41;
        public const byte PID_42 = 0x42;
        public const byte PID_43 = 0x43;
        public const byte PID_50 = 0x50;
        public const byte PID_51 = 0x51;
        public const byte PID_52 = 0x52;
        /// <summary>
        /// From 0x80 the runs are 0x80–0x89, then 0x90, 0x92–0x97, 0x9A and 0x9B.
        /// </summary>
        public const byte PID_80 = 0x80;
        public const byte PID_81 = 0x81;
        public const byte PID_82 = 0x82;
        public const byte PID_83 = 0x83;
        public const byte PID_84 = 0x84;
        public const byte PID_85 = 0x85;
        public const byte PID_86 = 0x86;
        public const byte PID_87 = 0x87;
        public const byte PID_88 = 0x88;
        public const byte PID_89 = 0x89;
        public const byte PID_90 = 0x90;
        public const byte PID_92 = 0x92;
        public const byte PID_93 = 0x93;
        public const byte PID_94 = 0x94;
        public const byte PID_95 = 0x95;
        public const byte PID_96 = 0x96;
        public const byte PID_97 = 0x97;
        public const byte PID_9A = 0x9A;
        public const byte PID_9B = 0x9B;
        /// <summary>
        /// 0xA0 to 0xA9, then 0xB0 through 0xE8 with no gap.
        /// </summary>
        public const byte PID_A0 = 0xA0;
        public const byte PID_A1 = 0xA1;
        public const byte PID_A2 = 0xA2;
        public const byte PID_A3 = 0xA3;
        public const byte PID_A4 = 0xA4;
        public const byte PID_A5 = 0xA5;
        public const byte PID_A6 = 0xA6;
        public const byte PID_A7 = 0xA7;
        public const byte PID_A8 = 0xA8;
        public const byte PID_A9 = 0xA9;
        public const byte PID_B0 = 0xB0;
        public const byte PID_B1 = 0xB1;
        public const byte PID_B2 = 0xB2;
        public const byte PID_B3 = 0xB3;
        public const byte PID_B4 = 0xB4;
        public const byte PID_B5 = 0xB5;
        public const byte PID_B6 = 0xB6;
        public const byte PID_B7 = 0xB7;
        public const byte PID_B8 = 0xB8;
        public const byte PID_B9 = 0xB9;
        public const byte PID_BA = 0xBA;
        public const byte PID_BB = 0xBB;
        public const byte PID_BC = 0xBC;
        public const byte PID_BD = 0xBD;
        public const byte PID_BE = 0xBE;
        public const byte PID_BF = 0xBF;
        public const byte PID_C0 = 0xC0;
        public const byte PID_C1 = 0xC1;
        public const byte PID_C2 = 0xC2;
        public const byte PID_C3 = 0xC3;
        public const byte PID_C4 = 0xC4;
        public const byte PID_C5 = 0xC5;
        public const byte PID_C6 = 0xC6;
        public const byte PID_C7 = 0xC7;
        public const byte PID_C8 = 0xC8;
        public const byte PID_C9 = 0xC9;
        public const byte PID_CA = 0xCA;
        public const byte PID_CB = 0xCB;
        public const byte PID_CC = 0xCC;
        public const byte PID_CD = 0xCD;
        public const byte PID_CE = 0xCE;
        public const byte PID_CF = 0xCF;
        public const byte PID_D0 = 0xD0;
        public const byte PID_D1 = 0xD1;
        public const byte PID_D2 = 0xD2;
        public const byte PID_D3 = 0xD3;
        public const byte PID_D4 = 0xD4;
        public const byte PID_D5 = 0xD5;
        public const byte PID_D6 = 0xD6;
        public const byte PID_D7 = 0xD7;
        public const byte PID_D8 = 0xD8;
        public const byte PID_D9 = 0xD9;
        public const byte PID_DA = 0xDA;
        public const byte PID_DB = 0xDB;
        public const byte PID_DC = 0xDC;
        public const byte PID_DD = 0xDD;
        public const byte PID_DE = 0xDE;
        public const byte PID_DF = 0xDF;
        public const byte PID_E0 = 0xE0;
        public const byte PID_E1 = 0xE1;
        public const byte PID_E2 = 0xE2;
        public const byte PID_E3 = 0xE3;
        public const byte PID_E4 = 0xE4;
        public const byte PID_E5 = 0xE5;
        public const byte PID_E6 = 0xE6;
        public const byte PID_E7 = 0xE7;
        public const byte PID_E8 = 0xE8;
        /// <summary>
        /// Ends with 0xF0 to 0xF3, then jumps to 0xFC and 0xFD.
        /// </summary>
        public const byte PID_F0 = 0xF0;
        public const byte PID_F1 = 0xF1;
        public const byte PID_F2 = 0xF2;
        public const byte PID_F3 = 0xF3;
        public const byte PID_FC = 0xFC;
        public const byte PID_FD = 0xFD;

        //; RT - Registered Order Types
        public const byte RT_0 = 0x00;
        /// <summary>
        /// With RT_0 above, nine types run from 0x00 to 0x08.
        /// </summary>
        public const byte RT_1 = 0x01;
        public const byte RT_2 = 0x02;
        public const byte RT_3 = 0x03;
        public const byte RT_4 = 0x04;
        public const byte RT_5 = 0x05;
        public const byte RT_6 = 0x06;
        public const byte RT_7 = 0x07;
        public const byte RT_8 = 0x08;

        // operationRequest
        public const byte OPE_REQ_0 = 0x00;
        /// <summary>
        /// With OPE_REQ_0, sixteen codes cover 0x00 to 0x0F.
        /// </summary>
        public const byte OPE_REQ_1 = 0x01;
        public const byte OPE_REQ_2 = 0x02;
        public const byte OPE_REQ_3 = 0x03;
        public const byte OPE_REQ_4 = 0x04;
        public const byte OPE_REQ_5 = 0x05;
        public const byte OPE_REQ_6 = 0x06;
        public const byte OPE_REQ_7 = 0x07;
        public const byte OPE_REQ_8 = 0x08;
        public const byte OPE_REQ_9 = 0x09;
        /// <summary>
        /// The name counts in decimal while the value is hex: 10 is 0x0A and OPE_REQ_15 is 0x0F.
        /// C2_TelegramDefine.OPE_REQ_10 is 0x10 instead, so mixing the two classes yields a
        /// different code.
        /// </summary>
        public const byte OPE_REQ_10 = 0x0A;
        public const byte OPE_REQ_11 = 0x0B;
        public const byte OPE_REQ_12 = 0x0C;
        public const byte OPE_REQ_13 = 0x0D;
        public const byte OPE_REQ_14 = 0x0E;
        public const byte OPE_REQ_15 = 0x0F;

        // UIリクエストレスポンス
        public const byte UI_REQ_RES_0 = 0x00;
        /// <summary>
        /// Three values, 0x00 to 0x02.
        /// </summary>
        public const byte UI_REQ_RES_1 = 0x01;
        public const byte UI_REQ_RES_2 = 0x02;

        // ECHONETリクエストレスポンス
        public const byte ECHONET_REQ_RES_0 = 0x00;
        /// <summary>
        /// The same three values as UI_REQ_RES_, so a byte alone doesn't show which group it
        /// belongs to.
        /// </summary>
        public const byte ECHONET_REQ_RES_1 = 0x01;
        public const byte ECHONET_REQ_RES_2 = 0x02;

        // Timerリクエスト
        public const byte TIMER_REQ_0 = 0x00;
        /// <summary>
        /// Four timer requests, 0x00 to 0x03.
        /// </summary>
        public const byte TIMER_REQ_1 = 0x01;
        public const byte TIMER_REQ_2 = 0x02;
        public const byte TIMER_REQ_3 = 0x03;

        // V2Hstate
        public const byte V2HSTATE_0 = 0x00;
        /// <summary>
        /// Ten states, 0x00 to 0x09; C2_TelegramDefine's V2HSTATE table goes up to 0x0F.
        /// </summary>
        public const byte V2HSTATE_1 = 0x01;
        public const byte V2HSTATE_2 = 0x02;
        public const byte V2HSTATE_3 = 0x03;
        public const byte V2HSTATE_4 = 0x04;
        public const byte V2HSTATE_5 = 0x05;
        public const byte V2HSTATE_6 = 0x06;
        public const byte V2HSTATE_7 = 0x07;
        public const byte V2HSTATE_8 = 0x08;
        public const byte V2HSTATE_9 = 0x09;

        #endregion

        #region enum

        /// <summary>
        /// 電文定義
        /// </summary>
        public enum TelegramType
        {
            /// <summary>
            /// Only the first member has an explicit value; each later one is the previous plus
            /// one, so inserting or moving a member renumbers everything after it.
            /// TType_CMD_UNKNOWN works out to 39, and code that keeps or compares the numbers
            /// instead of the names would be affected by such a change.
            /// </summary>
            TType_CMD01_searchAdapter = 0,          //アダプタ検索
            TType_CMD11_DevicePairing,          //デバイスペアリング設定要求
            TType_CMD14_DevicePairing,          //デバイスペアリング設定解除要求
            /// <summary>
            /// Ten members carry CMD21 in their name (values 3 to 12), so the CMD number in a name
            /// does not pick out one member.
            /// </summary>
            TType_CMD21_PairingUpdate,          //ペアリング情報更新（ペアリング確認・解除応答）
            TType_CMD21_StatusUpdate,           //ステータス更新（状態取得応答）
            TType_CMD21_TimeUpdate,             //時刻情報更新（状態取得応答）
            TType_CMD21_UnitSettingUpdate,      //本体設定情報更新（状態取得応答）
            TType_CMD21_OperationHistoryUpdate, //操作履歴情報更新（状態取得応答）
            TType_CMD21_PowerHistoryUpdate,     //使用電力量記録情報更新（状態取得応答）
            TType_CMD21_AppSettingUpdate,       //アプリ設定情報更新（状態取得応答)
            TType_CMD21_BuilderUnitInfoUpdate,  //機器固有情報更新（状態取得応答）
            TType_CMD21_BuilderAccessLogUpdate, //アクセスログ情報更新（状態取得応答）
            TType_CMD21_DefaultUpdate,          //初期化状態情報
            /// <summary>
            /// Eight CMD31 members follow, values 13 to 20.
            /// </summary>
            TType_CMD31_SendModeChange,         //モード変更送信                
            TType_CMD31_SendChangeTimer,        //タイマー情報変更送信
            TType_CMD31_SendUpperLowerSOC,      //上下限SOC情報変更送信
            TType_CMD31_SendChangeClock,        //クロック調整指示
            TType_CMD31_SendECHONET,            //ECHONET認証ステータス送信
            TType_CMD31_SendToggleValue,        //トグルSW情報設定
            TType_CMD31_SendCurrentValue,       //設定現在値情報設定            
            TType_CMD31_SendCalibChange,        //工事情報変更送信
            TType_CMDF1_SendPairingDelete,      //機器ペアリング端末情報削除
            /// <summary>
            /// SendGetStatus appears twice, under CMDF4 (22) and CMDC4 (24), as separate members.
            /// </summary>
            TType_CMDF4_SendGetStatus,          //ステータス取得指示
            TType_CMDC1_SendUnitInit,           //本体設定情報初期化指示
            TType_CMDC4_SendGetStatus,          //状態取得指示
            /// <summary>
            /// Members from here on have no comments; their values run 25 to 38.
            /// </summary>
            TType_CMD03_systemOperation,
            TType_CMD04_configurationVersion,
            TType_CMD05_getDeviceInformation,
            TType_CMD06_getDeviceOperatingStatus,
            TType_CMD15_allDevice_on_with_Brightness,
            TType_CMD16_allDevice_off,
            TType_CMD20_dimmingValue,
            TType_CMD22_settingDeviceGroup,
            TType_CMD23_settingSwitchLinkageList,
            TType_CMD25_settingSceneList,
            TType_CMD26_sceneGroupRequest,
            TType_CMD27_changeColorTemperature,
            TType_CMD28_OTA,
            TType_CMD2A_autoScheduler,


            /// <summary>
            /// Last member, 39; a member added before it raises its value.
            /// </summary>
            TType_CMD_UNKNOWN                   //該当なし
        }
        #endregion
    }
}
