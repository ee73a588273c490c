using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Rpt
{
    /// <summary>
    /// 参数优化任务信息
    /// </summary>
    public class ArgOptimizeTaskInfo
    {
        /// <summary>
        /// 优化的本机对象
        /// </summary>
        public CNativeArgOptimize ArgOptimizeObject { get; set; }
        /// <summary>
        /// 优化报告路径
        /// </summary>
        public string ReportPath { get; set; }

        /// <summary>
        /// 优化参数
        /// </summary>
        public COptimizeRptArgs OptimizeRptArgs { get; set; }
    }
}
