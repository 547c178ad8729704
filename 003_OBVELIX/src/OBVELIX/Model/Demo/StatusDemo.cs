/*
 * Simulates a V2H unit's status for demo replies. Each Update call advances a state machine held
 * in static fields and then fills one StatusData record, which CreateUpdateData packs into a
 * CMD_22 reply. CreateModeChangeData only stores the key code from a request; the next Update acts
 * on it once and then clears it. Every Update subtracts 2000 ms from a shared countdown, so timed
 * phases such as lock, preparation and stop last a fixed number of calls rather than wall-clock
 * time. getMainState also runs Update, so the time and unit-setting replies advance the same
 * simulation.
 */
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;

namespace OBVELIX.Model.Demo
{
    /// <summary>
    /// ステータスデータデモクラス
    /// </summary>
    public class StatusDemo : BaseDemo
    {
        /// <summary>制御ロック開始（接続確認中）</summary>
        private const int OPETIME_CONLOCK_MS = 3000;
        /// <summary>充放電準備中</summary>
        private const int OPETIME_PREPARECHG_MS = 10000;
        /// <summary>充放電動作終了中</summary>
        private const int OPETIME_OPESTOP_MS = 6000;
        /// <summary>制御ロック解除中</summary>
        private const int OPETIME_CONUNLOCK_MS = 2000;

        /// <summary>ステータスデータ</summary>
        private static StatusData statusData = new();
        /// <summary>
        /// Clock reported as a date and a minute of the day by this class, TimeDemo and
        /// UnitSettingDemo, and replaced by UnitSettingDemo.CreateMcuDateData. It does not advance
        /// by itself, so replies keep repeating the same time until it is replaced.
        /// </summary>
        public static DateTime McuTime = DateTime.Now;
        /// <summary>リモートコード</summary>
        private static OpeKeyType opeRemoteKeyCode = OpeKeyType.none;
        /// <summary>充電か放電要求リモートコード</summary>
        private static OpeChgDchType opeChgDch = OpeChgDchType.none;
        /// <summary>現在有効電力W</summary>
        private static float curPow = 0;
        /// <summary>有効電力増減値</summary>
        private static float addPow = 0;
        /// <summary>現在SOC%</summary>
        private static int curSoc = 60;
        /// <summary>SOC増減値</summary>
        private static int addSoc = 2;
        /// <summary>動作中カウンタ</summary>
        private static int Operatingtime = 0;

        /// <summary>
        /// 充放電ステータスデータ作成
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateUpdateData(Packet sendPacket)
        {
            // Update runs before any field is read. Each status reply therefore advances the
            // simulation by one 2000 ms step and reports the state that step reached.
            Update();
            // The year is sent as one byte holding the offset from 2000, followed by the month and
            // the day.
            byte[] mcuday = [(byte)(McuTime.Year - 2000), (byte)McuTime.Month, (byte)McuTime.Day];
            // Time of day as minutes since midnight in two bytes, e.g. 13:45 gives 13*60+45 = 825.
            byte[] mcutime = PacketUtil.setUint(new byte[2], 0, 2, McuTime.Hour * 60 + McuTime.Minute);
            byte[] pvchgen = [(byte)(UnitSettingDemo.getPVChgEn() ? 1 : 0)];                                            //太陽光充電有効/無効
            byte[] v2hstate = [(byte)statusData.V2hState];                                                              //V2H状態
            // Update sets RemoteKeycode to 0 on every call, so this field always carries 0. The
            // key stored by CreateModeChangeData is kept in opeRemoteKeyCode instead.
            byte[] remotekeycode = [(byte)statusData.RemoteKeycode];                                                    //リモートコード
            byte[] opereq = [(byte)statusData.OperationReq];                                                            //動作要求
            byte[] mainstate = [(byte)statusData.MainState];                                                            //メイン状態
            // Packs the five enable flags into one byte: charge is bit 0, discharge bit 1, lock
            // bit 2, unlock bit 3 and stop bit 4. This is not setOpeEnable's parameter order. In
            // state 1, setOpeEnable(true,false,true,true,false) enables lock, charge and
            // discharge, giving 0x07. In state 5 the result is 0x1B.
            byte[] opeenable = [(byte)((statusData.OpeChargeEnable ? 1 : 0) |                                           //動作有効可否
                                       (statusData.OpeDisChargeEnable ? 1 : 0) << 1 |
                                       (statusData.OpeConLockEnable ? 1 : 0) << 2 |
                                       (statusData.OpeConUnlockEnable ? 1 : 0) << 3 |
                                       (statusData.OpeStopEnable ? 1 : 0) << 4)];
            byte[] mcugridstatus = [(byte)statusData.MCUGridStatus];                                                    //系統切り離し状態
            // VehicleSOC holds 0xFF while no connector is locked, and the byte cast sends it as
            // 255.
            byte[] soc = [(byte)statusData.VehicleSOC];                                                                 //車両SOC
            byte[] conlockstat = [(byte)statusData.ConLockStat];                                                        //コネクタ接続状態
            // A voltage of 0xFFFF is sent as an empty payload for its ID instead of two bytes.
            // Update always sets the W phase to 0xFFFF, so 0x85 goes out empty while 0x86 carries
            // 400.
            byte[] linevoltagew = statusData.OWLineVoltage == 0xFFFF ? [] :                                             //Ｗ相系統電圧
                                    PacketUtil.setUint(new byte[2], 0, 2, statusData.OWLineVoltage);   
            byte[] linevoltageu = statusData.UOLineVoltage == 0xFFFF ? [] :                                             //Ｕ相系統電圧
                                    PacketUtil.setUint(new byte[2], 0, 2, statusData.UOLineVoltage);     
            // Power is scaled by 1000 into four bytes, e.g. 5.9 gives 5900 and -0.1 gives -100.
            // The int cast truncates toward zero, so any float rounding left by the 0.3 steps
            // loses its fraction.
            byte[] vehiclepow = PacketUtil.setUint(new byte[4], 0, 4, (int)(statusData.Power * 1000));                  //有効電力W
            // Grid current is sent in tenths, so 2.5 becomes 25.
            byte[] vehiclecur = PacketUtil.setUint(new byte[2], 0, 2, (int)(statusData.GridCurrent * 10));              //系統電流
            // Update fixes these at Int16.MaxValue (32767) for the W phase and -100 for the U
            // phase.
            byte[] vehicleCurW = PacketUtil.setUint(new byte[2], 0, 2, (int)statusData.WPhaseGridCur);                  //系統電流Ｗ
            byte[] vehicleCurU = PacketUtil.setUint(new byte[2], 0, 2, (int)statusData.UPhaseGridCur);                  //系統電流Ｕ
            // The error field is a single zero byte.
            byte[] err = new byte[1];                                                                                   //エラー
            // Each value becomes one command under its ID, in the order of the calls below, and
            // the list is handed to makeRecvCommand with CMD_22.
            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            PacketUtil.addPacketCommand(sendCmdList, 0x10, mcuday);
            PacketUtil.addPacketCommand(sendCmdList, 0x11, mcutime);
            PacketUtil.addPacketCommand(sendCmdList, 0x18, pvchgen);
            PacketUtil.addPacketCommand(sendCmdList, 0x25, v2hstate);
            PacketUtil.addPacketCommand(sendCmdList, 0x26, remotekeycode);
            PacketUtil.addPacketCommand(sendCmdList, 0x27, opereq);
            PacketUtil.addPacketCommand(sendCmdList, 0x28, mainstate);
            PacketUtil.addPacketCommand(sendCmdList, 0x2A, opeenable);
            PacketUtil.addPacketCommand(sendCmdList, 0x2E, mcugridstatus);
            PacketUtil.addPacketCommand(sendCmdList, 0x30, soc);
            PacketUtil.addPacketCommand(sendCmdList, 0x31, conlockstat);
            PacketUtil.addPacketCommand(sendCmdList, 0x3C, err);
            PacketUtil.addPacketCommand(sendCmdList, 0x85, linevoltagew);
            PacketUtil.addPacketCommand(sendCmdList, 0x86, linevoltageu);
            PacketUtil.addPacketCommand(sendCmdList, 0x90, vehiclepow);
            PacketUtil.addPacketCommand(sendCmdList, 0x92, vehiclecur);
            PacketUtil.addPacketCommand(sendCmdList, 0x9A, vehicleCurW);
            PacketUtil.addPacketCommand(sendCmdList, 0x9B, vehicleCurU);
            return makeRecvCommand(TelegramDefine.CMD_22, sendCmdList);
        }
        /// <summary>
        /// 充放電モード切換
        /// </summary>
        /// <param name="sendPacket"></param>
        /// <returns></returns>
        public static Packet CreateModeChangeData(Packet sendPacket)
        {
            // Only ID 0x26 is read. Its first byte is cast to OpeKeyType and held until the next
            // Update. If several 0x26 commands arrive, the last one wins. Empty commands are
            // skipped, so dat[0] is never read for them.
            foreach (PacketCommand cmd in sendPacket.cmdList)
            {
                if(cmd.len == 0) continue;
                switch (cmd.pid)
                {
                    case 0x26:
                        opeRemoteKeyCode = (OpeKeyType)cmd.dat[0];
                        break;
                }
            }
            // The reply is an empty CMD_32 list. When it is returned, the key has not been acted
            // on yet.
            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            return makeRecvCommand(TelegramDefine.CMD_32, sendCmdList);
        }
        /// <summary>
        /// メイン状態取得
        /// </summary>
        /// <returns></returns>
        public static int getMainState()
        {
            // Advances the simulation by one step, just as CreateUpdateData does. Callers such as
            // TimeDemo and UnitSettingDemo therefore also count down the operation timer and
            // consume any pending key.
            Update();
            return statusData.MainState;
        }
        /// <summary>
        /// ステータスデータ更新
        /// </summary>
        private static void Update()
        {
            // Each Update stands for 2000 ms. A timer set to 3000 reads 1000 on the next call and
            // 0 on the call after that, when the state moves on. A 10000 timer takes five calls,
            // 6000 takes three and 2000 takes one. Results below zero are clamped to 0.
            if(Operatingtime > 0) Operatingtime -= 2000;
            if(Operatingtime < 0) Operatingtime = 0;
            statusData.McuAdapterConState = 0x01;                                                       //MCUアダプター接続確認OK
            statusData.RemoteKeycode = 0x00;                                                            //制御ロック解除
            // Setting MainState here is provisional: the second switch below overwrites it for
            // every state from 0 to 9.
            statusData.MainState = 1;                                                                   //充放電モード
            statusData.MCUGridStatus = 0x00;                                                                //系統切り離し状態：連系
                                                                                                            //状態変化
            switch (statusData.V2hState)
            {
                // State 0 moves to 1 on the first Update and clears the timer.
                case 0x00:
                    statusData.V2hState = 1;
                    Operatingtime = 0;
                    break;
                case 0x01:
                    // In state 1, a lock, charge or discharge key starts control lock (state 2)
                    // with a 3000 ms timer. opeChgDch remembers which operation should follow once
                    // the lock finishes. Keys are taken only after the timer has run out, and any
                    // other key is dropped.
                    if (Operatingtime <= 0)
                    {
                        switch (opeRemoteKeyCode)
                        {
                            case OpeKeyType.conlock:
                                statusData.OperationReq = 3;
                                opeChgDch = OpeChgDchType.none;
                                statusData.V2hState = 0x02;
                                Operatingtime = OPETIME_CONLOCK_MS;
                                break;
                            case OpeKeyType.chg:
                                statusData.OperationReq = 1;
                                opeChgDch = OpeChgDchType.chg;
                                statusData.V2hState = 0x02;
                                Operatingtime = OPETIME_CONLOCK_MS;
                                break;
                            case OpeKeyType.dch:
                                statusData.OperationReq = 2;
                                opeChgDch = OpeChgDchType.dch;
                                statusData.V2hState = 0x02;
                                Operatingtime = OPETIME_CONLOCK_MS;
                                break;
                        }
                    }
                    break;
                case 0x02:                                                                      //制御ロック開始（接続確認中）
                    // When the lock timer ends, a plain lock request moves to lock complete (3). A
                    // charge or discharge request moves to preparation (4) with a 10000 ms timer.
                    if (Operatingtime <= 0)
                    {
                        switch(opeChgDch)
                        {
                            case OpeChgDchType.none:
                                statusData.V2hState = 3;
                                break;
                            case OpeChgDchType.chg:
                                statusData.V2hState = 4;
                                Operatingtime = OPETIME_PREPARECHG_MS;
                                break;
                            case OpeChgDchType.dch:
                                statusData.V2hState = 4;
                                Operatingtime = OPETIME_PREPARECHG_MS;
                                break;
                        }
                    }
                    break;
                case 0x03:                                                                      //制御ロック完了
                    // OperationReq 4 reaches this state only through an unlock taken here, so the
                    // call after an unlock returns to state 1. This branch does not check the
                    // timer.
                    if (statusData.OperationReq == 4)
                    {
                        statusData.V2hState = 1;
                        break;
                    }
                    // From lock complete, a charge or discharge key goes straight to preparation
                    // with a 10000 ms timer, without a new lock phase.
                    switch (opeRemoteKeyCode)
                    {
                        case OpeKeyType.unlock:
                            statusData.OperationReq = 4;
                            opeChgDch = OpeChgDchType.none;
                            statusData.V2hState = 3;
                            Operatingtime = OPETIME_CONUNLOCK_MS;
                            break;
                        case OpeKeyType.chg:
                            statusData.OperationReq = 1;
                            opeChgDch = OpeChgDchType.chg;
                            statusData.V2hState = 4;
                            Operatingtime = OPETIME_PREPARECHG_MS;
                            break;
                        case OpeKeyType.dch:
                            statusData.OperationReq = 2;
                            opeChgDch = OpeChgDchType.dch;
                            statusData.V2hState = 4;
                            Operatingtime = OPETIME_PREPARECHG_MS;
                            break;
                    }
                    break;
                case 0x04:                                                                      //充放電準備中
                    // After the preparation timer ends, the remembered operation selects charging
                    // (5) or discharging (6).
                    if (Operatingtime <= 0)
                    {
                        switch (opeChgDch)
                        {
                            case OpeChgDchType.chg:
                                statusData.V2hState = 5;
                                break;
                            case OpeChgDchType.dch:
                                statusData.V2hState = 6;
                                break;
                        }
                    }
                    // The stop key is checked after the timer step. It therefore wins even on the
                    // call where preparation would have ended, and it moves to state 8 with a 6000
                    // ms timer.
                    switch (opeRemoteKeyCode)
                    {
                        case OpeKeyType.stop:
                            statusData.OperationReq = 5;
                            opeChgDch = OpeChgDchType.none;
                            statusData.V2hState = 8;
                            Operatingtime = OPETIME_OPESTOP_MS;
                            break;
                    }
                    break;
                case 0x05:                                                                      //充電中
                case 0x06:                                                                      //放電中
                case 0x07:                                                                      //放電制御中
                    // While charging or discharging, unlock and stop both go to the stop phase (8)
                    // with 6000 ms. They differ only in OperationReq, which decides where state 8
                    // ends. A charge or discharge key returns to preparation (4) without setting
                    // the timer. The timer is still 0 from the end of the previous preparation, so
                    // the next call switches straight to the new operation.
                    switch (opeRemoteKeyCode)
                    {
                        case OpeKeyType.unlock:
                            statusData.OperationReq = 4;
                            opeChgDch = OpeChgDchType.none;
                            statusData.V2hState = 8;
                            Operatingtime = OPETIME_OPESTOP_MS;
                            break;
                        case OpeKeyType.chg:
                            // In state 7 a charge key is ignored, which matches the charge enable
                            // flag being off in that state.
                            if (statusData.V2hState != 0x07)
                            {
                                statusData.OperationReq = 1;
                                opeChgDch = OpeChgDchType.chg;
                                statusData.V2hState = 4;
                            }
                            break;
                        case OpeKeyType.dch:
                            statusData.OperationReq = 2;
                            opeChgDch = OpeChgDchType.dch;
                            statusData.V2hState = 4;
                            break;
                        case OpeKeyType.stop:
                            statusData.OperationReq = 5;
                            opeChgDch = OpeChgDchType.none;
                            statusData.V2hState = 8;
                            Operatingtime = OPETIME_OPESTOP_MS;
                            break;
                    }
                    break;
                case 0x08:                                                                      //充放電動作終了中
                    // When the stop timer ends, OperationReq 4 returns to state 1 (unlocked),
                    // while 3 or 5 return to lock complete (3). Any other value leaves the state
                    // at 8.
                    if (Operatingtime <= 0)
                    {
                        switch (statusData.OperationReq)
                        {
                            case 3:
                                statusData.V2hState = 3;
                                break;
                            case 4:
                                statusData.V2hState = 1;
                                break;
                            case 5:
                                statusData.V2hState = 3;
                                break;
                        }
                    }
                    break;
                case 0x09:                                                                      //制御ロック解除中
                    // State 9 reacts only to unlock. It moves to state 8 without setting the
                    // timer, so state 8 ends on whatever the timer already holds.
                    switch (opeRemoteKeyCode)
                    {
                        case OpeKeyType.unlock:
                            statusData.OperationReq = 4;
                            opeChgDch = OpeChgDchType.none;
                            statusData.V2hState = 8;
                            break;
                    }
                    break;
            }
            // Each key is consumed by one Update whether or not the current state used it. A key
            // sent at the wrong moment is lost, not queued.
            opeRemoteKeyCode = OpeKeyType.none;
                                                                                                            //変化しない値
            statusData.UOLineVoltage = 400;                                                                 //Ｕ相系統電圧
            // 0xFFFF makes CreateUpdateData send the W phase voltage as an empty payload.
            statusData.OWLineVoltage = 0xFFFF;                                                              //Ｗ相系統
            // Power is reset on every call, and only states 5 to 7 replace it through setPow.
            // Other states report 0, while curPow keeps its value for the next charge or
            // discharge.
            statusData.Power = 0;                                                                           //有効電力W
            statusData.GridCurrent = 2.5f;                                                                  //系統電流
            statusData.WPhaseGridCur = Int16.MaxValue;                                                      //系統電流Ｗ
            statusData.UPhaseGridCur = -100;                                                                //系統電流Ｕ
                                                                                                            //V2H状態により値変化
            switch (statusData.V2hState)                                                                     
            {
                case 0x00:                                                                                  //アダプター接続確認中    
                    statusData.MainState = 0;                                                               //マスタ制御待機モード
                    setOpeEnable(false, false, false, false, false);                                    //動作有効不可
                    break;
                case 0x01:                                                                                  //充放電モード
                    statusData.MainState = 1;                                                               //充放電モード
                    // Unlocked idle: lock, charge and discharge are allowed. Setting ConLockStat
                    // to 0 here makes the check at the end report SOC as 0xFF.
                    setOpeEnable(true, false, true, true, false);                                       //動作有効充電放電
                    statusData.OperationReq = 0x00;                                                         //動作要求：なし
                    statusData.ConLockStat = 0x00;                                                          //コネクタ接続状態：未接続
                    break;
                case 0x02:                                                                                  //制御ロック開始（接続確認中）
                    statusData.MainState = 3;                                                               //マスタ制御モード
                    setOpeEnable(false, false, false, false, false);                                    //動作有効不可
                    break;
                case 0x03:                                                                                  //制御ロック完了
                    statusData.MainState = 2;                                                               //エネルギーマネマージメント接続確認モード
                    // setSoc(none) leaves curSoc unchanged but copies it back into VehicleSOC,
                    // replacing the 0xFF shown before the lock.
                    setOpeEnable(false, true, true, true, false);                                       //動作有効解除充電放電
                    statusData.ConLockStat = 0x01;                                                          //コネクタ接続状態
                    setSoc(OpeChgDchType.none);
                    break;
                case 0x04:                                                                                  //充放電準備中
                    statusData.MainState = 3;                                                               //マスタ制御モード
                    // Only stop is enabled while preparing. VehicleSOC is not updated in this
                    // state, so after the path 1, 2, 4 it still holds the 0xFF set while
                    // ConLockStat was 0.
                    setOpeEnable(false, false, false, false, true);                                     //動作有効停止
                    statusData.ConLockStat = 0x01;                                                          //コネクタ接続状態：接続
                    break;
                case 0x05:                                                                                  //充電中
                    statusData.MainState = 4;                                                               //充電モード
                    setOpeEnable(false, true, true, true, true);                                        //動作有効解除充電放電停止
                    // setPow runs before setSoc, so the SOC step sees the power just produced.
                    setPow(true);
                    setSoc(OpeChgDchType.chg);
                    break;
                case 0x06:                                                                                  //放電中
                    statusData.MainState = 5;                                                               //放電モード
                    setOpeEnable(false, true, true, true, true);                                        //動作有効解除充電放電停止
                    setPow(false);
                    setSoc(OpeChgDchType.dch);
                    break;
                case 0x07:                                                                                  //放電制御中
                    statusData.MainState = 5;                                                               //放電モード
                    setOpeEnable(false, true, false, true, true);                                       //動作有効解除放電停止
                    setPow(false);
                    setSoc(OpeChgDchType.dch);
                    break;
                case 0x08:                                                                                  //充放電動作終了中
                    statusData.MainState = 6;                                                               //充放電ロック解除モード
                    // States 0, 2, 8 and 9 do not set ConLockStat, so it keeps the value from the
                    // previous state.
                    setOpeEnable(false, false, false, false, false);                                       //動作有効無し
                    break;
                case 0x09:                                                                                  //制御ロック解除中
                    statusData.MainState = 7;                                                               //充放電ロック解除モード
                    setOpeEnable(false, true, false, false, false);                                       //動作有効解除
                    break;
            }
            // This runs after the state switch, so a state that leaves the connector unlocked
            // overrides any SOC written above. curSoc itself is kept, so SOC resumes from its last
            // value on the next lock.
            if (statusData.ConLockStat == 0x00)
            {
                statusData.VehicleSOC = 0xFF;
            }
        }
        /// <summary>
        /// 各動作有効可否設定
        /// </summary>
        /// <param name="l">制御ロック</param>
        /// <param name="ul">制御ロック解除</param>
        /// <param name="c">充電</param>
        /// <param name="d">放電</param>
        /// <param name="s">充放電停止</param>
        private static void setOpeEnable(bool l, bool ul, bool c, bool d, bool s)
        {
            // These only store the flags; CreateUpdateData packs them into the 0x2A byte.
            statusData.OpeConLockEnable = l;
            statusData.OpeConUnlockEnable = ul;
            statusData.OpeChargeEnable = c;
            statusData.OpeDisChargeEnable = d;
            statusData.OpeStopEnable = s;
        }
        /// <summary>
        /// 充放電有効電力生成
        /// </summary>
        /// <param name="sw">true:充電　false:放電</param>
        private static void setPow(bool sw)
        {
            // Produces a triangle wave: curPow moves 0.3 per call and reverses at the bounds. The
            // bounds are 0.1 to 5.9 when charging and -5.9 to -0.1 when discharging.
            float posi, nega, chg;
            if (sw)
            {
                posi = 5.9f;
                nega = 0.1f;
                chg = 0.3f;
            }
            else
            {
                posi = -0.1f;
                nega = -5.9f;
                chg = 0.3f;
            }
            // addPow is 0 only before the first call, so the wave starts upward.
            if(addPow == 0) addPow = chg;
            curPow += addPow;
            // Overshoot is clamped and the step is reversed: charging from 5.7 gives 6.0, which
            // clamps to 5.9 and sets the step to -0.3. A mode switch snaps to the new range: a
            // charge value of 3.0 becomes -0.1 on the first discharge call, and -3.0 becomes 0.1
            // on the first charge call.
            if(curPow > posi)
            {
                curPow = posi;
                addPow = -chg;
            }
            if(curPow < nega)
            {
                curPow = nega;
                addPow = chg;
            }
            statusData.Power = curPow;
        }
        /// <summary>
        /// SOC値生成
        /// </summary>
        /// <param name="type"></param>
        private static void setSoc(OpeChgDchType type)
        {
            // When charging, SOC rises by 2 per call. When discharging, it rises by 1 if curPow is
            // positive and falls by 2 otherwise. With none it only reapplies the 10 to 100 limits.
            // Starting from 60, charging reaches 100 after 20 calls and stays clamped there.
            int posi = 100, nega = 10;
            if (type == OpeChgDchType.chg)
            {
                posi = 100;
                addSoc = 2;
            }
            else if (type == OpeChgDchType.dch)
            {
                nega = 10;
                if (curPow > 0)
                {
                    addSoc = 1;
                }
                else
                {
                    addSoc = -2;
                }
            }
            else
            {
                addSoc = 0;
            }
            // Discharging from 12 by -2 gives 10. The next call gives 8, which is clamped back to
            // 10.
            curSoc += addSoc;
            if (curSoc > posi)
            {
                curSoc = posi;
            }
            if (curSoc < nega)
            {
                curSoc = nega;
            }
            statusData.VehicleSOC = curSoc;
        }

        /// <summary>
        /// 充放電要求種類
        /// </summary>
        private enum OpeChgDchType
        {
            /// <summary>なし</summary>
            none = 0,
            /// <summary>充電</summary>
            chg = 1,
            /// <summary>放電</summary>
            dch = 2,
        }
        /// <summary>
        /// リモートコード種類
        /// </summary>
        private enum OpeKeyType
        {
            /// <summary>なし</summary>
            none = 0,
            /// <summary>充電</summary>
            chg = 1,
            /// <summary>放電</summary>
            dch = 2,
            /// <summary>制御ロック</summary>
            conlock = 3,
            /// <summary>制御ロック解除</summary>
            unlock = 4,
            /// <summary>充放電停止</summary>
            stop = 5
        }
    }
}
