/*
 * Refreshes the shared static connection-settings snapshot from local state without sending any
 * telegram, then notifies the shared observer list. update marks the updater busy, and localUpdate
 * fills a new ConnectSettingData with Wi-Fi info and pairing info and publishes it to Data. The
 * busy flag is cleared and observers are notified only after Data has been replaced.
 */
using System.Collections.Generic;
using static OBVELIX.Common.Constants;
using static OBVELIX.Model.Telegram.TelegramDefine;
using OBVELIX.Common;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Model.Update.DefaultUpdate;
using OBVELIX.Model.Command;
using OBVELIX.DataModel;
using OBVELIX.Model.Update;
using OBVELIX.ViewModel;
using OBVELIX.Model.Telegram;

namespace OBVELIX.Model.Update
{
    /// <summary>
    /// 機能 Default ConnectSettingUpdate
    /// </summary>
    class ConnectSettingUpdate : ObCycleUpdate
    {
        /// <summary>
        /// Static, so every instance and reader sees the same latest snapshot; it starts as an
        /// empty object rather than null.
        /// </summary>
        public  static ConnectSettingData Data { get; protected set; } = new ConnectSettingData();
        private ConnectSettingData tmpData { get; set; } = null;

        /// <summary>
        /// UpdaterObserverリスト
        /// </summary>
        private static List<IObUpdater> _UpdaterObservers = new List<IObUpdater>();
        protected override List<IObUpdater> UpdaterObservers
        {
            // The backing list is static, so every instance returns the same list.
            get { return _UpdaterObservers; }
        }

        /// <summary>
        /// アップデート
        /// </summary>
        public void update()
        {
            Log.dlog(false, "[ConnectSettingUpdate] update");
            updating = true;
            // テレグラム送信はせず、ローカルの値を拾って表示するだけなので、単純にここで更新処理をしてしまう。
            localUpdate();
            updating = false;
            // No reply is awaited, so observers always get a valid result with the
            // NoCommunicationResponse status.
            notifyUpdaterObserver(true, CommonCheckStatus.NoCommunicationResponse);
        }
        private void localUpdate()
        {
            // Every call builds a fresh object, so Data is replaced only once it is filled.
            tmpData = new ConnectSettingData();

            //Wi-Fi情報
            tmpData.NetworkInfo = WifiConnect.GetInstance().getNetworkInfo();

            //ペアリング情報
            tmpData.Pairing = (FoundationPageViewModel.IsConnectModelC2() ? Model.Telegram.C2_Adapter.Pairing : Model.Telegram.Adapter.Pairing);

            Data = tmpData;
        }
    }
}
