using System.Collections.Generic;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// PlotDataSeries 数据集合
    /// </summary>
    public class NavBaseDataResult
    {
        /// <summary>
        /// Plot值
        /// </summary>
        public List<PlotDataSeries> ResultPlotDataSeriesList { get; set; }
        /// <summary>
        /// K线序列号
        /// </summary>
        public int ResultBarIndex { get; set; } = -1;
    }
}
