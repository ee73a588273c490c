/*
 * A settings panel that lets the user edit the general settings on a copy and, on confirmation,
 * makes that copy the global settings. The constructor copies the global general settings into a
 * GenericSettingsViewModel and then binds every control through one BindingSource. Ticking boxes
 * writes straight into the copy, and the status bar and auto-login boxes also run ViewModel
 * commands as soon as they change. checkOk commits the copy: it replaces the global settings,
 * saves them, and applies the language, the refresh interval and the lock restart. checkOk is
 * reached from the OK button or from the host form's FormClosing, which is hooked only once Load
 * has fired.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Common;
using ZenleTec.Modules.Interfaces;
using System.Drawing;

namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
    /// <summary>
    /// 通用设置界面
    /// </summary>
    public class GenericSettingUC : BriviVik.Modules.Common.Forms.BaseUserControl, IGenericSettingsView
    {
        /// <summary>
        /// The single source for every binding below, so all of them share one binding manager; the
        /// lock check box's refresh relies on that to reach the timeout field and labels.
        /// </summary>
        private BindingSource bs = new BindingSource();
        /// <summary>
        /// Set by checkOk and never cleared, so one instance of this panel commits settings at most
        /// once.
        /// </summary>
        private bool m_isOked = false;

        /// <summary>
        /// 界面和ViewModel
        /// </summary>
        public GenericSettingsViewModel viewModel { get;set; }
      
        /// <summary>
        /// Reading returns the backing viewModel property. Writing also stores the same object in
        /// the base control, so assigning viewModel directly would leave the base holding the old
        /// object.
        /// </summary>
        public GenericSettingsViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public GenericSettingUC()
        {
            InitializeComponent();
            // The setter also hands the ViewModel to the base control. It must run before
            // SetGeneralSettings and Init, since the bindings read from it.
            this.ViewModel = new GenericSettingsViewModel(this);
            // The panel edits a copy, so Cancel and the close box leave the global settings as they were.
            var gs = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins;
            // A null global passes null through. Otherwise the serialize and deserialize round
            // trip builds a separate GeneralSettings instance for the bindings to write into.
            ViewModel.SetGeneralSettings(gs == null ? null : Serializer.XmlDeserializer<BriviVik.Modules.Model.Settings.GeneralSettings>(Serializer.XmlSerializer(gs)));
            ControlAppearance.ControlAutoSize(this, false, false, true, false);
            // Runs after SetGeneralSettings so that the GsSetting paths in the bindings resolve
            // against the copy.
            Init();
            this.Load += GenericSettingUC_Load;
        }

        void GenericSettingUC_Load(object sender, EventArgs e) {
            // FindForm returns null until the control sits on a form, so the closing hook is
            // attached here rather than in the constructor.
            this.FindForm().FormClosing += GenericSettingUC_FormClosing;
        }

        /// <summary>
        /// The cast holds because this handler is attached only to the form returned by FindForm in
        /// the Load handler.
        /// </summary>
        private void GenericSettingUC_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The save runs only when the dialog closes with OK; Cancel and the close box discard edits.
            if (((Form)sender).DialogResult == DialogResult.OK)
                checkOk();          
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            AttachEvent();
            SetBinding();
        }

        /// <summary>
        /// 设置绑定
        /// </summary>
        private void SetBinding()
        {
            // The source is set before any binding is added, so paths such as "GsSetting.X" are
            // resolved against the ViewModel's type.
            bs.DataSource = this.ViewModel;

            // With OnPropertyChanged, each tick is written into the copied settings at once rather
            // than when the control loses focus.
            chkAutoLogin.DataBindings.Add("Checked", bs, "GsSetting.IsSettingAutoLogin", false, DataSourceUpdateMode.OnPropertyChanged);
            chkIsVisStatusBar.DataBindings.Add("Checked", bs, "GsSetting.StatusBarIsVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            chkShowStatusBarInfo.DataBindings.Add("Checked", bs, "GsSetting.ShowStatusBarInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            chkIsAutoCompileAll.DataBindings.Add("Checked", bs, "GsSetting.IsAutoCompileAll",false,DataSourceUpdateMode.OnPropertyChanged);
            ckbOptimizeApplyAll.DataBindings.Add("Checked", bs, "GsSetting.IsOptimizeApplyAll", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbAutoOpenAccountPages.DataBindings.Add("Checked", bs, "GsSetting.IsAutoOpenAccountPages", false, DataSourceUpdateMode.OnPropertyChanged);

            // Each radio button binds to its own ViewModel property rather than to a GsSetting
            // member.
            radBtnDesktop.DataBindings.Add("Checked", bs, "IsDesktop", false, DataSourceUpdateMode.OnPropertyChanged);
            radBtnLastActivePage.DataBindings.Add("Checked", bs, "IsLastActivePage", false, DataSourceUpdateMode.OnPropertyChanged);
            radBtnLastPages.DataBindings.Add("Checked", bs, "IsLastPages", false, DataSourceUpdateMode.OnPropertyChanged);

            chkGangedMsg.DataBindings.Add("Checked", bs, "GsSetting.EnableGangedMsg", false, DataSourceUpdateMode.OnPropertyChanged);

            comRefreshInterval.DataBindings.Add("DataSource", bs, "RefreshIntervalData", false, DataSourceUpdateMode.OnPropertyChanged);
            // Bind the item list first, so SelectedValue can find a matching entry when it is
            // applied.
            comRefreshInterval.DataBindings.Add("SelectedValue", bs, "GsSetting.RefreshDataInterval", false, DataSourceUpdateMode.OnPropertyChanged);

            //软件锁时间设置
            numWaitTime.Maximum = Decimal.MaxValue;
            // Set the range before binding Value, because NumericUpDown rejects a Value outside
            // Minimum..Maximum.
            numWaitTime.Minimum = 15;//最短时间15秒
            numWaitTime.DataBindings.Add("Value", bs, "GsSetting.WaitTimeNum", false, DataSourceUpdateMode.OnPropertyChanged);
            // These four bindings share EnableSafePassword, so ticking the lock box enables the
            // timeout field and its labels at once.
            numWaitTime.DataBindings.Add("Enabled", bs, "GsSetting.EnableSafePassword", false, DataSourceUpdateMode.OnPropertyChanged);
            lblSoftTitle.DataBindings.Add("Enabled", bs, "GsSetting.EnableSafePassword", false, DataSourceUpdateMode.OnPropertyChanged);
            lblSoftUnit.DataBindings.Add("Enabled", bs, "GsSetting.EnableSafePassword", false, DataSourceUpdateMode.OnPropertyChanged);
            chkEnableSoftLock.DataBindings.Add("Checked", bs, "GsSetting.EnableSafePassword", false, DataSourceUpdateMode.OnPropertyChanged);
            // Mono's BindingSource does not follow a plain object's value changes (.NET's refreshes the other bindings on it): they are read again here.
            chkEnableSoftLock.CheckedChanged += (s, e) => (chkEnableSoftLock.DataBindings["Checked"].BindingManagerBase as CurrencyManager)?.Refresh();

            // The server name typed here is written into GsSetting on every keystroke.
            tbUpdateTimeServer.DataBindings.Add("Text", bs, "GsSetting.UpdateTimeServer", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbAutoUpdateTime.DataBindings.Add("Checked", bs, "GsSetting.UpdateTimeEnable", false, DataSourceUpdateMode.OnPropertyChanged);

            // Only the visibility changes; the binding stays, so the stored value is kept as it
            // was.
            if (ImageConsts.BrokerInfo.IsSmart())
            {
                this.ckbOptimizeApplyAll.Visible = false;
            }

            if (AppHelper.BrokerCommFuncDisabled)
            {
                // Auto-login is forced off and hidden. The left-column boxes move up by its Top,
                // e.g. the status bar box goes from 44 to 23. The right-column boxes are not
                // moved.
                this.ViewModel.GsSetting.IsSettingAutoLogin = false;
                int distanceY = chkAutoLogin.Top;
                chkAutoLogin.Visible = false;             
                // Only the controls at x=17 move. ckbOptimizeApplyAll and ckbAutoOpenAccountPages
                // sit at x=283 and keep their places.
                this.chkIsAutoCompileAll.Top -= distanceY;
                this.chkShowStatusBarInfo.Top -= distanceY;
                this.chkIsVisStatusBar.Top -= distanceY;
            }
        }

        /// <summary>
        /// 绑定控件事件
        /// </summary>
        private void AttachEvent()
        {
            // Only these two check boxes carry handlers; every other check box just updates
            // GsSetting through its binding.
            this.chkAutoLogin.CheckedChanged += ChkAutoLogin_CheckedChanged;
            this.chkIsVisStatusBar.CheckedChanged += ChkIsVisStatusBar_CheckedChanged;
            this.btnOK.Click += BtnOK_Click;
            this.btnCancel.Click += BtnCancel_Click;
        }


        /// <summary>
        /// The closing handler then sees Cancel and skips checkOk, so the copy is dropped.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Form.DialogResult = DialogResult.Cancel;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            checkOk();
            // The save has already run above, so the closing handler that follows finds m_isOked
            // set and returns.
            Form.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Commits the edited copy and applies the parts that take effect at once. The steps after
        /// the null check run only on the first call for this instance.
        /// </summary>
        private void checkOk()
        {
            // Closing through OK runs this twice: once from the click and again from FormClosing.
            // The flag makes the second call return, so settings are saved and applied only once
            // per panel.
            if (m_isOked)
                return;

            // With no ViewModel, nothing is saved and the flag stays unset.
            if (ViewModel == null)
                return;

            // The flag is set before any work, so a call that arrives during the save also returns
            // early.
            m_isOked = true;
            // The ViewModel's settings object becomes the global one. It must be assigned before
            // saving, because the save and the three steps below all read the global settings.
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = ViewModel.GsSetting;
            // Saves the object just installed, which is the same object the bindings have been
            // editing.
            SysGlobals.SaveSysGeneralSettings();
            // The language is read back from the global settings, so it reflects the value chosen
            // in this panel.
            LanguageFactory.GetCulture(BriviVik.Common.CommonHelper.LanguageToString(SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.SysLanguage));
            //设置界面数据刷新时间
            DataManager.Instance.DataCenter.WindowIdleTime = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.RefreshDataInterval;

            //重启软件锁检测
            if (ViewModel.GsSetting.EnableSafePassword)
            {
                // The lock check is restarted only when the lock is enabled.
                AppHelper.CMainForm.RestartoSafeCheck();
            }

        }

        /// <summary>
        /// 状态栏可见
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkIsVisStatusBar_CheckedChanged(object sender, EventArgs e)
        {
            // The ViewModel is set in the constructor, so this check only matters if it is later
            // replaced with null.
            if (ViewModel == null)
                return;
            // Status bar visibility is applied immediately, not when the window closes.
            ViewModel.GsSetting.StatusBarIsVisible = chkIsVisStatusBar.Checked;
            // Checked is copied by hand, so GsSetting holds the new value before the command runs
            // whether or not the binding has already written it.
            ViewModel.ShowStatusBarCmd.Execute(null);
        }

        /// <summary>
        /// 自动登录设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkAutoLogin_CheckedChanged(object sender, EventArgs e)
        {            
            if (ViewModel == null)            
                return;
            
            // No value is copied here, so the command sees whatever the binding has written to
            // IsSettingAutoLogin by the time this handler runs.
            ViewModel.AutoLoginSettingCmd.Execute(null);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when there is one, then lets the base class dispose
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gBoxGeneric = new System.Windows.Forms.GroupBox();
            this.ckbOptimizeApplyAll = new System.Windows.Forms.CheckBox();
            this.chkIsAutoCompileAll = new System.Windows.Forms.CheckBox();
            this.chkShowStatusBarInfo = new System.Windows.Forms.CheckBox();
            this.chkIsVisStatusBar = new System.Windows.Forms.CheckBox();
            this.chkAutoLogin = new System.Windows.Forms.CheckBox();
            this.gBoxStart = new System.Windows.Forms.GroupBox();
            this.radBtnLastActivePage = new System.Windows.Forms.RadioButton();
            this.radBtnLastPages = new System.Windows.Forms.RadioButton();
            this.radBtnDesktop = new System.Windows.Forms.RadioButton();
            this.gBoxOther = new System.Windows.Forms.GroupBox();
            this.ckbAutoUpdateTime = new System.Windows.Forms.CheckBox();
            this.tbUpdateTimeServer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkEnableSoftLock = new System.Windows.Forms.CheckBox();
            this.lblSoftUnit = new System.Windows.Forms.Label();
            this.numWaitTime = new System.Windows.Forms.NumericUpDown();
            this.lblSoftTitle = new System.Windows.Forms.Label();
            this.chkGangedMsg = new System.Windows.Forms.CheckBox();
            this.comRefreshInterval = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.ckbAutoOpenAccountPages = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.gBoxGeneric.SuspendLayout();
            this.gBoxStart.SuspendLayout();
            this.gBoxOther.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWaitTime)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gBoxGeneric, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gBoxStart, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.gBoxOther, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 15);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(571, 487);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gBoxGeneric
            // 
            this.gBoxGeneric.Controls.Add(this.ckbAutoOpenAccountPages);
            this.gBoxGeneric.Controls.Add(this.ckbOptimizeApplyAll);
            this.gBoxGeneric.Controls.Add(this.chkIsAutoCompileAll);
            this.gBoxGeneric.Controls.Add(this.chkShowStatusBarInfo);
            this.gBoxGeneric.Controls.Add(this.chkIsVisStatusBar);
            this.gBoxGeneric.Controls.Add(this.chkAutoLogin);
            this.gBoxGeneric.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxGeneric.Location = new System.Drawing.Point(3, 3);
            this.gBoxGeneric.Name = "gBoxGeneric";
            this.gBoxGeneric.Size = new System.Drawing.Size(565, 143);
            this.gBoxGeneric.TabIndex = 0;
            this.gBoxGeneric.TabStop = false;
            this.gBoxGeneric.Text = "常规设置";
            // 
            // ckbOptimizeApplyAll
            // 
            this.ckbOptimizeApplyAll.AutoSize = true;
            this.ckbOptimizeApplyAll.Location = new System.Drawing.Point(283, 21);
            this.ckbOptimizeApplyAll.Name = "ckbOptimizeApplyAll";
            this.ckbOptimizeApplyAll.Size = new System.Drawing.Size(180, 16);
            this.ckbOptimizeApplyAll.TabIndex = 5;
            this.ckbOptimizeApplyAll.Text = "策略优化自动应用图表和单元";
            this.ckbOptimizeApplyAll.UseVisualStyleBackColor = true;
            // 
            // chkIsAutoCompileAll
            // 
            this.chkIsAutoCompileAll.AutoSize = true;
            this.chkIsAutoCompileAll.Location = new System.Drawing.Point(17, 113);
            this.chkIsAutoCompileAll.Name = "chkIsAutoCompileAll";
            this.chkIsAutoCompileAll.Size = new System.Drawing.Size(150, 16);
            this.chkIsAutoCompileAll.TabIndex = 4;
            this.chkIsAutoCompileAll.Text = "公式库升级 登录时全编";
            this.chkIsAutoCompileAll.UseVisualStyleBackColor = true;
            // 
            // chkShowStatusBarInfo
            // 
            this.chkShowStatusBarInfo.AutoSize = true;
            this.chkShowStatusBarInfo.Location = new System.Drawing.Point(17, 67);
            this.chkShowStatusBarInfo.Name = "chkShowStatusBarInfo";
            this.chkShowStatusBarInfo.Size = new System.Drawing.Size(180, 16);
            this.chkShowStatusBarInfo.TabIndex = 2;
            this.chkShowStatusBarInfo.Text = "是否在状态栏中显示大盘指数";
            this.chkShowStatusBarInfo.UseVisualStyleBackColor = true;
            // 
            // chkIsVisStatusBar
            // 
            this.chkIsVisStatusBar.AutoSize = true;
            this.chkIsVisStatusBar.Location = new System.Drawing.Point(17, 44);
            this.chkIsVisStatusBar.Name = "chkIsVisStatusBar";
            this.chkIsVisStatusBar.Size = new System.Drawing.Size(108, 16);
            this.chkIsVisStatusBar.TabIndex = 1;
            this.chkIsVisStatusBar.Text = "显示系统状态栏";
            this.chkIsVisStatusBar.UseVisualStyleBackColor = true;
            // 
            // chkAutoLogin
            // 
            this.chkAutoLogin.AutoSize = true;
            this.chkAutoLogin.Location = new System.Drawing.Point(17, 21);
            this.chkAutoLogin.Name = "chkAutoLogin";
            this.chkAutoLogin.Size = new System.Drawing.Size(72, 16);
            this.chkAutoLogin.TabIndex = 0;
            this.chkAutoLogin.Text = "自动登录";
            this.chkAutoLogin.UseVisualStyleBackColor = true;
            // 
            // gBoxStart
            // 
            this.gBoxStart.Controls.Add(this.radBtnLastActivePage);
            this.gBoxStart.Controls.Add(this.radBtnLastPages);
            this.gBoxStart.Controls.Add(this.radBtnDesktop);
            this.gBoxStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxStart.Location = new System.Drawing.Point(3, 162);
            this.gBoxStart.Name = "gBoxStart";
            this.gBoxStart.Size = new System.Drawing.Size(565, 100);
            this.gBoxStart.TabIndex = 1;
            this.gBoxStart.TabStop = false;
            this.gBoxStart.Text = "启动设置";
            // 
            // radBtnLastActivePage
            // 
            this.radBtnLastActivePage.AutoSize = true;
            this.radBtnLastActivePage.Location = new System.Drawing.Point(17, 67);
            this.radBtnLastActivePage.Name = "radBtnLastActivePage";
            this.radBtnLastActivePage.Size = new System.Drawing.Size(167, 16);
            this.radBtnLastActivePage.TabIndex = 2;
            this.radBtnLastActivePage.TabStop = true;
            this.radBtnLastActivePage.Text = "打开最后一个活动的工作区";
            this.radBtnLastActivePage.UseVisualStyleBackColor = true;
            // 
            // radBtnLastPages
            // 
            this.radBtnLastPages.AutoSize = true;
            this.radBtnLastPages.Location = new System.Drawing.Point(17, 44);
            this.radBtnLastPages.Name = "radBtnLastPages";
            this.radBtnLastPages.Size = new System.Drawing.Size(167, 16);
            this.radBtnLastPages.TabIndex = 1;
            this.radBtnLastPages.TabStop = true;
            this.radBtnLastPages.Text = "打开最后保存的所有工作区";
            this.radBtnLastPages.UseVisualStyleBackColor = true;
            // 
            // radBtnDesktop
            // 
            this.radBtnDesktop.AutoSize = true;
            this.radBtnDesktop.Location = new System.Drawing.Point(17, 21);
            this.radBtnDesktop.Name = "radBtnDesktop";
            this.radBtnDesktop.Size = new System.Drawing.Size(95, 16);
            this.radBtnDesktop.TabIndex = 0;
            this.radBtnDesktop.TabStop = true;
            this.radBtnDesktop.Text = "打开行情报价";
            this.radBtnDesktop.UseVisualStyleBackColor = true;
            // 
            // gBoxOther
            // 
            this.gBoxOther.Controls.Add(this.ckbAutoUpdateTime);
            this.gBoxOther.Controls.Add(this.tbUpdateTimeServer);
            this.gBoxOther.Controls.Add(this.label2);
            this.gBoxOther.Controls.Add(this.chkEnableSoftLock);
            this.gBoxOther.Controls.Add(this.lblSoftUnit);
            this.gBoxOther.Controls.Add(this.numWaitTime);
            this.gBoxOther.Controls.Add(this.lblSoftTitle);
            this.gBoxOther.Controls.Add(this.chkGangedMsg);
            this.gBoxOther.Controls.Add(this.comRefreshInterval);
            this.gBoxOther.Controls.Add(this.label1);
            this.gBoxOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxOther.Location = new System.Drawing.Point(3, 278);
            this.gBoxOther.Name = "gBoxOther";
            this.gBoxOther.Size = new System.Drawing.Size(565, 135);
            this.gBoxOther.TabIndex = 2;
            this.gBoxOther.TabStop = false;
            this.gBoxOther.Text = "其它设置";
            // 
            // ckbAutoUpdateTime
            // 
            this.ckbAutoUpdateTime.AutoSize = true;
            this.ckbAutoUpdateTime.Location = new System.Drawing.Point(240, 108);
            this.ckbAutoUpdateTime.Name = "ckbAutoUpdateTime";
            this.ckbAutoUpdateTime.Size = new System.Drawing.Size(156, 16);
            this.ckbAutoUpdateTime.TabIndex = 9;
            this.ckbAutoUpdateTime.Text = "启动后自动更新本机时间";
            this.ckbAutoUpdateTime.UseVisualStyleBackColor = true;
            // 
            // tbUpdateTimeServer
            // 
            this.tbUpdateTimeServer.Location = new System.Drawing.Point(109, 105);
            this.tbUpdateTimeServer.Name = "tbUpdateTimeServer";
            this.tbUpdateTimeServer.Size = new System.Drawing.Size(118, 21);
            this.tbUpdateTimeServer.TabIndex = 8;
            this.tbUpdateTimeServer.Text = "ntp.aliyun.com";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "同步系统时间：";
            // 
            // chkEnableSoftLock
            // 
            this.chkEnableSoftLock.AutoSize = true;
            this.chkEnableSoftLock.Location = new System.Drawing.Point(19, 78);
            this.chkEnableSoftLock.Name = "chkEnableSoftLock";
            this.chkEnableSoftLock.Size = new System.Drawing.Size(84, 16);
            this.chkEnableSoftLock.TabIndex = 6;
            this.chkEnableSoftLock.Text = "启用软件锁";
            this.chkEnableSoftLock.UseVisualStyleBackColor = true;
            // 
            // lblSoftUnit
            // 
            this.lblSoftUnit.AutoSize = true;
            this.lblSoftUnit.Location = new System.Drawing.Point(309, 79);
            this.lblSoftUnit.Name = "lblSoftUnit";
            this.lblSoftUnit.Size = new System.Drawing.Size(17, 12);
            this.lblSoftUnit.TabIndex = 5;
            this.lblSoftUnit.Text = "秒";
            // 
            // numWaitTime
            // 
            this.numWaitTime.Location = new System.Drawing.Point(240, 73);
            this.numWaitTime.Name = "numWaitTime";
            this.numWaitTime.Size = new System.Drawing.Size(63, 21);
            this.numWaitTime.TabIndex = 4;
            // 
            // lblSoftTitle
            // 
            this.lblSoftTitle.AutoSize = true;
            this.lblSoftTitle.Location = new System.Drawing.Point(121, 79);
            this.lblSoftTitle.Name = "lblSoftTitle";
            this.lblSoftTitle.Size = new System.Drawing.Size(113, 12);
            this.lblSoftTitle.TabIndex = 3;
            this.lblSoftTitle.Text = "无操作软件锁屏时长";
            // 
            // chkGangedMsg
            // 
            this.chkGangedMsg.AutoSize = true;
            this.chkGangedMsg.Location = new System.Drawing.Point(19, 51);
            this.chkGangedMsg.Name = "chkGangedMsg";
            this.chkGangedMsg.Size = new System.Drawing.Size(120, 16);
            this.chkGangedMsg.TabIndex = 2;
            this.chkGangedMsg.Text = "默认启用分组联动";
            this.chkGangedMsg.UseVisualStyleBackColor = true;
            // 
            // comRefreshInterval
            // 
            this.comRefreshInterval.DisplayMember = "Text";
            this.comRefreshInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comRefreshInterval.FormattingEnabled = true;
            this.comRefreshInterval.Location = new System.Drawing.Point(149, 20);
            this.comRefreshInterval.Name = "comRefreshInterval";
            this.comRefreshInterval.Size = new System.Drawing.Size(121, 20);
            this.comRefreshInterval.TabIndex = 1;
            this.comRefreshInterval.ValueMember = "Value";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "界面数据刷新时间间隔";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 419);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(565, 65);
            this.panel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(485, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(400, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ckbAutoOpenAccountPages
            // 
            this.ckbAutoOpenAccountPages.AutoSize = true;
            this.ckbAutoOpenAccountPages.Location = new System.Drawing.Point(283, 44);
            this.ckbAutoOpenAccountPages.Name = "ckbAutoOpenAccountPages";
            this.ckbAutoOpenAccountPages.Size = new System.Drawing.Size(204, 16);
            this.ckbAutoOpenAccountPages.TabIndex = 6;
            this.ckbAutoOpenAccountPages.Text = "交易账户登录后自动打开账户透视";
            this.ckbAutoOpenAccountPages.UseVisualStyleBackColor = true;
            // 
            // GenericSettingUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "GenericSettingUC";
            this.Size = new System.Drawing.Size(600, 520);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gBoxGeneric.ResumeLayout(false);
            this.gBoxGeneric.PerformLayout();
            this.gBoxStart.ResumeLayout(false);
            this.gBoxStart.PerformLayout();
            this.gBoxOther.ResumeLayout(false);
            this.gBoxOther.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWaitTime)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox gBoxGeneric;
        private System.Windows.Forms.GroupBox gBoxStart;
        private System.Windows.Forms.GroupBox gBoxOther;
        private System.Windows.Forms.CheckBox chkShowStatusBarInfo;
        private System.Windows.Forms.CheckBox chkIsVisStatusBar;
        private System.Windows.Forms.CheckBox chkAutoLogin;
        private System.Windows.Forms.RadioButton radBtnLastActivePage;
        private System.Windows.Forms.RadioButton radBtnLastPages;
        private System.Windows.Forms.RadioButton radBtnDesktop;
        /// <summary>
        /// The designer sets DisplayMember to "Text" and ValueMember to "Value", so each item in
        /// RefreshIntervalData must expose both.
        /// </summary>
        private System.Windows.Forms.ComboBox comRefreshInterval;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkGangedMsg;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkIsAutoCompileAll;
        private System.Windows.Forms.Label lblSoftTitle;//软件锁
        private System.Windows.Forms.Label lblSoftUnit;
        /// <summary>
        /// Its range is set in SetBinding rather than in the designer, and always before Value is
        /// bound.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numWaitTime;
        private System.Windows.Forms.CheckBox chkEnableSoftLock;
        private CheckBox ckbOptimizeApplyAll;
        private CheckBox ckbAutoUpdateTime;
        private TextBox tbUpdateTimeServer;
        private Label label2;
        /// <summary>
        /// It sits in the right column beside the optimize box and keeps its position when
        /// auto-login is hidden.
        /// </summary>
        private CheckBox ckbAutoOpenAccountPages;
        #endregion
    }
}
