/*
 * Declares Wi-Fi connection checks, network info, refresh, opening Wi-Fi settings and setting a
 * MAC-based unique number, plus a network-changed delegate.
 */
using System;
using OBVELIX.DataModel;

namespace OBVELIX.Interface
{
    public delegate void NetworkChangedEventHandler(object sender, EventArgs e);

    public interface IWifiConnect
    {
        bool checkWifiConnection();
        NetworkInfoData getNetworkInfo();
        void Refresh();
        void openWifiSetting();
        void setMacAddressOnUniqueNumber(byte[] num);
    }
}
