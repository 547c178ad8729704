/*
 * Turns the access log entries in InfoList into CSV text and hands it to the base class's
 * FileWrite, which reports back through writeResponse; reading is not supported here. InfoList
 * must be assigned before writeHistoryFile is called.
 */
using System;
using System.Collections.Generic;
using OBVELIX.Model.Update;
using static OBVELIX.Common.Constants;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.DataModel.BuilderAccessLogData;
using OBVELIX.DataModel.OperationHistoryData;
using OBVELIX.ViewModel;

namespace OBVELIX.Model.Storage
{
    class BuilderAccessLogStorage : FileOperationModelBase
    {
        /// <summary>
        /// アクセスログ　指定フォーマット
        /// </summary>
        private const string CSV_TITLE = "日時, MACアドレス, IPアドレス, ペアリング有無, 操作, 操作詳細";


        public List<AccessLogInfo> InfoList { get; set; }

        public void writeHistoryFile()
        {
            string strWriteData = CSV_TITLE + "\n";

            // A null InfoList throws here, while an empty one yields a file holding only the
            // header line.
            foreach(AccessLogInfo info in InfoList)
            {
                // Fields are joined with a comma plus a space and are not quoted, and the detail
                // value passes through Util.convertHexString before it is appended.
                strWriteData += info.AccessTime.ToString("yyyy/MM/dd HH:mm:ss") + ", " + info.MacAddress + ", " + info.IpAddress + ", " + info.PairingEnable.ToString() + ", " + info.LogEventType.ToString() + ", " + Util.convertHexString(info.Detail) + "\n"; 
            }
            FileWrite("EvpsController", "access_log_data.csv", strWriteData, writeResponse);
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
