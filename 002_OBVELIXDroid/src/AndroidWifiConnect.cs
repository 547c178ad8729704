/*
 * Joins the device to a named WPA/WPA2 access point, reports Wi-Fi and network state, and relays
 * connectivity broadcasts to registered handlers. The static mainActivity and appContext must be
 * set before construction, because the constructor takes the Wi-Fi and location services from
 * appContext and passes itself to the activity. DetectAndDirectConnection first waits for location
 * permission. startDetect then picks the strongest scan entry for the SSID, and startConnect
 * keeps, rebuilds or adds a saved profile for it. addWiFiNetwork, disableWiFiNetwork and
 * enableWiFiNetwork poll the profile list every 500 ms on the calling thread until the link
 * settles or a pass limit is reached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Android.Content;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Interface;

namespace OBVELIX.Droid
{
    public class AndroidWifiConnect : BroadcastReceiver, IWifiConnect
    {
        public static MainActivity mainActivity;
        public static Context appContext;

        /// <summary>
        /// Security classes that getSecurity derives from a scan entry's capability text;
        /// getNetworkSecurity uses them only to tell SECURITY_NONE apart from the rest.
        /// </summary>
        private enum SecurityType
        {
            SECURITY_NONE = 0,
            SECURITY_WEP = 1,
            SECURITY_PSK = 2,
            SECURITY_EAP = 3
        };
        /// <summary>
        /// Ceiling for the priority that addWiFiNetworkCore gives a new profile, so that repeated
        /// additions cannot push priorities higher without limit.
        /// </summary>
        private int MAX_PRIORITY = 999999;
        /// <summary>
        /// Bytes shown as the MAC address by getNetworkInfo. The field is static, so a value set
        /// through one instance is seen by every instance.
        /// </summary>
        private static byte []UniqueNumber = new byte[6];
        /// <summary>
        /// The placeholder the system reports when the SSID is not available; getNetworkInfo turns
        /// it into an empty string.
        /// </summary>
        private string UNKNOWN_SSID_STRING = "<unknown ssid>";

        public WifiManager wifiManager = null;
        public LocationManager locationManager = null;
        public IList<WifiConfiguration> wifiNetworks = null;
        /// <summary>
        /// Holds the scan list last read by getNetworkSecurity; it is static, so all instances
        /// share it.
        /// </summary>
        public static IList<ScanResult> scanResults = null;
        /// <summary>
        /// Obtained lazily by the first getNetworkType call that finds appContext set, and reused
        /// after that.
        /// </summary>
        private ConnectivityManager connectivityManager = null;
        /// <summary>
        /// The event is static, so handlers added through any instance run for broadcasts received
        /// by any instance, and they stay attached until removed.
        /// </summary>
        public static event NetworkChangedEventHandler NetworkChanged;

        // ****************************************************************
        // WifiConnect のサポート
        // ****************************************************************

        /// <summary>
        /// 初期化
        /// </summary>
        public AndroidWifiConnect()
        {
            // If the static contexts are not yet set when this runs, the managers stay null, and
            // checkWifiConnection tries again later.
            WifiConnectInit();
        }

        /// <summary>
        /// 初期化本体
        /// </summary>
        private void WifiConnectInit()
        {
            if (appContext != null)
            {
                // Both managers come from appContext together. When it is missing, wifiManager
                // stays null, and startDetect and startConnect return WifiIsNotAvailable.
                wifiManager = (WifiManager) appContext.GetSystemService(Context.WifiService);
                locationManager = (LocationManager)appContext.GetSystemService(Context.LocationService);
            }

            if(mainActivity != null)
            {
                // This runs on every WifiConnectInit call, including the retry from
                // checkWifiConnection, so the same instance can be passed to the activity more
                // than once.
                mainActivity.SetWiFiConnect(this);
            }
        }

        /// <summary>
        /// ネットワーク状態変化のコールバック
        /// </summary>
        /// <param name="context"></param>
        /// <param name="intent"></param>
        public override void OnReceive(Context context, Intent intent)
        {
            // Every connectivity broadcast goes the same way: log the action, log the active
            // network's details through getNetworkType(true), then raise NetworkChanged with empty
            // arguments. The network type is not passed on, so handlers must query the state
            // themselves.
            Log.dlog("[AndroidWifiConnect] OnReceive() ------------------------ " + intent.Action + " ------------------------");
            Refresh();
            getNetworkType(true);
            NetworkChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// ネットワーク状態変化通知のイベントハンドラを登録する
        /// </summary>
        /// <param name="handler">登録ハンドラ</param>
        public void setNetworkChangedEventHandler(NetworkChangedEventHandler handler)
        {
            // Handlers accumulate; registering the same handler twice makes it run twice for each
            // broadcast.
            NetworkChanged += handler;
        }

        /// <summary>
        /// スキャン情報更新
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// WiFi接続確認
        /// </summary>
        /// <returns>接続済み true:接続 false:切断</returns>
        public bool checkWifiConnection()
        {
            if(wifiManager == null)
            {
                // A missing manager gets one more initialization attempt, which succeeds if
                // appContext was assigned after this instance was built.
                Log.dlog("[AndroidWifiConnect][checkWifiConnection] wifiManager set again");
                WifiConnectInit();
                if (wifiManager == null)
                {
                    return false;
                }
            }
			if (!wifiManager.IsWifiEnabled)
			{
                // ****************************************************************
                // WiFiが無効になっている
                // ****************************************************************
                return false;
            }
			// Completed means the supplicant has finished associating and authenticating. Any
			// other state, including states partway through the handshake, counts as not
			// connected.
			if (wifiManager.ConnectionInfo.SupplicantState != SupplicantState.Completed)
			{
                // ****************************************************************
                // サプリカントが取れていない（＝プロファイルなし？）
                // ****************************************************************
                return false;
            }
            return true;
        }

        /// <summary>
        /// WiFiプロファイル自動登録
        /// </summary>
        /// <param name="ssid">SSID</param>
        /// <param name="key">事前共有キー PSK</param>
        /// <returns></returns>
        public Constants.CommonCheckStatus DetectAndDirectConnection(String ssid, String key)
        {
            Constants.CommonCheckStatus ret = Constants.CommonCheckStatus.NoError;
            // If coarse location is not already granted, the calling thread blocks in 500 ms
            // steps, with no timeout, until the activity sets PermissionCheckComplete. A refused
            // permission returns WiFiLocationPermissionError before any scan data is read.
            if (!mainActivity.CheckMyPermission(Android.Manifest.Permission.AccessCoarseLocation))
            {
                while (!mainActivity.PermissionCheckComplete)
                {
                    Log.dlog("CheckMyPermission wait..");
                    System.Threading.Tasks.Task.Delay(500).Wait();
                }
                Log.dlog("CheckMyPermission result = " + mainActivity.LastCheckPermissionResult.ToString());
                if (!mainActivity.LastCheckPermissionResult)
                {
                    return Constants.CommonCheckStatus.WiFiLocationPermissionError;
                }
            }

            // ****************************************************************
            // スキャン
            // ****************************************************************
            Constants.CommonCheckStatus sret;
            String bssid = "";
            // The strongest BSSID found for the SSID is passed on, so that startConnect can match
            // a saved profile against it or pin a new profile to that access point.
            sret = startDetect(ssid, out bssid);
            if (sret == Constants.CommonCheckStatus.NoError)
            {
                // ****************************************************************
                // コネクション確立
                // ****************************************************************
                ret = startConnect(ssid, key , bssid);
            }
            else
            {
                Log.dlog("[AndroidWifiConnect][DetectAndDirectConnection] ***** status=" + sret.ToString() + " *****");
                // Scan-stage statuses such as WifiNotFound or WiFiLocationServiceNotEnabled are
                // returned to the caller unchanged, and no profile is touched.
                ret = sret;
            }
            return ret;
        }

        /// <summary>
        /// WiFiスキャン
        /// </summary>
        /// <param name="ssid">SSID</param>
        /// <param name="bssid">BSSID</param>
        /// <returns>ステータス</returns>
        private Constants.CommonCheckStatus startDetect(String ssid, out String bssid)
        {
            // The out parameter must be assigned on every return path, so callers get an empty
            // string whenever this method fails.
            bssid = "";
            if (wifiManager == null)
            {
                return Constants.CommonCheckStatus.WifiIsNotAvailable;
            }
            if (!wifiManager.IsWifiEnabled)
            {
                return Constants.CommonCheckStatus.WifiIsNotAvailable;
            }

            // From major version 6, scan results need location to be on. Either the network
            // provider or the GPS provider being enabled is enough to continue.
            if (mainActivity.GetAndroidMajorVersion() >= 6)
            {
                bool network = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
                bool gps = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
                Log.dlog("[AndroidWifiConnect][startScan] ***** locationManager Network=" + network.ToString() + ", Gps=" + gps.ToString());
                if (!network && !gps)
                {
                    // アクセスを有効化してくれないとスキャンできない
                    return Constants.CommonCheckStatus.WiFiLocationServiceNotEnabled;
                }
            }

            // These are the results of the last scan the system holds. No new scan is started
            // here, so an access point that came up after that scan may be missing.
            IList<ScanResult> curScanResults = wifiManager.ScanResults;
            ScanResult maxLevelResult = null;
            Log.dlog("[AndroidWifiConnect][startScan] ***** APスキャン結果" + curScanResults.Count + "件 *****");
            foreach (ScanResult wrslt in curScanResults)
            {
                Log.dlog("[AndroidWifiConnect][startScan] Level(dBm):"
                    + wrslt.Level + ", Frequency:" + wrslt.Frequency
                    + ", BSSID:" + wrslt.Bssid
                    + ", SSID:" + wrslt.Ssid
                    + ", Capabilities=" + wrslt.Capabilities);
                // Uses ordinal, case-sensitive equality against the scan SSID, which the scan
                // entry holds without quotes.
                if (wrslt.Ssid.Equals(ssid))
                {
                    // Keeps the strongest match. Level is in dBm, so -40 replaces -70.
                    if (maxLevelResult == null || maxLevelResult.Level < wrslt.Level)
                    {
                        if (maxLevelResult == null)
                        {
                            Log.dlog("[AndroidWifiConnect][startScan] ***** Hit *****");
                        }
                        else
                        {
                            Log.dlog("[AndroidWifiConnect][startScan] ***** Hit, Update to higher Level *****");
                        }
                        maxLevelResult = wrslt;
                        bssid = wrslt.Bssid;
                    }
                }
            }
            // When no entry matches the SSID, bssid is still empty and WifiNotFound is returned.
            if (maxLevelResult == null)
            {
                return Constants.CommonCheckStatus.WifiNotFound;
            }
            return Constants.CommonCheckStatus.NoError;
        }

        /// <summary>
        /// プロファイル取得
        /// プロファイルがあれば更新
        /// なければ登録
        /// いずれにしても失敗するケースがある。プロファイルを削除して登録することで接続するようになる模様
        /// </summary>
        /// <param name="ssid">SSID</param>
        /// <param name="key">事前共有キー PSK</param>
        /// <param name="bssid">BSSID</param>
        /// <returns></returns>
        private Constants.CommonCheckStatus startConnect(String ssid, String key, String bssid)
        {
            if (wifiManager == null)
            {
                return Constants.CommonCheckStatus.WifiIsNotAvailable;
            }
            // ****************************************************************
            // 登録済みのプロファイルを得る
            // ****************************************************************
            IList<WifiConfiguration> wifiConfiguredList = wifiManager.ConfiguredNetworks;
            WifiConfiguration hitProfile = null;
            foreach (WifiConfiguration wc in wifiConfiguredList)
            {
                Log.dlog("[AndroidWifiConnect][startConnect] NetworkId:" + wc.NetworkId
                    + ", Prio=" + wc.Priority
                    + ", Status=" + wc.StatusField
                    + ", BSSID:" + wc.Bssid
                    + ", SSID:" + wc.Ssid);
                // Saved profiles hold the SSID wrapped in double quotes, so the name is compared
                // in that form. A profile qualifies if it has no BSSID or has the scanned one;
                // when several qualify, the last one listed is used.
                if (wc.Ssid.Equals("\"" + ssid + "\""))
                {
                    if (wc.Bssid == null || wc.Bssid.Equals("") || wc.Bssid.Equals(bssid))
                    {
                        hitProfile = wc;
                        Log.dlog("[AndroidWifiConnect][startConnect]  ***** Profile is Hit *****, StatusField="
                            + wc.StatusField
                            + ",  NetworkId:" + wc.NetworkId
                            + ", BSSID:" + wc.Bssid
                            + ", SSID:" + wc.Ssid);
                    }
                }
            }
            // Highest priority among the saved profiles. A profile added in the not-registered
            // branch gets one above this value.
            int maxPrio = getWiFiMaxPrio();
            Constants.CommonCheckStatus ret = Constants.CommonCheckStatus.NoError;
            if (hitProfile != null)
            {
                // **********************************************
                // 登録済み
                // **********************************************
                if (hitProfile.StatusField == WifiStatus.Current)
                {
                    // カレントだったらなにもしなくていいでしょ..
                    Log.dlog("[AndroidWifiConnect][startConnect] ***** Cur is Hit *****");
                    // The profile is already the active network, so nothing changes and NoError is
                    // returned without waiting.
                    ret = Constants.CommonCheckStatus.NoError;
                }
                else
                {
                    Log.dlog("[AndroidWifiConnect][startConnect] ***** Cur is No Hit *****");


                    // カレントじゃない場合、プロファイルを消して、新規に追加する
                    if (wifiManager.RemoveNetwork(hitProfile.NetworkId))
                    {
                        // ****************************************************************
                        // プロファイルが削除できた場合
                        // ****************************************************************
                        Log.dlog("[AndroidWifiConnect][startConnect] ***** Profile Remove And Add *****");
                        // Read again because the removed profile may have held the highest
                        // priority. The new profile gets maxPrio + 5 + 1; for example, if the
                        // remaining highest priority is 10, the new profile gets 16.
                        maxPrio = getWiFiMaxPrio();
                        ret = addWiFiNetwork(ssid, key, bssid, maxPrio + 5);
                    }
                    else
                    {
                        // ****************************************************************
                        // プロファイルの削除に失敗した場合
                        // プロファイルがもともとないか、新規に追加したばかり
                        // (実際には失敗すると最初から無かったということになっているみたい、、、AddNetwork した直後にRemoveNetworkすると失敗する)
                        // ****************************************************************
                        Log.dlog("[AndroidWifiConnect][startConnect] ***** Profile Remove Fail, Use as it is *****");
                        // When removal fails, the existing profile is kept: the current link is
                        // dropped, the profile is enabled, and the result is polled.
                        bool b = wifiManager.Disconnect();
                        Log.dlog("[AndroidWifiConnect][startConnect] Disconnect() ret=" + b.ToString());
                        // The argument names the profile to leave alone, so this disables every
                        // other saved profile and not hitProfile itself.
                        disableWiFiNetwork(hitProfile.NetworkId);
                        ret = enableWiFiNetwork(hitProfile.NetworkId);
                    }
                }
            }
            else
            {
                // **********************************************
                // 登録してない場合
                // **********************************************
                Log.dlog("[AndroidWifiConnect][startConnect]  ***** Profile is No Hit ***** ");
                // There is no saved match, so a new profile is added with priority maxPrio + 1.
                ret = addWiFiNetwork(ssid, key, bssid, maxPrio);
            }
            Log.dlog("[AndroidWifiConnect][startConnect][RESULT] status=" + ret.ToString());

            // 最後に最終結果を表示してみる
            IList<WifiConfiguration> wifiConfiguredList2 = wifiManager.ConfiguredNetworks;
            // The list is read again only to log the outcome; the status returned was decided by
            // the steps above and is not changed here.
            WifiConfiguration rslt = null;
            foreach (WifiConfiguration wc in wifiConfiguredList2)
            {
                Log.dlog("[AndroidWifiConnect][startConnect][RESULT] NetworkId:" + wc.NetworkId
                    + ", Prio=" + wc.Priority
                    + ", Status=" + wc.StatusField
                    + ", BSSID:" + wc.Bssid
                    + ", SSID:" + wc.Ssid);
                if (wc.Ssid.Equals("\"" + ssid + "\""))
                {
                    // Unlike the first match, this one also accepts a BSSID reported as "any".
                    if (wc.Bssid == null || wc.Bssid.Equals("") || wc.Bssid.Equals("any") || wc.Bssid.Equals(bssid))
                    {
                        rslt = wc;
                    }
                }
            }
            if (rslt != null && rslt.StatusField == WifiStatus.Current)
            {
                Log.dlog("[AndroidWifiConnect][startConnect][RESULT] AP登録成功");
            }
            else if(rslt != null && rslt.StatusField != WifiStatus.Current)
            {
                Log.dlog("[AndroidWifiConnect][startConnect][RESULT] AP登録失敗（有効化できず）");
            }
            else
            {
                Log.dlog("[AndroidWifiConnect][startConnect][RESULT] AP登録失敗（追加できず）");
            }

            return ret;
        }

        /// <summary>
        /// 登録されているWiFiの最大Prioを調べる
        /// </summary>
        /// <returns>Prio</returns>
        private int getWiFiMaxPrio()
        {
            IList<WifiConfiguration> wifiConfiguredList = wifiManager.ConfiguredNetworks;
            // Starts at 0, so an empty list or only negative priorities give 0. For example,
            // priorities 3, 7 and 5 give 7.
            int maxPrio = 0;
            foreach (WifiConfiguration wc in wifiConfiguredList)
            {
                // ******************************************************
                // 登録済みの設定情報のプライオリティの最大値を調べる
                // ******************************************************
                if (wc.Priority > maxPrio)
                {
                    maxPrio = wc.Priority;
                }
            }
            Log.dlog("[AndroidWifiConnect][getWiFiMaxPrio] maxPrio=" + maxPrio.ToString());
            return maxPrio;
        }


        /// <summary>
        /// プロファイルを追加して有効にする
        /// </summary>
        /// <param name="ssid">SSID</param>
        /// <param name="key">事前共有キー PSK</param>
        /// <param name="bssid">BSSID</param>
        /// <returns>ステータス</returns>
        private Constants.CommonCheckStatus addWiFiNetwork(String ssid, String key, String bssid, int maxPrio)
        {
            // No saved profile has id -1, so this first pass disables every profile that is not
            // already Disabled, leaving nothing to compete with the profile about to be added.
            List<int>disabledIdList = disableWiFiNetwork(-1);
            // AddNetwork reports a rejected profile as -1, and that becomes
            // WifiConnectProfileError.
            int networkId = addWiFiNetworkCore(ssid, key, bssid, maxPrio);
            if (networkId == -1)
            {
                return Constants.CommonCheckStatus.WifiConnectProfileError;
            }
            else
            {
                // A second pass after the addition disables any profile that became active again
                // in the meantime, skipping the new one.
                disabledIdList.AddRange(disableWiFiNetwork(networkId));
                {
                    // The result is whatever the enable-and-poll loop reports: NoError or
                    // WifiCouldNotConnect.
                    return enableWiFiNetwork(networkId);
                }
            }
        }

        /// <summary>
        /// プロファイルを無効にする
        /// </summary>
        /// <param name="networkId">無効にしないデフォルトプロファイルのID</param>
        private List<int> disableWiFiNetwork(int networkId)
        {
            // networkId names the one profile left untouched; passing -1 matches no saved profile,
            // so every profile is processed.
            List<int> idList = new List<int>();
            foreach (WifiConfiguration wc in wifiManager.ConfiguredNetworks)
            {
                if (wc.NetworkId != networkId)
                {
                    // Profiles already Disabled are skipped and left out of the returned list.
                    if (wc.StatusField != WifiStatus.Disabled)
                    {
                        // ********************************
                         // プロファイルを無効にしてみる
                         // 結果を確認して、無効状態になるまで繰り返す
                         // ********************************
                        bool complete = false;
                        WifiStatus beforeStatus = wc.StatusField;
                        // Makes at most 20 checks 500 ms apart, about 10 seconds per profile.
                        // DisableNetwork is called only on the first pass; later passes only watch
                        // the state.
                        for (int i = 0; i < 20; i++)
                        {
                            if (i == 0)
                            {
                                bool b = wifiManager.DisableNetwork(wc.NetworkId);
                                Log.dlog("[AndroidWifiConnect][disableWiFiNetwork] ret=" + b.ToString()
                                    + ", NetworkId=" + wc.NetworkId
                                    + ", Ssid=" + wc.Ssid
                                    + ", Status(before)=" + beforeStatus.ToString());
                                if (b == false)
                                {
                                    // 無効化呼び出し自身が失敗したらこれ以上なにもすることはない
                                    break;
                                }
                            }
                            bool findId = false;
                            foreach (WifiConfiguration wc2 in wifiManager.ConfiguredNetworks)
                            {
                                // ************************************
                                // ステータスはCurrent(接続中=Enable)からDisabled(無効)状態に変わる
                                // 無効になるまで（中途半端な遷移をしなくなるまで）0.5秒ごと20回繰り返す
                                // ************************************
                                if (wc2.NetworkId == wc.NetworkId)
                                {
                                    // Completion is judged by the whole Wi-Fi link dropping, not
                                    // by this profile's own status. While another network keeps
                                    // the supplicant Completed, the loop runs through all 20
                                    // passes.
                                    bool checkConnect = checkWifiConnection();
                                    Log.dlog("[AndroidWifiConnect][disableWiFiNetwork] NetworkId=" + wc2.NetworkId
                                        + ", StatusField=" + wc2.StatusField
                                        + ", checkWifiConnection() = " + checkConnect.ToString()
                                        + ", SupplicantState=" + wifiManager.ConnectionInfo.SupplicantState
                                        + ", (" + i + "/" + 20 + ")");
                                    // 取れなければサプリカントはDisconnected になるようだ
                                    if (checkConnect == false)
                                    {
                                        Log.dlog("[AndroidWifiConnect][disableWiFiNetwork] Disable Compl.");
                                        complete = true;
                                    }
                                    findId = true;
                                }
                            }
                            // The profile is no longer in the saved list, so there is nothing left
                            // to wait for.
                            if (findId == false)
                            {
                                Log.dlog("[AndroidWifiConnect][disableWiFiNetwork] No Hit");
                                break;
                            }
                            if (complete)
                            {
                                break;
                            }
                            System.Threading.Tasks.Task.Delay(500).Wait();
                        }
                        // The id is recorded whether or not disabling finished, including when
                        // DisableNetwork returned false.
                        idList.Add(wc.NetworkId);
                        Log.dlog("[AndroidWifiConnect][disableWiFiNetwork] DisableNetwork() id=" + wc.NetworkId);
                    }
                }
            }

            // Logs the whole saved list once all disables are done; nothing read here affects the
            // returned ids.
            foreach (WifiConfiguration wc2 in wifiManager.ConfiguredNetworks)
            {
                Log.dlog("[AndroidWifiConnect][disableWiFiNetwork][RESULT] NetworkId:" + wc2.NetworkId
                    + ", Prio=" + wc2.Priority
                    + ", Status=" + wc2.StatusField
                    + ", BSSID:" + wc2.Bssid
                    + ", SSID:" + wc2.Ssid);
            }
            return idList;
        }

        /// <summary>
        /// プロファイルを有効にする
        /// </summary>
        /// <param name="networkId">プロファイルID</param>
        /// <returns>ステータス</returns>
        private Constants.CommonCheckStatus enableWiFiNetwork(int networkId)
        {
            // Up to 3 rounds of 20 checks 500 ms apart, about 30 seconds in total, before
            // WifiCouldNotConnect is returned. Each round calls EnableNetwork and Reconnect once,
            // on its first pass, after that pass's check.
            int maxCnt = 3;
            for (int cnt = 0; cnt < maxCnt; cnt++)
            {
                // ***********************************************************
                // 実際にWifi切り替え成功したかをチェックしながら繰り返す
                // 10秒チェックして有効にならないようなら最初からやり直す
                // ***********************************************************
                for (int i = 0; i < 20; i++)
                {
                    // ********************************
                     // プロファイルを有効にしてみる
                     // 結果を確認して、有効状態になるまで繰り返す
                     // ********************************
                    bool findNetworkId = false;
                    // The target profile is looked up again on every pass, because the system's
                    // list reflects status changes only when it is read anew.
                    foreach (WifiConfiguration wc in wifiManager.ConfiguredNetworks)
                    {
                        // ************************************
                        // ステータスがCurrentになり接続が確認できたらOK
                        // 接続できるまで0.5秒ごと20回繰り返す
                        // ************************************
                        if (wc.NetworkId == networkId)
                        {
                            bool checkConnect = checkWifiConnection();
                            Log.dlog("[AndroidWifiConnect][enableWiFiNetwork] StatusField=" + wc.StatusField
                                + ", checkWifiConnection() = " + checkConnect.ToString()
                                + ", SupplicantState=" + wifiManager.ConnectionInfo.SupplicantState
                                + ", (" + i + "/" + 20 + ")");
                            // Success needs both things: the profile reported as Current, and the
                            // supplicant at Completed.
                            if (wc.StatusField == WifiStatus.Current & checkConnect)
                            {
                                Log.dlog("[AndroidWifiConnect][enableWiFiNetwork] Connection Compl.");
                                return Constants.CommonCheckStatus.NoError;
                            }
                            findNetworkId = true;
                        }
                    }
                    // A missing id is only logged; polling still runs until the passes are used
                    // up.
                    if (findNetworkId == false)
                    {
                        Log.dlog("[AndroidWifiConnect][enableWiFiNetwork] No Hit");
                    }
                    // The status check comes before the first enable call, so a profile that is
                    // already current returns NoError without EnableNetwork being called.
                    if (i == 0)
                    {
                        // **************************************************
                        // 最初の一回だけ接続を試みる
                        // **************************************************
                        // The true argument asks the system to disable all other profiles while it
                        // connects to this one.
                        bool b = wifiManager.EnableNetwork(networkId, true);
                        Log.dlog("[AndroidWifiConnect][enableWiFiNetwork] cnt=" + cnt.ToString() + ", ret=" + b.ToString());
                        wifiManager.Reconnect();
                    }

                    System.Threading.Tasks.Task.Delay(500).Wait();
                }
            }
            // Reached only after all three rounds pass without both success conditions holding at
            // the same time.
            return Constants.CommonCheckStatus.WifiCouldNotConnect;
        }

        /// <summary>
        /// プロファイルを追加する
        /// </summary>
        /// <param name="ssid">SSID</param>
        /// <param name="key">事前共有キー PSK</param>
        /// <param name="bssid">BSSID</param>
        /// <returns>プロファイルID</returns>
        private int addWiFiNetworkCore(String ssid, String key, String bssid, int maxPrio)
        {
            WifiConfiguration config = new WifiConfiguration();
            {
                // The SSID and key are wrapped in double quotes, which tells the system they are a
                // plain-text name and a plain-text passphrase rather than hex.
                config.Ssid = "\"" + ssid + "\"";
                // Pins the profile to the access point chosen in startDetect.
                config.Bssid = bssid;
                // For example, maxPrio 10 gives priority 11, while maxPrio 999999 or more gives
                // 999999.
                config.Priority = (maxPrio < MAX_PRIORITY ? maxPrio + 1 : MAX_PRIORITY);
                // Allows WPA and RSN (WPA2) with pre-shared-key management, and CCMP or TKIP as
                // pairwise ciphers; the group ciphers also include the two WEP values.
                config.AllowedProtocols.Set((int)ProtocolType.Wpa);
                config.AllowedProtocols.Set((int)ProtocolType.Rsn);
                config.AllowedKeyManagement.Set((int)KeyManagementType.WpaPsk);
                config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Ccmp);
                config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Tkip);
                config.AllowedGroupCiphers.Set((int)GroupCipherType.Tkip);
                config.AllowedGroupCiphers.Set((int)GroupCipherType.Ccmp);
                config.AllowedGroupCiphers.Set((int)GroupCipherType.Wep40);
                config.AllowedGroupCiphers.Set((int)GroupCipherType.Wep104);
                config.PreSharedKey = "\"" + key + "\"";
            };
            // Returns the system's id for the new profile, or -1 if it refuses the profile;
            // addWiFiNetwork checks for -1.
            int networkId = wifiManager.AddNetwork(config);
            Log.dlog("[AndroidWifiConnect][addWiFiNetworkCore] networkId=" + networkId.ToString());
            return networkId;
        }

        /// <summary>
        /// WiFiの設定画面を開く
        /// </summary>
        public void openWifiSetting()
        {
            // Opens the system Wi-Fi settings screen from the activity MAUI currently tracks. If
            // there is no current activity, nothing happens; request code 0 is passed.
            Android.Content.Intent wifiSettingsIntent = new Android.Content.Intent(Android.Provider.Settings.ActionWifiSettings);
            Microsoft.Maui.ApplicationModel.Platform.CurrentActivity?.StartActivityForResult(wifiSettingsIntent, 0);
        }

        /// <summary>
        /// ネットワーク情報取得
        /// </summary>
        /// <returns>NetworkInfoData型データ</returns>
        public NetworkInfoData getNetworkInfo()
        {
            NetworkInfoData data = new NetworkInfoData();
            // If wifiManager is null, the address stays 0 and the SSID stays empty.
            int ipaddress = 0;
			String ssid = "";

            if (wifiManager != null)
            {
                ipaddress = wifiManager.ConnectionInfo.IpAddress;
				// The SSID is kept as the system reports it, quotes included, except for the
				// unknown placeholder.
				ssid = (wifiManager.ConnectionInfo.SSID.Equals(UNKNOWN_SSID_STRING) ? "" : wifiManager.ConnectionInfo.SSID);
            }

            // 資料によって IPアドレスは Reverse Order 表記になっている模様
            data.NetworkType = getNetworkType(false);
            // The raw integer from ConnectionInfo is passed to setIpAddress as it is.
            data.setIpAddress(ipaddress);
            // Hex text from the stored bytes, with its spaces replaced by colons.
            data.MacAddress = Util.convertHexString(UniqueNumber).Replace(" ", ":");
            data.SSID = ssid;
            // The device's model name as reported by the build properties.
            data.DeviceName = Build.Model;
            return data;
        }

        /// <summary>
        /// Network状態確認
        /// </summary>
        /// <returns>NetworkInfoData.NetworkTypes型データ</returns>
        private NetworkInfoData.NetworkTypes getNetworkType(bool dispMsg)
        {
            // Unknown is kept only when appContext is missing; with a context, the result is None,
            // WiFi, Mobile or Ether.
            NetworkInfoData.NetworkTypes networkType = NetworkInfoData.NetworkTypes.NetworkTypesUnknown;

            if (appContext == null)
            {
                return networkType;
            }
            if(connectivityManager == null)
            {
                connectivityManager = (ConnectivityManager)appContext.GetSystemService(Context.ConnectivityService);
            }
            // No active network at all gives NetworkTypesNone.
            NetworkInfo activeNetwork = connectivityManager.ActiveNetworkInfo;

            if (dispMsg)
            {
                if (activeNetwork == null)
                {
                    Log.dlog("[AndroidWifiConnect] #### ActiveNetwork #### .. None");
                }
                else
                {
                    Log.dlog("[AndroidWifiConnect] #### ActiveNetwork #### Type: " + activeNetwork.Type + ", TypeName:" + activeNetwork.TypeName + ", SubType: " + activeNetwork.Subtype + ", SubTypeName:" + activeNetwork.SubtypeName);
                }
            }
            if (activeNetwork == null)
            {
                // 電波なし
                networkType = NetworkInfoData.NetworkTypes.NetworkTypesNone;
            }
            else
            {
                // Wi-Fi maps to WiFi, the five mobile types map to Mobile, and every other type,
                // such as Ethernet or Bluetooth, maps to Ether.
                if (activeNetwork.Type == ConnectivityType.Wifi)
                {
                    // Wi-Fi
                    networkType = NetworkInfoData.NetworkTypes.NetworkTypesWiFi;
                }
                else if (
                    activeNetwork.Type == ConnectivityType.Mobile
                    || activeNetwork.Type == ConnectivityType.MobileMms
                    || activeNetwork.Type == ConnectivityType.MobileHipri
                    || activeNetwork.Type == ConnectivityType.MobileDun
                    || activeNetwork.Type == ConnectivityType.MobileSupl
                    )
                {
                    // 携帯
                    networkType = NetworkInfoData.NetworkTypes.NetworkTypesMobile;
                }
                else
                {
                    // ネットワーク
                    networkType = NetworkInfoData.NetworkTypes.NetworkTypesEther;
                }
            }

            return networkType;
        }

        /// <summary>
        /// ネットワークセキュリティタイプ取得
        /// ScanResultの情報から認証要求がされているタイプを判定する
        /// （位置情報有効になっていないと使えない。未設定の場合は値が返ってこない
        /// 　 StatusCode.Success(0) を除き StatusCode型のエラー値で復帰する)
        /// </summary>
        /// <returns>CommonCheckStatus型ステータス</returns>
        public Constants.CommonCheckStatus getNetworkSecurity()
        {
            Constants.CommonCheckStatus ret = Constants.CommonCheckStatus.NoError;
            // Uses the same blocking permission wait as DetectAndDirectConnection, but returns its
            // own error code when permission is refused.
            if (!mainActivity.CheckMyPermission(Android.Manifest.Permission.AccessCoarseLocation))
            {
                while (!mainActivity.PermissionCheckComplete)
                {
                    Log.dlog("CheckMyPermission wait..");
                    System.Threading.Tasks.Task.Delay(500).Wait();
                }
                Log.dlog("CheckMyPermission result = " + mainActivity.LastCheckPermissionResult.ToString());
                if (!mainActivity.LastCheckPermissionResult)
                {
                    return Constants.CommonCheckStatus.WiFiSecurityLocationPermissionError;
                }
            }

            // The same location-provider rule as in startDetect: from major version 6, one enabled
            // provider is required.
            if (mainActivity.GetAndroidMajorVersion() >= 6)
            {
                bool network = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
                bool gps = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
                Log.dlog("[AndroidWifiConnect][getNetworkSecurity] ***** locationManager Network=" + network.ToString() + ", Gps=" + gps.ToString());
                if (!network && !gps)
                {
                    // アクセスを有効化してくれないとスキャンできない
                    return Constants.CommonCheckStatus.WiFiSecurityLocationServiceNotEnabled;
                }
            }

            // Stores the cached scan list in the static field, replacing the list from any earlier
            // call on any instance.
            scanResults = wifiManager.ScanResults;
            // The scan result of the connected network, whose SSID the system reports in quotes.
            ScanResult connected = null;
            foreach (ScanResult result in scanResults ?? new List<ScanResult>())
            {
                // If several entries share the connected SSID, the last one in the list is used.
                if (("\"" + result.Ssid + "\"").Equals(wifiManager.ConnectionInfo.SSID)) connected = result;
            }
            if (connected != null)
            {
                // For example, capabilities "[WPA2-PSK-CCMP][ESS]" give SECURITY_PSK and NoError,
                // while "[ESS]" alone gives SECURITY_NONE and WiFiIllegulaErrorSecurityNone.
                if (getSecurity(connected) == SecurityType.SECURITY_NONE)
                {
                    ret = Constants.CommonCheckStatus.WiFiIllegulaErrorSecurityNone;
                }
                else
                {
                    ret = Constants.CommonCheckStatus.NoError;
                }
            }
            else
            {
                // An empty or missing scan list, or one without the connected network, is treated
                // as success.
                ret = Constants.CommonCheckStatus.NoError;
            }

            return ret;
        }

        /// <summary>
        /// MacAddress バイト配列型情報セット
        /// </summary>
        /// <param name="num"></param>
        public void setMacAddressOnUniqueNumber(byte[] num)
        {
            // Copies into a new array, so later changes to num are not seen. Any length is
            // accepted, and num must not be null.
            UniqueNumber = new byte[num.Length];
            for (int i = 0; i < num.Length; i++)
            {
                UniqueNumber[i] = num[i];
            }
        }

        /// <summary>
        /// IPアドレスPrivate属チェックの有効無効をセットする
        /// </summary>
        /// <param name="isCheck">true:有効 false:無効</param>
        public void setIsCheckPrivateIpAddress(bool isCheck)
        {
        }

        /// <summary>
        /// ネットワークのセキュリティタイプを得る
        /// </summary>
        /// <param name="result">ScanResult型型</param>
        /// <returns>SecurityType型型</returns>
        private static SecurityType getSecurity(ScanResult result)
        {
            // Substring checks run in the order WEP, PSK, EAP, and the first match wins; for
            // example, "[WPA2-EAP-CCMP]" gives SECURITY_EAP. The checks are case-sensitive.
            if (result.Capabilities.Contains("WEP"))
            {
                return SecurityType.SECURITY_WEP;
            }
            else if (result.Capabilities.Contains("PSK"))
            {
                return SecurityType.SECURITY_PSK;
            }
            else if (result.Capabilities.Contains("EAP"))
            {
                return SecurityType.SECURITY_EAP;
            }
            return SecurityType.SECURITY_NONE;
        }

        /// <summary>
        /// 位置情報サービスへのアクセス権限確認、および有効化
        /// </summary>
        /// <returns>ステータス</returns>
        public Constants.CommonCheckStatus CheckLocationPermissionAndEnable()
        {
            // Checks fine location rather than the coarse location used before scanning, and waits
            // with the same blocking loop when it is not already granted.
            if (!mainActivity.CheckMyPermission(Android.Manifest.Permission.AccessFineLocation))
            {
                while (!mainActivity.PermissionCheckComplete)
                {
                    Log.dlog("CheckMyPermission wait..");
                    System.Threading.Tasks.Task.Delay(500).Wait();
                }
                Log.dlog("CheckMyPermission result = " + mainActivity.LastCheckPermissionResult.ToString());
                if (!mainActivity.LastCheckPermissionResult)
                {
                    return Constants.CommonCheckStatus.StatusLocationPermissionError;
                }
            }

            bool gps = false;
            // A null locationManager counts as GPS off, so the result is
            // StatusLocationSettingsError.
            if (locationManager != null)
            {
                gps = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
                Log.dlog("[AndroidWifiConnect][CheckLocationPermissionAndEnable] ***** locationManager Gps=" + gps.ToString());
            }
            // Only the GPS provider counts here; a device with network location alone still gets
            // StatusLocationSettingsError.
            if (!gps)
            {
                return Constants.CommonCheckStatus.StatusLocationSettingsError;
            }

            return Constants.CommonCheckStatus.NoError;
        }
    }
}
