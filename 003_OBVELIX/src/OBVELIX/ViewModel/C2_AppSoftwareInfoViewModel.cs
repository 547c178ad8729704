/*
 * Collects diagnostic data from the connected unit, packs it into a password-protected zip, and
 * hands the zip to an email app. A quick triple tap starts the export. Each step sends one request
 * command with this object registered as its receiver, and ReceiveExecute stores the response and
 * sends the next request, so CurrentLogState is what ties each response to its step. Operation
 * history and event history are fetched in repeated pages before the chain moves on. The buffered
 * data, the IsLogOutput guard and the suspended update pushes are reset by ClearLogData, either
 * after zipping or on any failed response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using static OBVELIX.Common.Constants;
using OBVELIX.Model.Command;
using OBVELIX.ViewModel.Observer;
using OBVELIX.ViewModel.Command;
using OBVELIX.Model.Storage;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using OBVELIX.Interface;
using OBVELIX.Controller;
using System.Linq.Expressions;
using OBVELIX.Model.Telegram;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// Receives the responses of the commands it sends through IObReceiver.ReceiveExecute.
    /// </summary>
    internal class C2_AppSoftwareInfoViewModel : C2_OperationHistoryCommonViewModel, IObReceiver
    {
        // ◇◇◇ 内部変数
        private static bool IsLogOutput = false;
        /// <summary>
        /// Read in the first step and used only to build the zip password. ClearLogData does not
        /// reset it.
        /// </summary>
        private string SalesNo;
        /// <summary>
        /// Response buffers, filled one per step by ReceiveExecute and added to the zip as separate
        /// entries. ClearLogData sets them all back to null.
        /// </summary>
        private byte[] ChargePowerData;
        private byte[] DischargePowerData;
        private byte[] OpeHistoryData;
        private byte[] EventHistoryData;
        /// <summary>
        /// The access log is kept as a list of byte chunks and joined into one text entry by
        /// ConvertStream.
        /// </summary>
        private List<byte[]> AccessLogData;
        private byte[] SettingValueData;
        private byte[] UserSettingData;
        private byte[] TimerSettingData;
        private byte[] SettingInstallationData;
        private byte[] SettingServiceData;
        private byte[] SettingFactoryData;
        /// <summary>
        /// Plain text with the saved MAC address and IP address, built at the start of ZipAndSend.
        /// </summary>
        private string LANData;

        /// <summary>
        /// Paging limits: a history kind stops fetching after this many responses, even if more
        /// data remains.
        /// </summary>
        private const int OPE_HISTORY_SEND_MAX_COUNT = 100;
        private const int EVENT_HISTORY_SEND_MAX_COUNT = 100;
        /// <summary>
        /// The count passed with the single access-log request.
        /// </summary>
        private const int ACCESSLOG_GET_MAX_COUNT = 700;

        // ◇◇◇ プロパティ
        public ICommand ChangeOtherCommand { get; }

        /// <summary>
        /// Runs NumberTapsExec, which starts the export after three quick taps.
        /// </summary>
        public ICommand NumberTaps { get; }

        // ◇◇◇ 内部変数（プロパティ）
        private enum LogOutputState
        {
            None,
            GetSaleNum,
            GetChargePower,
            GetDischargePower,
            GetOpeHistory,
            GetEventHistory,
            GetAccessLog,
            GetSettingValue,
            GetUserSetting,
            GetTimerSetting,
            GetSettingInstallation,
            GetSettingService,
            GetSettingFactory,
            /// <summary>
            /// The archive is being built; no response is expected in this state, so the switch in
            /// ReceiveExecute ignores it.
            /// </summary>
            Zip
        }

        /// <summary>
        /// Names the request whose response is awaited. It is None while idle and is set back to
        /// None by ClearLogData.
        /// </summary>
        private LogOutputState CurrentLogState = LogOutputState.None;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public C2_AppSoftwareInfoViewModel()
        {
            Log.dlog(Constants.START_BLOCK + "C2_AppSoftwareInfoViewModel Start" + Constants.END_BLOCK);
            ChangeOtherCommand = new ActionStringParam(ActionChangeOther);
            NumberTaps = new ActionNoReturnNoParams(NumberTapsExec);
            Log.dlog(Constants.START_BLOCK + "C2_AppSoftwareInfoViewModel End" + Constants.END_BLOCK);
        }

        /// <summary>
        /// ダミーデータ設定処理
        /// </summary>
        public override void SetDummyData()
        {

        }

        /// <summary>
        /// タップ実行
        /// </summary>
        private DateTime? LastTapTime = null;
        /// <summary>
        /// State for detecting a triple tap. Each tap must come within ToleranceInMs of the one
        /// before it.
        /// </summary>
        private int NumberOfTaps = 0;
        private int NumberOfTapsRequired = 3;
        private int ToleranceInMs = 500;
        private void NumberTapsExec()
        {
            // Example: taps at 0, 300 and 700 ms give counts 1, 2 and 3, so the export starts. A
            // gap of 600 ms resets the count to 0 before the increment, so that tap counts as 1.
            if (!LastTapTime.HasValue || (DateTime.Now - LastTapTime.Value).TotalMilliseconds > ToleranceInMs)
            {
                NumberOfTaps = 0;
            }
            NumberOfTaps++;
            Log.dlog($"--- NumberTapsExec --- tap: {NumberOfTaps}");
            if (NumberOfTaps < NumberOfTapsRequired)
            {
                LastTapTime = DateTime.Now;
            }
            else
            {
                // The counter is reset before the export starts, so a fourth tap begins a new
                // sequence; the IsLogOutput guard blocks a repeat while one is running.
                NumberOfTaps = 0;
                LastTapTime = null;
                ActionLogExport();
            }

        }

        /// <summary>
        /// ログ出力開始
        /// </summary>
        private void ActionLogExport()
        {
            Log.dlog("[C2_AppSoftwareInfoViewModel] ActionLogExport");

            // A start request is dropped while an export is in progress.
            if (IsLogOutput) { return; }
            IsLogOutput = true;

            // スリープ設定取り消し
            SleepScreen.GetInstance().SleepSetting(true);
            // プッシュ通知をしないように設定する
            C2_AdapterSender.GetInstance().setSkipUpdateCommandSend(true);

            // 読込中
            FoundationPage.DispLoading(true, LoadingReq.NONE);

            // 過去に作成したファイル（zipファイル）を削除
            FileSystem.GetInstance().deleteFile(getZipFilePath());

            // Starts the chain; every later step is sent from ReceiveExecute.
            LogGetCommand(LogOutputState.GetSaleNum);

        }

        /// <summary>
        /// 操作　前のページに戻る
        /// </summary>
        private void ActionChangeOther(string type)
        {
            Log.dlog("[C2_AppSoftwareInfoViewModel] ActionChangeOther type=" + type);

            // 現在表示中のページはヒストリーで削除する
            switch (type)
            {
                // The only type handled; any other type string does nothing.
                case "SOFTWARESETTINGBACK":
                    // ソフトウェア設定　ページへ遷移
                    FoundationPage.reloadView(PageName.C2_AppSetting);
                    break;
            }
        }

        /// <summary>
        /// Zip圧縮して、メール送信する
        /// </summary>
        private void ZipAndSend()
        {
            Log.dlog("[C2_AppSoftwareInfoViewModel] ZipAndSend Start");

            //MacAddress
            // 保存しているMACアドレスを取得する
            string macAddr = AppController.GetInstance().SavedData.Pairing.AdapterMacAddress;
            // IPアドレス
            string ipAddr = AppController.GetInstance().SavedData.Pairing.AdapterIpAddress;
            // In demo mode the IP line shows a fixed value instead of the saved address.
            if (AppController.GetInstance().DemoEnable)
            {
                ipAddr = $"100.101.109.111";
            }
            LANData = $"MAC Address = {macAddr}\n" +
                      $"IP Address = {ipAddr}\n";

            // 非同期処理
            Task.Run(() =>
            {
                bool isExportSuccess = true;
                try
                {
                    string zipFileNmae = getZipFilePath();

                    // パスワードを生成する
                    string pass = string.Format("VSG3 log_{0}", SalesNo);

                    // The platform implementation is resolved at run time. Create and SetPassword
                    // come before the entries are added, and Export writes everything to the given
                    // path.
                    IExportZip exportZip = DependencyService.Get<IExportZip>();
                    exportZip.Create();
                    exportZip.SetPassword(pass);

                    exportZip.AddEntry(ChargePowerData, "./ChargePowerData.dat");
                    exportZip.AddEntry(DischargePowerData, "./DischargePowerData.dat");
                    exportZip.AddEntry(OpeHistoryData, "./OpeHistoryData.dat");
                    exportZip.AddEntry(EventHistoryData, "./EventHistoryData.dat");
                    exportZip.AddEntry(ConvertStream(AccessLogData), "./AccessLogData.txt");
                    exportZip.AddEntry(SettingValueData, "./SettingValueData.dat");
                    exportZip.AddEntry(UserSettingData, "./UserSettingData.dat");
                    exportZip.AddEntry(TimerSettingData, "./TimerSettingData.dat");
                    exportZip.AddEntry(SettingInstallationData, "./SettingInstallationData.dat");
                    exportZip.AddEntry(SettingServiceData, "./SettingServiceData.dat");
                    exportZip.AddEntry(SettingFactoryData, "./SettingFactoryData.dat");
                    exportZip.AddEntry(ConvertStream(LANData), "./LANData.txt");

                    exportZip.Export(zipFileNmae);

                    Log.dlog("[C2_AppSoftwareInfoViewModel] Zip Output " + zipFileNmae);

                    // メールを開く
                    SendEmail(zipFileNmae);

                }
                catch (Exception ex)
                {
                    Log.exlog(ex, "[C2_AppSoftwareInfoViewModel] ZipAndSend Task.Run ActionLogExport");
                    isExportSuccess = false;
                }
                finally
                {
                    // Runs on success or failure. The loading indicator is hidden and the buffers
                    // are cleared either way; the error dialog appears only if building the zip
                    // threw.
                    FoundationPage.DispLoading(false, LoadingReq.NONE);
                    ClearLogData();
                    if (!isExportSuccess)
                    {
                        var dialog = DialogCreater.CreateNotifyDialog(DialogCreater.NotifyDialogTypes.C2ZipErrorNotify);
                        FoundationPage.showDialog(dialog);
                    }

                }
            });
        }

        /// <summary>
        /// ログデータ削除メソッド
        /// </summary>
        private void ClearLogData()
        {
            // The sleep setting is restored on the main thread because this method can run on the
            // Task.Run worker thread. It restores the value saved in app settings, undoing the
            // override made in ActionLogExport.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // スリープ設定戻し
                SleepScreen.GetInstance().SleepSetting(AppController.GetInstance().SavedData.AppSetting.MobileSleepDisable);
            });
            ChargePowerData = null;
            DischargePowerData = null;
            OpeHistoryData = null;
            EventHistoryData = null;
            AccessLogData = null;
            SettingValueData = null;
            UserSettingData = null;
            TimerSettingData = null;
            SettingInstallationData = null;
            SettingServiceData = null;
            SettingFactoryData = null;
            LANData = null;

            // Resetting the static guard allows the next triple tap to start a new export.
            IsLogOutput = false;

            CurrentLogState = LogOutputState.None;
        }

        /// <summary>
        /// 文字列のStreamクラス変換
        /// </summary>
        private Stream ConvertStream(List<byte[]> list)
        {
            // Decodes each chunk as ASCII and writes the chunks one after another with no
            // separator. The stream is rewound to position 0 so the zip entry is read from the
            // start.
            MemoryStream stream = new MemoryStream();

            StreamWriter writer = new StreamWriter(stream);
            foreach (var data in list)
            {
                writer.Write(Encoding.ASCII.GetString(data));
            }

            writer.Flush();
            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// 文字列のStreamクラス変換
        /// </summary>
        private Stream ConvertStream(string input)
        {
            // Wraps text in a rewound MemoryStream so it can be added as a zip entry.
            MemoryStream stream = new MemoryStream();

            StreamWriter writer = new StreamWriter(stream);
            writer.Write(input);

            writer.Flush();
            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// メール送信処理
        /// </summary>
        private void SendEmail(String zipFileName)
        {
            string subject = "「EVPS(VSG3)ログファイル」";
            string body = "「自動生成ログファイルです。\n" +
                "以下の項目をご記入いただいた後送信してください。\n" +
                "データ通信量はお客様のご負担です。\n" +
                "無線 LAN 環境で送信されることを推奨します。\n" +
                "お客様お名前：(ご記入ください)\n" +
                "お客様電話番号：(ご記入ください)\n" +
                "補足事項：(必要があればご記入ください)\n」\n";
            string recipient = "service@vendor.example";

            // The email app is opened on the main thread. Either a false return or an exception
            // shows the send-error notice; neither stops the export.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                bool resultSend = true;
                try
                {
                    resultSend = DependencyService.Get<ISendEmail>().OpenEmailApp(recipient, subject, body, zipFileName);
                }
                catch (Exception ex)
                {
                    Log.exlog(ex, "[C2_AppSoftwareInfoViewModel] SendEmail");
                    resultSend = false;
                }
                if (!resultSend)
                {
                    var dialog = DialogCreater.CreateNotifyDialog(DialogCreater.NotifyDialogTypes.C2SendEmailErrorNotify);
                    FoundationPage.showDialog(dialog);
                }
            });
        }

        /// <summary>
        /// zipファイルが出力されるパスを指定する
        /// </summary>
        /// <returns>zipファイルパス名</returns>
        private string getZipFilePath()
        {
            // Resolves a fixed subfolder under the root folder from FileOperationModelBase and
            // always returns the same file name in it, so each export replaces the last one.
            string[] path = { "EvpsController", "temporary" };
            string saveFolder = FileOperationModelBase.getRootFolder(Path.Combine(path));
            return Path.Combine(saveFolder, "EVPS_VSG3.zip");
        }

        /// <summary>
        /// ログ出力要求コマンド
        /// </summary>
        private void LogGetCommand(LogOutputState logState)
        {
            Log.dlog("[C2_AppSoftwareInfoViewModel] LogGetCommand logState:" + logState.ToString());

            // The state is set before the request is sent, so the response arriving in
            // ReceiveExecute is matched to this step.
            CurrentLogState = logState;

            switch (logState)
            {
                // Uses the same request as the GetSettingService step, but here only SalesNo is
                // read from ServiceData.
                case LogOutputState.GetSaleNum:
                    // 実装用設定２電文より販社Noを取得する
                    var aBaseCommand = new C2_BuilderCommand();
                    aBaseCommand.addReceiverObserver(this);
                    aBaseCommand.sendGetSettingService();
                    break;
                case LogOutputState.GetChargePower:
                    // 履歴個別要求（充電電力量）電文送信処理
                    var aChargeCommand = new C2_HistoryCommand();
                    aChargeCommand.addReceiverObserver(this);
                    // 充電電力量の送信要求
                    aChargeCommand.sendGetChargeHistoryRequest();
                    break;
                case LogOutputState.GetDischargePower:
                    // 履歴個別要求（放電電力量）電文送信処理
                    var aDischageCommand = new C2_HistoryCommand();
                    aDischageCommand.addReceiverObserver(this);
                    // 放電電力量の送信要求
                    aDischageCommand.sendGetDisChargeHistoryRequest();
                    break;
                case LogOutputState.GetOpeHistory:
                    // 操作IDの初期化
                    LatestHistoryID = LATEST_HISTORY_ID_DEFAULT;
                    HistorySendEndCount = 0;
                    LogGetCommand_history(0, LATEST_HISTORY_ID_DEFAULT);
                    break;
                case LogOutputState.GetEventHistory:
                    // 操作IDの初期化
                    LatestHistoryID = LATEST_HISTORY_ID_DEFAULT;
                    HistorySendEndCount = 0;
                    LogGetCommand_history(1, LATEST_HISTORY_ID_DEFAULT);
                    break;
                case LogOutputState.GetAccessLog:
                    // Access-log data comes back in one request, so there is no paging here.
                    LogGetCommand_InitAccessLog();
                    break;
                case LogOutputState.GetSettingValue:
                    // 設定値要求電文送信処理
                    var aSettingValue = new C2_BuilderCommand();
                    aSettingValue.addReceiverObserver(this);
                    //設定値要求
                    aSettingValue.sendGetSettingValue();
                    break;
                case LogOutputState.GetUserSetting:
                    // 実装用操作設定値(要求)
                    var aUserSetting = new C2_UnitSettingCommand();
                    aUserSetting.addReceiverObserver(this);
                    aUserSetting.sendGetUserSetting();
                    break;
                case LogOutputState.GetTimerSetting:
                    // 実装用タイマー設定値(要求)
                    var aTimerSetting = new C2_UnitSettingCommand();
                    aTimerSetting.addReceiverObserver(this);
                    aTimerSetting.sendGetTimerSetting();
                    break;
                case LogOutputState.GetSettingInstallation:
                    // 実装用設定１設定値要求
                    var aSettingInstallation = new C2_BuilderCommand();
                    aSettingInstallation.addReceiverObserver(this);
                    //設定値要求
                    aSettingInstallation.sendGetSettingInstallation();
                    break;
                case LogOutputState.GetSettingService:
                    // 実装用設定値２
                    var aSettingService = new C2_BuilderCommand();
                    aSettingService.addReceiverObserver(this);
                    //設定値要求
                    aSettingService.sendGetSettingService();
                    break;
                case LogOutputState.GetSettingFactory:
                    var aSettingFactory = new C2_BuilderCommand();
                    aSettingFactory.addReceiverObserver(this);
                    //設定値要求
                    aSettingFactory.sendGetSettingFactory();
                    break;
            }
        }

        /// <summary>
        /// 履歴取得コマンド
        /// </summary>
        /// <param name="HistoryKind">何のヒストリーを取得するかの情報。0は操作、1はイベント</param>
        /// <param name="NextHistoryID">どこからヒストリーを取得するかの情報</param>
        private void LogGetCommand_history(int HistoryKind, uint NextHistoryID = UInt32.MaxValue)
        {
            Log.dlog("[C2_AppSoftwareInfoViewModel] LogGetCommand_history HistoryKind:" + HistoryKind.ToString() + " nextID:" + NextHistoryID.ToString());

            // 履歴取得IDの登録と取得内容の選択＆送信処理
            var aBaseCommand = new C2_BuilderCommand();
            aBaseCommand.addReceiverObserver(this);
            // 操作履歴の送信要求
            aBaseCommand.sendSetHistoryID(HistoryKind, NextHistoryID);
        }

        /// <summary>
        /// 履歴取得コマンド
        /// </summary>
        private void LogGetCommand_InitAccessLog()
        {
            Log.dlog("[C2_AppSoftwareInfoViewModel] LogGetCommand_InitAccessLog");

            var aBaseCommand = new C2_BuilderCommand();
            aBaseCommand.addReceiverObserver(this);
            // アクセスログの送信要求
            aBaseCommand.sendSetHistoryID_AccessLog(ACCESSLOG_GET_MAX_COUNT);
        }


        /// <summary>
        /// BLEの応答データを受信する
        /// </summary>
        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            // The common error dialog is shown for every status, before the success branch is
            // chosen.
            Log.dlog("[C2_AppSoftwareInfoViewModel] ReceiveExecute success=" + isSuccess.ToString() + ", status=" + status.ToString());

            // 共通エラー表示
            DisplayCommunicationErrorDialog(status);

            if (isSuccess)
            {
                // Only an ack on success moves the chain forward. A successful response with any
                // other status leaves CurrentLogState as it is, and no next request is sent.
                if (status == CommonCheckStatus.C2_AckResponse)
                {
                    switch (CurrentLogState)
                    {
                        case LogOutputState.GetSaleNum:
                            // 販社No
                            SalesNo = C2_BuilderCommand.ServiceData.SalesNo;
                            LogGetCommand(LogOutputState.GetChargePower);
                            break;
                        case LogOutputState.GetChargePower:
                            ChargePowerData = C2_HistoryCommand.PowerHistoryDataBytes;
                            LogGetCommand(LogOutputState.GetDischargePower);
                            break;
                        case LogOutputState.GetDischargePower:
                            DischargePowerData = C2_HistoryCommand.PowerHistoryDataBytes;
                            LogGetCommand(LogOutputState.GetOpeHistory);
                            break;
                        case LogOutputState.GetOpeHistory:
                            // HistoryAnalyze sends the next page itself when it returns true. The
                            // chain moves to the next kind only when it returns false.
                            if (!HistoryAnalyze(ref OpeHistoryData, 0, OPE_HISTORY_SEND_MAX_COUNT))
                            {
                                LogGetCommand(LogOutputState.GetEventHistory);
                            }
                            break;
                        case LogOutputState.GetEventHistory:
                            if (!HistoryAnalyze(ref EventHistoryData, 1, EVENT_HISTORY_SEND_MAX_COUNT))
                            {
                                LogGetCommand(LogOutputState.GetAccessLog);
                            }
                            break;
                        case LogOutputState.GetAccessLog:
                            // Its return value is always false, so the chain always moves on after
                            // a single access-log response.
                            HistoryAnalyze_AccessLog();
                            LogGetCommand(LogOutputState.GetSettingValue);
                            break;
                        case LogOutputState.GetSettingValue:
                            SettingValueData = C2_BuilderCommand.SettingValueDataBytes;
                            LogGetCommand(LogOutputState.GetUserSetting);
                            break;
                        case LogOutputState.GetUserSetting:
                            UserSettingData = C2_UnitSettingCommand.UserSettingDataBytes;
                            LogGetCommand(LogOutputState.GetTimerSetting);
                            break;
                        case LogOutputState.GetTimerSetting:
                            TimerSettingData = C2_UnitSettingCommand.TimerSettingDataBytes;
                            LogGetCommand(LogOutputState.GetSettingInstallation);
                            break;
                        case LogOutputState.GetSettingInstallation:
                            SettingInstallationData = C2_BuilderCommand.SettingInstallationDataBytes;
                            LogGetCommand(LogOutputState.GetSettingService);
                            break;
                        case LogOutputState.GetSettingService:
                            SettingServiceData = C2_BuilderCommand.SettingServiceDataBytes;
                            LogGetCommand(LogOutputState.GetSettingFactory);
                            break;
                        // The last step resumes update pushes before zipping and sets the state to
                        // Zip, so any later response falls into the default case.
                        case LogOutputState.GetSettingFactory:
                            SettingFactoryData = C2_BuilderCommand.SettingFactoryDataBytes;
                            //プッシュ通知を再開させる
                            C2_AdapterSender.GetInstance().setSkipUpdateCommandSend(false);
                            CurrentLogState = LogOutputState.Zip;
                            ZipAndSend();
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Any failed response ends the whole export: the buffers, the guard and the state
                // are reset, loading is hidden, and pushes are resumed.
                ClearLogData();
                FoundationPage.DispLoading(false, LoadingReq.NONE);
                //プッシュ通知を再開させる
                C2_AdapterSender.GetInstance().setSkipUpdateCommandSend(false);


                // The status text is only written to the log here; the dialog was already handled
                // by DisplayCommunicationErrorDialog.
                var message = checkStatus(status);
                if (message != null)
                {
                    Log.wlog("[C2_AppSoftwareInfoViewModel] ReceiveExecute message=" + message);
                }
            }
        }

        /// <summary>
        /// データ受信
        /// </summary>
        /// <param name="historyData">データ格納先</param>
        /// <param name="historyKind">操作履歴かイベント履歴か</param>
        /// <param name="historySendMaxCount">最大受信数</param>
        /// <returns>true：次回処理あり　false：処理完了</returns>
        private bool HistoryAnalyze(ref byte[] historyData, int historyKind, int historySendMaxCount)
        {
            // Appends one fixed-size block per response. Example: three responses leave the buffer
            // at three times TELEGRAM_DATA_SIZE_F6 bytes, in arrival order.
            if (historyData == null)
            {
                historyData = new byte[] { };
            }
            var beforeLength = historyData.Length;
            Array.Resize(ref historyData, historyData.Length + C2_TelegramDefine.TELEGRAM_DATA_SIZE_F6);
            Array.Copy(C2_BuilderCommand.HistoryDataBytes, 0, historyData, beforeLength, C2_TelegramDefine.TELEGRAM_DATA_SIZE_F6);

            // 送信回数の確認
            var HistoryReSend = CheckSendEndHistoryData(C2_BuilderCommand.HistoryDataList, historySendMaxCount);

            if (HistoryReSend)
            {
                //再度IDを指定してもらう
                LogGetCommand_history(historyKind, LatestHistoryID);
            }

            return HistoryReSend;
        }

        /// <summary>
        /// データ受信
        /// </summary>
        /// <returns>true：次回処理あり　false：処理完了</returns>
        private bool HistoryAnalyze_AccessLog()
        {
            // Copies the shared list into a new list, so a later change to
            // C2_BuilderCommand.AccessLogDataList does not alter the buffered list.
            AccessLogData = new List<byte[]>(C2_BuilderCommand.AccessLogDataList);
            return false;
        }

        /// <summary>
        /// Counts the responses received for the current history kind. It is reset at the start of
        /// each kind in LogGetCommand.
        /// </summary>
        private int HistorySendEndCount = 0;

        /// <summary>
        /// 取得したヒストリーの中で何回取得したかと取得を完了するかのチェック
        /// </summary>
        private bool CheckSendEndHistoryData(List<C2_OperationHistoryData> list, int sendEndCount)
        {
            // The ID of the first entry in the first non-empty page is kept, and later page
            // requests start from it.
            if (list.Count > 0 && LatestHistoryID == LATEST_HISTORY_ID_DEFAULT)
            {
                LatestHistoryID = list.First().HistoryID;
            }

            HistorySendEndCount++;

            // Example: with a limit of 100, the 100th response returns false and ends that kind.
            // Below the limit, IsReSend decides whether to continue.
            if (HistorySendEndCount >= sendEndCount)
            {
                Log.dlog("[C2_AppSoftwareInfoViewModel] CheckSendEndHistoryData Upper HistorySendEndCount:" + HistorySendEndCount.ToString());
                return false;
            }
            return IsReSend();//送信を継続できるかを返しています。
        }
    }
}
