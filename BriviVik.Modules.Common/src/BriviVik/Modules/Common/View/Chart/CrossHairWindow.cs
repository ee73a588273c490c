/*
 * A chart crosshair window with a custom title bar and a lock button, which keeps a borderless
 * CrossHairForm overlay in step with its own location, size and visibility. When the view model
 * requests a refresh, only a flag is set, and a 200 ms timer polls it to update the title and
 * redraw the overlay. Key presses move focus to the TradeChart and are forwarded to it, with
 * repeated page keys throttled. SetOwner attaches the window to the owner form, or to its MDI
 * parent, and hides it when that owner is hidden or minimized. Closing can hide the window instead
 * of closing it.
 */
namespace BriviVik.Modules.Common.View.Chart
{
    using BriviVik.Common;
    using BriviVik.Modules.Common.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using LanroVik.Forms;
    using CyvaNix.Log;
    using SELREREX.TradeChart;
    using Win32Helper = CyvaNix.Common.Win32Helper;

    /// <summary>
    /// 十字光标窗体
    /// </summary>
    public class CrossHairWindow : CustomBorderForm
    {
        private const int WM_NCMOUSEMOVE = 0x00A0;

        private IContainer components;
        private CrossHairForm crossHairForm;

        private Keys lastPressKeyCode = Keys.None;
        private DateTime lastPressKeyTime = DateTime.Now;
        private TradeChart tradeChart;

        /// <summary>
        /// The timer is started in OnLoad and stopped only in Dispose. Many refresh requests within
        /// one interval collapse into one redraw.
        /// </summary>
        private Timer timer = new Timer { Interval = 200 };
        private bool refreshRequired = false;

        /// <summary>
        /// Once set, this flag is never cleared, so only the first exception from a timer tick gets
        /// logged.
        /// </summary>
        private bool isHandleException = false;

        /// <summary>
        /// Reads through crossHairForm, so this property can only be used after Init has created
        /// the overlay. Init subscribes to the refresh action only after that point.
        /// </summary>
        public CrossHairViewModel ViewModel { get { return crossHairForm.ViewModel; } }

        /// <summary>
        /// Flipped by the lock button, which also swaps the button image to match. Nothing else in
        /// this class reads it.
        /// </summary>
        public bool IsLockPosition = false;

        public UserControl OwnerChartUC;

        public Form RealOwner;

        /// <summary>
        /// 关闭时是否只隐藏窗口而不真正退出
        /// </summary>
        public bool IsHideWindow { get; set; }

        public int CurChartHashCode{ get; set; }

        public event MouseDelegate CrossHairWindowMouseEvent;

        public delegate void MouseDelegate(object sender, MouseEventArgs e);

        #region 自定义标题栏
        CustomCaptionButton lockButton = new CustomCaptionButton();
        #endregion

        /// <summary>
        /// 十字光标窗体
        /// </summary>
        public CrossHairWindow()
        {
            InitializeComponent();

            Init();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrossHairWindow));
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(300, 200);
            this.DoubleBuffered = true;
            this.BackColor = System.Drawing.Color.Black;
            this.Opacity = 0.75;
            this.ShowInTaskbar = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.Name = "CrossHairWindow";
            this.ResumeLayout(false);

            //设置图标
            Icon = ImageConsts.SystemIcon;
        }

        private void Init()
        {
            this.TitleHeight = (int)(30 * Win32Helper.ScaleY);
            this.TitleColor = Color.White;
            this.TitleBackColor = Color.FromArgb(255, 30, 80, 120);
            this.BorderBrush = new SolidBrush(Color.FromArgb(255, 30, 144, 255));

            InitCaptionButtons();

            //初始化视图
            crossHairForm = new CrossHairForm(this);
            // The overlay copies TitleHeight, so the height must be set before this line.
            crossHairForm.TitleHeight = TitleHeight;
            crossHairForm.FormBorderStyle = FormBorderStyle.None;

            //刷新十字光标
            ViewModel.ActionRefreshCrossHair += RefreshCrossHair;
        }

        private void InitCaptionButtons()
        {
            //只保留第一个按钮
            while (this.CaptionButtons.Count > 1)
            {
                // Always removes index 1, so only the first existing caption button stays before
                // the lock button is added.
                this.CaptionButtons.RemoveAt(1);
            }

            //添加自定义按钮
            lockButton.Key = "lockButton";
            lockButton.NormalState = Resources.LockWhiteOpen;
            lockButton.Margin = new Padding(0, 0, 1, 1);
            lockButton.Size = new Size((int)(25 * Win32Helper.ScaleX), (int)(25 * Win32Helper.ScaleY));
            lockButton.Visible = true;
            lockButton.Click += new System.EventHandler(BtnLock_Click);

            this.CaptionButtons.Add(lockButton);
        }

        private void HandleException(Exception ex)
        {
            if (isHandleException)
            {
                return;
            }
            isHandleException = true;

            Logger.Info(ex.ToString());
        }

        /// <summary>
        /// TICK事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The flag is cleared before the refresh, so a request that arrives during
                // RefreshData is handled on the next tick rather than lost.
                if (refreshRequired)
                {
                    refreshRequired = false;
                    RefreshData();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }


        private void RefreshData()
        {
            //重置标题
            this.Text = this.ViewModel.CodeName;
            if (crossHairForm != null && !crossHairForm.IsDisposed)
            {
                crossHairForm.Text = this.Text;

                crossHairForm.ReCalcFormSize(this);

                // 重绘
                crossHairForm.Invalidate();
            }
        }

        private void RefreshCrossHair()
        {
            refreshRequired = true;
        }

        private void BtnLock_Click(object sender, EventArgs e)
        {
            IsLockPosition = !IsLockPosition;
            lockButton.NormalState = IsLockPosition ? Resources.LockWhite : Resources.LockWhiteOpen;

            //重绘
            InvalidateWindow();
        }

        public void SetOwner(Form owner, UserControl chartUC, TradeChart tradeChart)
        {
            if (owner == null)
            {
                return;
            }

            // RealOwner keeps the form that was passed in. Owner becomes its MDI parent when that
            // form is an MDI child.
            RealOwner = owner;

            if (owner.IsMdiChild)
            {
                owner = owner.MdiParent;
            }

            // Same resolved owner: only the chart reference is updated, so the event handlers are
            // not attached again.
            if (owner == Owner)
            {
                if (this.tradeChart != tradeChart)
                {
                    this.tradeChart = tradeChart;
                }
                return;
            }


            Owner = null;
            Owner = owner;
            this.tradeChart = tradeChart;

            //owner关闭之后，十字光标窗口也隐藏
            owner.VisibleChanged -= OwnerForm_VisibleChanged;
            owner.VisibleChanged += OwnerForm_VisibleChanged;


            if (owner.MdiParent != null)
            {
                //解决最大化时不联动改变大小问题
                owner.MdiParent.SizeChanged -= OwnerForm_VisibleChanged;
                owner.MdiParent.SizeChanged += OwnerForm_VisibleChanged;
            }

            if (chartUC != null)
            {
                OwnerChartUC = chartUC;
            }
        }

        private void OwnerForm_VisibleChanged(object sender, EventArgs e)
        {
            Form owner = sender as Form;
            // && binds tighter than ||, so the window hides either when the owner is hidden and
            // not an MDI child, or whenever the owner is minimized, even if it is still visible.
            if (!owner.Visible && !owner.IsMdiChild || owner.WindowState == FormWindowState.Minimized)
            {
                Hide();
            }
        }

        /// <summary>
        /// Location and size are always copied so the overlay covers this window. Visibility is
        /// only set when it differs. Only a size change passes invalidate, and then focus goes back
        /// to the control that had it once the overlay is brought to the front.
        /// </summary>
        private void ResetCroshairForm(bool invalidate = false)
        {
            if (crossHairForm != null && !crossHairForm.IsDisposed)
            {
                crossHairForm.Location = this.Location;
                crossHairForm.Size = this.Size;

                if (crossHairForm.Visible != this.Visible)
                {
                    crossHairForm.Visible = this.Visible;
                }

                if (this.Visible && invalidate)
                {
                    crossHairForm.Invalidate();

                    //激活焦点
                    Control control = ControlExtensions.GetFocusedControl();
                    if (control != null && control != this)
                    {
                        crossHairForm.BringToFront();
                        control.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// 发送按键事件
        /// </summary>
        /// <param name="e"></param>
        public void HandleKeyDownEvent(KeyEventArgs e)
        {
            //焦点转到主图
            if (tradeChart != null)
            {
                tradeChart.Focus();
            }

            //处理特殊按键：前后翻页
            bool isRepeated;
            // A press counts as repeated when it is the same key as last time, within
            // SysGlobals.KeyRepeatTime.
            if (e.KeyCode == lastPressKeyCode)
            {
                isRepeated = DateTime.Now.Subtract(lastPressKeyTime) < SysGlobals.KeyRepeatTime;
            }
            else
            {
                isRepeated = false;
            }

            // The time is updated even for presses that get dropped. So while Page Up or Page Down
            // is held and the gaps stay under the repeat time, every press after the first is
            // dropped.
            lastPressKeyCode = e.KeyCode;
            lastPressKeyTime = DateTime.Now;

            //限制翻页频率
            if (isRepeated)
            {
                if (e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior)
                {
                    return;
                }
            }


            // Close still goes through OnFormClosing, so with IsHideWindow set, Escape only hides
            // the window.
            if (e.KeyCode == Keys.Escape)
            {
                //Escape键关闭窗口
                Close();
            }
            else
            {
                tradeChart?.RaiseKeyDown(e);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The overlay appears and the timer starts only once this window loads.
            crossHairForm.Show();

            timer.Tick += Timer_Tick;
            timer.Start();
        }


        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCMOUSEMOVE: // 处理非客户区鼠标移动消息
                    {
                        // For this message, LParam holds screen coordinates with x in the low word
                        // and y in the high word. Subtracting Location makes them relative to the
                        // window before they are raised as a mouse event.
                        Point p = new Point(m.LParam.ToInt32());
                        Point mp = new Point(p.X - this.Location.X, p.Y - this.Location.Y);
                        MouseEventArgs mouseEventArgs = new MouseEventArgs(MouseButtons.None, 1, mp.X, mp.Y, 0);

                        //是否需要激活主图
                        CrossHairWindowMouseEvent?.Invoke(this, mouseEventArgs);

                        // The message goes straight to the default window procedure instead of
                        // base.WndProc.
                        base.DefWndProc(ref m);
                        
                    }
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            HandleKeyDownEvent(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (crossHairForm != null && !crossHairForm.IsDisposed)
            {
                crossHairForm.CrossHairWindowMouseWheel(e);
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            //同步
            ResetCroshairForm();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            //同步
            ResetCroshairForm(true);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            //同步
            ResetCroshairForm();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            //只隐藏不退出
            if (IsHideWindow)
            {
                // Owner is cleared and the close is cancelled before the base call, so FormClosing
                // handlers already see Cancel set to true.
                Owner = null;
                e.Cancel = true;
                Hide();
            }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is stopped and released whether or not disposing is true.
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
