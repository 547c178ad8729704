/*
 * A view model for the forced-connect page that only logs its construction and leaves SetDummyData
 * empty.
 */
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    internal class C2_ForcedConnectViewModel : BaseViewModel
    {
        /// <summary>
        /// 新規登録
        /// </summary>
        public C2_ForcedConnectViewModel()
        {
            Log.dlog(Constants.START_BLOCK + "C2_ForcedConnectViewModel Start" + Constants.END_BLOCK);
            Log.dlog(Constants.START_BLOCK + "C2_ForcedConnectViewModel End" + Constants.END_BLOCK);
        }

        public override void SetDummyData()
        {

        }
    }
}
