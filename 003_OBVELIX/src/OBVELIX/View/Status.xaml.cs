using OBVELIX.Interface;
using OBVELIX.Resource.StackedBitmap;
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
            // Builds the portrait and landscape trees; both layouts start hidden, so something
            // else must make one visible.
            InitializeComponent();
        }

        #endregion
    }
}
