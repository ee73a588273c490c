/*
 * Counts how often a table object has been set; AddTimes returns the new count, which wraps to
 * zero before reaching int.MaxValue.
 */
namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// 记录表格对象设置次数
    /// </summary>
    public class StrategyProfitPageSetTimes
    {
        public int Times { get { return setTimes; } }

        private int setTimes = 0;

        public int AddTimes()
        {
            return setTimes = setTimes + 1 == int.MaxValue ? 0 : setTimes + 1;
        }
    }
}
