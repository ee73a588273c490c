/*
 * Adds DevExpress grid columns to a report GridView in left-to-right order. Each column gets its
 * visible index from a running counter and a width scaled by the screen's horizontal DPI factor.
 * The formatted overloads all go through the basic Add and then change the column's DisplayFormat.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Globalization;
using BriviVik.Modules.Common;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// 列添加助手
    /// </summary>
    internal class ColumnAddHelper
    {
        /// <summary>
        /// Horizontal DPI scale factor, read once for the class and used only by CalcX.
        /// </summary>
        private static readonly float scaleX = CyvaNix.Common.Win32Helper.ScaleX;

        /// <summary>
        /// 最后一个可见列的IDX
        /// </summary>
        public int LastVisibleIndex
        {
            // Holds the index the next added column will get, so after n calls to Add it equals n.
            get; private set;
        }

        private readonly GridView gridView;

        public ColumnAddHelper(GridView gridView)
        {
            LastVisibleIndex = 0;

            this.gridView = gridView;
        }

        public GridColumn Add(string fieldname, string caption, int width)
        {
            // Post-increment: the column takes the current index and the counter then moves on, so
            // columns appear in the order they were added.
            var column = DevWfHelper.CreateGridColumnOnRpt(fieldname, caption, LastVisibleIndex++, CalcX(width));
            gridView.Columns.Add(column);
            return column;
        }

        public GridColumn Add(string fieldname, string caption, int width, FormatType formatType, string formatString)
        {
            var column = Add(fieldname, caption, width);
            column.DisplayFormat.FormatType = formatType;
            column.DisplayFormat.FormatString = formatString;
            return column;
        }

        public GridColumn AddNum(string fieldname, string caption, int width, string formatString)
        {
            return Add(fieldname, caption, width, FormatType.Numeric, formatString);
        }

        public GridColumn AddPercentageWithoutSymbol(string fieldname, string caption, int width, string formatString)
        {
            var column = Add(fieldname, caption, width, FormatType.Numeric, formatString);

            // The current culture is cloned because its NumberFormat is read-only. Blanking
            // PercentSymbol on the copy lets percent-style format strings scale the value without
            // printing a percent sign.
            var provider = (CultureInfo)CultureInfo.CurrentUICulture.Clone();

            provider.NumberFormat.PercentSymbol = string.Empty;

            column.DisplayFormat.Format = provider;
            return column;
        }

        private int CalcX(int x)
        {
            // Rounds half up to whole pixels: a width of 75 at scale 1.5 gives 112.5 + 0.5 = 113.
            return (int)(x * scaleX + 0.5);
        }
    }
}
