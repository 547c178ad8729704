using System.Collections.Generic;
using System.Linq;
using OBVELIX.Common;
using OBVELIX.Model.Telegram;

namespace OBVELIX.Model.Notify
{
    /// <summary>
    /// 通知制御（D model）: notifySndCheck sees every command AdapterSender sends; update runs once
    /// per poll cycle. The app shows no notification of its own, so both only log.
    /// </summary>
    public class NotifyControll
    {
        public bool updateing { get; set; } = false;

        public void update()
        {
            updateing = true;
            Log.dlog(false, "[NotifyControll] update");
            updateing = false;
        }

        public static void notifySndCheck(byte cmd, List<PacketCommand> cmdList)
        {
            Log.dlog(false, "[NotifyControll] notifySndCheck cmd=" + cmd.ToString("X2")
                     + " pids=" + string.Join(" ", (cmdList ?? new List<PacketCommand>()).Select(c => c.pid.ToString("X2"))));
        }
    }
}
