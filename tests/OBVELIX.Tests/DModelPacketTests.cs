/*
 * Checks the first-generation frame codec end to end. A sample packet is serialised with its CRC,
 * passed through the adapter cipher and parsed back, and corrupted or malformed frames must make
 * the parser return null. It also checks the signed big-endian helpers for multi-byte values, and
 * that a missing reply maps to a timeout status. Every test builds on SamplePacket, so its field
 * sizes fix the byte offsets that the corruption cases edit.
 */
using System.Collections.Generic;
using OBVELIX.Model.Telegram;
using Xunit;

namespace OBVELIX.Tests
{
    /// <summary>The first-generation (D model) frame codec: PacketUtil and the adapter cipher.</summary>
    public class DModelPacketTests
    {
        private static Packet SamplePacket()
        {
            Packet p = new Packet
            {
                uid = 2,
                sid = new byte[] { 0x01, 0x2C },
                mac = new byte[] { 0x61, 1, 2, 3, 4, 0 },
                ip = new byte[] { 127, 0, 0, 1 },
                sct = new byte[] { 0, 2 },
                dct = new byte[] { 0, 0x10 },
                cmd = 0x31,
            };
            // Two properties, one with a one-byte value and one with none. This makes the parsed
            // cnt 2, and the round trip also covers a zero-length property.
            PacketUtil.addPacketCommand(p.cmdList, 0x26, new byte[] { 1 });
            PacketUtil.addPacketCommand(p.cmdList, 0x1C);
            return p;
        }

        [Fact]
        public void FrameRoundTripsThroughCipherAndParser()
        {
            byte[] wire = Adapter.encryptionXOR(PacketUtil.GetBytesAddCrc(SamplePacket()));
            // Applying the cipher a second time undoes it, and the round trip depends on that
            // before the parser sees plain bytes.
            Packet back = PacketUtil.SetPacketFormat(Adapter.encryptionXOR(wire));

            Assert.NotNull(back);
            Assert.Equal(2, back.uid);
            Assert.Equal(new byte[] { 0x01, 0x2C }, back.sid);
            Assert.Equal(new byte[] { 127, 0, 0, 1 }, back.ip);
            Assert.Equal(0x31, back.cmd);
            Assert.Equal(2, back.cnt);
            Assert.Equal(0x26, back.cmdList[0].pid);
            Assert.Equal(new byte[] { 1 }, back.cmdList[0].dat);
            Assert.Equal(0, back.cmdList[1].len);
        }

        [Fact]
        public void BadFramesAreRejected()
        {
            byte[] frame = PacketUtil.GetBytesAddCrc(SamplePacket());

            byte[] corrupted = (byte[])frame.Clone();
            corrupted[17] ^= 0x01;                                  // cmd changed, CRC not
            Assert.Null(PacketUtil.SetPacketFormat(corrupted));

            Assert.Null(PacketUtil.SetPacketFormat(frame[..20]));   // shorter than header + CRC
            Assert.Null(PacketUtil.SetPacketFormat(null));

            // cnt says 3 properties but only 2 follow (CRC made valid for the lie)
            byte[] overrun = frame[..^2];
            // frame[..^2] drops the two CRC bytes. Index 18 holds cnt, which goes from 2 to 3, so
            // the parser would have to read past the data that is really there.
            overrun[18] = 3;
            ushort crc = PacketUtil.crc16(overrun, overrun.Length);
            // The CRC is recomputed and appended high byte first, so only the property-count check
            // can reject this frame.
            Assert.Null(PacketUtil.SetPacketFormat([.. overrun, (byte)(crc >> 8), (byte)crc]));

            // trailing byte after the last property
            byte[] trailing = [.. frame[..^2], 0x00];
            // With a matching CRC again, a byte left over after the last property must still make
            // the frame fail.
            crc = PacketUtil.crc16(trailing, trailing.Length);
            Assert.Null(PacketUtil.SetPacketFormat([.. trailing, (byte)(crc >> 8), (byte)crc]));
        }

        [Fact]
        public void MultiByteValuesAreBigEndianAndSigned()
        {
            byte[] power = PacketUtil.setUint(new byte[4], 0, 4, -5900);
            // -5900 is 0xFFFFE8F4 in two's complement, written high byte first.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xE8, 0xF4 }, power);
            Assert.Equal(-5900, PacketUtil.getInt(power, 0, 4));
            Assert.Equal(-100, PacketUtil.getInt(PacketUtil.setUint(new byte[2], 0, 2, -100), 0, 2));
            // Read unsigned: 0x03 × 256 + 0x39 = 825.
            Assert.Equal(825u, PacketUtil.getUint(new byte[] { 0x03, 0x39 }, 0, 2));
        }

        [Fact]
        public void NoReplyIsATimeout()
        {
            Assert.Equal(OBVELIX.Common.Constants.CommonCheckStatus.TimeOutError, PacketUtil.judgeUpdaterCommonError(null));
            // A non-null packet such as the sample gives NoError.
            Assert.Equal(OBVELIX.Common.Constants.CommonCheckStatus.NoError, PacketUtil.judgeUpdaterCommonError(SamplePacket()));
        }
    }
}
