/*
 * Turns first-generation Packet objects into bytes and back. Senders build a header packet, add
 * properties with addPacketCommand, and call GetBytesAddCrc to get the frame with its CRC
 * appended. Received frames go through SetPacketFormat, which checks size, CRC and property bounds
 * and returns null on any mismatch. getUint, getInt and setUint read and write the big-endian
 * fields that callers pull out of property data.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// First-generation (D model) frame codec: builds and parses Packet, adds and checks the CRC.
    /// Multi-byte values are big-endian; the CRC is CRC-16/CCITT (poly 0x1021, init 0xFFFF) over
    /// every byte before it, sent high byte first.
    /// </summary>
    public static class PacketUtil
    {
        /// <summary>uid .. cnt</summary>
        public const int HEADER_SIZE = 19;
        /// <summary>
        /// The two CRC bytes close every frame, so the smallest valid frame is 21 bytes.
        /// </summary>
        public const int CRC_SIZE = 2;

        public static Packet createSearchAdapterPacket(byte[] sid, string[] mac, string[] ip)
        {
            // A header-only packet with no properties.
            return createHeaderPacket(TelegramDefine.CMD_01, sid, mac, ip);
        }

        /// <summary>
        /// Not yet paired: pairing request (0x11); paired: pairing release (0x14).
        /// </summary>
        public static Packet createPairingPacket(bool pairingStatus, byte[] sid, string[] mac, string[] ip)
        {
            // True means already paired, so the release command is sent.
            return createHeaderPacket(pairingStatus ? TelegramDefine.CMD_14 : TelegramDefine.CMD_11, sid, mac, ip);
        }

        private static Packet createHeaderPacket(byte cmd, byte[] sid, string[] mac, string[] ip)
        {
            Packet p = new Packet();
            p.uid = TelegramDefine.UID_FF;
            // The given array is kept as is; GetBytesAddCrc later pads or cuts it to 2 bytes.
            p.sid = sid;
            // MAC and IP strings are converted by Util.StringsToBytes, with 16 for the MAC and 10
            // for the IP.
            p.mac = Util.StringsToBytes(mac, 16);
            p.ip = Util.StringsToBytes(ip, 10);
            p.sct = new byte[] { 0x00, TelegramDefine.UID_FF };
            p.dct = new byte[] { 0x00, TelegramDefine.UID_10 };
            p.cmd = cmd;
            // Serialization writes the count from cmdList, not from this field.
            p.cnt = 0;
            return p;
        }

        public static byte[] GetBytesAddCrc(Packet p)
        {
            List<byte> b = new List<byte>();
            b.Add(p.uid);
            // Each field is forced to its fixed width, so the header is always HEADER_SIZE bytes,
            // even with null or short arrays.
            b.AddRange(fit(p.sid, 2));
            b.AddRange(fit(p.mac, 6));
            b.AddRange(fit(p.ip, 4));
            b.AddRange(fit(p.sct, 2));
            b.AddRange(fit(p.dct, 2));
            b.Add(p.cmd);
            List<PacketCommand> list = p.cmdList ?? new List<PacketCommand>();
            b.Add((byte)list.Count);
            foreach (PacketCommand c in list)
            {
                byte[] dat = c.dat ?? new byte[0];
                b.Add(c.pid);
                // The length byte comes from the data itself, so a stale len in the PacketCommand
                // never reaches the frame.
                b.Add((byte)dat.Length);
                b.AddRange(dat);
            }
            // The CRC covers every byte written so far and is appended high byte first.
            ushort crc = crc16(b.ToArray(), b.Count);
            b.Add((byte)(crc >> 8));
            b.Add((byte)crc);
            return b.ToArray();
        }

        /// <summary>
        /// Parses a decrypted frame; null if it is short, its CRC is wrong or its properties do not
        /// fill it exactly.
        /// </summary>
        public static Packet SetPacketFormat(byte[] bytes)
        {
            if (bytes == null || bytes.Length < HEADER_SIZE + CRC_SIZE)
                return null;
            int end = bytes.Length - CRC_SIZE;
            // The stored CRC is read big-endian from the last two bytes.
            if (crc16(bytes, end) != getUint(bytes, end, 2))
                return null;
            Packet p = new Packet();
            p.uid = bytes[0];
            // Range slicing copies into new arrays, so the Packet does not share the input buffer.
            p.sid = bytes[1..3];
            p.mac = bytes[3..9];
            p.ip = bytes[9..13];
            p.sct = bytes[13..15];
            p.dct = bytes[15..17];
            p.cmd = bytes[17];
            p.cnt = bytes[18];
            int pos = HEADER_SIZE;
            for (int i = 0; i < p.cnt; i++)
            {
                // A property header or its data that would run into the CRC makes the frame
                // invalid.
                if (pos + 2 > end || pos + 2 + bytes[pos + 1] > end)
                    return null;
                PacketCommand c = new PacketCommand();
                c.pid = bytes[pos];
                c.len = bytes[pos + 1];
                c.dat = bytes[(pos + 2)..(pos + 2 + c.len)];
                p.cmdList.Add(c);
                pos += 2 + c.len;
            }
            // Bytes left over between the last property and the CRC also make the frame invalid.
            return pos == end ? p : null;
        }

        public static void addPacketCommand(List<PacketCommand> list, byte pid, byte[] dat = null)
        {
            PacketCommand c = new PacketCommand();
            c.pid = pid;
            c.dat = dat ?? new byte[0];
            c.len = (byte)c.dat.Length;
            list.Add(c);
        }

        /// <summary>No reply (null) is a timeout; any parsed reply is judged by its caller.</summary>
        public static CommonCheckStatus judgeUpdaterCommonError(Packet packet)
        {
            // Any parsed packet counts as NoError here, whatever its command.
            return packet == null ? CommonCheckStatus.TimeOutError : CommonCheckStatus.NoError;
        }

        public static uint getUint(byte[] buf, int off, int len)
        {
            uint v = 0;
            for (int i = 0; i < len; i++)
                v = (v << 8) | buf[off + i];
            return v;
        }

        /// <summary>Signed value of len bytes (two's complement).</summary>
        public static int getInt(byte[] buf, int off, int len)
        {
            int shift = 32 - len * 8;
            // Sign-extends from the top bit of the field: 2 bytes FF FE give 0xFFFE << 16 >> 16 =
            // -2.
            return ((int)getUint(buf, off, len) << shift) >> shift;
        }

        /// <summary>
        /// Big-endian; bits above len bytes are dropped.
        /// </summary>
        public static byte[] setUint(byte[] buf, int off, int len, int value)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                buf[off + i] = (byte)value;
                value >>= 8;
            }
            return buf;
        }

        public static ushort crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }

        private static byte[] fit(byte[] src, int len)
        {
            // Zero-padded, or cut to len; a null source gives all zeros.
            byte[] b = new byte[len];
            if (src != null)
                Array.Copy(src, b, Math.Min(len, src.Length));
            return b;
        }
    }
}
