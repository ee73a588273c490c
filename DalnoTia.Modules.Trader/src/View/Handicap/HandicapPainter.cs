/*
 * Paints a price-level grid onto GDI+ surfaces. The grid has a header row, then one row per
 * HandicapEntity from a bound list, and each column draws its own kind of content: positions,
 * orders, price, bid/ask volume and a volume bar. The host calls Init so row height can be
 * measured, then SetDataSource. Each list change then refreshes DataHeight and pulls CurrentTick
 * through the GetCurrentTick callback. Mouse and key handlers update the hover, focus and top-row
 * state and report whether a repaint is needed; DrawHeader and DrawData read that state. One
 * shared pen and brush are recoloured before every use, so each draw step sets its colour first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DalnoTia.Modules.Trader.Model;
using HandicapEntity = DalnoTia.Modules.Trader.Model.HandicapEntity;
using CyvaNix.Common;
using BriviVik.Common;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Trader.View.Handicap
{
    /// <summary>
    /// 盘口绘制
    /// </summary>
    internal class HandicapPainter : IDisposable
    {
        #region 私有变量

        /// <summary>
        /// 初始化绘图对象
        /// </summary>
        private Graphics graphics = null;

        /// <summary>
        /// 鼠标位置
        /// </summary>
        private Point mousePosition = new Point();

        /// <summary>
        /// 数据高度
        /// </summary>
        private int dataHeight;

        /// <summary>
        /// 字体
        /// </summary>
        private Font dataFont = new Font(NormalCommon.AppFontFamily, 10f, GraphicsUnit.Point);
        /// <summary>
        /// The header font is one point larger than the data font. ChangeFont rebuilds all four
        /// fonts whenever the table is scaled.
        /// </summary>
        private Font headerFont = new Font(NormalCommon.AppFontFamily, 11f, GraphicsUnit.Point);
        /// <summary>
        /// Bold font for the price cell equal to the last price and for the position and order
        /// numbers.
        /// </summary>
        private Font dataFontB = new Font(NormalCommon.AppFontFamily, 11f, FontStyle.Bold, GraphicsUnit.Point);
        /// <summary>
        /// Small font used only for the span-volume text shown on the hovered row of the volume
        /// column.
        /// </summary>
        private Font dataSmallFont = new Font(NormalCommon.AppFontFamily, 8f, GraphicsUnit.Point);

        /// <summary>
        /// 居中StringFormat
        /// </summary>
        private StringFormat sfCenter = new StringFormat()
        {
            Alignment = StringAlignment.Center
        };
        /// <summary>
        /// Right-aligned and vertically centred; used for the buy and sell volumes and for the
        /// span-volume text.
        /// </summary>
        private StringFormat sfFar = new StringFormat()
        {
            Alignment = StringAlignment.Far,
            LineAlignment = StringAlignment.Center
        };
        /// <summary>
        /// Returned by GetStringFormat for Near and for any unlisted alignment. sfCenter sets only
        /// horizontal centring, so text drawn with it stays at the top of its rectangle.
        /// </summary>
        private StringFormat sfNear = new StringFormat()
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Center
        };

        /// <summary>
        /// 画线用
        /// </summary>
        private Pen pen = new Pen(Color.FromArgb(191, 191, 191), 1f);

        /// <summary>
        /// 画填充用
        /// </summary>
        private SolidBrush brush = new SolidBrush(Color.Black);

        /// <summary>
        /// Cell内边距
        /// </summary>
        private Padding cellPadding = Win32Helper.DpiPadding(1, 1, 1, 2);

        /// <summary>
        /// 成交量进度
        /// </summary>
        private Rectangle rectProgress = new Rectangle(0, 0, 1, 1);
        /// <summary>
        /// Fill for the volume bars. Draw5ColBuy switches it to ForeColor for the hover text and
        /// then puts this colour back.
        /// </summary>
        private SolidBrush brushProgress = new SolidBrush(Color.FromArgb(255, 0, 174, 255));

        #endregion

        #region 公共变量

        /// <summary>
        /// 颜色皮肤设置
        /// </summary>
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;
        public Color BorderColor { get; set; } = Color.FromArgb(211, 211, 211);
        public Color HoverHeaderColor { get; set; } = Color.FromArgb(197, 197, 197);
        public Color HoverCellColor { get; set; } = Color.FromArgb(192, 216, 240);
        public Color ButtonCellColor { get; set; } = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// Buy cells get HoverBuyColor when the row price is below NewPrice, and sell cells get
        /// HoverSellColor when it is above; otherwise both get ButtonCellColor.
        /// </summary>
        public Color HoverBuyColor { get; set; } = Color.FromArgb(255, 192, 192);
        public Color HoverSellColor { get; set; } = Color.FromArgb(155, 255, 165);
        /// <summary>
        /// A public field rather than a property; DrawDataFocus reads it for the focused row's
        /// outline.
        /// </summary>
        public Color FocuseRowBorderColor = Color.FromArgb(240, 140, 20);

        /// <summary>
        /// 表格
        /// </summary>
        public HandicapTable table = new HandicapTable();

        /// <summary>
        /// 行高
        /// </summary>
        public int RowHeight { get; set; } = Win32Helper.DpiH(22);

        /// <summary>
        /// 盘口宽度
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// 盘口高度
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// 数据高度，用于滚动条显示
        /// </summary>
        public int DataHeight
        {
            get
            {
                return this.dataHeight;
            }
            // Only this setter raises DataSizeChanged. CalcRowHeight writes the backing field
            // directly, so a row-height change alone raises no event.
            private set
            {
                this.dataHeight = value;
                DataSizeChanged?.Invoke();
            }
        }
        /// <summary>
        /// Returns the larger of Height and the pixel span of rows past the first screen, plus one
        /// row. Example: 50 rows, 20 displayed, RowHeight 22 gives (50-20+1)*22 = 682. A list must
        /// be bound before this is read.
        /// </summary>
        public int MaxScrollValue => Math.Max(Height, (HandicapList.Count - DisplayRowCount + 1) * RowHeight);

        /// <summary>
        /// 该参数是行序号，表示当前顶部行
        /// </summary>
        public int TopRowIndex
        {
            get
            {
                // The getter clamps and stores the value. The range is 0 to
                // Count-DisplayRowCount+1, so the last data row can sit one slot above the bottom.
                // Example: 50 rows with 20 slots allows a top of at most 31, which draws rows
                // 31–49 in slots 0–18. With no list, Count counts as zero and the result is 0.
                topRowIndex = Math.Max(0, Math.Min((HandicapList?.Count ?? 0) - DisplayRowCount + 1, topRowIndex));
                return topRowIndex;
            }
            // Stores the raw value; the clamp is applied on the next read.
            set => topRowIndex = value;
        }
        private int topRowIndex = 0;
        
        /// <summary>
        /// Exclusive end of the visible index range; DrawRows stops before it.
        /// </summary>
        public int BotomRowIndex => TopRowIndex + DisplayRowCount;
        /// <summary>
        /// 显示行数
        /// </summary>
        public int DisplayRowCount { get; private set; }

        /// <summary>
        /// 鼠标所在行
        /// </summary>
        public int HoverRowIndex { get; private set; } = -1;

        /// <summary>
        /// 鼠标所在列
        /// </summary>
        public int HoverColIndex { get; private set; } = -1;

        /// <summary>
        /// 鼠标所在列表头
        /// </summary>
        public int HoverColumnHeader { get; private set; } = -1;

        /// <summary>
        /// 焦点行，用来决定是否显示边框
        /// </summary>
        public int FocusedRowIndex { get; private set; } = -1;

        /// <summary>
        /// 点击列，用来决定是否显示快捷操作
        /// </summary>
        public int FocusedColumn { get; private set; } = -1;

        /// <summary>
        /// 盘口数据
        /// </summary>
        public BindingList<HandicapEntity> HandicapList { get; private set; }

        /// <summary>
        /// 当前一行
        /// </summary>
        public HandicapEntity CurrentItem { get; private set; }

        /// <summary>
        /// 当前数据行
        /// </summary>
        public TickDeepLevelEntity CurrentTick { get; private set; }

        /// <summary>
        /// 改变盘口大小
        /// </summary>
        public ETableSize TableSize => table.TableSize;
        public double MaxTotalTickVol { get; set; }
        public int VolStepNum { get; set; }

        #endregion

        /// <summary>
        /// Raised by the DataHeight setter, which runs on every ListChanged of the bound list.
        /// </summary>
        public Action DataSizeChanged = null;
        /// <summary>
        /// Receives the mouse event and the column index; only called when the pointer is inside a
        /// column.
        /// </summary>
        public Action<MouseEventArgs, int> ColumnHeaderMouseDown = null;
        /// <summary>
        /// Read on each list change. DrawData draws nothing while it has returned null or has never
        /// run.
        /// </summary>
        public Func<TickDeepLevelEntity> GetCurrentTick = null;

        /// <summary>
        /// 构造
        /// </summary>
        public HandicapPainter()
        {

        }

        /// <summary>
        /// Keeps the Graphics only for text measurement in CalcRowHeight. Until Init is called,
        /// RowHeight stays at its DPI default and DisplayRowCount stays 0.
        /// </summary>
        public void Init(Size size, Graphics g)
        {
            graphics = g;
            ChangeSize(size);
        }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        /// <param name="handicaps"></param>
        public void SetDataSource(BindingList<HandicapEntity> handicaps)
        {
            HandicapList = handicaps;
            // Removing the handler before adding it keeps a single subscription when the same list
            // is bound again. DataHeight is not recomputed here; it updates on the list's next
            // change.
            HandicapList.ListChanged -= HandicapList_ListChanged;
            HandicapList.ListChanged += HandicapList_ListChanged;
        }
        
        /// <summary>
        /// 尺寸修改
        /// </summary>
        /// <param name="size"></param>
        public void ChangeSize(Size size)
        {
            // Width comes from the given size here, whereas ScaleTable takes it from the table.
            Width = size.Width;
            Height = size.Height;
            CalcRowHeight();
            // Re-applies the current size level so the table recalculates its layout.
            table.SetSize(table.TableSize);
        }

        /// <summary>
        /// 字体放大、缩小
        /// </summary>
        /// <param name="zoomIn"></param>
        public void ScaleTable(bool zoomIn)
        {
            var size = TableSize;
            if (zoomIn)
            {
                // The size level stays within -5..5, so zooming in at 5 or out at -5 leaves it
                // unchanged.
                if ((int)size < 5)
                    size = size + 1;
            }
            else
            {
                if ((int)size > -5)
                    size = size - 1;
            }

            table.SetSize(size);
            Width = table.Width;
            // The fonts must be rebuilt before CalcRowHeight, because the row height is measured
            // with dataFont.
            ChangeFont();
            CalcRowHeight();
        }

        /// <summary>
        /// 计算行高
        /// </summary>
        private void CalcRowHeight()
        {
            if (graphics != null)
            {
                // The row height is the height of a sample string in dataFont, truncated, plus the
                // vertical padding.
                RowHeight = (int)graphics.MeasureString("graphics", dataFont).Height + cellPadding.Vertical;
                // Integer division drops any partial row. Example: Height 450 with RowHeight 22
                // gives 20 rows.
                DisplayRowCount = Height / RowHeight;
                // Sets the field directly, bypassing the setter, so DataSizeChanged is not raised.
                dataHeight = GetDataHeight();
            }
        }

        /// <summary>
        /// 改变字体
        /// </summary>
        private void ChangeFont()
        {
            // All four fonts derive from the table's data font size: header and bold at +1 and
            // small at -2. For example, 10 gives 11, 11 and 8, which matches the initial fields.
            var size = table.GetDataFontSize();
            dataFont = new Font(NormalCommon.AppFontFamily, size, GraphicsUnit.Point);
            headerFont = new Font(NormalCommon.AppFontFamily, size + 1f, GraphicsUnit.Point);
            dataFontB = new Font(NormalCommon.AppFontFamily, size + 1f, FontStyle.Bold, GraphicsUnit.Point);
            dataSmallFont = new Font(NormalCommon.AppFontFamily, size - 2f, GraphicsUnit.Point);
        }

        private void HandicapList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Goes through the setter, so every list change raises DataSizeChanged.
            DataHeight = GetDataHeight();
            // Refreshes the tick that DrawData needs for price colouring, bolding and formatting.
            CurrentTick = GetCurrentTick?.Invoke();
        }

        /// <summary>
        /// 获得数据项高度
        /// </summary>
        /// <returns></returns>
        private int GetDataHeight()
        {
            // With no bound list the data height equals the painter's Height; an empty list gives
            // 0.
            var height = this.Height;
            if (HandicapList != null)
            {
                height = HandicapList.Count * RowHeight;
            }

            return height;
        }
        
        /// <summary>
        /// 画表头
        /// </summary>
        /// <param name="g"></param>
        public void DrawHeader(Graphics g)
        {
            pen.Color = this.BorderColor;
            brush.Color = this.ForeColor;
            // Top rule across the full header width.
            g.DrawLine(pen, 0, 1, Width, 1);
            table.Columns.ForEach(col =>
            {
                DrawColumnBackGround(col);//画背景
                DrawColumnText(col);//表头文字
                DrawColumnBorder(col);//表头边框
            });

            //鼠标滑过的表头背景
            void DrawColumnBackGround(HandicapColumn column)
            {
                if (column.Index == HoverColumnHeader)
                {
                    // Passing TopRowIndex makes the slot offset zero, so header cells occupy the
                    // first row slot. The rectangle is grown by the vertical padding to cover the
                    // full header cell.
                    var rect = GetCellRect(column, TopRowIndex);
                    rect.Height += cellPadding.Vertical;
                    brush.Color = this.HoverHeaderColor;
                    g.FillRectangle(brush, rect);
                }
            }

            //表头文字
            void DrawColumnText(HandicapColumn column)
            {
                var format = GetStringFormat(StringAlignment.Center);
                var rect = GetCellRect(column, TopRowIndex);
                brush.Color = this.ForeColor;
                g.DrawString(column.Name, headerFont, brush, rect, format);
            }

            //表头竖线，最后一列不画
            void DrawColumnBorder(HandicapColumn column)
            {
                // Column separators are skipped after the last column.
                if (column.Index < table.ColumnCount - 1)
                {
                    g.DrawLine(pen, column.Right, cellPadding.Top, column.Right, RowHeight + cellPadding.Top);
                }
            }
        }

        /// <summary>
        /// 画数据
        /// </summary>
        /// <param name="g"></param>
        public void DrawData(Graphics g)
        {
            // Nothing is drawn until a surface, a bound list and a tick are all present.
            if (g == null || HandicapList == null || CurrentTick == null) return;
            int x = 0;
            int y = 0;
            var foreColor = ForeColor;
            // Contract properties from the tick are used to format prices in DrawText.
            var contractProp = this.CurrentTick.GetContractProperty();
            // Order matters because each step paints over the previous ones: background, column
            // lines, rows, then the closing line. x, y, foreColor and contractProp are passed by
            // reference through all helpers, so a value set in one step is what the next step
            // sees.
            DrawDataBackGround(g);
            DrawDataBorder(g);
            DrawRows(g, ref x, ref y, ref foreColor, ref contractProp);
            DrawDataLastLine(g, ref x, ref y, ref foreColor, ref contractProp);
        }

        #region 数据行（DRAW-DATA-ROWS）

        /// <summary>
        /// 画所有数据行
        /// </summary>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="foreColor"></param>
        /// <param name="contractProp"></param>
        private void DrawRows(Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // Stops at the end of the list or at BotomRowIndex, whichever comes first; hover and
            // focus indexes that are out of range simply never match.
            for (int index = TopRowIndex; index < HandicapList.Count && (index < BotomRowIndex); index++)
            {
                var item = HandicapList[index];
                // y is the row's slot offset plus the top padding. Example: top 10, row 12,
                // RowHeight 22, top padding 1 gives 2*22+1 = 45.
                y = (index - TopRowIndex) * RowHeight + cellPadding.Top;//计算此坐标
                // The focus outline is drawn last in the sequence so that no other step covers it.
                DrawDataHover(index, item, ref x, ref y, ref foreColor, ref contractProp);
                DrawDataBackGround(g, index, item, ref x, ref y, ref foreColor, ref contractProp);
                DrawDataText(g, index, item, ref x, ref y, ref foreColor, ref contractProp);
                DrawDataLine(g, index, ref x, ref y, ref foreColor, ref contractProp);
                DrawDataFocus(g, index, item, ref x, ref y, ref foreColor, ref contractProp);
            }
        }

        /// <summary>
        /// 单元格背景：买卖列及鼠标滑过的单元格
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="handicap"></param>
        private void DrawDataBackGround(Graphics g, int rowIndex, HandicapEntity handicap, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // Buy and sell cells are always filled. The hovered cell's colour overrides theirs,
            // and other columns are filled only when hovered.
            foreach (var column in table.Columns)
            {
                var hover = false;
                if (column.Index == HandicapTable.BUY_COL_INDEX)//买
                {
                    // Example: price 100 with NewPrice 101 fills the buy cell with HoverBuyColor;
                    // at 101 or above it gets ButtonCellColor.
                    brush.Color = (handicap.Price < handicap.NewPrice) ? HoverBuyColor : ButtonCellColor;
                    hover = true;
                }
                else if (column.Index == HandicapTable.SELL_COL_INDEX)//卖
                {
                    brush.Color = (handicap.Price > handicap.NewPrice) ? HoverSellColor : ButtonCellColor;
                    hover = true;
                }
                if (column.Index == HoverColIndex && rowIndex == HoverRowIndex)
                {
                    brush.Color = this.HoverCellColor;
                    hover = true;
                }
                if (hover)
                {
                    RectangleF cellRect;
                    // The volume column spans VolStepNum rows as one merged block, so its hover
                    // fill covers the whole block.
                    if (column.Index == HandicapTable.VOL_COL_INDEX)
                    {
                        //仅成交量使用
                        cellRect = GetVolCellRect(column, rowIndex);
                    }
                    else
                    {
                        cellRect = GetCellRect(column, rowIndex);
                    }
                    g.FillRectangle(brush, cellRect);
                }
            }
        }

        /// <summary>
        /// 数据行内容
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="handicap"></param>
        private void DrawDataText(Graphics g, int rowIndex, HandicapEntity handicap, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            foreach (var column in table.Columns)
            {
                // DrawText resets x to the column's left edge and draws one cell per column.
                DrawText(rowIndex, column, handicap, g, ref x, ref y, ref foreColor, ref contractProp);
            }
        }

        /// <summary>
        /// 绘制数据行下方横线
        /// </summary>
        /// <param name="rowIndex"></param>
        private void DrawDataLine(Graphics g, int rowIndex, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // The rule for a row is drawn at that row's top edge. Skipping it on the row after the
            // focused one keeps that row's rule from covering the bottom edge of the focus
            // outline. With no focus (-1), every row gets its rule.
            if (FocusedRowIndex < 0 || rowIndex != FocusedRowIndex + 1)
            {
                DrawRowLineByVolStepNum(rowIndex, g, ref x, ref y, ref foreColor, ref contractProp);//每行下面的横线
            }
        }

        /// <summary>
        /// 绘制聚焦行边框
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="handicap"></param>
        private void DrawDataFocus(Graphics g, int rowIndex, HandicapEntity handicap, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            //焦点行边框
            if (rowIndex == FocusedRowIndex)
            {
                pen.Color = this.FocuseRowBorderColor;
                // Full-row rectangle without padding, rounded to integer pixels.
                var rect = Rectangle.Round(GetRowRect(rowIndex));
                // When the focused row is in the second-to-last display slot, the outline is
                // shortened by the bottom padding minus one pixel.
                if (rowIndex == BotomRowIndex - 2)
                {
                    rect.Height -= (cellPadding.Bottom - 1);
                }
                // Without volume grouping, the outline stops a DPI-scaled margin short of the
                // right edge. With grouping it ends at the volume column, leaving the merged
                // volume blocks unframed.
                if (this.VolStepNum < 2)
                {
                    rect.Width -= Win32Helper.GetDpiAwareX(18);
                }
                else
                {
                    rect.Width = table.Columns[HandicapTable.VOL_COL_INDEX].Left;
                }
                g.DrawRectangle(pen, rect);
            }
        }

        #endregion

        #region 聚焦处理

        /// <summary>
        /// 离开表头
        /// </summary>
        internal void OnHeaderMouseLeave(EventArgs e)
        {
            // Clears the header hover so the next DrawHeader paints no hover background.
            this.HoverColumnHeader = -1;
            return;
        }

        /// <summary>
        /// 表头滑过
        /// </summary>
        /// <param name="e">事件参数</param>
        /// <returns>是否需要重绘</returns>
        internal bool OnHeaderMouseMove(MouseEventArgs e)
        {
            // Reports a repaint only when the hovered header changes. Points outside every column
            // give -1.
            int idx = GetColumnIndex(e.X);
            if (HoverColumnHeader != idx)
            {
                HoverColumnHeader = idx;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 表头鼠标按下
        /// </summary>
        /// <param name="e"></param>
        internal void OnHeaderMouseDown(MouseEventArgs e)
        {
            int idx = GetColumnIndex(e.X);
            // A press on a column boundary or outside all columns yields -1 and is not forwarded.
            if (idx >= 0 && ColumnHeaderMouseDown != null)
            {
                ColumnHeaderMouseDown(e, idx);
            }
        }

        /// <summary>
        /// 鼠标滑过
        /// </summary>
        /// <param name="e">事件参数</param>
        /// <returns>是否需要重绘</returns>
        internal bool OnMouseMove(MouseEventArgs e)
        {
            this.mousePosition = e.Location;
            // The row is found by integer division plus the top row. Example: Y 50, RowHeight 22,
            // top 10 gives 12. It is not limited to the list length.
            int rowIdx = (e.Y / RowHeight) + TopRowIndex;
            int colIdx = GetColumnIndex(e.X);
            if (rowIdx != HoverRowIndex || colIdx != HoverColIndex)
            {
                HoverRowIndex = rowIdx;
                HoverColIndex = colIdx;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="e">事件参数</param>
        internal void OnMouseDown(MouseEventArgs e)
        {
            // Same row mapping as OnMouseMove, again not limited to the list length.
            FocusedRowIndex = (e.Y / RowHeight) + TopRowIndex;
            var x = e.X;
            foreach (var col in table.Columns)
            {
                // Strict bounds, so a click exactly on a column edge leaves FocusedColumn
                // unchanged.
                if (x > col.Left && x < col.Right)
                {
                    FocusedColumn = col.Index;
                    return;
                }
            }
        }

        /// <summary>
        /// 离开表格
        /// </summary>
        internal void OnMouseLeave(EventArgs e)
        {
            // Clearing the hover row also stops DrawDataHover from setting CurrentItem again.
            this.mousePosition = new Point(-1, -1);
            CurrentItem = null;
            HoverRowIndex = -1;
            HoverColIndex = -1;
        }

        /// <summary>
        /// 按键处理
        /// </summary>
        /// <param name="keyCode"></param>
        internal void OnKeyDown(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.Up://向上滚动
                    ScrollUp();
                    break;
                case Keys.Down://向下滚动
                    ScrollDown();
                    break;
                case Keys.PageUp:
                    // Page keys move one row less than a screen. Example: 20 displayed rows give a
                    // step of 19.
                    ScrollUp(DisplayRowCount - 1);
                    break;
                case Keys.PageDown:
                    ScrollDown(DisplayRowCount - 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 数据向上滚动
        /// </summary>
        /// <param name="step"></param>
        private void ScrollUp(int step = 1)
        {
            // A focus of 0 or -1 is left as is.
            if (FocusedRowIndex > 0)
            {
                FocusedRowIndex = Math.Max(0, FocusedRowIndex - step);
            }
            // The view scrolls only when the focus has moved above the top row.
            if (FocusedRowIndex < TopRowIndex && TopRowIndex > 0)
            {
                TopRowIndex = Math.Max(0, TopRowIndex - step);
            }
            // With no focus (-1), this sets TopRowIndex to -1, which the getter clamps to 0.
            FocusToVisible();
        }

        /// <summary>
        /// 数据向下滚动
        /// </summary>
        /// <param name="step"></param>
        private void ScrollDown(int step = 1)
        {
            // Index of the last row; a list must be bound. A focus of -1 moves to step-1.
            int dx = HandicapList.Count - 1;
            if (FocusedRowIndex < dx)
            {
                FocusedRowIndex = Math.Min(dx, FocusedRowIndex + step);
            }
            // The view advances once the focus reaches the last full slot, by at most step rows,
            // and not past the top limit Count-DisplayRowCount+1.
            if (FocusedRowIndex >= TopRowIndex + DisplayRowCount - 1 && TopRowIndex <= HandicapList.Count - DisplayRowCount)
            {
                TopRowIndex = Math.Min(HandicapList.Count - DisplayRowCount + 1, TopRowIndex + step);
            }
            FocusToVisible();
        }

        /// <summary>
        /// 焦点到可见区域
        /// </summary>
        private void FocusToVisible()
        {
            // Brings the top row up to the focus when the focus is above the view.
            if (FocusedRowIndex < TopRowIndex)
            {
                TopRowIndex = FocusedRowIndex;
            }
            if (FocusedRowIndex > TopRowIndex + DisplayRowCount - 1)
            {
                // Puts the focus in the second-to-last slot, matching the top-row limit. Example:
                // 20 slots with focus 40 gives top 22 and puts row 40 in slot 18.
                TopRowIndex = FocusedRowIndex - DisplayRowCount + 2;
            }
        }
        #endregion

        #region 获得Rectangle

        /// <summary>
        /// 获得StringFormat
        /// </summary>
        /// <param name="alignment"></param>
        /// <returns></returns>
        private StringFormat GetStringFormat(StringAlignment alignment)
        {
            // Returns shared instances that Dispose releases, so callers must neither change nor
            // dispose them.
            switch (alignment)
            {
                case StringAlignment.Center:
                    return sfCenter;
                case StringAlignment.Far:
                    return sfFar;
                case StringAlignment.Near:
                default:
                    return sfNear;
            }
        }

        /// <summary>
        /// 获得单元格的矩形区域，左边与上边偏移内边距
        /// </summary>
        /// <param name="column">列</param>
        /// <param name="rowIndex">数据行号</param>
        /// <returns>矩形区域</returns>
        private RectangleF GetCellRect(HandicapColumn column, int rowIndex)
        {
            // The slot offset is relative to the top row. The rectangle is inset by the left and
            // top padding and ends at the column's right edge and the slot's bottom. Example: slot
            // 2, RowHeight 22, padding 1 gives top 45 and bottom 66.
            var y = rowIndex - TopRowIndex;
            return RectangleF.FromLTRB(column.Left + cellPadding.Left, y * RowHeight + cellPadding.Top, column.Right, (y + 1) * RowHeight);
        }
        /// <summary>
        /// 仅成交量用
        /// </summary>
        private RectangleF GetVolCellRect(HandicapColumn column, int rowIndex)
        {
            // VolStepNum must be non-zero for the modulo.
            var y = rowIndex - TopRowIndex;
            // Snaps to the first row of the row's block, with blocks counted by absolute index.
            // Example: VolStepNum 5, row 13, top 10 gives y 3 and block start slot 0, covering
            // rows 10–14. The result can be negative when the block starts above the view.
            var y1 = rowIndex % VolStepNum == 0 ? y : y - rowIndex % VolStepNum;
            // The block spans VolStepNum rows and runs to the painter width minus the table's
            // scroll bar width. Every row of a block paints into this same rectangle.
            return RectangleF.FromLTRB(column.Left + cellPadding.Left,
                y1 * RowHeight + cellPadding.Top, Width - table.ScrollBarWidth,
                (y1 + VolStepNum) * RowHeight);
        }
        /// <summary>
        /// 获得行矩形，整行
        /// </summary>
        /// <param name="rowIndex">数据行</param>
        /// <returns>矩形区域</returns>
        private RectangleF GetRowRect(int rowIndex)
        {
            var y = rowIndex - TopRowIndex;
            // The right edge is at Width-1 so that the outline's right side stays on the surface.
            return RectangleF.FromLTRB(0, y * RowHeight, Width - 1, y * RowHeight + RowHeight);
        }

        /// <summary>
        /// 根据鼠标位置获取列索引
        /// </summary>
        /// <param name="locationX">鼠标X坐标</param>
        /// <returns></returns>
        private int GetColumnIndex(int locationX)
        {
            int x = locationX;
            // Uses the first column strictly containing x; boundaries and outside points give -1.
            var column = table.Columns.Find((col) => x > col.Left && x < col.Right);
            return column?.Index ?? -1;
        }

        #endregion

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Releases the pens, brushes, fonts and formats created here. The Graphics from Init
            // is only dropped, not disposed.
            pen.Dispose();
            brush.Dispose();

            dataFont.Dispose();
            headerFont.Dispose();
            dataFontB.Dispose();
            dataSmallFont.Dispose();
            sfCenter.Dispose();
            sfFar.Dispose();
            sfNear.Dispose();

            graphics = null;
        }

        #region 数据区绘制函数

        /// <summary>
        /// 绘制数据区背景
        /// </summary>
        /// <param name="g"></param>
        private void DrawDataBackGround(Graphics g)
        {
            brush.Color = BackColor;
            //绘制背景，整个数据表的背景色
            g.FillRectangle(brush, Rectangle.FromLTRB(0, (TopRowIndex * RowHeight), Width, BotomRowIndex * RowHeight));
        }

        /// <summary>
        /// 绘制数据区的边框 - 边框纵线
        /// </summary>
        /// <param name="g"></param>
        private void DrawDataBorder(Graphics g)
        {
            pen.Color = BorderColor;
            // Vertical rules at each column's right edge except the last, down to the bottom of
            // the full display slots.
            for (var i = 0; i < table.Columns.Count - 1; i++)//画数据表格的竖线
            {
                var col = table.Columns[i];
                g.DrawLine(pen, col.Right, 0, col.Right, DisplayRowCount * RowHeight);
            }
        }

        /// <summary>
        /// 绘制数据区最后的横线
        /// </summary>
        /// <param name="g"></param>
        private void DrawDataLastLine(Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // Sets y for the closing rule below the last display slot.
            y = (BotomRowIndex - 1) * RowHeight + 1;
            // Row index 0 is a multiple of any VolStepNum, so the closing rule always spans the
            // full width.
            DrawRowLineByVolStepNum(0, g, ref x, ref y, ref foreColor, ref contractProp);//最后一行下面的横线
        }

        /// <summary>
        /// 记录鼠标所在行的数据
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="item"></param>
        private void DrawDataHover(int rowIndex, HandicapEntity item, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // CurrentItem is set only while painting, so it reflects a new hover after the next
            // repaint.
            if (rowIndex == HoverRowIndex)
            {
                CurrentItem = item;
            }
        }

        /// <summary>
        /// 绘制单元格文字
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="column"></param>
        /// <param name="handicap"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="foreColor"></param>
        /// <param name="contractProp"></param>
        private void DrawText(int rowIndex, HandicapColumn column, HandicapEntity handicap, Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            string cellText = string.Empty;
            Font font = dataFont;
            StringFormat strFormat = sfCenter;
            // Each cell starts with the default colour, centred format and the column's left edge,
            // whatever the previous cell set.
            foreColor = ForeColor;
            x = column.Left;//数据区列表头位置
            switch (column.Index)
            {
                // The position, order and volume columns draw their own content and leave cellText
                // empty. Only the price, buy and sell cells reach the final draw.
                case HandicapTable.POS_COL_INDEX:
                    Draw0ColBuy(handicap, column, g, ref x, ref y, ref foreColor, ref contractProp);
                    break;

                case HandicapTable.ORDER_COL_INDEX:
                    Draw1ColBuy(handicap, column, g, ref x, ref y, ref foreColor, ref contractProp);
                    break;

                case HandicapTable.PRICE_COL_INDEX:
                    // A price equal to the tick's last price is drawn bold.
                    bool bold = handicap.Price.DoubleEquals(CurrentTick.Last);
                    foreColor = CommonHelper.TickToColor(handicap.Price, CurrentTick, true);
                    font = bold ? dataFontB : dataFont;
                    cellText = CommonHelper.FormatNumberString(handicap.Price, contractProp);
                    break;

                case HandicapTable.BUY_COL_INDEX:
                    strFormat = sfFar;
                    // The bid volume is shown only when the row carries a bid; otherwise the cell
                    // stays empty.
                    if (handicap.BidFlag)
                    {
                        foreColor = ThemeColors.TextDefaultRedDark;
                        cellText = handicap.BidVolume.ToString();
                    }
                    break;

                case HandicapTable.SELL_COL_INDEX:
                    strFormat = sfFar;
                    if (handicap.AskFlag)
                    {
                        foreColor = ThemeColors.TextDefaultGreenDark;
                        cellText = handicap.AskVolume.ToString();
                    }
                    break;

                case HandicapTable.VOL_COL_INDEX:
                    Draw5ColBuy(rowIndex, column, handicap, g, ref x, ref y, ref foreColor, ref contractProp);
                    break;

                default:
                    break;
            }

            if (!string.IsNullOrEmpty(cellText))
            {
                DrawSingleStringWithFormat(cellText, font, foreColor, column, strFormat, g, ref x, ref y);
            }
        }

        /// <summary>
        /// 持仓列：多空持仓
        /// </summary>
        /// <param name="handicap"></param>
        /// <param name="column"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="foreColor"></param>
        /// <param name="contractProp"></param>
        private void Draw0ColBuy(HandicapEntity handicap, HandicapColumn column, Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // When both long and short positions are flagged, they show as a red-dash-green pair.
            // Otherwise each positive position is drawn centred in bold.
            if (handicap.HasLongAndShortPos)
            {
                //持多持空，同时显示
                DrawTwoColors(handicap, column, handicap.LongAvailablePosition.ToString(), handicap.ShortAvailablePosition.ToString(), g, ref x, ref y, ref foreColor, ref contractProp);
            }
            else
            {
                //持多持空，只显示一个
                if (handicap.LongAvailablePosition > 0)
                {
                    DrawSingleString(handicap.LongAvailablePosition.ToString(), dataFontB, ThemeColors.TextDefaultRedDark, column, g, ref x, ref y, ref foreColor, ref contractProp);
                }
                if (handicap.ShortAvailablePosition > 0)
                {
                    DrawSingleString(handicap.ShortAvailablePosition.ToString(), dataFontB, ThemeColors.TextDefaultGreenDark, column, g, ref x, ref y, ref foreColor, ref contractProp);
                }
            }
        }

        /// <summary>
        /// 委托列：买卖委托量
        /// </summary>
        /// <param name="handicap"></param>
        /// <param name="column"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="foreColor"></param>
        /// <param name="contractProp"></param>
        private void Draw1ColBuy(HandicapEntity handicap, HandicapColumn column, Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            var cellText = string.Empty;
            // Both counts non-zero gives the two-colour pair. Exactly one non-zero is shown alone,
            // red for buy or green for sell. Both zero draws nothing.
            if (handicap.BuyOrderNum != 0 && handicap.SellOrderNum != 0)
            {
                DrawTwoColors(handicap, column, handicap.BuyOrderNum.ToString(), handicap.SellOrderNum.ToString(), g, ref x, ref y, ref foreColor, ref contractProp);
            }
            else if (handicap.BuyOrderNum != 0 || handicap.SellOrderNum != 0)
            {
                foreColor = (handicap.BuyOrderNum != 0) ? ThemeColors.TextDefaultRedDark : ThemeColors.TextDefaultGreenDark;
                cellText = (handicap.BuyOrderNum != 0) ? handicap.BuyOrderNum.ToString() : handicap.SellOrderNum.ToString();
            }
            if (!string.IsNullOrEmpty(cellText))
            {
                DrawSingleString(cellText, dataFontB, foreColor, column, g, ref x, ref y, ref foreColor, ref contractProp);
            }
        }

        /// <summary>
        /// 双色显示：红色 - 绿色
        /// </summary>
        /// <param name="handicap"></param>
        /// <param name="column"></param>
        /// <param name="numStr1"></param>
        /// <param name="numStr2"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="foreColor"></param>
        /// <param name="contractProp"></param>
        private void DrawTwoColors(HandicapEntity handicap, HandicapColumn column, string numStr1, string numStr2, Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // The combined text is measured to centre the pair. Example: column width 80 with a
            // measured width of 50 moves x by 15.
            var size = g.MeasureString(numStr1 + " - " + numStr2, dataFontB);
            x += (column.Width - (int)size.Width) / 2;

            DrawStringSize(numStr1, dataFontB, ThemeColors.TextDefaultRedDark, out SizeF size1, g, ref x, ref y, ref foreColor, ref contractProp);
            // Each piece moves x by its DPI-scaled measured width plus 2, so the next piece starts
            // to its right.
            x += Win32Helper.DpiW(size1.Width + 2);

            DrawStringSize("-", dataFontB, ThemeColors.ColorDefaultGrayText, out SizeF size2, g, ref x, ref y, ref foreColor, ref contractProp);
            x += Win32Helper.DpiW(size2.Width + 2);

            DrawStringColor(numStr2, dataFontB, ThemeColors.TextDefaultGreenDark, g, ref x, ref y, foreColor);
        }

        /// <summary>
        /// 成交量列：成交量进度及成交量文字
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="column"></param>
        /// <param name="handicap"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="foreColor"></param>
        /// <param name="contractProp"></param>
        private void Draw5ColBuy(int rowIndex, HandicapColumn column, HandicapEntity handicap, Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // The bar is placed within the merged volume block, not the single row.
            var cell = Rectangle.Round(GetVolCellRect(column, rowIndex));
            //进度
            var h = cell.Height - 5;
            var w = cell.Width - 1;
            rectProgress.X = cell.X;
            rectProgress.Y = cell.Y + (cell.Height - h) / 2;
            // The bar width scales with SpanVolumeRatio. Example: block width 100 gives w 99, and
            // a ratio of 0.5 gives 49 pixels.
            rectProgress.Width = (int)(handicap.SpanVolumeRatio * w);
            rectProgress.Height = h + 1;
            g.FillRectangle(brushProgress, rectProgress);

            // The span volume appears, right-aligned in the small font, only on the hovered row
            // and only when it is positive.
            if (HoverRowIndex == rowIndex && handicap.SpanVolume.DoubleGreaterThan(0))
            {
                brushProgress.Color = ForeColor;
                var sr = Win32Helper.DpiRectF(cell);
                //绘制文字
                g.DrawString(handicap.SpanVolume.ToString(), dataSmallFont, brushProgress, sr, sfFar);
                // Restores the bar colour so that later rows fill with it again.
                brushProgress.Color = Color.FromArgb(255, 0, 174, 255);
            }

            // The tick volume is centred in this row's own cell, not the block.
            if (handicap.TickVol.DoubleGreaterThan(0))
            {
                //成交量文字
                DrawSingleString(handicap.TickVol.ToString(), dataFont, ForeColor, column, g, ref x, ref y, ref foreColor, ref contractProp);
            }
        }

        /// <summary>
        /// 在当前位置以指定颜色绘制文字
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="color"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void DrawStringColor(string text, Font font, Color color, Graphics g, ref int x, ref int y, Color foreColor)
        {
            brush.Color = color;
            // Draws at the point (x, y) with no layout rectangle or format.
            g.DrawString(text, font, brush, x, y);
        }

        /// <summary>
        /// 在当前位置绘制文字并返回文字尺寸
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="color"></param>
        /// <param name="size"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void DrawStringSize(string text, Font font, Color color, out SizeF size, Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            brush.Color = color;
            // The size is measured before drawing so that DrawTwoColors can advance x past this
            // piece.
            size = g.MeasureString(text, font);
            g.DrawString(text, font, brush, x, y);
        }

        /// <summary>
        /// 居中绘制单个文字
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="color"></param>
        /// <param name="column"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void DrawSingleString(string text, Font font, Color color, HandicapColumn column, Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // Horizontally centred, top-aligned in the cell from the current x.
            DrawSingleStringWithFormat(text, font, color, column, sfCenter, g, ref x, ref y);
        }

        /// <summary>
        /// 在单元格区域内按指定格式绘制文字
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="color"></param>
        /// <param name="column"></param>
        /// <param name="stringFormat"></param>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void DrawSingleStringWithFormat(string text, Font font, Color color, HandicapColumn column, StringFormat stringFormat, Graphics g, ref int x, ref int y)
        {
            brush.Color = color;

            // The layout rectangle runs from the current x,y to the column's right edge and is one
            // row tall.
            g.DrawString(text, font, brush, Rectangle.FromLTRB(x, y, column.Right, y + RowHeight), stringFormat);
        }

        /// <summary>
        /// 绘制每行下的横线
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="g"></param>
        private void DrawRowLineByVolStepNum(int rowIndex, Graphics g, ref int x, ref int y, ref Color foreColor, ref ContractPropertyEntity contractProp)
        {
            // Resets the shared x, and moves y back by the top padding so that the rule lies on
            // the row's top edge; both changes remain visible to the caller.
            x = 0;
            y = y - cellPadding.Top;
            pen.Color = BorderColor;//指定线条颜色

            // The VolStepNum < 2 test comes first, so the modulo never sees zero. A rule spans the
            // full width only at a block start; inside a block it stops at the volume column so
            // the merged block is not split. Example: with VolStepNum 5, rows 10 and 15 get full
            // rules and rows 11–14 get short ones.
            int lineRightCoordinate = VolStepNum < 2 || rowIndex % VolStepNum == 0
                 ? Width
                 : table.Columns[HandicapTable.VOL_COL_INDEX].Left;
            g.DrawLine(pen, x, y, lineRightCoordinate, y);
        }

        #endregion
    }
}
