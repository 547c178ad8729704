/*
 * Builds the app-settings page as a list of five row views (two toggles and three tappable labels)
 * and routes taps on the labels to their actions. The two toggles read and write fields of the
 * saved app settings through the MobileSleepDisable and McuSysDateAutoUpdateEnable properties. The
 * label rows pass a type string as their command parameter, and ActionAppSetting uses it to open
 * the software-info page, open a passcode dialog that leads to the builder settings, or start a
 * reconnect. CreateDisplayList must run before AppSettingList holds anything.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using static OBVELIX.Common.Constants;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using OBVELIX.Interface;
using OBVELIX.View.CustomView;
using OBVELIX.View.CustomParts;
using OBVELIX.Controller;
using OBVELIX.Model.Command;
using System.Collections.ObjectModel;
using OBVELIX.ViewModel.Observer;
using OBVELIX.Model.Storage;
using OBVELIX.Model.Telegram;
using OBVELIX.ViewModel.Command;
using System.Reflection.Metadata;

namespace OBVELIX.ViewModel
{
    internal class C2_AppSettingViewModel : BaseViewModel
    {
        // ◇◇◇ プロパティ
        public ICommand AppSettingCommand { get; }

        /// <summary>
        /// Backing field for AppSettingList; it stays null until the first CreateDisplayList call.
        /// </summary>
        private ObservableCollection<CPContentViewBase> _AppSettingList;
        /// <summary>
        /// The row views are kept as fields so that CreateDisplayList can rebuild them; each call
        /// replaces all five.
        /// </summary>
        CustomViewAppSettingTogle AppSetLightOut = null;
        CustomViewAppSettingTogle2Line AppSetTime = null;
        CustomViewC2_AppSettingLabel AppSetVer = null;
        CustomViewC2_AppSettingLabel AppSetConnect = null;
        CustomViewC2_AppSettingLabel AppSetService = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public C2_AppSettingViewModel()
        {
            Log.dlog(Constants.START_BLOCK + "C2_AppSettingViewModel Start" + Constants.END_BLOCK);
            AppSettingCommand = new ActionStringParam(ActionAppSetting);
            Log.dlog(Constants.START_BLOCK + "C2_AppSettingViewModel End" + Constants.END_BLOCK);
        }

        /// <summary>
        /// ダミーデータ設定処理
        /// </summary>
        public override void SetDummyData()
        {

        }

        /// <summary>
        /// Handles AppSettingCommand using the CommandParameter of the label rows built in
        /// CreateDisplayList; a type string that matches no case is ignored.
        /// </summary>
        private void ActionAppSetting(string type)
        {
            // 各遷移先に飛ぶ
            switch (type)
            {
                case TYPE_APPSET_VER:
                    ActionSoftwareInfo(type);
                    break;
                case TYPE_APPSET_SERVICE:
                    ActionService(type);
                    break;
                case TYPE_APPSET_CONNECT:
                    ActionAppSetConnect(type);
                    break;
            }
        }

        /// <summary>
        /// ソフトウェア情報　ページ遷移
        /// </summary>
        private void ActionSoftwareInfo(string type)
        {
            Log.dlog("[C2_AppSettingViewModel] ActionSoftwareInfo type=" + type);

            // ページ遷移
            FoundationPage.reloadView(PageName.C2_AppSoftwareInfo);
        }

        /// <summary>
        /// パスコード入力画面　→　実装工業会サービス設定、メーカサービス設定　ページ遷移
        /// </summary>
        private void ActionService(string type)
        {
            Log.dlog("[C2_AppSettingViewModel] ActionService type=" + type);

            // The dialog edits this object, pre-filled with the saved builder ID and no authority,
            // so the user starts from the stored value.
            C2_BuilderSettingData setting = new C2_BuilderSettingData();

            // データ初期化
            // 保存しているパスコードを取得し、パスコードダイアログの入力に反映する
            setting.BuildId = AppController.GetInstance().SavedData.AppSetting.BuilderID;
            setting.Authority = C2_BuilderSettingData.AuthorityType.AUTHORITY_TYPE_NONE;

            // パスコードダイアログ生成
            CustomViewDialog dialog = null;
            dialog = DialogCreater.CreatePassCodeDialog(setting, new OBVELIX.ViewModel.Command.ActionParam<C2_BuilderSettingData>(t =>
            {
                // 確定ボタン押下時処理
                Log.dlog("[C2_AppSettingViewModel] C2_PassCodeSetting OK!! BuildId=" + t.BuildId + ",Authority=" + t.Authority.ToString());

                // The confirm callback replaces the local object with the dialog's result, then
                // persists its ID and authority (stored as int) before navigating. Cancelling
                // never reaches this code, so nothing is saved and the page does not change.
                setting = t;


                AppController.GetInstance().SavedData.AppSetting.BuilderID = setting.BuildId;

                AppController.GetInstance().SavedData.AppSetting.AuthorityType = (int)setting.Authority;
                AppController.GetInstance().SaveForPairing();

            // ページ遷移
            FoundationPage.reloadView(PageName.C2_BuilderSetting);



            }));

            // The dialog is only shown here; navigation to the builder settings happens later,
            // inside the confirm callback.
            FoundationPage.showDialog(dialog);

        }


        /// <summary>
        /// 再接続・再ペアリング処理
        /// </summary>
        public async void ActionAppSetConnect(string type)
        {
            // This is async void, so the caller does not wait for it, and an exception after the
            // await cannot be caught by the caller.
            Log.dlog("[C2_AppSettingViewModel] ActionAppSetConnect type=" + type);

            // 読込中
            FoundationPage.DispLoading(true, LoadingReq.TYPE18);

            // 切断
            C2_Adapter.setConnectV2H(false);
            // ポーリング禁止
            AppController.GetInstance().ModelUpdatePaused = true;

            // Polling stays paused and the link stays down during the two-second wait and through
            // the switch to the model-selection page; nothing in this method turns them back on.
            await Task.Delay(2 * 1000); // レスポンス待ち

            // 遷移と伴にDialogを削除
            FoundationPage.showPairingPageAndCloseDialog(PageName.C2_SelectConnectModels);
        }

        /// <summary>
        /// Rebuilds the five rows in a fixed order: sleep toggle, time toggle, version, connect,
        /// service. The toggles start from the saved settings, and their handlers write back
        /// through the properties below.
        /// </summary>
        public void CreateDisplayList()
        {

            // カスタムビュー生成
            AppSetLightOut = new CustomViewAppSettingTogle
            {
                Title = "IDS_C2_DETAILTXT_APPSET_LIGHTOUT",
                OnOff = MobileSleepDisable,
            };
            AppSetLightOut.toggleHandle += (s, e) => MobileSleepDisable = ((ToggledEventArgs)e).Value;

            AppSetTime = new CustomViewAppSettingTogle2Line
            {
                Title = "IDS_C2_DETAILTXT_APPSET_TIME",
                Detail = "IDS_C2_DETAILTXT_APPSET_TIME_SENTENCE",
                DetailLabelStyle = "IDF_LISTEXPLANATIONTXT",
                OnOff = McuSysDateAutoUpdateEnable,
            };
            AppSetTime.toggleHandle += (s, e) => McuSysDateAutoUpdateEnable = ((ToggledEventArgs)e).Value;

            AppSetVer = new CustomViewC2_AppSettingLabel
            {
                Title = "IDS_C2_DETAILTXT_APPSET_VER",
                CommandParameter = TYPE_APPSET_VER
            };

            AppSetConnect = new CustomViewC2_AppSettingLabel
            {
                Title = "IDS_C2_DETAILTXT_APPSET_CONNECT",
                CommandParameter = TYPE_APPSET_CONNECT
            };

            AppSetService = new CustomViewC2_AppSettingLabel
            {
                Title = "IDS_C2_DETAILTXT_APPSET_SERVICE",
                CommandParameter = TYPE_APPSET_SERVICE
            };

            // リストに追加
            List<CPContentViewBase> ls = new List<CPContentViewBase> {
                AppSetLightOut,
                AppSetTime,
                AppSetVer,
                AppSetConnect,
                AppSetService
             };

            // データ構造を持つかどうか
            if (AppSettingList == null)
            {
                // On later calls the same collection instance is cleared and refilled, so the
                // private setter does not run and no PropertyChanged is raised for AppSettingList.
                AppSettingList = new ObservableCollection<CPContentViewBase>(ls);
            }
            else
            {
                // やらないと、Observer反応してしまう
                AppSettingList.Clear();
                ls.ForEach(AppSettingList.Add);
            }
        }

        /// <summary>
        /// Stored in the saved app settings. The setter also applies the value to SleepScreen at
        /// once, so the change takes effect without a restart.
        /// </summary>
        public bool MobileSleepDisable
        {
            get => AppController.GetInstance().SavedData.AppSetting.MobileSleepDisable;
            set
            {
                // データの反映を行う
                AppController.GetInstance().SavedData.AppSetting.MobileSleepDisable = value;
                // 設定を変更する
                SleepScreen.GetInstance().SleepSetting(AppController.GetInstance().SavedData.AppSetting.MobileSleepDisable);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter only changes the saved flag. No command is sent to the unit from this class.
        /// </summary>
        public bool McuSysDateAutoUpdateEnable
        {
            get => AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate.Enable;
            set
            {
                // データの反映を行う
                AppController.GetInstance().SavedData.AppSetting.unitTimeUpdate.Enable = value;

                OnPropertyChanged();
            }
        }

        public ObservableCollection<CPContentViewBase> AppSettingList
        {
            get
            {
                return _AppSettingList;
            }
            // The setter is private, so only CreateDisplayList sets it, and only on its first
            // call.
            private set
            {
                _AppSettingList = value;

                OnPropertyChanged();
            }
        }
    }
}
