/*
 * Builds the CSV header and one row per OperationHistoryInfo for the history export, with trigger,
 * kind and name in the same column order in both.
 */
using OBVELIX.DataModel.OperationHistoryData;

namespace OBVELIX.Model.Update
{
    /// <summary>
    /// 操作履歴のCSV項目（BuilderOpeHisStorage, BuilderDiagHisStorage）
    /// </summary>
    public class OperationHistoryUpdate
    {
        public static string GetDetailHistoryForCSVHEAD()
        {
            return "トリガー,種別,名称";
        }

        public static string GetDetailHistoryForCSVBODY(OperationHistoryInfo info)
        {
            return info.RecordTrigger + "," + info.EventDiagKind + "," + info.EventName;
        }
    }
}
