using OBVELIX.View.CustomView;
using OBVELIX.ViewModel;

namespace OBVELIX.View
{
    /// <summary>
    /// 履歴画面（C2）: the rows C2_HistoryViewModel builds; the history is read from the unit each
    /// time the page is shown (the header's reload shows the page again).
    /// </summary>
    public partial class C2_History : CustomViewContentBody
    {
        public C2_History()
        {
            InitializeComponent();
            this.ContentBodyDisplayed += (s, e) => ((C2_HistoryViewModel)BindingContext).Read();
        }
    }
}
