/*
 * Code-behind for a progress dialog that shows an image, a message and a loading indicator, all
 * declared in XAML. The properties read and write those controls directly, and CVLoading hands out
 * the indicator so callers can control it. One constructor swaps a caller-supplied indicator in
 * for the XAML one. Clearing the image collapses the layout so the text area fills the space the
 * image used.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using OBVELIX.ViewModel.Command;
using OBVELIX;
using OBVELIX.Common;
using PlatformView = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application;
using static OBVELIX.Common.Constants;
using OBVELIX.View.CustomView;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.Dialog
{
    /// <summary>
    /// 処理中読み込みダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InProgressDialog : CustomViewDialog
    {

        #region プロパティ

        /// <summary>
        /// ダイアログ中央の画像
        /// </summary>
        public ImageSource BodyImage
        {
            get { return bodyImage.Source; }
            set
            {
                bodyImage.Source = value;
                // Layout is adjusted after the source is set, and only a null image triggers a
                // change.
                ImagePropertyChange(value);
            }
        }

        /// <summary>
        /// ダイアログ中央のテキスト
        /// </summary>
        public string BodyText
        {
            get { return bodyText.Text; }
            set
            {
                bodyText.Text = value;
            }
        }

        /// <summary>
        /// CV読み込み
        /// </summary>
        public CustomViewLoading CVLoading
        {
            get { return bodyLoading; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンスト
        /// </summary>
        public InProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// コンスト
        /// </summary>
        /// <param name="loading">読み込み表示</param>
        public InProgressDialog(CustomViewLoading loading)
        {
            InitializeComponent();
            // The given spinner takes the XAML one's place in the layout, so CVLoading returns
            // the one displayed.
            ((Grid)bodyLoading.Parent).Children[0] = loading;
            // The field still points at the XAML indicator while the line above reads its Parent,
            // so this reassignment must come second.
            bodyLoading = loading;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 画像変更時のレイアウト調整
        /// </summary>
        /// <param name="value">設定された画像</param>
        void ImagePropertyChange(object value)
        {
            if (value == null)
            {
                bodyImage.IsVisible = false;
                // With the image hidden, the text layout moves to row 0 and spans two rows, taking
                // over the image's space.
                Grid.SetRow(LabelLayout, 0);
                Grid.SetRowSpan(LabelLayout, 2);
            }
        }
        #endregion
    }
}
