using System;

namespace OBVELIX.DataModel
{
    /// <summary>
    /// 充放電状態データ（C2 は C2_PacketUtil.convertTelegram_F0、D モデルは StatusUpdate が設定）
    /// Line voltages hold 0xFFFF (D model) or 0xF0F0 (C2) when absent; the *En flags say whether a
    /// value is shown.
    /// </summary>
    public class StatusData : BaseData
    {
        public int V2hState { get; set; }
        public int RemoteKeycode { get; set; }
        public int OperationReq { get; set; }
        public int MainState { get; set; }
        public int MCUGridStatus { get; set; }
        /// <summary>車両SOC（0xFF = 車両なし）</summary>
        public int VehicleSOC { get; set; } = 0xFF;
        public int ConLockStat { get; set; }
        public int McuAdapterConState { get; set; }

        public bool OpeChargeEnable { get; set; }
        public bool OpeDisChargeEnable { get; set; }
        public bool OpeConLockEnable { get; set; }
        public bool OpeConUnlockEnable { get; set; }
        public bool OpeStopEnable { get; set; }

        public int UWLineVoltage { get; set; } = 0xFFFF;
        public bool UWLineVoltageEn { get; set; }
        public int UOLineVoltage { get; set; } = 0xFFFF;
        public bool UOLineVoltageEn { get; set; }
        public int OWLineVoltage { get; set; } = 0xFFFF;
        public bool OWLineVoltageEn { get; set; }

        /// <summary>有効電力 kW（充電 +、放電 -）</summary>
        public float Power { get; set; }
        public bool PowerEn { get; set; }
        /// <summary>系統電流 A</summary>
        public float GridCurrent { get; set; }
        public float UPhaseGridCur { get; set; }
        public bool UPhaseGridCurEn { get; set; }
        public float WPhaseGridCur { get; set; }
        public bool WPhaseGridCurEn { get; set; }

        /// <summary>復電までの残り時間（分）</summary>
        public int PowerRecoveryRemainTime { get; set; }
        public bool PowerRecoveryRemainTimeEn { get; set; }

        public DateTime McuSysDate { get; set; }
    }
}
