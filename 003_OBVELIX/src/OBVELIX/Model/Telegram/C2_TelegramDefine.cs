/*
 * Holds only compile-time constants and one enum for the second-generation telegram format: header
 * and object-code bytes, service codes for requests, success responses and not-available replies,
 * property codes F0 to FD with their payload sizes, byte offsets inside those payloads, and small
 * code tables. Among the service codes, each not-available code is its request code minus 0x10
 * (0x61 gives 0x51, 0x6E gives 0x5E), and the write, read and write-read success responses are
 * their request plus 0x10 (0x62 gives 0x72). Every member is const, so C# copies each value into
 * the code that uses it at compile time, and changing one needs every dependent assembly rebuilt.
 * Several byte values repeat across roles (ESV_SETGET_RES and EOJ_V2H_X2 are both 0x7E), so a
 * byte's meaning comes from where it sits in a telegram.
 */
namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// 2nd世代電文定義クラス
    /// </summary>
    public static class C2_TelegramDefine
    {
        /// <summary>
        /// ヘッダ1
        /// </summary>
        public const byte HEADER_1 = 0x10;
        /// <summary>
        /// ヘッダ2
        /// </summary>
        public const byte HEADER_2 = 0x81;

        /// <summary>
        /// EOJ（アプリケーションノード送信）
        /// </summary>
        public const byte EOJ_APP_X1 = 0x05;
        /// <summary>
        /// EOJ（アプリケーションノード送信）
        /// </summary>
        public const byte EOJ_APP_X2 = 0xFF;
        /// <summary>
        /// EOJ（宅内機器ノード送信）
        /// </summary>
        public const byte EOJ_V2H_X1 = 0x02;
        /// <summary>
        /// EOJ（宅内機器ノード送信）
        /// </summary>
        public const byte EOJ_V2H_X2 = 0x7E;

        /// <summary>
        /// ESV（プロパティ値書き込み要求 応答不要）
        /// </summary>
        public const byte ESV_SETI = 0x60;
        /// <summary>
        /// ESV（プロパティ値書き込み要求 応答要）
        /// </summary>
        public const byte ESV_SETC = 0x61;
        /// <summary>
        /// ESV（プロパティ値読み出し要求）
        /// </summary>
        public const byte ESV_GET = 0x62;
        /// <summary>
        /// ESV（プロパティ値通知要求）
        /// </summary>
        public const byte ESV_INF_REQ = 0x63;
        /// <summary>
        /// ESV（プロパティ値書き込み読み出し要求）
        /// </summary>
        public const byte ESV_SETGET = 0x6E;
        /// <summary>
        /// ESV（プロパティ値書き込み要求応答）
        /// </summary>
        public const byte ESV_SET_RES = 0x71;
        /// <summary>
        /// ESV（プロパティ値読み出し応答）
        /// </summary>
        public const byte ESV_GET_RES = 0x72;
        /// <summary>
        /// ESV（プロパティ値通知）
        /// </summary>
        public const byte ESV_INF = 0x73;
        /// <summary>
        /// ESV（プロパティ値通知（応答要））
        /// </summary>
        public const byte ESV_INFC = 0x74;
        /// <summary>
        /// ESV（プロパティ値通知応答）
        /// </summary>
        public const byte ESV_INFC_RES = 0x7A;
        /// <summary>
        /// ESV（プロパティ値書き込み読み出し応答）
        /// </summary>
        public const byte ESV_SETGET_RES = 0x7E;

        /// <summary>
        /// ESV（プロパティ値書き込み要求不可）
        /// </summary>
        public const byte ESV_SETI_SNA = 0x50;
        /// <summary>
        /// ESV（プロパティ値書き込み要求応答不可）
        /// </summary>
        public const byte ESV_SETC_SNA = 0x51;
        /// <summary>
        /// ESV（プロパティ値読み出し不可応答）
        /// </summary>
        public const byte ESV_GET_SNA = 0x52;
        /// <summary>
        /// ESV（プロパティ値通知不可応答）
        /// </summary>
        public const byte ESV_INF_SNA = 0x53;
        /// <summary>
        /// ESV（プロパティ値書き込み読み出し不可応答）
        /// </summary>
        public const byte ESV_SETGET_SNA = 0x5E;

        /// <summary>
        /// A one-byte flag written as true uses 0x01; no matching false constant is defined here.
        /// </summary>
        public const byte BOOLEAN_TRUE = 0x01;

        /// <summary>
        /// Payload lengths in bytes, one per property-code suffix F0 to FD as in EPC_F0 onward;
        /// 0x53 is 83 bytes.
        /// </summary>
        public const int TELEGRAM_DATA_SIZE_F0 = 0x53;
        /// <summary>
        /// A second, longer F0 size: 0x56 is 86 bytes, three more than 0x53, and nothing here
        /// chooses between the two, so a length check for F0 has to pick one.
        /// </summary>
        public const int TELEGRAM_DATA_SIZE_F0_202504_BRUSHUP = 0x56;
        /// <summary>
        /// 0x1F is 31 bytes: the 30-byte common block counted by TELEGRAM_DATA_LEN_COMMON_INFO plus
        /// the single byte at TELEGRAMF1_OPERATION_REQUEST, offset 0x1E.
        /// </summary>
        public const int TELEGRAM_DATA_SIZE_F1 = 0x1F;
        /// <summary>
        /// 0x3A is 58 bytes: 30 common bytes plus 28 from TELEGRAMF2_OFFSET1 on, which is exactly
        /// four blocks of TELEGRAMF2_TIMER_BLOCKSIZE (4 × 7).
        /// </summary>
        public const int TELEGRAM_DATA_SIZE_F2 = 0x3A;
        /// <summary>
        /// F3 and F4 share 0xB4, 180 bytes, so a length alone can't tell those two payloads apart;
        /// the property code has to.
        /// </summary>
        public const int TELEGRAM_DATA_SIZE_F3 = 0xB4;
        public const int TELEGRAM_DATA_SIZE_F4 = 0xB4;
        public const int TELEGRAM_DATA_SIZE_F5 = 0x23;
        /// <summary>
        /// 0xE0 is 224 bytes, the largest size listed here.
        /// </summary>
        public const int TELEGRAM_DATA_SIZE_F6 = 0xE0;
        /// <summary>
        /// 0x32 is 50 bytes, one past the last F7 offset 0x31, so
        /// TELEGRAMF7INDEX_AUTOCONNECTORLOCKENABLE is the final byte of that payload.
        /// </summary>
        public const int TELEGRAM_DATA_SIZE_F7 = 0x32;
        public const int TELEGRAM_DATA_SIZE_F8 = 0xAE;
        public const int TELEGRAM_DATA_SIZE_F9 = 0x5E;
        public const int TELEGRAM_DATA_SIZE_FA = 0x20;
        public const int TELEGRAM_DATA_SIZE_FB = 0x2B;
        public const int TELEGRAM_DATA_SIZE_FC = 0x34;
        /// <summary>
        /// Like F1, FD is 0x1F: the common 30 bytes plus the one byte at TELEGRAMFD_EXECPROC.
        /// </summary>
        public const int TELEGRAM_DATA_SIZE_FD = 0x1F;

        public const string INFO_MAKER_CODE = "235";
        /// <summary>
        /// The trailing space is part of the value and makes it 12 characters; trimming it changes
        /// both its length and any equality test against it.
        /// </summary>
        public const string INFO_PRODUCT_CODE = "VSG3-666CN7 ";
        /// <summary>
        /// 0xF0 is also the value of EPC_F0, so whether it means invalid depends on the field it
        /// sits in.
        /// </summary>
        public const byte INVALID_VALUE = 0xF0;
        /// <summary>
        /// Built from 0xF0 in both the high and the low byte, so it reads the same in either byte
        /// order.
        /// </summary>
        public const ushort INVALID_VALUE_2BYTE = 0xF0F0;
        /// <summary>
        /// Character counts for fixed-width text fields; all three are 6.
        /// </summary>
        public const int STRING_LEN_SALESNO = 6;
        public const int STRING_LEN_DEVICEID_HIGH = 6;
        public const int STRING_LEN_SERIALNO = 6;
        /// <summary>
        /// A year counted from this base becomes a calendar year by adding 1900; a one-byte year
        /// field can only hold offsets 0 to 255.
        /// </summary>
        public const int BASE_YEAR = 1900;

        /// <summary>
        /// The common field lengths add up as 0x0C + 0x06 + 0x0C = 12 + 6 + 12 = 30, equal to
        /// TELEGRAM_DATA_LEN_COMMON_INFO (0x1E); every payload-specific offset below begins at that
        /// same 0x1E.
        /// </summary>
        public const int TELEGRAM_DATA_LEN_COMMON_SMARTPHONEMODELNAME = 0x0C;
        public const int TELEGRAM_DATA_LEN_COMMON_APPLICATIONVERSION = 0x06;
        public const int TELEGRAM_DATA_LEN_COMMON_BUIDLERID = 0x0C;
        public const int TELEGRAM_DATA_LEN_COMMON_INFO = 0x1E;

        /// <summary>
        /// Offset 0x1E = 30, right after the common block; with F1 at 31 bytes this is the
        /// payload's only specific byte.
        /// </summary>
        public const int TELEGRAMF1_OPERATION_REQUEST = 0x1E;

        /// <summary>
        /// Start of the timer blocks in F2: field i of block n sits at 0x1E + n × 7 + i, e.g.
        /// END_MINUTE (6) of block 2 is at 30 + 14 + 6 = 50, and the last byte of block 3 is 30 +
        /// 21 + 6 = 57, the final byte of the 58-byte payload.
        /// </summary>
        public const int TELEGRAMF2_OFFSET1 = 0x1E;
        /// <summary>
        /// Positions inside one 7-byte timer block, counted from the block's start, not the
        /// payload's start.
        /// </summary>
        public const int TELEGRAMF2INDEX_ENABLE = 0;
        public const int TELEGRAMF2INDEX_KIND = 1;
        public const int TELEGRAMF2INDEX_WEEK = 2;
        public const int TELEGRAMF2INDEX_BEGIN_HOUR = 3;
        public const int TELEGRAMF2INDEX_BEGIN_MINUTE = 4;
        public const int TELEGRAMF2INDEX_END_HOUR = 5;
        public const int TELEGRAMF2INDEX_END_MINUTE = 6;
        /// <summary>
        /// Seven bytes, one per in-block index 0 to 6; the block size must cover every index above.
        /// </summary>
        public const int TELEGRAMF2_TIMER_BLOCKSIZE = 0x07;

        /// <summary>
        /// MONTH_DAYS is 31 for every month alike, the longest month length, so shorter months are
        /// not reflected in it.
        /// </summary>
        public const int YEAR_MONTHS = 12;
        public const int MONTH_DAYS = 31;

        /// <summary>
        /// Both history IDs are 0xFFFFFFFF (uint.MaxValue), so the value alone cannot tell latest
        /// from skip; the request it appears in decides.
        /// </summary>
        public const uint GET_LATEST_HISTORY_ID = 0xFFFFFFFF;
        public const uint SKIP_HISTORY_ID = 0xFFFFFFFF;
        /// <summary>
        /// Upper limit of 7 history entries.
        /// </summary>
        public const int HISTORY_COUNT_MAX = 7;
        public const int TRIGGER_DETAIL_LENGTH = 16;

        /// <summary>
        /// At most 5 access log entries; ACCESS_LOG_LENGTH_MAX is 0xFF = 255, the largest number
        /// one byte can hold.
        /// </summary>
        public const int ACCESS_LOG_COUNT_MAX = 5;
        public const int ACCESS_LOG_LENGTH_MAX = 0xFF;

        /// <summary>
        /// Byte offsets in the F7 payload, consecutive from 0x1E to 0x31: 20 one-byte fields right
        /// after the 30-byte common block.
        /// </summary>
        public const int TELEGRAMF7INDEX_CHARGESTOPGENERAL = 0x1E;
        public const int TELEGRAMF7INDEX_CHARGESTOPSPECIAL = 0x1F;
        public const int TELEGRAMF7INDEX_DISCHARGESTOPGENERAL = 0x20;
        public const int TELEGRAMF7INDEX_DISCHARGESTOPSPECIAL = 0x21;
        public const int TELEGRAMF7INDEX_INTELLIGENTDISCHARGEENABLE = 0x22;
        public const int TELEGRAMF7INDEX_INTELLIGENTGREENENABLE = 0x23;
        public const int TELEGRAMF7INDEX_AUTOCHARGEENABLE = 0x24;
        public const int TELEGRAMF7INDEX_AUTOCHARGESOC = 0x25;
        public const int TELEGRAMF7INDEX_SURPLUSSTOP = 0x26;
        public const int TELEGRAMF7INDEX_CONNECTVEHICLE = 0x27;
        public const int TELEGRAMF7INDEX_BUTTONDIS = 0x28;
        public const int TELEGRAMF7INDEX_AUTOSWITCHSELFOPERATIONENABLE = 0x29;
        public const int TELEGRAMF7INDEX_SELFCONTAINEDCOMMISSION = 0x2A;
        /// <summary>
        /// The unit clock takes five consecutive bytes, year at 0x2B through minute at 0x2F; one
        /// byte tops out at 255, so the year here can't be a full four-digit year.
        /// </summary>
        public const int TELEGRAMF7INDEX_UNITCLOCK_YEAR = 0x2B;
        public const int TELEGRAMF7INDEX_UNITCLOCK_MONTH = 0x2C;
        public const int TELEGRAMF7INDEX_UNITCLOCK_DAY = 0x2D;
        public const int TELEGRAMF7INDEX_UNITCLOCK_HOUR = 0x2E;
        public const int TELEGRAMF7INDEX_UNITCLOCK_MINUTE = 0x2F;
        public const int TELEGRAMF7INDEX_ECHONETLITEENABLE = 0x30;
        public const int TELEGRAMF7INDEX_AUTOCONNECTORLOCKENABLE = 0x31;

        /// <summary>
        /// FD's one specific byte at offset 0x1E of a 31-byte payload; the EXECPROC_ constants
        /// share its name.
        /// </summary>
        public const int TELEGRAMFD_EXECPROC = 0x1E;

        /// <summary>
        /// EPC_10 is 0x10, the same byte as HEADER_1, so only the field position separates them.
        /// </summary>
        public const byte EPC_10 = 0x10;
        public const byte EPC_11 = 0x11;
        public const byte EPC_80 = 0x80;
        public const byte EPC_8A = 0x8A;
        public const byte EPC_8C = 0x8C;
        public const byte EPC_8D = 0x8D;
        /// <summary>
        /// EPC_F0 to EPC_FD are fourteen contiguous codes, each with a TELEGRAM_DATA_SIZE_ constant
        /// of the same suffix; F0 has two sizes.
        /// </summary>
        public const byte EPC_F0 = 0xF0;
        public const byte EPC_F1 = 0xF1;
        public const byte EPC_F2 = 0xF2;
        public const byte EPC_F3 = 0xF3;
        public const byte EPC_F4 = 0xF4;
        public const byte EPC_F5 = 0xF5;
        public const byte EPC_F6 = 0xF6;
        public const byte EPC_F7 = 0xF7;
        public const byte EPC_F8 = 0xF8;
        public const byte EPC_F9 = 0xF9;
        public const byte EPC_FA = 0xFA;
        public const byte EPC_FB = 0xFB;
        public const byte EPC_FC = 0xFC;
        public const byte EPC_FD = 0xFD;

        /// <summary>
        /// Operation request codes named by their own hex value, 0x00 to 0x26 with no gaps, 39
        /// codes; here OPE_REQ_10 is 0x10, while TelegramDefine.OPE_REQ_10 is 0x0A.
        /// </summary>
        public const byte OPE_REQ_00 = 0x00;
        public const byte OPE_REQ_01 = 0x01;
        public const byte OPE_REQ_02 = 0x02;
        public const byte OPE_REQ_03 = 0x03;
        public const byte OPE_REQ_04 = 0x04;
        public const byte OPE_REQ_05 = 0x05;
        public const byte OPE_REQ_06 = 0x06;
        public const byte OPE_REQ_07 = 0x07;
        public const byte OPE_REQ_08 = 0x08;
        public const byte OPE_REQ_09 = 0x09;
        public const byte OPE_REQ_0A = 0x0A;
        public const byte OPE_REQ_0B = 0x0B;
        public const byte OPE_REQ_0C = 0x0C;
        public const byte OPE_REQ_0D = 0x0D;
        public const byte OPE_REQ_0E = 0x0E;
        public const byte OPE_REQ_0F = 0x0F;
        public const byte OPE_REQ_10 = 0x10;
        public const byte OPE_REQ_11 = 0x11;
        public const byte OPE_REQ_12 = 0x12;
        public const byte OPE_REQ_13 = 0x13;
        public const byte OPE_REQ_14 = 0x14;
        public const byte OPE_REQ_15 = 0x15;
        public const byte OPE_REQ_16 = 0x16;
        public const byte OPE_REQ_17 = 0x17;
        public const byte OPE_REQ_18 = 0x18;
        public const byte OPE_REQ_19 = 0x19;
        public const byte OPE_REQ_1A = 0x1A;
        public const byte OPE_REQ_1B = 0x1B;
        public const byte OPE_REQ_1C = 0x1C;
        public const byte OPE_REQ_1D = 0x1D;
        public const byte OPE_REQ_1E = 0x1E;
        public const byte OPE_REQ_1F = 0x1F;
        public const byte OPE_REQ_20 = 0x20;
        public const byte OPE_REQ_21 = 0x21;
        public const byte OPE_REQ_22 = 0x22;
        public const byte OPE_REQ_23 = 0x23;
        public const byte OPE_REQ_24 = 0x24;
        public const byte OPE_REQ_25 = 0x25;
        public const byte OPE_REQ_26 = 0x26;

        /// <summary>
        /// Sixteen unit states, 0x00 to 0x0F, named in hex; TelegramDefine has a separate
        /// V2HSTATE_0 to V2HSTATE_9 with decimal names.
        /// </summary>
        public const byte V2HSTATE_00 = 0x00;
        public const byte V2HSTATE_01 = 0x01;
        public const byte V2HSTATE_02 = 0x02;
        public const byte V2HSTATE_03 = 0x03;
        public const byte V2HSTATE_04 = 0x04;
        public const byte V2HSTATE_05 = 0x05;
        public const byte V2HSTATE_06 = 0x06;
        public const byte V2HSTATE_07 = 0x07;
        public const byte V2HSTATE_08 = 0x08;
        public const byte V2HSTATE_09 = 0x09;
        public const byte V2HSTATE_0A = 0x0A;
        public const byte V2HSTATE_0B = 0x0B;
        public const byte V2HSTATE_0C = 0x0C;
        public const byte V2HSTATE_0D = 0x0D;
        public const byte V2HSTATE_0E = 0x0E;
        public const byte V2HSTATE_0F = 0x0F;

        /// <summary>
        /// Three grid status values, 0 to 2.
        /// </summary>
        public const byte MCUGRIDSTATUS_0 = 0x00;
        public const byte MCUGRIDSTATUS_1 = 0x01;
        public const byte MCUGRIDSTATUS_2 = 0x02;

        /// <summary>
        /// 0x00 is the unknown process; 0x01 and 0x02 name the two clearing actions.
        /// </summary>
        public const byte EXECPROC_UNKNOWN = 0x00;
        public const byte EXECPROC_CLEAR_OPE_HISTORY = 0x01;
        public const byte EXECPROC_CLEAR_INIT_SETTING = 0x02;

        /// <summary>
        /// 電文定義
        /// </summary>
        public enum C2_TelegramType
        {
            /// <summary>
            /// Every member has an explicit value, 0 to 31 in list order, so a new member needs its
            /// own unused number, and the compiler would accept a duplicate without complaint. The
            /// value follows list position, not the CMD code in the name: CMD11 is 2, CMD4E is 31.
            /// </summary>
            TType_CMD01_searchAdapter = 0,                  //アダプタ検索
            TType_CMD02_CheckConnectAdapter = 1,            //接続アダプタ確認
            TType_CMD11_statusUpdate = 2,                   //ステータス更新
            TType_CMD12_setOperationRequest = 3,            //操作要求
            TType_CMD13_defaultStatusUpdate = 4,            //初期化状態
            TType_CMD14_acLinkEnable = 5,                   //外部ECHONET認証ステータス送信
            TType_CMD21_getUnitSettingInfo = 6,             //本体設定情報取得
            TType_CMD22_setUnitSettingInfo = 7,             //本体設定情報設定
            TType_CMD23_setUnitSettingTimerInfo = 8,        //時刻設定情報設定
            TType_CMD24_setUnitSettingInitialize = 9,       //初期化
            TType_CMD25_setAutoTimeSync = 10,               //時刻自動調整
            TType_CMD26_getUnitSettingStatusUpdate = 11,    //状態更新
            TType_CMD31_getHistoryCharge = 12,              //充電履歴情報取得
            TType_CMD32_getHistoryDischarge = 13,           //放電履歴情報取得
            TType_CMD33_setHistoryID = 14,                  //最新履歴ID
            TType_CMD34_getHistory = 15,                    //単履歴情報取得
            TType_CMD35_getHistoryAccessLog = 16,           //アクセスログ情報取得
            /// <summary>
            /// Shares the name ending of CMD21 (value 6) but is a separate member with value 17.
            /// </summary>
            TType_CMD36_getUnitSettingInfo = 17,            //使用機能状態取得
            TType_CMD41_getBuilderCalibrationInfo = 18,     //シリアル用_工事情報取得
            TType_CMD42_setBuilderCalibrationInfo = 19,     //シリアル用_工事情報設定
            TType_CMD43_getBuilderSettingValue = 20,        //シリアル用_設定値取得
            TType_CMD44_setBuilderSettingValue = 21,        //シリアル用_設定値設定
            TType_CMD45_getBuilderSettingInstallation = 22, //シリアル用_据付工事設定取得
            TType_CMD46_setBuilderSettingInstallation = 23, //シリアル用_据付工事設定設定
            TType_CMD47_getBuilderSettingService = 24,      //シリアル用_サービス工事設定取得
            TType_CMD48_setBuilderSettingService = 25,      //シリアル用_サービス工事設定設定
            TType_CMD49_getBuilderSettingFactory = 26,      //シリアル用_出荷モード状態取得
            TType_CMD4A_setBuilderSettingFactory = 27,      //シリアル用_出荷モード状態設定
            TType_CMD4B_setBuilderExecProc = 28,            //工事者アプリ実行指示
            TType_CMD4C_getBuilderV2HInfo = 29,             //シリアル用_宅内機器情報取得
            /// <summary>
            /// The timer-info get is 30 while its set counterpart CMD23 is 8, so get and set pairs
            /// are not adjacent in value.
            /// </summary>
            TType_CMD4D_getUnitSettingTimerInfo = 30,       //時刻設定情報取得
            /// <summary>
            /// Last member, 31; 32 members in all.
            /// </summary>
            TType_CMD4E_getUserSettingInfo = 31,            //利用者機能設定情報取得

        }
    }
}
