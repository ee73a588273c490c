/*
 * Implements a horizontal scroll bar that is not a Windows control; instead it has internal
 * layout, drawing and mouse methods for its TradeChart to call. ResizeRectangle lays out a strip
 * of height Size_H along the bottom of the last chart div, with an arrow box at each end.
 * ResetThumb sizes and places the thumb from the visible and total record counts, and Draw paints
 * the result. Pressing an arrow or the track scrolls once, and if the view moved, a 20 ms timer
 * repeats the scroll until mouse up. Dragging the thumb turns pixel movement into a record offset
 * and moves the chart to that record's x value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SELREREX.TradeChart.Enums;
using BriviVik.Entities;
using CyvaNix.Common;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 横向滚动条
    /// </summary>
    internal class HScrollBar : IDisposable
    {
        /// <summary>
        /// Owning chart; every layout and scroll step reads record counts and positions from it.
        /// </summary>
        private TradeChart renderContext;

        /// <summary>
        /// ResizeRectangle sets the thumb's Y and height; ResetThumb sets its X and width.
        /// </summary>
        private Rectangle thumbRectangle = new Rectangle();
        private Rectangle leftArrowRectangle = new Rectangle();
        private Rectangle rightArrowRectangle = new Rectangle();

        /// <summary>
        /// Press flags set by OnMouseDown and all cleared by OnMouseUp. ProgressThumb scrolls only
        /// while one of them is set.
        /// </summary>
        private bool leftArrowClicked = false;
        private bool rightArrowClicked = false;
        private bool leftBarClicked = false;
        private bool rightBarClicked = false;

        /// <summary>
        /// Drag anchors taken when the thumb is pressed: the pointer's offset inside the thumb, its
        /// absolute X and the first visible record at that moment. Each move is measured from the
        /// press point instead of being added up step by step.
        /// </summary>
        private int thumbPosition = 0;
        private int thumbClickedPosition = 0;
        private int thumbClickedIndex = 0;
        /// <summary>
        /// X of a track click; auto-scroll stops once the thumb reaches it.
        /// </summary>
        private int trackPosition = 0;
        
        private Rectangle clientRectangle;
        /// <summary>
        /// 滚动条客户端区域；
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return clientRectangle; }
            private set { clientRectangle = value; }
        }

        /// <summary>
        /// Strip height; the arrow boxes are sized from it as well.
        /// </summary>
        private readonly int Size_H = Win32Helper.DpiW(15);//滚动条高度
        /// <summary>
        /// Lower bound on thumb width, used both by ResetThumb and by the shrinking in TrackWidth.
        /// </summary>
        private readonly int Min_Thumb_Width = Win32Helper.DpiW(12);//最小块宽度

        /// <summary>
        /// Calls ProgressThumb every 20 ms while a press keeps scrolling.
        /// </summary>
        private Timer progressTimer = new Timer();

        private SolidBrush thumbBrush = new SolidBrush(Color.FromArgb(60, GdiHelper.ForeColor));
        private SolidBrush arrowBrush = new SolidBrush(Color.CornflowerBlue);
        private Pen pen = new Pen(Color.FromArgb(60, 60, 60), 1);
        private Color arrowColor = Color.FromArgb(180, 180, 180);

        private Color trackerColor;
        /// <summary>
        /// 滚动条的颜色；
        /// </summary>
        public Color TrackerColor
        {
            get { return trackerColor; }
            set
            {
                trackerColor = value;
                thumbBrush = new SolidBrush(Color.FromArgb(60, GdiHelper.ForeColor));
            }
        }

        /// <summary>
        /// 滚动块已被点击；
        /// </summary>
        public bool ThumbClicked { get; private set; } = false;
        /// <summary>
        /// 小键值；
        /// </summary>
        public int SmallChange { get; set; } = 1;
        /// <summary>
        /// 大键值；
        /// </summary>
        public int LargeChange { get; set; } = 10;

        private float trackWidth;
        /// <summary>
        /// 跟踪宽度；
        /// </summary>
        public float TrackWidth
        {
            // Track length is the strip width minus both arrow boxes. If the thumb this gives
            // would be no wider than Min_Thumb_Width, that width is subtracted so the clamped
            // thumb still fits. For example, a 476-pixel track with 10 visible records and a
            // DisplayCount of 1000 gives 4.76, so with a minimum of 12 the track becomes 464.
            get
            {
                trackWidth = clientRectangle.Width - leftArrowRectangle.Width - rightArrowRectangle.Width;
                int maxVisibleRecord = renderContext.GetMaxVisibleRecord();
                if (trackWidth * maxVisibleRecord / DisplayCount <= Min_Thumb_Width)
                    trackWidth -= Min_Thumb_Width;
                return trackWidth;
            }
        }

        /// <summary>
        /// Range the bar spans: the last row index plus the visible slots kept as empty space. With
        /// 100 rows, 50 visible slots and 45 without space, it is 99 + 5 = 104.
        /// </summary>
        public int DisplayCount => renderContext.DataSource.Default.RowCount - 1 + (renderContext.GetMaxVisibleRecord() - renderContext.GetMaxVisibleRecordExceptSpace());

        internal HScrollBar(TradeChart tradeChart)
        {
            this.renderContext = tradeChart;
            // Layout is computed here once and changes only when ResizeRectangle runs again.
            ResizeRectangle();

            progressTimer.Interval = 20;
            progressTimer.Tick += ProgressTimer_Tick;
        }

        private void ProgressTimer_Tick(object sender, EventArgs e)
        {
            ProgressThumb();
        }

        /// <summary>
        /// 启动定时器；
        /// </summary>
        private void EnableTimer()
        {
            // The guard keeps repeated calls from ticks from restarting a running timer.
            if (!progressTimer.Enabled)
                progressTimer.Start();
        }

        /// <summary>
        /// 停止定时器；
        /// </summary>
        private void StopTimer()
        {
            progressTimer.Stop();
        }

        /// <summary>
        /// 响应鼠标按下；
        /// </summary>
        /// <param name="e"></param>
        internal void OnMouseDown(MouseEventArgs e)
        {
            // Only single left clicks count; double clicks are ignored.
            if (e.Button != MouseButtons.Left || e.Clicks != 1)
                return;

            Point location = e.Location;

            // Hits are checked in order: the thumb first, then the arrows. Anything else in the
            // strip counts as a track press, on the left or right depending on the thumb's left
            // edge.
            if (thumbRectangle.Contains(location))
            {
                ThumbClicked = true;
                thumbPosition = e.Location.X - thumbRectangle.X;
                thumbClickedPosition = e.Location.X;
                thumbClickedIndex = renderContext.FirstVisibleRecord;
            }
            else if (leftArrowRectangle.Contains(location))
            {
                leftArrowClicked = true;
            }
            else if (rightArrowRectangle.Contains(location))
            {
                rightArrowClicked = true;
            }
            else
            {
                trackPosition = e.Location.X;
                if (trackPosition < thumbRectangle.X)
                    leftBarClicked = true;
                else
                    rightBarClicked = true;
            }

            // Scrolls one step at once so a press responds before the first tick. After a thumb
            // press no flag is set, so this does nothing.
            ProgressThumb();
        }

        /// <summary>
        /// 响应鼠标移动；
        /// </summary>
        /// <param name="e"></param>
        internal void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !ThumbClicked)
                return;

            // Skips moves that leave the pointer at the same spot relative to the thumb.
            if (e.Location.X == thumbRectangle.X + thumbPosition)
                return;

            // The pixel offset from the press point becomes whole records by dividing by pixels
            // per record, truncating toward zero. With TrackWidth 400 and DisplayCount 200, each
            // record is 2 pixels, so a 15-pixel drag moves 7 records. The target index is clamped
            // at 0.
            int offsetPixel = e.Location.X - thumbClickedPosition;

            float unitPixel = this.TrackWidth / DisplayCount;
            int deltaX = (int)(offsetPixel / unitPixel);

            int destX = Math.Max(thumbClickedIndex + deltaX, 0);
            double xValue = renderContext.GetXValue(destX);
            
            // When the target's x equals ClientUtils.GetMinDateTime(), compared with precision
            // argument -6, the chart's last x value is used instead.
            if (ClientUtils.DoubleEquals(xValue, ClientUtils.GetMinDateTime(), -6))
            {
                xValue = renderContext.GetLastXValue();
            }

            // IsLockCrossIndex is true only for the length of this locate call and is reset right
            // after.
            renderContext.IsLockCrossIndex = true;
            renderContext.LocateXValue(xValue, null, true, false, false);
            renderContext.IsLockCrossIndex = false;
        }

        /// <summary>
        /// 响应鼠标释放；
        /// </summary>
        /// <param name="e"></param>
        internal void OnMouseUp(MouseEventArgs e)
        {
            // Runs for any button, ending both a drag and a repeating scroll.
            StopTimer();

            ThumbClicked = false;

            leftArrowClicked = false;
            rightArrowClicked = false;

            leftBarClicked = false;
            rightBarClicked = false;
        }

        private void ProgressThumb()
        {
            // Kept so the code can tell whether the scroll actually moved the view.
            int lastIndex = renderContext.FirstVisibleRecord;

            if (leftArrowClicked || rightArrowClicked || leftBarClicked || rightBarClicked)
            {
                int maxVisibleRecord = renderContext.GetMaxVisibleRecord();
                int chgIndex = leftArrowClicked || rightArrowClicked ? SmallChange : LargeChange;
                // SmallChange and LargeChange act as percentages of the visible record count,
                // rounded and at least 1. With 80 visible records, 1 gives 0.8, rounded to 1, and
                // 10 gives 8. The left arrow and left track scroll left; the others scroll right.
                int times = Math.Max((int)Math.Round(maxVisibleRecord * (chgIndex / 100f)), 1);
                ScrollType scrollType = (leftArrowClicked || leftBarClicked) ? ScrollType.ScrollLeft : ScrollType.ScrollRight;

                renderContext.ScrollShape(scrollType, times, false);

                // The timer starts only when the view moved, so a press that cannot scroll any
                // further does not begin repeating.
                if (lastIndex != renderContext.FirstVisibleRecord)
                    EnableTimer();
                // For track presses, repeating stops once the thumb has reached the clicked X. A
                // left press stops when the thumb's left edge is at or left of it; a right press
                // stops when the thumb's right edge is at or right of it.
                if ((leftBarClicked && trackPosition >= thumbRectangle.X) || (rightBarClicked && trackPosition <= thumbRectangle.X + thumbRectangle.Width))
                    StopTimer();
            }
        }

        /// <summary>
        /// 重新计算滚动条坐标；
        /// </summary>
        internal void ResizeRectangle()
        {
            Rectangle rectangle;
            Color backColor;

            // Anchors the strip to the bottom of the last chart div, or of the whole chart when
            // there is none.
            ChartDiv lastChartDiv = renderContext.GetLastChartDiv();
            if (lastChartDiv == null)
            {
                rectangle = renderContext.DisplayRectangle;
                backColor = renderContext.BackColor;
            }
            else
            {
                rectangle = lastChartDiv.DisplayRectangle;
                backColor = lastChartDiv.BackColor;
            }

            clientRectangle.Width = rectangle.Width;
            clientRectangle.Height = this.Size_H;
            clientRectangle.X = rectangle.X;
            // Bottom-aligned: Y is the rectangle's bottom minus Size_H.
            clientRectangle.Y = rectangle.Y + rectangle.Height - this.Size_H;

            thumbRectangle.Y = clientRectangle.Y;
            thumbRectangle.Height = clientRectangle.Height;

            // Arrow boxes are 3 pixels narrower and 1 pixel shorter than the strip. The right box
            // starts Size_H - 2 pixels in from the right edge.
            leftArrowRectangle.Width = this.Size_H - 3;
            leftArrowRectangle.Height = this.Size_H - 1;
            leftArrowRectangle.X = clientRectangle.X;
            leftArrowRectangle.Y = clientRectangle.Y;

            rightArrowRectangle.Width = this.Size_H - 3;
            rightArrowRectangle.Height = this.Size_H - 1;
            rightArrowRectangle.X = clientRectangle.X + clientRectangle.Width - this.Size_H + 2;
            rightArrowRectangle.Y = clientRectangle.Y;

            arrowBrush.Color = backColor;
        }

        /// <summary>
        /// 重置滚动块位置；
        /// </summary>
        internal void ResetThumb()
        {
            // No thumb layout is done when the default data source has no rows.
            if (renderContext.DataSource.Default == null || renderContext.DataSource.Default.RowCount == 0)
                return;

            // firstIndex is one less than FirstVisibleRecord and sets the thumb's proportional
            // offset.
            int firstIndex = renderContext.FirstVisibleRecord - 1;
            int maxVisibleRecord = renderContext.GetMaxVisibleRecord();

            // With no range to span, the thumb fills the whole track.
            if (DisplayCount == 0)
            {
                thumbRectangle.Width = (int)TrackWidth;
                thumbRectangle.X = leftArrowRectangle.Width;
                return;
            }

            // Thumb width is the visible share of the track, at least Min_Thumb_Width, and its X
            // is firstIndex's share of the range, offset by the left arrow's width only.
            // TrackWidth 400, 50 visible records, a DisplayCount of 200 and a FirstVisibleRecord
            // of 41 give a width of 100 and an X of 80 plus the arrow width.
            thumbRectangle.Width = Math.Max((int)(TrackWidth * maxVisibleRecord / DisplayCount), Min_Thumb_Width);
            thumbRectangle.X = (int)(TrackWidth * firstIndex / (DisplayCount)) + leftArrowRectangle.Width;
        }

        /// <summary>
        /// 绘制滚动条；
        /// </summary>
        /// <param name="g"></param>
        internal void Draw(Graphics g)
        {
            // The thumb color is read from the chart on every draw and reused for arrows that are
            // not pressed.
            thumbBrush.Color = CommonUtils.GetBackOrRevertColor(renderContext, 64);
            g.FillRectangle(thumbBrush, thumbRectangle);
            g.DrawRectangle(pen, leftArrowRectangle);
            g.DrawRectangle(pen, rightArrowRectangle);
            int X, Y, X1, Y1, Y2;

            // Left arrow triangle: the tip sits at the box's left middle, with a vertical base
            // near its right side.
            X = leftArrowRectangle.X + 3;
            Y = leftArrowRectangle.Y + this.Size_H / 2;
            X1 = leftArrowRectangle.X + this.Size_H - 7;
            Y1 = leftArrowRectangle.Y + 2;
            Y2 = leftArrowRectangle.Y + this.Size_H - 3;

            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLine(X, Y, X1, Y1);
                path.AddLine(X1, Y1, X1, Y2);
                path.AddLine(X1, Y2, X, Y);

                // A pressed arrow is filled with arrowColor; otherwise it takes the thumb color.
                arrowBrush.Color = leftArrowClicked ? arrowColor : thumbBrush.Color;
                g.FillPath(arrowBrush, path);
            }

            using (GraphicsPath path = new GraphicsPath())
            {
                // The right arrow mirrors the left: a vertical base near the box's left side and
                // the tip at its right middle.
                X = rightArrowRectangle.X + 4;
                Y = rightArrowRectangle.Y + 2;
                X1 = rightArrowRectangle.X + this.Size_H - 6;
                Y1 = rightArrowRectangle.Y + this.Size_H - 3;
                Y2 = rightArrowRectangle.Y + this.Size_H / 2;

                path.AddLine(X, Y, X, Y1);
                path.AddLine(X, Y1, X1, Y2);
                path.AddLine(X1, Y2, X, Y);

                arrowBrush.Color = rightArrowClicked ? arrowColor : thumbBrush.Color;
                g.FillPath(arrowBrush, path);
            }
        }

        public void Dispose()
        {
            thumbBrush?.Dispose();
            arrowBrush?.Dispose();
            pen?.Dispose();
        }
    }
}
