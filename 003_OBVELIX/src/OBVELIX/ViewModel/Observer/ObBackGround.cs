/*
 * Keeps the list of receiver observers that a subclass supplies and notifies each of them once. A
 * notification copies the list and empties it while holding the lock, then runs every callback on
 * the thread pool. A receiver must therefore register again to hear the next notification. Each
 * receiver gets itself as the third argument.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel.Observer
{
    public abstract class ObBackGround
    {
        // すべての開発規約は、サブクラスで記述してください。
        abstract protected List<IObReceiver> ReceiverObservers { get; }

        // ----------------
        // add Observer
        // ----------------
        public void addReceiverObserver(IObReceiver argObserver)
        {
            lock (ReceiverObservers)
            {
                ReceiverObservers.Add(argObserver);
            }
        }

        // ----------------
        // delete Observer
        // ----------------
        public void deleteReceiverObserver()
        {
            lock (ReceiverObservers)
            {
                ReceiverObservers.Clear();
            }
        }

        // ----------------
        // notify Observer
        // ----------------
        public void notifyReceiverObserver(bool isSuccess, CommonCheckStatus status)
        {
            try
            {
                List<IObReceiver> temp = new List<IObReceiver>();
                // The list is copied and cleared under one lock, so each registered receiver is
                // notified at most once. The nested lock taken by deleteReceiverObserver is
                // allowed because Monitor locks can be re-entered on the same thread. Receivers
                // added during the callbacks go into the emptied list and wait for the next
                // notification.
                lock (ReceiverObservers)
                {
                    ReceiverObservers.ForEach(o =>
                    {
                        temp.Add(o);
                    });
                    // 更新時には一度observerを削除する
                    this.deleteReceiverObserver();
                }

                temp.ForEach(o =>
                {
                    // The tasks are not awaited, so an exception thrown inside ReceiveExecute is
                    // not caught by the handler below.
                    Task.Run(() =>
                    {
                        o.ReceiveExecute(isSuccess, status, o);
                    });
                });
            }
            catch (Exception e)
            {
                Log.exlog(e, "[ObBackGround] notifyReceiverObserver");
            }
        }
    }
}
