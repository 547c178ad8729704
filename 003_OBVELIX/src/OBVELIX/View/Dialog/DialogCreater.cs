/*
 * Builds ready-to-show dialog views for fixed situations. Each Create method makes a new dialog,
 * fills its title and body for the requested enum value, and returns it without showing it.
 * Callers such as FoundationPage.PairingUnsolvedNotify and ContinuingTimeoutNotify pass the result
 * straight to FoundationPage.showDialog. Titles are stored as their resource IDs as they stand.
 * Bodies are looked up through lang_id.getTextID here, so the body text is fixed when the dialog
 * is built.
 */
using OBVELIX.DataModel;
using OBVELIX.Resource;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel.Command;

namespace OBVELIX.View.Dialog
{
    /// <summary>
    /// Builds the app's dialogs with their texts; the caller sets the commands and shows them with
    /// FoundationPage.showDialog.
    /// </summary>
    public static class DialogCreater
    {
        public enum ConfirmDialogTypes
        {
            PairingChangeConfirm,
            AdapterLostConfirm,
            PairingDeleteConfirm,
            PairingDeleteFailConfirm,
            DemoEndConfirm,
        }

        public enum NotifyDialogTypes
        {
            AdapterDisConnectNotify,
            C2NackNotify,
            PairingDeleteComplateNotify,
            C2ZipErrorNotify,
            C2SendEmailErrorNotify,
            PairingUnsolvedNotify,
        }

        public enum InProgressTypes
        {
            PairingDeleting,
        }

        /// <summary>
        /// Each call returns a new dialog. An enum value with no case gets the dialog's default
        /// texts, and AdapterLostConfirm and DemoEndConfirm set no title.
        /// </summary>
        public static ConfirmDialog CreateConfirmDialog(ConfirmDialogTypes type)
        {
            var dialog = new ConfirmDialog();
            switch (type)
            {
                case ConfirmDialogTypes.PairingChangeConfirm:
                    dialog.TitleText = "IDS_DLGTITLETXT_PAIRINGCHANGE";
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_PAIRINGCHANGECONFIRM");
                    break;
                case ConfirmDialogTypes.AdapterLostConfirm:
                    // Yes leads to the Wi-Fi settings; the note names the paired and the current SSID.
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_ADAPTERLOST");
                    // Both SSIDs are read once here, so the note shows the values at creation
                    // time. The format text's first placeholder gets the paired SSID and the
                    // second the current one.
                    dialog.BodySubscript = string.Format(lang_id.getTextID("IDS_DLGBODYTXT_ADAPTERLOSTSUB"),
                        Model.Telegram.Adapter.Pairing.WiFiSsid, Common.WifiConnect.GetInstance().getNetworkInfo().SSID);
                    break;
                case ConfirmDialogTypes.PairingDeleteConfirm:
                    dialog.TitleText = "IDS_DLGTITLETXT_PAIRINGDELETE";
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_PAIRINGDELETECONFIRM");
                    break;
                case ConfirmDialogTypes.PairingDeleteFailConfirm:
                    dialog.TitleText = "IDS_DLGTITLETXT_PAIRINGDELETE";
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_PAIRINGDELETEFAIL");
                    break;
                case ConfirmDialogTypes.DemoEndConfirm:
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_DEMOENDCONFIRM");
                    break;
            }
            return dialog;
        }

        /// <summary>
        /// The subscript is caller-supplied extra text under the body, used with any type.
        /// </summary>
        public static NotifyDialog CreateNotifyDialog(NotifyDialogTypes type, string subscript = "")
        {
            var dialog = new NotifyDialog();
            switch (type)
            {
                case NotifyDialogTypes.AdapterDisConnectNotify:
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_ADAPTERCONNECT");
                    break;
                case NotifyDialogTypes.C2NackNotify:
                    dialog.TitleText = "IDS_C2_DLGERROR_RECEIVE_NACK_TITLE";
                    dialog.BodyText = lang_id.getTextID("IDS_C2_DLGERROR_RECEIVE_NACK");
                    break;
                case NotifyDialogTypes.PairingDeleteComplateNotify:
                    dialog.TitleText = "IDS_DLGTITLETXT_PAIRINGDELETE";
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_PAIRINGDELETECOMP");
                    break;
                case NotifyDialogTypes.C2ZipErrorNotify:
                    dialog.BodyText = lang_id.getTextID("IDS_C2_DLGERROR_ZIP_LOG_ERROR");
                    break;
                case NotifyDialogTypes.C2SendEmailErrorNotify:
                    dialog.BodyText = lang_id.getTextID("IDS_C2_DLGERROR_SEND_EMAIL_ERROR");
                    break;
                case NotifyDialogTypes.PairingUnsolvedNotify:
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_ADAPTERREPAIRING");
                    break;
            }
            // A null or empty subscript leaves BodySubscript as the new dialog has it. For
            // example, CreateNotifyDialog(NotifyDialogTypes.C2NackNotify) shows only its title and
            // body.
            if (!string.IsNullOrEmpty(subscript))
            {
                dialog.BodySubscript = subscript;
            }
            return dialog;
        }

        /// <summary>
        /// Only PairingDeleting is handled. As with the other methods, the dialog appears only once
        /// it is passed to showDialog.
        /// </summary>
        public static InProgressDialog CreateInProgressDialog(InProgressTypes type)
        {
            var dialog = new InProgressDialog();
            switch (type)
            {
                case InProgressTypes.PairingDeleting:
                    dialog.TitleText = "IDS_DLGTITLETXT_PAIRINGDELETE";
                    dialog.BodyText = lang_id.getTextID("IDS_DLGBODYTXT_PAIRINGDELETING");
                    break;
            }
            return dialog;
        }

        /// <summary>
        /// Returns the base dialog type so it goes to showDialog like the others. A null BuildId
        /// becomes an empty string, and the pass code always starts empty. The command is stored on
        /// the dialog together with the setting's build ID.
        /// </summary>
        public static CustomViewDialog CreatePassCodeDialog(C2_BuilderSettingData setting, ActionParam<C2_BuilderSettingData> command)
        {
            var dialog = new C2_PassCodeDialog();
            dialog.TitleText = "IDS_C2_DLGTITLETXT_PASSCODE";
            dialog.BuildId = setting.BuildId ?? "";
            dialog.PassCode = "";
            dialog.SettingCommand = command;
            return dialog;
        }

        public static CustomViewDialog CreateTimeoutHyperlinkDialog(string title, string text1, string link, string text2, string button, Action onLink)
        {
            // Nothing is looked up here; the strings go to the dialog as given.
            // ContinuingTimeoutNotify passes resource IDs for the title, both texts, the link and
            // the button, and onLink is handed over with them.
            return new C2_NotifyHyperLinkDialog(title, text1, link, text2, button, onLink);
        }
    }
}
