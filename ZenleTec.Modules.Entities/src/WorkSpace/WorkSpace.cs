/*
 * Tracks an open work space at run time, with its panel, state, mode, size and charts. AddChart
 * numbers charts that have no index from a counter that starts at -1.
 */
using System;
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.WorkSpace
{
    /// <summary>
    /// 工作空间
    /// </summary>
    public class WorkSpace
    {
        public WorkSpace()
        {
            // Starting at -1 makes the first automatically numbered chart 0.
            this.LastestIndex = -1;
            this.State = EWorkSpaceState.None;
        }

        /// <summary>
        /// 工作区的UserControl
        /// </summary>
        public object MainPanel { get; set; }

        /// <summary>
        /// 工作空间名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 工作空间状态
        /// </summary>
        public EWorkSpaceState State { get; set; }

        /// <summary>
        /// 工作空间模式
        /// </summary>
        public EWorkSpaceMode Mode { get; set; }

        public string CreatePath { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedDateTime { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// 图表功能类型
        /// </summary>
        public EChartFunction ChartFunction { get; set; }

        private List<CChartControlTag> _AlCharts = new List<CChartControlTag>();
        public List<CChartControlTag> Charts
        {
            // Returns the list itself, not a copy.
            get { return _AlCharts; }
        }

        /// <summary>
        /// 添加图表
        /// </summary>
        /// <param name="chart"></param>
        public void AddChart(CChartControlTag chart)
        {
            // Only charts with Index -1 are numbered, so adding two such charts gives 0 and 1. A
            // chart that already has an index keeps it and leaves the counter unchanged. A chart
            // added with index 0 followed by an unnumbered one therefore both end up with 0. A
            // null chart throws.
            if (chart.Index == -1)
            {
                chart.Index = ++LastestIndex;
            }

            lock (_AlCharts)
            {
                _AlCharts.Add(chart);
            }
        }

        /// <summary>
        /// 工作空间当前最大序号
        /// </summary>
        public int LastestIndex { get; set; }
    }

}
