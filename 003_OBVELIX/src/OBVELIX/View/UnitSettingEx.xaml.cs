/*
 * Runs a settings content body holding two areas, PVOnArea and PVOffArea, of which one is shown
 * depending on McuPvInvisibleEnable in the saved app settings. The constructor builds the view
 * model's display list and hooks the displayed and size-changed events. Each display rebuilds that
 * list and picks the visible area. Cell taps are routed by the cell's type to the matching
 * UnitSettingViewModel command, while toggle cells go through their own handler. Both handlers act
 * only when the cell is enabled, OBVELIX.Core.Gesture.bOnlyBtnState is false and
 * FoundationPage.checkDlg() returns false.
 */
using System.Diagnostics;
using OBVELIX.ViewModel;
using static System.Net.Mime.MediaTypeNames;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.View.CustomView;
using OBVELIX.View.CustomParts;
using OBVELIX.DataModel;

namespace OBVELIX.View;

public partial class UnitSettingEx : CustomViewContentBody//ContentView
{
	public UnitSettingEx() : base()
    {
        InitializeComponent();

        // If BindingContext is not a UnitSettingViewModel, vm is null and no list is built here;
        // the displayed handler builds it again on each display anyway.
        UnitSettingViewModel? vm = BindingContext as UnitSettingViewModel;
        vm?.CreateDisplayList();

        this.ContentBodyDisplayed += UnitSettingEx_ContentBodyDisplayed;
        // コンテンツサイズ変更（出力関係の状態変化による）
        this.SizeChanged += (object? s, EventArgs a) =>
        {
            Log.dlog("[UnitSettingEx] SizeChanged");

            // Both areas get the same height, so whichever one is visible fills
            // App.ContentMainHeight after every size change.
            PVOnArea.HeightRequest = App.ContentMainHeight;
            PVOffArea.HeightRequest = App.ContentMainHeight;
        };
    }

    //表示ON/OFFは画面ロード後が良いりいかもしれないため、ここで設定
    void UnitSettingEx_ContentBodyDisplayed(object? sender, EventArgs e)
    {
        // Exactly one area is visible: a false setting shows PVOffArea and a true setting shows
        // PVOnArea.
        if (!AppController.GetInstance().SavedData.AppSetting.McuPvInvisibleEnable)
        {
            this.PVOnArea.IsVisible = false;
            this.PVOffArea.IsVisible = true;
        }
        else
        {
            this.PVOnArea.IsVisible = true;
            this.PVOffArea.IsVisible = false;
        }

        var vm = BindingContext as UnitSettingViewModel;

        // The list is rebuilt before InitSettingEnableSet runs, so that step works on the current
        // list.
        vm?.CreateDisplayList();
        //gizmoview色設定
        vm?.InitSettingEnableSet();
    }

    // 選択パーツ座標計算
    void OnItemSelected(object Sender, EventArgs e)
    {
        System.Diagnostics.Debug.WriteLine("選択された　UnitItem");
        CPContentViewBase? cpc = Sender as CPContentViewBase;
        // A sender that is not a CPContentViewBase makes cpc null; null == false is false in C#,
        // so such a sender is not treated as disabled and goes on to the type checks.
        if (cpc?.CellEnable == false)
        {
            PVOnAreaListView.SelectedItem = null;
            PVOffAreaListView.SelectedItem = null;
            return;
        }
        // Nothing is dispatched while this gesture flag is set or while FoundationPage.checkDlg()
        // returns true; the selection is still cleared below.
        if (!OBVELIX.Core.Gesture.bOnlyBtnState)
        {
            if (!FoundationPage.checkDlg())
            {
                //コンボ
                if (Sender is CustomViewUnitSettingTimer)
                {
                    OnTimerViewItemSelected(Sender, e);
                }
                else if (Sender is CustomViewUnitSettingSOC)
                {
                    OnSocViewItemSelected(Sender, e);
                }
                else if (Sender is CustomViewUnitSettingEchonet)
                {
                    OnEchonetViewItemSelected(Sender, e);
                }
                else if (Sender is CustomViewAppSettingLabel)
                {
                    OnOtherViewItemSelected(Sender, e);
                }
                //トグルは OnToggleViewItemToggled で処理
                else if (Sender is CustomViewUnitSettingTogle)
                {
                }
            }
        }
        // Both lists are reset on every path that reaches here, whether or not a command ran, so
        // neither list keeps a selected item after a tap.
        PVOnAreaListView.SelectedItem = null;
        PVOffAreaListView.SelectedItem = null;
    }
    void OnTimerViewItemSelected(object Sender, EventArgs e)
    {
        //セレクトされたアイテム（Hoge）の取得
        CustomViewUnitSettingTimer cv = (CustomViewUnitSettingTimer)Sender;
        //各種イベントに機能を割り当てる
        var bindingContext = BindingContext as UnitSettingViewModel;
        // With no UnitSettingViewModel as context the tap does nothing; otherwise the command runs
        // only if CanExecute accepts the cell's CommandParameter.
        if (bindingContext != null)
        {
            if (bindingContext.ChangeTimerCommand.CanExecute(cv.CommandParameter))
            {
                bindingContext.ChangeTimerCommand.Execute(cv.CommandParameter);
            }
        }
    }
    void OnSocViewItemSelected(object Sender, EventArgs e)
    {
        //セレクトされたアイテム（Hoge）の取得
        CustomViewUnitSettingSOC cv = (CustomViewUnitSettingSOC)Sender;
        //各種イベントに機能を割り当てる
        var bindingContext = BindingContext as UnitSettingViewModel;
        if (bindingContext != null)
        {
            if (bindingContext.ChangeSocCommand.CanExecute(cv.CommandParameter))
            {
                bindingContext.ChangeSocCommand.Execute(cv.CommandParameter);
            }
        }
    }
    void OnEchonetViewItemSelected(object Sender, EventArgs e)
    {
        //セレクトされたアイテム（Hoge）の取得
        CustomViewUnitSettingEchonet cv = (CustomViewUnitSettingEchonet)Sender;
        //各種イベントに機能を割り当てる
        var bindingContext = BindingContext as UnitSettingViewModel;
        if (bindingContext != null)
        {
            if (bindingContext.ChangeEchonetCommand.CanExecute(cv.CommandParameter))
            {
                bindingContext.ChangeEchonetCommand.Execute(cv.CommandParameter);
            }
        }
    }
    void OnOtherViewItemSelected(object Sender, EventArgs e)
    {
        //セレクトされたアイテム（Hoge）の取得
        CustomViewAppSettingLabel cv = (CustomViewAppSettingLabel)Sender;
        //各種イベントに機能を割り当てる
        var bindingContext = BindingContext as UnitSettingViewModel;
        if (bindingContext != null)
        {
            if (bindingContext.ChangeOtherCommand.CanExecute(cv.CommandParameter))
            {
                bindingContext.ChangeOtherCommand.Execute(cv.CommandParameter);
            }
        }
    }

    void OnToggleViewItemToggled(object Sender, EventArgs e)
    {
        //セレクトされたアイテム（Hoge）の取得
        CustomViewUnitSettingTogle cv = (CustomViewUnitSettingTogle)Sender;
        // A disabled toggle returns at once, and unlike OnItemSelected it leaves the list
        // selections untouched.
        if (!cv.CellEnable)
        {
            return;
        }

        if (!OBVELIX.Core.Gesture.bOnlyBtnState)
        {
            if (!FoundationPage.checkDlg())
            {
                //各種イベントに機能を割り当てる
                var bindingContext = BindingContext as UnitSettingViewModel;
                if (bindingContext != null)
                {
                    // The parameter pairs the cell's CommandParameter with the inverse of its
                    // current OnOff: a cell whose OnOff is now true sends false.
                    ActionGenParam1 param = new ActionGenParam1(cv.CommandParameter, !cv.OnOff);//過去の値を指定する
                    if (bindingContext.ChangeToggleCommand.CanExecute(param))
                    {
                        bindingContext.ChangeToggleCommand.Execute(param);
                    }
                }
            }
        }
    }

}
