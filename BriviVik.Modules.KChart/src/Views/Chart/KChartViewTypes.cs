using System;
using SELREREX.TradeChart.Common;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 公式输出值的类型，以名称登记到图形上
    /// </summary>
    public enum EbNumeric
    {
        Numeric,
        String,
        Bool,
    }

    /// <summary>
    /// 交易信号的附加标志：换、补、移
    /// </summary>
    [Flags]
    public enum ETradeSignalFlags
    {
        None = 0,
        Transposition = 1,
        Filling = 2,
        Move = 4,
    }

    /// <summary>
    /// K线图的鼠标抬起事件，另带点中的是否为指标
    /// </summary>
    public class KChartMouseUpEventArgs : ChartMouseUpEventArgs
    {
        public KChartMouseUpEventArgs(ChartMouseUpEventArgs e) : base(e)
        {
            IsDragComplete = e.IsDragComplete;
            Div = e.Div;
            Shape = e.Shape;
            Indicator = e.Indicator;
        }

        public bool IsIndicator { get; set; }
    }
}
