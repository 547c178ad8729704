// Stand-in bookkeeping: what the phone would show or do outside the app (intents, toasts, window
// flags, orientation, log lines) is printed and kept in Records for tests to read; Setting reads
// the environment variables that point the stand-in at this machine.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public static partial class StandIn
    {
        static readonly List<string> records = new List<string>();

        public static string[] Records { get { lock (records) return records.ToArray(); } }

        /// <summary>Prints the line (log lines to stderr, as logcat) and keeps it.</summary>
        public static void Record(string line, bool log = false)
        {
            lock (records) records.Add(line);
            (log ? Console.Error : Console.Out).WriteLine("[android] " + line);
        }

        public static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
