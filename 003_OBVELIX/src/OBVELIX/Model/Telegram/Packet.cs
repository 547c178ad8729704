using System.Collections.Generic;

namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// One first-generation (D model) telegram. Byte layout (PacketUtil):
    /// uid(1) sid(2) mac(6) ip(4) sct(2) dct(2) cmd(1) cnt(1) { pid(1) len(1) dat(len) } * cnt, CRC(2).
    /// </summary>
    public class Packet
    {
        public byte uid;
        public byte[] sid = new byte[2];
        public byte[] mac = new byte[6];
        public byte[] ip = new byte[4];
        public byte[] sct = new byte[2];
        public byte[] dct = new byte[2];
        public byte cmd;
        public byte cnt;
        public List<PacketCommand> cmdList = new List<PacketCommand>();
        /// <summary>Source address of a received packet (set by the receiver).</summary>
        public string ipAddress;
    }
}
