using System.Collections.Generic;

namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// 2nd世代電文（ECHONET Lite 電文形式1）
    /// EHD(10 81) | TID(2) | SEOJ(3) | DEOJ(3) | ESV | OPC | { EPC PDC EDT } * OPC
    /// ttype and ipAddress are not on the wire; the receiver fills them from the matching request.
    /// </summary>
    public class C2_Packet
    {
        public byte[] tid = new byte[2];
        public byte[] seoj = new byte[3];
        public byte[] deoj = new byte[3];
        public byte esv;
        public List<C2_PacketCommand> cmdList = new List<C2_PacketCommand>();
        public C2_TelegramDefine.C2_TelegramType ttype;
        public string ipAddress;
    }
}
