/*
 * Confirmation dialog for a self-contained commission. Yes runs SettingCommand when it is set and
 * executable. Each status notification casts its parameter to CommonCheckStatus, so any other type
 * throws before the UI is touched. The cast status picks a warning text on the main thread, and
 * that text is scrolled into view when it is not empty.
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
public partial class C2_SelfContainedCommissionDialog : CustomViewDialog
{
    internal ActionNoReturnNoParams? SettingCommand { get; set; } = null;

    /// <summary>
    /// 注意文言格納用文字列プロパティ
    /// </summary>
    string WarTextString
    {
        // This property is write-only; a null or empty ID still updates the text but skips the
        // scroll.
        set 
        { 
            WarText.TextID = value;

            //文言が設定されていたらスクロールする
            if(!string.IsNullOrEmpty(value))
            {
                DialogScroll.ScrollToAsync(WarText, ScrollToPosition.Center, true);
            }
        }
    }

    public C2_SelfContainedCommissionDialog()
    {
        InitializeComponent();

        // Unlike the reset-history dialog, a null SettingCommand is ignored here without logging.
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
        });

        //ダイアログに受信したコマンド内容を通知するデリゲート
        NotifyToDialogFunc = (param) =>
        {
            //引数がどのクラスか吸収する
            var status = (CommonCheckStatus)param;

            //内容設定
            MainThread.BeginInvokeOnMainThread(() =>
            {
                #region StatusによってテキストIDを設定する

                //受信ステータスに応じて表示する内容を変更する
                WarTextString = DialogUtility.getDispCommunicationErrorString(status);

                //Nack受信時は、固有文言を返す
                if(status == CommonCheckStatus.C2_NakResponse)
                {
                    // This ID is set directly rather than through WarTextString, so the NAK
                    // override starts no second scroll.
                    WarText.TextID = "IDS_C2_DLGERROR_SELF_RECIEVE_NACK";
                }

                #endregion
            });
        };
    }
}
