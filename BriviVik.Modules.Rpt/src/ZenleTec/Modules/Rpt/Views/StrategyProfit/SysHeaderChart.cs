/*
 * Self-painted, collapsible header. It shows a bold title with an expand/collapse icon, then, when
 * expanded, one row per report unit with its name, strategies and data sources, and last a line
 * with the data's time range. SetData turns the settings into row descriptions and clears the
 * cached layout. The first expanded paint measures text in CalcHeaderColumn to fix column widths,
 * each row's Y and any "more" regions for lists too long for a column. Clicking the icon toggles
 * Expanded, which resizes the control. Hovering a "more" region shows the hidden items in a
 * tooltip.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;
using BriviVik.Common;
using System.Text;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// 绘制[扩展区表格]: 报告单元 | 策略 | 数据源
    /// 好处: 自绘制, 多行, 无分页
    /// </summary>
    public class SysHeaderChart : Control
    {
        protected static float scaleX = Win32Helper.ScaleX;
        protected static float scaleY = Win32Helper.ScaleY;

        /// <summary>
        /// Backing field for Expanded; the setter also recomputes Height.
        /// </summary>
        private bool expanded;
        private readonly Color headerBackColor = Color.CornflowerBlue;
        private readonly Color exDivBackColor = SystemColors.ControlLight;

        /// <summary>
        /// Copy of the last settings list passed to SetData; only its count is read, by CalcHeight.
        /// </summary>
        private List<torsafen.NativeSysSetting> ControlData { get; set; } = new List<torsafen.NativeSysSetting>();

        /// <summary>
        /// Pointer position when a tooltip was last shown. It stops the same tooltip from being
        /// shown again at the same spot, and lets the tooltip be hidden once the pointer moves.
        /// </summary>
        private System.Drawing.Point lastShowMoreLocation;
        /// <summary>
        /// Earliest DateTime tick at which another tooltip may be shown; ticks are 100-nanosecond
        /// units.
        /// </summary>
        private long nextShowMoreTicks = 0;

        private Font captionFont;
        private StringFormat leftTextFormat;

        private int ROWHEIGHT;
        private int cellMargin;

        private int regionTop;
        private int regionLeft;

        private int imageRectWidth;

        private int imageMarginY;
        private int imageWidth;
        private int imageHeight;

        /// <summary>
        /// Widest a strategy or data-source column may grow, 300 logical pixels; text beyond this
        /// goes into a "more" tooltip.
        /// </summary>
        private int columnMaxWidth;

        /// <summary>
        /// Where the expand/collapse icon was last drawn. PaintRegion sets it and OnMouseClick
        /// hit-tests it, so it stays empty until the first paint.
        /// </summary>
        private Rectangle rectImage;

        /// <summary>
        /// Cached column widths; while IsCalc is false, CalcHeaderColumn runs on the next expanded
        /// paint.
        /// </summary>
        private HeaderDescDrawInfo headerDescDrawInfo = new HeaderDescDrawInfo();
        /// <summary>
        /// One description per report unit, rebuilt by SetData and measured by CalcHeaderColumn.
        /// </summary>
        private List<RptUnitHeaderDesc> HeaderDescList = new List<RptUnitHeaderDesc>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;

        public SysHeaderChart()
        {
            InitializeComponent();
            Init();
        }

        public string Title { get; set; }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                expanded = value;
                // Changing Height resizes the control, and ResizeRedraw then repaints it in the
                // new state.
                Height = CalcHeight();
            }
        }

        private int CalcHeight()
        {
            // Collapsed, only the title and the time-range line are shown, so the base 80 logical
            // pixels are enough.
            if (!Expanded)
            {
                return CalcY(80);
            }

            int count = ControlData.Count;
            if (count == 0)
                return CalcY(80);

            // At most five rows add height. With ROWHEIGHT 24 at scale 1, three units give 24 × 3
            // + 80 = 152 and seven give 24 × 5 + 80 = 200.
            if (count >= 5)
                count = 5;

            return ROWHEIGHT * count + CalcY(80);
        }

        /// <summary>
        /// 设置单元格内容, 由调用者完成数据的存储悼尾
        /// </summary>
        /// <param name="listSysSetting">用于绘制的数据</param>
        /// <param name="beginendtime">用于绘制的数据</param>
        public void SetData(List<torsafen.NativeSysSetting> listSysSetting, torsafen.BeginEndTime beginendtime)
        {
            // The list is copied, so later changes to the caller's list do not change the row
            // count used by CalcHeight.
            ControlData.Clear();
            ControlData.AddRange(listSysSetting);


            HeaderDescList.Clear();
            // Report unit and strategy numbers in the labels start at 1.
            int rIdx = 1;
            foreach (var sys in listSysSetting)
            {
                RptUnitHeaderDesc desc = new RptUnitHeaderDesc()
                {
                    Name = string.Format("报告单元{0}: {1}", rIdx, sys.strName),
                    StrategyLabel = string.Format("策略{0}: ", rIdx),
                    LayerLabel = "数据源: "
                };
                HeaderDescList.Add(desc);

                // Each data source is listed as its code and term joined by a space.
                foreach (torsafen.NativeDataInputInfo inputInfo in sys.stDataInputInfo)
                {
                    desc.LayerDescList.Add(inputInfo.strCode + " " + inputInfo.strTerm);
                }
                // Each strategy is listed by its formula text.
                foreach (torsafen.NativeFormulaInfo formulaInfo in sys.formulaInfo)
                {
                    desc.StrategyNameList.Add(formulaInfo.strFormula);
                }
                rIdx++;
            }


            // Clearing IsCalc makes the next expanded paint remeasure columns, row positions and
            // "more" regions for the new rows.
            headerDescDrawInfo.Reset();

            BeginEndTime = "数据范围: "
                + CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(beginendtime.nBeginTime, true)
                + " 至 "
                + CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(beginendtime.nEndTime, true);
            // The row count may have changed, so the height is recomputed before the repaint.
            Height = CalcHeight();
            Invalidate();
        }

        /// <summary>
        /// 计算报告单元-策略-数据源三列宽度
        /// 第一列要么是报告单元
        /// 第二列要么是系统
        /// 第三列是数据源
        /// 数据已设置在属性ControlData
        /// </summary>
        /// <param name="g"></param>
        /// <param name="regionFont"></param>
        /// <param name="drawTop"></param>
        private void CalcHeaderColumn(Graphics g, Font regionFont, ref int drawTop)
        {
            int maxColumn1Width = 0;
            int maxColumn2Width = 0;
            int maxColumn3Width = 0;
            var sb = new StringBuilder(1024);
            bool haveStgMore;

            // The first pass gives each row its Y, one ROWHEIGHT apart starting at drawTop, so
            // drawTop ends below the last row. It also finds the widest name.
            foreach (var des in HeaderDescList)
            {
                des.Y = drawTop;
                var width = ReadWidth(g, des.Name, regionFont);
                if (maxColumn1Width < width)
                {
                    maxColumn1Width = width;
                }
                drawTop += ROWHEIGHT;
            }
            // Adds 10 logical pixels of padding after the name column.
            maxColumn1Width += CalcX(10);

            haveStgMore = false;
            foreach (var des in HeaderDescList)
            {
                if (des.StrategyNameList.Count > 0)
                {

                    // The first strategy is always shown after the label. It is measured with a
                    // width limit of columnMaxWidth, so a long single name wraps instead of
                    // widening the column.
                    sb.Clear();
                    sb.Append(des.StrategyLabel);
                    sb.Append(des.StrategyNameList[0]);
                    des.StrategyText = sb.ToString(); // 显示一个
                    var firstWidth = ReadWidth(g, des.StrategyText, regionFont);
                    if (maxColumn2Width < firstWidth)
                    {
                        maxColumn2Width = firstWidth;
                    }
                    // Further strategies are appended one at a time. When the unbounded width of
                    // the joined text passes columnMaxWidth, StrategyText keeps the last text that
                    // fit and the rest go to the tooltip. Example: with a limit of 300, if the
                    // label plus "A, B" measures 280 and plus "A, B, C" measures 310, the row
                    // shows A and B and the tooltip shows C.
                    for (int stgIdx = 1; stgIdx < des.StrategyNameList.Count; stgIdx++)
                    {
                        sb.Append(", " + des.StrategyNameList[stgIdx]);
                        var text = sb.ToString();
                        var width = ReadMoreWidth(g, text, regionFont);
                        if (width > columnMaxWidth)
                        {
                            // The "more" region sits just past the strategy column's full limit,
                            // after the name column, and is two icon widths wide.
                            des.SetStrategyMoreText(string.Join(", ", des.StrategyNameList.ToArray(), stgIdx, des.StrategyNameList.Count - stgIdx),
                                new System.Drawing.Rectangle(regionLeft + maxColumn1Width + columnMaxWidth, des.Y, imageWidth * 2, ROWHEIGHT));
                            // Once any row overflows, the strategy column takes its full limit
                            // width.
                            maxColumn2Width = columnMaxWidth;
                            haveStgMore = true;
                            break;
                        }
                        des.StrategyText = text;
                        if (maxColumn2Width < width)
                        {
                            maxColumn2Width = width;
                        }
                    }
                }
            }
            // The 10 logical pixels of padding are added only when no row filled the limit.
            if (maxColumn2Width < columnMaxWidth)
            {
                maxColumn2Width += CalcX(10);
            }

            // Data sources follow the same fit-then-overflow rule as strategies.
            foreach (var des in HeaderDescList)
            {
                if (des.LayerDescList.Count > 0)
                {
                    sb.Clear();
                    sb.Append(des.LayerLabel);
                    sb.Append(des.LayerDescList[0]);
                    des.LayerText = sb.ToString();
                    var firstLayerWidth = ReadWidth(g, des.LayerText, regionFont);
                    if (maxColumn3Width < firstLayerWidth)
                    {
                        maxColumn3Width = firstLayerWidth;
                    }
                    for (int layerIdx = 1; layerIdx < des.LayerDescList.Count; layerIdx++)
                    {
                        sb.Append(", " + des.LayerDescList[layerIdx]);
                        var text = sb.ToString();
                        var width = ReadMoreWidth(g, text, regionFont);
                        if (width > columnMaxWidth)
                        {
                            // The data-source "more" region sits past its column's full limit. It
                            // moves two icon widths further right when any strategy row has a
                            // "more" region.
                            des.SetLayerMoreText(string.Join(", ", des.LayerDescList.ToArray(), layerIdx, des.LayerDescList.Count - layerIdx),
                                new System.Drawing.Rectangle(regionLeft + maxColumn1Width + maxColumn2Width + columnMaxWidth + (haveStgMore ? imageWidth * 2 : 0), des.Y, imageWidth * 2, ROWHEIGHT));
                            maxColumn3Width = columnMaxWidth;
                            break;
                        }
                        des.LayerText = text;
                        if (maxColumn3Width < width)
                        {
                            maxColumn3Width = width;
                        }
                    }
                }
            }

            // Storing the widths and setting IsCalc lets later paints reuse this layout until
            // SetData resets it.
            headerDescDrawInfo.FirstColumnWidth = maxColumn1Width;
            headerDescDrawInfo.SecondColumnWidth = maxColumn2Width;
            headerDescDrawInfo.ThirdColumnWidth = maxColumn3Width;
            headerDescDrawInfo.IsCalc = true;
        }


        /// <summary>
        /// 显示数据范围
        /// </summary>
        private string BeginEndTime { get; set; }



        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Rows and their "more" regions are drawn only while expanded, so hovering does
            // nothing when the header is collapsed.
            if (!Expanded) return;
            // Moving away from the spot where the tooltip was shown hides it.
            if (lastShowMoreLocation != e.Location && toolTip1.Active)
            {
                toolTip1.Hide(this);
            }
            foreach (var rud in HeaderDescList)
            {
                if (rud.HaveMore) // 有更多内容
                {
                    var ticks = DateTime.Now.Ticks;
                    // A tooltip may be shown only after nextShowMoreTicks has passed, which limits
                    // showing to about once per millisecond.
                    if (rud.HaveStrategyMore && ticks > nextShowMoreTicks)
                    {
                        if (rud.StrategyMoreRect.Contains(e.Location))
                        {
                            nextShowMoreTicks = ticks + 10000; // 1毫秒 == 10000 ticks
                            // Staying on the same spot does not show the tooltip again.
                            if (lastShowMoreLocation == e.Location) return;
                            lastShowMoreLocation = e.Location;
                            // Shows the strategies that did not fit, anchored at the region's
                            // bottom-right corner.
                            toolTip1.Show(rud.StrategyMoreText, this, rud.StrategyMoreRect.Right, rud.StrategyMoreRect.Bottom, 2000); // 2s duration
                            return;
                        }
                    }
                    if (rud.HaveLayerMore && ticks > nextShowMoreTicks)
                    {
                        if (rud.LayerMoreRect.Contains(e.Location))
                        {
                            nextShowMoreTicks = ticks + 10000; // 1毫秒 == 10000 ticks
                            if (lastShowMoreLocation == e.Location) return;
                            lastShowMoreLocation = e.Location;
                            // Shows the data sources that did not fit, anchored the same way.
                            toolTip1.Show(rud.LayerMoreText, this, rud.LayerMoreRect.Right, rud.LayerMoreRect.Bottom, 2000); // 2s duration
                            Console.WriteLine(string.Format("OnMouseMove:{0}", e.Location));
                            return;
                        }
                    }
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // rectImage comes from the last paint, so the icon can be clicked only after the
            // control has been drawn.
            if (rectImage.Contains(e.Location))
            {
                // The toggle goes through the Expanded setter, which resizes and so repaints the
                // control.
                Expanded = !Expanded;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            BufferedGraphics bufferGraph = null;
            Graphics g = null;
            try
            {
                base.OnPaint(e);
                // Drawing goes to an off-screen buffer, and Render copies it to the screen to
                // avoid flicker.
                bufferGraph = BufferedGraphicsManager.Current.Allocate(e.Graphics, DisplayRectangle);
                g = bufferGraph.Graphics;
                using (var brush = new SolidBrush(exDivBackColor))
                {
                    g.FillRectangle(brush, ClientRectangle);
                }

                PaintRegion(g);

                bufferGraph.Render();
            }
            catch (Exception ex)
            {
                // A paint error is logged and shown, and the buffered frame is not rendered.
                Logger.FatalError(string.Format("SysHeaderChart.{0}, DisplayRectangle:{1}", "OnPaint", DisplayRectangle), ex);
                MessageBox.Show(ex.ToString(), Process.GetCurrentProcess().ProcessName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                if (bufferGraph != null)
                {
                    bufferGraph.Dispose();
                }
                if (g != null)
                {
                    g.Dispose();
                }
            }
        }

        private void PaintRegion(System.Drawing.Graphics g)
        {
            Font font = Font;
            Brush brush = System.Drawing.Brushes.Black;

            int drawTop = regionTop;

            /*第一行数据: 始终存在*/
            SizeF textSize = g.MeasureString(Title, captionFont, 300);
            System.Drawing.Rectangle rectTitle = new Rectangle(regionLeft, regionTop, (int)textSize.Width + CalcX(6), (int)textSize.Height);
            // The icon sits right after the title. Its top is offset by half the difference
            // between the title height and ROWHEIGHT.
            rectImage = new Rectangle(rectTitle.Right, regionTop + (rectTitle.Height - ROWHEIGHT) / 2, imageWidth, imageHeight);

            // Rows start 8 logical pixels below the title.
            drawTop = rectTitle.Bottom + CalcY(8);

            g.DrawString(Title, captionFont, brush, rectTitle, leftTextFormat);
            if (Expanded)
            {
                g.DrawImage(BriviVik.Common.Resources.icon_expand, rectImage);
            }
            else
            {
                g.DrawImage(BriviVik.Common.Resources.icon_collapse, rectImage);
            }

            // Layout is measured here because measuring text needs a Graphics. This call also
            // moves drawTop below the rows. On later paints the call is skipped, and the row loop
            // below sets drawTop instead.
            if (Expanded && !headerDescDrawInfo.IsCalc)
            {
                CalcHeaderColumn(g, font, ref drawTop);
            }


            /*第二行数据: 扩展后存在, 有条目即显示*/
            if (Expanded)
            {
                // Each row is drawn at the Y fixed during measurement, in three columns: name,
                // strategies and data sources.
                foreach (RptUnitHeaderDesc des in HeaderDescList)
                {
                    System.Drawing.Rectangle rect = new Rectangle(regionLeft, des.Y, headerDescDrawInfo.FirstColumnWidth, ROWHEIGHT);
                    g.DrawString(des.Name, font, brush, rect, leftTextFormat);
                    int width = 0;

                    rect.X += headerDescDrawInfo.FirstColumnWidth;
                    rect.Width = headerDescDrawInfo.SecondColumnWidth;
                    g.DrawString(des.StrategyText, font, brush, rect, leftTextFormat);

                    if (des.HaveStrategyMore)
                    {
                        g.DrawString("更多", font, brush, des.StrategyMoreRect, leftTextFormat);
                        width = des.StrategyMoreRect.Width;
                    }

                    // When this row has a strategy "more" region, its data-source text moves right
                    // by that region's width.
                    rect.X += headerDescDrawInfo.SecondColumnWidth + width;
                    rect.Width = headerDescDrawInfo.ThirdColumnWidth;
                    g.DrawString(des.LayerText, font, brush, rect, leftTextFormat);

                    if (des.HaveLayerMore)
                    {
                        g.DrawString("更多", font, brush, des.LayerMoreRect, leftTextFormat);
                    }

                    // After the loop drawTop is the bottom of the last row; with no rows it stays
                    // just below the title.
                    drawTop = rect.Bottom;
                }
            }

            // The time-range line is drawn 6 logical pixels below the last row, or below the title
            // when collapsed.
            System.Drawing.Rectangle rectBeginEndTime = new Rectangle(regionLeft, drawTop + CalcY(6), Width, ROWHEIGHT);
            g.DrawString(BeginEndTime, font, brush, rectBeginEndTime, leftTextFormat);
        }

        private void Init()
        {
            // UserPaint and OptimizedDoubleBuffer leave all painting to OnPaint. ResizeRedraw
            // repaints after every size change, including those made by Expanded.
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.OptimizedDoubleBuffer
                , true);

            Height = CalcY(80);
            Width = CalcX(1020);

            BackColor = SystemColors.Control;

            /*初始化绘图时用到的共用数据*/
            captionFont = new Font(Font.FontFamily, 15.75f, FontStyle.Bold);
            // Shared text format: text starts at the left edge and is centred vertically in its
            // row.
            leftTextFormat = new System.Drawing.StringFormat
            {
                Alignment = System.Drawing.StringAlignment.Near,
                LineAlignment = System.Drawing.StringAlignment.Center
            };
            ROWHEIGHT = CalcY(24);
            cellMargin = CalcY(5);
            regionTop = CalcY(10);
            regionLeft = CalcX(5);

            imageRectWidth = CalcX(20);
            imageMarginY = CalcY(4);
            imageWidth = CalcX(16);
            imageHeight = CalcY(16);

            // Limit for the strategy and data-source columns, and the layout width ReadWidth
            // measures with.
            columnMaxWidth = CalcX(300);
        }

        private int CalcX(int x)
        {
            // Rounds half up to whole pixels: 300 at scale 1.25 gives 375, and 75 at 1.5 gives
            // 113.
            return (int)(x * scaleX + 0.5);
        }

        private int CalcY(int y)
        {
            return (int)(y * scaleY + 0.5);
        }

        /// <summary>
        /// Measures with a layout width of columnMaxWidth, so long text wraps and the width stays
        /// near the limit. Used for names and first entries.
        /// </summary>
        private int ReadWidth(Graphics g, string text, Font font)
        {
            return (int)g.MeasureString(text, font, columnMaxWidth).Width;
        }

        /// <summary>
        /// Measures without a width limit, so text that passes columnMaxWidth can be detected.
        /// </summary>
        private int ReadMoreWidth(Graphics g, string text, Font font)
        {
            return (int)g.MeasureString(text, font).Width;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Disposing components also disposes the tooltip registered with it in
                // InitializeComponent.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            SuspendLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// 报告单元数据
        /// </summary>
        class RptUnitHeaderDesc
        {
            /// <summary>
            /// Row label built by SetData from the unit number and setting name.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// 制作策略列文本使用
            /// </summary>
            public string StrategyLabel { get; set; }

            /// <summary>
            /// 直接绘制使用
            /// </summary>
            public string StrategyText { get; set; }

            /// <summary>
            /// 从上向下开始的数据
            /// </summary>
            public int Y { get; set; }

            /// <summary>
            /// 策略数据列表
            /// </summary>
            public List<string> StrategyNameList { get; set; } = new List<string>();

            /// <summary>
            /// 制作数据源列文本使用
            /// </summary>
            public string LayerLabel { get; set; }

            /// <summary>
            /// 直接绘制使用
            /// </summary>
            public string LayerText { get; set; }

            /// <summary>
            /// 数据源数据列表
            /// </summary>
            public List<string> LayerDescList { get; set; } = new List<string>();

            /// <summary>
            /// 是否有更多
            /// </summary>
            public bool HaveMore { get { return HaveLayerMore || HaveStrategyMore; } }

            /// <summary>
            /// 策略列是否有更多
            /// </summary>
            public bool HaveStrategyMore { get; private set; }

            /// <summary>
            /// 策略列的更多文本
            /// </summary>
            public string StrategyMoreText { get; private set; }

            /// <summary>
            /// 策略列的更多区域
            /// </summary>
            public System.Drawing.Rectangle StrategyMoreRect { get; private set; }

            /// <summary>
            /// 设置更多
            /// </summary>
            /// <param name="text"></param>
            /// <param name="rect"></param>
            public void SetStrategyMoreText(string text, System.Drawing.Rectangle rect)
            {
                // Marks the row as having hidden strategies; PaintRegion draws the region and
                // OnMouseMove shows the text from it.
                StrategyMoreText = text;
                HaveStrategyMore = true;
                StrategyMoreRect = rect;
            }

            /// <summary>
            /// 数据源是否有更多
            /// </summary>
            public bool HaveLayerMore { get; private set; }

            /// <summary>
            /// 数据源的更多文本
            /// </summary>
            public string LayerMoreText { get; private set; }

            /// <summary>
            /// 数据源的更多区域
            /// </summary>
            public System.Drawing.Rectangle LayerMoreRect { get; private set; }

            /// <summary>
            /// 设置更多
            /// </summary>
            /// <param name="text"></param>
            /// <param name="rect"></param>
            public void SetLayerMoreText(string text, System.Drawing.Rectangle rect)
            {
                // Marks the row as having hidden data sources, read the same way as the strategy
                // fields.
                LayerMoreText = text;
                HaveLayerMore = true;
                LayerMoreRect = rect;
            }
        }

        /// <summary>
        /// Column widths measured once by CalcHeaderColumn and reused by every later paint until
        /// Reset.
        /// </summary>
        class HeaderDescDrawInfo
        {
            public int FirstColumnWidth { get; set; }
            public int SecondColumnWidth { get; set; }
            public int ThirdColumnWidth { get; set; }

            public bool IsCalc { get; set; }

            public void Reset()
            {
                // Called from SetData so the next expanded paint measures again.
                FirstColumnWidth = 0;
                SecondColumnWidth = 0;
                ThirdColumnWidth = 0;
                IsCalc = false;
            }
        }
    }
}
