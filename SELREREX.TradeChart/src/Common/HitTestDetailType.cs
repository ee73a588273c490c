namespace SELREREX.TradeChart.Common
{
    /// <summary>
    /// The numbers are explicit, from 0 to 9. Values 0 to 3 mean the same in HitTestType, but from
    /// 4 on they differ: 4 is ColumnRisizeLeft here and TopLeftHeader there. A cast between the two
    /// enums keeps its meaning only for None, Cell, ColumnHeader and RowHeader.
    /// </summary>
    public enum  HitTestDetailType
    {
        /// <summary>
        /// 无效
       /// </summary>
        None=0,
        /// <summary>
        /// 单元格
        /// </summary>
        Cell = 1,
        /// <summary>
        /// 列头
        /// </summary>
        ColumnHeader = 2,
        /// <summary>
        /// 行头
        /// </summary>
        RowHeader = 3,
        /// <summary>
        /// 调节列宽
        /// </summary>
        ColumnRisizeLeft = 4,
        /// <summary>
        /// 调节列宽
        /// </summary>
        ColumnRisizeRight = 5,
        /// <summary>
        /// 调节行高
        /// </summary>
        TopLeftHeaderRisizeLeft = 6,
        /// <summary>
        /// 调节行高
        /// </summary>
        TopLeftHeaderRisizeRight = 7,
        /// <summary>
        /// 调节表头行高
        /// </summary>
        TopLeftHeaderRisizeTop = 8,
        /// <summary>
        /// 调节表头行高
        /// </summary>
        TopLeftHeaderRisizeBottom = 9,
    }
    /// <summary>
    /// 表的显示区域。
    /// </summary>
  public enum HitTestType
    {
      /// <summary>
        /// 无效
      /// </summary>
        None=0,
        /// <summary>
        /// 单元格
        /// </summary>
        Cell = 1,
        /// <summary>
        /// 列头
        /// </summary>
        ColumnHeader = 2,
        /// <summary>
        /// 行头
        /// </summary>
        RowHeader=3,
        /// <summary>
        /// 左上角
        /// </summary>
        TopLeftHeader = 4,
        /// <summary>
        /// 横向滚动条
        /// </summary>
        HorizontalScrollBar = 5,
        /// <summary>
        /// 竖向滚动条
        /// </summary>
        VerticalScrollBar = 6,
    }
}
