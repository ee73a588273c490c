/*
 * Covers the main window with a borderless black form and hosts the password-unlock dialog over
 * it. Construction copies the main window's bounds, restoring the window first if it is minimised.
 * Once shown, the form posts a call that centres the singleton dialog, minimises and disables the
 * main window, and runs the dialog modally with this form as owner. A successful unlock closes
 * this form. Every resize re-matches the main window's state and re-centres the dialog through
 * Init.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using BriviVik.Common;
using CyvaNix.Common;
using System.Drawing;

namespace BelriVia.Core.View.SubItems
{
    public class fmSysSettingBlackForm : Form
    {
        /// <summary>
        /// Stays false until the constructor finishes, so the resizes made by InitializeComponent
        /// and the constructor skip OnSizeChanged's matching logic.
        /// </summary>
        private bool isInited = false;
        private IContainer components = null;

        public fmSysSettingBlackForm()
        {
            InitializeComponent();

            this.ShowIcon = true;
            Icon = ImageConsts.SystemIcon;

            // A minimised main window has no usable bounds. The window is restored to its last
            // state, and its NormalBounds, read before the restore, give the cover's rectangle.
            if (AppHelper.CMainForm.GetWindowState() == FormWindowState.Minimized)
            {
                Rectangle rect = AppHelper.CMainForm.NormalBounds;
                AppHelper.CMainForm.SetWindowState(AppHelper.CMainForm.LastWindowState);
                this.Location = rect.Location;
                this.Size = new Size(rect.Width, rect.Height);
            }
            else
            {
                Form owner = AppHelper.MainForm;
                this.Location = new Point(owner.Location.X, owner.Location.Y);
                this.Size = new Size(owner.Bounds.Width, owner.Bounds.Height);
            }
            isInited = true;
           
        }

        private void fmSysSettingBlackForm_Shown(object sender, EventArgs e)
        {
            // Mono raises Shown before this form's modal loop runs: the unlock dialog is shown from within the loop, as
            // on Windows, so that closing this form when the dialog unlocks ends it.
            BeginInvoke(new Action(ShowUnlockDialog));
        }

        private void ShowUnlockDialog()
        {
            Point point = new Point();
            point = new Point();
            // This centres the dialog on the cover. For example, a cover at (0,0) sized 1920x1040
            // and a dialog 326x161 give (797,439).
            point.X = this.Location.X + (this.Width - fmSysSettingDeSafe.Instance.Width) / 2;
            point.Y = this.Location.Y + (this.Height - fmSysSettingDeSafe.Instance.Height) / 2;
            Rectangle rect = Screen.GetWorkingArea(this);
            // If the centred point fails any of these bounds checks against the working area, the
            // dialog is centred on the working area instead.
            if ((point.X + fmSysSettingDeSafe.Instance.Width) > rect.Width ||
                point.Y + fmSysSettingDeSafe.Instance.Height > rect.Height || point.X < rect.Location.X || point.Y < rect.Location.Y)
            {
                point.X = rect.Location.X + (rect.Width - fmSysSettingDeSafe.Instance.Width) / 2;
                point.Y = rect.Location.Y + (rect.Height - fmSysSettingDeSafe.Instance.Height) / 2;
            }
            fmSysSettingDeSafe.Instance.Init(point);

            // The main window is minimised and disabled before the modal call, because ShowIt
            // blocks until the dialog is hidden or closed.
            AppHelper.CMainForm.SetWindowState(FormWindowState.Minimized);
            AppHelper.CMainForm.SetWindowEnable(false);
            fmSysSettingDeSafe.Instance.ShowIt(this);
            // Mono drops the close the unlocked dialog asked for while its own loop ran: it is done now.
            if (fmSysSettingDeSafe.Instance.IsOk() && Visible)
            {
                Close();
            }

        }
        /// <summary>
        /// This follows the main window's state, so the cover fills the working area when the main
        /// window is maximised, or takes the main window's bounds otherwise.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (isInited == false) return;
            FormWindowState state = AppHelper.CMainForm.GetWindowState();
            if (state == FormWindowState.Maximized)
            {
                Rectangle rect = Screen.GetWorkingArea(AppHelper.MainForm);
                this.Location = new Point(rect.X, rect.Y);
                this.Size = new Size(rect.Width, rect.Height);
            }
            else if (state == FormWindowState.Minimized)
            {
                Rectangle rect = AppHelper.CMainForm.NormalBounds;
                AppHelper.CMainForm.SetWindowState(AppHelper.CMainForm.LastWindowState);
                this.Location = rect.Location;
                this.Size = new Size(rect.Width, rect.Height);
            }
            else
            {
                Form owner = AppHelper.MainForm;
                this.Location = new Point(owner.Location.X, owner.Location.Y);
                // In the normal state the cover never shrinks: each dimension keeps the larger of
                // its current size and the main window's size.
                this.Size = new Size(Math.Max(this.Size.Width, owner.Bounds.Width), Math.Max(this.Size.Height, owner.Bounds.Height));
            }
            Point point = new Point();
            point.X = this.Location.X + (this.Width - fmSysSettingDeSafe.Instance.Width) / 2;
            point.Y = this.Location.Y + (this.Height - fmSysSettingDeSafe.Instance.Height) / 2;
            // Init also resets the dialog's isOk to false and marks it shown, so every resize
            // re-arms the lock.
            fmSysSettingDeSafe.Instance.Init(point);
            base.OnSizeChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // fmSysSettingBlackForm
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(284, 261);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "fmSysSettingBlackForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "fmSysSettingBlackForm";
            this.Shown += new EventHandler(this.fmSysSettingBlackForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
