/*
 * Generates a 6-byte identifier and logs it in hex. Its first byte marks the running platform, the
 * next four bytes are random and the last byte is zero.
 */
using OBVELIX.Common;
using Microsoft.Maui.Devices;

namespace OBVELIX.Model.Telegram
{
    public class AdapterUnique
    {
        public static byte[] getUnique()
        {
            byte[] newUnique = new byte[6];
            byte owner;
            byte[] tail = new byte[4];

            // Android, iOS and WinUI each get their own lead byte; any other platform gets 0x6f.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                owner = 0x61;
            }
            else if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                owner = 0x69;
            }
            else if (DeviceInfo.Platform == DevicePlatform.WinUI)
            {
                owner = 0x75;
            }
            else
            {
                owner = 0x6f;
            }

            // A new Random is created on each call, and NextBytes fills all four tail bytes.
            Random random = new Random();
            random.NextBytes(tail);

            newUnique[0] = owner;
            newUnique[1] = tail[0];
            newUnique[2] = tail[1];
            newUnique[3] = tail[2];
            newUnique[4] = tail[3];
            newUnique[5] = 0x00;

            Log.dlog("[AdapterUnique] getUnique ****** " + Util.convertHexString(newUnique));

            return newUnique;
        }
    }
}
