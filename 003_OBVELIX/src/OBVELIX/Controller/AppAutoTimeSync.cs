/*
 * Reads the connected unit's clock on every 30th call to update and sets it to the app's time when
 * they differ by 5 to 59 whole minutes. The clock is only set when the auto update setting is on,
 * the unit reports its main state enabled and both times fall on the same day of the month. The
 * updateing flag turns on when a check starts and is cleared on every ending path, or by the reply
 * to the set-clock send. McuTimeCheck and McuTimeSend register as observers on an
 * AutoTimeSyncCommand and turn its ReceiveExecute callback into a delegate. The sends run inside
 * Task.Run, so the decision logic runs in whatever context the command calls back on.
 */
using System;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.Model.Command;
using OBVELIX.ViewModel.Observer;
using OBVELIX.View;
using System.Threading.Tasks;



namespace OBVELIX.Controller
{
    /// <summary>
    /// 自動時刻調整機能
    /// 30分ごとに機器の時刻Readを送信する
    /// App時刻との時分を比較して猶予＋機器起動中だったらtimeSetを送信する
    /// </summary>
    public class AppAutoTimeSync
    {
        private const int DD_CYCLETIME = 30; // 30分ごとの送信
        private const int CHKVAL_MAX_MINUTE = 60;
        private const int CHKVAL_MIN_MINUTE = 5;

        /// <summary>
        /// Counts calls to update since the last check.
        /// </summary>
        private int Cycle = 0 ;
        public bool updateing { get; set; } = false;
        private DateTime AppTime;

        public AppAutoTimeSync()
        {
            AppTime = DateTime.Now;
        }

        public void update()
        {
            // Calls 1 to 29 return at once; on the 30th, Cycle reaches 30, resets to 0 and a check
            // starts, so the first check waits for the 30th call rather than the first.
            Cycle++;
            if (Cycle < DD_CYCLETIME)
            {
                return;
            }
            else
            {
                Cycle = 0;
            }

            // Callers can watch this flag while the read, and any set that follows, is pending.
            updateing = true;

            // Each cycle gets a new check object, and the callback below reads its MCUTimeNow and
            // McuState after the reply.
            McuTimeCheck mcuTimeChk = new McuTimeCheck();
            Task.Run(() =>
            {
                mcuTimeChk.McuTimeGetSend((isSuccess, status) =>
                {
                    Log.dlog("[AppAutoTimeSync] update ReceiveExecute success=" + isSuccess.ToString() + ", status=" + status.ToString());

                    if (isSuccess)
                    {
                        if (AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate.Enable)
                        {
                            if (mcuTimeChk.McuState)
                            {
                                // App time is truncated to the minute with seconds set to 0, so
                                // the difference is measured from the start of the current minute.
                                AppTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                                
                                TimeSpan DeltaTime = mcuTimeChk.MCUTimeNow - AppTime;
                                // The absolute value is truncated. If the unit reads 10:07:40
                                // against an app time of 10:00, that is 7.67, so 7, and the clock
                                // is set. If it reads 10:04:59, that is 4 and nothing is sent. A
                                // difference of 60 or more is left alone.
                                int DeltaMin = (int)Math.Abs(DeltaTime.TotalMinutes);
                                Log.dlog("[AppAutoTimeSync] update unitTimeUpdate Enable mcutime=" + mcuTimeChk.MCUTimeNow.ToString("yyyy/MM/dd - HH:mm:ss") + ",now=" + AppTime.ToString("yyyy/MM/dd - HH:mm:ss") + ",diff=" + DeltaMin.ToString());

                                if (DeltaMin < CHKVAL_MAX_MINUTE )
                                {
                                    if (DeltaMin < CHKVAL_MIN_MINUTE)
                                    {
                                        updateing = false;
                                    }
                                    else
                                    {
                                        // Only the day of the month is compared, so a difference
                                        // that spans midnight is skipped.
                                        if (AppTime.Day == mcuTimeChk.MCUTimeNow.Day)
                                        {
                                            Log.dlog("[AppAutoTimeSync] update AutoTimeSet!!");
                                            // updateing stays true here, and the reply handled in
                                            // AdapterSend clears it.
                                            AdapterSend(AppTime);
                                        }
                                        else
                                        {
                                            updateing = false;
                                        }
                                    }
                                }
                                else
                                {
                                    updateing = false;
                                }
                            }
                            else
                            {
                                Log.dlog("[AppAutoTimeSync] MainState NG no update");
                                updateing = false;
                            }
                        }
                        else
                        {
                            updateing = false;
                        }
                    }
                    else
                    {
                        updateing = false;
                    }
                    
                });
            });
        }

        private void AdapterSend(DateTime time)
        {
            Log.dlog("[AppAutoTimeSync] AdapterSend time=" + time.ToString("yyyy/MM/dd - HH:mm:ss"));

            McuTimeSend mcuTimeSend = new McuTimeSend();
            Task.Run(() =>
            {
                mcuTimeSend.McuTimeSetSend(time, (isSuccess, status) =>
                {
                    // The flag is cleared whether the set succeeded or not; a failure is only
                    // logged.
                    updateing = false;

                    Log.dlog("[AppAutoTimeSync] AdapterSend ReceiveExecute success=" + isSuccess.ToString() + ", status=" + status.ToString());
                });
            });
        }

        /// <summary>
        /// Keeps the command and handler so that ReceiveExecute can copy the received clock and
        /// main state out of the command before calling back.
        /// </summary>
        private class McuTimeCheck : IObReceiver
        {
            public DateTime MCUTimeNow;
            public bool McuState;

            public void McuTimeGetSend(ResponseHandler handler)
            {
                this.responseHandler = handler;

                //通信 Start
                command = new AutoTimeSyncCommand();
                command.addReceiverObserver(this);
                command.sendMCUTimeGet();
            }

            public delegate void ResponseHandler(bool isSuccess, CommonCheckStatus status);
            public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
            {
                if (isSuccess == true)
                {
                    // On failure these fields keep their previous values, and update does not read
                    // them in that case.
                    MCUTimeNow = command.RecvMcuTime;
                    McuState = command.isMainStateEnable;
                }

                responseHandler?.Invoke(isSuccess, status);
            }

            private ResponseHandler responseHandler { get; set; }
            //受信する別途処理モデル
            public AutoTimeSyncCommand command;

        }

        /// <summary>
        /// Passes the set-clock reply straight to the handler without inspecting it.
        /// </summary>
        private class McuTimeSend : IObReceiver
        {
            public void McuTimeSetSend(DateTime time, ResponseHandler handler)
            {
                this.responseHandler = handler;

                //通信 Start
                AutoTimeSyncCommand command = new AutoTimeSyncCommand();
                command.addReceiverObserver(this);
                command.sendChangeClock(time);
            }

            public delegate void ResponseHandler(bool isSuccess, CommonCheckStatus status);
            public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
            {
                responseHandler?.Invoke(isSuccess,status);
            }

            private ResponseHandler responseHandler { get; set; }
        }
    }


}
