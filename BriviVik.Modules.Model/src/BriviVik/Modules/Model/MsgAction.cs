namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Kind of change a message carries; None means unspecified.
    /// </summary>
    public enum MsgAction
    {
        /// <summary>
        /// 添加
        /// </summary>
        Add,

        /// <summary>
        /// 删除
        /// </summary>
        Remove,

        /// <summary>
        /// 更新
        /// </summary>
        Update,

        /// <summary>
        /// 刷新
        /// </summary>
        Refresh,

        /// <summary>
        /// 没有指定具体操作方式
        /// </summary>
        None,
    }
}
