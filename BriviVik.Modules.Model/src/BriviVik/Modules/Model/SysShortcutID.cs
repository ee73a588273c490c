using System.ComponentModel;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Values are explicit and run from 0 to 13 with no gaps. Each Description is the text shown
    /// for the shortcut, and it does not always match the summary above it. Renumbering would
    /// change which action a stored shortcut opens.
    /// </summary>
    public enum SysShortcutID
    {
        /// <summary>
        /// 打开帮助
        /// </summary>
        [Description("打开帮助")]
        ShowHelp = 0,

        /// <summary>
        /// 打开F10
        /// </summary>
        [Description("打开F10")]
        ShowF10 = 1,

        /// <summary>
        /// 打开交易面板
        /// </summary>
        [Description("打开交易师")]
        ShowPlaceOrder = 2,

        /// <summary>
        /// 账户调仓
        /// </summary>
        [Description("打开账户调仓")]
        ShowAdjustPositionPlaceOrderByAcc = 3,

        /// <summary>
        /// 模式交易
        /// </summary>
        [Description("打开模式运行")]
        ShowModePlaceOrder = 4,

        /// <summary>
        /// 资金账户列表
        /// </summary>
        [Description("打开资金账户列表")]
        ShowAccountList = 5,

        /// <summary>
        /// 显示持仓列表
        /// </summary>
        [Description("打开持仓列表")]
        ShowPositionList = 6,

        /// <summary>
        /// 显示委托列表
        /// </summary>
        [Description("打开委托列表")]
        ShowOrderList = 7,

        /// <summary>
        /// 显示成交列表
        /// </summary>
        [Description("打开成交列表")]
        ShowTradeList = 8,

        /// <summary>
        /// 显示委托+成交列表
        /// </summary>
        [Description("打开委托成交列表")]
        ShowOrderTradeList = 9,

        /// <summary>
        /// 显示查询持仓
        /// </summary>
        [Description("打开显示持仓")]
        ShowQueryPosition = 10,

        /// <summary>
        /// 显示K线窗口
        /// </summary>
        [Description("打开K线窗口")]
        ShowKLineChart = 11,

        /// <summary>
        /// 显示分时图
        /// </summary>
        [Description("打开分时图窗口")]
        ShowTimeSharingChart = 12,

        /// <summary>
        /// 头寸计算器
        /// </summary>
        [Description("打开头寸计算窗口")]
        ShowPositionCalculator = 13
    }
}
