/*
 * Gathers the C2 user settings and timers in one object, with every nested setting created at
 * construction. Consumers can read sub-objects and all four timers without null checks unless a
 * setter replaces them.
 */
namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 本体設定（F7 利用者設定 + F2 タイマー 4 件）
    /// </summary>
    public class C2_UnitSettingData : BaseData
    {
        /// <summary>
        /// Four timers are created up front, so indices 0 to 3 hold objects from the start.
        /// </summary>
        public C2_TimerSetting[] TimerSettings { get; set; } =
            { new C2_TimerSetting(), new C2_TimerSetting(), new C2_TimerSetting(), new C2_TimerSetting() };
        /// <summary>
        /// The two SOC objects are tagged with their stop type at creation, so each knows which
        /// pair it carries.
        /// </summary>
        public C2_SOCSetting ChargeStop { get; set; } = new C2_SOCSetting() { SocStopTypes = C2_SOCSetting.SOCStopTypes.ChargeStop };
        public C2_SOCSetting DischargeStop { get; set; } = new C2_SOCSetting() { SocStopTypes = C2_SOCSetting.SOCStopTypes.DischargeStop };
        public bool IntelligentDischargeEnable { get; set; }
        public bool IntelligentGreenEnable { get; set; }
        public C2_AutoChargeSetting AutoCharge { get; set; } = new C2_AutoChargeSetting();
        public C2_SurplusSetting Surplus { get; set; } = new C2_SurplusSetting();
        public C2_ConnectVehicleSetting ConnectVehicle { get; set; } = new C2_ConnectVehicleSetting();
        public C2_ButtonDisSetting ButtonDis { get; set; } = new C2_ButtonDisSetting();
        public bool SwitchSelfOperationEnable { get; set; }
        public bool SelfContainedCommission { get; set; }
        /// <summary>
        /// Until assigned, UnitClockDate is default(DateTime); UnitClockValid says whether its
        /// bytes mean anything.
        /// </summary>
        public C2_UnitClockSetting UnitClock { get; set; } = new C2_UnitClockSetting();
        /// <summary>本体時計が設定済み（F7 の時計バイトが有効な日時）</summary>
        public bool UnitClockValid { get; set; }
        public bool EchonetLiteEnable { get; set; }
        public bool AutoConnectorLockEnable { get; set; }
    }
}
