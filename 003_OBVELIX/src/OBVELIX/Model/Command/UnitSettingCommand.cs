using System.Collections.Generic;
using OBVELIX.Common;
using OBVELIX.Model.Telegram;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// Writes D-model unit settings (the D-model twin of C2_UnitSettingCommand): an on/off setting
    /// or the HEMS (ECHONET) choice, one property per request, answered by ACK 0x32.
    /// </summary>
    internal class UnitSettingCommand : RequestResponseModelBase
    {
        /// <summary>Property (pid) of each on/off setting; an unknown key is not sent.</summary>
        public static Dictionary<string, byte> ToggleTypeDictionary = new Dictionary<string, byte>()
        {
            { "TYPE_ADDCHG", 0x29 }, { "TYPE_PVCHG", 0x18 }, { "TYPE_DISKEY", 0x15 }, { "TYPE_PRDCHCON", 0x16 }, { "TYPE_SILENTMODE", 0x17 }
        };
        public const byte PID_ECHONET = 0x2D;

        public bool sendToggleValue(string type, bool setting)
        {
            Log.dlog("[UnitSettingCommand] sendToggleValue type=" + type + ", setting=" + setting);
            if (!ToggleTypeDictionary.TryGetValue(type ?? "", out byte pid))
            {
                Log.errlog("[UnitSettingCommand] sendToggleValue type=" + type + " uncontroled.");
                return false;
            }
            var packetCommand = BuildBasicCommand(null, pid, new byte[1] { (byte)(setting ? 1 : 0) });
            AdapterSender.GetInstance().sendCommand(TelegramDefine.TelegramType.TType_CMD31_SendToggleValue, TelegramDefine.CMD_31, packetCommand, response, 60);
            return true;
        }

        /// <summary>0 disabled, 1 all enabled, 2 information only.</summary>
        public bool sendECHONET(int setting)
        {
            Log.dlog("[UnitSettingCommand] sendECHONET setting=" + setting);
            var packetCommand = BuildBasicCommand(null, PID_ECHONET, new byte[1] { (byte)setting });
            AdapterSender.GetInstance().sendCommand(TelegramDefine.TelegramType.TType_CMD31_SendECHONET, TelegramDefine.CMD_31, packetCommand, response, 60);
            return true;
        }

        protected override void response(Packet packet)
        {
            Log.dlog("[UnitSettingCommand] response");
            BasicResponseProces(packet);
        }
    }
}
