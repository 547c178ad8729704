/*
 * Finds adapters on the local network, confirms which of them are the expected unit, and reports
 * the result to the observers registered on the base class. sendDetection starts a multicast
 * search. The timeout status delivered to the multicast callback starts a broadcast search, and
 * the broadcast callback's timeout leads to CollectSearchResult. An empty result raises a timeout
 * dialog and searches again at once; a non-empty one sends a connection check to every address
 * found, waits two seconds and reports the filtered list through CheckConnectC2Model.
 * checkConnectPrevAdapter instead checks only the address saved from the previous pairing, and all
 * lists, tasks and flags are static, so every instance shares one search state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.Controller;
using OBVELIX.Model.Telegram;
using OBVELIX.View;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Observer;

namespace OBVELIX.Model.Command
{
    /// <summary>
    /// Responses arrive through callbacks bound to the instance that sent each request, but the
    /// data they write is static, so two instances running at once write their results into the
    /// same lists.
    /// </summary>
    class C2_ConnectSettingCommand : C2_RequestModelBase
    {
        // 検索にヒットしたアダプタの情報
        protected static List<C2_AdapterInfo> AdapterInfoList = new List<C2_AdapterInfo>();
        // 接続できるアダプタの情報
        protected static List<C2_AdapterInfo> AdapterC2InfoList = new List<C2_AdapterInfo>();
        // 検索タスク
        protected static Task TimerTaskMulticast = null;

        /// <summary>
        /// Runs CollectSearchResult after the broadcast phase times out.
        /// </summary>
        protected static Task TimerTaskBroadcast = null;
        // 確認タスク
        protected static Task TimerTaskCheckConnect = null;
        // タイムアウトダイアログ制御タスク
        protected static Task TimeoutDialogTask = null;
        // 検索リトライ回数
        protected static int SearchRetryCount = 0;
        // タイムアウトダイアログ制御for入力OK
        private static bool TimeoutDialogClosingFlag = false;
        // タイムアウトダイアログのボタン有効・無効for入力OK
        private static bool SearchRunning = false;

        public void sendDetection()
        {
            Log.dlog("[C2_ConnectSettingCommand] sendDetection");
            // A call made while a search or check is in progress returns without sending anything
            // and without notifying the observers.
            if (SearchRunning)
            {// 検索中なら起動しない
                return;
            }
            SearchRunning = true;
            // マルチキャスト、接続開始
            C2_Adapter.startMultiSocketContinueListen();
            // The candidate list is cleared only here, so results from the broadcast phase are
            // added to the multicast results rather than replacing them.
            AdapterInfoList.Clear();
            // The callback adds one adapter per acknowledged packet and treats a timeout status as
            // the end of this phase.
            C2_AdapterSender.GetInstance().searchAdapterConnect(1, this.response_sendDetection_multicast);

            return;
        }
        /// <summary>
        /// Runs on TimerTaskMulticast after the multicast phase times out. Listening is restarted
        /// here because the multicast callback stopped it just before starting this task.
        /// </summary>
        private void sendDetection_Broadcast()
        {
            Log.dlog("[C2_ConnectSettingCommand] sendDetection_Broadcast");
            C2_Adapter.startMultiSocketContinueListen();
            C2_AdapterSender.GetInstance().searchAdapterConnect(2, this.response_sendDetection_broadcast);

        }

        /// <summary>
        /// Runs on TimerTaskBroadcast once the broadcast phase times out. It picks one of three
        /// outcomes from the candidate list and the stop flag: found adapters go on to
        /// checkConnectAdapter, an empty list with the stop flag set returns to the model selection
        /// page, and any other empty list shows the timeout dialog and searches again.
        /// </summary>
        private void CollectSearchResult()
        {
            Log.dlog("[C2_ConnectSettingCommand] CollectSearchResult");
            if (AdapterInfoList.Count == 0)
            {
                if (!TimeoutDialogClosingFlag)
                {
                    // タイムアウトダイアログをタスクで立ち上げる
                    if ((TimeoutDialogTask == null) || (TimeoutDialogTask.Status != TaskStatus.Running))
                    {
                        TimeoutDialogTask = Task.Run(() =>
                        {
                            CustomViewDialog dialog = DialogCreater.CreateTimeoutHyperlinkDialog(
                                "IDS_C2_DLGERROR_SEARCH_TIMEOUT_TITLE",    // 接続できませんでした
                                "IDS_C2_DLGERROR_SEARCH_TIMEOUT1",         // DC1001-XGM8-666-Nを接続する場合は
                                "IDS_C2_DLGERROR_SEARCH_TIMEOUT_LINK",      // こちら
                                "IDS_C2_DLGERROR_SEARCH_TIMEOUT2",         // へアクセスしてください。
                                "IDS_C2_DLGERROR_SEARCH_STOP",             // 検索を中止する
                                () =>
                                {
                                    Log.dlog("[C2_NotifyHyperLinkDialog] Connect Timeout push OK");
                                    
                               }
                            );
                            // CancelRequired tells which button closed the dialog. Stopping closes
                            // the dialog and sets the stop flag so the next empty result leaves
                            // the search. Continuing clears the dialog state and SearchRunning,
                            // which also ends the wait loop below. Either way the loading
                            // indicator is shown again, because it was hidden when the dialog
                            // appeared.
                            dialog.CancelCommand = new ViewModel.Command.ActionNoReturnNoParams(() =>
                               {
                                   // ダイアログを閉じるを実行し、次に検索処理の続行or中止を行う
                                   // dialogの中身確認
                                   if (dialog.CancelRequired)
                                   {// 検索中止
                                       FoundationPage.closeDialog();
                                       TimeoutDialogClosingFlag = true;
                                   }
                                   else
                                   {// 継続
                                       TimeoutDialogTask = null;
                                       TimeoutDialogClosingFlag = false;
                                       SearchRunning = false;
                                   }
                                   FoundationPage.DispLoading(true, Constants.LoadingReq.NONE);
                               });
                            FoundationPage.showDialog(dialog);
                            FoundationPage.DispLoading(false, Constants.LoadingReq.NONE);

                            // Keeps this task in the Running state until the user stops the
                            // search or the search state is reset (a unit found, or continue),
                            // which is what the Running check above relies on.
                            while (!TimeoutDialogClosingFlag && TimeoutDialogTask != null)
                            {// ダイアログが閉じられるまで待機
                                Task.Delay(1).Wait();
                            }

                        });

                    }
                    // リトライ回数
                    if ((TimeoutDialogTask != null))
                    {
                        // The retry starts right after the dialog task is launched, without
                        // waiting for the user, so searching repeats in the background while the
                        // dialog is shown. SearchRunning is cleared first because sendDetection
                        // would otherwise return at its guard.
                        SearchRetryCount += 1;

                        // 再検索
                        SearchRunning = false;
                        // ダイアログを継続で閉じた場合はリトライ拠点から
                        sendDetection();
                    }
                }
                else
                {// 新検索押下

                    // The stop flag was set by the dialog's stop action, so this empty result ends
                    // the search. The model selection page is reloaded and all search state is
                    // reset so that a later sendDetection starts fresh.
                    FoundationPage.reloadView(PageName.C2_SelectConnectModels);

                    TimeoutDialogTask = null;
                    TimeoutDialogClosingFlag = false;
                    SearchRunning = false;
                }
            }
            else
            {// アダプタ情報受領終了
                // ダイアログ鎮火
                FoundationPage.closeDialog();


                // Clearing TimeoutDialogTask ends the wait loop of a dialog task still running
                // from an earlier empty result. Clearing the stop flag keeps a stop chosen earlier
                // from carrying into the next search.
                TimeoutDialogTask = null;
                TimeoutDialogClosingFlag = false;
                // The search stays running through the connection check; CheckConnectC2Model ends it.
                SearchRunning = true;

                // Runs on the broadcast phase task thread, which checkConnectAdapter then blocks
                // while it sends the checks.
                checkConnectAdapter();
            }
        }
        /// <summary>
        /// Sends one connection check per candidate and collects the qualifying replies in
        /// AdapterC2InfoList through response_checkConnect. The result is taken after a fixed wait
        /// rather than by counting replies, so replies that have not arrived by the end of the wait
        /// are not in the reported list.
        /// </summary>
        private void checkConnectAdapter()// 接続先確認
        {
            Log.dlog("[C2_ConnectSettingCommand] checkConnectAdapter");
            C2_Adapter.startSocketContinueListen();
            AdapterC2InfoList.Clear();//前のやつを削除する
            // アダプタリストに存在する機器全てに対して行う
            // そうしないとリストから削除されるので
            // 検索を停止する＝１台ないということでから・・・
            foreach (C2_AdapterInfo info in AdapterInfoList)
            {
                C2_AdapterSender.GetInstance().CheckAdapterConnect(info.ip_address,info.seoj_instancecode,info.deoj_instancecode ,response_checkConnect);
                // With n candidates the sends alone hold this thread for n × 120 ms; for example,
                // 3 adapters take 360 ms before the wait task starts.
                Task.Delay(120).Wait();
            }

            // If a previous check task is still in its wait, no new one is started, and that
            // earlier task reports the list this call has just cleared and refilled.
            if ((TimerTaskCheckConnect == null) || (TimerTaskCheckConnect.Status != TaskStatus.Running))
            {
                TimerTaskCheckConnect = Task.Run(() =>
                {
                    // 待つ時間は適当にとる
                    Task.Delay(2000).Wait();

                    // 各種タイマタスクを停止する
                    C2_Adapter.stopSocketContinueListen();


                    // Listening stops only after the wait, so replies within the two seconds still
                    // reach response_checkConnect; whatever the list holds at this point is what
                    // the observers receive.
                    CheckConnectC2Model();
                });
            }

        }
        /// <summary>
        /// コネクトタスク終了時に呼ばれます
        /// </summary>
        /// 
        private void CheckConnectC2Model(CommonCheckStatus status = CommonCheckStatus.ConnectAdapterComplete)
        {
            // Reports success with the given status whatever the list holds, including an empty
            // list or a failure status passed in by response_checkPrevConnect, so observers must
            // read getAdapterInfoList and the status to tell outcomes apart. SearchRunning is
            // cleared last so that the next sendDetection can run.
            Log.dlog("[C2_ConnectSettingCommand] CheckConnectC2Model");
            foreach (C2_AdapterInfo info in AdapterC2InfoList)
            {
                Log.dlog("[C2_ConnectSettingCommand] connect product list addr: " + info.ip_address + " serial: " + info.serial_number);
            }
            notifyLoadingObserver();
            notifyReceiverObserver(true, status);

            SearchRunning = false;

        }
        /// <summary>
        /// Skips the search and checks only the address saved from the last pairing, using 0 for
        /// both instance codes. Both lists are cleared first so the result reflects only this
        /// check, and SearchRunning is neither checked nor set here.
        /// </summary>
        public void checkConnectPrevAdapter()
        {
            Log.dlog("[C2_ConnectSettingCommand] checkConnectPrevAdapter");
            AdapterInfoList.Clear();
            AdapterC2InfoList.Clear();

            String ipAddress = OBVELIX.Controller.AppController.GetInstance().SavedData.Pairing.AdapterIpAddress;
            C2_AdapterSender.GetInstance().CheckAdapterConnect(ipAddress,0,0, this.response_checkPrevConnect);

        }


        /**
* 応答を処理
*
* @param packet パケット
*/
        protected override void response(C2_Packet packet)
        {
            // The generic path: the common receiver processing produces the status, which goes
            // straight to the observers, and a null packet counts as a timeout.
            Log.dlog("[C2_ConnectSettingCommand] response");
            BasicResponseProces(packet);
            return;
        }

        /// <summary>
        /// Handles every packet of the first search phase. A timeout ends the phase: multicast
        /// listening stops and the broadcast phase starts on a pool task, unless a task from an
        /// earlier timeout is still running. Acknowledged packets add their sender; any other
        /// status is only logged.
        /// </summary>
        protected void response_sendDetection_multicast(C2_Packet packet)
        {
            Log.dlog("[C2_ConnectSettingCommand] response_sendDetection_multicast");

            bool isSuccess = true;
            CommonCheckStatus returnStatus = CommonCheckStatus.Non;//ここで、何らかの判定をする
            C2_AdapterReceiver.GetInstance().CommonRespnseProcess(packet, out isSuccess, out returnStatus);

            if (returnStatus == CommonCheckStatus.TimeOutError)
            {// 検知スリープタスクで成功を返す
                if ((TimerTaskMulticast == null) || (TimerTaskMulticast.Status != TaskStatus.Running))
                {
                    C2_Adapter.stopMultiSocketContinueListen();
                    // 検知スリープ
                    TimerTaskMulticast = Task.Run(() =>
                    {
                        // ブロードキャストで探す
                        sendDetection_Broadcast();
                    });
                }
                return;
            }
            else if (returnStatus != CommonCheckStatus.C2_AckResponse)
            {// 想定しないパケット
                Log.dlog("[C2_ConnectSettingCommand] response_sendDetection_multicast not target isSuccess:" + isSuccess + " returnStatus:" + returnStatus);
                return;
            }
            // Byte 2 of the SEOJ and DEOJ is kept as each object's instance code and is later sent
            // back in the connection check.
            AddAdapterInfoList(packet.ipAddress, packet.seoj[2], packet.deoj[2]);//一つ一つ順番に結果を格納する

        }

        /// <summary>
        /// Handled like the multicast callback, except that a timeout here closes the whole search
        /// by running CollectSearchResult, after stopping the listener that sendDetection_Broadcast
        /// restarted.
        /// </summary>
        protected void response_sendDetection_broadcast(C2_Packet packet)
        {
            Log.dlog("[C2_ConnectSettingCommand] response_sendDetection_broadcast");
            bool isSuccess = true;
            CommonCheckStatus returnStatus = CommonCheckStatus.Non;//ここで、何らかの判定をする
            C2_AdapterReceiver.GetInstance().CommonRespnseProcess(packet, out isSuccess, out returnStatus);

            if (returnStatus == CommonCheckStatus.TimeOutError)
            {// 検知スリープタスクで成功を返す
                if ((TimerTaskBroadcast == null) || (TimerTaskBroadcast.Status != TaskStatus.Running))
                {
                    C2_Adapter.stopMultiSocketContinueListen();
                    // 検知スリープ
                    TimerTaskBroadcast = Task.Run(() =>
                    {
                        // 探索結果リストから探しましたができなくなってるはずだからリストはこれで最終から
                        CollectSearchResult();
                    });
                }
                return;
            }
            else if (returnStatus != CommonCheckStatus.C2_AckResponse)
            {// 想定しないパケット
                Log.dlog("[C2_ConnectSettingCommand] response_sendDetection_broadcast not target isSuccess:" + isSuccess + " returnStatus:" + returnStatus);
                return;
            }
            AddAdapterInfoList(packet.ipAddress, packet.seoj[2], packet.deoj[2]);//一つ一つ順番に結果を格納する
        }

        /// <summary>
        /// Replies to the checks from checkConnectAdapter. Only acknowledged packets reach
        /// AnalyzeTelegram, which still filters by maker and model; a timeout or any other status
        /// leaves the adapter out of the result.
        /// </summary>
        protected void response_checkConnect(C2_Packet packet)
        {
            Log.dlog("[C2_ConnectSettingCommand] response_checkConnect");
            bool isSuccess = true;
            CommonCheckStatus returnStatus = CommonCheckStatus.Non;
            C2_AdapterReceiver.GetInstance().CommonRespnseProcess(packet, out isSuccess, out returnStatus);

            if (returnStatus == CommonCheckStatus.TimeOutError)
            {// 疎通確認に失敗したデータは捨てる（リストに追加しない）
                return;
            }
            else if (returnStatus != CommonCheckStatus.C2_AckResponse)
            {// 想定しないパケット
                Log.dlog("[C2_ConnectSettingCommand] response_checkConnect not target isSuccess:" + isSuccess + " returnStatus:" + returnStatus);
                return;
            }
            AnalyzeTelegram(packet);
        }
        /// <summary>
        /// Unlike response_checkConnect, every reply here ends the operation. A non-acknowledged
        /// status, including a timeout, is reported through CheckConnectC2Model with that status;
        /// an acknowledged reply is analysed first and reported with the default completion status.
        /// </summary>
        protected void response_checkPrevConnect(C2_Packet packet)
        {
            Log.dlog("[C2_ConnectSettingCommand] response_checkPrevConnect");
            bool isSuccess = true;
            CommonCheckStatus returnStatus = CommonCheckStatus.Non;
            C2_AdapterReceiver.GetInstance().CommonRespnseProcess(packet, out isSuccess, out returnStatus);

            if (returnStatus != CommonCheckStatus.C2_AckResponse)
            {// 想定しないパケット
                Log.dlog("[C2_ConnectSettingCommand] response_checkPrevConnect not target isSuccess:" + isSuccess + " returnStatus:" + returnStatus);
                CheckConnectC2Model(returnStatus);
                return;
            }
            AnalyzeTelegram(packet);

            CheckConnectC2Model();
        }

        /// <summary>
        /// 指定した電文から製品情報テーブルに情報を格納用変数に格納する（報知検知時に使う)
        /// </summary>
        ///
        private void AnalyzeTelegram(C2_Packet packet)
        {
            // A second reply from the same address is ignored, so the first acknowledged reply per
            // address decides its entry.
            if (AdapterC2InfoList.Find(x => x.ip_address == packet.ipAddress) != null)
                return;
            C2_AdapterInfo info = new C2_AdapterInfo();
            info.ip_address = AppController.GetInstance().SavedData.Pairing.AdapterIpAddress;//sendしたIPのときでもinfoには格納しておく
            // When the packet names its sender, the search entry itself is reused, so the maker,
            // model and serial parsed below are written onto the object in AdapterInfoList too. A
            // sender the search did not find gets a new entry with the packet's instance codes,
            // and without a sender address the entry keeps the saved pairing address.
            if (!string.IsNullOrEmpty(packet.ipAddress))
            {
                C2_AdapterInfo found = AdapterInfoList.Find(x => x.ip_address == packet.ipAddress);
                if (found != null)
                {
                    info = found;
                }
                else
                {
                    info.ip_address = packet.ipAddress;
                    info.seoj_instancecode = packet.seoj[2];
                    info.deoj_instancecode = packet.deoj[2];
                }
            }

            // Only EPC 8A, 8C and 8D are read and other properties are ignored; a property
            // repeated within one packet overwrites the earlier value.
            foreach (C2_PacketCommand cmd in packet.cmdList)
            {

                switch (cmd.epc)
                {
                    case C2_TelegramDefine.EPC_8A:  //メーカーコード
                        // The maker code is read as an integer over pdc bytes and stored as its
                        // decimal text, which is the form compared with INFO_MAKER_CODE below.
                        info.maker_code = C2_PacketUtil.getInt(cmd.edt, 0, cmd.pdc).ToString();
                        break;
                    case C2_TelegramDefine.EPC_8C:  //形名
                        info.product_code = C2_PacketUtil.getAsciiString(cmd.edt);
                        break;
                    case C2_TelegramDefine.EPC_8D:  //製造番号
                        info.serial_number = C2_PacketUtil.getAsciiString(cmd.edt);
                        break;

                }
            }

            // The model string includes a trailing space and is compared exactly. An info whose
            // maker or model property never arrived has a null field here and is not added.
            if (C2_TelegramDefine.INFO_MAKER_CODE.Equals(info.maker_code) && C2_TelegramDefine.INFO_PRODUCT_CODE.Equals(info.product_code))
            {
                AdapterC2InfoList.Add(info);
            }

        }

        /// <summary>
        /// 検索で見つかったアダプタをリストに追加します
        /// </summary>
        private void AddAdapterInfoList(string ipAddress,Byte seoj,Byte deoj)
        {
            Log.dlog("[C2_ConnectSettingCommand] AddAdapterInfoList ip:" + ipAddress+ " SEOJ(instance):" + seoj + " DEOJ(instance):" + deoj);
            C2_AdapterInfo info = new C2_AdapterInfo();
            info.ip_address = ipAddress;
            info.seoj_instancecode = seoj;
            info.deoj_instancecode = deoj;
            // The first response per IP address wins; a later response from the same address, in
            // either search phase, does not replace its instance codes.
            if (AdapterInfoList.Find(x => x.ip_address == info.ip_address) == null)//重複したデータは追加しない
            {
                AdapterInfoList.Add(info);
            }
        }

        /// <summary>
        /// Returns the static list itself, not a copy, so its contents change when another check
        /// runs; checkConnectAdapter and checkConnectPrevAdapter clear it at their start.
        /// </summary>
        public List<C2_AdapterInfo> getAdapterInfoList()
        {
            return AdapterC2InfoList;
        }

    }
}
