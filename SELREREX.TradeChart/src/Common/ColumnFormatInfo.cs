/*
 * Holds a column's format type and moves it between instances in three ways. clone makes a new
 * copy, CopyTo overwrites the target every time, and UpdateColumnInfoTo merges, leaving the target
 * alone when this instance has no format.
 */
namespace SELREREX.TradeChart.Common
{
    /// <summary>
    /// 列格式数据内容,将数据源原型类属性加工成描述类型
    /// </summary>
    public class ColumnFormatInfo
    {
        public EFormatType FormatType { get; set; }

        public ColumnFormatInfo clone()
        {
            return new ColumnFormatInfo
            {
                FormatType = FormatType
            };
        }

        /// <summary>
        /// Copies even EFormatType.None, so the target's format is always replaced.
        /// </summary>
        public void CopyTo(ColumnFormatInfo toColumnFormatInfo)
        {
            toColumnFormatInfo.FormatType = FormatType;
        }

        /// <summary>
        /// Unlike CopyTo, an EFormatType.None value never overwrites the target's format.
        /// </summary>
        public void UpdateColumnInfoTo(ColumnFormatInfo toColumnFormatInfo)
        {
            if (FormatType != EFormatType.None)
            {
                toColumnFormatInfo.FormatType = FormatType;
            }
        }
    }
}
