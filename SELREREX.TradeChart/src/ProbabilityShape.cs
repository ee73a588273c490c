namespace SELREREX.TradeChart
{
    /// <summary>
    /// 概率折线：按折线绘制，ProfitScaleProvider 据其所在子图标出涨跌概率
    /// </summary>
    public class ProbabilityShape : LineShape
    {
    }

    /// <summary>
    /// 收益折线：按折线绘制，ProfitScaleProvider 据其 ZOrder 计算坐标范围
    /// </summary>
    public class ProfitShape : LineShape
    {
    }
}
