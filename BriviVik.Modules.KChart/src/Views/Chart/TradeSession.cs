using System;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;




namespace BriviVik.Modules.KChart.Views.Chart
{
  /// <summary>
  /// One trading session block within a trading day.
  /// </summary>
  public class TradeSession
  {
    /// <summary>
    /// 48446编码修正后没有使用
    /// </summary>
    public int BeginHour, BeginMinute, EndHour, EndMinute;
    /// <summary>
    /// session块起始时间
    /// </summary>
    public TimeSpan SessionBegin;
    /// <summary>
    /// session块结束时间
    /// </summary>
    public TimeSpan SessionEnd;

  }
}
