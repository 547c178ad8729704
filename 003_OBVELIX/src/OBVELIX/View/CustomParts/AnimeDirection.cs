namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// アニメーション方向
    /// </summary>
    public enum AnimeDirection
    {
        /// <summary>
        /// Default value, meaning no animation.
        /// </summary>
        None,
        /// <summary>
        /// 上
        /// </summary>
        Up,
        /// <summary>
        /// 下
        /// </summary>
        Down,
        /// <summary>
        /// 左
        /// </summary>
        Left,
        /// <summary>
        /// 右
        /// </summary>
        Right
    }
}
