namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 合约类型
    /// </summary>
    public enum EContractType
    {
        /// <summary>
        /// 当前月
        /// </summary>
        ContraceType_000 = 0,

        /// <summary>
        /// 连续合约
        /// </summary>
        ContraceType_888 = 1,

        /// <summary>
        /// 下一个月
        /// </summary>
        ContraceType_777 = 2,

        /// <summary>
        /// 主力合约
        /// </summary>
        ContraceType_Main = 3,

        /// <summary>
        /// 次主力合约
        /// </summary>
        ContraceType_Second = 4,
    }
}
