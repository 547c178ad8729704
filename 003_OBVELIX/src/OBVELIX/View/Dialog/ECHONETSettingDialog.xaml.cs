/*
 * Code-behind for a dialog that lets the user pick one of three options on a radio group and
 * passes the choice to a caller-supplied command when the Yes action fires. The caller must assign
 * SettingCommand before Yes is pressed. The constructor wires YesCommand to read SelectIndex, run
 * the setting command if it allows, and then close the dialog through CancelCommand. SelectIndex
 * translates between the caller's values and the radio button order.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.ViewModel.Command;
using PlatformView = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application;
using OBVELIX.View.CustomView;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.Dialog
{
    /// <summary>
    /// エコネット設定ダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ECHONETSettingDialog : CustomViewDialog
    {

        #region 内部操作用実装

        /// <summary>
        /// 設定実行Command
        /// </summary>
        internal ActionParam<int> SettingCommand { get; set; } = null;


        int _SelectIndex;
        /// <summary>
        /// Caller values and radio positions differ: value 0 is the third button, 1 the first and 2
        /// the second, so setting 0 selects RadioGroup index 2, and reading back index 2 yields 0.
        /// </summary>
        public int SelectIndex
        {
            get
            {
                // A radio index outside 0 to 2 matches no case, so the last stored value is
                // returned unchanged.
                switch (RadioGroup.SelectIndex)
                {
                    case 0: _SelectIndex = 1;
                        break;
                    case 1: _SelectIndex = 2;
                        break;
                    case 2: _SelectIndex = 0;
                        break;
                }
                return _SelectIndex;
            }
            set
            {
                _SelectIndex = value;
                switch (value)
                {
                    case 0: RadioGroup.SelectIndex = 2;
                        break;
                    case 1: RadioGroup.SelectIndex = 0;
                        break;
                    case 2: RadioGroup.SelectIndex = 1;
                        break;
                }

            }
        }


        /// <summary>
        /// コンスト
        /// </summary>
        public ECHONETSettingDialog()
        {
            InitializeComponent();
            YesCommand = new ActionNoReturnNoParams(() =>
            {
                if (SettingCommand != null)
                {
                    if (CheckValidation())
                    {
                        int index = SelectIndex;
                        if (SettingCommand.CanExecute(index))
                        {
                            SettingCommand.Execute(index);
                        }
                    }
                    // Closes the dialog after the setting has run, and also when validation or
                    // CanExecute kept it from running.
                    CancelCommand.Execute(null);
                }
                else
                {
                    Log.errlog($"[ECHONETSettingDialog] SettingCommand is null.");
                    CancelCommand.Execute(null);
                }
            });

        }

        bool CheckValidation()
        {
            return true;

        }

        #endregion

    }
}
