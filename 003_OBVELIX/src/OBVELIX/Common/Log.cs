using System.Diagnostics;
using OBVELIX.Interface;

namespace OBVELIX.Common
{
    /// <summary>
    /// App log: hands each line on to the platform's ILog, or to the debug output when none is registered.
    /// </summary>
    public static class Log
    {
        public static void dlog(string msg)
        {
            output("[D] " + msg);
        }

        /// <summary>
        /// Log that is only written when output is true (false for the lines of the periodic updates).
        /// </summary>
        public static void dlog(bool output, string msg)
        {
            if (output)
            {
                dlog(msg);
            }
        }

        public static void wlog(string msg)
        {
            output("[W] " + msg);
        }

        public static void errlog(string msg)
        {
            output("[E] " + msg);
        }

        public static void exlog(Exception ex, string msg)
        {
            output("[E] " + msg + " " + ex);
        }

        private static void output(string msg)
        {
            ILog log = null;
            try
            {
                log = DependencyService.Get<ILog>();
            }
            catch (Exception)
            {
            }
            if (log != null)
            {
                log.dbgOutput(msg);
            }
            else
            {
                Debug.WriteLine(msg);
            }
        }
    }
}
