/*
 * Hosts an embedded browser on a fixed start page and watches its traffic to capture three parts
 * of a login: a user name from a request, a cookie from a network response and an account from a
 * loaded page. Each browser event hands its data to a Crawler helper. Once all three parts are
 * present, UserLoginSucceed is raised once with them, the browser events are detached, the browser
 * engine is finalized and the host form closes. ShowDialog places the control in a modal form
 * whose Closing event is hooked in OnLoad. The title handler keeps that form's caption in step
 * with the page title.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    using System;
    using System.Windows.Forms;
    using CyvaNix.Log;
    using MB;
    using System.Net;
    using System.ComponentModel;

    public class BrowserUC : UserControl
    {
        MbWebView browser;
        readonly string titleTail;
        Form form;
        string userName;
        string account;
        Cookie cookie;
        /// <summary>
        /// Set after the event has been raised, so later account responses cannot raise it a second
        /// time.
        /// </summary>
        bool raisedLoginSucceed;       
        bool cleaned;
        /// <summary>
        /// Limits the held-back close in Form_Closing to one time, so a second close attempt always
        /// goes through.
        /// </summary>
        bool closeHeldBack;
        IContainer components;
        /// <summary>
        /// titleTail is appended after the page title in the form caption.
        /// </summary>
        internal BrowserUC(string titleTail)
        {
            InitializeComponent();
            this.titleTail = titleTail;
            this.browser = new MbWebView
            {
                Dock = DockStyle.Fill,
                Url = "https://investorservice.cfmmc.com",
            };
            browser.OnTitleChangeCall += Browser_OnTitleChangeCall;
            browser.LoadUrlBegined += Browser_LoadUrlBegined;
            browser.LoadUrlEnded += Browser_LoadUrlEnded;
            browser.NetResponsed += Browser_NetResponsed;
            this.Controls.Add(browser);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Close and the title handler both use this field, and the host form is only reachable
            // once the control has a parent.
            this.form = this.FindForm();
            form.Closing += Form_Closing;
        }
        private void Form_Closing(object sender, CancelEventArgs e)
        {
            // If the user name and cookie are captured but the account is not, the first close is
            // held back. The browser is sent to CompleteDayDoUrl so LoadUrlEnded can pick up the
            // account, and TryRaiseLoginSucceed then closes the form itself.
            if (!closeHeldBack
                && !string.IsNullOrWhiteSpace(userName)
                && cookie != null
                && string.IsNullOrWhiteSpace(account))
            {
                closeHeldBack = true;
                browser.Url = Crawler.CompleteDayDoUrl;
                e.Cancel = true;
            }
        }
        private void Browser_LoadUrlBegined(string url, IntPtr job)
        {
            // When the Crawler extracts nothing, the earlier user name is kept.
            if (Crawler.TryGetUserNameFromLoginBody(url, job, out var userName))
            {
                this.userName = userName;
            }
        }
        private void Browser_LoadUrlEnded(string url, int len, Func<byte[]> dataFunc)
        {
            // This is the only path that raises the login event. A login therefore completes when
            // a page yielding the account loads after the name and cookie are already known.
            if (Crawler.TryAcquireAccountFromResponse(url, dataFunc, out var account))
            {
                this.account = account;
                TryRaiseLoginSucceed();
            }
        }
        /// <summary>
        /// 登录成功事件
        /// </summary>
        internal event EventHandler<UserContext> UserLoginSucceed;
        private void Browser_NetResponsed(string url, IntPtr job)
        {
            // Each cookie the Crawler extracts replaces the previous one.
            if (Crawler.TryAcquireCookieFromResponse(url, job, out var cookie))
            {
                this.cookie = cookie;
            }
        }
        private void TryRaiseLoginSucceed()
        {
            TryRaiseLoginSucceed(true);
        }
        /// <summary>
        /// Whitespace-only name or account values count as missing.
        /// </summary>
        private bool CanRaiseLoginSucceed()
        {
            return !string.IsNullOrWhiteSpace(userName)
                && !string.IsNullOrWhiteSpace(account)
                && cookie != null;
        }
        private void TryRaiseLoginSucceed(bool closeForm)
        {
            if (raisedLoginSucceed || !CanRaiseLoginSucceed())
            {
                return;
            }
            // Handlers run before Clean and Close, so they receive the context while the browser
            // and form are still open.
            UserLoginSucceed?.Invoke(this, new UserContext
            {
                Name = userName,
                Cookie = this.cookie,
                Account = this.account
            });
            Clean();
            if (closeForm)
            {
                // Form_Closing runs again here, but the account is now set, so this close is not
                // held back.
                Close();
                CyvaNix.Log.Logger.Info($"账户：{userName} 登录成功，已自动关闭登录窗口");
            }
            else
            {
                CyvaNix.Log.Logger.Info($"账户：{userName} 登录成功");
            }
            raisedLoginSucceed = true;
        }
        /// <summary>
        /// 清理相关事件
        /// </summary>
        public void Clean()
        {
            // The flag ensures the handlers are detached and the engine finalized at most once,
            // whether Clean is called here or from outside.
            if (cleaned)
            {
                return;
            }
            browser.OnTitleChangeCall -= Browser_OnTitleChangeCall;
            browser.LoadUrlBegined -= Browser_LoadUrlBegined;
            browser.LoadUrlEnded -= Browser_LoadUrlEnded;
            browser.NetResponsed -= Browser_NetResponsed;

            MiniBlinkPinvoke.BlinkBrowserPInvoke.wkeFinalize();
            cleaned = true;
        }
        private void Close()
        {
            this.form.Close();
        }
        /// <summary>
        /// 在模态窗口中打开登录页，窗口标题随网页标题更新
        /// </summary>
        internal DialogResult ShowDialog(string title)
        {
            // The dialog copies the control's current size as its client size before the control
            // is docked to fill it. Disposing the dialog at the end of the using block also
            // disposes this control, because it has been added to the dialog's Controls.
            using (var dialog = new Form { Text = title, ClientSize = this.Size, StartPosition = FormStartPosition.CenterScreen })
            {
                this.Dock = DockStyle.Fill;
                dialog.Controls.Add(this);
                return dialog.ShowDialog();
            }
        }
        private void Browser_OnTitleChangeCall(string title)
        {
            // Trim removes only leading and trailing hyphens and spaces. A page title "- Login - "
            // with tail "Funds" becomes "Login - Funds".
            this.form.Text = title.Trim('-', ' ') + " - " + this.titleTail;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets the 749 by 480 default size that ShowDialog copies into the dialog's client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "BrowserUC";
            this.Size = new System.Drawing.Size(749, 480);
            this.ResumeLayout(false);
        }
    }
}
