/*
 * Implements an abstract WinForms login dialog that signs the user in by account and password, by
 * SMS code, or through a WeChat scan. It feeds every path into a LoginViewModelBase and closes
 * with DialogResult.OK once AppHelper reports that the shared services are ready. OnLoad loads
 * system settings on one worker, and on another it attaches handlers, waits, then binds controls
 * and tries auto-login on the UI thread. Each manual path copies the password into
 * ViewModel.MyUser inside a CheckPass bracket, publishes SysGlobals.CurrentUser, starts the
 * one-time InitMainForm poll, and runs the ViewModel login on a worker, hiding the progress UI on
 * failure unless the app is exiting. Subclasses customise the form through InitOnConstructor,
 * InitViewModel, OnSysSettingReaded and the Add* methods; the real-trade and image-code controls
 * exist only when those Add methods run.
 */
using DevExpress.XtraBars.Alerter;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BelriVia.Core.View.Bind;
using BelriVia.Core.ViewModel.Base;
using LanroVik.Common;

using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Entities.SoftUser;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities.Bind;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Common;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Authen;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BelriVia.Core.View.Base
{
    /// <summary>
    /// InitializeComponent sets FormBorderStyle to None, so dragging goes through
    /// PanelMain_MouseDown on the panel and the logo. buttonClose carries DialogResult.Cancel, so
    /// clicking it ends a modal ShowDialog with Cancel and no handler is needed.
    /// </summary>
    public abstract class LoginFormBase : NoBorderForm, ILoginForm
    {
        #region PrivateFields 

        /// <summary>
        /// Once true it stays true for the life of the form. A failed login followed by a retry
        /// therefore reuses the polling task that is already running instead of starting a second
        /// one.
        /// </summary>
        protected bool isInited = false;
        /// <summary>
        /// Set in OnFormClosing. The InitMainForm polling loop tests it before each 100 ms pass and
        /// stops, so a closed form does not keep polling AppHelper.
        /// </summary>
        protected bool isClose = false;
        /// <summary>
        /// When true, TbUserAutoLogin skips the automatic attempt and UserLogin compares
        /// txtValidCode with validCode.CheckCode. That comparison reads txtValidCode, which exists
        /// only after AddValidCode, so the flag must be paired with that call. Nothing in this
        /// class sets it to true.
        /// </summary>
        protected bool needValid = false;

        bool m_isBinded = false;
        /// <summary>
        /// Built with length 6 and type Number. picValidCode_MouseDoubleClick renders its image,
        /// and UserLogin compares its CheckCode with the typed text.
        /// </summary>
        protected ValidCode validCode = new ValidCode(6, ValidCode.ECodeType.Number);
        /// <summary>
        /// Result of the last successful SMS send. It stays null until then and is overwritten on
        /// each later successful call, with null if the reply carries no result. It is passed on to
        /// loginThirdUser as the SMS data.
        /// </summary>
        SendSmsData m_ssd = null;

        /// <summary>
        /// Built once per instance from the Resource base URL that DefineHelper supplies. InitAd
        /// loads the banner from it, directly or through a proxy.
        /// </summary>
        protected readonly string URL_AD_IMAGE = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.Resource) + "/cms/img/banner/tbqlogin.png";
        /// <summary>
        /// Built from the Official base URL. PictureAd_Click opens it when the banner is clicked.
        /// </summary>
        protected readonly string URL_AD_PAGE = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.Official) + "/dalnotia/login.html";

        #endregion

        #region Controls

        /// <summary>
        /// Stays null unless AddCheckBoxRealTrade has run. hasChkRealTrade tests exactly this, and
        /// each use in this class is guarded by that property or by a null check.
        /// </summary>
        protected CheckBox checkBoxRealTrade;
        /// <summary>
        /// picValidCode and txtValidCode are created only by AddValidCode. hasValidCode tests
        /// picValidCode alone.
        /// </summary>
        protected PictureBox picValidCode;
        protected LanroVik.TextBoxPassword txtValidCode;
        /// <summary>
        /// labelLine and labelLine1 are created only by AddLines.
        /// </summary>
        protected Label labelLine;
        protected Label labelLine1;

        protected System.Windows.Forms.Button buttonClose;
        protected System.Windows.Forms.Label labelIPV6;
        protected System.Windows.Forms.Label labelInfo;
        protected DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBarControl1;
        protected System.Windows.Forms.Label labelVersion;
        protected System.Windows.Forms.Button buttonModifyPwd;
        protected System.Windows.Forms.Button buttonRegister;
        protected System.Windows.Forms.ToolTip toolTip1;
        protected System.Windows.Forms.Button buttonFindPwd;
        protected System.Windows.Forms.Button buttonLoginByQrCode;
        protected LanroVik.ComboBoxEx comboBoxUser;
        protected System.Windows.Forms.Button buttonDelPwd;
        protected LanroVik.TextBoxPassword textBoxPwd;
        protected System.Windows.Forms.CheckBox checkBoxAutoLogin;
        protected System.Windows.Forms.CheckBox checkBoxSavePwd;
        protected LanroVik.Common.TBButton btnOffline;
        protected LanroVik.Common.TBButton buttonLogin;
        protected DevExpress.XtraBars.Alerter.AlertControl alertControl;
        protected System.Windows.Forms.PictureBox pictureAd;
        protected System.Windows.Forms.Button buttonLoginByMsg;
        protected System.Windows.Forms.Button buttonLoginByApp;
        protected System.Windows.Forms.Button buttonLoginByAcc;
        protected System.Windows.Forms.PictureBox pictureLineV;
        protected System.Windows.Forms.PictureBox pictureType;
        protected System.Windows.Forms.PictureBox pictureUser;
        protected System.Windows.Forms.PictureBox picturePwd;
        protected System.Windows.Forms.PictureBox pictureYzm;
        protected System.Windows.Forms.PictureBox pictureLogo;
        protected System.Windows.Forms.Panel panelMain;
        protected System.Windows.Forms.Panel panelMsgLogin;
        protected System.Windows.Forms.ComboBox comboBoxCountry;
        protected LanroVik.TextBoxPassword textBoxPhone;
        protected System.Windows.Forms.Button btnGetMsg;
        protected LanroVik.TextBoxPassword textBoxMsg;
        protected System.Windows.Forms.FlowLayoutPanel flpReadDoc;
        protected System.Windows.Forms.CheckBox checkReadDoc;
        protected System.Windows.Forms.LinkLabel lblPrivate;
        protected System.Windows.Forms.Label lblAnd;
        protected System.Windows.Forms.LinkLabel lblService;

        #endregion

        /// <summary>
        /// Once true it is never reset, so every countdown step and SMS callback still pending
        /// after disposal returns without touching a control.
        /// </summary>
        bool m_isCleaned;
        /// <summary>
        /// Created first in InitializeComponent. toolTip1 and alertControl are constructed with it
        /// as their container, so Dispose releases them together with it.
        /// </summary>
        IContainer components;

        /// <summary>
        /// 正在登录（进度条显示中）
        /// </summary>
        protected bool isLogining
        {
            // Every click handler checks this to ignore input while a login runs. Apart from the
            // initial false set in InitializeComponent, only SetProgressBar changes the bar's
            // visibility in this class.
            get { return marqueeProgressBarControl1.Visible; }
        }

        // *------------- 0. 构造函数 -------------*  

        #region Ctor

        /// <summary>  
        /// 构造函数  
        /// </summary>  
        public LoginFormBase()
        {
            // Creates every control that InitOnConstructor and the Add* methods rely on, so it
            // must come first.
            InitializeComponent();
            
            // Runs after the controls exist but before any ViewModel, which InitViewModel creates
            // later during OnLoad.
            InitOnConstructor();

            // Caps the user name and password at 128 characters. This runs after
            // InitOnConstructor, so subclasses cannot raise the limit there.
            textBoxPwd.MaxLength = comboBoxUser.MaxLength = 128;
        }

        /// <summary>
        /// Called from the base constructor. A subclass override therefore runs before the
        /// subclass's own constructor body, and any fields set only in that body are still unset
        /// here.
        /// </summary>
        protected virtual void InitOnConstructor()
        { }
        #endregion

        #region ViewModels

        /// <summary>
        /// 登录部分的ViewModel
        /// </summary>
        public LoginViewModelBase ViewModel { get; set; }

        /// <summary>
        /// ViewModel初始化
        /// </summary>
        protected virtual void InitViewModel()
        {
            
        }

        #endregion

        #region LoadEvent
        /// <summary>
        /// 系统参数读取完毕
        /// </summary>
        protected virtual void OnSysSettingReaded()
        { }

        /// <summary>
        /// The base implementation discards the message. Only an override gives it an effect.
        /// </summary>
        public virtual void ShowAlertMessage(string msgTitle, string msgContent, torsafen.ENotifyMsgLevel msgLevel)
        { }

        /// <summary>
        /// Sets the caption and icon, then sizes pictureLogo to the login background image.
        /// ControlAutoSize over the whole form runs last, after the logo has its final size.
        /// </summary>
        protected virtual void InitForm()
        {
            Text = "开拓者量化平台 - 登录";
            Icon = ImageConsts.SystemIcon;

            // Without a background image the logo keeps its 240 x 55 size from InitializeComponent
            // and shows nothing.
            if (ImageConsts.LoginBackground != null)
            {
                pictureLogo.BackgroundImage = ImageConsts.LoginBackground;
                pictureLogo.Width = ImageConsts.LoginBackground.Width;
                pictureLogo.Height = ImageConsts.LoginBackground.Height;
            }

            ControlAppearance.ControlAutoSize(this, false, false, false, false);
        }

        /// <summary>
        /// base.OnLoad runs first, so Load subscribers see the form before InitOnLoad creates the
        /// ViewModel. The two Task.Run calls below are not awaited, so OnLoad returns at once.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Logger.Info("FriendlyName Login_Load Begin");
            base.OnLoad(e);
            InitOnLoad();

            //读取系统参数
            Task.Run(() =>
            {
                try
                {
                    // Runs on a thread-pool thread, off the UI thread.
                    SysGlobals.LoadSysSettings();
                }
                catch (Exception ex)
                {
                    // A failure is logged at Info level and is not rethrown, so the form keeps
                    // loading.
                    Logger.Info("LoadSysSettings " + ex.ToString());
                }
                // Runs even after a failed load, and on the worker thread, so overrides must
                // marshal any control access themselves.
                OnSysSettingReaded();
            });

            //登录流程
            Task.Run(async () =>
            {
                // Runs on a worker before the bindings exist. When BindingData later pushes the
                // saved user name into the combo, ComboBoxUser_TextChanged is therefore already
                // attached and loads that user's saved password.
                AttachEvent();
                // The UI work below is queued about 500 ms after load rather than at once.
                await Task.Delay(500);

                // BeginInvoke needs the form's handle, which exists by the time OnLoad runs.
                BeginInvoke(new Action(() =>
                {
                    // When the auto-login setting is on, the progress bar is shown and the
                    // main-form wait loop is started before the bindings and the login attempt, so
                    // the shared services can load in parallel.
                    if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsSettingAutoLogin)
                    {
                        SetProgressBar(true);
                        SetProgressInfo("正在登录及加载资源，请稍候...");
                        //  获取通用服务部分
                        InitMainForm();
                    }

                    // BindingData must run before TbUserAutoLogin because the auto-login reads
                    // MyUser, and MyUser is filled by ViewModel.InitLoadData inside BindingData.
                    BindingData();
                    // Runs whatever the auto-login setting is. ViewModel.TbUserAutoLogin decides
                    // whether an attempt is made, and a false result resets the progress UI.
                    TbUserAutoLogin();
                }));
            });
        }

        /// <summary>
        /// Runs during OnLoad, before the background tasks, so that ViewModel exists and its
        /// callbacks are wired before any event handler or task can use them.
        /// </summary>
        private void InitOnLoad()
        {
            // InitViewModel is expected to assign ViewModel. The lines below dereference it
            // without a null check.
            InitViewModel();
            //  为自身的ViewModel注册Action
            ViewModel.ShowModifyPwdAction = new Action<string>(ShowModifyPwd);
            // The ViewModel can call RefreshUI from any thread, and RefreshUI re-posts itself to
            // the UI thread.
            ViewModel.RefreshUI = new Action(RefreshUI);
            // CloseLogin sets DialogResult to Cancel, which ends a modal ShowDialog with that
            // result.
            ViewModel.CloseLogin = new Action(CloseLogin);
            //  常规数据初始化

            ViewModel.SetProgressInfo = new Action<string>(SetProgressInfo);

            toolTip1.SetToolTip(buttonClose, "关闭");

            // Extra item height needed at DPI scales above 100%. For example, a 32 px combo box at
            // ScaleY 1.5 gives (32 - 26) * 0.5 = 3.
            var sy = (int)((comboBoxUser.Height - 26) * (Win32Helper.ScaleY - 1));
			comboBoxUser.ItemHeight = Win32Helper.GetDpiAwareY(26) + sy;

            comboBoxUser.NullValuePrompt = "请输入软件账户";
            textBoxPwd.NullValuePrompt = "请输入登录密码";
            // The prompt uses the password box's font family at 12 pt, smaller than the box's own
            // 18 pt text. The phone and SMS boxes below reuse the same family and size.
            textBoxPwd.NullPromptFont = new Font(textBoxPwd.Font.FontFamily, 12);
            // Selects the only item that InitializeComponent adds. The combo is disabled there, so
            // the user cannot pick another code.
            comboBoxCountry.SelectedIndex = 0;
            // Reuses sy from the user combo, so both combos end up with the same item height at
            // any scale.
            comboBoxCountry.ItemHeight = Win32Helper.GetDpiAwareY(26) + sy;
            textBoxPhone.NullValuePrompt = "请输入手机号";
            textBoxPhone.NullPromptFont = new Font(textBoxPwd.Font.FontFamily, 12);
            textBoxMsg.NullValuePrompt = "请输入短信验证码";
            textBoxMsg.NullPromptFont = new Font(textBoxPwd.Font.FontFamily, 12);

            // On TBSmart builds the real-trade checkbox is hidden and the save-password box moves
            // into its place, 5 px to the left of it.
            if (DefineHelper.Instance.IsTBSmart && hasChkRealTrade)
            {
                checkBoxRealTrade.Visible = false;
                checkBoxSavePwd.Left = checkBoxRealTrade.Left - 5;
            }
        }
        
        /// <summary>
        /// The prompt appears only after binding has finished (m_isBinded), so the initial value
        /// pushed by the binding does not show the dialog.
        /// </summary>
        private void CheckBoxRealTrade_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the box never shows the prompt.
            if (m_isBinded && checkBoxRealTrade.Checked)
                MessageBox.Show(ImageConsts.MultiLoginString + "：软件权限只有基础权限，适用在实盘交易，监控等场景", "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        ///// <summary>
        ///// 绑定软件用户
        ///// </summary>
        private void BindingData()
        {
            //  绑定版本信息、IPV6信息及ComboBox
            labelVersion.AddBinding("Text", ViewModel, "VersionInfo");
            //  随版本信息绑定后，需要重置版本信息的位置
            labelVersion.Location = new Point((panelMain.Width - labelVersion.Width) / 2 - Win32Helper.GetDpiAwareY(pictureType.Visible ? 100 : 10), labelVersion.Location.Y);
            // The IPv6 badge follows right after the version label, so it must be placed after the
            // version label has moved.
            labelIPV6.Location = new Point(labelVersion.Location.X + labelVersion.Width + Win32Helper.GetDpiAwareX(2), labelVersion.Location.Y + Win32Helper.GetDpiAwareY(2));
            // Pins the close button to the right edge of panelMain, whatever width the panel ended
            // up with after docking and scaling.
            buttonClose.Left = panelMain.Width - buttonClose.Width;

            comboBoxUser.AddBinding("Text", ViewModel, "MyUser.UserName");
            textBoxPwd.AddBinding("Text", ViewModel, "MyUser.PlainText");
            checkBoxAutoLogin.AddBinding("Checked", ViewModel, "IsTbUserAutoLogin");
            checkBoxSavePwd.AddBinding("Checked", ViewModel, "MyUser.IsSavePassword");
            checkReadDoc.AddBinding("Checked", ViewModel, "MyUser.IsReadDoc");
            // The real-trade binding is added only when the checkbox exists. Without it,
            // IsTbRealTrade is never pushed to or from the UI.
            if (hasChkRealTrade)
                checkBoxRealTrade.AddBinding("Checked", ViewModel, "IsTbRealTrade");

            // InitLoadData runs after the bindings exist, so the values it loads are pushed to the
            // controls.
            ViewModel.InitLoadData();

            BindUserList();
            // From here on, CheckedChanged on the real-trade box reflects user clicks.
            m_isBinded = true;
        }

        /// <summary>
        /// Also called after a user is deleted, so the drop-down drops that entry. Each item is
        /// only the UserName string, and a name listed twice in LoginedUserList appears twice.
        /// </summary>
        private void BindUserList()
        {
            var bindingData = ViewModel.LoginedUserList;
            comboBoxUser.Items.Clear();
            foreach (var item in bindingData)
            {
                comboBoxUser.Items.Add(item.UserName);
            }

            // Rebuilding the items can move the caret, so it is placed back at the end of the
            // current name.
            SelectEndOfUser();
        }

        /// <summary>
        /// Puts the caret at the end of the user name with no selection, so typing appends instead
        /// of replacing the text.
        /// </summary>
        private void SelectEndOfUser()
        {
            if (!string.IsNullOrEmpty(ViewModel.MyUser.UserName))
            {
                // For a five-character name this is Select(5, 0): the caret sits after the last
                // character with nothing highlighted.
                comboBoxUser.Select(ViewModel.MyUser.UserName.Length, 0);
            }
        }

        /// <summary>
        /// 挂事件
        /// </summary>
        private void AttachEvent()
        {
            // btnGetMsg, pictureAd, the two link labels, the IPv6 label's Paint and the MouseDown
            // drag are wired in InitializeComponent instead, so those work before this method
            // runs.
            comboBoxUser.TextChanged += ComboBoxUser_TextChanged;
            comboBoxUser.DrawItem += ComboBoxUser_DrawItem;
            comboBoxUser.KeyDown += ComboBoxUser_KeyDown;

            buttonLogin.Click += ButtonLogin_Click;
            buttonRegister.Click += BtnRegister_Click;
            buttonModifyPwd.Click += ButtonModifyPwd_Click;
            buttonFindPwd.Click += ButtonFindPwd_Click;
            buttonLoginByAcc.Click += ButtonLoginByAcc_Click;
            buttonLoginByApp.Click += ButtonLoginByApp_Click;
            buttonLoginByMsg.Click += ButtonLoginByMsg_Click;
            buttonLoginByQrCode.Click += BtnLoginByQrCode_Click;

            buttonDelPwd.Click += ButtonDelPwd_Click;
            // Enter in the password box triggers a login click, so the user can type the name,
            // press Enter, type the password and press Enter again.
            textBoxPwd.KeyDown += TextBoxPwd_KeyDown;

            // alertControl is limited to one alert form and fades in, as set in
            // InitializeComponent.
            alertControl.BeforeFormShow += alertControl_BeforeFormShow;
            alertControl.FormClosing += alertControl_FormClosing;
            // The image-code refresh is wired only when AddValidCode ran before load. Adding the
            // controls later leaves the picture without a double-click handler.
            if (hasValidCode)
                this.picValidCode.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.picValidCode_MouseDoubleClick);

            // The prompt handler is not attached on TBSmart builds, where InitOnLoad hides the
            // checkbox.
            if (!DefineHelper.Instance.IsTBSmart && hasChkRealTrade)
                this.checkBoxRealTrade.CheckedChanged += new System.EventHandler(this.CheckBoxRealTrade_CheckedChanged);
        }

        /// <summary>
        /// Clears any typed code first, because the new image makes it stale.
        /// </summary>
        private void picValidCode_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            txtValidCode.Text = string.Empty;
            using (Stream imgStream = validCode.CreateCheckCodeImage())
            {
                using (Image img = Image.FromStream(imgStream))
                {
                    // Image.FromStream needs its stream to stay open for the image's lifetime, so
                    // a detached Bitmap copy is stored before both the stream and the decoded
                    // image are disposed.
                    picValidCode.Image = new Bitmap(img);
                }
            }
        }

        /// <summary>
        /// 用户名发生改变时读取密码
        /// </summary>
        private void ComboBoxUser_TextChanged(object sender, EventArgs e)
        {
            //解决主子线程相互调用的问题
            if (ViewModel == null)
            {
                return;
            }
            // The handler is attached only to comboBoxUser, so cbo is always that combo.
            ComboBox cbo = sender as ComboBox;
            // The password box's Text is only read or written between setting CheckPass to twice
            // the box's handle value and setting it back to 0. Every access in this form keeps
            // that pair, so any new access to textBoxPwd.Text should be wrapped the same way.
            textBoxPwd.CheckPass = textBoxPwd.Handle.ToInt32() * 2;
            // Switching user loads that user's saved password. The text box is written first and
            // the ViewModel is updated from it, still inside the CheckPass pair.
            textBoxPwd.Text = ViewModel.ReadUserPlainText(cbo.Text);
            ViewModel.MyUser.PlainText = textBoxPwd.Text;
            ViewModel.MyUser.UserName = cbo.Text;
            textBoxPwd.CheckPass = 0;

            //读软件类型权限并检查当前类型是否可用
            ViewModel.ReadUserVersionTypeAndReset();
        }
        /// <summary>
        /// 自绘用户名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxUser_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The handler is attached only to comboBoxUser, which uses OwnerDrawVariable; without
            // this handler its items would not be drawn at all.
            ComboBox cbo = sender as ComboBox;
            if (cbo == null)
            {
                return;
            }

            // The highlighted background is used only for list items, not for the edit portion
            // (ComboBoxEdit). Everything else is painted white.
            if (((e.State & DrawItemState.Focus) == DrawItemState.Focus
                || (e.State & DrawItemState.Selected) == DrawItemState.Selected
                || (e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
                && (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit)
            {
                // DrawBackground fills with the system highlight color for the item's state.
                e.DrawBackground();
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);
            }

            // Index is -1 when there is no item, for example an empty edit area, so no text is
            // drawn.
            if (e.Index >= 0)
                e.Graphics.DrawString(cbo.GetItemText(cbo.Items[e.Index]), cbo.Font, Brushes.Black, e.Bounds.Location);

            // A focused item also gets the dotted focus rectangle, even in the edit portion.
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
            {
                e.DrawFocusRectangle();
            }
        }

        #endregion

        void PictureAd_Click(object sender, EventArgs e)
        {
            // Opens URL_AD_PAGE through ClientUtils.ExploerUrl. Only pictureAd's Click is wired
            // here.
            ClientUtils.ExploerUrl(URL_AD_PAGE);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Set before base raises FormClosing, and set even if a FormClosing handler cancels
            // the close, which also stops the InitMainForm poll.
            isClose = true;
            base.OnFormClosing(e);     
        }

        /// <summary>
        /// 读取默认账户信息并登陆
        /// </summary>
        private void TbUserAutoLogin()
        {
            // The same CheckPass pair as elsewhere brackets the read of textBoxPwd.Text, so the
            // remembered password reaches the ViewModel before the auto-login attempt starts.
            textBoxPwd.CheckPass = textBoxPwd.Handle.ToInt32() * 2;
            ViewModel.MyUser.PlainText = textBoxPwd.Text;
            textBoxPwd.CheckPass = 0;

            // The ViewModel calls run on a thread-pool thread, so the UI stays responsive while
            // the saved account is tried.
            Task.Run(() =>
            {
                // needValid skips automatic login, so the user must enter the image code by hand.
                // On failure the progress UI is reset unless the app is already exiting.
                if (!needValid && ViewModel.TbUserAutoLogin())
                {
                    // Unlike UserLogin, this path sets no SysGlobals.CurrentUser and calls
                    // ZenleTecLogin without an AppUser. InitMainForm was started in OnLoad only
                    // when the auto-login setting was on.
                    ViewModel.ZenleTecLogin();
                }
                else
                {
                    if (!ViewModel.IsExitApp)
                    {
                        SetProgressBar(false);
                        SetProgressInfo(string.Empty);
                    }
                }
            });
        }

        #region Alert

        /// <summary>
        /// 软件内通讯消息显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void alertControl_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            // Alerts are 300 wide and 100 or 150 tall depending on AutoHeight, both passed through
            // Win32Helper.DpiSize for the current scale.
            e.AlertForm.Size = Win32Helper.DpiSize(300, alertControl.AutoHeight ? 100 : 150);
        }

        /// <summary>
        /// 软件内通讯消息关闭时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void alertControl_FormClosing(object sender, AlertFormClosingEventArgs e)
        {
            // Once an alert closes, AutoFormDelay -1 stops later alerts from closing
            // automatically.
            alertControl.AutoFormDelay = -1;
        }

        #endregion

        #region Button Events

        private void PanelMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Any mouse button on the panel or the logo starts MoveForm, the borderless form's
            // drag.
            MoveForm();
        }
        //  ComboBoxUser的回车处理
        private void ComboBoxUser_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the user box only moves focus to the password box; it does not start a
            // login.
            if (e.KeyCode == Keys.Enter)
            {
                textBoxPwd.Focus();
            }
        }

        //  密码框处理回车
        private void TextBoxPwd_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys.Return and Keys.Enter are the same value. PerformClick does nothing while
            // buttonLogin is disabled, so Enter is ignored during a login, and otherwise it goes
            // through ButtonLogin_Click with its SMS or account branching.
            if (e.KeyCode == Keys.Return)
            {
                buttonLogin.PerformClick();
            }
        }

        /// <summary>
        /// SMS mode is active when panelMsgLogin is visible. Otherwise the account/password path is
        /// used.
        /// </summary>
        void ButtonLogin_Click(object sender, EventArgs e)
        {
            // Repeated clicks or Enter presses during a login are dropped here.
            if (isLogining)
                return;

            if (panelMsgLogin.Visible)
            {
                // Surrounding spaces are trimmed, so the number compared with m_ssd.mobile below
                // is the trimmed one.
                string strTel = textBoxPhone.GetText().Trim();
                if (!NormalCommon.IsTelPhone(strTel))
                {
                    MessageBox.Show("请输入正确的手机号!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The number must equal the one the last code was sent to. m_ssd is null until a
                // send succeeds, and in that case the check always fails.
                if(!strTel.Equals(m_ssd?.mobile))
                {
                    MessageBox.Show("未获取验证码!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                string strCode = textBoxMsg.GetText().Trim();
                if (string.IsNullOrEmpty(strCode))
                {
                    MessageBox.Show("请输入验证码!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Type 3 marks SMS login. The code is passed in the unionId position and the phone
                // number is used as the user.
                loginThirdUser(3, strCode, strTel, m_ssd, null);
                return;
            }

            // Account-and-password path, with every input check active.
            UserLogin();
        }

        /// <summary>
        /// isByThird skips the account, agreement and image-code checks, because third-party flows
        /// set MyUser.UserName themselves through loginThirdUser.
        /// </summary>
        protected void UserLogin(bool isByThird = false)
        {
            // Checked again because loginThirdUser and the registration flow call this method
            // directly, not through ButtonLogin_Click.
            if (isLogining)
                return;

            //  用户名
            if (!isByThird && string.IsNullOrWhiteSpace(comboBoxUser.Text))
            {
                ClientMessage.ShowMessage(Resources.Prompt, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    torsafen.ENotifyMsgLevel.Prompt, "请输入软件账户。");

                comboBoxUser.Focus();
                return;
            }
            // checkReadDoc is bound to MyUser.IsReadDoc, so the ticked state can come from the
            // saved user data as well as from a click.
            if(!isByThird && !checkReadDoc.Checked)
            {
                MessageBox.Show("请阅读并勾选隐私政策和服务协议!");
                return;
            }
            // The image-code comparison ignores case.
            if(!isByThird && needValid && string.Compare(validCode.CheckCode, txtValidCode.GetText(), true) != 0)
            {
                MessageBox.Show("验证码输入不正确，请重新输入。");
                return;
            }
            // Inputs become disabled once the progress bar shows, so the values copied below
            // cannot change under the worker.
            SetProgressBar(true);
            SetProgressInfo("正在加载系统组件和资源");

            // Copy the typed password into the ViewModel inside the CheckPass pair, then publish
            // MyUser as the current user. LoginByTBUser and GetPwdToCore on the worker thread read
            // SysGlobals.CurrentUser, so this order must stay.
            textBoxPwd.CheckPass = textBoxPwd.Handle.ToInt32() * 2;
            ViewModel.MyUser.PlainText = textBoxPwd.Text;
            textBoxPwd.CheckPass = 0;
            SysGlobals.CurrentUser = ViewModel.MyUser;
            //  初始化通用服务部分
            InitMainForm();

            //  开拓者登录
            Task.Run(() =>
            {
                if (ViewModel.LoginByTBUser(isByThird))
                {
                    // Built on the worker from SysGlobals.CurrentUser, after LoginByTBUser
                    // returned true. Code is the user name and LocalPwd comes from GetPwdToCore.
                    ViewModel.ZenleTecLogin(new AppUser
                    { Code = SysGlobals.CurrentUser.UserName, LocalPwd = SysGlobals.CurrentUser.GetPwdToCore() });
                }
                else
                {
                    // When login fails, the controls are re-enabled unless the ViewModel is
                    // already shutting the app down.
                    if (!ViewModel.IsExitApp)
                    {
                        SetProgressBar(false);
                        SetProgressInfo(string.Empty);
                    }
                }
            });
        }

        /// <summary>
        /// 初始化主窗体
        /// </summary>
        private void InitMainForm()
        {
            // Guarded by isInited so the polling task starts at most once per form, even when
            // auto-login, manual login and offline login all reach here.
            if (isInited)
                return;

            // Set before the task starts, so a second call made while the task is still starting
            // already returns.
            isInited = true;
            // Polls every 100 ms until AppHelper.IsInitFinished or isClose. For example, if
            // initialisation ends 1.25 s after the start, the check at about 1.3 s, the 14th pass,
            // sees it, though Task.Delay may stretch each gap.
            Task.Run(async () =>
            {
                //  100毫秒不停的ping，直到软件通用服务初始化完成
                while (!isClose)
                {
                    if (AppHelper.IsInitFinished)
                    {
                        // AppHelper.InitMainForm is marshalled to the UI thread with a blocking
                        // Invoke, so it has finished before DialogResult is set and the form
                        // closes.
                        Invoke(new Action(() =>
                        {
                            //TB通用的OCX通讯等都要在UI线程初始化，
                            //之前ViewModel没有跨线程调用，此调用并不确保传到主窗体，移入FormCreate
                            AppHelper.InitMainForm();
                        }));
                        //  关闭自己，带着信息返回一个OK，让主程序继续执行
                        DialogResult = DialogResult.OK;
                        // The loop exits right after setting OK; it does not wait for the form to
                        // finish closing.
                        break;
                    }

                    // isClose is tested only at the top of the loop, so a close is noticed at most
                    // one delay later.
                    await Task.Delay(100);
                }
            });


        }

        /// <summary>
        /// The confirmation names the current MyUser.UserName. Cancel leaves everything unchanged.
        /// </summary>
        private void ButtonDelPwd_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("您确定要删除用户[" + ViewModel.MyUser.UserName + "]及其密码信息吗？", Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Removes the stored user and password through the ViewModel. This method does not
                // clear the combo's text or the password box.
                ViewModel.RemoveFileTbUser(ViewModel.MyUser);

                // Rebuilds the drop-down so the removed user disappears, and puts the caret back
                // at the end of the name.
                BindUserList();
            }
        }
        #endregion

        #region Misc Methods

        /// <summary>
        /// Safe to call from any thread. While the progress bar is visible, every control on
        /// panelMain is disabled except the close button, the status labels, the progress bar and
        /// the login-mode buttons.
        /// </summary>
        void SetProgressBar(bool isVisible)
        {
            // Called from the UI thread and from login workers, so the change goes through
            // TryBeginInvoke.
            this.TryBeginInvoke(new Action(() =>
            {
                marqueeProgressBarControl1.Visible = isVisible;
                if (isVisible)
                {
                    // Clears the user-name selection so the text is not shown highlighted while
                    // the box is disabled.
                    comboBoxUser.Select(0, 0);
                }

                // Only direct children of panelMain are visited. Controls inside panelMsgLogin and
                // flpReadDoc follow their parent's Enabled state, and pictureAd sits outside
                // panelMain, so the banner stays clickable during a login.
                foreach (Control item in panelMain.Controls)
                {
                    if (item != buttonClose && item != labelVersion && item != labelIPV6 && item!=buttonLoginByAcc && 
                        item!=buttonLoginByApp && item!=buttonLoginByMsg && item!=buttonLoginByQrCode && 
                        item != labelInfo && item!=marqueeProgressBarControl1)
                    {
                        // Hiding the bar re-enables every visited control regardless of its
                        // earlier state. buttonLoginByApp is excluded from the loop, so the
                        // disabled state set in InitializeComponent survives.
                        item.Enabled = !isVisible;
                    }
                }
            }));
        }

        /// <summary>
        /// Can be called from worker threads. Calls after disposal are dropped, and exceptions
        /// raised by a form that is closing are logged instead of rethrown.
        /// </summary>
        public void SetProgressInfo(string infoStr)
        {
            // Every message is logged, including empty ones and those sent after disposal.
            Logger.Info(string.Format("UI Init: {0}", infoStr));
            // Once the form is disposing or disposed, the label is not touched.
            if (Disposing || IsDisposed)
                return;
            try
            {
                // Worker threads post the update; the UI thread writes the label directly.
                if (InvokeRequired)
                {

                    BeginInvoke(new Action(() =>
                    {
                        this.labelInfo.Text = infoStr;
                    }));
                }
                else
                {
                    this.labelInfo.Text = infoStr;
                }
            }
            catch (Exception ex)
            {
                Logger.Info("SetProgressInfo " + ex.ToString());
            }
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        void RefreshUI()
        {
            // Re-enters itself on the UI thread when called from a worker.
            if (Disposing || IsDisposed)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    RefreshUI();
                }));
                return;
            }

            // Sets the label directly, even though BindingData also binds it to VersionInfo.
            labelVersion.Text = ViewModel.VersionInfo;
        }
        #endregion

        /// <summary>
        /// 修改密码
        /// </summary>
        void ButtonModifyPwd_Click(object sender, EventArgs e)
        {
            // A click during a login is ignored.
            if (isLogining) return;
            var userName = ViewModel.MyUser.UserName;
            // An empty user name is rejected only when the broker functions are disabled, because
            // the WeChat path can supply the name instead.
            if (string.IsNullOrEmpty(userName) && AppHelper.BrokerInfo.BrokerCommFuncDisabled())
            {
                MessageBox.Show("请输入用户名！", "提示",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // With broker functions enabled the name may be empty here, because the scan inside
            // ShowModifyPwd can supply it.
            ShowModifyPwd(userName);
        }

        /// <summary>
        /// Also used as the ViewModel's ShowModifyPwdAction, so it marshals itself to the UI
        /// thread.
        /// </summary>
        private void ShowModifyPwd(string userName)
        {
            // A call queued by the ViewModel after the form is gone is dropped.
            if (Disposing || IsDisposed)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    ShowModifyPwd(userName);
                }));
                return;
            }
            // Read again here because the ViewModel calls this method directly, without passing
            // through ButtonModifyPwd_Click.
            var isBrokerCommFuncDisabled = AppHelper.BrokerInfo.BrokerCommFuncDisabled();
            QrCodeUC.QrStatuResponseInfo respInfo = null;
            // When WeChat is required, a scan whose unionid is bound replaces userName with the
            // bound account. An unbound scan falls back to the plain dialog without respInfo.
            // Closing the scan dialog without a result and without choosing another method
            // cancels.
            if (!isBrokerCommFuncDisabled && QrCodeUC.mustWeChart())
            {
                // The two true flags match the password-reset flow; registration and WeChat login
                // pass true, false.
                var uc = new QrCodeUC(true, true);
                FormHelper.DialogUserControl(uc, new FormOptions("修改密码-微信登录", uc.Size, true, this));
                // QrInfo is read after the modal scan dialog closes, and the ?. chain below covers
                // a null result.
                respInfo = uc.QrInfo;
                if (!string.IsNullOrEmpty(respInfo?.unionid))
                {
                    // showMsg is false, so a failed service call shows nothing and, with res null,
                    // is treated like an unbound scan.
                    var res = checkBindStatu(respInfo, false);
                    if (string.IsNullOrEmpty(res?.data?.user))
                    {
                        respInfo = null;
                    }
                    else
                    {
                        userName = res.data.user;
                    }
                }
                else if (!uc.IsResultOther)
                {
                    return;
                }
            }
            // respInfo reaches the change dialog only for a bound scan; in every other case it is
            // null.
            var model = new ChangeUserPwdUC(userName, isBrokerCommFuncDisabled, respInfo, "修改密码");
            FormHelper.DialogUserControl(model, new FormOptions("修改密码", model.Size, true, this));
        }

        void ButtonFindPwd_Click(object sender, EventArgs e)
        {
            callAuthFindPwd();
        }

        /// <summary>
        /// Order of routes: a bound WeChat scan opens the change dialog in reset mode. Otherwise a
        /// disabled broker needs a user name and opens FindUserPwdUC, and any other case opens
        /// ResetUserPwdUC.
        /// </summary>
        private void callAuthFindPwd()
        {
            // Same scan-and-bind preamble as ShowModifyPwd, but this runs only from a click on the
            // UI thread, so it does no marshalling.
            if (isLogining)
                return;
            var userName = ViewModel.MyUser.UserName;
            var isBrokerCommFuncDisabled = AppHelper.BrokerInfo.BrokerCommFuncDisabled();
            QrCodeUC.QrStatuResponseInfo respInfo = null;
            // The scan is offered only when broker functions are enabled and
            // QrCodeUC.mustWeChart() is true.
            if (!isBrokerCommFuncDisabled && QrCodeUC.mustWeChart())
            {
                var uc = new QrCodeUC(true, true);
                FormHelper.DialogUserControl(uc, new FormOptions("重置密码-微信登录", uc.Size, true, this));
                respInfo = uc.QrInfo;
                if (!string.IsNullOrEmpty(respInfo?.unionid))
                {
                    var res = checkBindStatu(respInfo, false);
                    if (string.IsNullOrEmpty(res?.data?.user))
                    {
                        respInfo = null;
                    }
                    else
                    {
                        userName = res.data.user;
                    }
                }
                else if(!uc.IsResultOther)
                {
                    return;
                }
            }
            // Non-null only when a bound scan supplied a user name above.
            if (respInfo != null)
            {
                var model = new ChangeUserPwdUC(userName, isBrokerCommFuncDisabled, respInfo, "重置密码");
                FormHelper.DialogUserControl(model, new FormOptions("重置密码", model.Size, true, this));
            }
            else
            {
                if (isBrokerCommFuncDisabled)//券商功能禁用直接找回密码页面
                {
                    // The find-password page needs a user name, so an empty one stops here with a
                    // prompt.
                    if (string.IsNullOrEmpty(userName))
                    {
                        MessageBox.Show("请输入用户名！", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    var model = new FindUserPwdUC(userName);
                    FormHelper.DialogUserControl(model, new FormOptions(Properties.Resources.ResetUserPwd, model.Size, true, this));
                }
                else
                {
                    // ResetUserPwdUC is opened without a user name.
                    var model = new ResetUserPwdUC();
                    FormHelper.DialogUserControl(model, new FormOptions(Properties.Resources.ResetUserPwd, model.Size, true, this));
                } 
            }
        }

        /// <summary>
        /// Registration is blocked while a login runs.
        /// </summary>
        private void BtnRegister_Click(object sender, EventArgs e)
        {
            if (isLogining)
                return;

            // Without the WeChat requirement, registration is plain, and after the result dialog
            // is confirmed the new credentials are filled in and logged in directly.
            if (!QrCodeUC.mustWeChart())
            {
                // No scan info and an empty suggested name: a plain registration.
                var uc = new RegisterUserUC(null, string.Empty);
                if (FormHelper.DialogUserControl(uc, new FormOptions("用户注册",
                    uc.Size, true, this)) != DialogResult.OK)
                {
                    return;
                }
                // ResData is read only after the dialog returned OK.
                var resData = uc.ResData;

                // The result dialog shows the new account and password. Any result other than OK
                // ends here, with the account already registered but nothing filled in.
                var resultModel = new RegisterResultUC(resData.user, resData.pwd);
                if (FormHelper.DialogUserControl(resultModel, new FormOptions("用户注册成功",
                    resultModel.Size, true, this)) == DialogResult.OK)
                {
                    ViewModel.MyUser.UserName = resData.user;
                    // Setting the combo's text raises ComboBoxUser_TextChanged, which loads the
                    // stored password for that name into textBoxPwd. The new password is therefore
                    // written after this line, or it would be overwritten.
                    comboBoxUser.Text = resData.user;

                    // The same CheckPass pair brackets the write of textBoxPwd.Text.
                    textBoxPwd.CheckPass = textBoxPwd.Handle.ToInt32() * 2;
                    ViewModel.MyUser.PlainText = resData.pwd;
                    textBoxPwd.Text = resData.pwd;
                    textBoxPwd.CheckPass = 0;

                    // Normal login with isByThird false, so the agreement box and, when needValid
                    // is set, the image code are still checked.
                    UserLogin();
                }
                return;
            }
            // WeChat-required branch: the scan comes first.
            var qruc = new QrCodeUC(true, false);
            FormHelper.DialogUserControl(qruc, new FormOptions("软件注册-微信登录", qruc.Size, true, this));
            var respInfo = qruc.QrInfo;
            // A closed or failed scan ends registration.
            if (string.IsNullOrWhiteSpace(respInfo?.unionid))
            {
                return;
            }

            var bres = checkBindStatu(respInfo);
            var user = bres?.data?.user;
            if (string.IsNullOrEmpty(user))
            {
                // A server error message takes priority. An empty user without an error means the
                // WeChat account is not bound yet, so registration continues with it.
                if(!string.IsNullOrEmpty(bres?.error?.message))
                {
                    MessageBox.Show(bres.error.message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Passing the scan info to RegisterUserUC links the new account to that WeChat
                // identity.
                var fuc = new RegisterUserUC(respInfo, string.Empty);
                if (FormHelper.DialogUserControl(fuc, new FormOptions("用户注册",
                    fuc.Size, true, this)) != DialogResult.OK)
                {
                    return;
                }

                var resData = fuc.ResData;

                var resultModel = new RegisterResultUC(resData.user, resData.pwd);
                if (FormHelper.DialogUserControl(resultModel, new FormOptions("用户注册成功",
                    resultModel.Size, true, this)) == DialogResult.OK)
                {
                    // Logs in as a third-party user with the scan's source as the type and its
                    // unionid. There is no SMS data.
                    loginThirdUser(respInfo.source, respInfo.unionid, resData.user, null, respInfo);
                }
                return;
            }

            // A bound scan offers direct login to the bound account; Cancel ends the flow.
            if(MessageBox.Show("该微信已绑定软件账户" + user + "，是否直接登录？", "确认登录",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                loginThirdUser(respInfo.source, respInfo.unionid, user, null, respInfo);
            }
        }

        /// <summary>
        /// The three mode buttons share this shape. buttonLoginByApp is disabled in
        /// InitializeComponent, so its handler does not run unless something enables the button.
        /// </summary>
        private void ButtonLoginByMsg_Click(object sender, EventArgs e)
        {
            if (isLogining)
                return;

            SwitchLoginUI(sender as Button);
        }
        private void ButtonLoginByApp_Click(object sender, EventArgs e)
        {
            if (isLogining)
                return;

            SwitchLoginUI(sender as Button);
        }
        private void ButtonLoginByAcc_Click(object sender, EventArgs e)
        {
            if (isLogining)
                return;

            SwitchLoginUI(sender as Button);
        }

        /// <summary>
        /// The mode switch happens before the isLogining check, but SwitchLoginUI has no case for
        /// this button, so the switch does nothing here.
        /// </summary>
        private void BtnLoginByQrCode_Click(object sender, EventArgs e)
        {
            SwitchLoginUI(sender as Button);

            if (isLogining)
                return;

            // Same flags as the registration scan, true and false.
            var uc = new QrCodeUC(true, false);
            FormHelper.DialogUserControl(uc, new FormOptions("微信登录", uc.Size, true, this));
            var respInfo = uc.QrInfo;
            // A non-null result goes to loginByQr even if its unionid is empty.
            if (respInfo != null)
            {
                loginByQr(respInfo);
            }
        }
        

        /// <summary>
        /// Returns null when the service call fails. The message is shown only if showMsg is set.
        /// The reply is converted to UTF-8 before it is deserialized.
        /// </summary>
        private CheckBindStatuResponse checkBindStatu(QrCodeUC.QrStatuResponseInfo qrinfo, bool showMsg = true)
        {
            // Filled by SocialInvoke through the ref argument.
            var respJosn = string.Empty;
            // The request is the JSON form of CheckBindStatuReq with the scan's source and
            // unionid, sent as SIT_CHK_BIND_STATUS.
            var ret = DataManager.Instance.AuthenService.SocialInvoke(torsafen.NativeSocialInvokeType.SIT_CHK_BIND_STATUS,
                JsonConvert.SerializeObject(new CheckBindStatuReq(qrinfo.source, qrinfo.unionid)), ref respJosn);
            // On failure the service note is shown only when showMsg is true, and null is returned
            // either way.
            if (!ret.Succcess)
            {
                if(showMsg)
                	MessageBox.Show(ret.note, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            respJosn = BindReqRes.ConvertToUtf8(respJosn);
            // Callers reach into the result only through ?. chains, so a null from deserialization
            // is handled like a missing user.
            return JsonHelper.DeserializeObject<CheckBindStatuResponse>(respJosn);
        }

        /// <summary>
        /// An unbound scan leads to bind-or-register. Cancelling any dialog in that chain aborts
        /// the login. A bound scan logs in with the bound account directly.
        /// </summary>
        private void loginByQr(QrCodeUC.QrStatuResponseInfo qrinfo)
        {
            // showMsg is left true, so a failed call shows the service note.
            var bres = checkBindStatu(qrinfo);
            var user = bres?.data?.user;
            if (string.IsNullOrEmpty(user))
            {
                // A server error message stops the login here.
                if (!string.IsNullOrEmpty(bres?.error?.message))
                {
                    MessageBox.Show(bres.error.message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The bind dialog either binds an existing account or asks to register a new one,
                // which IsResultRegister reports.
                var ucBind = new BindUserUC(qrinfo, true, true);
                if (FormHelper.DialogUserControl(ucBind, new FormOptions("用户绑定",
                    ucBind.Size, true, this)) != DialogResult.OK)
                {
                    return;
                }

                // When binding, this is the bound account. When registering, it is passed to
                // RegisterUserUC as the suggested name.
                user = ucBind.UserName;
                if (ucBind.IsResultRegister)
                {
                    var ucReg = new RegisterUserUC(qrinfo, user);
                    if (FormHelper.DialogUserControl(ucReg, new FormOptions("用户注册",
                        ucReg.Size, true, this)) != DialogResult.OK)
                    {
                        return;
                    }

                    var resData = ucReg.ResData;

                    var resultModel = new RegisterResultUC(resData.user, resData.pwd);
                    if (FormHelper.DialogUserControl(resultModel, new FormOptions("用户注册成功",
                        resultModel.Size, true, this)) != DialogResult.OK)
                    {
                        return;
                    }
                    // After registration, the new account replaces the bind dialog's name.
                    user = resData.user;
                }

            }

            // Reached for bound scans, successful binds and completed registrations.
            loginThirdUser(qrinfo.source, qrinfo.unionid, user, null, qrinfo);

        }

        /// <summary>
        /// Sets the user and third-party data on the ViewModel before UserLogin(true), which relies
        /// on both.
        /// </summary>
        private void loginThirdUser(int type, string unionId, string user, SendSmsData smsData, QrCodeUC.QrStatuResponseInfo qrinfo)
        {
            // Only MyUser is set. UserLogin(true) skips the combo check but still copies
            // textBoxPwd into PlainText as usual.
            ViewModel.MyUser.UserName = user;
            // type is 3 for SMS login or the scan's source for WeChat, and only one of smsData and
            // qrinfo is non-null.
            ViewModel.SetThirdLoginInfo(type, unionId, smsData, qrinfo);
            UserLogin(true);
        }

        /// <summary>
        /// Same sequence as UserLogin without the input checks, and AppUser is marked Offline.
        /// </summary>
        protected void BtnOffline_Click(object sender, EventArgs e)
        {
            // Same sequence as UserLogin, in the same order: progress bar, password copy inside
            // CheckPass, CurrentUser, InitMainForm, then the worker.
            if (isLogining)
                return;

            SetProgressBar(true);
            SetProgressInfo("正在加载系统组件和资源");

            textBoxPwd.CheckPass = textBoxPwd.Handle.ToInt32() * 2;
            ViewModel.MyUser.PlainText = textBoxPwd.Text;
            textBoxPwd.CheckPass = 0;
            SysGlobals.CurrentUser = ViewModel.MyUser;
            //  初始化通用服务部分
            InitMainForm();

            //  开拓者登录
            Task.Run(() =>
            {
                // LoginOfflineByTBUser replaces LoginByTBUser.
                if (ViewModel.LoginOfflineByTBUser())
                {
                    // Offline true is the only difference from the AppUser that UserLogin builds.
                    ViewModel.ZenleTecLogin(new AppUser
                    { Code = SysGlobals.CurrentUser.UserName, LocalPwd = SysGlobals.CurrentUser.GetPwdToCore(), Offline = true });
                }
                else
                {
                    if (!ViewModel.IsExitApp)
                    {
                        SetProgressBar(false);
                        SetProgressInfo(string.Empty);
                    }
                }
            });
        }

        private void BtnGetMsg_Click(object sender, EventArgs e)
        {
            // No code can be requested while a login runs.
            if (isLogining) return;
            string strTel = textBoxPhone.GetText().Trim();
            if (!NormalCommon.IsTelPhone(strTel))
            {
                MessageBox.Show("请输入正确的手机号!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // sendCode is not awaited, so the click handler returns at once and the send and
            // countdown continue on their own.
            sendCode(strTel);
        }

        /// <summary>
        /// The button stays disabled from the request until the countdown ends. On a failed call or
        /// a server error it is re-enabled immediately.
        /// </summary>
        private async Task sendCode(string tel)
        {
            // Disabled before the request, so a second click cannot send again while the first
            // call is pending.
            btnGetMsg.Enabled = false;
            string strJson = string.Empty;
            string strError = string.Empty;
            torsafen.NativeError result = new torsafen.NativeError();
            await Task.Run(delegate ()
            {
                // Sends the JSON form of QryUserMobileResData with only mobile set, as
                // SIT_SEND_SMS.
                result = DataManager.Instance.AuthenService.SocialInvoke(torsafen.NativeSocialInvokeType.SIT_SEND_SMS,
                JsonConvert.SerializeObject(new BindUserUC.QryUserMobileResData
                {
                    mobile = tel
                }), ref strJson);

                // m_isCleaned is set by Dispose. Each later step checks it so that no control is
                // touched after the form is gone.
                if (m_isCleaned)
                    return;

                if (result.Succcess)
                {
                    strJson = BindReqRes.ConvertToUtf8(strJson);
                    SendSmsRes sendRes = JsonHelper.DeserializeObject<SendSmsRes>(strJson);
                    // m_ssd keeps the number the code was sent to. ButtonLogin_Click compares it
                    // with the entered number.
                    m_ssd = sendRes?.result;
                    strError = sendRes?.error?.message;
                }
            });
            // The await resumes on the UI thread that raised the click, so the controls below can
            // be touched directly once the form is known to be alive.
            if (m_isCleaned)
                return;

            // Transport failure: the service note is shown and the button is usable again.
            if (!result.Succcess)
            {
                btnGetMsg.Enabled = true;
                MessageBox.Show(result.note, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The call went through but the server reported an error.
            if(!string.IsNullOrEmpty(strError))
            {
                btnGetMsg.Enabled = true;
                MessageBox.Show(strError, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            
            #region
            // Saved so the original caption returns after the countdown.
            var oldText = btnGetMsg.Text;

            // Countdown of 60 ticks, 59 down to 0, each 1 s. The await brings execution back to
            // the UI thread for every button update.
            for (var sec = 59; sec >= 0; sec--)
            {
                if (m_isCleaned)
                    return;
                // The button shows 59, 58, … 0 about a second apart, so it is blocked for roughly
                // 60 s.
                btnGetMsg.Text = sec.ToString();
                await Task.Delay(1000);
            }

            // Restored only after a full countdown; a disposed form returns earlier inside the
            // loop.
            btnGetMsg.Text = oldText;
            btnGetMsg.Enabled = true;
            #endregion
        }
        #region bind

        //  当前连接IPv6
        private void LabelIPV6_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 2 px white frame around the IPv6 badge; the pen is disposed after each
            // paint.
            using (var pen = new Pen(Color.White, 2))
            {
                e.Graphics.DrawRectangle(pen, labelIPV6.ClientRectangle);
            }
        }

        #endregion

        #region 辅助函数
        /// <summary>
        /// With no proxy host the banner loads through PictureBox.LoadAsync. Otherwise it is
        /// fetched through the proxy and the callback is marshalled to the UI thread.
        /// </summary>
        protected void InitAd(bool showAd)
        {
            // With showAd false the banner is removed at once and the form narrows.
            if (showAd)
            {
                pictureAd.Cursor = Cursors.Hand;
                // Null initial and error images keep WinForms' placeholder icons from showing
                // while the banner loads or after it fails.
                pictureAd.InitialImage = null;
                pictureAd.ErrorImage = null;

                // An empty proxy host means a direct download.
                var setting = AuthenService.Instance.QryTbProxyInfo();
                if (string.IsNullOrEmpty(setting.Host))
                {
                    // LoadCompleted is raised on the UI thread, so the handler touches pictureAd
                    // without marshalling.
                    pictureAd.LoadCompleted += (sender, e) =>
                    {
                        if (e.Error == null)
                        {
                            pictureAd.Visible = true;
                            // The image is moved to BackgroundImage so it uses the Stretch layout.
                            pictureAd.BackgroundImage = pictureAd.Image;
                            pictureAd.Image = null;
                        }
                        else
                        {
                            AdNotFound();
                        }
                    };
                    // LoadAsync starts the download and returns immediately.
                    pictureAd.LoadAsync(URL_AD_IMAGE);
                    return;
                }
                // The proxy callback can arrive on another thread, so LoadCallback runs through a
                // blocking Invoke there and directly otherwise.
                ClientUtils.LoadAsyncByProxy(URL_AD_IMAGE, setting, (CyvaNix.Common.ClientUtils.TBResponseData resData) => {
                    if (InvokeRequired)
                    { Invoke(new EventHandler((sender, e) => LoadCallback(resData))); }
                    else
                    { LoadCallback(resData); }
                });
            }
            else
            {
                AdNotFound();
            }
        }

        private void LoadCallback(CyvaNix.Common.ClientUtils.TBResponseData resData)
        {
            // A timed-out download removes the banner. Any other response is decoded as an image.
            if (resData.IsTimeOut)
            {
                AdNotFound();
            }
            else
            {
                pictureAd.Visible = true;
                pictureAd.BackgroundImage = Image.FromStream(resData.Data);
                pictureAd.Image = null;
            }
        }
        /// <summary>
        /// When there is no banner, the form narrows by the banner width. This must run only once,
        /// or the form would shrink twice.
        /// </summary>
        private void AdNotFound()
        {
            pictureAd.Visible = false;
            // With the sizes from InitializeComponent, a 720-wide client area minus the 220-wide
            // banner leaves 500, the width of panelMain.
            Width -= pictureAd.Width;
        }



        /// <summary>
        /// Invalidating the two text boxes when the panel appears redraws their null-value prompts.
        /// </summary>
        private void ShowMsgLoginUI(bool show)
        {
            SetSelectedColor(buttonLoginByMsg, show);
            panelMsgLogin.Visible = show;
            if(show)
            {
                textBoxMsg.Invalidate();
                textBoxPhone.Invalidate();
            }
        }
        /// <summary>
        /// panelMsgLogin covers the same area as the account controls, so only one set is visible
        /// at a time.
        /// </summary>
        private void ShowAccLoginUI(bool show)
        {
            SetSelectedColor(buttonLoginByAcc, show);
            
            pictureUser.Visible = show;
            picturePwd.Visible = show;
            comboBoxUser.Visible = show;
            textBoxPwd.Visible = show;
            buttonDelPwd.Visible = show;
            checkBoxAutoLogin.Visible = show;
            checkBoxSavePwd.Visible = show;
            if (checkBoxRealTrade != null)
            {
                // Stays hidden on TBSmart builds, matching InitLoadForm.
                checkBoxRealTrade.Visible = show && (!DefineHelper.Instance.IsTBSmart || !hasChkRealTrade);
            }
            // The offline button is hidden in SMS mode. buttonLogin stays visible in both modes,
            // and ButtonLogin_Click picks the path from panelMsgLogin.Visible.
            this.btnOffline.Visible = show;
            if (show)
            {
                // Focus goes back to the user box with the caret after the name.
                comboBoxUser.Focus();
                SelectEndOfUser();
            }
        }
        /// <summary>
        /// The QR and app modes only change their button's highlight; they show no panel.
        /// </summary>
        private void ShowQrCodeLoginUI(bool show)
        {
            SetSelectedColor(buttonLoginByQrCode, show);
        }
        private void ShowAppLoginUI(bool show)
        {
            SetSelectedColor(buttonLoginByApp, show);
        }

        private void SetSelectedColor(System.Windows.Forms.Control ctrl, bool isSelected)
        {
            // Alpha 120 marks the selected mode and 50 the others, over white; these are the
            // starting colors given in InitializeComponent.
            ctrl.BackColor = Color.FromArgb(isSelected ? 120 : 50, Color.White);
        }

        /// <summary>
        /// Buttons are matched by Name, so renaming a button in the designer breaks the switch.
        /// buttonLoginByApp intentionally has no effect here.
        /// </summary>
        private void SwitchLoginUI(Button btn)
        {
            // The as-cast in the click handlers yields null for a sender that is not a Button.
            if(btn == null)
                return;

            // Layout is suspended so all visibility changes lay out once, then PerformLayout
            // applies them.
            panelMain.SuspendLayout();
            // Each case hides the other modes before showing its own, so the focus and caret set
            // by ShowAccLoginUI are not disturbed by later calls.
            switch(btn.Name)
            {
                case "buttonLoginByAcc":
                    ShowMsgLoginUI(false);
                    ShowQrCodeLoginUI(false);
                    ShowAppLoginUI(false);
                    ShowAccLoginUI(true);
                    break;
                case "buttonLoginByMsg":
                    ShowAccLoginUI(false);
                    ShowQrCodeLoginUI(false);
                    ShowAppLoginUI(false);
                    ShowMsgLoginUI(true);
                    break;
                case "buttonLoginByApp":
                    break;
            }
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
        }


        #endregion

        #region AddControls 为不同客户端版本添加控件

        /// <summary>
        /// 为不同客户端版本添加控件
        /// </summary>
        protected void AddAllControls()
        {
            // Must run before OnLoad. InitOnLoad, AttachEvent and BindingData check
            // hasChkRealTrade and hasValidCode at load time and skip controls added later.
            this.SuspendLayout();
            AddCheckBoxRealTrade();
            AddValidCode();
            AddLines();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 实盘交易信任选项
        /// </summary>
        protected bool hasChkRealTrade
        {
            // The real-trade option exists only if AddCheckBoxRealTrade was called.
            get { return this.checkBoxRealTrade != null; }
        }
        protected void AddCheckBoxRealTrade()
        {
            this.checkBoxRealTrade = new System.Windows.Forms.CheckBox();
            this.checkBoxRealTrade.Name = "checkBoxRealTrade";
            this.checkBoxRealTrade.AutoSize = true;
            this.checkBoxRealTrade.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxRealTrade.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.checkBoxRealTrade.ForeColor = System.Drawing.Color.White;
            // Sits on the row of the other two checkboxes, to the right of checkBoxSavePwd at x
            // 123.
            this.checkBoxRealTrade.Location = new System.Drawing.Point(208, 185);
            this.checkBoxRealTrade.Size = new System.Drawing.Size(84, 24);
            this.checkBoxRealTrade.TabIndex = 6;
            this.checkBoxRealTrade.Text = "多点登录";
            this.checkBoxRealTrade.UseVisualStyleBackColor = true;
            this.panelMain.Controls.Add(this.checkBoxRealTrade);
        }

        protected bool hasValidCode
        {
            get { return this.picValidCode != null; }
        }
        protected void AddValidCode()
        {
            // Both validation-code controls start hidden, and nothing in this class shows them.
            this.txtValidCode = new LanroVik.TextBoxPassword();
            this.txtValidCode.NullValuePrompt = "请输入验证码";
            // Reads textBoxPwd's font, so this relies on InitializeComponent having run.
            this.txtValidCode.NullPromptFont = new System.Drawing.Font(textBoxPwd.Font.FontFamily, 12);
            this.txtValidCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtValidCode.Font = new System.Drawing.Font("微软雅黑", 14F);
            // The box spans x 72 to 200 and the picture below spans 200 to 280, the same right
            // edge as the user combo (72 + 208).
            this.txtValidCode.Location = new System.Drawing.Point(72, 182);
            this.txtValidCode.Name = "txtValidCode";
            this.txtValidCode.Size = new System.Drawing.Size(128, 32);
            this.txtValidCode.TabIndex = 3;
            this.txtValidCode.Visible = false;

            this.picValidCode = new System.Windows.Forms.PictureBox();
            this.picValidCode.Location = new System.Drawing.Point(200, 182);
            this.picValidCode.Name = "picValidCode";
            this.picValidCode.Size = new System.Drawing.Size(80, 32);
            this.picValidCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picValidCode.TabIndex = 4;
            this.picValidCode.TabStop = false;
            this.picValidCode.Visible = false;
            this.panelMain.Controls.Add(this.txtValidCode);
            this.panelMain.Controls.Add(this.picValidCode);

        }

        protected void AddLines()
        {
            // Both separators are 1 px wide and 12 px tall at y 308. x 115 falls between the
            // find-password (32–112) and change-password (120–200) buttons, and x 205 between
            // change-password and register (208–288).
            this.labelLine1 = new System.Windows.Forms.Label();
            this.labelLine1.BackColor = System.Drawing.Color.DarkGray;
            this.labelLine1.Location = new System.Drawing.Point(115, 308);
            this.labelLine1.Name = "labelLine1";
            this.labelLine1.Size = new System.Drawing.Size(1, 12);
            this.labelLine1.TabIndex = 13;

            this.labelLine = new System.Windows.Forms.Label();
            this.labelLine.BackColor = System.Drawing.Color.DarkGray;
            this.labelLine.Location = new System.Drawing.Point(205, 308);
            this.labelLine.Name = "labelLine";
            this.labelLine.Size = new System.Drawing.Size(1, 12);
            this.labelLine.TabIndex = 0;

            this.panelMain.Controls.Add(this.labelLine1);
            this.panelMain.Controls.Add(this.labelLine);
        }

        private void lblPrivate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // true selects the privacy-policy text and false the service-agreement text.
            var model = new TipUC(true);
            FormHelper.DialogUserControl(model, new FormOptions("隐私政策", model.Size, true, this));
        }

        private void lblService_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var model = new TipUC(false);
            FormHelper.DialogUserControl(model, new FormOptions("服务协议", model.Size, true, this));
        }

        #endregion
        
        #region Overriden Infrastructure
        /// <summary>
        /// Stops pending async callbacks, through m_isCleaned, before the ViewModel is cleaned up.
        /// </summary>
        private void Cleanup()
        {
            // Set before the ViewModel cleanup, so an SMS callback or countdown step finishing
            // during that cleanup already sees it.
            m_isCleaned = true;
            ViewModel?.Cleanup();
        }

        public void CloseLogin()
        {
            // Closes a modally shown form with Cancel, as buttonClose does.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 重写的Dispose方法，释放对象。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only on explicit disposal. components is always created in
            // InitializeComponent.
            if (disposing && components != null)
            {
                // Cleanup runs before components is disposed.
                Cleanup();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Runs from the constructor before InitOnConstructor. panelMain is added to Controls
        /// before pictureAd, so pictureAd docks first and takes the left 220 px while panelMain
        /// fills the remaining 500. Inside panelMain, labelInfo and the progress bar are both
        /// docked to the bottom edge.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginFormBase));
            this.labelIPV6 = new System.Windows.Forms.Label();
            this.marqueeProgressBarControl1 = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonModifyPwd = new System.Windows.Forms.Button();
            this.buttonRegister = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(components);
            this.buttonFindPwd = new System.Windows.Forms.Button();
            this.comboBoxUser = new LanroVik.ComboBoxEx();
            this.buttonDelPwd = new System.Windows.Forms.Button();
            this.textBoxPwd = new LanroVik.TextBoxPassword();
            this.checkBoxAutoLogin = new System.Windows.Forms.CheckBox();
            this.checkBoxSavePwd = new System.Windows.Forms.CheckBox();
            this.btnOffline = new LanroVik.Common.TBButton();
            this.buttonLogin = new LanroVik.Common.TBButton();
            this.alertControl = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.pictureYzm = new System.Windows.Forms.PictureBox();
            this.picturePwd = new System.Windows.Forms.PictureBox();
            this.pictureUser = new System.Windows.Forms.PictureBox();
            this.pictureType = new System.Windows.Forms.PictureBox();
            this.pictureLineV = new System.Windows.Forms.PictureBox();
            this.buttonLoginByAcc = new System.Windows.Forms.Button();
            this.buttonLoginByApp = new System.Windows.Forms.Button();
            this.buttonLoginByMsg = new System.Windows.Forms.Button();
            this.buttonLoginByQrCode = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.pictureAd = new System.Windows.Forms.PictureBox();
            this.pictureLogo = new System.Windows.Forms.PictureBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelMsgLogin = new System.Windows.Forms.Panel();
            this.comboBoxCountry = new System.Windows.Forms.ComboBox();
            this.textBoxPhone = new LanroVik.TextBoxPassword();
            this.btnGetMsg = new System.Windows.Forms.Button();
            this.textBoxMsg = new LanroVik.TextBoxPassword();
            this.flpReadDoc = new System.Windows.Forms.FlowLayoutPanel();
            this.checkReadDoc = new System.Windows.Forms.CheckBox();
            this.lblPrivate = new System.Windows.Forms.LinkLabel();
            this.lblService = new System.Windows.Forms.LinkLabel();
            this.lblAnd = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureYzm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturePwd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLineV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureAd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelMsgLogin.SuspendLayout();
            this.flpReadDoc.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelIPV6
            // 
            this.labelIPV6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelIPV6.AutoSize = true;
            this.labelIPV6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.labelIPV6.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelIPV6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(16)))), ((int)(((byte)(109)))));
            this.labelIPV6.Location = new System.Drawing.Point(200, 64);
            this.labelIPV6.Name = "labelIPV6";
            this.labelIPV6.Size = new System.Drawing.Size(30, 16);
            this.labelIPV6.TabIndex = 16;
            this.labelIPV6.Text = "IPv6";
            this.labelIPV6.Paint += LabelIPV6_Paint;
            // 
            // marqueeProgressBarControl1
            // 
            this.marqueeProgressBarControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.marqueeProgressBarControl1.EditValue = 0;
            this.marqueeProgressBarControl1.Location = new System.Drawing.Point(1, 353);
            this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
            this.marqueeProgressBarControl1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.marqueeProgressBarControl1.Size = new System.Drawing.Size(498, 6);
            this.marqueeProgressBarControl1.TabIndex = 14;
            this.marqueeProgressBarControl1.Visible = false;
            // 
            // labelInfo
            // 
            this.labelInfo.BackColor = System.Drawing.Color.Transparent;
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelInfo.ForeColor = System.Drawing.Color.White;
            this.labelInfo.Location = new System.Drawing.Point(1, 333);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(498, 20);
            this.labelInfo.TabIndex = 15;
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVersion.ForeColor = System.Drawing.Color.White;
            this.labelVersion.Location = new System.Drawing.Point(72, 65);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(0, 20);
            this.labelVersion.TabIndex = 27;
            // 
            // buttonModifyPwd
            // 
            this.buttonModifyPwd.BackColor = System.Drawing.Color.Transparent;
            this.buttonModifyPwd.FlatAppearance.BorderSize = 0;
            this.buttonModifyPwd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonModifyPwd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonModifyPwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonModifyPwd.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonModifyPwd.ForeColor = System.Drawing.Color.White;
            this.buttonModifyPwd.Location = new System.Drawing.Point(120, 299);
            this.buttonModifyPwd.Name = "buttonModifyPwd";
            this.buttonModifyPwd.Size = new System.Drawing.Size(80, 25);
            this.buttonModifyPwd.TabIndex = 8;
            this.buttonModifyPwd.Text = "修改密码";
            this.buttonModifyPwd.UseVisualStyleBackColor = false;
            // 
            // buttonRegister
            // 
            this.buttonRegister.BackColor = System.Drawing.Color.Transparent;
            this.buttonRegister.FlatAppearance.BorderSize = 0;
            this.buttonRegister.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonRegister.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonRegister.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRegister.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonRegister.ForeColor = System.Drawing.Color.White;
            this.buttonRegister.Location = new System.Drawing.Point(208, 299);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new System.Drawing.Size(80, 25);
            this.buttonRegister.TabIndex = 9;
            this.buttonRegister.Text = "注册账号";
            this.buttonRegister.UseVisualStyleBackColor = false;
            // 
            // buttonFindPwd
            // 
            this.buttonFindPwd.BackColor = System.Drawing.Color.Transparent;
            this.buttonFindPwd.FlatAppearance.BorderSize = 0;
            this.buttonFindPwd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonFindPwd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonFindPwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonFindPwd.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonFindPwd.ForeColor = System.Drawing.Color.White;
            this.buttonFindPwd.Location = new System.Drawing.Point(32, 299);
            this.buttonFindPwd.Name = "buttonFindPwd";
            this.buttonFindPwd.Size = new System.Drawing.Size(80, 25);
            this.buttonFindPwd.TabIndex = 24;
            this.buttonFindPwd.Text = "忘记密码";
            this.buttonFindPwd.UseVisualStyleBackColor = false;
            // 
            // comboBoxUser
            // 
            this.comboBoxUser.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxUser.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxUser.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxUser.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.comboBoxUser.FormattingEnabled = true;
            this.comboBoxUser.ItemHeight = 26;
            this.comboBoxUser.Location = new System.Drawing.Point(72, 103);
            this.comboBoxUser.Name = "comboBoxUser";
            this.comboBoxUser.Size = new System.Drawing.Size(208, 32);
            this.comboBoxUser.TabIndex = 0;
            // 
            // buttonDelPwd
            // 
            this.buttonDelPwd.BackColor = System.Drawing.Color.White;
            this.buttonDelPwd.FlatAppearance.BorderSize = 0;
            this.buttonDelPwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDelPwd.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDelPwd.ForeColor = System.Drawing.Color.DarkGray;
            this.buttonDelPwd.Location = new System.Drawing.Point(258, 148);
            this.buttonDelPwd.Name = "buttonDelPwd";
            this.buttonDelPwd.Size = new System.Drawing.Size(20, 28);
            this.buttonDelPwd.TabIndex = 2;
            this.buttonDelPwd.Text = "X";
            this.buttonDelPwd.UseVisualStyleBackColor = false;
            // 
            // textBoxPwd
            // 
            this.textBoxPwd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxPwd.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxPwd.Location = new System.Drawing.Point(72, 146);
            this.textBoxPwd.Name = "textBoxPwd";
            this.textBoxPwd.PasswordChar = '*';
            this.textBoxPwd.Size = new System.Drawing.Size(208, 32);
            this.textBoxPwd.TabIndex = 1;
            // 
            // checkBoxAutoLogin
            // 
            this.checkBoxAutoLogin.AutoSize = true;
            this.checkBoxAutoLogin.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxAutoLogin.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.checkBoxAutoLogin.ForeColor = System.Drawing.Color.White;
            this.checkBoxAutoLogin.Location = new System.Drawing.Point(38, 185);
            this.checkBoxAutoLogin.Name = "checkBoxAutoLogin";
            this.checkBoxAutoLogin.Size = new System.Drawing.Size(84, 24);
            this.checkBoxAutoLogin.TabIndex = 4;
            this.checkBoxAutoLogin.Text = "自动登录";
            this.checkBoxAutoLogin.UseVisualStyleBackColor = true;
            // 
            // checkBoxSavePwd
            // 
            this.checkBoxSavePwd.AutoSize = true;
            this.checkBoxSavePwd.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxSavePwd.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.checkBoxSavePwd.ForeColor = System.Drawing.Color.White;
            this.checkBoxSavePwd.Location = new System.Drawing.Point(123, 185);
            this.checkBoxSavePwd.Name = "checkBoxSavePwd";
            this.checkBoxSavePwd.Size = new System.Drawing.Size(84, 24);
            this.checkBoxSavePwd.TabIndex = 5;
            this.checkBoxSavePwd.Text = "保存密码";
            this.checkBoxSavePwd.UseVisualStyleBackColor = true;
            // 
            // btnOffline
            // 
            this.btnOffline.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.btnOffline.FlatAppearance.BorderSize = 0;
            this.btnOffline.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.btnOffline.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.btnOffline.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOffline.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOffline.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.btnOffline.Location = new System.Drawing.Point(40, 264);
            this.btnOffline.Name = "btnOffline";
            this.btnOffline.Size = new System.Drawing.Size(240, 32);
            this.btnOffline.TabIndex = 3;
            this.btnOffline.Text = "脱  机";
            this.btnOffline.UseVisualStyleBackColor = false;
            // 
            // buttonLogin
            // 
            this.buttonLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(164)))), ((int)(((byte)(44)))));
            this.buttonLogin.FlatAppearance.BorderSize = 0;
            this.buttonLogin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(80)))), ((int)(((byte)(120)))));
            this.buttonLogin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(130)))), ((int)(((byte)(200)))));
            this.buttonLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLogin.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonLogin.ForeColor = System.Drawing.Color.White;
            this.buttonLogin.Location = new System.Drawing.Point(40, 224);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new System.Drawing.Size(240, 32);
            this.buttonLogin.TabIndex = 2;
            this.buttonLogin.Text = "登  录";
            this.buttonLogin.UseVisualStyleBackColor = false;
            // 
            // alertControl
            // 
            this.alertControl.AutoFormDelay = 10000;
            this.alertControl.FormMaxCount = 1;
            this.alertControl.FormShowingEffect = DevExpress.XtraBars.Alerter.AlertFormShowingEffect.FadeIn;
            this.alertControl.ShowPinButton = false;
            // 
            // pictureYzm
            // 
            this.pictureYzm.BackColor = System.Drawing.Color.White;
            this.pictureYzm.BackgroundImage = BelriVia.Core.Properties.Resources.yzm;
            this.pictureYzm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureYzm.Location = new System.Drawing.Point(40, 189);
            this.pictureYzm.Name = "pictureYzm";
            this.pictureYzm.Size = new System.Drawing.Size(32, 32);
            this.pictureYzm.TabIndex = 30;
            this.pictureYzm.TabStop = false;
            this.pictureYzm.Visible = false;
            // 
            // picturePwd
            // 
            this.picturePwd.BackColor = System.Drawing.Color.White;
            this.picturePwd.BackgroundImage = BelriVia.Core.Properties.Resources.passward;
            this.picturePwd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picturePwd.Location = new System.Drawing.Point(40, 146);
            this.picturePwd.Name = "picturePwd";
            this.picturePwd.Size = new System.Drawing.Size(32, 32);
            this.picturePwd.TabIndex = 30;
            this.picturePwd.TabStop = false;
            // 
            // pictureUser
            // 
            this.pictureUser.BackColor = System.Drawing.Color.White;
            this.pictureUser.BackgroundImage = BelriVia.Core.Properties.Resources.user;
            this.pictureUser.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureUser.Location = new System.Drawing.Point(40, 103);
            this.pictureUser.Name = "pictureUser";
            this.pictureUser.Size = new System.Drawing.Size(32, 32);
            this.pictureUser.TabIndex = 30;
            this.pictureUser.TabStop = false;
            // 
            // pictureType
            // 
            this.pictureType.BackColor = System.Drawing.Color.Transparent;
            this.pictureType.BackgroundImage = BelriVia.Core.Properties.Resources.login_type;
            this.pictureType.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureType.Location = new System.Drawing.Point(330, 87);
            this.pictureType.Name = "pictureType";
            this.pictureType.Size = new System.Drawing.Size(129, 16);
            this.pictureType.TabIndex = 29;
            this.pictureType.TabStop = false;
            // 
            // pictureLineV
            // 
            this.pictureLineV.BackColor = System.Drawing.Color.Transparent;
            this.pictureLineV.BackgroundImage = BelriVia.Core.Properties.Resources.line_v;
            this.pictureLineV.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureLineV.Location = new System.Drawing.Point(306, 102);
            this.pictureLineV.Name = "pictureLineV";
            this.pictureLineV.Size = new System.Drawing.Size(1, 219);
            this.pictureLineV.TabIndex = 29;
            this.pictureLineV.TabStop = false;
            // 
            // buttonLoginByAcc
            // 
            this.buttonLoginByAcc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByAcc.FlatAppearance.BorderSize = 0;
            this.buttonLoginByAcc.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByAcc.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByAcc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLoginByAcc.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonLoginByAcc.ForeColor = System.Drawing.Color.White;
            this.buttonLoginByAcc.Image = BelriVia.Core.Properties.Resources.zh;
            this.buttonLoginByAcc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonLoginByAcc.Location = new System.Drawing.Point(330, 128);
            this.buttonLoginByAcc.Name = "buttonLoginByAcc";
            this.buttonLoginByAcc.Size = new System.Drawing.Size(130, 32);
            this.buttonLoginByAcc.TabIndex = 25;
            this.buttonLoginByAcc.Text = "  账户登录";
            this.buttonLoginByAcc.UseVisualStyleBackColor = false;
            // 
            // buttonLoginByApp
            // 
            this.buttonLoginByApp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByApp.Enabled = false;
            this.buttonLoginByApp.FlatAppearance.BorderSize = 0;
            this.buttonLoginByApp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByApp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByApp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLoginByApp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonLoginByApp.ForeColor = System.Drawing.Color.White;
            this.buttonLoginByApp.Image = BelriVia.Core.Properties.Resources.qr_code;
            this.buttonLoginByApp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonLoginByApp.Location = new System.Drawing.Point(330, 254);
            this.buttonLoginByApp.Name = "buttonLoginByApp";
            this.buttonLoginByApp.Size = new System.Drawing.Size(130, 32);
            this.buttonLoginByApp.TabIndex = 27;
            this.buttonLoginByApp.Text = "  扫码登录";
            this.buttonLoginByApp.UseVisualStyleBackColor = false;
            // 
            // buttonLoginByMsg
            // 
            this.buttonLoginByMsg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByMsg.FlatAppearance.BorderSize = 0;
            this.buttonLoginByMsg.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByMsg.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByMsg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLoginByMsg.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonLoginByMsg.ForeColor = System.Drawing.Color.White;
            this.buttonLoginByMsg.Image = BelriVia.Core.Properties.Resources.dx;
            this.buttonLoginByMsg.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonLoginByMsg.Location = new System.Drawing.Point(330, 212);
            this.buttonLoginByMsg.Name = "buttonLoginByMsg";
            this.buttonLoginByMsg.Size = new System.Drawing.Size(130, 32);
            this.buttonLoginByMsg.TabIndex = 28;
            this.buttonLoginByMsg.Text = "  短信登录";
            this.buttonLoginByMsg.UseVisualStyleBackColor = false;
            // 
            // buttonLoginByQrCode
            // 
            this.buttonLoginByQrCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByQrCode.FlatAppearance.BorderSize = 0;
            this.buttonLoginByQrCode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByQrCode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonLoginByQrCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLoginByQrCode.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonLoginByQrCode.ForeColor = System.Drawing.Color.White;
            this.buttonLoginByQrCode.Image = BelriVia.Core.Properties.Resources.wx;
            this.buttonLoginByQrCode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonLoginByQrCode.Location = new System.Drawing.Point(330, 170);
            this.buttonLoginByQrCode.Name = "buttonLoginByQrCode";
            this.buttonLoginByQrCode.Size = new System.Drawing.Size(130, 32);
            this.buttonLoginByQrCode.TabIndex = 26;
            this.buttonLoginByQrCode.Text = "  微信登录";
            this.buttonLoginByQrCode.UseVisualStyleBackColor = false;
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.Color.Transparent;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.FlatAppearance.BorderColor = System.Drawing.Color.Red;
            this.buttonClose.FlatAppearance.BorderSize = 0;
            this.buttonClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.buttonClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
            this.buttonClose.Location = new System.Drawing.Point(468, 0);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(32, 32);
            this.buttonClose.TabIndex = 7;
            this.buttonClose.TabStop = false;
            this.buttonClose.UseVisualStyleBackColor = false;
            // 
            // pictureAd
            // 
            this.pictureAd.BackColor = System.Drawing.Color.White;
            this.pictureAd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureAd.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureAd.Location = new System.Drawing.Point(0, 0);
            this.pictureAd.Name = "pictureAd";
            this.pictureAd.Size = new System.Drawing.Size(220, 376);
            this.pictureAd.TabIndex = 28;
            this.pictureAd.TabStop = false;
            this.pictureAd.Click += PictureAd_Click;
            // 
            // pictureLogo
            // 
            this.pictureLogo.BackColor = System.Drawing.Color.Transparent;
            this.pictureLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureLogo.Location = new System.Drawing.Point(40, 10);
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Size = new System.Drawing.Size(240, 55);
            this.pictureLogo.TabIndex = 31;
            this.pictureLogo.TabStop = false;
            this.pictureLogo.MouseDown += PanelMain_MouseDown;
            // 
            // flpReadDoc
            // 
            this.flpReadDoc.AutoSize = true;
            flpReadDoc.Controls.Add(this.checkReadDoc);
            flpReadDoc.Controls.Add(this.lblPrivate);
            flpReadDoc.Controls.Add(this.lblAnd);
            flpReadDoc.Controls.Add(this.lblService);
            flpReadDoc.Location = new System.Drawing.Point(42, 325);
            flpReadDoc.Margin = new System.Windows.Forms.Padding(0);
            flpReadDoc.Name = "flpReadDoc";
            flpReadDoc.Size = new System.Drawing.Size(187, 40);
            flpReadDoc.TabIndex = 10;
            // 
            //checkReadDoc
            // 
            this.checkReadDoc.AutoSize = true;
            this.checkReadDoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkReadDoc.BackColor = System.Drawing.Color.Transparent;
            this.checkReadDoc.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.checkReadDoc.ForeColor = System.Drawing.Color.White;
            this.checkReadDoc.Location = new System.Drawing.Point(0, 0);
            this.checkReadDoc.Margin = new System.Windows.Forms.Padding(0);
            this.checkReadDoc.Name = "checkReadDoc";
            this.checkReadDoc.Size = new System.Drawing.Size(80, 24);
            this.checkReadDoc.TabIndex = 5;
            this.checkReadDoc.Text = "已阅读并同意";
            this.checkReadDoc.UseVisualStyleBackColor = true;
            // 
            // lblPrivate
            // 
            this.lblPrivate.AutoSize = true;
            this.lblPrivate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPrivate.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPrivate.ForeColor = System.Drawing.Color.FromArgb(250, 195, 80);
            this.lblPrivate.LinkColor = System.Drawing.Color.FromArgb(250, 195, 80);
            this.lblPrivate.Location = new System.Drawing.Point(83, 0);
            this.lblPrivate.Margin = new System.Windows.Forms.Padding(0);
            this.lblPrivate.Name = "lblPrivate";
            this.lblPrivate.Size = new System.Drawing.Size(65, 24);
            this.lblPrivate.TabIndex = 12;
            this.lblPrivate.Text = "隐私政策";
            this.lblPrivate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPrivate.LinkClicked += lblPrivate_LinkClicked;
            // 
            // lblAnd
            // 
            this.lblAnd.AutoSize = true;
            this.lblAnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAnd.BackColor = System.Drawing.Color.Transparent;
            this.lblAnd.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAnd.ForeColor = System.Drawing.Color.White;
            this.lblAnd.Location = new System.Drawing.Point(150, 0);
            this.lblAnd.Margin = new System.Windows.Forms.Padding(0);
            this.lblAnd.Name = "lblAnd";
            this.lblAnd.Size = new System.Drawing.Size(8, 24);
            this.lblAnd.TabIndex = 27;
            this.lblAnd.Text = "和";
            this.lblAnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblService
            // 
            this.lblService.AutoSize = true;
            this.lblService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblService.BackColor = System.Drawing.Color.Transparent;
            this.lblService.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblService.ForeColor = System.Drawing.Color.FromArgb(250, 195, 80);
            this.lblService.LinkColor = System.Drawing.Color.FromArgb(250, 195, 80);
            this.lblService.Location = new System.Drawing.Point(160, 0);
            this.lblService.Margin = new System.Windows.Forms.Padding(0);
            this.lblService.Name = "lblService";
            this.lblService.Size = new System.Drawing.Size(65, 24);
            this.lblService.TabIndex = 12;
            this.lblService.TabStop = true;
            this.lblService.Text = "服务协议";
            this.lblService.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblService.LinkClicked += lblService_LinkClicked;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.Transparent;
            #region addcontrols
            this.panelMain.Controls.Add(this.checkBoxAutoLogin);
            this.panelMain.Controls.Add(this.labelInfo);
            this.panelMain.Controls.Add(this.labelIPV6);
            this.panelMain.Controls.Add(this.marqueeProgressBarControl1);
            this.panelMain.Controls.Add(this.buttonClose);
            this.panelMain.Controls.Add(this.buttonLogin);
            this.panelMain.Controls.Add(this.btnOffline);
            this.panelMain.Controls.Add(this.checkBoxSavePwd);
            this.panelMain.Controls.Add(this.buttonDelPwd);
            this.panelMain.Controls.Add(this.textBoxPwd);
            this.panelMain.Controls.Add(this.comboBoxUser);
            this.panelMain.Controls.Add(this.buttonLoginByQrCode);
            this.panelMain.Controls.Add(this.buttonLoginByMsg);
            this.panelMain.Controls.Add(this.buttonLoginByApp);
            this.panelMain.Controls.Add(this.buttonLoginByAcc);
            this.panelMain.Controls.Add(this.buttonFindPwd);
            this.panelMain.Controls.Add(this.buttonRegister);
            this.panelMain.Controls.Add(this.buttonModifyPwd);
            this.panelMain.Controls.Add(this.labelVersion);
            this.panelMain.Controls.Add(this.pictureLineV);
            this.panelMain.Controls.Add(this.pictureType);
            this.panelMain.Controls.Add(this.pictureUser);
            this.panelMain.Controls.Add(this.picturePwd);
            this.panelMain.Controls.Add(this.pictureYzm);
            this.panelMain.Controls.Add(this.pictureLogo);
            this.panelMain.Controls.Add(this.panelMsgLogin);
            this.panelMain.Controls.Add(this.flpReadDoc);
            #endregion
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(220, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.panelMain.Size = new System.Drawing.Size(500, 376);
            this.panelMain.TabIndex = 32;
            this.panelMain.MouseDown += PanelMain_MouseDown;
            // 
            // panelMsgLogin
            // 
            this.panelMsgLogin.BackColor = System.Drawing.Color.Transparent;
            this.panelMsgLogin.Controls.Add(this.comboBoxCountry);
            this.panelMsgLogin.Controls.Add(this.textBoxPhone);
            this.panelMsgLogin.Controls.Add(this.btnGetMsg);
            this.panelMsgLogin.Controls.Add(this.textBoxMsg);
            this.panelMsgLogin.Location = new System.Drawing.Point(30, 118);
            this.panelMsgLogin.Name = "panelMsgLogin";
            this.panelMsgLogin.Size = new System.Drawing.Size(260, 100);
            this.panelMsgLogin.TabIndex = 32;
            this.panelMsgLogin.Visible = false;
            // 
            // comboBoxCountry
            // 
            this.comboBoxCountry.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxCountry.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxCountry.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxCountry.Enabled = false;
            this.comboBoxCountry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxCountry.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.comboBoxCountry.FormattingEnabled = true;
            this.comboBoxCountry.ItemHeight = 26;
            this.comboBoxCountry.Items.AddRange(new object[] {"+86"});
            this.comboBoxCountry.Location = new System.Drawing.Point(10, 10);
            this.comboBoxCountry.Name = "comboBoxCountry";
            this.comboBoxCountry.Size = new System.Drawing.Size(73, 32);
            this.comboBoxCountry.TabIndex = 5;
            // 
            // textBoxPhone
            // 
            this.textBoxPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxPhone.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxPhone.Location = new System.Drawing.Point(90, 10);
            this.textBoxPhone.Name = "textBoxPhone";
            this.textBoxPhone.Size = new System.Drawing.Size(160, 32);
            this.textBoxPhone.TabIndex = 4;
            // 
            // btnGetMsg
            // 
            this.btnGetMsg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(164)))), ((int)(((byte)(44)))));
            this.btnGetMsg.FlatAppearance.BorderSize = 0;
            this.btnGetMsg.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(80)))), ((int)(((byte)(120)))));
            this.btnGetMsg.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(130)))), ((int)(((byte)(200)))));
            this.btnGetMsg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGetMsg.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.btnGetMsg.ForeColor = System.Drawing.Color.White;
            this.btnGetMsg.Location = new System.Drawing.Point(160, 52);
            this.btnGetMsg.Name = "btnGetMsg";
            this.btnGetMsg.Size = new System.Drawing.Size(90, 32);
            this.btnGetMsg.TabIndex = 3;
            this.btnGetMsg.Text = "获取验证码";
            this.btnGetMsg.UseVisualStyleBackColor = false;
            this.btnGetMsg.Click += BtnGetMsg_Click;
            // 
            // textBoxMsg
            // 
            this.textBoxMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxMsg.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxMsg.Location = new System.Drawing.Point(10, 52);
            this.textBoxMsg.Name = "textBoxMsg";
            this.textBoxMsg.Size = new System.Drawing.Size(142, 32);
            this.textBoxMsg.TabIndex = 2;
            // 
            // LoginFormBase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(16)))), ((int)(((byte)(109)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(720, 376);
            this.Controls.Add(panelMain);
            this.Controls.Add(pictureAd);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginFormBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureYzm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturePwd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLineV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureAd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelMsgLogin.ResumeLayout(false);
            this.panelMsgLogin.PerformLayout();
            this.flpReadDoc.ResumeLayout(false);
            this.flpReadDoc.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
