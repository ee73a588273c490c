/*
 * Constants for stock-selection backtesting: a report module title, a config root node name, two
 * group names, a system plan keyword, and the code strings of the selection components.
 * PickStockDefaultCodes lists the six time-period codes from daily to yearly. PickStockDisCodes
 * holds those six plus the interpreter, record-pick-info, set-operation and trade-condition codes,
 * ten in all. The codes are const, so their values are fixed at compile time, and the collections
 * can name them before their declarations without getting nulls. Both collections are mutable
 * static fields, so a change made by one caller is seen by every other caller in the process.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 选股回测常量
    /// </summary>
    public class StockSelectConstValue
    {
        /// <summary>
        /// 策略选股
        /// </summary>
        public const string StockSelectReportModule = "策略选股回测";

        /// <summary>
        /// 选股配置节点
        /// </summary>
        public const string StockSelectConfigRoot = "StockSelect";

        /// <summary>
        /// Every const string here, these group names included, is copied into each assembly that
        /// references it at build time, so changing the text takes effect there only after those
        /// assemblies are rebuilt.
        /// </summary>
        public const string StockSelectSecGroupName = "分组运算";

        public const string StockSelectReportGroupName = "分组回测";

        /// <summary>
        /// 系统权限文件系统关键字
        /// </summary>
        public const string StockSelectSystemPlanAuth = "system";

        /// <summary>
        /// 选股默认时间组件
        /// </summary>
        public static string[] PickStockDefaultCodes = new string[] { 
            PickStockByTimeCode,
            PickStockByWeekCode,
            PickStockByMonthCode,
            PickStockByQuarterlyCode,
            PickStockByHalfYearCode,
            PickStockByYearCode 
        };

        /// <summary>
        /// 选股默认禁用组件
        /// </summary>
        public static HashSet<string> PickStockDisCodes = new HashSet<string>() { 
                PickStockByTimeCode,
                PickStockByWeekCode,
                PickStockByMonthCode,
                PickStockByQuarterlyCode,
                PickStockByHalfYearCode,
                PickStockByYearCode, 
                PickInterpreterCode,
                RecordPickInfoCode,
                SetOperationCode,
                PickStockTradeConditionCode,     
        };

        /// <summary>
        /// 日
        /// </summary>
        public const string PickStockByTimeCode = "PickStockByTime";

        /// <summary>
        /// 周
        /// </summary>
        public const string PickStockByWeekCode = "PickStockByWeek";

        /// <summary>
        /// 月
        /// </summary>
        public const string PickStockByMonthCode = "PickStockByMonth";

        /// <summary>
        /// 季
        /// </summary>
        public const string PickStockByQuarterlyCode = "PickStockByQuarterly";

        /// <summary>
        /// 半年
        /// </summary>
        public const string PickStockByHalfYearCode = "PickStockByHalfYear";

        /// <summary>
        /// 年
        /// </summary>
        public const string PickStockByYearCode = "PickStockByYear";

        /// <summary>
        /// 翻译官
        /// </summary>
        public const string PickInterpreterCode = "PickInterpreter";

        /// <summary>
        /// 翻译器-记录选股信息
        /// </summary>
        public const string RecordPickInfoCode = "RecordPickInfo";

        /// <summary>
        /// 集合运算
        /// </summary>
        public const string SetOperationCode = "SetOperation";

        /// <summary>
        /// 发布
        /// </summary>
        public const string PickSenderCode = "PickSender";

        /// <summary>
        /// 品种展示
        /// </summary>
        public const string ShowPickStockCode = "ShowPickStock";

        /// <summary>
        /// 品种交易信号
        /// </summary>
        public const string PickStockTradeConditionCode = "PickStockTradeCondition";

        /// <summary>
        /// 交易信号条件复核
        /// </summary>
        public const string PickStockTradeReviewCode = "PickStockTradeReview";

        /// <summary>
        /// 交易信号展示
        /// </summary>
        public const string ShowPickTradeCode = "ShowPickTrade";

        /// <summary>
        /// 记录持仓
        /// </summary>
        public const string RecordPositionCode = "RecordPosition";

        /// <summary>
        /// 品种交易
        /// </summary>
        public const string PickStockTradeCode = "PickStockTrade";
    }
}
