/*
 * Horizontal alignment choices; Default comes first, so its value is zero.
 */
namespace SELREREX.TradeChart.Common
{
    /// <summary>
    /// 列表格中信息的对齐方式。
    /// </summary>
   public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far,
    }
}
