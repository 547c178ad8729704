using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel.Observer
{
    /// <summary>
    /// UI共通Observer - 受信データ処理
    /// </summary>
    public interface IObReceiver
    {
        /// <summary>
        /// 機能実行
        /// </summary>
        /// <param name="isSuccess">成功判定</param>
        /// <param name="status">チェック結果</param>
        /// <param name="observer">登録破棄用インスタンス</param>
        void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer);
    }
}
