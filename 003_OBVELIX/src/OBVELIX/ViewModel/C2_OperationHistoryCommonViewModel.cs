using System.Collections.Generic;
using System.Linq;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.Model.Telegram;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// Base of the view models that read the unit's operation or event history in pages of up to
    /// HISTORY_COUNT_MAX entries, newest first: LatestHistoryID is the ID the next request starts
    /// from (LATEST_HISTORY_ID_DEFAULT asks for the newest).
    /// </summary>
    internal abstract class C2_OperationHistoryCommonViewModel : BaseViewModel
    {
        public const uint LATEST_HISTORY_ID_DEFAULT = C2_TelegramDefine.GET_LATEST_HISTORY_ID;

        public uint LatestHistoryID { get; set; } = LATEST_HISTORY_ID_DEFAULT;

        /// <summary>
        /// After a page of history has arrived: when it was full and older entries remain, moves
        /// LatestHistoryID to the entry before the page's oldest and returns true (send again);
        /// otherwise false (the history is read to its end).
        /// </summary>
        protected bool IsReSend()
        {
            List<C2_OperationHistoryData> list = C2_BuilderCommand.HistoryDataList;
            if (list == null || list.Count < C2_TelegramDefine.HISTORY_COUNT_MAX)
            {
                return false;
            }
            uint oldest = list.Last().HistoryID;
            if (oldest == 0)
            {
                return false;
            }
            LatestHistoryID = oldest - 1;
            return true;
        }
    }
}
