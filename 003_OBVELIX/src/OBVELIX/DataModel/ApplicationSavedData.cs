/*
 * Groups pairing data and app settings in one object, and the constructor fills both so neither
 * starts null.
 */
using static OBVELIX.DataModel.ConnectSettingData;

namespace OBVELIX.DataModel
{
    public class ApplicationSavedData
    {
        public PairingData Pairing { get; set; }

        public AppSettingData AppSetting { get; set; }

        public ApplicationSavedData()
        {
            Pairing = new PairingData();
            AppSetting = new AppSettingData();
        }
    }
}
