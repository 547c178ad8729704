/*
 * Watches whether the paired adapter is still connected and, when it is not, runs one reconnect
 * attempt at a time in the background. AdapterReconnectCheck is polled by AppUpdater and sends a
 * detection request through the nested AdapterReconnect receiver. Once the adapter is detected, it
 * blocks in AdapterReconnectAfterCheck until a follow-up connection check ends without a timeout,
 * or times out twice. The outcome is written to shared AppController state (AdapterConnectEnabled,
 * ModelUpdatePaused, ModelUpdateTimeoutCount), and failures show dialogs on the main thread. The
 * reconnectCheck guard stays set from the start of an attempt until AdapterReconnectCheckComplete
 * runs, which on the detection-error and timeout paths happens only when the user closes the
 * resulting dialog, or at once when no dialog is shown. AdapterReconnectC2 is a separate,
 * synchronous path for C2 adapters.
 */
using OBVELIX.Common;
using OBVELIX.Model.Command;
using OBVELIX.Resource;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Command;
using OBVELIX.ViewModel.Observer;

namespace OBVELIX.Controller {

    //---------------------------------------------------
    // アダプタ再接続 コントローラ
    //---------------------------------------------------
    public class AppReConnecter {

        /// <summary>
        /// Instance-level guard that is true while a reconnect attempt is in flight, so repeated
        /// polls return false without launching another attempt; only AdapterReconnectCheckComplete
        /// clears it.
        /// </summary>
        private bool reconnectCheck = false;

        /// <summary>
        /// Static, so shared by all instances: true lets the next pairing error on the paired Wi-Fi
        /// show the disconnect dialog; it is cleared once either error dialog is shown and set
        /// again after a successful reconnect, limiting the notice to one showing until then.
        /// </summary>
        private static bool bPairingErrDisp = true;

        /// <summary>
        /// 画面で再接続をしない画面か
        /// </summary>
        /// <param name="cur"></param>
        /// <returns></returns>
        private bool checkExcludeScreen(Constants.PageName cur = Constants.PageName.Non)
        {
            bool bRet = false;
            // Only the pairing-settings page is excluded; any other page, including the default
            // Non, yields false so reconnecting proceeds.
            switch (cur)
            {
                case Constants.PageName.AppPairingSetting:      // ペアリング設定画面
                    bRet = true;
                    break;
            }

            return bRet;
        }

        /// <summary>
        /// アダプタ再接続チェック
        /// </summary>
        public bool AdapterReconnectCheck(Constants.PageName cur = Constants.PageName.Non)
        {
            // Returning true here means "carry on as connected", so the updater runs its normal
            // updates when no pairing has been done.
            if (!Model.Telegram.Adapter.Pairing.Complete) {
                // ペアリング実施していなければ、何もしない。
                return true;
            }

            if (checkExcludeScreen(cur)) {
                return true;
            }

            // The result tells AppUpdater.ModelUpdate whether to continue: false makes it skip
            // every other update for this pass.
            if (AppController.GetInstance().AdapterConnectEnabled == Constants.AdapterConnectStates.Connected)
            {
                return true;
            } else
            {
                Log.dlog($"[AppReConnecter] AdapterReconnectCheck reconnectCheck={reconnectCheck}");
                // Only the first poll after a disconnect starts an attempt; later polls during the
                // attempt fall through to return false.
                if (!reconnectCheck)
                {
                    reconnectCheck = true;
                    Log.dlog($"[AppReConnecter] AdapterReconnectCheck reconnectCheck Start");

                    // The attempt runs off the calling thread so the updater loop is not held up;
                    // its result arrives later through the callback passed to Reconnect.
                    Task.Run(() =>
                    {
                        // 接続確認開始
                        var Command = new AdapterReconnect();
                        // Each handled status sets AdapterConnectEnabled; Connected is set only
                        // when the follow-up check does not end in a timeout.
                        Command.Reconnect((isSuccess, status) => {
                            Log.dlog($"[AppReConnecter] AdapterReconnectCheck ReceiveExecute success={isSuccess}, status={status}");

                            switch (status)
                            {
                                case Constants.CommonCheckStatus.DeviceDetectionComplete:
                                    // アダプタ検出完了した場合
                                    if (AdapterReconnectAfterCheck())
                                    {
                                        // Resuming model updates and zeroing the timeout count put
                                        // the updater back on its normal path from its next pass.
                                        AppController.GetInstance().ModelUpdatePaused = false;
                                        AppController.GetInstance().AdapterConnectEnabled = Constants.AdapterConnectStates.Connected;
                                        AppController.GetInstance().ModelUpdateTimeoutCount = 0;
                                        Log.dlog($"[AppReConnecter] AdapterConnectEnabled = Connected");
                                        bPairingErrDisp = true;     // 次にペアリング通信エラー頃合いにダイアログが表示されるように
                                    } else
                                    {
                                        // A detected adapter that still fails the follow-up check,
                                        // with two timeouts in a row, is handled like a reconnect
                                        // timeout.
                                        AppController.GetInstance().AdapterConnectEnabled = Constants.AdapterConnectStates.DisConnect;
                                        Log.dlog($"[AppReConnecter] AdapterConnectEnabled = DisConnect （再接続のアダプタ検出後チェックでタイムアウト）");
                                        PairingError();
                                    }
                                    // Runs for both outcomes, so on the failure branch the guard
                                    // clears right away while PairingError's dialog may still be
                                    // pending; that dialog's own completion call later just sets
                                    // the flag false again.
                                    AdapterReconnectCheckComplete();
                                    break;
                                case Constants.CommonCheckStatus.DeviceDetectionError:
                                    // アダプタ検出が再接続時のペアリング時と違った場合、ダイアログ表示し、再度ペアリングへ移行する
                                    AppController.GetInstance().AdapterConnectEnabled = Constants.AdapterConnectStates.DisConnect;
                                    Log.dlog($"[AppReConnecter] AdapterConnectEnabled = DisConnect （再接続のペアリングしたアダプタ以外検出）");
                                    // The guard stays set until the user answers the
                                    // pairing-change dialog, so no new attempt starts while it is
                                    // open.
                                    PairingChange();
                                    break;
                                // A timeout during detection itself skips the follow-up check and
                                // goes straight to the error dialogs, whose paths release the
                                // guard.
                                case Constants.CommonCheckStatus.TimeOutError:
                                    AppController.GetInstance().AdapterConnectEnabled = Constants.AdapterConnectStates.DisConnect;
                                    Log.dlog($"[AppReConnecter] AdapterConnectEnabled = DisConnect （再接続のタイムアウト）");
                                    PairingError();
                                    break;
                                // Unknown statuses leave AdapterConnectEnabled unchanged and only
                                // release the guard, so the next poll starts a fresh attempt.
                                default:
                                    Log.errlog($"[AppReConnecter] AdapterReconnectCheck Uncontrolled status={status}");
                                    AdapterReconnectCheckComplete();
                                    break;
                            }
                        });
                    });
                }
                // 再接続中の場合は、AdapterConnectEnabled != Connected で何もしない
                return false;
            }
        }
        /// <summary>
        /// 再接続コルーチン
        /// </summary>
        public void AdapterReconnectC2()
        {
            // Unlike the non-C2 check, this runs synchronously on each C2 updater pass, has no
            // in-flight guard and shows no error dialog.
            if (!Model.Telegram.C2_Adapter.Pairing.Complete) {
                // ペアリング実施していなければ、何もしない。
                return;
            }

            // すでに再接続済みの場合は、何もしない
            if (AppController.GetInstance().AdapterConnectEnabled == Constants.AdapterConnectStates.Connected)
            {
                return;
            }

            // 再接続の更新を行いたいので、処理は通す
            AppController.GetInstance().ModelUpdatePaused = false;

            // V2H接続対応
            if (!Model.Telegram.C2_Adapter.getConnectV2H()) {
                // When getConnectV2H reports false, updates are already unpaused but the state
                // stays not connected, so this path runs again on the next pass.
                return;
            }

            ReConnectedC2();
        }

        /// <summary>
        /// 再接続完了
        /// </summary>
        private void ReConnectedC2()
        {
            // Marks the C2 adapter connected and zeroes ModelUpdateTimeoutCount.
            AppController.GetInstance().AdapterConnectEnabled = Constants.AdapterConnectStates.Connected;
            AppController.GetInstance().ModelUpdateTimeoutCount = 0;

            // Dialog close
            var CurDlg = FoundationPage.getShowingDialog();
            // Only a showing C2_NotifyHyperLinkDialog whose title equals the localized get-timeout
            // title is closed; other dialogs stay open. With no dialog showing, the
            // null-conditional makes the type test false.
            if (CurDlg?.GetType() == typeof(C2_NotifyHyperLinkDialog) &&
                (CurDlg?.TitleText.CompareTo(lang_id.getTextID("IDS_C2_DLGERROR_GET_TIMEOUT_TITLE")) == 0))
            {
                FoundationPage.closeDialog();
            }

            // Also clears reconnectCheck, the guard used by AdapterReconnectCheck.
            AdapterReconnectCheckComplete();
        }

        /// <summary>
        /// ペアリング変更
        /// </summary>
        private void PairingChange()
        {
            // UI work is marshalled to the main thread because this is reached from the background
            // reconnect callback.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Hides the TYPE1 loading indicator and closes any open dialog before the
                // confirmation is shown.
                FoundationPage.DispLoading(false, Constants.LoadingReq.TYPE1);
                FoundationPage.closeDialog();

                // Declared before assignment so the cancel lambda reads CancelRequired from this
                // same dialog instance.
                ConfirmDialog dialog = null;
                dialog = DialogCreater.CreateConfirmDialog(DialogCreater.ConfirmDialogTypes.PairingChangeConfirm);
                // Either answer releases the reconnect guard; Yes also leads to the initial
                // pairing screen.
                dialog.YesCommand = new ActionNoReturnNoParams(() => {
                    FoundationPage.showInitialParingAndCloseDialog();
                    AdapterReconnectCheckComplete();
                });
                dialog.CancelCommand = new ActionNoReturnNoParams(() => {
                    if (dialog.CancelRequired)
                    {
                        FoundationPage.closeDialog();
                    }
                    AdapterReconnectCheckComplete();
                });
                // With CancelRequired set, the cancel handler closes the dialog itself before
                // releasing the guard.
                dialog.CancelRequired = true;

                FoundationPage.showDialog(dialog);
            });
        }

        /// <summary>
        /// ペアリングエラー
        /// </summary>
        private void PairingError()
        {
            // Runs on the main thread; every branch below ends in AdapterReconnectCheckComplete,
            // either at once or from a dialog command.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                FoundationPage.DispLoading(false, Constants.LoadingReq.TYPE2);

                // With no current page there is nowhere to show a dialog, so the guard is released
                // at once.
                if (FoundationPage.nowPage == Constants.PageName.Non)
                {
                    AdapterReconnectCheckComplete();
                }
                else
                {
                    // Compares the paired Wi-Fi SSID with the current network: a match shows the
                    // disconnect notice, a mismatch asks the user to switch Wi-Fi.
                    if (Model.Telegram.Adapter.Pairing.WiFiSsid.Equals(WifiConnect.GetInstance().getNetworkInfo().SSID))
                    {
                        // Skipped when an error dialog was already shown since the last successful
                        // reconnect; then only the guard is released.
                        if (bPairingErrDisp)
                        {
                            NotifyDialog dialog = DialogCreater.CreateNotifyDialog(DialogCreater.NotifyDialogTypes.AdapterDisConnectNotify, "");
                            dialog.CancelCommand = new ActionNoReturnNoParams(() => {
                                if (dialog.CancelRequired)
                                {
                                    FoundationPage.closeDialog();
                                }
                                AdapterReconnectCheckComplete();
                            });
                            dialog.CancelRequired = true;

                            FoundationPage.showDialog(dialog);

                            // 一度表示したので、次は表示しない
                            bPairingErrDisp = false;
                        }
                        else
                        {
                            AdapterReconnectCheckComplete();
                        }
                    }
                    else
                    {
                        // Wi-Fiを切り替えてくださいのダイアログ表示
                        ConfirmDialog dialog = DialogCreater.CreateConfirmDialog(DialogCreater.ConfirmDialogTypes.AdapterLostConfirm);
                        // Both choices release the guard; Yes also closes the dialog and opens the
                        // system Wi-Fi settings after the guard is cleared.
                        dialog.CancelCommand = new ActionNoReturnNoParams(() =>
                        {
                            if (dialog.CancelRequired)
                            {
                                FoundationPage.closeDialog();
                            }
                            AdapterReconnectCheckComplete();
                        });
                        dialog.YesCommand = new ActionNoReturnNoParams(() =>
                        {
                            FoundationPage.closeDialog();
                            AdapterReconnectCheckComplete();
                            WifiConnect.GetInstance().openWifiSetting();
                        });
                        dialog.CancelRequired = true;
                        FoundationPage.showDialog(dialog);

                        // 一度表示したので、次は表示しない
                        bPairingErrDisp = false;
                    }
                }
            });
        }

        /// <summary>
        /// アダプタ再接続チェック完了
        /// </summary>
        private void AdapterReconnectCheckComplete()
        {
            // The only place that clears reconnectCheck; every path of an attempt must reach it,
            // or AdapterReconnectCheck keeps returning false without starting a new attempt.
            reconnectCheck = false;
            Log.dlog("[AppReConnecter] AdapterReconnectCheck reconnectCheck Complete.");
        }

        /// <summary>
        /// アダプタ検出し、機器状態を再度取得し切れるかを検出する
        /// </summary>
        /// <returns></returns>
        private bool AdapterReconnectAfterCheck()
        {
            // Written by the callback before telEnd is set, so the switch below reads the status
            // of the latest check.
            Constants.CommonCheckStatus RetStatus = Constants.CommonCheckStatus.Non;

            bool Conti = true;
            // Retry counters: up to 10 PairingUnsolved retries and one timeout retry; a
            // PairingUnsolved result zeroes the timeout count.
            int PairingUnsolvedCount = 0;
            int TimeOutCount = 0;
            Log.dlog("[AppReConnecter] AdapterReconnectAfterCheck start");
            // Blocks the calling thread, the detection callback, for the whole retry sequence,
            // with one second between retries.
            while (Conti)
            {
                bool telEnd = false;
                Log.dlog($"[AppReConnecter] AdapterReconnectAfterCheck retry cnt=({PairingUnsolvedCount}, {TimeOutCount})");

                // 時間がかかるが、ユニットとの通信の疎通確認を確認する
                // 接続確認開始
                var Command = new AdapterReconnect();
                // A new receiver and command per iteration, so each callback belongs to a single
                // check.
                Command.ReconnectAfter((isSuccess, status) => {
                    Log.dlog($"[AppReConnecter] AdapterReconnectAfterCheck ReceiveExecute success={isSuccess}, status={status}");
                    RetStatus = status;
                    telEnd = true;
                    Log.dlog($"[AppReConnecter] AdapterReconnectAfterCheck reconnectCheck status={status}");
                });

                Log.dlog($"[AppReConnecter] AdapterReconnectAfterCheck RspWait Start");
                // Polls telEnd every 10 ms and waits synchronously until the callback has fired.
                Task.Run(() => {
                    for (; ; )
                    {
                        System.Threading.Tasks.Task.Delay(10).Wait();
                        if (telEnd)
                        {
                            break;
                        }
                    }
                }).Wait();
                Log.dlog($"[AppReConnecter] AdapterReconnectAfterCheck RspWait End");

                // Example: eleven PairingUnsolved results in a row stop the loop with
                // PairingUnsolvedCount 11 and return true; TimeOutError, a one-second wait, then
                // TimeOutError again stops it and returns false. A status not listed here leaves
                // Conti true, so the check is resent at once.
                switch (RetStatus)
                {
                    // Non and CanStoppage end the loop and count as success.
                    case Constants.CommonCheckStatus.Non:
                    case Constants.CommonCheckStatus.CanStoppage:
                        Conti = false;
                        break;
                    case Constants.CommonCheckStatus.PairingUnsolved:
                        PairingUnsolvedCount++;
                        if (PairingUnsolvedCount > 10)
                        {
                            Conti = false;
                        }
                        else
                        {
                            System.Threading.Tasks.Task.Delay(1000).Wait();
                            // Resetting here means two timeouts must come back to back, with no
                            // PairingUnsolved between them, to fail.
                            TimeOutCount = 0;
                        }

                        break;
                    case Constants.CommonCheckStatus.TimeOutError:
                        TimeOutCount++;
                        // A TimeOutCount of 1 retries after a second; 2 stops.
                        if (TimeOutCount > 1)
                        {
                            Conti = false;
                        }
                        else
                        {
                            System.Threading.Tasks.Task.Delay(1000).Wait();
                        }
                        break;
                }
            }
            Log.dlog($"[AppReConnecter] AdapterReconnectAfterCheck End");
            // Only a final timeout counts as failure; giving up after the PairingUnsolved limit
            // still returns true.
            return RetStatus != Constants.CommonCheckStatus.TimeOutError;
        }

        /// <summary>
        /// ネットワーク変更通知
        /// </summary>
        /// <param name="netInfo">ネットワーク情報</param>
        public static void NetworkChangeNotify(DataModel.NetworkInfoData netInfo)
        {
            // The first call only records the network info; later calls replace the stored value
            // only when Equals reports a difference.
            if (networkInfoDataBefore == null) {
                networkInfoDataBefore = netInfo;
                return;
            }
            if (!networkInfoDataBefore.Equals(netInfo)) {
                networkInfoDataBefore = netInfo;
            } else {
                return;
            }
        }

        /// <summary>
        /// 再接続用クラス
        /// </summary>
        private class AdapterReconnect : IObReceiver
        {
            /// <summary>
            /// Holds one handler per instance, and each Reconnect or ReconnectAfter call replaces
            /// it; AdapterReconnectAfterCheck creates a new instance per retry.
            /// </summary>
            private ResponseHandler responseHandler { get; set; }
            public delegate void ResponseHandler(bool isSuccess, Common.Constants.CommonCheckStatus status);
            /// <summary>
            /// Registers this object as observer before sending, so the detection result comes back
            /// through ReceiveExecute.
            /// </summary>
            public void Reconnect(ResponseHandler handler)
            {
                responseHandler = handler;
                var Command = new ConnectSettingCommand();
                Command.addReceiverObserver(this);
                Command.sendDetectionReconnect();
            }
            /// <summary>
            /// Same pattern as Reconnect, but sends the connection check used by
            /// AdapterReconnectAfterCheck.
            /// </summary>
            public void ReconnectAfter(ResponseHandler handler)
            {
                responseHandler = handler;
                var Command = new ConnectSettingCommand();
                Command.addReceiverObserver(this);
                Command.sendConnectCheck();
            }
            /// <summary>
            /// Forwards the result unchanged; the observer argument is not used.
            /// </summary>
            public void ReceiveExecute(bool isSuccess, Constants.CommonCheckStatus status, IObReceiver observer)
            {
                responseHandler?.Invoke(isSuccess, status);
            }
        }

        /// <summary>
        /// Static last-seen network info for NetworkChangeNotify; null until its first call.
        /// </summary>
        private static DataModel.NetworkInfoData networkInfoDataBefore = null;


    }
}
