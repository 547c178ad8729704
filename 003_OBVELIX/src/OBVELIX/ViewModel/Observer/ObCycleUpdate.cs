/*
 * Keeps the list of updater observers that a subclass supplies and pushes each status to them on
 * the main thread. Unlike a one-shot receiver list, updaters stay registered until they are
 * removed. After queuing the callbacks, the status drives a shared timeout counter on
 * AppController. Three consecutive timeouts while connected show an alert and arm a static flag.
 * The next timeout seen while disconnected starts the disconnect countdown once. Other statuses
 * reset the counter, except NoCommunicationResponse, which leaves it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.Controller;
using OBVELIX.View;

namespace OBVELIX.ViewModel.Observer
{
    public abstract class ObCycleUpdate
    {
        // すべての開発規約は、サブクラスで記述してください。
        abstract protected List<IObUpdater> UpdaterObservers { get; }
        /// <summary>
        /// Static, so one flag is shared by every subclass instance. It is set when the timeout
        /// count reaches three and consumed by the first timeout that arrives while the adapter
        /// state is DisConnect.
        /// </summary>
        private static bool isDisConnectTimerStart = false;

        // ---------------- 
        // add Observer
        // ----------------
        public void addUpdaterObserver(IObUpdater argObserver)
        {
            lock (UpdaterObservers)
            {
                UpdaterObservers.Add(argObserver);
            }
        }

        // ----------------
        // Delete Observer
        // ----------------
        public void deleteUpdaterObserver(IObUpdater argObserver)
        {
            // List.Remove drops only the first matching entry and does nothing if the updater is
            // absent.
            lock (UpdaterObservers)
            {
                UpdaterObservers.Remove(argObserver);
            }
        }
        /// <summary>
        /// Removes every updater at once, unlike the overload above, which removes one.
        /// </summary>
        public void deleteUpdaterObserver()
        {
            lock (UpdaterObservers)
            {
                UpdaterObservers.Clear();
            }
        }

        // ----------------
        // Notify Observer
        // ----------------
        public void notifyUpdaterObserver(bool isSuccess, CommonCheckStatus status)
        {
            try
            {
                List<IObUpdater> temp = new List<IObUpdater>();
                // The list is copied under the lock so that callbacks and the status handling
                // below run without holding it. The list is not cleared, so updaters keep
                // receiving later notifications.
                lock (UpdaterObservers)
                {
                    UpdaterObservers.ForEach(o =>
                    {
                        temp.Add(o);
                    });
                }

                temp.ForEach(o =>
                {
                    Task.Run(() =>
                    {
                        // Task.Run only queues BeginInvokeOnMainThread, so UpdateExecute always
                        // runs on the UI thread. The counter logic below runs on the calling
                        // thread and may finish before any callback does.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            o.UpdateExecute(isSuccess, status, o);
                        });

                    });

                });

                switch (status)
                {
                    // Resets the timeout counter before raising the pairing notice. The disconnect
                    // flag is left as it is.
                    case CommonCheckStatus.PairingUnsolved:
                        {
                            //----------------
                            // Cカウンター
                            //----------------
                            AppController.GetInstance().ModelUpdateTimeoutCount = 0;
                            // ペアリングエラー(事実上BluetoothLEアダプター異常)を顧客向け文言で通知
                            FoundationPage.PairingUnsolvedNotify();
                        }
                        break;

                    case CommonCheckStatus.TimeOutError:
                        // 要求カウンターのスタートタイミングのチェック
                        switch (AppController.GetInstance().AdapterConnectEnabled)
                        {
                            //----------------
                            // 切断中のタイミング
                            //----------------
                            case AdapterConnectStates.DisConnect:
                                // The countdown starts only if three consecutive timeouts armed
                                // the flag earlier. Clearing the flag stops repeated timeouts
                                // while disconnected from restarting it. The counter is not
                                // touched in this branch.
                                if (isDisConnectTimerStart)
                                {
                                    FoundationPage.DisConnectTimerStart();
                                    isDisConnectTimerStart = false;
                                }
                                break;

                            //----------------
                            // それ以外のタイミング
                            //----------------
                            default:
                                {
                                    //----------------
                                    // 要求カウンター
                                    //----------------
                                    AppController.GetInstance().ModelUpdateTimeoutCount++;
                                    // With the counter at 0, connected timeouts raise it to 1 and
                                    // then 2. The third timeout reaches 3, shows the alert and
                                    // sets the flag. A fourth connected timeout makes it 4, which
                                    // still passes this check, so the alert is shown again.
                                    if (AppController.GetInstance().ModelUpdateTimeoutCount >= 3)
                                    {
                                        //----------------
                                        //3回連続で通信タイムアウトエラーが発生した場合に、「通信不良」アラートを表示する。
                                        //「決定」ボタンをクリックした後、特に画面遷移は行わない。
                                        //----------------
                                        // 通信不良(タイムアウトエラー)を顧客向け文言で通知
                                        FoundationPage.ContinuingTimeoutNotify();

                                        // 切断処理開始までのカウントダウンタイマースタート
                                        isDisConnectTimerStart = true;
                                    }
                                }
                                break;
                        }
                        break;

                    // The counter is neither raised nor reset, so a missing response does not
                    // break a run of consecutive timeouts.
                    case CommonCheckStatus.NoCommunicationResponse:
                        //----------------
                        //Podからの応答無し通知を受けて、何も行わない。
                        //据え置く
                        //----------------
                        break;

                    // Any other status resets the counter to 0. Timeouts must therefore arrive
                    // back to back to reach the limit of 3.
                    default:
                        //----------------
                        //それ以外のステータスが返却された場合、要求カウンター、Cカウンターを0にする。
                        //----------------
                        AppController.GetInstance().ModelUpdateTimeoutCount = 0;

                        break;
                }
            }
            catch (Exception e)
            {
                // Only errors raised on this thread land here. Exceptions thrown inside the queued
                // UpdateExecute calls are not caught.
                Log.exlog(e, "[ObCycleUpdate] notifyUpdaterObserver");
            }
        }

        // property
        public bool updating { get; protected set; } = false;
    }
}
