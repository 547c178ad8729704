/*
 * Maps a communication check status to the identifier string a dialog displays for it; only the
 * NAK-response and timeout statuses have one, and every other status yields an empty string.
 */
using OBVELIX.Common;
using static OBVELIX.Common.Constants;

namespace OBVELIX.View.Dialog
{
    public class DialogUtility
    {
        public static string getDispCommunicationErrorString(CommonCheckStatus status)
        {
            string errstr = "";
            switch (status)
            {
                case CommonCheckStatus.C2_NakResponse:
                    errstr = "IDS_C2_DLGERROR_RECIEVE_NACK";
                    break;

                case CommonCheckStatus.TimeOutError:
                    errstr = "IDS_C2_DLGERROR_SET_TIMEOUT";
                    break;

            }
            return errstr;
        }

    }
}
