/*
 * Plain holders for staged profit figures, plus an accumulator that sums total profit per time
 * value. SumTimeTotalProfitData keeps one TimeTotalProfitData per distinct time and adds each new
 * amount to it.
 */
using System.Drawing;

namespace ZenleTec.Modules.Rpt.Models
{
    /// <summary>
    /// 分阶段盈亏数据
    /// </summary>
    public class StageProfitData
    {
        /// <summary>
        /// With this constructor, Time and NetProfit stay 0 and TitleColor stays Color.Empty.
        /// </summary>
        public StageProfitData(string name, double totalProfit)
        {
            Name = name;
            TotalProfit = totalProfit;
        }

        public StageProfitData(string name, long time, double netProfit, double totalProfit)
        {
            Name = name;
            Time = time;
            NetProfit = netProfit;
            TotalProfit = totalProfit;
        }

        /// <summary>
        /// Chains to the four-argument constructor before setting the color.
        /// </summary>
        public StageProfitData(string name, long time, double netProfit, double totalProfit, Color titleColor) : this(name, time, netProfit, totalProfit)
        {
            TitleColor = titleColor;
        }

        public string Name { get; set; }

        public long Time { get; set; }

        public double NetProfit { get; set; }

        public double TotalProfit { get; set; }

        public Color TitleColor { get; set; }
    }
    /// <summary>
    /// 总盈亏
    /// </summary>
    public class TimeTotalProfitData
    {
        public TimeTotalProfitData(long time, double totalProfit)
        {
            Time = time;
            TotalProfit = totalProfit;
        }
        /// <summary>
        /// 时间
        /// </summary>
        public long Time { get; set; }
        /// <summary>
        /// 总盈亏
        /// </summary>
        public double TotalProfit { get; set; }
    }
    /// <summary>
    /// 时间-总盈亏集合
    /// </summary>
    public class SumTimeTotalProfitData : System.IDisposable
    {
        /// <summary>
        /// Keyed by the exact time value, so times must be normalized to one granularity before
        /// adding, or equal periods land in separate entries.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, TimeTotalProfitData> sumData = new System.Collections.Generic.Dictionary<long, TimeTotalProfitData>();
        /// <summary>
        /// 添加数据项
        /// </summary>
        /// <param name="time">时间 需要归1</param>
        /// <param name="dValue">总盈亏</param>
        /// <returns></returns>
        public TimeTotalProfitData AddTimeProfitData(long time, double dValue)
        {
            if (sumData.ContainsKey(time))
            {
                //累加成交的总盈亏
                sumData[time].TotalProfit += dValue;
            }
            else
            {
                //将总盈亏存入字典
                sumData[time] = new TimeTotalProfitData(time, dValue);
            }
            // Returns the stored instance itself, so changing it alters the accumulated total. For
            // example, adding 5 and then -2 for the same time gives 3.
            return sumData[time];
        }

        public void Dispose()
        {
            // This only empties the dictionary, so instances already returned stay usable.
            sumData.Clear();
        }
    }
}
