// Stand-in for Android.Net, Android.Net.Wifi and Android.Locations: the stand-in phone is joined
// to one Wi-Fi network, this machine, at 127.0.0.1 with the SSID from OBVELIX_WIFI_SSID
// (default OBVELIX-TEST). Changes of the connection are broadcast as CONNECTIVITY_CHANGE to the
// receivers an activity registered.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Net
{
    public class Uri : IParcelable
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1, MobileMms = 2, MobileSupl = 3, MobileDun = 4, MobileHipri = 5 }

    public class NetworkInfo
    {
        public ConnectivityType Type { get; set; }
        public string TypeName { get; set; }
        public int Subtype { get; set; }
        public string SubtypeName { get; set; } = "";
    }

    public class ConnectivityManager
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        internal static readonly ConnectivityManager Device = new ConnectivityManager();

        public NetworkInfo ActiveNetworkInfo => Wifi.WifiManager.Device.Connected ? new NetworkInfo { Type = ConnectivityType.Wifi, TypeName = "WIFI" } : null;
    }
}

namespace Android.Net.Wifi
{
    public enum WifiStatus { Current = 0, Disabled = 1, Enabled = 2 }
    public enum ProtocolType { Wpa = 0, Rsn = 1 }
    public enum KeyManagementType { None = 0, WpaPsk = 1, WpaEap = 2, Ieee8021x = 3 }
    public enum PairwiseCipherType { None = 0, Tkip = 1, Ccmp = 2 }
    public enum GroupCipherType { Wep40 = 0, Wep104 = 1, Tkip = 2, Ccmp = 3 }

    /// <summary>A Java class, compared by reference: one object per state.</summary>
    public sealed class SupplicantState
    {
        public static readonly SupplicantState Completed = new SupplicantState("COMPLETED");
        public static readonly SupplicantState Disconnected = new SupplicantState("DISCONNECTED");
        readonly string name;
        SupplicantState(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public class WifiInfo
    {
        public SupplicantState SupplicantState { get; set; }
        /// <summary>IPv4 address with the first octet in the lowest byte.</summary>
        public int IpAddress { get; set; }
        public string SSID { get; set; }
    }

    public class ScanResult
    {
        public string Ssid { get; set; }
        public string Bssid { get; set; }
        public int Level { get; set; }
        public int Frequency { get; set; }
        public string Capabilities { get; set; }
    }

    public class WifiConfiguration
    {
        public string Ssid { get; set; }
        public string Bssid { get; set; }
        public int Priority { get; set; }
        public int NetworkId { get; set; } = -1;
        public WifiStatus StatusField { get; set; } = WifiStatus.Enabled;
        public string PreSharedKey { get; set; }
        public Java.Util.BitSet AllowedProtocols { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedKeyManagement { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedPairwiseCiphers { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedGroupCiphers { get; } = new Java.Util.BitSet();
    }

    public class WifiManager
    {
        internal static readonly WifiManager Device = new WifiManager();

        public static string Ssid => StandIn.Setting("OBVELIX_WIFI_SSID", "OBVELIX-TEST");
        const string Bssid = "02:00:00:00:00:01";
        readonly List<WifiConfiguration> profiles = new List<WifiConfiguration>();
        int nextId = 1;

        WifiManager()
        {
            profiles.Add(new WifiConfiguration { NetworkId = 0, Ssid = "\"" + Ssid + "\"", Bssid = "", StatusField = WifiStatus.Current });
        }

        internal bool Connected => profiles.Any(p => p.StatusField == WifiStatus.Current);

        /// <summary>
        /// Always true in this stub, unlike Android, where it reports whether Wi-Fi is switched on.
        /// </summary>
        public bool IsWifiEnabled => true;

        public WifiInfo ConnectionInfo => Connected
            ? new WifiInfo { SupplicantState = SupplicantState.Completed, IpAddress = 0x0100007F, SSID = "\"" + Ssid + "\"" }
            : new WifiInfo { SupplicantState = SupplicantState.Disconnected, IpAddress = 0, SSID = "<unknown ssid>" };

        /// <summary>An open neighbour's access point is in range too, ahead of the joined network's.</summary>
        public IList<ScanResult> ScanResults => new List<ScanResult>
        {
            new ScanResult { Ssid = "NEIGHBOUR-FREE", Bssid = "02:00:00:00:00:02", Level = -70, Frequency = 2437, Capabilities = "[ESS]" },
            new ScanResult { Ssid = Ssid, Bssid = Bssid, Level = -40, Frequency = 2412, Capabilities = "[WPA2-PSK-CCMP][ESS]" },
        };

        public IList<WifiConfiguration> ConfiguredNetworks => profiles.ToList();

        /// <summary>
        /// Here the new profile is marked enabled at once and the call never fails; on Android a
        /// newly added network starts disabled until EnableNetwork is called, and the call returns
        /// -1 on failure.
        /// </summary>
        public int AddNetwork(WifiConfiguration config)
        {
            config.NetworkId = nextId++;
            config.StatusField = WifiStatus.Enabled;
            profiles.Add(config);
            return config.NetworkId;
        }

        public bool RemoveNetwork(int netId) => Change(() => profiles.RemoveAll(p => p.NetworkId == netId) > 0);

        public bool Disconnect() => Change(() => SetStatus(p => p.StatusField == WifiStatus.Current, WifiStatus.Enabled));

        public bool DisableNetwork(int netId) => Change(() => SetStatus(p => p.NetworkId == netId, WifiStatus.Disabled));

        /// <summary>With attemptConnect the others are disabled and the phone joins this profile if its SSID is in range.</summary>
        public bool EnableNetwork(int netId, bool attemptConnect) => Change(() =>
        {
            var profile = profiles.FirstOrDefault(p => p.NetworkId == netId);
            if (profile == null) return false;
            if (!attemptConnect) { profile.StatusField = WifiStatus.Enabled; return true; }
            SetStatus(p => p != profile, WifiStatus.Disabled);
            profile.StatusField = profile.Ssid == "\"" + Ssid + "\"" ? WifiStatus.Current : WifiStatus.Enabled;
            return true;
        });

        public bool Reconnect() => Change(() =>
        {
            var profile = profiles.FirstOrDefault(p => p.StatusField == WifiStatus.Enabled && p.Ssid == "\"" + Ssid + "\"");
            if (!Connected && profile != null) profile.StatusField = WifiStatus.Current;
            return true;
        });

        /// <summary>Joins or leaves the network, as walking in or out of range would (tests, the launcher's "wifi" command).</summary>
        public static void SetConnected(bool connected) => Device.Change(() =>
        {
            if (!connected) return Device.SetStatus(p => p.StatusField == WifiStatus.Current, WifiStatus.Enabled);
            var profile = Device.profiles.FirstOrDefault(p => p.Ssid == "\"" + Ssid + "\"");
            if (profile == null) Device.profiles.Add(profile = new WifiConfiguration { NetworkId = Device.nextId++, Ssid = "\"" + Ssid + "\"", Bssid = "" });
            if (!Device.Connected) profile.StatusField = WifiStatus.Current;
            return true;
        });

        bool SetStatus(Func<WifiConfiguration, bool> which, WifiStatus status)
        {
            var list = profiles.Where(which).ToList();
            list.ForEach(p => p.StatusField = status);
            return list.Count > 0;
        }

        /// <summary>Runs a change and broadcasts CONNECTIVITY_CHANGE when the connection came or went.</summary>
        bool Change(Func<bool> change)
        {
            bool before;
            bool result;
            lock (profiles)
            {
                before = Connected;
                result = change();
            }
            if (before != Connected)
            {
                StandIn.Record("wifi " + (Connected ? "connected to " + Ssid : "disconnected"));
                Host.Broadcast(new Intent(ConnectivityManager.ConnectivityAction));
            }
            return result;
        }
    }
}

namespace Android.Locations
{
    public class LocationManager
    {
        public const string NetworkProvider = "network";
        public const string GpsProvider = "gps";
        internal static readonly LocationManager Device = new LocationManager();
        /// <summary>
        /// Always true in this stub, whatever provider name is passed, unlike Android, where it
        /// reports whether that location provider is switched on.
        /// </summary>
        public bool IsProviderEnabled(string provider) => true;
    }
}
