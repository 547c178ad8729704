/*
 * Writes messages to the Android log at warning level under the tag APPLOG, from an instance or
 * statically.
 */
using Android.Util;
using OBVELIX.Interface;

namespace OBVELIX.Droid.Dependencys
{
    public class AndroidLog : ILog
    {
        public void dbgOutput(string msg)
        {
            Log.Warn("APPLOG", msg);
        }
        public static void initLog(string msg)
        {
            Log.Warn("APPLOG", msg);
        }
    }
}
