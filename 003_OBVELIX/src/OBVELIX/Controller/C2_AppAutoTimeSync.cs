/*
 * Keeps the C2 device clock close to the phone clock. update is called on updater passes but acts
 * only on every 30th call. It requests the device time, checks it in UpdateingCheck, and sends the
 * phone time, truncated to the minute, when the difference is at least 5 and under 60 minutes and
 * the other conditions pass. The updateing flag covers the whole request-and-send sequence: it is
 * cleared when the check fails or the send answers, and AppUpdater does not call update while it
 * is set. The nested McuTimeCheck and McuTimeSend classes register as observers on a command and
 * pass each result to a callback.
 */
using OBVELIX.Common;
using OBVELIX.Model.Command;
using OBVELIX.ViewModel;
using OBVELIX.ViewModel.Observer;

namespace OBVELIX.Controller
{
    //---------------------------------------------------
    // C2アプリ時刻合わせ機能 コントローラ
    //---------------------------------------------------
    public class C2_AppAutoTimeSync
    {
        public bool updateing { get; set; } = false;

        private const int DD_CYCLETIME = 30;                // AppUpdaterで2,000ms周期で呼り出されるため、60秒周期にてイベント実施
        private const int CHKVAL_MAX_MINUTE = 60;           // この時間以上異なっている場合、最初の設定として送信をしない
        private const int CHKVAL_MIN_MINUTE = 5;            // この時間未満しか異なっていない場合、差分がほぼ無いので送信しない
        private const int CHKVAL_MIN_YEAR = 2010;           // 機器の年が2010年未満の場合は正常値でないため

        /// <summary>
        /// Phone time captured at construction and overwritten, truncated to the minute, by each
        /// UpdateingCheck; it is both the comparison base and the value sent.
        /// </summary>
        private DateTime AppTime;
        /// <summary>
        /// Counts update calls between checks.
        /// </summary>
        private int Cycle = 0;

        public C2_AppAutoTimeSync()
        {
            AppTime = System.DateTime.Now;
        }

        /// <summary>
        /// アプリの時刻設定を機器に送信するが、
        ///   画面遷移の2,000msecごとに最大60秒周期にて実施する
        /// </summary>
        public void update()
        {
            // Trace: calls 1 to 29 return here, and the 30th resets Cycle to 0 and runs a check,
            // so at the 2 s pace a check happens about once a minute.
            Cycle++;
            if (Cycle < DD_CYCLETIME)
            {
                return;
            }
            Cycle = 0;

            // Stays true until a callback below clears it; AppUpdater skips update meanwhile, so
            // Cycle does not advance while a check is pending.
            updateing = true;

            // さらに、1分に1回程度で機器側の時刻を確認してみて、
            //   機器の年がMIN_YEAR未満の場合は、何もしない。
            //   機器の年以上場合は、以下の判定を実施する。
            //   masterの経過時間が、アプリの経過時間と比べて5分未満、
            //      または60分（1時間）以上の場合は、何もしない。（同期が不要であり、かなり違っていたら不正な可能性有り）
            // ・5分以上経っているのであれば、masterのデータを更新すれば、同期は取れるような気がする...？

            McuTimeCheck mcuTimeChk = new McuTimeCheck();

            Task.Run(() => {
                // 時刻取得リクエストを行います.
                mcuTimeChk.McuTimeGetSend((isSuccess, status) => {
                    Log.dlog($"[C2_AppAutoTimeSync] update ReceiveExecute success={isSuccess}, status={status}");
                    // Any failed condition ends the sequence here without sending.
                    if (!UpdateingCheck(isSuccess, mcuTimeChk))
                    {
                        this.updateing = false;
                        return;
                    }

                    // 経過時間差分が5分未満であれば、設定送信は行わない。
                    // 差分が5分以上60分未満であれば、本設定を送信する。
                    Common.Log.dlog($"[C2_AppAutoTimeSync] update AutoTimeSet!!");
                    // Sends AppTime as set inside UpdateingCheck, not the time at the moment of
                    // sending.
                    AdapterSend(AppTime);

                });
            });
        }

        /// <summary>
        /// 機器に時刻設定データを送信するかを判定する
        /// </summary>
        private bool UpdateingCheck(bool isSuccess, McuTimeCheck mcuTimeChk)
        {
            Common.Log.dlog($"[C2_AppAutoTimeSync] UpdateingCheck ReceiveExecute success={isSuccess}, mcuTimeChk={mcuTimeChk}");
            // A failed time read sends nothing and leaves AppTime unchanged.
            if (!isSuccess)
            {
                return false;
            }
            // Seconds are dropped, so 14:23:47 becomes 14:23:00.
            AppTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

            // C2 Version1は、ここがfalseになるまで最初にデフォルト値の時刻が入って来ているようし、
            // 2010年未満が入って来ているので、それを気にして2010年未満が来なくなるまで何もしない（送信しない）。
            if (mcuTimeChk.MCUTimeNow.Year < CHKVAL_MIN_YEAR)
            {
                return false;
            }

            // The app setting can turn automatic sync off entirely.
            if (!AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate.Enable)
            {
                // ユニット時刻自動表示がOFFなので何もしない
                return false;
            }

            // 消費電力等は、0時0分に0クリアが入っているので、0時0分と23時59分は停止する。
            // しないとクリアをして、0時0分に0クリアし直す。→ 23時59分にクリアが入っているのを0時0分に更新する意味合いでOKにしても良いか？
            // 23時59分は除外予定だったが、イベント発生時刻が、23時59分は、ぎりぎりで0時0分になってしまう。
            if (DateTime.Now.Hour == 0 || DateTime.Now.Hour == 23)
            {
                // 機器送信する0クリアデータが行われるので、0時台と23時台は同期しない。
                return false;
            }

            // AppとMcu時間を比較して、5分未満か60分以上の場合は、更新しない
            TimeSpan deltaTime = mcuTimeChk.MCUTimeNow - AppTime;
            // The absolute difference is truncated toward zero: a device time of 14:30:40 against
            // 14:23:00 gives 7.67 minutes, so 7, which is in range and sends; 4.9 becomes 4 and
            // 60.2 becomes 60, and both are skipped.
            int diffMinutes = (int)Math.Abs(deltaTime.TotalMinutes);
            Common.Log.dlog($"[C2_AppAutoTimeSync] UpdateingCheck unitTimeUpdate Enable mcutime={mcuTimeChk.MCUTimeNow.ToString("yyyy/MM/dd - HH:mm:ss")},now={AppTime.ToString("yyyy/MM/dd - HH:mm:ss")},diff={diffMinutes}");
            // Sends only when the difference is in the half-open range of 5 to under 60 minutes.
            if (diffMinutes >= CHKVAL_MAX_MINUTE || diffMinutes < CHKVAL_MIN_MINUTE)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// アダプタに時刻設定データを送信する
        /// <param name="time">送信する時刻</param>
        /// </summary>
        private void AdapterSend(System.DateTime time)
        {
            Common.Log.dlog($"[C2_AppAutoTimeSync] AdapterSend time={time.ToString("yyyy/MM/dd - HH:mm:ss")}");
            McuTimeSend mcuTimeSend = new McuTimeSend();

            Task.Run(() => {
                // 時刻設定リクエストを行います.
                mcuTimeSend.McuTimeSetSend(time, (isSuccess, status) => {
                    // Cleared whether or not the send succeeded, so the next 30th call can check
                    // again.
                    this.updateing = false;
                    Common.Log.dlog($"[C2_AppAutoTimeSync] AdapterSend ReceiveExecute success={isSuccess}, status={status}");
                    if (isSuccess)
                    {
                        // 特に何もしない, 2024.12.08（Request送信しているので）
                    }
                });
            });
        }


        /// <summary>
        /// Receiver for the time read: it stores the received device time and forwards the result.
        /// </summary>
        private class McuTimeCheck : IObReceiver
        {
            public System.DateTime MCUTimeNow;

            private ResponseHandlerC2 responseHandler { get; set; }
            public delegate void ResponseHandlerC2(bool isSuccess, Common.Constants.CommonCheckStatus status);

            /// <summary>
            /// Kept as a field so ReceiveExecute reads RecvMcuTime from the same command that was
            /// sent.
            /// </summary>
            public C2_AutoTimeSyncCommand command;

            public void McuTimeGetSend(ResponseHandlerC2 handler)
            {
                responseHandler = handler;
                command = new C2_AutoTimeSyncCommand();
                command.addReceiverObserver(this);
                command.sendMCUTimeGet();
            }
            public void ReceiveExecute(bool isSuccess, Constants.CommonCheckStatus status, IObReceiver observer)
            {
                // MCUTimeNow changes only on success; on failure it keeps its earlier value, and
                // UpdateingCheck returns before reading it.
                if (isSuccess)
                {
                    MCUTimeNow = this.command.RecvMcuTime;
                }

                responseHandler?.Invoke(isSuccess, status);
            }
        }
        /// <summary>
        /// Receiver for the time set; it only forwards the result to the callback.
        /// </summary>
        private class McuTimeSend : IObReceiver
        {
            private ResponseHandlerC2 responseHandler { get; set; }
            public delegate void ResponseHandlerC2(bool isSuccess, Common.Constants.CommonCheckStatus status);

            public void McuTimeSetSend(DateTime time, ResponseHandlerC2 handler)
            {
                responseHandler = handler;
                var Command = new C2_AutoTimeSyncCommand();
                Command.addReceiverObserver(this);
                Command.sendChangeClock(time);
            }

            public void ReceiveExecute(bool isSuccess, Constants.CommonCheckStatus status, IObReceiver observer)
            {
                responseHandler?.Invoke(isSuccess, status);
            }
        }
    }
}
