using System;

namespace BriviVik.Base
{
    /// <summary>
    /// 数量转进度帮助类
    /// </summary>
    public class CountProgressor
    {
        /// <summary>
        /// 每个单位对应的进度值
        /// </summary>
        public double UnitPercent { get; }

        private readonly double totalCount;
        private readonly double percent;

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="totalCount">总对象数</param>
        public CountProgressor(double totalCount) : this(totalCount, 1)
        {
        }

        /// <summary>
        /// 使用指定的百分比初始化对象
        /// </summary>
        /// <param name="totalCount">总对象数</param>
        /// <param name="percent">使用此百分比作为总进度值</param>
        public CountProgressor(double totalCount, double percent)
        {
            this.totalCount = totalCount;
            this.percent = percent;
            // Example: totalCount 50 and percent 0.4 give 0.008 per item; totalCount 0 gives
            // infinity.
            UnitPercent = (1.0 / totalCount) * percent;
        }

        /// <summary>
        /// 触发进度，返回当前需要报的进度值
        /// </summary>
        public double Trigger(double inc)
        {
            // Example: with 0.008 per item, 10 items give 0.08; the result never exceeds percent.
            return Math.Min(inc * UnitPercent, percent);
        }
    }
}
