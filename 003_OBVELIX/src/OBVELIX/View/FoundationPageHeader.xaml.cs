/*
 * Keeps a page header's title bar in step with the page currently shown. The constructor loads the
 * XAML header and copies its named controls into static fields, so the static methods can change
 * the header without holding an instance. A header must therefore be constructed before
 * ChangeHeader or UpdateTitleName runs, since both read those fields. ChangeHeader maps each page
 * to a left subtitle, a main title and the visibility of the reload and menu buttons. It passes
 * these to ChangeTitleBar, which also sets the Wi-Fi and demo icons from the app's saved settings
 * and state. UpdateTitleName later replaces only the main title.
 */
using static OBVELIX.Common.Constants;
using OBVELIX.Controller;

namespace OBVELIX.View
{
    public partial class FoundationPageHeader
    {
        /// <summary>
        /// These static fields start as null and are set only by the constructor. Each new header
        /// instance overwrites them, so the static methods act on the most recently constructed
        /// header.
        /// </summary>
        public static Microsoft.Maui.Controls.Label lblTitle;
        public static Microsoft.Maui.Controls.Label lblLeftTitle;
        public static Microsoft.Maui.Controls.Grid imgWifiIcon;
        public static Microsoft.Maui.Controls.Grid imgDemoIcon;
        public static Microsoft.Maui.Controls.Grid btnReload;
        public static Microsoft.Maui.Controls.Grid btnMenu;

        public FoundationPageHeader()
        {
            // InitializeComponent must run before the copies below, because it is what creates the
            // named controls they read.
            InitializeComponent();
           
            // The colour is given as six hex digits with no alpha part, so it is fully opaque.
            headerGrid.BackgroundColor = Microsoft.Maui.Graphics.Color.FromArgb("3B3B3B");

            lblTitle = pageTitleLabel;
            lblLeftTitle = pageLeftTitle;
            imgWifiIcon = wifiIcon;
            imgDemoIcon = demoIcon;
            btnReload = reloadIcon;
            btnMenu = menuIcon;
        }

        // 該当ページのヘッダーを適切に表示するメソッド
        // [in]nowPage = 表示中のページ

        public static void ChangeHeader(PageName nowPage)
        {
            // There is no default branch, so a page value not listed here leaves every header
            // control as it was. Status and C2_Status are the only pages that show the menu
            // button. The history-type pages are the only ones that show the reload button.
            switch (nowPage)
            {
                // Non and the pairing, router and OEM status entries at the end also change
                // nothing, so the header keeps whatever the previous page set.
                case PageName.Non:
                    break;

                case PageName.Status:                   //状態　
                case PageName.C2_Status:                   //状態　
                    ChangeTitleBar(null, "状態", false, true);
                    break;

                case PageName.UnitSetting:              //本体設定
                case PageName.C2_UnitSetting:              //本体設定
                    ChangeTitleBar(null, "本体設定", false, false);
                    break;

                case PageName.History:                  //履歴
                case PageName.C2_History:                  //履歴
                    ChangeTitleBar(null, "履歴", true, false);
                    break;

                case PageName.AppSetting:               //アプリ設定
                case PageName.C2_AppSetting:               //アプリ設定
                    ChangeTitleBar(null, "アプリ設定", false, false);
                    break;

                // Cases that pass a non-null first argument show the parent screen's name as the
                // left subtitle. For example, BuilderCalibration shows 施工者設定 on the left and 整定値
                // as the main title.
                case PageName.UnitInitialSetting:       //本体設定＞初期化設定
                    ChangeTitleBar("本体設定", "初期化設定", false, false);
                    break;

                case PageName.EVPSClockSetting:       //本体設定＞本体時刻手動設定
                    ChangeTitleBar("本体設定", "本体時刻手動設定", false, false);
                    break;

                case PageName.AppPairingSetting:        //アプリ設定＞ペアリング設定
                    ChangeTitleBar("アプリ設定", "ペアリング設定", false, false);
                    break;

                case PageName.BuilderSetting:           //アプリ設定＞施工者設定
                    ChangeTitleBar("アプリ設定", "施工者設定", false, false);
                    break;

                case PageName.BuilderCalibration:       //施工者設定＞整定値
                    ChangeTitleBar("施工者設定", "整定値", false, false);
                    break;

                case PageName.BuilderOperationHistory:  //施工者設定＞運転履歴
                    ChangeTitleBar("施工者設定", "運転履歴", true, false);
                    break;

                case PageName.BuilderDiagnosisHistory:  //施工者設定＞診断履歴
                    ChangeTitleBar("施工者設定", "診断履歴", true, false);
                    break;

                case PageName.BuilderUnitInfo:          //施工者設定＞本体情報
                    ChangeTitleBar("施工者設定", "本体情報", false, false);
                    break;

                case PageName.BuilderDiagnosisMonitor:  //施工者設定＞診断検出状態
                    ChangeTitleBar("施工者設定", "診断検出状態", false, false);
                    break;

                case PageName.BuilderCurrentSetting:    //施工者設定＞電流設定
                    ChangeTitleBar("施工者設定", "電流設定", false, false);
                    break;
                case PageName.C2_BuilderSetting:        //施工者設定
                    ChangeTitleBar(null, "施工者設定", false, false);
                    break;
                case PageName.C2_AppSoftwareInfo:       //ソフトウェア情報
                    ChangeTitleBar(null, "ソフトウェア情報", false, false);
                    break;
                case PageName.C2_BuilderSettingValue:   //整定値設定
                    ChangeTitleBar(null, "整定値設定", false, false);
                    break;
                case PageName.C2_BuilderErrorHistory:   //履歴
                    ChangeTitleBar(null, "履歴", true, false);
                    break;
                case PageName.C2_BuilderUnitInfo:       //情報
                    ChangeTitleBar(null, "情報", false, false);
                    break;
                case PageName.C2_BuilderRWSettingValue:       //施工者設定＞設定書き出し/書き戻し
                    ChangeTitleBar("施工者設定", "設定書き出し/書き戻し", false, false);
                    break;
                case PageName.C2_BuilderSettingInstallation:       //設置時設定
                    ChangeTitleBar(null, "設置時設定", false, false);
                    break;
                case PageName.C2_BuilderSettingService:       //サービス設定
                    ChangeTitleBar(null, "サービス設定", false, false);
                    break;

                case PageName.C2_BuilderSettingFactory:         //工場設定
                    ChangeTitleBar(null, "工場設定", false, false);
                    break;

                case PageName.InitParing:
                    break;

                case PageName.InitRouter:
                    break;

                case PageName.C2OEM_Status:
                    break;

            }
        }

        /// <summary>
        /// サブタイトルの表示変更と再読込ボタンの表示を行います
        /// </summary>
        /// <param name="subText">サブタイトル表示の文字列</param>
        /// <param name="mainText">メインタイトル表示の文字列</param>
        /// <param name="reload">再読み込みボタン表示状態</param>
        /// <param name="opemenu">メニューボタン表示状態</param>
        private static void ChangeTitleBar(string subText, string mainText, bool reload, bool opemenu)
        {
            //サブタイトル表示
            if (subText == null)
            {
                // A null subtitle only hides the label and leaves its previous text in place. The
                // next non-null subtitle overwrites that text.
                lblLeftTitle.IsVisible = false;
            }
            else
            {
                lblLeftTitle.Text = subText;
                lblLeftTitle.IsVisible = true;
            }

            // The Wi-Fi icon is set again on every title change from the saved OEM flag: it is
            // hidden when the flag is set and shown otherwise.
            if (AppController.GetInstance().SavedData.AppSetting.OEMflag)
            {
                imgWifiIcon.IsVisible = false;
            }
            else
            {
                imgWifiIcon.IsVisible = true;
            }

            lblTitle.Text = mainText;           //メインタイトル表示
            btnReload.IsVisible = reload;       //再読込ボタン表示
            btnMenu.IsVisible = opemenu;         //メニューボタン表示
            // The demo icon likewise follows the controller's current demo state on each call. It
            // is refreshed only when ChangeHeader reaches this method, not when UpdateTitleName is
            // used.
            imgDemoIcon.IsVisible = AppController.GetInstance().DemoEnable;         //デモアイコン表示
        }

        //該当ページのみタイトル(メイン側)を更新するメソッド
        //[in]maintext = メインタイトル文字列
        public static void UpdateTitleName(string mainText)
        {
            //メインタイトル表示変更
            lblTitle.Text = mainText;
        }
    }
}
