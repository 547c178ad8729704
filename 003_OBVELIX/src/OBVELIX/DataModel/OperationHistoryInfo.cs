namespace OBVELIX.DataModel.OperationHistoryData
{
    /// <summary>
    /// One record of the operation / diagnosis history, as written to the history CSV files.
    /// </summary>
    public class OperationHistoryInfo
    {
        public DateTime RecordDateTime { get; set; }
        public int RecordTrigger { get; set; }
        public DiagInfo.DiagKinds EventDiagKind { get; set; }
        public string EventName { get; set; }
    }
}
