/*
 * Paints a column header cell: a background that switches to the focus colour while the pointer
 * tracks this column, an optional border, the caption, and a small filled triangle at the right
 * edge showing the sort direction. Paint draws the background and border, then hands off to
 * DrawText. DrawText shrinks the caption area when a sort is active and then calls
 * PaintSortDirect. Arrow size and margin are pixel values scaled for screen DPI when the cell is
 * created. The direction drawn comes from ColumnSortOrderInternal.
 */
using System.Windows.Forms;
using System.Drawing;
using CyvaNix.Common;
using System.Drawing.Drawing2D;

namespace LanroVik.TableControl.Element
{
    public class TableColumnHeaderCell : TableCellElement
    {
       
        /// <summary>
        /// Arrow width (directW), arrow height (directH) and right margin (offset2) in device
        /// pixels, scaled for DPI once per instance.
        /// </summary>
        private int directW = Win32Helper.GetDpiAwareX(10);
        private int directH = Win32Helper.GetDpiAwareY(5);
        private int offset2 = Win32Helper.GetDpiAwareX(2);

        /// <summary>
        /// Sort direction this cell draws; None hides the arrow and gives the caption the full cell
        /// width.
        /// </summary>
        internal SortOrder ColumnSortOrderInternal
        {
            get;
            set;
        }

        public override void Paint(Graphics g, Rectangle clipRect, Rectangle cellRect, int rowHandle, int listSourceIndex)
        {
            // Nothing is drawn until the control and its header-column appearance exist.
            if (Owner?.Appearances?.HeaderColumn==null)
            {
                return;
            }
            
            // DrawRectangle with a one-pixel pen covers Height + 1 rows, so the height is reduced
            // first to keep the bottom border inside the cell.
            cellRect.Height -= 1;

            using (SolidBrush backColor = new SolidBrush(Owner.Appearances.HeaderColumn.BackColor))
            {
                // A negative HoverTrackColHandle means no column is tracked; otherwise it is
                // compared with this column's ColumnIndex.
                if (Owner.HoverTrackColHandle>=0 && Owner.HoverTrackColHandle==OwnerColumn.ColumnIndex)
                {
                    backColor.Color = Owner.Appearances.HeaderColumn.FocusBackColor;
                }
                g.FillRectangle(backColor, cellRect);
            }
           

            if (Owner.DrawColumnHeaderLine)
            {
                using (Pen p = new Pen(Owner.Appearances.BorderColor))
                {
                    g.DrawRectangle(p, cellRect);
                }
            }

            DrawText(g, clipRect, cellRect);
        }


        public void DrawText(Graphics g, Rectangle clipRect,Rectangle cellRect)
        {
            // Uses the column header font, falling back to the control's font when the header
            // appearance sets none.
            Font GetFont() => OwnerColumn.AppearanceHeader.Font ?? Owner.Font;

            if (OwnerColumn != null)
            {
                using (StringFormat sf = OwnerColumn.AppearanceHeader.GetStringFormat())
                {
                    Rectangle textRect = cellRect;
                    // Reserves the arrow width at the right edge, so centred or right-aligned text
                    // does not run under the arrow.
                    if (ColumnSortOrderInternal != SortOrder.None)
                    {
                        textRect.Width -= directW;
                    }
                    using (SolidBrush foreColor = new SolidBrush(Owner.Appearances.HeaderColumn.ForeColor))
                    {
                        g.DrawString(OwnerColumn.ColumnText, GetFont(), foreColor, textRect, sf);
                    }

                }
            }


            // Called whether or not OwnerColumn is set, so a sorted cell without a column still
            // shows its arrow.
            PaintSortDirect(g, clipRect, cellRect);
        }
        protected void PaintSortDirect(Graphics g, Rectangle clipRect, Rectangle cellRect)
        {

            if (ColumnSortOrderInternal == SortOrder.None)
            {
                return;
            }

            Color clr = Owner.SortArrowColor;
            // Centres the arrow vertically, then raises it by offset2. Example with directH 5 and
            // offset2 2 in a cell at Y 0 with Height 24: y = (24 - 5) / 2 - 2 = 9 - 2 = 7, so the
            // arrow spans rows 7 to 12.
            int y = cellRect.Y + (cellRect.Height - directH) / 2-offset2;

            using (SolidBrush brush = new SolidBrush(clr))
            {
                using (Pen pen = new Pen(clr))
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        switch (ColumnSortOrderInternal)
                        {
                            // Ascending: the apex p1 sits at the top centre, and the base runs
                            // along y + directH from Right - offset2 - directW to Right - offset2.
                            case SortOrder.Ascending:
                                {
                                    Point p1 = new Point()
                                    {
                                        X = cellRect.Right - offset2 - directW/2,
                                        Y = y,
                                    };
                                    Point p2 = new Point()
                                    {
                                        X = cellRect.Right - offset2-directW,
                                        Y = p1.Y + directH,
                                    };
                                    Point p3 = new Point()
                                    {
                                        X = cellRect.Right - offset2,
                                        Y = y + directH,
                                    };
                                    path.AddLine(p1, p2);
                                    path.AddLine(p2, p3);
                                    path.AddLine(p3, p1);
                                }
                                break;
                            // Descending: the base runs along the top row y and the apex sits at
                            // the bottom centre, so the triangle points down.
                            case SortOrder.Descending:
                                {
                                    Point p1 = new Point()
                                    {
                                        X = cellRect.Right - offset2 - directW,
                                        Y = y,
                                    };
                                    Point p2 = new Point()
                                    {
                                        X = cellRect.Right - offset2 ,
                                        Y = y,
                                    };
                                    Point p3 = new Point()
                                    {
                                        X = cellRect.Right - offset2 - directW/2,
                                        Y = y + directH,
                                    };
                                    path.AddLine(p1, p3);
                                    path.AddLine(p3, p2);
                                    path.AddLine(p2, p1);
                                }
                                break;
                            default:
                                break;
                        }

                        if (path != null)
                        {
                            // The outline drawn after the fill covers the path's edge pixels in
                            // the same colour.
                            g.FillPath(brush,path);
                            g.DrawPath(pen,path);
                        }

                    }
                }
                   
            }


            
        }


    }
}
