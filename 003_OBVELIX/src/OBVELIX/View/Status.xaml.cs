using OBVELIX.Interface;
using OBVELIX.View.CustomParts;
using OBVELIX.ViewModel;

namespace OBVELIX.View
{
    /// <summary>
    /// 충/방전 현황 팝업 화면
    /// </summary>
    public partial class Status : CustomView.CustomViewContentBody
    {

        #region 생성자 및 소멸자

        /// <summary>
        /// 생성자
        /// </summary>
        public Status()
        {
            // Builds the portrait and landscape trees; OnSizeAllocated shows the one that fits.
            InitializeComponent();

            GridVoltLabel.IsVisible = true;
            GridVoltLabel2.IsVisible = true;
            GridCurrentLabel.IsVisible = true;
            GridCurrentLabel2.IsVisible = true;
        }

        // 画面で回転が行われた場合呼ばれる
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A square size (width equal to height) is treated as portrait.
            HorizontalLayout.IsVisible = width > height;
            VerticalLayout.IsVisible = !(width > height);
            // A size of -1 means the layout has not been measured yet.
            if (width != -1 && height != -1)
            {
                VerticalAbsoluteLayout.IsVisible = true;
                HorizontalAbsoluteLayout.IsVisible = true;
            }
        }

        #endregion
    }
}
