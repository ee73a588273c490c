using System;

namespace BriviVik.Modules.KChart.Plot
{
	/// <summary>
	/// Plot值的结构定义
	/// </summary>
	public class PlotDataSeries
	{
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
		public DateTime Time { set; get; }

        /// <summary>
        /// 字段
        /// </summary>
		public string Key { set; get; }

        /// <summary>
        /// 值
        /// </summary>
		public string Value { get; set; }
	}
}
