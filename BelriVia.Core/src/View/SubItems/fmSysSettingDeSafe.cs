/*
 * Implements the lock dialog as a single shared form that the black cover form positions with Init
 * and shows modally with ShowIt. A password matching the current user's, or a QR scan by the bound
 * WeChat account, calls setOk. setOk re-enables the main window, closes the owner cover and hides
 * the dialog. Wrong passwords and close attempts only minimise the dialog and the main window;
 * closing is refused while isOk is false, unless the main form itself is closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using CyvaNix.Common;

namespace BelriVia.Core.View.SubItems
{
    public class fmSysSettingDeSafe : Form
    {
        /// <summary>
        /// Created once, when the type is first used, so the account label shows the user who was
        /// current at that moment.
        /// </summary>
        private static fmSysSettingDeSafe instance = new fmSysSettingDeSafe();
        public static fmSysSettingDeSafe Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True means unlocked. Init sets it to false, and only setOk or a main-form shutdown sets
        /// it back, which lets FormClosing cancel any other close.
        /// </summary>
        private bool isOk = true;
        bool WindowIsShow = false;

        /// <summary>
        /// Mirrors the QR button's visibility, which starts visible in the designer. Init compares
        /// against it so the form height changes only when visibility actually flips.
        /// </summary>
        bool m_isShowBtQr = true;
        /// <summary>
        /// When true, the next OnShown minimises the dialog right after the simulated click. setOk
        /// sets it again after each unlock.
        /// </summary>
        bool firstShow = true;

        private IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox txtPwd;
        private Button btOK;
        private Button btCancel;
        private Label lbUserCode;
        private Panel panel1;
        private Button btShowQr;

        public fmSysSettingDeSafe()
        {
            InitializeComponent();

            this.ShowIcon = true;
            Icon = ImageConsts.SystemIcon;

            lbUserCode.Text = "账户( " + SysGlobals.CurrentUser?.UserName + " )";

            ControlAppearance.ControlAutoSize(this);
        }

        public void Init(Point _point)
        {
            Location = _point;
            isOk = false;
            WindowIsShow = true;
            // Binding type 2 decides whether the QR button is offered. When the button is hidden,
            // the form shrinks by the button's height, and it grows back when the button is shown
            // again.
            bool has = DefineHelper.Instance.BindInfo.IsTypeBinded(2);
            if (has != m_isShowBtQr)
            {
                btShowQr.Visible = m_isShowBtQr = has;
                if (has)
                {
                    this.Height += btShowQr.Height;
                }
                else
                {
                    this.Height -= btShowQr.Height;
                }
            }
        }

        public void ShowIt(IWin32Window _owner)
        {
            this.ShowDialog(_owner);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            txtPwd.Focus();
            //模拟鼠标在窗口左上角移动并单击
            Point pot = Location;
            pot.Offset(1, 1);
            Rectangle rect = Screen.GetWorkingArea(this);
            // mouse_event's absolute mode expects coordinates scaled to 0-65535. For example,
            // X=961 on a 1920-wide working area gives 961*65535/1920 = 32801.
            int a = pot.X * 65535 / rect.Width;
            int b = pot.Y * 65535 / rect.Height;
            Win32Helper.mouse_event(Win32Helper.MouseEventFlag.Move | Win32Helper.MouseEventFlag.LeftDown | Win32Helper.MouseEventFlag.LeftUp | Win32Helper.MouseEventFlag.Absolute, a, b, 0, UIntPtr.Zero);
            if(firstShow)
            {
                WindowState = FormWindowState.Minimized;
            }
            firstShow = false;
        }

        /// <summary>
        /// WindowIsShow guards against a second call, which would touch the owner again. The owner
        /// is re-enabled and hidden before the dialog itself is hidden.
        /// </summary>
        public void HideTheWindow()
        {
            if (WindowIsShow)
            {
                WindowIsShow = false;
                Owner.Enabled = true;
                Owner.Hide();
                this.Hide();
            }
        }
        public bool IsOk()
        {
            return isOk;
        }

        /// <summary>
        /// 验证登录密码并解锁
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            // A mismatch is handled exactly like Cancel: the field is cleared and both windows are
            // minimised.
            if (txtPwd.Text.Equals(SysGlobals.CurrentUser.GetPwdToCore()))
            {
                setOk();
            }
            else
            {
                btCancel_Click(sender, e);
            }
        }

        private void setOk()
        {
            txtPwd.Text = "";
            isOk = true;
            AppHelper.CMainForm.SetWindowEnable(true);
            Owner.Enabled = true;
            // The owner is detached before it closes, so closing the cover does not also close
            // this dialog. Hiding the dialog afterwards lets ShowIt return to the cover.
            var p = Owner;
            Owner = null;
            p.Close();
            AppHelper.CMainForm.RestartoSafeCheck();
            this.Hide();
            firstShow = true;
        }
        /// <summary>
        /// 取消解锁并最小化
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            txtPwd.Text = "";
            WindowState = FormWindowState.Minimized;
            AppHelper.CMainForm.SetWindowState(FormWindowState.Minimized);
        }

        private void fmSysSettingDeSafe_FormClosing(object sender, FormClosingEventArgs e)
        {
            // During application shutdown, the dialog marks itself unlocked and releases its
            // owner, so the isOk check below does not block the close.
            if (AppHelper.MainForm.IsClosing())
            {
                isOk = true;
                AppHelper.CMainForm.SetWindowEnable(true);
                var p = Owner;
                if (p != null)
                {
                    p.Enabled = true;
                    Owner = null;
                    p.Close();
                }
                else
                {
                    Owner = null;
                }
            }
            // An ordinary close attempt while still locked is cancelled and treated as Cancel.
            if (!isOk)
            {
                e.Cancel = true;
                this.btCancel_Click(sender, e);
            }
        }

        private void btShowQr_Click(object sender, EventArgs e)
        {
            // Returns without a QR prompt when no type-2 social ID is bound. After the prompt, an
            // empty unionid, meaning the scan was dismissed or failed, also leaves the form
            // locked.
            string weixin = DefineHelper.Instance.BindInfo.GetBindSocial(2);
            if (string.IsNullOrEmpty(weixin))
            {
                return;
            }
            var control = new BelriVia.Core.View.Bind.QrCodeUC(false, false);
            FormHelper.DialogUserControl(control, new FormOptions("请登录绑定的微信以解锁", control.Size, true, this));

            BelriVia.Core.View.Bind.QrCodeUC.QrStatuResponseInfo osRes = control.QrInfo;
            if (string.IsNullOrEmpty(osRes?.unionid))
            {
                return;
            }
            // Only a unionid exactly equal to the bound ID unlocks; any other account gets a
            // warning and the form stays locked.
            if (!osRes.unionid.Equals(weixin))
            {
                MessageBox.Show("该微信与当前绑定的微信不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            setOk();//解锁成功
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
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtPwd = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.lbUserCode = new Label();
            this.panel1 = new Panel();
            this.btShowQr = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(293, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "软件正处于保护模式，请输入您的登录密码激活程序。";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(14, 43);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "登录密码：";
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new Point(76, 37);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new Size(220, 21);
            this.txtPwd.TabIndex = 4;
            // 
            // btOK
            // 
            this.btOK.Location = new Point(135, 70);
            this.btOK.Name = "btOK";
            this.btOK.Size = new Size(75, 21);
            this.btOK.TabIndex = 5;
            this.btOK.Text = "确定";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new Point(221, 70);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(75, 21);
            this.btCancel.TabIndex = 6;
            this.btCancel.Text = "取消";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // lbUserCode
            // 
            this.lbUserCode.Dock = DockStyle.Fill;
            this.lbUserCode.Location = new Point(0, 0);
            this.lbUserCode.Name = "lbUserCode";
            this.lbUserCode.Size = new Size(121, 48);
            this.lbUserCode.TabIndex = 7;
            this.lbUserCode.Text = "账户()";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbUserCode);
            this.panel1.Location = new Point(12, 70);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(121, 48);
            this.panel1.TabIndex = 8;
            // 
            // btShowQr
            // 
            this.btShowQr.Location = new Point(135, 95);
            this.btShowQr.Name = "btShowQr";
            this.btShowQr.Size = new Size(161, 23);
            this.btShowQr.TabIndex = 9;
            this.btShowQr.Text = "微信扫码解锁";
            this.btShowQr.UseVisualStyleBackColor = true;
            this.btShowQr.Click += new EventHandler(this.btShowQr_Click);
            // 
            // fmSysSettingDeSafe
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(310, 122);
            this.Controls.Add(this.btShowQr);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.txtPwd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmSysSettingDeSafe";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "双击解锁";
            this.FormClosing += new FormClosingEventHandler(this.fmSysSettingDeSafe_FormClosing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
