/*
 * Confirmation dialog for resetting history. Pressing Yes runs the caller-supplied SettingCommand
 * if it allows execution, and logs an error if no command was set. Each status pushed through
 * NotifyToDialogFunc becomes a warning text ID on the main thread, and one NAK status gets its own
 * message.
 */
using System.Diagnostics.CodeAnalysis;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.View.CustomParts;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel.Command;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Xaml;

namespace OBVELIX.View.Dialog;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class C2_ResetHistoryDialog : CustomViewDialog
{
    internal ActionNoReturnNoParams? SettingCommand { get; set; } = null;
    public C2_ResetHistoryDialog()
    {
        InitializeComponent();

        // SettingCommand must be assigned before Yes is pressed; if its CanExecute returns false,
        // the press is skipped without any message.
        YesCommand = new ActionNoReturnNoParams(() =>
        {
            if (SettingCommand != null)
            {
                if (SettingCommand.CanExecute(null))
                {
                    //コマンド実行
                    SettingCommand.Execute(null);
                }
            }
            else
            {
                Log.errlog("[C2_ResetHistoryDialog] SettingCommand is null.");
            }
        });

        //ダイアログに受信したコマンド内容を通知するデリゲート
        NotifyToDialogFunc = (param) =>
        {
            //引数がどのクラスか吸収する
            var status = (CommonCheckStatus)param;

            //内容設定
            MainThread.BeginInvokeOnMainThread(() =>
            {
                WarText.TextID = DialogUtility.getDispCommunicationErrorString(status);

                // This check runs after the general mapping, so for this status it replaces the ID
                // that was just set.
                if(status == CommonCheckStatus.C2_NakResponseBuilderSet)
                {
                    WarText.TextID = "IDS_C2_DLGERROR_RESETHISTORY_NACK";
                }
            });
        };
    }
}
