/*
 * Debug page whose button handlers each build one dialog through DialogCreater and pass it to
 * Show. Show resets both of the dialog's commands and hands it to FoundationPage for display.
 */
using System;
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Command;

namespace OBVELIX.View.DebugPages;

public partial class DebugDialogTestPage : ContentPage
{
    /// <summary>
    /// Each button shows one of the app's dialogs on the main page; closing it closes the dialog.
    /// </summary>
    public DebugDialogTestPage()
    {
        InitializeComponent();
    }

    private static void Show(CustomViewDialog dialog)
    {
        // Both commands are replaced with a plain close, so whatever the created dialog would do
        // on OK or cancel is skipped here and either button just closes it.
        dialog.CancelCommand = new ActionNoReturnNoParams(FoundationPage.closeDialog);
        dialog.YesCommand = new ActionNoReturnNoParams(FoundationPage.closeDialog);
        FoundationPage.showDialog(dialog);
    }
    private void OnConfirmClicked(object sender, EventArgs args)
    {   Show(DialogCreater.CreateConfirmDialog(DialogCreater.ConfirmDialogTypes.PairingDeleteConfirm));
    }
    private void OnNotifyClicked(object sender, EventArgs args)
    {   Show(DialogCreater.CreateNotifyDialog(DialogCreater.NotifyDialogTypes.C2NackNotify));
    }
    private void OnInProgressClicked(object sender, EventArgs args)
    {   Show(DialogCreater.CreateInProgressDialog(DialogCreater.InProgressTypes.PairingDeleting));
    }
}
