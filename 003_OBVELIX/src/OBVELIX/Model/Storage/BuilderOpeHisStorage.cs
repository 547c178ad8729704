/*
 * Writes the operation history in InfoList to ope_his_data.csv as CSV, with only a timestamp ahead
 * of the columns built by OperationHistoryUpdate; the write result is passed on to ResponseProces,
 * and reading is not supported.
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
    class BuilderOpeHisStorage : FileOperationModelBase
    {
        /// <summary>
        /// 操作履歴　指定フォーマット
        /// </summary>
        private const string CSV_TITLE = "日時,";

        public List<OperationHistoryInfo> InfoList { get; set; }

        public void writeHistoryFile()
        {
            string strWriteData = CSV_TITLE + OperationHistoryUpdate.GetDetailHistoryForCSVHEAD() + "\n";

            foreach(OperationHistoryInfo info in InfoList)
            {
                // Unlike the other history writers, this row joins the timestamp with a bare
                // comma, matching the header "日時,". Timestamps use the 24-hour yyyy/MM/dd HH:mm:ss
                // form.
                strWriteData += info.RecordDateTime.ToString("yyyy/MM/dd HH:mm:ss") + "," + OperationHistoryUpdate.GetDetailHistoryForCSVBODY(info) + "\n";
            }
            FileWrite("EvpsController", "ope_his_data.csv", strWriteData, writeResponse);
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
