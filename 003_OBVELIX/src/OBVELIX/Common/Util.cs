namespace OBVELIX.Common
{
    public static class Util
    {
        /// <summary>
        /// Bytes as hex pairs separated by spaces ("0A 1B 2C"); "" for null.
        /// </summary>
        public static string convertHexString(byte[] data)
        {
            if (data == null)
            {
                return "";
            }
            return BitConverter.ToString(data).Replace("-", " ");
        }

        /// <summary>
        /// Number strings in the given base (16 for MAC parts, 10 for IP parts) as bytes.
        /// </summary>
        public static byte[] StringsToBytes(string[] parts, int fromBase)
        {
            byte[] bytes = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                bytes[i] = Convert.ToByte(parts[i], fromBase);
            }
            return bytes;
        }
    }
}
