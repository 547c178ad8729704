using OBVELIX.DataModel;
using OBVELIX.Model.Update;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// Network and pairing state (DebugConnectSettingPage): ConnectSettingUpdate.Data, read once
    /// when created and again on each of that updater's results.
    /// </summary>
    internal class ConnectSettingViewModel : BaseViewModel, IObUpdater
    {
        public ConnectSettingViewModel()
        {
            var update = new ConnectSettingUpdate();
            update.addUpdaterObserver(this);
            update.update();
        }

        public override void SetDummyData()
        {
        }

        public void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer)
        {
            Data = ConnectSettingUpdate.Data;
        }

        public ConnectSettingData Data
        {
            get => (ConnectSettingData)_Data;
            private set
            {
                _Data = value;
                OnPropertyChanged();
            }
        }
    }
}
