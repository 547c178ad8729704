/*
 * Polls the unit's charge/discharge status. update sends one CMD_21 request listing every pid in
 * RequestPids, and response maps the reply's command code to a status. On CMD_22, ParseStatus
 * builds a fresh StatusData that replaces the static Data before this class's observers are
 * notified. The static helpers turn a StatusData into what the page shows: the V2H state name, the
 * power arrow and magnitude, and the battery image index.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.TelegramDefine;

namespace OBVELIX.Model.Update
{
    /// <summary>
    /// 機能 Status　充放電状態の取得（D model）
    /// </summary>
    public class StatusUpdate : ObCycleUpdate
    {
        /// <summary>最新情報（応答ごとに新しいインスタンス）</summary>
        public static StatusData Data { get; protected set; } = new StatusData();

        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            get { return _UpdaterObservers; }
        }

        /// <summary>要求するpid（応答も同じ並び）</summary>
        private static readonly byte[] RequestPids =
            { 0x10, 0x11, 0x18, 0x25, 0x26, 0x27, 0x28, 0x2A, 0x2E, 0x30, 0x31, 0x3C, 0x85, 0x86, 0x90, 0x92, 0x9A, 0x9B };

        /// <summary>V2H状態名（V2HSTATE_0..9）</summary>
        private static readonly string[] V2hStateNames =
        {
            "アダプター接続確認中", "充放電モード", "制御ロック開始（接続確認中）", "制御ロック完了", "充放電準備中",
            "充電中", "放電中", "放電制御中", "充放電動作終了中", "制御ロック解除中"
        };

        public void update()
        {
            Log.dlog(false, "[StatusUpdate] update");
            updating = true;
            List<PacketCommand> list = new List<PacketCommand>();
            foreach (byte pid in RequestPids)
            {
                PacketUtil.addPacketCommand(list, pid);
            }
            AdapterSender.GetInstance().sendCommand(TelegramType.TType_CMD21_StatusUpdate, CMD_21, list, response);
        }

        private void response(Packet packet)
        {
            CommonCheckStatus status = PacketUtil.judgeUpdaterCommonError(packet);
            bool valid = false;
            // A reply that fails the common check keeps its error status. A clean CMD_23 or CMD_EF
            // is recast as CanStoppage or PairingUnsolved, and any other command keeps NoError
            // with valid false.
            if (status == CommonCheckStatus.NoError)
            {
                switch (packet.cmd)
                {
                    case CMD_22:
                        Data = ParseStatus(packet);
                        valid = true;
                        break;
                    case CMD_23:
                        status = CommonCheckStatus.CanStoppage;
                        break;
                    case CMD_EF:
                        status = CommonCheckStatus.PairingUnsolved;
                        break;
                }
            }
            updating = false;
            notifyUpdaterObserver(valid, status);
        }

        /// <summary>
        /// 0x22 reply to StatusData. A voltage pid with no data is absent (0xFFFF, *En false);
        /// power is kW x 1000 (signed 4 bytes), grid current A x 10, phase currents signed
        /// 2 bytes with 0x7FFF for none.
        /// </summary>
        public static StatusData ParseStatus(Packet packet)
        {
            StatusData d = new StatusData();
            // McuAdapterConState is 1 in every StatusData built here, whatever items the reply
            // holds.
            d.McuAdapterConState = 1;
            // The date from 0x10 must come before 0x11, which adds its minutes to it: 615 minutes
            // gives 10:15 that day. Without a prior date, the minutes count from
            // DateTime.MinValue.
            DateTime date = DateTime.MinValue;
            foreach (PacketCommand c in packet.cmdList)
            {
                // Zero-length items are skipped, so their fields and *En flags keep whatever
                // StatusData starts with.
                if (c.len == 0) continue;
                switch (c.pid)
                {
                    case 0x10: date = new DateTime(2000 + c.dat[0], c.dat[1], c.dat[2]); break;
                    case 0x11: d.McuSysDate = date.AddMinutes(PacketUtil.getUint(c.dat, 0, 2)); break;
                    case 0x25: d.V2hState = c.dat[0]; break;
                    case 0x26: d.RemoteKeycode = c.dat[0]; break;
                    case 0x27: d.OperationReq = c.dat[0]; break;
                    case 0x28: d.MainState = c.dat[0]; break;
                    // One byte of flags: bit 0 is charge, 1 discharge, 2 lock, 3 unlock and 4
                    // stop. For example, 0x05 enables charge and lock only.
                    case 0x2A:
                        d.OpeChargeEnable = (c.dat[0] & 0x01) != 0;
                        d.OpeDisChargeEnable = (c.dat[0] & 0x02) != 0;
                        d.OpeConLockEnable = (c.dat[0] & 0x04) != 0;
                        d.OpeConUnlockEnable = (c.dat[0] & 0x08) != 0;
                        d.OpeStopEnable = (c.dat[0] & 0x10) != 0;
                        break;
                    case 0x2E: d.MCUGridStatus = c.dat[0]; break;
                    case 0x30: d.VehicleSOC = c.dat[0]; break;
                    case 0x31: d.ConLockStat = c.dat[0]; break;
                    case 0x85: d.OWLineVoltage = (int)PacketUtil.getUint(c.dat, 0, 2); d.OWLineVoltageEn = true; break;
                    case 0x86: d.UOLineVoltage = (int)PacketUtil.getUint(c.dat, 0, 2); d.UOLineVoltageEn = true; break;
                    // A raw 2500 gives 2.5 and -2500 gives -2.5. PowerEn is set whenever the item
                    // is present.
                    case 0x90: d.Power = PacketUtil.getInt(c.dat, 0, 4) / 1000f; d.PowerEn = true; break;
                    case 0x92: d.GridCurrent = PacketUtil.getUint(c.dat, 0, 2) / 10f; break;
                    // A raw value equal to short.MaxValue clears the enable flag; any other value,
                    // negative included, sets it.
                    case 0x9A: d.WPhaseGridCur = PacketUtil.getInt(c.dat, 0, 2); d.WPhaseGridCurEn = d.WPhaseGridCur != short.MaxValue; break;
                    case 0x9B: d.UPhaseGridCur = PacketUtil.getInt(c.dat, 0, 2); d.UPhaseGridCurEn = d.UPhaseGridCur != short.MaxValue; break;
                }
            }
            return d;
        }

        public static string getV2hStateName(StatusData data)
        {
            // A state outside 0 to 9 gives an empty string; 5 gives 充電中.
            return (data.V2hState >= 0 && data.V2hState < V2hStateNames.Length) ? V2hStateNames[data.V2hState] : "";
        }

        /// <summary>-1: no flow, 0: charge (to the vehicle), 1: discharge</summary>
        public static int GetPowerArrow(StatusData data)
        {
            // Only the sign decides the arrow. Exactly 0 gives -1, so even a tiny nonzero power
            // shows a direction.
            if (data.Power > 0) return 0;
            if (data.Power < 0) return 1;
            return -1;
        }

        public static float GetPowerABS(StatusData data)
        {
            return Math.Abs(data.Power);
        }

        /// <summary>-1: no vehicle (0xFF); else the index in Status_BatteryImageResourceList.</summary>
        public static int GetVehicleSOC(StatusData data)
        {
            // Values 0 to 100 scale onto the image list with integer division. With six images, 50
            // gives 50 * 5 / 100 = 2 and 100 gives the last index, 5.
            if (data.VehicleSOC < 0 || data.VehicleSOC > 100) return -1;
            return data.VehicleSOC * (Status_BatteryImageResourceList.Length - 1) / 100;
        }
    }
}
