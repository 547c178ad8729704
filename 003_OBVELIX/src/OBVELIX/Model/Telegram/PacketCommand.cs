namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// One property of a first-generation telegram: pid, data length and data.
    /// </summary>
    public class PacketCommand
    {
        public byte pid;
        public byte len;
        public byte[] dat = new byte[0];
    }
}
