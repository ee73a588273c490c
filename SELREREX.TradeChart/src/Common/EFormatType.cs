/*
 * Formatting kinds; the members take implicit values 0, 1 and 2.
 */
namespace SELREREX.TradeChart.Common
{
    /// <summary>
    /// 格式化类型
    /// </summary>
    public enum EFormatType
    {
       None,
       Number,
       NumberS
    }
}
