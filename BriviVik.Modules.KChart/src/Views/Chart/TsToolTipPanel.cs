/*
 * Draws a one-line quote summary for a time-sharing chart, plus a row of owner-drawn buttons.
 * DrawItem is a lightweight button that holds its bounds, colours and a Normal, Hover or Press
 * state, and paints itself. TsToolTipPanel keeps a list of these buttons, hit-tests them on mouse
 * down and draws them after the text. Data arrives through RefreshData or UpdateInfo, which
 * compute the change values and their colours from the ViewModel and the latest NativeTimeSale and
 * then repaint. OnPaint draws nothing until ViewModel and TimeSaleData are set and while the model
 * is cleaned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyvaNix;
using CyvaNix.Common;
using BriviVik.Common;
using BriviVik.Common.Quote;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using torsafen;
using System.ComponentModel;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// Not a control and has no window. The host must call Draw from its own paint handler,
    /// hit-test with PtInBound and call RaiseButtonClick itself.
    /// </summary>
    public class DrawItem
    {
        //画按钮 类
        public Color ForeColor { get; set; } = Color.Yellow;
        private Font textFont = new Font(NormalCommon.AppFontFamily, 9, FontStyle.Regular, GraphicsUnit.Point, 134); // 文字的字体与大小

        private Point location = new Point(0, 0);

        private ButtonState state;

        //普通 状态时控件的背景色
        private Color normalColor = Color.Transparent;
        //悬浮 状态是控件的背景色
        private Color hoverColor = Color.FromArgb(50, 255, 255, 255);
        //按下 控件事件触发时控件的背景色
        private Color pressColor = Color.FromArgb(255, 99, 151, 254);

        private Size buttonSize;
        private Rectangle bounds;
        
        public event EventHandler Click;
        
        public string Name { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }

        public ButtonState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        public Font TextFont
        {
            get
            {
                return textFont;
            }
            set
            {
                textFont = value;
            }
        }

        /// <summary>
        /// Location and Bounds stay in step: setting either one moves the other. ButtonSize resizes
        /// Bounds, but setting Bounds leaves ButtonSize unchanged, and Draw still centres the text
        /// with ButtonSize.
        /// </summary>
        public Point Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
                bounds.X = location.X;
                bounds.Y = location.Y;
            }
        }

        public Size ButtonSize
        {
            get
            {
                return buttonSize;
            }
            set
            {
                buttonSize = value;
                bounds.Width = buttonSize.Width;
                bounds.Height = buttonSize.Height;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                bounds = value;
                location = new Point(bounds.X, bounds.Y);
            }
        }

        public Color NormalColor
        {
            get
            {
                return normalColor;
            }
            set
            {
                normalColor = value;
            }
        }

        public Color HoverColor
        {
            get
            {
                return hoverColor;
            }
            set
            {
                hoverColor = value;
            }
        }

        public Color PressColor
        {
            get
            {
                return pressColor;
            }
            set
            {
                pressColor = value;
            }
        }

        /// <summary>
        /// Uses Rectangle.Contains, so the right and bottom edges count as outside. With Bounds
        /// (0,0,40,20), the point (39,19) hits and (40,0) does not.
        /// </summary>
        public bool PtInBound(Point hitPt)
        {
            bool result = false;

            Rectangle tmpRect = Bounds;
            result = Bounds.Contains(hitPt);

            return result;
        }

        /// <summary>
        /// Creates and disposes its own brushes and pen on every call. The border is drawn in the
        /// state's background colour, then the fill. Example: Location (10,0), ButtonSize 40x20 and
        /// text measuring 24x12 give a text origin of x 10+8+1 = 19 and y 0+4+1 = 5.
        /// </summary>
        public void Draw(Graphics g)
        {
            //得到当前的按钮颜色(背景色)
            SolidBrush bkBrush = GetStateBrush();

            //得到文字的颜色
            SolidBrush foreBrush = new SolidBrush(ForeColor);

            //实例一个画笔(用当前的背景色实现画笔的颜色)
            Pen foreColorPen = new Pen(bkBrush.Color, 1);

            //画出边框
            g.DrawRectangle(foreColorPen, Bounds);
            //填充按钮的背景色
            g.FillRectangle(bkBrush, Bounds);

            //获取文字所占的区域
            SizeF size = g.MeasureString(Text, TextFont);
            //计算按钮X坐标的位置
            int x = Location.X + (int)(ButtonSize.Width / 2.0 - (float)size.Width / 2.0) + 1;
            //计算按钮Y坐标位置
            int y = Location.Y + (int)(ButtonSize.Height / 2.0 - (float)size.Height / 2.0) + 1;

            //实例一个Point(意思取得按钮上要绘制文字的坐标位置) 
            Point textLocation = new Point(x, y);
            //开始在按钮上绘制文字
            g.DrawString(Text, TextFont, foreBrush, textLocation);

            //释放g对象
            bkBrush.Dispose();
            foreBrush.Dispose();
            foreColorPen.Dispose();
        }

        /// <summary>
        /// Sets Press before invoking the subscribers, so they see the new state. Nothing resets
        /// the state afterwards.
        /// </summary>
        public void RaiseButtonClick(EventArgs e)
        {
            //设置按钮的状态为 Press
            State = ButtonState.Press;

            if (Click != null)
            {
                Click(this, e);
            }
        }

        /// <summary>
        /// Returns a new brush that the caller owns and must dispose. Any state other than the
        /// three listed falls back to NormalColor.
        /// </summary>
        private SolidBrush GetStateBrush()
        {
            SolidBrush brush = null;
            switch (State)
            {
                case ButtonState.Normal:
                    brush = new SolidBrush(NormalColor);
                    break;
                case ButtonState.Hover:
                    brush = new SolidBrush(HoverColor);
                    break;
                case ButtonState.Press:
                    brush = new SolidBrush(PressColor);
                    break;
                default:
                    brush = new SolidBrush(NormalColor);
                    break;
            }

            return brush;
        }
    }

    public class TsToolTipPanel : UserControl
    {
        public event EventHandler PanelBtnClickEvent;
        public TimeSharingChartViewModel ViewModel { get; set; }
        public string CodeIdtip { get; set; }
        /// <summary>
        /// Null when ViewModel is null. It is passed on to the price colour helper.
        /// </summary>
        public TickDeepLevelEntity TickEntity => ViewModel?.TickEntity;
        public NativeTimeSale TimeSaleData { get; set; }
        /// <summary>
        /// Results of GetFluction and GetFluctionSpread, recomputed in UpdateInfo and shown by
        /// DrawTipText. The spread is formatted as a percentage.
        /// </summary>
        decimal fluction;
        decimal fluctionSpread;
        /// <summary>
        /// Label colours, all set together by SetTheme. The Val colours below belong to the values
        /// and are recomputed in UpdateInfo.
        /// </summary>
        Color foreColorCodeTip = Color.White;
        Color foreColorAvgPrice = Color.White;
        Color foreColorPrice = Color.White;
        Color foreColorFluctuation = Color.White;
        Color foreColorFluctuationSpread = Color.White;

        Color foreColorPriceVal = Color.FromArgb(0, 255, 0);
        Color foreColorAvgPriceVal = Color.FromArgb(0, 255, 0);
        Color foreColorFluctuationVal = Color.FromArgb(0, 255, 0);
        Color foreColorFluctuationSpreadVal = Color.FromArgb(0, 255, 0);
        /// <summary>
        /// Pen for the separator line under the text row. Its colour can only be changed through
        /// the write-only LineColor.
        /// </summary>
        Pen hLinePen = new Pen(Color.Red, 1);

        public Color LineColor
        {
            set { hLinePen.Color = value; }
        }

        /// <summary>
        /// Buttons hit-tested in OnMouseDown and drawn in DrawButton, in list order.
        /// </summary>
        List<DrawItem> PanelButtons = new List<DrawItem>();
        DrawItem btnAll = new DrawItem();
        DrawItem btnDay = new DrawItem();
        DrawItem btnNight = new DrawItem();

        public TsToolTipPanel()
        {
            InitializeComponent();
            Init();
        }

        public void Init()
        {
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Resets the displayed values to an empty NativeTimeSale, syncs the button states with the
        /// ViewModel and recomputes through UpdateInfo. Refresh then repaints immediately instead
        /// of waiting. UpdateInfo reads ViewModel members, so ViewModel must be set first.
        /// </summary>
        public void RefreshData(string codeIdTip)
        {
            CodeIdtip = string.Empty;
            TimeSaleData = new NativeTimeSale();
            fluction = 0;
            fluctionSpread = 0;

            CodeIdtip = codeIdTip;
            SelectedIntradayType();

            UpdateInfo(TimeSaleData);

            Refresh();
        }
        
        /// <summary>
        /// Every button is tested, and when several overlap the point the last one in the list
        /// wins. Only a hit sets the other buttons to Normal and raises the hit one, which leaves
        /// it in Press. A miss changes no state but still repaints.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            DrawItem downItem = null;
            List<DrawItem> otherItems = new List<DrawItem>();
            foreach (DrawItem btn in PanelButtons)
            {
                if (btn.PtInBound(e.Location))
                {
                    downItem = btn;
                }
                else
                {
                    otherItems.Add(btn);
                }
            }

            if (downItem != null)
            {
                foreach (DrawItem tmp in otherItems)
                {
                    tmp.State = ButtonState.Normal;
                }

                downItem.RaiseButtonClick(e);
            }

            Invalidate();
        }
        
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Entering and leaving only repaint; no button is set to Hover here.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Invalidate();
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            PanelBtnClickEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// Mirrors ViewModel.SelectedIntradayType onto the three buttons so that exactly one is in
        /// Press. An unlisted value or a missing ViewModel leaves the states unchanged, and nothing
        /// is repainted here.
        /// </summary>
        public void SelectedIntradayType()
        {
            if (ViewModel == null)
                return;

            switch (ViewModel.SelectedIntradayType)
            {
                case IntradayEnum.ALL:
                    btnAll.State = ButtonState.Press;
                    btnDay.State = ButtonState.Normal;
                    btnNight.State = ButtonState.Normal;
                    break;
                case IntradayEnum.DAY:
                    btnAll.State = ButtonState.Normal;
                    btnDay.State = ButtonState.Press;
                    btnNight.State = ButtonState.Normal;
                    break;
                case IntradayEnum.NIGHT:
                    btnAll.State = ButtonState.Normal;
                    btnDay.State = ButtonState.Normal;
                    btnNight.State = ButtonState.Press;
                    break;
                default:
                    break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ViewModel == null || ViewModel.IsCleaned || TimeSaleData == null)
                return;

            DrawTipText(e.Graphics);
            DrawButton(e.Graphics);
            // The separator sits at a DPI-scaled 19 and spans the full display width. It is drawn
            // after the text and the buttons, so it lies on top of them.
            int hLineY = Win32Helper.DpiH(19);
            e.Graphics.DrawLine(hLinePen, 0, hLineY, DisplayRectangle.Width, hLineY);
        }

        /// <summary>
        /// Replaces the current sample, then recomputes the change values and picks colours. Prices
        /// go through TickToColor with the tick entity, and the change values go through
        /// DataToColor after conversion to double. Invalidate only queues the repaint.
        /// </summary>
        public void UpdateInfo(NativeTimeSale updateTimeSale)
        {
            TimeSaleData = updateTimeSale;
            fluction = CommonHelper.GetFluction(ViewModel.CurCodeID, TimeSaleData.price, ViewModel.CenterPrice, ViewModel.CenterPrice, ViewModel.CenterPrice, SysGlobals.GlSysSettings.SysTradeSettings.CenterValueType);
            fluctionSpread = CommonHelper.GetFluctionSpread(ViewModel.CurCodeID, TimeSaleData.price, ViewModel.CenterPrice, ViewModel.CenterPrice, ViewModel.CenterPrice, SysGlobals.GlSysSettings.SysTradeSettings.CenterValueType);
            foreColorPriceVal = CommonHelper.TickToColor(TimeSaleData.price, TickEntity, false, false, true);
            foreColorAvgPriceVal = CommonHelper.TickToColor(TimeSaleData.avgPrice, TickEntity, false, false, true);
            foreColorFluctuationVal = CommonHelper.DataToColor(Convert.ToDouble(fluction), false);
            foreColorFluctuationSpreadVal = CommonHelper.DataToColor(Convert.ToDouble(fluctionSpread), false);

            Invalidate();
        }

        /// <summary>
        /// Lays out one row from left to right, with a running x position that starts at a scaled
        /// 2. Each label after the code advances x by the width of the two-character price label.
        /// The price, average and centre values each advance by the width of the centre price text
        /// plus a scaled 10, so those columns stay put as prices change. The change and
        /// change-ratio values advance by their own measured widths.
        /// </summary>
        private void DrawTipText(Graphics g)
        {
            string strCodeId = this.CodeIdtip + CodeMarkHelper.GetMarkStarStr(this.ViewModel.CurCodeID.id) + " " + this.ViewModel.CodeIDSeq;
            string strPrice = CommonHelper.FormatNumberString(TimeSaleData.price, this.ViewModel.CurCodeID);
            string strAvgPrice = CommonHelper.FormatNumberString(TimeSaleData.avgPrice, this.ViewModel.CurCodeID);
            string fluctionStr = CommonHelper.FormatNumberString(this.fluction, this.ViewModel.CurCodeID);
            // P formats as a percentage scaled by 100 in the current culture, so 0.0123 becomes
            // 1.23 with a percent sign.
            string fluctionSpreadStr = this.fluctionSpread.ToString("P");
            string centerPriceStr = CommonHelper.FormatNumberString(ViewModel.CenterPrice, this.ViewModel.CurCodeID);

            int curlocX = Win32Helper.GetDpiAwareX(2);
            int offsetMarginX = Win32Helper.GetDpiAwareX(10);
            int curlocy = 0;
            int strCodeIdWidth = 0;
            Font drawFont = new Font(NormalCommon.AppFontFamily, 9, FontStyle.Regular, GraphicsUnit.Point, 134);
            Point ptCodeTip = Win32Helper.DpiPt(curlocX, curlocy);

            SizeF szF = g.MeasureString(strCodeId, drawFont);
            strCodeIdWidth = (int)szF.Width;
            using (SolidBrush bruhsForeColorCodeTip = new SolidBrush(foreColorCodeTip))
            {
                g.DrawString(strCodeId, drawFont, bruhsForeColorCodeTip, ptCodeTip);
            }
            // Example with a scaled start of 2, a margin of 10 and code text 80 wide: the price
            // label is drawn at x 92.
            curlocX = curlocX + offsetMarginX + strCodeIdWidth;
            int stringPriceWidth = (int)g.MeasureString("现价", drawFont).Width;
            int priceValueWidth = (int)g.MeasureString(centerPriceStr, drawFont).Width;
            using (SolidBrush bruhsForeColorPrice = new SolidBrush(foreColorPrice))
            {
                g.DrawString("现价", drawFont, bruhsForeColorPrice, curlocX, curlocy);
            }
            curlocX = curlocX + stringPriceWidth;
            using (SolidBrush bruhsForeColorPriceVal = new SolidBrush(foreColorPriceVal))
            {
                g.DrawString(strPrice, drawFont, bruhsForeColorPriceVal, curlocX, curlocy);
            }
            curlocX = curlocX + offsetMarginX + priceValueWidth;
            using (SolidBrush bruhsForeColorAvgPrice = new SolidBrush(foreColorAvgPrice))
            {
                g.DrawString("均价", drawFont, bruhsForeColorAvgPrice, curlocX, curlocy);
            }
            curlocX = curlocX + stringPriceWidth;
            using (SolidBrush bruhsForeColorAvgPriceVal = new SolidBrush(foreColorAvgPriceVal))
            {
                g.DrawString(strAvgPrice, drawFont, bruhsForeColorAvgPriceVal, curlocX, curlocy);
            }
            curlocX = curlocX + offsetMarginX + priceValueWidth;

            using (SolidBrush brushForeColorAvgPrice = new SolidBrush(foreColorAvgPrice))
            {
                g.DrawString("中线", drawFont, brushForeColorAvgPrice, curlocX, curlocy);
                curlocX = curlocX + stringPriceWidth;
                g.DrawString(centerPriceStr, drawFont, brushForeColorAvgPrice, curlocX, curlocy);
                curlocX = curlocX + offsetMarginX + priceValueWidth;
            }

            using (SolidBrush Brush = new SolidBrush(foreColorFluctuation))
            {
                g.DrawString("涨跌", drawFont, Brush, curlocX, curlocy);
            }
            curlocX = curlocX + stringPriceWidth;
            using (SolidBrush Brush = new SolidBrush(foreColorFluctuationVal))
            {
                g.DrawString(fluctionStr, drawFont, Brush, curlocX, curlocy);
            }
            priceValueWidth = (int)g.MeasureString(fluctionStr, drawFont).Width;
            curlocX = curlocX + offsetMarginX + priceValueWidth;

            using (SolidBrush brushForeColorFluctuationSpread = new SolidBrush(foreColorFluctuationSpread))
            {
                g.DrawString("涨跌%", drawFont, brushForeColorFluctuationSpread, curlocX, curlocy);
            }
            // This label is longer than the two-character ones, so it is measured on its own
            // before x moves on.
            stringPriceWidth = (int)g.MeasureString("涨跌%", drawFont).Width;
            curlocX = curlocX + stringPriceWidth;
            using (SolidBrush brushForeColorFluctuationSpreadVal = new SolidBrush(foreColorFluctuationSpreadVal))
            {
                g.DrawString(fluctionSpreadStr, drawFont, brushForeColorFluctuationSpreadVal, curlocX, curlocy);
            }
            priceValueWidth = (int)g.MeasureString(fluctionSpreadStr, drawFont).Width;
            curlocX = curlocX + offsetMarginX + priceValueWidth;
            // In history mode, the model's DateCaption is appended at the end of the row in the
            // code colour.
            if (ViewModel.IsHistory)
            {
                using(SolidBrush brushForeColorFluctuationSpreadVal = new SolidBrush(foreColorCodeTip))
                {
                    g.DrawString(ViewModel.DateCaption, drawFont, brushForeColorFluctuationSpreadVal, curlocX, curlocy);
                }

            }
            // The font is created on every paint and disposed here.
            drawFont.Dispose();
        }
        private void DrawButton(Graphics g)
        {
            if (PanelButtons == null)
                return;

            foreach (DrawItem btn in PanelButtons)
            {
                btn.Draw(g);
            }
        }
        /// <summary>
        /// The white theme uses dark grey for the labels and every other theme uses white. Value
        /// colours are left as they are, and nothing is repainted here, so the change appears on
        /// the next paint.
        /// </summary>
        public void SetTheme(ThemeType themeType)
        {
            Color foreColor = Color.White;
            if (themeType == ThemeType.White)
            {
                foreColor = Color.FromArgb(51, 51, 51);

            }
            else
            {
                foreColor = Color.White;
            }

            foreColorCodeTip = foreColor;
            foreColorAvgPrice = foreColor;
            foreColorPrice = foreColor;
            foreColorFluctuation = foreColor;
            foreColorFluctuationSpread = foreColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components = null;
        #region 组件设计器生成的代码

        /// <summary>
        /// Also switches the control to DPI auto-scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
        #endregion
    }
}
