/*
 * Holds one property of a second-generation frame: its code, data length and data bytes.
 */
namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// 2nd世代電文 プロパティ（EPC, PDC, EDT）
    /// </summary>
    public class C2_PacketCommand
    {
        public byte epc;
        public byte pdc;
        public byte[] edt = new byte[0];

        public C2_PacketCommand() { }

        public C2_PacketCommand(byte epc, byte[] edt)
        {
            this.epc = epc;
            this.edt = edt ?? new byte[0];
            // A null edt becomes an empty array, so pdc is 0.
            this.pdc = (byte)this.edt.Length;
        }
    }
}
