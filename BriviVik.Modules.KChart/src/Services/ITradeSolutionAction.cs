namespace BriviVik.Modules.KChart.Services
{
    /// <summary>
    /// 交易方案应用
    /// </summary>
    public interface ITradeSolutionAction
    {
        /// <summary>
        /// 执行
        /// </summary>
        void Do();
    }
}
