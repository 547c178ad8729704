/*
 * Sends a mode change as a one-byte payload under PID_26 through the shared AdapterSender with
 * CMD_31. The class's own response override is passed in as the reply handler.
 */
using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.Model.Telegram;

namespace OBVELIX.Model.Command
{
    internal class StatusCommand : RequestResponseModelBase
    {
        public static Dictionary<string, int> ModeChangeDictionary = new Dictionary<string, int>() { { "MODE_CHG",1 }, { "MODE_DISCHG",2 },{ "MODE_LOCK",3 },{ "MODE_UNLOCK",4 },{ "MODE_STOP",5 } };


        public void sendModeChange(int mode)
        {
            Log.dlog("[StatusCommand] sendModeChange mode=" + mode);
            // The cast keeps only the low byte, so MODE_LOCK (3) goes out as 0x03, and 259 would
            // also go out as 0x03.
            var packetCommand = BuildBasicCommand(null, TelegramDefine.PID_26, new byte[1] { (byte)mode });
            AdapterSender.GetInstance().sendCommand(TelegramDefine.TelegramType.TType_CMD31_SendModeChange, TelegramDefine.CMD_31, packetCommand, response, 60);
        }

        protected override void response(Packet packet)
        {
            Log.dlog("[StatusCommand] response");
            BasicResponseProces(packet);
        }
    }
}
