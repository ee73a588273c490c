/*
 * Represents one data row: it lazily builds one cell per column of the owning control, maps its
 * row handle to a position in the bound data, tracks selection through the Selected state flag and
 * paints itself. Paint draws the row header first, then the cells. The cells go in three steps:
 * the selection background, the frozen columns from the edge after the row headers, and the
 * scrolled columns starting at the control's first displayed scroll column. Scrolled columns are
 * shifted left by NegativeOffset and clipped so they do not cover the frozen area. Cells are
 * looked up by ColumnIndex.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// 表格中一行的数据集合
    /// </summary>
    public class TableDataRow:TableElement
    {
        TableRowHeaderCell headerCell;
        TableCellElementCollection cells;

        /// <summary>
        /// Created on first read with the row's current Owner, so a header cell created before the
        /// row has an owner keeps a null Owner.
        /// </summary>
        public TableRowHeaderCell HeaderCell
        {
            get
            {
                if (headerCell==null)
                {
                    headerCell= new TableRowHeaderCell();
                    headerCell.Owner = Owner;
                    headerCell.OwnerRow = this;
                }
                return headerCell;
            }
            set
            {
                headerCell = value;
            }
        }
           
        /// <summary>
        /// 当前行句柄 根据该句柄可以获取到选中行的数据
        /// </summary>
        public int RowHandle
        {
            get;
            set;
        } = 0;

        /// <summary>
        /// Maps the display row handle to the data-source index through the owner's Record table.
        /// Without an owner, a Record table or a valid handle, it falls back to RowHandle itself.
        /// Example: if Record[3] is 7, row handle 3 reads data item 7.
        /// </summary>
        public int ListSourceIndex
        {
            get
            {
                int listSourceIndex = RowHandle;
                if (Owner!=null && Owner.dsManager.Record!=null && Owner.Rows.IsValidRowHandle(RowHandle))
                {
                    listSourceIndex = Owner.dsManager.Record[RowHandle];
                }
                return listSourceIndex;
            }
        }

        /// <summary>
        /// 设置选中状体
        /// </summary>
        public bool Selected
        {
            get
            {
                return (State & ETableElementStates.Selected) == ETableElementStates.Selected;
            }
            set
            {
                // Changes the flag only when it differs, leaving the other state bits untouched.
                if (((State & ETableElementStates.Selected) == ETableElementStates.Selected) !=value)
                {
                    if (value)
                    {
                        this.State |= ETableElementStates.Selected;
                    }
                    else
                    {
                        this.State &= ~ETableElementStates.Selected;
                    }
                  
                }
            }
        }

        /// <summary>
        /// 行内每一个单元格集合
        /// </summary>
        public TableCellElementCollection Cells
        {
            // CreateCells returns null when there is no owner or no column, and that null is not
            // cached, so a later read retries. Once built, the cells are not rebuilt when the
            // columns change.
            get
            {
                if (cells==null)
                {
                    cells = CreateCells();
                }
                return cells;
            }
        }
      
       
        /// <summary>
        /// 用于自定义绑定
        /// </summary>
        public object DataRowItem { get; set; }

        /// <summary>
        /// Defaults to 25; GetRowHeight reads the owner's DataRowHeight instead of this value.
        /// </summary>
        public int RowHeight { get; set; } = 25;

        public TableDataRow() : base()
        {
        }

       
        /// <summary>
        /// 创建集合
        /// </summary>
        protected virtual TableCellElementCollection CreateCells() //each 有多少列 循环添加 
        {
            TableCellElementCollection contents = null;

            if (Owner == null || Owner.Columns.Count == 0)
            {
                return contents;
            }

            contents = new TableCellElementCollection();
            // One cell per column in list order, so Cells[i] belongs to the column at list
            // position i.
            foreach (TableColumn col in Owner.Columns)
            {
                TableCellElement cell = new TableCellElement();
                cell.OwnerRow = this;
                cell.OwnerColumn = col;
                cell.Owner = this.Owner;
                contents.Add(cell);
            }

            return contents;
        }

        /// <summary>
        /// Reading Cells may build the cells first. Each cell is unlinked from its row, column and
        /// control before the list is cleared.
        /// </summary>
        public virtual void ClearCells()
        {
            if (this.Cells != null)
            {
                foreach (var item in this.Cells)
                {
                    item.Owner = null;
                    item.OwnerColumn = null;
                    item.OwnerRow = null;
                }
                this.Cells.Clear();
            }
        }

        /// <summary>
        /// Requires an Owner; with none it throws NullReferenceException.
        /// </summary>
        public int GetRowHeight()
        {
            
            return Owner.DataRowHeight;
        }

        public virtual void Paint(Graphics g, Rectangle clipRect, Rectangle rowRect)
        {
            PaintRowHeader(g,clipRect,rowRect);
            PaintRowCells(g, clipRect, rowRect);
        }

        /// <summary>
        /// 绘制行头
        /// </summary>
        private void PaintRowHeader(Graphics g, Rectangle clipRect, Rectangle rowRect)
        {
            Rectangle r = rowRect;
            // The header spans the row's left edge for RowHeadersWidth pixels.
            r.Width=Owner.RowHeadersWidth;
            HeaderCell?.Paint(g, clipRect, r, RowHandle, ListSourceIndex);
        }

        private void PaintRowCells(Graphics g, Rectangle clipRect, Rectangle rowRect)
        {
            // Skips cell painting when the first displayed row or column handle is out of range,
            // as on an empty table.
            if (Owner==null ||
                !Owner.Rows.IsValidRowHandle(Owner.FirstDisplayedScrollRowIndex) ||
                !Owner.Columns.IsValidColumnHandle(Owner.FirstDisplayedScrollColumnIndex))
            {
                return;
            }

            Rectangle cellRect = rowRect;

            Rectangle backRect = rowRect; 
            Rectangle backRect1 = rowRect;
            Rectangle backRect2 = rowRect;
            int currentLeft = Owner.RowHeadersWidthInternal;
            

            // 绘制选中底色框框 
            if (this.Selected)
            {
                // The selection background is limited to the data cell area and shifted one pixel
                // right.
                backRect = Rectangle.Intersect(rowRect, Owner.LayoutData.DataCellRect);
                backRect.X++;
                using (SolidBrush brush = new SolidBrush(Owner.Appearances.Row.BackColor))
                {
                    using (Pen pen = new Pen(Owner.Appearances.SelectedRow.FocusBorderColor))
                    {
                        // With several rows selected, the row is filled with the selected-row
                        // colour. A single selected row keeps the normal row colour and gets a
                        // bottom line in the focus border colour.
                        if (Owner.HasMulSelectedRow)
                        {
                            brush.Color = Owner.Appearances.SelectedRow.BackColor;
                            g.FillRectangle(brush, backRect);
                        }
                        else
                        {
                            brush.Color = Owner.Appearances.Row.BackColor;
                            g.FillRectangle(brush, backRect);
                            g.DrawLine(pen, backRect.X, backRect.Bottom, backRect.Right, backRect.Bottom);
                        }
                    }
                }
            }

            // Frozen pass: takes columns in display order that pass IsIncludeByState for
            // Visible|Frozen and lays them out left to right from RowHeadersWidthInternal, without
            // any scroll shift.
            TableColumn column = Owner.Columns.GetFirstColumn(ETableElementStates.Visible| ETableElementStates.Frozen);

            // Ends as the number of frozen columns painted minus one; two frozen columns leave it
            // at 1.
            int colCount = -1;
            while (column != null)
            {
                TableCellElement cell = this.Cells[column.ColumnIndex];

                cellRect.X = rowRect.X + currentLeft;
                cellRect.Width = column.ColumnWidth;

                if (cell == null)
                {
                }
                else
                {
                    cell.Paint(g, clipRect, cellRect, RowHandle, ListSourceIndex);
                }
                
                colCount++;
                column = Owner.Columns.GetNextColumn(column, ETableElementStates.Visible | ETableElementStates.Frozen, ETableElementStates.None);
                currentLeft += cellRect.Width;
            }
            
            //绘制非冻结列
            backRect1.X -= Owner.NegativeOffset;
            backRect1.Width += Owner.NegativeOffset;
            // The scrolled pass runs only when the first displayed scroll column index is greater
            // than colCount. With two frozen columns (colCount 1), it needs index 2 or more.
            if (this.Owner.FirstDisplayedScrollRowIndex >= 0 && this.Owner.FirstDisplayedScrollColumnIndex >= 0 && this.Owner.FirstDisplayedScrollColumnIndex > colCount)
            {
                

                Region resetRegion = null;
                // During a partial scroll, drawing is clipped to the area right of the frozen
                // columns, so the left-shifted first cell cannot paint over them. The previous
                // clip is saved so it can be restored afterwards.
                if (Owner.NegativeOffset>0)
                {
                    resetRegion = g.Clip;
                    backRect2.X += currentLeft;
                    backRect2.Width -= currentLeft;
                    g.SetClip(backRect2);
                }
               
                column = Owner.Columns[Owner.FirstDisplayedScrollColumnIndex];

                // Stops when GetNextColumn returns null, because the lifted comparison is then
                // false, or when the column has no cell.
                while (column?.ColumnIndex < Cells.Count)
                {
                    TableCellElement cell = this.Cells[column.ColumnIndex];

                    // Example: with NegativeOffset 30 and the frozen columns ending at currentLeft
                    // 100, the first scrolled cell starts at rowRect.X + 70 and is partly hidden
                    // by the clip.
                    cellRect.X = backRect1.X + currentLeft;
                    cellRect.Width = column.ColumnWidth;
                    if (cell == null)
                    {
                    }
                    else
                    {
                        cell.Paint(g, clipRect, cellRect, RowHandle, ListSourceIndex);
                    }

                    currentLeft += column.ColumnWidth;// 这里不能使用单元格宽度 会因为偏移量导致位置不对

                    column = Owner.Columns.GetNextColumn(column, ETableElementStates.Visible, ETableElementStates.None);

                }
                if (Owner.NegativeOffset > 0)
                {
                    if (resetRegion != null)
                    {
                        // g.Clip returned a copy, so it is assigned back and then disposed here.
                        g.Clip = resetRegion;
                        resetRegion.Dispose();
                    }
                }

            }

            // Hands the last cell rectangle to the fill hook; if no column was painted, this is
            // the whole row rectangle.
            DrawRowCellFillSpace(g, cellRect);
        }

        /// <summary>
        /// 绘制填充空白区域
        /// </summary>
        public virtual void DrawRowCellFillSpace(Graphics g,Rectangle cellRect)
        {
        }
    }
}
