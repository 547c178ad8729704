/*
 * Holds one request so it can be sent again after a timeout, counting resends against retryMax.
 * Each constructor fills one protocol's fields and leaves the other protocol's at their defaults.
 * The D-model constructor therefore pairs with RetryChkAndSend, and the C2 constructor with
 * RetryChkAndSendC2. A response handler calls the matching method on timeout: true means a resend
 * went out and its reply will come to the stored handler; false means the limit is reached and the
 * caller reports the error.
 */
using System.Collections.Generic;
using OBVELIX.Model.Telegram;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// Keeps one request so that it can be sent again after a timeout, at most retryMax times.
    /// The D-model form resends through AdapterSender, the C2 form through C2_AdapterSender.
    /// </summary>
    public class RetryCommand
    {
        /// <summary>
        /// First-generation request; used only by RetryChkAndSend.
        /// </summary>
        private readonly TelegramDefine.TelegramType ttype;
        private readonly byte cmd;
        private readonly List<PacketCommand> cmdList;
        private readonly ResponseHandler handler;

        /// <summary>
        /// Second-generation request; used only by RetryChkAndSendC2.
        /// </summary>
        private readonly C2_TelegramDefine.C2_TelegramType ttypeC2;
        private readonly byte esv;
        private readonly List<C2_PacketCommand> cmdListC2;
        private readonly ResponseHandlerC2 handlerC2;

        private readonly int timeout;
        private readonly int retryMax;
        /// <summary>
        /// Counts resends only, not the first send. With retryMax 1, the first call resends and
        /// returns true, and the second returns false.
        /// </summary>
        private int retryCount = 0;

        public RetryCommand(TelegramDefine.TelegramType ttype, byte cmd, List<PacketCommand> cmdList, ResponseHandler handler, int timeout, int retryMax)
        {
            this.ttype = ttype;
            this.cmd = cmd;
            this.cmdList = cmdList;
            this.handler = handler;
            this.timeout = timeout;
            this.retryMax = retryMax;
        }

        public RetryCommand(C2_TelegramDefine.C2_TelegramType ttype, byte esv, List<C2_PacketCommand> cmdList, ResponseHandlerC2 handler, int timeout, int retryMax)
        {
            this.ttypeC2 = ttype;
            this.esv = esv;
            this.cmdListC2 = cmdList;
            this.handlerC2 = handler;
            this.timeout = timeout;
            this.retryMax = retryMax;
        }

        /// <summary>
        /// D モデル：リトライ回数内なら再送して true
        /// </summary>
        public bool RetryChkAndSend()
        {
            // A retryMax of 0 turns resending off entirely.
            if (retryCount >= retryMax)
            {
                return false;
            }
            // Counted before sending, so the limit holds even if a resend times out again at once.
            retryCount++;
            AdapterSender.GetInstance().sendCommand(ttype, cmd, cmdList, handler, timeout);
            return true;
        }

        /// <summary>
        /// C2：リトライ回数内なら再送して true
        /// </summary>
        public bool RetryChkAndSendC2()
        {
            if (retryCount >= retryMax)
            {
                return false;
            }
            retryCount++;
            // Resends the same command list instance with the stored timeout.
            C2_AdapterSender.GetInstance().sendCommand(ttypeC2, esv, cmdListC2, handlerC2, timeout);
            return true;
        }
    }
}
