namespace OBVELIX.ViewModel.Observer
{
    /// <summary>
    /// UI共通Observer - ローディングアニメーション非表示
    /// </summary>
    public interface IObLoadingInvisible
    {
        /// <summary>
        /// 機能実行
        /// </summary>
        void LoadingInvisibleExecute();
    }
}
