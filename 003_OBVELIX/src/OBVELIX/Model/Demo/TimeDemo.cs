/*
 * Builds the time reply under CMD_22. It sends the shared StatusDemo.McuTime as a one-byte year
 * offset from 2000, the month, the day and the minutes since midnight, followed by the main state.
 */
using OBVELIX.DataModel;
using OBVELIX.Model.Telegram;

namespace OBVELIX.Model.Demo
{
    /// <summary>
    /// 時刻デモクラス
    /// </summary>
    public class TimeDemo : BaseDemo
    {
        /// <summary>
        /// 時刻データ作成
        /// </summary>
        /// <param name="sendPacket">指令パケット</param>
        /// <returns></returns>
        public static Packet CreateUpdateData(Packet sendPacket)
        {
            byte[] mcuday = [(byte)(StatusDemo.McuTime.Year - 2000), (byte)StatusDemo.McuTime.Month, (byte)StatusDemo.McuTime.Day];
            byte[] mcutime = PacketUtil.setUint(new byte[2], 0, 2, StatusDemo.McuTime.Hour * 60 + StatusDemo.McuTime.Minute);
            // getMainState runs a status Update, so each time reply also advances the status
            // simulation by one 2000 ms step.
            byte[] mainstate = [(byte)StatusDemo.getMainState()];                                                            //メイン状態

            List<PacketCommand> sendCmdList = new List<PacketCommand>();
            PacketUtil.addPacketCommand(sendCmdList, 0x10, mcuday);
            PacketUtil.addPacketCommand(sendCmdList, 0x11, mcutime);
            PacketUtil.addPacketCommand(sendCmdList, 0x28, mainstate);
            return makeRecvCommand(TelegramDefine.CMD_22, sendCmdList);
        }
    }
}
