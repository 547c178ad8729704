/*
 * Shows the cached power history at once, then asks the unit for its charge history. On a
 * successful reply it reads the static data again. Changing Data also announces the eight list
 * properties derived from it.
 */
using System.Collections.Generic;
using System.Linq;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// Power history (DebugPowerHistoryPage): the eight day and month lists of the last history
    /// the unit sent (C2_HistoryCommand.PowerHistoryData), as rows {No, Power}; when created it
    /// asks the unit for its charge history and shows the reply.
    /// </summary>
    internal class PowerHistoryViewModel : BaseViewModel, IObReceiver
    {
        public class PowerRow
        {
            public int No { get; set; }
            public uint Power { get; set; }
        }

        public PowerHistoryViewModel()
        {
            // This is the data cached from an earlier reply; if it is null, every list below is
            // null until a reply arrives.
            Data = C2_HistoryCommand.PowerHistoryData;
            var command = new C2_HistoryCommand();
            command.addReceiverObserver(this);
            command.sendGetChargeHistoryRequest();
        }

        public override void SetDummyData()
        {
        }

        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            if (isSuccess)
            {
                Data = C2_HistoryCommand.PowerHistoryData;
            }
        }

        public C2_PowerHistoryData Data
        {
            get => (C2_PowerHistoryData)_Data;
            private set
            {
                _Data = value;
                OnPropertyChanged();
                // The eight lists are computed from Data and store nothing, so each one must be
                // announced here for bound views to read it again.
                foreach (string name in new[] { nameof(DailySupDataAList), nameof(DailySupDataBList), nameof(DailyChgDataAList), nameof(DailyChgDataBList),
                    nameof(MonthlySupDataAList), nameof(MonthlySupDataBList), nameof(MonthlyChgDataAList), nameof(MonthlyChgDataBList) })
                {
                    OnPropertyChanged(name);
                }
            }
        }

        /// <summary>
        /// For example, values [120, 0, 85] give rows {1, 120}, {2, 0}, {3, 85}; null values give
        /// null rather than an empty list.
        /// </summary>
        private static List<PowerRow> Rows(List<uint> values)
        {
            return values?.Select((power, i) => new PowerRow { No = i + 1, Power = power }).ToList();
        }

        /// <summary>
        /// Each read builds a new list from the current Data.
        /// </summary>
        public List<PowerRow> DailySupDataAList => Rows(Data?.DailySupDataA);
        public List<PowerRow> DailySupDataBList => Rows(Data?.DailySupDataB);
        public List<PowerRow> DailyChgDataAList => Rows(Data?.DailyChgDataA);
        public List<PowerRow> DailyChgDataBList => Rows(Data?.DailyChgDataB);
        public List<PowerRow> MonthlySupDataAList => Rows(Data?.MonthlySupDataA);
        public List<PowerRow> MonthlySupDataBList => Rows(Data?.MonthlySupDataB);
        public List<PowerRow> MonthlyChgDataAList => Rows(Data?.MonthlyChgDataA);
        public List<PowerRow> MonthlyChgDataBList => Rows(Data?.MonthlyChgDataB);
    }
}
