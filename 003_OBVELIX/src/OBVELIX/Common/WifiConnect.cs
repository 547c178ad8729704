/*
 * Thin singleton wrapper that forwards every Wi-Fi call to the IWifiConnect resolved from
 * DependencyService, returning its results unchanged.
 */
using OBVELIX.DataModel;
using OBVELIX.Interface;

namespace OBVELIX.Common
{
    /// <summary>
    /// The phone's Wi-Fi: hands each call on to the platform's IWifiConnect.
    /// </summary>
    public class WifiConnect
    {
        private static WifiConnect instance = null;

        public static WifiConnect GetInstance()
        {
            return instance ??= new WifiConnect();
        }

        private IWifiConnect Service
        {
            // Resolved again on each access, not cached, so every call goes to whatever
            // implementation is registered at that moment.
            get { return DependencyService.Get<IWifiConnect>(); }
        }

        public bool checkWifiConnection()
        {
            return Service.checkWifiConnection();
        }

        public NetworkInfoData getNetworkInfo()
        {
            return Service.getNetworkInfo();
        }

        public void Refresh()
        {
            Service.Refresh();
        }

        public void openWifiSetting()
        {
            Service.openWifiSetting();
        }

        public void setMacAddressOnUniqueNumber(byte[] num)
        {
            Service.setMacAddressOnUniqueNumber(num);
        }
    }
}
