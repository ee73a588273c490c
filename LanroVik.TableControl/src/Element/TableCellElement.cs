/*
 * Paints one data cell of the table and keeps a row's cells in a list whose indexer returns null
 * instead of throwing. Paint gets the display text from the owner, lets the owner restyle the cell
 * through OnRowCellStyle, fills the background, marks the focused cell with a dashed frame, and
 * draws the text with the column's string format. It then hands the cell to OnRowCellCustomDraw so
 * extra drawing lands on top.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using LanroVik.TableControl.Utils;

namespace LanroVik.TableControl.Element
{
    public class TableCellElement : TableElement
    {
        private TableColumn ownerColumn;
        private TableDataRow ownerRow;

        public TableColumn OwnerColumn
        {
            get { return this.ownerColumn; }
            internal set { this.ownerColumn = value; }
        }
        public TableDataRow OwnerRow
        {
            get { return this.ownerRow; }
            internal set { this.ownerRow = value; }
        }
        public TableCellElement()
        {
        }

        //备注: owner 和 ownercolumn 必须先赋值完成,才可以使用
        public virtual void Paint(Graphics g, Rectangle clipRect, Rectangle cellRect, int rowHandle, int listSourceIndex)
        {
            if (Owner == null || OwnerColumn == null || OwnerRow == null)
            {
                return;
            }

            string displayText = string.Empty;
            // The text returned here is what gets drawn, and it is also passed to the style and
            // custom-draw hooks; the call supplies null and an empty string as its last two
            // arguments.
            displayText = Owner.OnCellFormattingDisplayText(rowHandle, listSourceIndex, this.OwnerColumn, null, string.Empty);

            //给子类一次修改样式的机会
            RowCellStyleEventArgs  rowCellStyleEventArgs = Owner.OnRowCellStyle(rowHandle, listSourceIndex, OwnerColumn, displayText, g, cellRect);
            Color backColor, foreColor;

            // Handled means the style handler chose the colors; otherwise the Row appearance
            // colors apply.
            if (rowCellStyleEventArgs.Handled)
            {
                backColor = rowCellStyleEventArgs.Appearance.BackColor;
                foreColor = rowCellStyleEventArgs.Appearance.ForeColor;
            }
            else
            {
                backColor = Owner.Appearances.Row.BackColor;
                foreColor = Owner.Appearances.Row.ForeColor;
            }


            using (SolidBrush backColorBrush = new SolidBrush(backColor))
            {
                using (SolidBrush foreColorBrush = new SolidBrush(foreColor))
                {
                    Font font = OwnerColumn.GetCellFont();

                    TableDataRow row = OwnerRow;
                    Rectangle rect = cellRect;
                    // Shrinking by one pixel on every side keeps the fill and its same-colored
                    // outline inside the cell: a 100x20 cell at (0,0) fills from (1,1) at 98x18,
                    // and the outline reaches x 99 and y 19 at most.
                    rect.Inflate(-1, -1);
                    // A row that is not selected always gets a fill. A selected row gets one only
                    // when the chosen color differs from both the SelectedRow and Row back colors,
                    // that is, when a style handler picked a distinct color; otherwise this method
                    // fills nothing.
                    if (row != null && !TableUtil.IsIncludeByState(row.State, ETableElementStates.Selected))
                    {
                        g.FillRectangle(backColorBrush, rect);
                        // The outline in the fill color paints the right and bottom pixel lines
                        // that FillRectangle leaves out.
                        using (Pen pen = new Pen(backColorBrush.Color))
                        {
                            g.DrawRectangle(pen, rect);
                        }

                    }
                    else if (backColor != Owner.Appearances.SelectedRow.BackColor && backColor != Owner.Appearances.Row.BackColor)
                    {
                        g.FillRectangle(backColorBrush, rect);
                        using (Pen pen = new Pen(backColorBrush.Color))
                        {
                            g.DrawRectangle(pen, rect);
                        }
                    }

                    //焦点行且焦点列
                    if (Owner.FocusedRowHandle >= 0 && Owner.FocusedCellHandle >= 0 && Owner.FocusedRowHandle == OwnerRow.RowHandle && Owner.FocusedCellHandle == OwnerColumn.ColumnIndex)
                    {
                        Rectangle rect1 = cellRect;
                        // The frame is inset one pixel horizontally and two vertically, and it
                        // uses the text color so it shows against the fill.
                        rect1.Inflate(-1, -2);
                        using (Pen pen = new Pen(foreColor, 1f) { DashStyle = DashStyle.Dash })
                        {
                            g.DrawRectangle(pen, rect1);
                        }
                    }

                    using (StringFormat format = this.OwnerColumn.AppearanceCell.GetStringFormat())
                    {
                        // Text is laid out in the full cell rectangle rather than the inset one,
                        // and it is aligned and trimmed by the column cell style.
                        g.DrawString(displayText, font, foreColorBrush, cellRect, format);
                    }

                    //提供自定义绘制给子类
                    Owner.OnRowCellCustomDraw(rowHandle, listSourceIndex, OwnerColumn, displayText, g, cellRect);
                }
            }
        }
    }

    /// <summary>
    /// The indexer and members declared with new hide the List members rather than override them.
    /// Code that holds this object as a List&lt;TableCellElement&gt; therefore gets List's throwing
    /// indexer, and the setter here still throws on a bad index.
    /// </summary>
    public class TableCellElementCollection : List<TableCellElement>
    {
        new public TableCellElement this[int index]
        {
            set
            {
                base[index] = value;
            }
            get
            {
                if (!IsValidCellIndex(index))
                {
                    return null;
                }

                return base[index];
            }
        }

        public new void Add(TableCellElement cellElement)
        {
            base.Add(cellElement);
        }

        public new void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Valid indexes run from 0 to Count-1, so on an empty list every index is invalid.
        /// </summary>
        public bool IsValidCellIndex(int index)
        {
            return index >= 0 && index < this.Count;
        }
    }
}
