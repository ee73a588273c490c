namespace BriviVik.Common
{
    /// <summary>
    /// Values are fixed at 0 and 1, so keep them if modes are stored as numbers.
    /// </summary>
    public enum WorkspaceMode
    {
        /// <summary>
        /// 用户模式
        /// </summary>
        User = 0,

        /// <summary>
        /// 系统模式
        /// </summary>
        System = 1
    }
}
