/*
 * Writes the diagnostic history in InfoList as CSV to diag_his_data.csv through FileWrite, with
 * the write result forwarded to ResponseProces; reading throws NotSupportedException. Each row's
 * trailing columns come from OperationHistoryUpdate, so its header and body helpers must stay in
 * step.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Model.Update;
using static OBVELIX.Common.Constants;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.DataModel.OperationHistoryData;
using OBVELIX.ViewModel;

namespace OBVELIX.Model.Storage
{
    class BuilderDiagHisStorage : FileOperationModelBase
    {
        /// <summary>
        /// 故障履歴　指定フォーマット
        /// </summary>
        private const string CSV_TITLE = "日時, DiagCode, Kind, イベント,";

        public List<OperationHistoryInfo> InfoList { get; set; }

        public void writeHistoryFile()
        {
            // CSV_TITLE ends with a comma, so the helper's header columns follow the four fixed
            // ones directly.
            string strWriteData = CSV_TITLE + OperationHistoryUpdate.GetDetailHistoryForCSVHEAD() + "\n";

            foreach(OperationHistoryInfo info in InfoList)
            {
                // RecordTrigger fills the DiagCode column and EventDiagKind fills the Kind column.
                strWriteData += info.RecordDateTime.ToString("yyyy/MM/dd HH:mm:ss") + ", " + info.RecordTrigger.ToString() + ", " + info.EventDiagKind.ToString() + ", " + info.EventName + ", " + OperationHistoryUpdate.GetDetailHistoryForCSVBODY(info) + "\n";
            }
            FileWrite("EvpsController", "diag_his_data.csv", strWriteData, writeResponse);
        }

        protected override void readResponse(bool isSuccess, CommonCheckStatus status, string data)
        {
            throw new NotSupportedException();
        }

        protected override void writeResponse(bool isSuccess, CommonCheckStatus status)
        {
            ResponseProces(isSuccess, status);
        }

        
    }
}
