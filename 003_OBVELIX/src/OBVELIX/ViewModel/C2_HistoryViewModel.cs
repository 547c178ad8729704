using System.Collections.Generic;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// 履歴画面（C2）: the unit's charge history (F3) and discharge history (F4), read one after the
    /// other, as rows {Label, Charge, Discharge} in kWh: the days of this month and of last month,
    /// the months of this year and of last year, each block under a title row.
    /// </summary>
    internal class C2_HistoryViewModel : BaseViewModel, IObReceiver
    {
        public class HistoryRow
        {
            public string Label { get; set; }
            public string Charge { get; set; }
            public string Discharge { get; set; }
        }

        private C2_PowerHistoryData chargeData;
        private bool readingCharge;

        private List<HistoryRow> _HistoryList = new List<HistoryRow>();
        public List<HistoryRow> HistoryList
        {
            get => _HistoryList;
            private set { _HistoryList = value; OnPropertyChanged(); }
        }

        public override void SetDummyData()
        {
        }

        /// <summary>
        /// Reads the charge history, then (on its reply) the discharge history.
        /// </summary>
        public void Read()
        {
            readingCharge = true;
            var command = new C2_HistoryCommand();
            command.addReceiverObserver(this);
            command.sendGetChargeHistoryRequest();
        }

        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            if (!isSuccess)
            {
                DisplayCommunicationErrorDialog(status);
                return;
            }
            if (readingCharge)
            {
                chargeData = C2_HistoryCommand.PowerHistoryData;
                readingCharge = false;
                var command = new C2_HistoryCommand();
                command.addReceiverObserver(this);
                command.sendGetDisChargeHistoryRequest();
                return;
            }
            C2_PowerHistoryData discharge = C2_HistoryCommand.PowerHistoryData;
            _Data = discharge;
            int lastMonthYear = chargeData.ThisMonth == 1 ? chargeData.LastYear : chargeData.ThisYear;
            var rows = new List<HistoryRow>();
            AddBlock(rows, "今月 " + chargeData.ThisYear + "/" + chargeData.ThisMonth, "日",
                Days(chargeData.ThisYear, chargeData.ThisMonth), chargeData.DailyChgDataA, discharge.DailySupDataA);
            AddBlock(rows, "先月 " + lastMonthYear + "/" + chargeData.LastMonth, "日",
                Days(lastMonthYear, chargeData.LastMonth), chargeData.DailyChgDataB, discharge.DailySupDataB);
            AddBlock(rows, "今年 " + chargeData.ThisYear, "月", 12, chargeData.MonthlyChgDataA, discharge.MonthlySupDataA);
            AddBlock(rows, "去年 " + chargeData.LastYear, "月", 12, chargeData.MonthlyChgDataB, discharge.MonthlySupDataB);
            MainThread.BeginInvokeOnMainThread(() => HistoryList = rows);
        }

        /// <summary>
        /// Days of the month, or all 31 when the unit's month is not a valid one.
        /// </summary>
        private static int Days(int year, int month)
        {
            return year >= 1 && year <= 9999 && month >= 1 && month <= 12 ? DateTime.DaysInMonth(year, month) : 31;
        }

        private static void AddBlock(List<HistoryRow> rows, string title, string unit, int count, List<uint> charge, List<uint> discharge)
        {
            rows.Add(new HistoryRow { Label = title, Charge = "充電(kWh)", Discharge = "放電(kWh)" });
            for (int i = 0; i < count && i < charge.Count && i < discharge.Count; i++)
            {
                // amounts are in 0.1 kWh
                rows.Add(new HistoryRow { Label = (i + 1) + unit, Charge = (charge[i] / 10.0).ToString("0.0"), Discharge = (discharge[i] / 10.0).ToString("0.0") });
            }
        }
    }
}
