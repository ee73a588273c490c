using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 表格图形：数据源列中每行一个 TableDataRow，按列绘制在子图中
    /// </summary>
    public class TableShape : BaseShape
    {
        private readonly Dictionary<object, TableDataRow> keyDataRowDic = new Dictionary<object, TableDataRow>();
        private readonly DataSourceManager dataSourceManager;
        private Rectangle tableRect;
        private readonly Font font = CommonUtils.GetDefaultFont(9);

        /// <summary>
        /// 数据增删后需重新排序
        /// </summary>
        internal bool isUpdateSort;

        /// <summary>
        /// 列宽等变化后需重新计算布局
        /// </summary>
        internal bool isUpdateCompute;

        public TableShape(TradeChart chart)
        {
            RenderContext = chart;
            Columns = new TableColumnCollection(this);
            dataSourceManager = new DataSourceManager(this);
        }

        public TableColumnCollection Columns { get; }

        /// <summary>
        /// 主键列：SetTableValue 按它的值合并行
        /// </summary>
        public TableColumn KeyColumn { get; set; }

        public bool IsSorted => Columns.Any(it => it.SortOrder != SortOrder.None);

        public bool ShowIndexColumn { get; set; }

        public Color TitleColor { get; set; } = GdiHelper.ForeColor;

        /// <summary>
        /// 分页显示：只画一页（区域高度放得下的行）
        /// </summary>
        public bool DataPagination { get; set; }

        public bool RealtimeSorted { get; set; }

        public event RowDoduleClickHandler RowDoduleClick;

        /// <summary>
        /// 按标题取列，没有时添加；isKey 为真时设为主键列
        /// </summary>
        public TableColumn AddTableColunn(string columnText, bool isKey = false, int columnWidth = -1)
        {
            var column = Columns.FirstOrDefault(it => it.ColumnText == columnText);
            if (column == null)
            {
                column = new TableColumn(columnText) { DataIndex = Columns.Count, ColumnWidth = columnWidth };
                Columns.Add(column);
                column.SetVisibleIndex(Columns.Count - 1);
            }
            if (isKey)
            {
                KeyColumn = column;
            }
            return column;
        }

        public void AddDefSortColumn(TableColumn column, SortOrder sortOrder)
        {
            column.SortOrder = sortOrder;
            isUpdateSort = true;
        }

        /// <summary>
        /// 把列移到显示位置 visibleIndex，其余列依次后移
        /// </summary>
        public void SwitchVisibleIndex(TableColumn column, int visibleIndex)
        {
            var list = Columns.GetSortColumnsByVisibleIndex();
            list.Remove(column);
            list.Insert(System.Math.Min(visibleIndex, list.Count), column);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].SetVisibleIndex(i);
            }
        }

        public TableDataRow GetDataRowByKey(object key)
        {
            if (key == null)
                return null;
            keyDataRowDic.TryGetValue(key, out TableDataRow row);
            return row;
        }

        public void AddKeyDataRowDic(TableDataRow row)
        {
            if (KeyColumn == null || row.DataRowItem == null || KeyColumn.DataIndex >= row.DataRowItem.Count)
                return;
            var key = row.DataRowItem[KeyColumn.DataIndex];
            if (key != null)
            {
                keyDataRowDic[key] = row;
            }
            dataSourceManager.ProcessDataChanged(ListChangedType.ItemAdded, RenderContext.DataSource.Default.RowCount - 1);
        }

        internal void OnColumnStateChanged(int dataIndex, ETableElementStates changedState)
        {
            isUpdateCompute = true;
            RenderContext?.Invalidate();
        }

        public override void ClearData(bool isRemoveColumn = false)
        {
            keyDataRowDic.Clear();
            base.ClearData(isRemoveColumn);
        }

        /// <summary>
        /// 清除指定行范围（含两端）的表格数据
        /// </summary>
        public void ClearData(int beginRow, int endRow)
        {
            RenderContext.DataSource.Default.RemoveRow(ShapeID, beginRow, endRow);
            var rows = GetRows();
            foreach (var key in keyDataRowDic.Where(it => !rows.Contains(it.Value)).Select(it => it.Key).ToList())
                keyDataRowDic.Remove(key);
        }

        private List<TableDataRow> GetRows()
        {
            var rows = new List<TableDataRow>();
            var table = RenderContext.DataSource.Default;
            for (int i = 0; i < table.RowCount; i++)
            {
                var row = table.GetRow(i)?.ReadTableDataRow(ShapeID);
                if (row != null && row.DataRowItem != null)
                {
                    rows.Add(row);
                }
            }
            var sortColumn = Columns.FirstOrDefault(it => it.SortOrder != SortOrder.None);
            if (sortColumn != null)
            {
                var sorted = rows.OrderBy(it => sortColumn.DataIndex < it.DataRowItem.Count ? it.DataRowItem[sortColumn.DataIndex] as System.IComparable : null);
                rows = (sortColumn.SortOrder == SortOrder.Descending ? sorted.Reverse() : sorted).ToList();
            }
            isUpdateSort = false;
            return rows;
        }

        /// <summary>
        /// Hit when the mouse is inside the table drawn last.
        /// </summary>
        public override bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY)
        {
            return tableRect.Contains(RenderContext.GetMouseOverPoint());
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Clicks < 2 || RowDoduleClick == null || !tableRect.Contains(e.Location))
                return;
            int rowHeight = ShapeFontHeight + 4;
            int rowIndex = (e.Y - tableRect.Y) / rowHeight - 1;
            if (rowIndex >= 0)
            {
                RowDoduleClick(this, new RowClickEventArgs(e, rowIndex, rowIndex, null));
            }
        }

        private int ShapeFontHeight => font.Height;

        public override void DrawShape(Graphics g, ChartDiv div)
        {
            var columns = Columns.GetSortColumnsByVisibleIndex().Where(it => it.Visible).ToList();
            if (columns.Count == 0)
                return;
            int rowHeight = ShapeFontHeight + 4;
            var rows = GetRows();
            if (DataPagination)
            {
                rows = rows.Take(System.Math.Max(1, (div.DisplayRectangle.Height - div.TitleHeight) / rowHeight - 1)).ToList();
            }
            foreach (var column in columns)
            {
                int width = (int)g.MeasureString(column.ColumnText, font).Width;
                foreach (var row in rows)
                {
                    string text = column.DataIndex < row.DataRowItem.Count ? string.Format("{0}", row.DataRowItem[column.DataIndex]) : string.Empty;
                    width = System.Math.Max(width, (int)g.MeasureString(text, font).Width);
                }
                column.AutoColumnWidth = width + 8;
            }
            isUpdateCompute = false;
            int left = div.DisplayRectangle.X + RenderContext.ChartLeftAreaWidth;
            int top = div.DisplayRectangle.Y + div.TitleHeight;
            tableRect = new Rectangle(left, top, columns.Sum(it => it.ActualColumnWidth), rowHeight * (rows.Count + 1));
            var pen = RenderContext.GetPen(GdiHelper.GrayColor3);
            int x = left;
            foreach (var column in columns)
            {
                g.DrawString(column.ColumnText, font, RenderContext.GetBrush(TitleColor), x + 4, top + 2);
                int y = top + rowHeight;
                foreach (var row in rows)
                {
                    string text = column.DataIndex < row.DataRowItem.Count ? string.Format("{0}", row.DataRowItem[column.DataIndex]) : string.Empty;
                    g.DrawString(text, font, RenderContext.GetBrush(GdiHelper.ForeColor), x + 4, y + 2);
                    y += rowHeight;
                }
                x += column.ActualColumnWidth;
            }
            for (int i = 0; i <= rows.Count + 1; i++)
            {
                g.DrawLine(pen, left, top + i * rowHeight, tableRect.Right, top + i * rowHeight);
            }
        }

        public override void DrawSampleShape(Graphics g, ChartDiv div)
        {
            DrawShape(g, div);
        }
    }
}
