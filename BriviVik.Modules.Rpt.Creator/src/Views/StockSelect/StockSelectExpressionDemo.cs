/*
 * Holds a fixed catalogue of sample stock-selection expressions, each pairing a name, a
 * description, a condition that binds numbered placeholders like #1 to indicators, and an
 * expression applying an operator to them. GetDemos builds a fresh list on every call, so callers
 * may edit it freely.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Rpt.Views.StockSelect
{
    /// <summary>
    /// 可视化选股的表达式用例
    /// </summary>
    class StockSelectExpressionDemo
    {
        /// <summary>
        /// Stores the four strings as given, with no validation.
        /// </summary>
        public StockSelectExpressionDemo(string name, string desc,string condition , string expression)
        {
            Name = name;
            Desc = desc;
            Condition = condition;
            Expression = expression;
        }
        public string Name { get; set; }
        public string Desc { get; set; }
        /// <summary>
        /// Lists placeholders with their indicators, e.g. #1 and #2 for the two moving averages
        /// that Expression compares.
        /// </summary>
        public string Condition { get; set; }
        /// <summary>
        /// For asc and desc the operand is a fraction: 0.3 keeps the first 30% after sorting.
        /// </summary>
        public string Expression { get; set; }
        /// <summary>
        /// 获取用例
        /// </summary>
        /// <returns></returns>
        public static List<StockSelectExpressionDemo> GetDemos()
        {
            return new List<StockSelectExpressionDemo>()
            {
                //字符串包含
                new StockSelectExpressionDemo("字符串包含(inc)","合约的期货换月合约指标值包含'IH'字符串时，表达式成立","#1 换月.期货换月合约","#1 inc 'IH'"),
                //字符串不包含
                new StockSelectExpressionDemo("字符串不包含(exc)","合约的期货换月合约指标值不包含'IH'字符串时，表达式成立","#1 换月.期货换月合约","#1 exc 'IH'"),
                //上穿
                new StockSelectExpressionDemo("上穿(up)","合约的MA1指标值上穿MA2指标值时，表达式成立","#1 双均线交易系统.MA1  #2 双均线交易系统.MA2","#1 up #2"),
                //下破
                new StockSelectExpressionDemo("下破(down)","合约的MA1指标值下破MA2指标值时，表达式成立","#1 双均线交易系统.MA1  #2 双均线交易系统.MA2","#1 down #2"),
                //排序
                new StockSelectExpressionDemo("升序(asc)","所有合约的MA1指标值按从小到大排序，选取前30%","#1 移动平均线.MA1","#1 asc 0.3"),
                new StockSelectExpressionDemo("降序(desc)","所有合约的MA1指标值按从大到小排序，选取前30%","#1 移动平均线.MA1","#1 desc 0.3"),
            };
        }
    }
}
