/*
 * Keeps demo unit settings in one static UnitSettingData. CreateUpdateData reports them as a
 * CMD_22 reply, and the other Create methods apply values from request commands and answer with an
 * empty CMD_32 list. Update fills default timers and SOC limits only while CHGTimer is still null,
 * so a timer or SOC limit written before the first Update would be replaced by those defaults.
 * CreateMcuDateData sets the clock held in StatusDemo.McuTime, and getPVChgEn lets StatusDemo
 * include the PV charge flag in its status reply.
 */
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;

namespace OBVELIX.Model.Demo
{
    /// <summary>
    /// 装置設定デモクラス
    /// </summary>
    public class UnitSettingDemo : BaseDemo
    {
        /// <summary>装置設定データ</summary>
        private static UnitSettingData settingData = new();

        /// <summary>
        /// 装置設定データ作成
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateUpdateData(Packet sendPacket)
        {
            // Update comes first so the timer fields are filled before getByteData reads them.
            Update();
            byte[] mcuday = [(byte)(StatusDemo.McuTime.Year - 2000), (byte)StatusDemo.McuTime.Month, (byte)StatusDemo.McuTime.Day];
            byte[] mcutime = PacketUtil.setUint(new byte[2], 0, 2, StatusDemo.McuTime.Hour * 60 + StatusDemo.McuTime.Minute);
            byte[] chgtimer = settingData.CHGTimer.getByteData();
            byte[] dchtimer1 = settingData.DCHTimer1.getByteData();
            byte[] dchtimer2 = settingData.DCHTimer2.getByteData();
            byte[] grntimer = settingData.GrnTimer.getByteData();
            byte[] lowersoc = [(byte)settingData.LowerSOC];
            byte[] uppersoc = [(byte)settingData.UpperSOC];
            byte[] echonetEn = [(byte)settingData.ECHONETEn];
            // Booleans are sent as 1 or 0, matching CreateToggleChangeData, which takes only 1 as
            // true.
            byte[] addchgEn = [(byte)(settingData.AddCHGEn ? 1 : 0)];
            byte[] pvchgEn = [(byte)(settingData.PVChgEn ? 1 : 0)];
            byte[] diskeyexec = [(byte)(settingData.DisKeyExec ? 1 : 0)];
            byte[] prdchconen = [(byte)(settingData.PRDCHConEn ? 1 : 0)];
            byte[] silentmode = [(byte)(settingData.SilentMode ? 1 : 0)];
            // CurrentSetting goes out in two bytes, the same width that CreateCurrentChangeData
            // reads back.
            byte[] currentsetting = PacketUtil.setUint(new byte[2], 0, 2, settingData.CurrentSetting);
            // As in TimeDemo, getMainState advances the status simulation by one step.
            byte[] mainstate = [(byte)StatusDemo.getMainState()];                                                            //メイン状態

            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            // The commands are not in ID order. IDs 0x10, 0x11, 0x18 and 0x28 carry the same
            // values as in the status reply.
            PacketUtil.addPacketCommand(sendCmdList, 0x10, mcuday);
            PacketUtil.addPacketCommand(sendCmdList, 0x11, mcutime);
            PacketUtil.addPacketCommand(sendCmdList, 0x21, chgtimer);
            PacketUtil.addPacketCommand(sendCmdList, 0x22, dchtimer1);
            PacketUtil.addPacketCommand(sendCmdList, 0x23, dchtimer2);
            PacketUtil.addPacketCommand(sendCmdList, 0x24, grntimer);
            PacketUtil.addPacketCommand(sendCmdList, 0x12, lowersoc);
            PacketUtil.addPacketCommand(sendCmdList, 0x13, uppersoc);
            PacketUtil.addPacketCommand(sendCmdList, 0x2D, echonetEn);
            PacketUtil.addPacketCommand(sendCmdList, 0x29, addchgEn);
            PacketUtil.addPacketCommand(sendCmdList, 0x18, pvchgEn);
            PacketUtil.addPacketCommand(sendCmdList, 0x15, diskeyexec);
            PacketUtil.addPacketCommand(sendCmdList, 0x16, prdchconen);
            PacketUtil.addPacketCommand(sendCmdList, 0x17, silentmode);
            PacketUtil.addPacketCommand(sendCmdList, 0x14, currentsetting);
            PacketUtil.addPacketCommand(sendCmdList, 0x28, mainstate);
            return makeRecvCommand(TelegramDefine.CMD_22, sendCmdList);
        }
        /// <summary>
        /// 時限設定情報更新
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateTimerChangeData(Packet sendPacket)
        {
            // Defaults first, so a first write is not overwritten by them.
            Update();
            // Each of IDs 0x21 to 0x24 replaces one timer with the setting built from its data.
            // Other IDs and empty commands are ignored.
            foreach (PacketCommand cmd in sendPacket.cmdList)
            {
                if(cmd.len == 0) continue;
                switch (cmd.pid)
                {
                    case 0x21:
                        settingData.CHGTimer = TimerSetting.setTimerConfig(cmd.dat);
                        Update();
                        break;
                    case 0x22:
                        settingData.DCHTimer1 = TimerSetting.setTimerConfig(cmd.dat);
                        Update();
                        break;
                    case 0x23:
                        settingData.DCHTimer2 = TimerSetting.setTimerConfig(cmd.dat);
                        Update();
                        break;
                    case 0x24:
                        settingData.GrnTimer = TimerSetting.setTimerConfig(cmd.dat);
                        Update();
                        break;
                }
            }
            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            return makeRecvCommand(TelegramDefine.CMD_32, sendCmdList);
        }
        /// <summary>
        /// 設定SOC上下限切換
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateUpperLowerChangeData(Packet sendPacket)
        {
            // Defaults must be in place before the loop. Otherwise a first LowerSOC of 20 would be
            // stored and then reset to 10 by the Update after it.
            Update();
            foreach (PacketCommand cmd in sendPacket.cmdList)
            {
                if(cmd.len == 0) continue;
                switch (cmd.pid)
                {
                    case 0x12:
                        // Only the first data byte is used, so each limit falls between 0 and 255.
                        settingData.LowerSOC = cmd.dat[0];
                        Update();
                        break;
                    case 0x13:
                        settingData.UpperSOC = cmd.dat[0];
                        Update();
                        break;
                }
            }
            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            return makeRecvCommand(TelegramDefine.CMD_32, sendCmdList);
        }
        /// <summary>
        /// ECHONETEn切換
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateECHONETChangeData(Packet sendPacket)
        {
            // No Update is needed before the loop: ECHONETEn is not among the defaults, so it does
            // not matter when the first Update runs.
            foreach (PacketCommand cmd in sendPacket.cmdList)
            {
                if(cmd.len == 0) continue;
                switch (cmd.pid)
                {
                    case 0x2D:
                        settingData.ECHONETEn = cmd.dat[0];
                        Update();
                        break;
                }
            }
            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            return makeRecvCommand(TelegramDefine.CMD_32, sendCmdList);
        }
        /// <summary>
        /// YESNO切換
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateToggleChangeData(Packet sendPacket)
        {
            // As with ECHONETEn, none of these flags is touched by the defaults, so no Update is
            // needed first.
            foreach (PacketCommand cmd in sendPacket.cmdList)
            {
                if(cmd.len == 0) continue;
                switch (cmd.pid)
                {
                    case 0x29:
                        // Only a byte of 1 means enabled; 0, 2 or any other value disables.
                        settingData.AddCHGEn = cmd.dat[0] == 1;
                        Update();
                        break;
                    case 0x18:
                        // StatusDemo reports PVChgEn under ID 0x18 through getPVChgEn.
                        settingData.PVChgEn = cmd.dat[0] == 1;
                        Update();
                        break;
                    case 0x15:
                        settingData.DisKeyExec = cmd.dat[0] == 1;
                        Update();
                        break;
                    case 0x16:
                        settingData.PRDCHConEn = cmd.dat[0] == 1;
                        Update();
                        break;
                    case 0x17:
                        settingData.SilentMode = cmd.dat[0] == 1;
                        Update();
                        break;
                }
            }
            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            return makeRecvCommand(TelegramDefine.CMD_32, sendCmdList);
        }
        /// <summary>
        /// 上限作動電流値切換
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateCurrentChangeData(Packet sendPacket)
        {
            // CurrentSetting is not among the defaults, so no Update is needed before the loop.
            foreach (PacketCommand cmd in sendPacket.cmdList)
            {
                if(cmd.len == 0) continue;
                switch (cmd.pid)
                {
                    case 0x14:
                        // Reads the two-byte value that CreateUpdateData writes back with setUint.
                        settingData.CurrentSetting = PacketUtil.getInt(cmd.dat, 0, 2);
                        Update();
                        break;
                }
            }
            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            return makeRecvCommand(TelegramDefine.CMD_32, sendCmdList);
        }
        /// <summary>
        /// 日時設定
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateMcuDateData(Packet sendPacket)
        {
            // dateflag applies the minutes only when a date came earlier in the same request. A
            // 0x11 sent alone or before 0x10 is ignored.
            bool dateflag = false;
            foreach (PacketCommand cmd in sendPacket.cmdList)
            {
                if (cmd.len == 0) continue;
                switch (cmd.pid)
                {
                    case 0x10:
                        // The date starts at midnight. The DateTime constructor throws
                        // ArgumentOutOfRangeException for a month or day outside the calendar,
                        // such as month 13.
                        StatusDemo.McuTime = new DateTime(2000 + cmd.dat[0], cmd.dat[1], cmd.dat[2]);
                        dateflag = true;
                        break;
                    case 0x11:
                        if (dateflag)
                        {
                            uint time = PacketUtil.getUint(cmd.dat, 0, 2);
                            // Minutes are added to midnight, so 825 gives 13:45. A second 0x11
                            // after the date would add onto the first.
                            StatusDemo.McuTime = StatusDemo.McuTime.AddMinutes(time);
                        }
                        break;
                }
            }
            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            return makeRecvCommand(TelegramDefine.CMD_32, sendCmdList);
        }
        /// <summary>
        /// 装置設定更新
        /// </summary>
        private static void Update()
        {
            // CHGTimer alone marks whether the defaults were applied; once it is set, this block
            // is skipped.
            if (settingData.CHGTimer == null)
            {
                // All four timers start from the same five-byte setting, and the SOC limits start
                // at 10 and 100.
                settingData.CHGTimer = TimerSetting.setTimerConfig(new byte[] { 0, 0, 0, 0, 10 });
                settingData.DCHTimer1 = TimerSetting.setTimerConfig(new byte[] { 0, 0, 0, 0, 10 });
                settingData.DCHTimer2 = TimerSetting.setTimerConfig(new byte[] { 0, 0, 0, 0, 10 });
                settingData.GrnTimer = TimerSetting.setTimerConfig(new byte[] { 0, 0, 0, 0, 10 });
                settingData.LowerSOC = 10;
                settingData.UpperSOC = 100;
            }
        }
        /// <summary>
        /// 太陽光充電有効/無効取得
        /// </summary>
        /// <returns>true:有効　false:無効</returns>
        public static bool getPVChgEn()
        {
            // No Update is needed here, because PVChgEn is not one of the defaults.
            return settingData.PVChgEn;
        }
    }
}
