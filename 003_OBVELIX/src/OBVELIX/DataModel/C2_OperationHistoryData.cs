/*
 * Holds one C2 history record as plain properties: ID, time, trigger, event kind and trigger
 * detail bytes, with no logic.
 */
using System;

namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 操作・イベント履歴 1 件（F6 の 32 バイトレコード）
    /// </summary>
    public class C2_OperationHistoryData
    {
        public uint HistoryID { get; set; }
        public DateTime RecordDateTime { get; set; }
        public int RecordTrigger { get; set; }
        public int EventKind { get; set; }
        public byte[] TriggerDetail { get; set; }
    }
}
