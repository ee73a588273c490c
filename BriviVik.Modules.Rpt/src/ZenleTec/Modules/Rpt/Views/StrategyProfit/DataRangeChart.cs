/*
 * Self-painted strip that shows one centred line giving the data's begin and end times. SetData
 * formats both times into a cached string and invalidates the control. OnPaint draws through an
 * off-screen buffer: it fills the background and then calls PaintRegion for the text. Sizes and
 * offsets are fixed in Init from logical pixels scaled by the screen DPI factors.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// 绘制数据范围表格(无扩展)
    /// </summary>
    public class DataRangeChart : Control
    {
        /// <summary>
        /// DPI factors shared by every instance and used by CalcX and CalcY.
        /// </summary>
        protected static float scaleX = Win32Helper.ScaleX;
        protected static float scaleY = Win32Helper.ScaleY;

        private readonly Color headerBackColor = Color.CornflowerBlue;
        private readonly Color exDivBackColor = SystemColors.ControlLight;

        /// <summary>
        /// Height of the text band, set in Init from 24 logical pixels.
        /// </summary>
        private int ROWHEIGHT;

        private int regionTop;
        private int regionLeft;

        private System.ComponentModel.IContainer components;

        public DataRangeChart()
        {
            InitializeComponent();

            Init();
        }

        /// <summary>
        /// 设置单元格内容, 由调用者完成数据的存储悼尾
        /// </summary>
        /// <param name="beginendtime">用于绘制的数据</param>
        public void SetData(torsafen.BeginEndTime beginendtime)
        {
            // A missing range is shown as a zero begin and end time instead of being rejected.
            if (beginendtime == null)
            {
                beginendtime = new torsafen.BeginEndTime(0, 0);
            }
            BeginEndTime = "数据范围: "
                + CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(beginendtime.nBeginTime, true)
                + " 至 "
                + CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(beginendtime.nEndTime, true);
            // The text is drawn only in OnPaint, so the control must repaint before the new range
            // can appear.
            Invalidate();
        }


        private string BeginEndTime { get; set; }



        protected override void OnPaint(PaintEventArgs e)
        {
            BufferedGraphics bufferGraph = null;
            Graphics g = null;
            try
            {
                base.OnPaint(e);
                // Drawing goes to an off-screen buffer, and Render copies it to the screen in one
                // step to avoid flicker.
                bufferGraph = BufferedGraphicsManager.Current.Allocate(e.Graphics, DisplayRectangle);
                g = bufferGraph.Graphics;
                using (var brush = new SolidBrush(exDivBackColor))
                {
                    // The whole client area is filled with the light background before the text is
                    // drawn over it.
                    g.FillRectangle(brush, ClientRectangle);
                }

                PaintRegion(g);

                bufferGraph.Render();
            }
            catch (Exception ex)
            {
                // A paint error is logged and shown to the user, and the buffered frame is not
                // rendered.
                Logger.FatalError(string.Format("DataRangeChart.{0}, DisplayRectangle:{1}", "OnPaint", DisplayRectangle), ex);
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

            // The text band starts regionLeft in from the left edge and regionTop down, and it is
            // as wide as the control.
            System.Drawing.Rectangle rectBeginEndTime = new Rectangle(regionLeft, drawTop, Width, ROWHEIGHT);
            g.DrawString(BeginEndTime, font, brush, rectBeginEndTime, BriviVik.Common.GDIResHelper.Instance.CenterFormat);
        }

        private void Init()
        {
            // UserPaint with OptimizedDoubleBuffer leaves all painting to OnPaint, and
            // ResizeRedraw repaints the whole control after a resize.
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.OptimizedDoubleBuffer
                , true);

            // The default size is 1020 by 30 logical pixels, scaled to the current DPI.
            Height = CalcY(30);
            Width = CalcX(1020);

            BackColor = SystemColors.Control;

            /*初始化绘图时用到的共用数据*/
            ROWHEIGHT = CalcY(24);
            // The text band starts 6 logical pixels from the top and 5 from the left.
            regionTop = CalcY(6);
            regionLeft = CalcX(5);
        }

        private int CalcX(int x)
        {
            return (int)(x * scaleX + 0.5);
        }

        private int CalcY(int y)
        {
            // Uses the same half-up rounding as CalcX, but with the vertical factor.
            return (int)(y * scaleY + 0.5);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
