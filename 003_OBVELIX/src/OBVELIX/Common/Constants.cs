/*
 * Holds constants shared across the app: enums for page names, check results, adapter connection
 * state and loading kinds, plus string tables of status images. Pages pick an image by passing a
 * table and a unit value to getImageResourcePath. Any value outside the table falls back to the
 * empty image. There is no mutable state, so the members can be read from any thread.
 */
namespace OBVELIX.Common
{
    /// <summary>
    /// Constants shared by the app: page names, check results, loading kinds and status image tables.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The space sits on the inner side of each marker, so START_BLOCK + "X" + END_BLOCK reads
        /// "========== X ==========".
        /// </summary>
        public const string START_BLOCK = "========== ";
        public const string END_BLOCK = " ==========";

        // CommandParameter of the C2 app-setting rows
        public const string TYPE_APPSET_VER = "AppSetVer";
        public const string TYPE_APPSET_SERVICE = "AppSetService";
        public const string TYPE_APPSET_CONNECT = "AppSetConnect";

        /// <summary>
        /// Non is member 0, so an unset PageName field reads as Non.
        /// </summary>
        public enum PageName
        {
            Non,
            Status,
            UnitSetting,
            UnitInitialSetting,
            EVPSClockSetting,
            History,
            AppSetting,
            AppPairingSetting,
            InitParing,
            InitRouter,
            BuilderSetting,
            BuilderCalibration,
            BuilderCurrentSetting,
            BuilderDiagnosisHistory,
            BuilderOperationHistory,
            BuilderUnitInfo,
            BuilderDiagnosisMonitor,
            C2_Status,
            C2OEM_Status,
            C2_UnitSetting,
            C2_History,
            C2_AppSetting,
            C2_AppSoftwareInfo,
            C2_BuilderSetting,
            C2_BuilderSettingValue,
            C2_BuilderErrorHistory,
            C2_BuilderUnitInfo,
            C2_BuilderRWSettingValue,
            C2_BuilderSettingInstallation,
            C2_BuilderSettingService,
            C2_BuilderSettingFactory,
            C2_SelectConnectModels,
            C2_SelectConnectProduct,
            C2_ForcedConnect,
        }

        /// <summary>
        /// Non is member 0 and is the default. FileSystem.checkFilePermission turns
        /// FileAccessPermissionError into FileOpePermissionOff before its callers see the result.
        /// </summary>
        public enum CommonCheckStatus
        {
            Non,
            NoError,
            TimeOutError,
            CanStoppage,
            PairingUnsolved,
            NoCommunicationResponse,
            C2_AckResponse,
            C2_NakResponse,
            C2_NakResponseBuilderSet,
            DeviceDetectionComplete,
            DeviceDetectionError,
            ConnectAdapterComplete,
            InitFail,
            InitRequestComplete,
            InitRequestAdapterError,
            InitRequestProcError,
            InitStatusRequestComplete,
            InitStatusRequestError,
            InitStatusResuestRun,
            FileOpePermissionOff,
            FileAccessPermissionError,
            WifiIsNotAvailable,
            WifiNotFound,
            WifiConnectProfileError,
            WifiCouldNotConnect,
            WiFiLocationPermissionError,
            WiFiLocationServiceNotEnabled,
            WiFiSecurityLocationPermissionError,
            WiFiSecurityLocationServiceNotEnabled,
            WiFiIllegulaErrorSecurityNone,
            StatusLocationPermissionError,
            StatusLocationSettingsError,
        }

        /// <summary>
        /// DisConnect is member 0, the same value AppController starts AdapterConnectEnabled with.
        /// </summary>
        public enum AdapterConnectStates
        {
            DisConnect,
            Connected,
        }

        /// <summary>
        /// The digits in the member names are not the underlying values; members count from 0 in
        /// declaration order, so (int)TYPE7 is 5 and (int)TYPE18 is 8.
        /// </summary>
        public enum LoadingReq
        {
            NONE,
            TYPE1,
            TYPE2,
            TYPE3,
            TYPE4,
            TYPE7,
            TYPE8,
            TYPE9,
            TYPE18,
            TYPE27,
            TYPE28,
            TYPE29,
        }

        // Status page images, indexed by the unit's value (missing art: the files are placeholders)
        public static readonly string[] Status_GridStateImageResourceList = { "status_supplypower.png", "status_supplypower_blackout.png" };
        /// <summary>
        /// Holds the same two names as the list above: index 0 is the supply-power image and 1 the
        /// blackout image. Index -1 or 2 yields the empty image.
        /// </summary>
        public static readonly string[] Status_GridStateImageResourceList2 = { "status_supplypower.png", "status_supplypower_blackout.png" };
        /// <summary>
        /// Index 0 is the NG image and 1 the OK image, so a 0/1 connection state picks its image
        /// directly.
        /// </summary>
        public static readonly string[] Status_McuAdapterConStateImageResourceList = { "status_adpt_can_ng.png", "status_connect_ok.png" };
        public static readonly string[] Status_McuAdapterConStateImageResourceList2 = { "status_adpt_can_ng.png", "status_connect_ok.png" };
        public static readonly string[] Status_ConLockStateImageResourceList = { "status_connect_ng.png", "status_connect_ok.png" };
        public static readonly string[] Status_ConLockStateImageResourceList2 = { "status_connect_ng.png", "status_connect_ok.png" };
        /// <summary>
        /// Index 0 is the charge arrow and 1 the discharge arrow.
        /// </summary>
        public static readonly string[] Status_PowerArrowImageResourceList = { "status_arrow_charge.png", "status_arrow_discharge.png" };
        public static readonly string[] Status_PowerArrowImageResourceList2 = { "status_arrow_charge.png", "status_arrow_discharge.png" };
        public static readonly string[] Status_OpeMenu_ChgDisChgImageResourceList = { "ope_charge.png", "ope_discharge.png" };
        /// <summary>
        /// Seven entries cover indices 0 to 6: 0 to 5 are the numbered images and 6 is the plain
        /// battery. Index 7 or above gives the empty image.
        /// </summary>
        public static readonly string[] Status_BatteryImageResourceList =
        {
            "status_battery_0.png", "status_battery_1.png", "status_battery_2.png", "status_battery_3.png",
            "status_battery_4.png", "status_battery_5.png", "status_battery.png",
        };

        /// <summary>
        /// The fallback name that all three image getters return.
        /// </summary>
        private const string EMPTY_IMAGE = "status_empty.png";

        /// <summary>
        /// The image of a table for a value; the empty image when the value is outside the table.
        /// </summary>
        public static string getImageResourcePath(string[] list, int index)
        {
            // Both bounds are checked, so negative values also fall back. With the battery table,
            // index 6 gives "status_battery.png" and 7 gives "status_empty.png". A null list
            // throws when Length is read.
            return (index >= 0 && index < list.Length) ? list[index] : getEmptyImageResourcePath();
        }

        public static string getEmptyImageResourcePath()
        {
            // Returns the same name as getEmbeddedEmptyImageResourcePath; neither adds a prefix.
            return EMPTY_IMAGE;
        }

        /// <summary>
        /// The empty image's name as an embedded resource (the caller adds the resource prefix).
        /// </summary>
        public static string getEmbeddedEmptyImageResourcePath()
        {
            return EMPTY_IMAGE;
        }
    }
}
