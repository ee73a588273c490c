/*
 * Shows crosshair information in a small captioned, semi-transparent tool window with a borderless
 * CrossHairForm laid over it. Moving, resizing or hiding the window copies its location, size and
 * visibility onto that form. The form's view model asks for refreshes through
 * ActionRefreshCrossHair, which only sets a flag; a 200 ms timer started in OnLoad then updates
 * the title and redraws at most once per tick. Non-client messages are intercepted for a
 * pass-through toggle and frame clicks, key presses go to the owner control, and theme messages
 * recolour both forms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SELREREX.TradeChart;
using LanroVik;
using LanroVik.Forms;
using CyvaNix.Common;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using CyvaNix.Log;
using BriviVik.Common;
using BriviVik.Base;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class CrossHairWindow : SingleFormBase
    {
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCRBUTTONDBLCLK = 0x00A6;
        private const int WM_KEYDOWN = 0x0100;
        /// <summary>
        /// Pass-through mode, toggled by a right double-click on the non-client area. While it is
        /// true, left clicks on the non-client area are raised again as CrossHairWindowMouseEvent.
        /// </summary>
        private bool isThrough = false;
        private System.ComponentModel.IContainer components;
        private CrossHairForm crossHairForm;
        /// <summary>
        /// Set by each refresh request and cleared by the timer, so many requests between two ticks
        /// cause a single RefreshData.
        /// </summary>
        private bool refreshRequired;
        /// <summary>
        /// Once true, later exceptions are no longer logged, so only the first one reaches the log.
        /// </summary>
        private bool isHandleException = false;
        public delegate void MouseDelegate(object sender, MouseEventArgs e);

        public bool IsLockPosition = false;
        CustomCaptionButton lockButton = new CustomCaptionButton();

        public event MouseDelegate CrossHairWindowMouseEvent;

        public CrossHairViewModel ViewModel
        {
            get
            {
                return crossHairForm.ViewModel;
            }
        }

        public int CurChartHashCode { get; set; }

        /// <summary>
        /// Polling timer; 200 ms is the longest wait between a refresh request and its redraw.
        /// </summary>
        Timer timer = new Timer() { Interval = 200 };
        Color backColor = System.Drawing.Color.Black;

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
            this.Opacity = 0.75d;
            this.ShowInTaskbar = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.Text = "信息提示";
            this.ResumeLayout(false);
            this.Icon = BriviVik.Common.ImageConsts.SystemIcon;
        }

        private void Init()
        {
            // The title height is scaled for DPI and copied to CrossHairForm, which covers the
            // whole window, so both agree on where the caption ends.
            this.TitleHeight = Win32Helper.GetDpiAwareY(25);
            this.TitleColor = Color.White;
            this.TitleBackColor = Color.FromArgb(30, 80, 120);
            this.BorderBrush = new SolidBrush(Color.FromArgb(120, 120, 120));
            this.InitCaptionButtons();
            this.RegisterThemeMsg();

            crossHairForm = new CrossHairForm(this);
            crossHairForm.TitleHeight = this.TitleHeight;
            crossHairForm.FormBorderStyle = FormBorderStyle.None;
            // The view model comes from crossHairForm, so this hook can only be attached after the
            // form is built.
            ViewModel.ActionRefreshCrossHair += RefreshCrossHair;
        }

        private void InitCaptionButtons()
        {
            // Keeps only the first caption button and then appends the lock button; with three
            // buttons, indexes 1 and 2 are removed.
            while (this.CaptionButtons.Count > 1)
            {
                this.CaptionButtons.RemoveAt(1);
            }

            this.lockButton.Key = nameof(lockButton);
            this.lockButton.NormalState = Resources.LockWhiteOpen;
            this.lockButton.Margin = new Padding(0, 0, 1, 1);
            this.lockButton.Size = Win32Helper.DpiSize(25, 25);
            this.lockButton.Visible = true;
            this.lockButton.Click += this.BtnLock_Click;
            this.CaptionButtons.Add(this.lockButton);
        }

        #region 辅助方法

        private void HandleException(Exception ex)
        {
            if (isHandleException)
                return;

            isHandleException = true;
            Logger.Info(ex.ToString());
        }

        #endregion

        #region 事件处理函数


        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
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
        
        /// <summary>
        /// Copies the view model's code name into both titles, then recalculates the form size from
        /// this window and repaints it. The form steps are skipped once the form is disposed.
        /// </summary>
        private void RefreshData()
        {
            this.Text = ViewModel.CodeName;
            if (this.crossHairForm != null && !this.crossHairForm.IsDisposed)
            {
                this.crossHairForm.Text = this.Text;
                this.crossHairForm.ReCalcFormSize(this);
                this.crossHairForm.Invalidate();
            }
        }


        private void RefreshCrossHair()
        {
            this.refreshRequired = true;
        }

        #endregion
        


        private void BtnLock_Click(object sender, EventArgs e)
        {
            // Toggles the lock flag, swaps the icon between the closed and open lock images, and
            // repaints the frame so the new icon shows.
            IsLockPosition = !IsLockPosition;
            this.lockButton.NormalState = IsLockPosition ? Resources.LockWhite : Resources.LockWhiteOpen;
            InvalidateWindow();
        }

        /// <summary>
        /// Keeps the companion form exactly over this window. Only a size change passes
        /// invalidate=true. That repaints the form and, when another control has focus, brings the
        /// form to the front and then gives focus back to that control.
        /// </summary>
        private void ResetCroshairForm(bool invalidate = false)
        {
            if (this.crossHairForm != null && !this.crossHairForm.IsDisposed)
            {
                this.crossHairForm.Location = this.Location;
                this.crossHairForm.Size = this.Size;
                if (this.crossHairForm.Visible != this.Visible)
                {
                    this.crossHairForm.Visible = this.Visible;
                }

                if (this.Visible && invalidate)
                {
                    this.crossHairForm.Invalidate();
                    var focusedControl = ControlExtensions.GetFocusedControl();
                    if (focusedControl != null && focusedControl != this)
                    {
                        this.crossHairForm.BringToFront();
                        focusedControl.Focus();
                    }
                }

            }
        }

        public void HandleKeyDownEvent(Message msg)
        {
            if (this.ownerControl != null)
            {
                this.ownerControl.Focus();
                // Gives focus to the owner control and resends the key message with its original
                // parameters, so keys pressed in this window act on the owner.
                NativeMethods.SendMessage(this.ownerControl.Handle, msg.Msg, msg.WParam, msg.LParam);
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Applies the current system theme before the companion form is shown.
            this.SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
            this.crossHairForm.Show();
            // The timer starts only after load. Refresh requests made before this stay in
            // refreshRequired and are handled by the first tick.
            this.timer.Tick += Timer_Tick;
            this.timer.Start();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCLBUTTONDOWN:
                    // LParam packs screen coordinates, with X in the low 16 bits and Y in the high
                    // 16 bits, and the Point(int) constructor splits them. Subtracting the window
                    // location gives window-relative values: a window at (100, 50) and a click at
                    // (130, 60) give (30, 10).
                    Point wmPoint = new Point(unchecked((int)m.LParam.ToInt64()));
                    Point managerPoint = new Point(wmPoint.X - this.Location.X, wmPoint.Y - this.Location.Y);
                    var eventArgs = new MouseEventArgs(MouseButtons.None, 1, managerPoint.X, managerPoint.Y, 0);

                    if (isThrough)
                    {
                        this.CrossHairWindowMouseEvent?.Invoke(this, eventArgs);
                    }
                    // Default handling runs whether or not the event was raised, so dragging by
                    // the caption still works. DefWndProc skips the base class's WndProc for this
                    // message.
                    this.DefWndProc(ref m);
                    break;

                case WM_NCRBUTTONDBLCLK:
                    // The double-click only toggles pass-through mode and gets no default
                    // handling.
                    this.isThrough = !this.isThrough;
                    break;

                case WM_KEYDOWN:
                    // Key presses are sent on to the owner control instead of being handled by the
                    // base class.
                    HandleKeyDownEvent(m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }

        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (this.crossHairForm != null && !this.crossHairForm.IsDisposed)
            {
                // Wheel input is handed to the companion form.
                this.crossHairForm.CrossHairWindowMouseWheel(e);
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Location and visibility changes only reposition or show the form; only a size change
            // also repaints it.
            ResetCroshairForm();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResetCroshairForm(true);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            ResetCroshairForm();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is not in components, so it is stopped and disposed here on its own. The
            // theme registration is removed after base disposal.
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer.Dispose();
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);

            UnRegisterThemeMsg();
        }
        #region 主题设置实现

        private void RegisterThemeMsg()
        {
            Messenger.Default.Register<ThemeType>(
                this,
                MessageIDs.ThemeSettingChanged,
                SetTheme);
        }

        private void UnRegisterThemeMsg()
        {
            Messenger.Default.Unregister<ThemeType>(
                this,
                MessageIDs.ThemeSettingChanged);
        }

        public void SetTheme(ThemeType themeType)
        {
            // The White theme uses a white background; every other theme uses black.
            if (themeType == ThemeType.White)
            {
                backColor = Color.White;
            }
            else
            {
                backColor = Color.Black;
            }
            this.BackColor = backColor;
            this.crossHairForm.BackColor = backColor;
            // The form's transparency key equals its background colour, so its unpainted
            // background is see-through and this window shows beneath it.
            this.crossHairForm.TransparencyKey = backColor;
            this.crossHairForm.SetTheme(themeType);
        }
        #endregion
    }
}
