/*
 * Describes what a mouse position hit in the table: the hit kind and detail, the row and column
 * handles, and the point itself. The constructor marks everything as not hit, with None types and
 * -1 handles. ColStart and AdjacentColHandle stay 0 until set.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Drawing;

    /// <summary>
    /// 鼠标图素碰撞测试类
    /// </summary>
    public class HitTestInfo
    {
        public HitTestType Type { get; set; }

        public HitTestDetailType DetailType { get; set; }

        /// <summary>
        /// 行号
        /// </summary>
        public int RowHandle { get; set; }

        /// <summary>
        /// 列号
        /// </summary>
        public int ColHandle { get; set; }

        /// <summary>
        /// 当列在列组头部时有效,此时列处于编辑状态,一个列宽范围可能有多个命中的列存在(左边可能有多列共享边宽)，此参数决定了第一列的列号
        /// </summary>
        public int ColStart { get; set; }

        public int AdjacentColHandle { get; set; }

        /// <summary>
        /// 鼠标位置
        /// </summary>
        public Point HitPoint { get; set; }

        /// <summary>
        /// True only for a Cell hit; every other Type reports false.
        /// </summary>
        public bool InRow => Type == HitTestType.Cell;

        public HitTestInfo()
        {
            Type = HitTestType.None;
            DetailType = HitTestDetailType.None;
            RowHandle = -1;
            ColHandle = -1;
        }

        /// <summary>
        /// Chooses which column a resize applies to: ColHandle for a ColumnRisizeRight hit,
        /// AdjacentColHandle for every other detail type.
        /// </summary>
        public int GetOkColHandle()
        {
            if (DetailType == HitTestDetailType.ColumnRisizeRight)
            {
                return ColHandle;
            }

            return AdjacentColHandle;
        }
    }
}
