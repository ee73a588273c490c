using System;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    /// <summary>
    /// 研究单元状态信息
    /// </summary>
    public class ResearchUnitStatusInfo
    {
        /// <summary>
        /// 状态描述
        /// </summary>
        public String UnitStatusDesc { get; set; }

        /// <summary>
        /// 优化总次数
        /// </summary>
        public Int64 OptTotalNum { get; set; }
    }
}
