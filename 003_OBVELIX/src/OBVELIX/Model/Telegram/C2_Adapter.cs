/*
 * Queues UDP telegrams, sends them one at a time from a background loop, and tracks each one by
 * its two-byte transaction id until a reply arrives or its resends run out. Callers enqueue
 * through SendAdapter or SendAdapterConnect. The sender loop moves each entry into currentDataList
 * and starts a timeout task for its id. It then either sends the entry on the single static
 * UdpClient bound to port 3610 or, in demo mode, feeds a canned reply to C2_AdapterReceiver.
 * Replies come back through ReceiveCallback into the receiveCallback delegate, which marks the
 * entry received; otherwise the timeout task resends and finally calls the handler with null.
 * Counters under lockObjectSend and lockObjectMulticastSend pair each start of listening with a
 * stop, and the unicast counter holds back the next dequeue.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Model.Demo;
using OBVELIX.Model.Telegram;


using System.Collections.Generic;
using System.Threading.Tasks;
using static OBVELIX.Common.Constants;
using System.Runtime.InteropServices;
namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// Every field is static, so all instances and the C2_AdapterReceiver singleton share one
    /// socket, one send queue and one set of in-flight entries.
    /// </summary>
    public class C2_Adapter
    {
        // 一斉同報を行っているかのフラグ（排他）
        private static volatile bool checkEnableBroadcast;
        // 本機実機のネットワーク情報
        protected static OBVELIX.DataModel.NetworkInfoData netInfo;

        // 本機実機のIPアドレス
        protected static string[] myIpAddress;
        // 本機実機のMACアドレス
        protected static string[] myMacAddress;

        // デモ時の受信元IPアドレス
        public const string DEMO_IP_ADDRESS = "100.101.109.111";

        // 本機実機のIPアドレス
        protected static string myIpAddressStr
        {
            get
            {
                if ((myIpAddress != null) && (myIpAddress.Length == 4))
                {
                    return myIpAddress[0] + "." +
                            myIpAddress[1] + "." +
                            myIpAddress[2] + "." +
                            myIpAddress[3];
                }
                else
                {
                    return "";
                }
            }
        }

        // ペアリング状態・情報
        public static DataModel.ConnectSettingData.PairingData Pairing { get; protected set; }

        //================================================================
        //【Method】Constructor
        //================================================================
        public C2_Adapter()
        {
            Log.dlog(true, "[C2_Adapter] Adapter constructor start. " + this.GetType().ToString());
            try
            {
                // The shared socket is created before the sender loop starts. An exception from
                // either step skips ReadSettingData and is only logged, so the object is still
                // built with Pairing left as it was.
                createUdpMultiCastClient();

                // 送信タスク生成
                if (senderTask == null)
                {
                    // senderTask is static, so only the first instance constructed starts the send
                    // loop; later instances share that loop and its queue.
                    senderTask = startSenderTask();
                }
                // 設定情報読込み
                ReadSettingData();
            }
            catch (Exception he)
            {
                Log.exlog(he, "[C2_Adapter] Constructor Error.");
            }
            Log.dlog(true, "[C2_Adapter] Adapter constructor end. " + this.GetType().ToString());
        }
        private static void createUdpMultiCastClient()
        {
            // Does nothing when a client already exists, so it can be called before every use;
            // getSocketMulticastClient clears the field to force a rebuild.
            if (udpMultiCastClient == null)
            {
                udpMultiCastClient = new UdpClient();
                // ReuseAddress has to be set before Bind to take effect; it lets this socket share
                // port 3610 with another socket on the same host.
                udpMultiCastClient.Client.SetSocketOption(
                                              SocketOptionLevel.Socket,
                                              SocketOptionName.ReuseAddress, true);

                // Bound on every local interface to port 3610, the same port all sends target, so
                // this one client sends and receives unicast, multicast and broadcast traffic.
                IPEndPoint localEP = new IPEndPoint(IPAddress.Any, 3610);
                udpMultiCastClient.Client.Bind(localEP);
                udpMultiCastClient.EnableBroadcast = true;
            }
        }

        // 一意の番号の登録
        public static void UniqueIdAssignment(byte[] num)
        {
            // MACアドレスセット
            WifiConnect.GetInstance().setMacAddressOnUniqueNumber(num);
            // ネットワーク情報の取得
            getMyNetworkInfo();
        }
        // デモ用のIP、MAC設定
        public static void DemoPairingComplete()
        {
            // The adapter IP is saved before the demo data is applied and written back afterwards,
            // so the demo pairing keeps the real target address. Pairing must already be non-null
            // here.
            string demoIpAdress = C2_Adapter.Pairing.AdapterIpAddress;

            BaseDemo.setDemoPairingData(C2_Adapter.Pairing);// Demo用に上書き
            C2_Adapter.Pairing.AdapterIpAddress = demoIpAdress;

            // 自機のMacアドレスを足す
            C2_Adapter.Pairing.MacAddress = WifiConnect.GetInstance().getNetworkInfo().MacAddress;
            if (string.IsNullOrEmpty(C2_Adapter.Pairing.MacAddress))
            {
                // Fallback when WiFi reports no MAC: each unique byte becomes two uppercase hex
                // digits joined by colons, e.g. {0x0A, 0x1B, 0xFF} gives "0A:1B:FF".
                C2_Adapter.Pairing.MacAddress = string.Join(":", AdapterUnique.getUnique().Select(b => b.ToString("X2")));
            }
            Log.dlog("[C2_Adapter] DemoPairingComplete : **** DEMO **** : IP=" + C2_Adapter.Pairing.AdapterIpAddress
                   + ", MAC=" + C2_Adapter.Pairing.AdapterMacAddress);
        }

        // 設定情報読込み
        protected void ReadSettingData()
        {
            Log.dlog("[C2_Adapter] ReadSettingData start");
            // Pairing is taken from the app's saved data by reference, so later field changes on
            // Pairing are seen through SavedData as well. With no saved data, Pairing keeps its
            // previous value.
            ApplicationSavedData appSaveData = AppController.GetInstance().SavedData;

            if (appSaveData != null)
            {
                Log.dlog("[C2_Adapter] ReadSettingData read");
                Pairing             = appSaveData.Pairing;

                if (Pairing != null)
                {
                    // A stored MAC is split on colons and handed to Util.StringsToBytes with base
                    // 16, then registered as the unique id. That registration also refreshes the
                    // cached IP and MAC used by ReceiveCallback's own-address filter.
                    if (Pairing.MacAddress != null && Pairing.MacAddress != "")
                    {
                        //string以下省略がある場合を考慮
                        UniqueIdAssignment(Util.StringsToBytes(Pairing.MacAddress.Split(':'), 16));
                    }
                }
            }
            Log.dlog("[C2_Adapter] ReadSettingData end");
        }

        // 設定情報保存
        public void WriteSettingData()
        {
            // 設定情報書込み
            ApplicationSavedData appSaveData = AppController.GetInstance().SavedData;
            // Only swaps the Pairing reference on the in-memory saved data; nothing here writes it
            // to storage, and with no saved data the call does nothing.
            if (appSaveData != null)
            {
                appSaveData.Pairing             = Pairing;
            }
        }

        // 設定情報初期化
        public void ResetSettingData()
        {
            // A fresh PairingData replaces the current one and is pushed to saved data at once, so
            // both hold the same object.
            Pairing = new DataModel.ConnectSettingData.PairingData();
            // save to App saved data
            WriteSettingData();
        }

        //================================================================
        //【Method】Udp通信送信
        //【API】SendAdapter
        //【Argument】(I)Telegram種別
        //          (I)送信回数
        //          (I)リトライ回数
        //          (I)送信Tid
        //          (I)送信電文バイトデータ
        //          (I)送信実装側ハンドラ
        //================================================================
        protected void SendAdapter(C2_TelegramDefine.C2_TelegramType TType,
                                int timeoutCount, int retryCount, byte[] sendTid, byte[] bytes, ResponseHandlerC2 handler)
        {
            lock (lockObject)
            {
                Log.dlog(true, "[C2_Adapter] SendAdapter Enqueue.");
                // Always queued as unicast (cast type 0) with no explicit IP, so the target is
                // read from Pairing.AdapterIpAddress when the sender loop sends, not when the
                // entry is queued.
                sendQueue.Enqueue(new SendData(TType, 0, timeoutCount, retryCount, sendTid, bytes, handler));
            }
        }
        //================================================================
        //【Method】Udp通信送信（CastType指定版）
        //【API】SendAdapterConnect
        //【Argument】(I)Telegram種別
        //          (I)送信種別
        //          (I)送信回数
        //          (I)リトライ回数
        //          (I)送信Tid
        //          (I)送信電文バイトデータ
        //          (I)送信実装側ハンドラ
        //          (I)送信先IP
        //================================================================
        protected void SendAdapterConnect(C2_TelegramDefine.C2_TelegramType TType,
                                int CastType, int timeoutCount, int retryCount, byte[] sendTid, byte[] bytes, ResponseHandlerC2 handler, string ipAddress = null)
        {
            // lockObject serialises this enqueue against the sender loop's dequeue, since Queue<T>
            // is not thread-safe.
            lock (lockObject)
            {
                Log.dlog(true, "[C2_Adapter] SendAdapterConnect Enqueue. CastType:" + CastType.ToString());
                // Cast type 0 is unicast, 1 is multicast and 2 is broadcast. A null ipAddress
                // falls back to the paired adapter IP on every send.
                sendQueue.Enqueue(new SendData(TType, CastType, timeoutCount, retryCount, sendTid, bytes, handler, ipAddress));
            }
        }
        //================================================================
        //【Method】Udp通信 送信タスク生成
        //【API】startSenderTask
        //【Argument】(I)なし
        //================================================================
        private Task startSenderTask()
        {
            Log.dlog(true, "[C2_Adapter] startSenderTask.");
            // The loop never exits. An exception in one pass is logged and the loop goes straight
            // to the next pass, skipping the 50 ms wait. Each pass takes at most one entry, so
            // telegrams leave no faster than about one per 50 ms.
            Task task = Task.Run(() =>
            {
                Log.dlog(true, "[C2_Adapter] startSenderTask..");
                while (true)
                {
                    try
                    {
                        SendData sda = null;
                        lock (lockObject)
                        {
                            if (sendQueue.Count > 0)
                            {
                                // An entry is taken only while no unicast send is still waiting
                                // for its reply (sendingCount is zero); otherwise it stays at the
                                // head of the queue, which keeps unicast exchanges one at a time.
                                // Multicast and broadcast raise only multicastSendingCount, so
                                // they do not hold the queue.
                                if (sendingCount == 0)
                                {
                                    Log.dlog(true, "[C2_Adapter] SenderTask Dequeue.");
                                    sda = sendQueue.Dequeue();
                                }
                                else
                                {
                                    Log.dlog(true, "[C2_Adapter] SenderTask Skip Dequeue. TType:" + sendQueue.Peek().TType.ToString());
                                }
                            }
                        }
                        if (sda != null)
                        {
                            // The entry is registered and its timeout task started before anything
                            // is sent, so a reply that arrives quickly still finds its tid in
                            // currentDataList.
                            CreateTaskSendData(sda);


                            // In demo mode nothing goes on the network and sendingCount is not
                            // raised. After 100 ms the demo packet source builds a reply from this
                            // telegram type and bytes. That reply enters MessageReceived directly
                            // with DEMO_IP_ADDRESS as sender, bypassing ReceiveCallback and its
                            // own-address filter.
                            if (AppController.GetInstance().DemoEnable)
                            {
                                // Demo
                                Task.Run(() =>
                                {
                                    Task.Delay(100).Wait();
                                    C2_AdapterReceiver.GetInstance().MessageReceived(DemoPackets.GetInstance().SendReceiveProcess(sda.TType, sda.encryptionByte), DEMO_IP_ADDRESS);
                                });
                            }
                            else
                            {
                                // 送信
                                Log.dlog(true, "[C2_Adapter] Send Start Tid=" + Util.convertHexString(sda.sendTid));
                                // SendCore blocks this loop until the datagram is handed to the
                                // socket, and it logs rather than throws on failure, so a failed
                                // send is left to the timeout task to resend or time out.
                                SendCore(sda.Casttype, sda.encryptionByte, sda.ipAddress);
                                Log.dlog(true, "[C2_Adapter] Send End Tid=" + Util.convertHexString(sda.sendTid));
                            }
                        }
                        // 50ms待機
                        Task.Delay(50).Wait();
                    }
                    catch (Exception he)
                    {
                        Log.exlog(he, "[C2_Adapter] SenderTask");
                    }

                }
            });
            Log.dlog(true, "[C2_Adapter] startSenderTask success!!");
            return task;
        }

        private void CreateTaskSendData(SendData data)
        {
            // The list and the dictionary key share the same sendTid array. The Dictionary
            // compares byte[] keys by reference, so lookups must use that same array instance.
            // Both are changed from the sender, receive and timeout threads, each under the list's lock.
            lock (currentDataList)
            {
                currentDataList.Add(data);
                // If the same sendTid array is queued twice, Dictionary.Add throws after the list
                // already holds the entry; the exception reaches the sender loop's catch and that
                // send is skipped.
                timerTaskList.Add(data.sendTid, startTimeOutCheckTask(data, data.TimeoutCount, data.RetryCount));
            }
        }
        //================================================================
        //【Method】Udp通信処理タイムアウト検索用タスク処理
        //【API】startTimeOutCheckTask
        //【Argument】(I)送信データ、タイムアウト回数、リトライ回数
        //================================================================
        private Task startTimeOutCheckTask(SendData sendData, int timeoutCheckCount, int retryCount)
        {
            // The task keeps its own copy of the tid and finds its entry by content, so it does
            // not depend on the array instance held in the entry.
            byte[] checkSendTid = new byte[sendData.sendTid.Length];
            Array.Copy(sendData.sendTid, checkSendTid, sendData.sendTid.Length);

            Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask Start");
            // Each pass sleeps 100 ms and then checks the entry. With TimeoutCount 10 and
            // RetryCount 2, the first 10 unanswered passes only count and the 11th resends and
            // resets the count. Resends therefore go out at about 1.1 and 2.2 s, and the handler
            // gets null at about 3.3 s. A reply seen on any pass ends the loop when no continue
            // flag is set.
            Task task = Task.Run(() =>
            {
                int count = 0;
                int retry = 0;

                while (true)
                {
                    if (retryCount > 0)
                    {
                        Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask Run() Delay.. count=" + count.ToString() + ", retry=" + retry.ToString());
                    }
                    else
                    {
                        Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask Run() Delay.. count=" + count.ToString());
                    }
                    Task.Delay(100).Wait();
                    // The count is read here without the lock; only the log line below depends on it.
                    if (checkSendTid != null && currentDataList.Count() != 0)
                    {
                        Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask Run() checkSendTid=" + Util.convertHexString(checkSendTid.ToArray()));
                    }
                    SendData currentData;
                    // Not finding the entry means it was already removed elsewhere, for example by
                    // endTimeOutCheckTask, and the task ends without calling the handler.
                    lock (currentDataList) currentData = currentDataList.Find(a => checkSendTid.SequenceEqual(a.sendTid));
                    //Tid毎のレスポンス処理
                    if (currentData == null)
                    {
                        Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask Run() Tid not Found. Tid:" + Util.convertHexString(checkSendTid.ToArray()));
                        break;
                    }
                    // Received is set by MessageReceived. While either continue-listen flag is
                    // set, the entry is kept so further replies with the same tid still match, and
                    // the countdown below keeps running.
                    if ((currentData.Received)
                        && !continueListenFlag && !continueListenMulticastFlag)
                    {
                        // 受信したので終了
                        Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask Run() EndOfNextTid.");
                        lock (currentDataList)
                        {
                            currentDataList.Remove(currentData);
                            timerTaskList.Remove(currentData.sendTid);
                        }
                        break;
                    }
                    // 受信していないので処理継続
                    if (count < timeoutCheckCount)
                    {
                        count++;
                        continue;
                    }

                    if (retry < retryCount)
                    {
                        Log.dlog("[Send][Retry] Tid=" + Util.convertHexString(currentData.sendTid));
                        // リトライ回数内なので再送する
                        stopSocketListen(currentData.Casttype);
                        // The stopSocketListen call just above releases this entry's listener
                        // count, and SendCoreRetry takes it back through startSocketListen or
                        // startSocketMultiListen. Each entry therefore holds one count across any
                        // number of resends.
                        SendCoreRetry(currentData.Casttype, currentData.encryptionByte, currentData.ipAddress);
                        retry++;
                        count = 0;
                    }
                    else
                    {
                        // On final timeout the listener count is released and the handler gets
                        // null, which CommonRespnseProcess reports as TimeOutError. Both
                        // containers are then cleared together under the list's lock.
                        try
                        {
                            stopSocketListen(currentData.Casttype);
                        }
                        catch (Exception ex)
                        {
                            Log.exlog(ex, "[C2_Adapter] startTimeOutCheckTask Run() TIMEOUT -- StopListeningAsync err.");
                        }

                        // タイムアウトで受信処理なしのNULLを送ってリトライ終了
                        if (currentData.handler != null)
                            currentData.handler(null);
                        Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask Run() EndOfTimeOut.");
                        lock (currentDataList)
                        {
                            currentDataList.Remove(currentData);
                            timerTaskList.Remove(currentData.sendTid);
                        }
                        break;
                    }
                }
                Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask Loop End.");
            });
            Log.dlog(true, "[C2_Adapter] startTimeOutCheckTask End");
            return task;
        }
        //================================================================
        //【Method】送受信完了
        //【API】endTimeOutCheckTask
        //【Argument】(I)送信電文TID
        //================================================================
        protected bool endTimeOutCheckTask(byte[] tid)
        {
            // Called by MessageReceived after it marks the entry received. With a continue flag
            // set, it leaves the entry in place for further replies. Otherwise it polls every 1 ms
            // until the timeout task removes the tid from timerTaskList on its next 100 ms pass.
            // It returns true on every path.
            if (continueListenFlag || continueListenMulticastFlag)
            {
                // 継続受信時
                Log.dlog(true, "[C2_Adapter] timerTask continue");
            }
            else
            {
                Log.dlog(true, "[C2_Adapter] timerTask ending..");
                try
                {
                    // ContainsKey compares by reference, so tid must be the same array instance
                    // stored in the entry, as MessageReceived passes; a copied tid is not found
                    // and the loop ends at once.
                    while (timerTaskList.ContainsKey(tid))
                    {
                        // If the timeout task is not running, because it has already finished or
                        // not yet started, the entry is dropped from currentDataList here instead.
                        if (timerTaskList[tid].Status == TaskStatus.Running)
                        {
                            // タスクがうまく終了していないので待つ（本来はこないはず）
                            Task.Delay(1).Wait();
                        }
                        else
                        {
                            // タスク終了済み
                            SendData currentData;
                            lock (currentDataList) currentData = currentDataList.Find(a => a.sendTid.SequenceEqual(tid));
                            if (currentData != null)
                            {
                                lock (currentDataList) currentDataList.Remove(currentData);
                            }
                            break;
                        }
                    }
                }
                catch (Exception he)
                {
                    Log.exlog(he, "[C2_Adapter] endTimeOutCheckTask");
                }

            }
            return true;
        }
        //================================================================
        //【Method】Receiveイベントハンドラ
        //【API】ReceiveCallback
        //【Argument】(I)Receive時のイベント情報
        //================================================================
        private void ReceiveCallback(IAsyncResult ar)
        {
            // AsyncState is the UdpClient passed to BeginReceive, so the same client ends this
            // receive and posts the next one.
            UdpClient c = ar.AsyncState as UdpClient;
            IPEndPoint receivePoint = new IPEndPoint(IPAddress.Any, 0);
            Byte[] receiveBytes;
            bool isContinue = false;

            try
            {
                receiveBytes = c.EndReceive(ar, ref receivePoint);
                string ip = (receivePoint.Address.ToString());

                Log.dlog("[C2_Adapter] ReceiveCallback IP=" + ip);

                // Datagrams from this device's own IP are dropped and receiving goes on: broadcast
                // and multicast sends can loop back to the sender ahead of the replies.
                if (myIpAddressStr.CompareTo(ip) != 0)
                {
                    // receiveCallback's return decides whether another receive is posted; when no
                    // callback is set, isContinue stays false and this receive chain stops.
                    if (receiveCallback != null)
                    {
                        isContinue = receiveCallback(receiveBytes, ip);
                    }
                }
                else
                {
                    Log.dlog("[C2_Adapter] ReceiveCallback IP=" + ip + ", ignore IP.");
                    isContinue = true;
                }

                if (isContinue)
                {
                    c.BeginReceive(new AsyncCallback(ReceiveCallback), c);
                }
            }
            catch (Exception he)
            {
                // An exception, such as from EndReceive on a closed socket, is logged and no new
                // receive is posted from here.
                Log.exlog(he, "[C2_Adapter] ReceiveCallback");
            }
        }
        //================================================================
        //【Method】Udp通信送信コア
        //【API】SendCore
        //【Argument】(I)送信種別
        //          (I)送信電文バイトデータ
        //          (I)送信先IP
        //================================================================
        private void SendCore(int Casttype, byte[] bytes, string ipAddress)
        {
            try
            {
                // An explicit target IP wins; otherwise the paired adapter IP is read now. Pairing
                // must be non-null even for multicast and broadcast, since this line runs before
                // the switch.
                string sendAddress = ipAddress ?? Pairing.AdapterIpAddress;
                // Cast types other than 0, 1 and 2 match no case: nothing is sent and no listening
                // starts, but the entry is still tracked and will time out.
                switch (Casttype)
                {
                    case 0:        // ユニキャスト送信
                        // startSocketListen raises sendingCount, which holds the send queue until
                        // a matching reply, or the final timeout, lowers it again.
                        startSocketListen();          // 受信開始
                                                      // ここで少し待つ
                        Task.Delay(50).Wait();
                        Log.dlog(true, "[C2_Adapter] SendCore Send UniCast ip=" + sendAddress);
                        // The TryParse result is ignored. An unparsable or empty address leaves
                        // serverIp null, the IPEndPoint constructor throws, and the general catch
                        // logs it, leaving the entry to its timeout task.
                        IPAddress.TryParse(sendAddress, out IPAddress serverIp);
                        IPEndPoint serverEndpoint = new IPEndPoint(serverIp, 3610);
                        // Wait() blocks the sender loop until the send task completes.
                        getSocketClient().SendAsync(bytes, bytes.Length, serverEndpoint).Wait();
                        break;

                    case 1:      // マルチキャスト送信
                        // The multicast group address, replaceable through SearchAddress; only the
                        // multicast listening counter is raised, so the unicast queue gate is
                        // unaffected.
                        sendAddress = SearchAddress("224.0.23.0");
                        startSocketMultiListen();     // 受信開始
                        Log.dlog(true, "[C2_Adapter] SendCore Send MultiCast ip=" + sendAddress);
                        // マルチキャスト送信
                        getSocketMulticastClient().SendAsync(bytes,
                                                            bytes.Length,
                                                            new IPEndPoint(IPAddress.Parse(sendAddress), 3610)).Wait();
                        break;

                    case 2:      // 一斉同報送信
                        sendAddress = SearchAddress(IPAddress.Broadcast.ToString());
                        startSocketMultiListen();     // 受信開始

                        Log.dlog(true, "[C2_Adapter] SendCore Send BroadCast ip=" + sendAddress);
                        // 一斉同報送信
                        getSocketMulticastClient().SendAsync(bytes,
                                                                bytes.Length,
                                                                new IPEndPoint(IPAddress.Parse(sendAddress), 3610)).Wait();
                        break;
                }
            }
            catch (COMException ce)
            {
                // ナビゲーション画面等でWiFiが切断されたら、COMExceptionの0x80072751が発生する
                Log.exlog(ce, ("[C2_Adapter] Send SocketProcess. ### COMException ###"));

            }
            catch (Exception he)
            {
                Log.exlog(he, "[C2_Adapter] Send SocketProcess.");
            }
        }
        //================================================================
        //【Method】リトライ用Udp通信送信コア
        //【API】SendCoreRetry
        //【Argument】(I)送信種別
        //          (I)送信電文バイトデータ
        //================================================================
        private void SendCoreRetry(int Casttype, byte[] bytes, string ipAddress)
        {
            try
            {
                // As in SendCore, an explicit target IP wins over the paired adapter address.
                string sendAddress = ipAddress ?? Pairing.AdapterIpAddress;
                // Same three cases as SendCore, down to the 50 ms pause and the target address
                // rules; only the log text differs, so a change to one method belongs in the other
                // too.
                switch (Casttype)
                {
                    case 0:        // ユニキャスト送信
                        startSocketListen();          // 受信開始
                                                      // ここで少し待つ
                        Task.Delay(50).Wait();
                        Log.dlog(true, "[C2_Adapter] SendCoreRetry Send UniCast ip=" + sendAddress);
                        IPAddress.TryParse(sendAddress, out IPAddress serverIp);
                        IPEndPoint serverEndpoint = new IPEndPoint(serverIp, 3610);
                        getSocketClient().SendAsync(bytes, bytes.Length, serverEndpoint).Wait();
                        break;

                    case 1:      // マルチキャスト送信
                        sendAddress = SearchAddress("224.0.23.0");
                        startSocketMultiListen();     // 受信開始
                        Log.dlog(true, "[C2_Adapter] SendCoreRetry Send MultiCast ip=" + sendAddress);
                        // マルチキャスト送信
                        getSocketMulticastClient().SendAsync(bytes,
                                                            bytes.Length,
                                                            new IPEndPoint(IPAddress.Parse(sendAddress), 3610)).Wait();
                        break;

                    case 2:      // 一斉同報送信
                        sendAddress = SearchAddress(IPAddress.Broadcast.ToString());

                        startSocketMultiListen();     // 受信開始

                        Log.dlog(true, "[C2_Adapter] SendCoreRetry Send BroadCast ip=" + sendAddress);
                        // 一斉同報送信
                        getSocketMulticastClient().SendAsync(bytes,
                                                                bytes.Length,
                                                                new IPEndPoint(IPAddress.Parse(sendAddress), 3610)).Wait();
                        break;
                }
            }
            catch (COMException ce)
            {
                // ナビゲーション画面等でWiFiが切断されたら、COMExceptionの0x80072751が発生する
                Log.exlog(ce, ("[C2_Adapter] SendRetry SocketProcess. ### COMException ###"));
            }
            catch (Exception he)
            {
                Log.exlog(he, "[C2_Adapter] SendRetry SocketProcess.");
            }
        }

        //================================================================
        //【API】getMyNetworkInfo()
        //【Argument】実機IPアドレス取得
        //================================================================

        public static OBVELIX.DataModel.NetworkInfoData getMyNetworkInfo()
        {
            // Refreshes the WiFi state, caches it in netInfo, and splits the MAC on ':' and the IP
            // on '.' for the own-address filter. A null MAC or IP leaves the previously split
            // array in place. netInfo itself must not come back null, since it is dereferenced for
            // logging.
            WifiConnect.GetInstance().Refresh();
            netInfo = WifiConnect.GetInstance().getNetworkInfo();

            Log.dlog("[C2_Adapter] getMyNetworkInfo IP=" + netInfo.IpAddress + ", MAC=" + netInfo.MacAddress + ", SSID=" + netInfo.SSID + ", DeviceName=" + netInfo.DeviceName);

            if (netInfo.MacAddress != null)
            {
                myMacAddress = netInfo.MacAddress.Split(':');
            }

            if (netInfo.IpAddress != null)
            {
                myIpAddress = netInfo.IpAddress.Split('.');
            }

            return netInfo;
        }
        //================================================================
        //【API】getSocketClient
        //【Argument】Socketリンク取得
        //================================================================
        public static UdpClient getSocketClient()
        {
            // Returns the very same client as getSocketMulticastClient, so unicast and multicast
            // traffic share one socket bound to port 3610.
            return getSocketMulticastClient();
        }
        //================================================================
        //【API】getSocketMulticastClient
        //【Argument】マルチキャストリンク取得
        //================================================================
        public static UdpClient getSocketMulticastClient()
        {
            // ★一斉同報
            try
            {
                createUdpMultiCastClient();
                // Reading EnableBroadcast doubles as a health check: if the read throws, the catch
                // drops the client and builds and binds a fresh one.
                checkEnableBroadcast = udpMultiCastClient.EnableBroadcast;       // 一斉同報可能か？（排他）
            }
            catch (Exception)
            {
                // なんかUdpが死んでる
                Log.dlog("[C2_Adapter] getSocketMulticastClient udpMultiCastClient ReCreate");
                udpMultiCastClient = null;
                createUdpMultiCastClient();
            }
            return udpMultiCastClient;
        }
        //================================================================
        //【API】startSocketContinueListen
        //【Argument】ソケット通信・ユニキャスト受信継続処理開始
        //================================================================
        public static void startSocketContinueListen()
        {
            Log.dlog(true, "[C2_Adapter] startSocketContinueListen");
            // While this flag is set, stopSocketListen keeps the unicast listening flag on,
            // endTimeOutCheckTask returns without waiting, and the timeout task keeps received
            // entries. Several replies to one tid can then be handled.
            continueListenFlag = true;
        }
        //================================================================
        //【API】stopSocketContinueListen
        //【Argument】ソケット通信・ユニキャスト受信継続処理終了
        //================================================================
        public static void stopSocketContinueListen()
        {
            Log.dlog(true, "[C2_Adapter] stopSocketContinueListen continueflag:" + continueListenFlag + " sendingcnt:" + sendingCount);
            // Clears the listening flag only when no unicast send is still counted; the continue
            // flag is cleared either way, so the next stopSocketListen that reaches a zero count
            // clears the listening flag.
            if (isUnicastListen && sendingCount == 0)
            {
                Log.dlog(true, "[C2_Adapter] stopSocketContinueListen stop");
                isUnicastListen = false;
            }
            continueListenFlag = false;
        }
        //================================================================
        //【API】startSocketListen
        //【Argument】ソケット通信・ユニキャスト受信処理開始
        //================================================================
        public void startSocketListen()
        {
            Log.dlog(true, "[C2_Adapter] startSocketListen continueflag:" + continueListenFlag + " sendingcnt:" + sendingCount);
            lock (lockObjectSend)
            {
                // Every call raises the count, even when listening is already on. Each call must
                // be matched by one stopSocketListen, which comes from a matching reply, a resend
                // or the final timeout.
                sendingCount++;
                if (isUnicastListen == false)
                {
                    Log.dlog(true, "[C2_Adapter] startSocketListen start");
                    // A receive is posted only on the first start after listening was off, so
                    // overlapping unicast sends share one posted receive.
                    getSocketClient().BeginReceive(new AsyncCallback(ReceiveCallback), getSocketClient());
                    isUnicastListen = true;
                }
            }
        }
        //================================================================
        //【API】stopSocketListen
        //【Argument】ソケット通信・ユニキャスト受信処理終了
        //================================================================
        public static void stopSocketListen()
        {
            Log.dlog(true, "[C2_Adapter] stopSocketListen continueflag:" + continueListenFlag + " sendingcnt:" + sendingCount);
            lock (lockObjectSend)
            {
                // The count never goes below zero. A count of 2 becomes 1 and listening stays on;
                // 1 becomes 0, and with no continue flag the listening flag is cleared. Clearing
                // it posts and cancels nothing; it only lets the next startSocketListen post a new
                // receive.
                sendingCount = sendingCount > 0 ? sendingCount - 1 : 0;
                if ((!continueListenFlag) && isUnicastListen && sendingCount == 0)
                {
                    Log.dlog(true, "[C2_Adapter] stopSocketListen stop");
                    isUnicastListen = false;
                }
            }
        }
        //================================================================
        //【API】startMultiSocketContinueListen
        //【Argument】ソケット通信・マルチキャスト受信継続処理開始
        //================================================================
        public static void startMultiSocketContinueListen()
        {
            Log.dlog(true, "[C2_Adapter] startMultiSocketContinueListen continueflag:" + continueListenMulticastFlag);
            // The multicast counterpart of startSocketContinueListen: it too makes the timeout
            // task keep received entries and endTimeOutCheckTask return at once.
            continueListenMulticastFlag = true;
        }
        //================================================================
        //【API】stopMultiSocketContinueListen
        //【Argument】ソケット通信・マルチキャスト受信継続処理終了
        //================================================================
        public static void stopMultiSocketContinueListen()
        {
            Log.dlog(true, "[C2_Adapter] stopMultiSocketContinueListen continueflag:" + continueListenMulticastFlag + " sendingcnt:" + multicastSendingCount);
            if (isMulticastListen && multicastSendingCount == 0)
            {
                Log.dlog(true, "[C2_Adapter] stopMultiSocketContinueListen stop");
                isMulticastListen = false;
            }
            continueListenMulticastFlag = false;
        }
        //================================================================
        //【API】startSocketMultiListen
        //【Argument】ソケット通信・マルチキャスト受信処理開始
        //================================================================
        public void startSocketMultiListen()
        {
            Log.dlog(true, "[C2_Adapter] startSocketMultiListen continueflag:" + continueListenMulticastFlag + " sendingcnt:" + multicastSendingCount);
            lock (lockObjectMulticastSend)
            {
                // Raised on every call and matched by stopSocketMultiListen, reached through
                // stopSocketListen(castType) on a reply, a resend or the final timeout.
                multicastSendingCount++;
            }
            if (isMulticastListen == false)
            {
                Log.dlog(true, "[C2_Adapter] startSocketMultiListen start");
                var multiCastClient = getSocketMulticastClient();
                multiCastClient.BeginReceive(new AsyncCallback(ReceiveCallback), multiCastClient);
                isMulticastListen = true;
            }
        }
        //================================================================
        //【API】stopSocketMultiListen
        //【Argument】ソケット通信・マルチキャスト受信処理終了
        //================================================================
        public static void stopSocketMultiListen()
        {
            Log.dlog(true, "[C2_Adapter] stopSocketMultiListen continueflag:" + continueListenMulticastFlag + " sendingcnt:" + multicastSendingCount);
            lock (lockObjectMulticastSend)
            {
                // Same floor at zero as the unicast counter; the flag below is cleared only when
                // the count reaches zero and no multicast continue flag is set.
                multicastSendingCount = multicastSendingCount > 0 ? multicastSendingCount - 1 : 0;
            }
            if ((!continueListenMulticastFlag) && isMulticastListen && multicastSendingCount == 0)
            {
                Log.dlog(true, "[C2_Adapter] stopSocketMultiListen stop");
                isMulticastListen = false;
            }
        }
        //================================================================
        //【API】stopSocketListen
        //【Argument】ソケット通信・ユニキャスト・マルチキャスト問わず受信処理終了
        //================================================================
        public static void stopSocketListen(int castType)
        {
            // Maps a SendData cast type to its listener: 0 releases the unicast count, 1 and 2 the
            // multicast one, and any other value does nothing.
            if (castType == 0)
            {
                stopSocketListen();
            }
            else if (castType == 1
                    || castType == 2)
            {
                stopSocketMultiListen();
            }
        }
        //================================================================
        //【API】Resume
        //================================================================
        public static void Resume()
        {
            // 何もしないダミー
        }

        /// <summary>
        /// One queued telegram and its tracking state. The sendTid array doubles as the
        /// timerTaskList key, so it must not be swapped for another array once the entry is
        /// registered.
        /// </summary>
        protected class SendData
        {
            public C2_TelegramDefine.C2_TelegramType TType { get; set; }
            public string ipAddress { get; set; }
            public int Casttype { get; }
            public int TimeoutCount { get; }
            public int RetryCount { get; }
            public byte[] sendTid { get; set; }
            public byte[] encryptionByte { get; }
            public ResponseHandlerC2 handler { get; }
            /// <summary>
            /// Set by MessageReceived on a matching reply and polled by the timeout task; it starts
            /// false for each new entry.
            /// </summary>
            public bool Received { get; set; }

            public SendData(C2_TelegramDefine.C2_TelegramType TType, int Casttype, int TimeoutCount, int RetryCount, byte[] sendTid, byte[] encryptionByte, ResponseHandlerC2 handler, string ipAddress = null)
            {
                this.TType = TType;
                this.Casttype = Casttype;
                this.TimeoutCount = TimeoutCount;
                this.RetryCount = RetryCount;
                this.sendTid = sendTid;
                this.encryptionByte = encryptionByte;
                this.handler = handler;
                this.ipAddress = ipAddress;
                Received = false;
            }
        }
        //================================================================
        //【Method】Tid取得
        //【API】getTid
        //================================================================
        protected byte[] getTid()
        {
            // Yields 1 to 65535 in turn and then wraps back to 1, never 0, as two big-endian
            // bytes. For example, the 300th id is 0x012C, giving {0x01, 0x2C}.
            if (tid >= 65535)
            {
                tid = 0;
            }
            tid++;
            byte[] hTid = new byte[2];
            hTid[0] = ((byte)(tid >> 8));
            hTid[1] = ((byte)(tid & 0x00ff));
            return hTid;
        }
  
        // 実機v2x接続状態の設定
        public static void setConnectV2H(bool isConnect)
        {
            // Only stores the flag; within this class it is read back only by getConnectV2H.
            IsConnectV2H = isConnect;
        }
        public static bool getConnectV2H()
        {
            return IsConnectV2H;
        }
        // 検索先アドレス：環境変数 OBVELIX_SEARCH_ADDRESS があればそれ、なければ既定のアドレス
        private static string SearchAddress(string address) => Environment.GetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS") is { Length: > 0 } env ? env : address;

        #region parameter

        /// <summary>
        /// The one socket for all traffic, created lazily and rebuilt by getSocketMulticastClient
        /// when it fails.
        /// </summary>
        private static UdpClient udpMultiCastClient = null;
        /// <summary>
        /// Last transaction id handed out by getTid; it is 0 only before the first call.
        /// </summary>
        private static int tid = 0;
        /// <summary>
        /// Guards sendQueue between the enqueuing callers and the sender loop.
        /// </summary>
        protected static object lockObject = new object();
        protected static object lockObjectSend = new object();      // 送信者限定ロック
        /// <summary>
        /// Unicast sends still waiting for a reply or timeout. While it is non-zero the sender loop
        /// leaves the queue alone, and the receiver uses it to choose which counter a reply
        /// releases.
        /// </summary>
        protected static uint sendingCount = 0;       // 送信者数
        protected static object lockObjectMulticastSend = new object();      // マルチキャスト送信者限定ロック
        protected static uint multicastSendingCount = 0;       // マルチキャスト送信者数
        private static bool continueListenFlag = false;
        private static bool continueListenMulticastFlag = false;
        /// <summary>
        /// True once a unicast receive has been posted and listening not yet marked stopped; it
        /// keeps startSocketListen from posting a second receive.
        /// </summary>
        private static bool isUnicastListen = false;
        private static bool isMulticastListen = false;
        protected static Queue<SendData> sendQueue = new Queue<SendData>();
        /// <summary>
        /// Entries already sent and awaiting a reply or timeout; the list object is also the lock
        /// for itself and timerTaskList.
        /// </summary>
        protected static List<SendData> currentDataList = new List<SendData>();
        protected static Task senderTask;
        protected static bool IsConnectV2H { get; set; } = false;

        /// <summary>
        /// Maps each in-flight sendTid array to its timeout task; endTimeOutCheckTask polls it to
        /// know when that task has finished with the entry.
        /// </summary>
        protected static Dictionary<byte[], Task> timerTaskList = new Dictionary<byte[], Task>();
        #endregion
        #region delegate

        /// <summary>
        /// Returning true asks ReceiveCallback to post the next receive.
        /// </summary>
        protected delegate bool ReceiveCallbackDelegate(byte[] bytes, string ipAddress);
        #endregion

        #region instance
        /// <summary>
        /// Null until C2_AdapterReceiver's constructor sets it; while null, ReceiveCallback stops
        /// after the first datagram from another address.
        /// </summary>
        protected static ReceiveCallbackDelegate receiveCallback = null;
        #endregion
    }





}
