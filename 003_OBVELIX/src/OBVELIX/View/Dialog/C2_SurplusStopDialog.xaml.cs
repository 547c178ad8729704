/*
 * Offers a fixed set of surplus stop levels in a combo box and, on Yes, sends the chosen level's
 * value through SettingCommand as a C2_SurplusSetting. SurplusStopPercent converts both ways
 * between the combo index and the level's value, so callers read and set plain numbers. A status
 * passed in through NotifyToDialogFunc is shown as warning text on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBVELIX.View.CustomParts;
using OBVELIX.ViewModel.Command;

namespace OBVELIX.View.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class C2_SurplusStopDialog : CustomView.CustomViewDialog
    {
        /// <summary>
        /// The combo items are built from this list in order, so a combo index is a list index.
        /// SetValue's fallback index 5 is the 自動 entry, whose value is 0, and must follow it if the
        /// list changes.
        /// </summary>
        private List<C2_SurplusDialogParam> SurplusDialogParamList = new List<C2_SurplusDialogParam>()
        {
            new C2_SurplusDialogParam("-1%", -1),
            new C2_SurplusDialogParam("-2%", -2),
            new C2_SurplusDialogParam("-3%", -3),
            new C2_SurplusDialogParam("-4%", -4),
            new C2_SurplusDialogParam("-5%", -5),
            new C2_SurplusDialogParam("自動", 0)               //デフォルト
        };

        /// <summary>
        /// サーバへの送信コマンド(Main→設定→Cortex2 物理プロダクトと共通)
        /// </summary>
        internal ActionParam<DataModel.C2_SurplusSetting> SettingCommand
        {
            get;
            set;
        } = null;  //設定コマンド(サーバ送信をする)

        public int SurplusStopPercent
        {
            get { return GetValue(ComboSurplusStop.SelectedIndex); }
            set { ComboSurplusStop.SelectedIndex = SetValue(value); }
        }

        private string WarTextString
        {
            set
            {
                WarText.TextID = value;
                if (!String.IsNullOrEmpty(value))
                {
                    // Scrolls only when there is text, so an empty ID clears the warning without
                    // moving the view.
                    DialogScroll.ScrollToAsync(WarText, ScrollToPosition.Center, true);
                }
            }
        }

        public C2_SurplusStopDialog()
        {
            InitializeComponent();

            var list = new List<string>();
            foreach (var param in SurplusDialogParamList)
            {
                list.Add(param.displayString);
            }
            ComboSurplusStop.ItemsSource = list;

            //イエスコマンド
            YesCommand = new ActionNoReturnNoParams(() =>
            {
                // Nothing is sent when no command was supplied or when the command refuses the
                // built setting.
                if(SettingCommand != null)
                {
                    var setdata = new DataModel.C2_SurplusSetting() 
                    { 
                        SurplusStopPercent = SurplusStopPercent 
                    };

                    if (SettingCommand.CanExecute(setdata))
                    {
                        SettingCommand.Execute(setdata);
                    }
                }
            });

            //通知のダイアログとの繋げる関数を設定
            NotifyToDialogFunc = new NotifyParamToDialogFunc((param) =>
            {
                var status = (Common.Constants.CommonCheckStatus)param;

                // Posts the change to the main thread, since the setter updates WarText and
                // scrolls DialogScroll.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    WarTextString = DialogUtility.getDispCommunicationErrorString(status);
                });
            });
        }

        /// <summary>
        /// 変化実行値→変化コンボボックスのインデクスに変換
        /// </summary>
        /// <param name="value"></param>
        private int SetValue(int value)
        {
            // For example, -3 is found at index 2 and shows "-3%", while a value with no entry,
            // such as 7, falls back to index 5, "自動".
            var index = SurplusDialogParamList.FindIndex(n => n.value == value);
            if (index < 0)
            {
                //合致なしの場合、ケアしておく
                index = 5;
            }
            return index;
        }

        /// <summary>
        /// 変化コンボボックスのインデクス→変化実行値に変換
        /// </summary>
        /// <param name="index"></param>
        private int GetValue(int index)
        {
            int ret = 0;  //返却値は0をデフォルトにしておく。

            // An index of -1 (nothing selected) or one past the list yields 0, the same value as
            // 自動.
            if (index < 0 || index >= SurplusDialogParamList.Count)
            {
                return ret;
            }

            ret = SurplusDialogParamList[index].value;

            return ret;
        }
    }
}
