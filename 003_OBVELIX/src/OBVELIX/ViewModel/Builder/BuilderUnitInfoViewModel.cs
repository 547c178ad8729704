/*
 * Shows the unit's information and diagnosis list. The constructor registers itself with a new
 * BuilderUnitInfoUpdate and starts it. Each successful, status-clean result copies the update's
 * static Data here, which notifies both Data and DiagInfoList.
 */
using System.Collections.Generic;
using OBVELIX.DataModel;
using OBVELIX.Model.Update;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel.Builder
{
    /// <summary>
    /// The unit's own information and diagnosis list (DebugInstallationSettingPage):
    /// BuilderUnitInfoUpdate.Data, asked for once when created and shown on each successful result.
    /// </summary>
    internal class BuilderUnitInfoViewModel : BaseViewModel, IObUpdater
    {
        public BuilderUnitInfoViewModel()
        {
            var update = new BuilderUnitInfoUpdate();
            // Registered before update() so the reply reaches UpdateExecute.
            update.addUpdaterObserver(this);
            update.update();
        }

        public override void SetDummyData()
        {
        }

        public void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer)
        {
            // On failure, or when checkStatus returns non-null, Data keeps its previous value,
            // which is null before the first success.
            if (isSuccess && checkStatus(status) == null)
            {
                Data = BuilderUnitInfoUpdate.Data;
            }
        }

        public BuilderUnitInfoData Data
        {
            get => (BuilderUnitInfoData)_Data;
            private set
            {
                _Data = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(DiagInfoList));
            }
        }

        /// <summary>
        /// Null until Data is first set.
        /// </summary>
        public List<DiagInfo> DiagInfoList => Data?.DiagInfoList;
    }
}
