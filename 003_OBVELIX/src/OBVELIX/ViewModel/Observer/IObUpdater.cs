using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel.Observer
{
    /// <summary>
    /// UI共通Observer - 表示更新
    /// </summary>
    public interface IObUpdater
    {
        /// <summary>
        /// 機能実行
        /// </summary>
        /// <param name="isSuccess">成功判定</param>
        /// <param name="status">チェック結果</param>
        /// <param name="observer">登録破棄用インスタンス</param>
        void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer);
    }
}
