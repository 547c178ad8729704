/*
 * Sends one request for the newest operation history when the view model is created. Only a
 * successful reply replaces the list, which it builds from the static
 * C2_BuilderCommand.HistoryDataList. A failed reply leaves the list as it was, which is empty at
 * the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// Operation history (DebugOperationHistoryPage): when created it asks the unit for its newest
    /// operation history (C2_BuilderCommand) and lists the reply as rows
    /// {No, RecordDateTime, RecordTrigger, DataString, EventName}.
    /// </summary>
    internal class OperationHistoryViewModel : BaseViewModel, IObReceiver
    {
        public const int HISTORY_KIND_OPERATION = 0;

        public class OperationHistoryRow
        {
            public uint No { get; set; }
            public DateTime RecordDateTime { get; set; }
            public int RecordTrigger { get; set; }
            public string DataString { get; set; }
            public int EventName { get; set; }
        }

        /// <summary>
        /// Starts empty, so the page shows no rows until a successful reply.
        /// </summary>
        private List<OperationHistoryRow> _operationHistoryList = new List<OperationHistoryRow>();

        public OperationHistoryViewModel()
        {
            var command = new C2_BuilderCommand();
            command.addReceiverObserver(this);
            command.sendSetHistoryID(HISTORY_KIND_OPERATION, C2_OperationHistoryCommonViewModel.LATEST_HISTORY_ID_DEFAULT);
        }

        public override void SetDummyData()
        {
        }

        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            if (isSuccess)
            {
                // Each entry becomes one row in the same order. A null TriggerDetail is replaced
                // by an empty byte array before it is passed to convertHexString.
                OperationHistoryList = C2_BuilderCommand.HistoryDataList.Select(h => new OperationHistoryRow
                {
                    No = h.HistoryID,
                    RecordDateTime = h.RecordDateTime,
                    RecordTrigger = h.RecordTrigger,
                    DataString = Util.convertHexString(h.TriggerDetail ?? new byte[0]),
                    EventName = h.EventKind,
                }).ToList();
            }
        }

        public List<OperationHistoryRow> OperationHistoryList
        {
            get => _operationHistoryList;
            private set
            {
                // A new list is assigned and announced, because List raises no change events of
                // its own.
                _operationHistoryList = value;
                OnPropertyChanged();
            }
        }
    }
}
