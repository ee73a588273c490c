namespace BriviVik.Modules.Smart.Views.Account
{
    partial class TradeLogin
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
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
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions4 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject13 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject14 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject15 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject16 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions5 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject17 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject18 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject19 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject20 = new DevExpress.Utils.SerializableAppearanceObject();
            this.dgTradeLogin = new DevExpress.XtraGrid.GridControl();
            this.gvTradeLogin = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcCheck = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheck = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gcBroker = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcComdId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcChannelNames = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcTradeAddr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLogInUser = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcInvestor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPassword = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextPwd = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gcPIN = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextPin = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gcIsAutoLogin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckIsAutoLogin = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gcAccountStatusDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLogin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonLogin = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcLogout = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonLogout = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcClearPwd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonClearPwd = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcChgPwd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonChgPwd = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcBindTel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonBindTel = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.chkAll = new DevExpress.XtraEditors.CheckEdit();
            this.chkReady = new System.Windows.Forms.Button();
            this.chkSavePsw = new DevExpress.XtraEditors.CheckEdit();
            this.chkAutoLogin = new DevExpress.XtraEditors.CheckEdit();
            this.btnAddAcc = new System.Windows.Forms.Button();
            this.btnDelAccon = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnBatchLogout = new System.Windows.Forms.Button();
            this.btnBatchLogin = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.llbRegistSimulator = new System.Windows.Forms.LinkLabel();
            this.llbBackAcc = new System.Windows.Forms.LinkLabel();
            this.chkShowComdId = new DevExpress.XtraEditors.CheckEdit();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.dgTradeLogin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTradeLogin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextPwd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextPin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckIsAutoLogin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonLogin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonLogout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonClearPwd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonChgPwd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonBindTel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSavePsw.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoLogin.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowComdId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // dgTradeLogin
            // 
            this.dgTradeLogin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgTradeLogin.Location = new System.Drawing.Point(2, 0);
            this.dgTradeLogin.MainView = this.gvTradeLogin;
            this.dgTradeLogin.Name = "dgTradeLogin";
            this.dgTradeLogin.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonLogin,
            this.repositoryItemButtonLogout,
            this.repositoryItemButtonClearPwd,
            this.repositoryItemButtonChgPwd,
            this.repositoryItemCheck,
            this.repositoryItemTextPwd,
            this.repositoryItemCheckIsAutoLogin,
            this.repositoryItemButtonBindTel});
            this.dgTradeLogin.Size = new System.Drawing.Size(1146, 565);
            this.dgTradeLogin.TabIndex = 0;
            this.dgTradeLogin.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvTradeLogin});
            // 
            // gvTradeLogin
            // 
            this.gvTradeLogin.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcCheck,
            this.gcBroker,
            this.gcComdId,
            this.gcChannelNames,
            this.gcTradeAddr,
            this.gcLogInUser,
            this.gcInvestor,
            this.gcPassword,
            this.gcPIN,
            this.gcIsAutoLogin,
            this.gcAccountStatusDesc,
            this.gcLogin,
            this.gcLogout,
            this.gcClearPwd,
            this.gcChgPwd,
            this.gcBindTel});
            this.gvTradeLogin.GridControl = this.dgTradeLogin;
            this.gvTradeLogin.Name = "gvTradeLogin";
            // 
            // gcCheck
            // 
            this.gcCheck.Caption = " ";
            this.gcCheck.ColumnEdit = this.repositoryItemCheck;
            this.gcCheck.FieldName = "IsChecked";
            this.gcCheck.Name = "gcCheck";
            this.gcCheck.OptionsColumn.AllowMove = false;
            this.gcCheck.OptionsColumn.AllowSize = false;
            this.gcCheck.OptionsFilter.AllowFilter = false;
            this.gcCheck.Visible = true;
            this.gcCheck.VisibleIndex = 0;
            this.gcCheck.Width = 21;
            // 
            // repositoryItemCheck
            // 
            this.repositoryItemCheck.AutoHeight = false;
            this.repositoryItemCheck.Name = "repositoryItemCheck";
            // 
            // gcBroker
            // 
            this.gcBroker.Caption = "期货公司";
            this.gcBroker.FieldName = "Broker";
            this.gcBroker.Name = "gcBroker";
            this.gcBroker.OptionsColumn.AllowEdit = false;
            this.gcBroker.OptionsColumn.ReadOnly = true;
            this.gcBroker.Visible = true;
            this.gcBroker.VisibleIndex = 1;
            this.gcBroker.Width = 112;
            // 
            // gcComdId
            // 
            this.gcComdId.Caption = "经纪商ID";
            this.gcComdId.FieldName = "ComdId";
            this.gcComdId.Name = "gcComdId";
            this.gcComdId.OptionsColumn.AllowEdit = false;
            this.gcComdId.OptionsColumn.ReadOnly = true;
            this.gcComdId.Visible = true;
            this.gcComdId.VisibleIndex = 2;
            this.gcComdId.Width = 69;
            // 
            // gcChannelNames
            // 
            this.gcChannelNames.Caption = "交易通道";
            this.gcChannelNames.FieldName = "Seat";
            this.gcChannelNames.Name = "gcChannelNames";
            this.gcChannelNames.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcChannelNames.Visible = true;
            this.gcChannelNames.VisibleIndex = 3;
            this.gcChannelNames.Width = 149;
            // 
            // gcTradeAddr
            // 
            this.gcTradeAddr.Caption = "地址";
            this.gcTradeAddr.FieldName = "TradeServerDesc";
            this.gcTradeAddr.Name = "gcTradeAddr";
            this.gcTradeAddr.OptionsFilter.AllowFilter = false;
            this.gcTradeAddr.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcTradeAddr.Visible = true;
            this.gcTradeAddr.VisibleIndex = 4;
            this.gcTradeAddr.Width = 177;
            // 
            // gcLogInUser
            // 
            this.gcLogInUser.Caption = "账户";
            this.gcLogInUser.FieldName = "LogInUser";
            this.gcLogInUser.Name = "gcLogInUser";
            this.gcLogInUser.OptionsColumn.AllowEdit = false;
            this.gcLogInUser.OptionsColumn.ReadOnly = true;
            this.gcLogInUser.Visible = true;
            this.gcLogInUser.VisibleIndex = 5;
            this.gcLogInUser.Width = 93;
            // 
            // gcInvestor
            // 
            this.gcInvestor.Caption = "账户名";
            this.gcInvestor.FieldName = "Investor";
            this.gcInvestor.Name = "gcInvestor";
            this.gcInvestor.OptionsColumn.AllowEdit = false;
            this.gcInvestor.OptionsColumn.ReadOnly = true;
            this.gcInvestor.Visible = true;
            this.gcInvestor.VisibleIndex = 6;
            this.gcInvestor.Width = 93;
            // 
            // gcPassword
            // 
            this.gcPassword.Caption = "密码";
            this.gcPassword.ColumnEdit = this.repositoryItemTextPwd;
            this.gcPassword.FieldName = "Password";
            this.gcPassword.Name = "gcPassword";
            this.gcPassword.OptionsFilter.AllowFilter = false;
            this.gcPassword.Visible = true;
            this.gcPassword.VisibleIndex = 7;
            this.gcPassword.Width = 45;
            // 
            // repositoryItemTextPwd
            // 
            this.repositoryItemTextPwd.AutoHeight = false;
            this.repositoryItemTextPwd.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemTextPwd.Name = "repositoryItemTextPwd";
            this.repositoryItemTextPwd.PasswordChar = '*';
            // 
            // gcPIN
            // 
            this.gcPIN.Caption = "商密PIN";
            this.gcPIN.ColumnEdit = this.repositoryItemTextPin;
            this.gcPIN.FieldName = "PIN";
            this.gcPIN.Name = "gcPIN";
            this.gcPIN.OptionsFilter.AllowFilter = false;
            this.gcPIN.Visible = true;
            this.gcPIN.VisibleIndex = 8;
            this.gcPIN.Width = 80;
            // 
            // repositoryItemTextPin
            // 
            this.repositoryItemTextPin.AutoHeight = false;
            this.repositoryItemTextPin.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemTextPin.Name = "repositoryItemTextPin";
            this.repositoryItemTextPin.PasswordChar = '*';
            // 
            // gcIsAutoLogin
            // 
            this.gcIsAutoLogin.ColumnEdit = this.repositoryItemCheckIsAutoLogin;
            this.gcIsAutoLogin.FieldName = "IsAutoLogin";
            this.gcIsAutoLogin.ImageAlignment = System.Drawing.StringAlignment.Center;
            this.gcIsAutoLogin.Name = "gcIsAutoLogin";
            this.gcIsAutoLogin.OptionsColumn.AllowMove = false;
            this.gcIsAutoLogin.OptionsColumn.AllowSize = false;
            this.gcIsAutoLogin.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcIsAutoLogin.OptionsFilter.AllowFilter = false;
            this.gcIsAutoLogin.ToolTip = "定时登录登出/点击全选全不选";
            this.gcIsAutoLogin.Visible = true;
            this.gcIsAutoLogin.VisibleIndex = 9;
            this.gcIsAutoLogin.Width = 27;
            // 
            // repositoryItemCheckIsAutoLogin
            // 
            this.repositoryItemCheckIsAutoLogin.AutoHeight = false;
            this.repositoryItemCheckIsAutoLogin.Name = "repositoryItemCheckIsAutoLogin";
            // 
            // gcAccountStatusDesc
            // 
            this.gcAccountStatusDesc.Caption = "状态详情";
            this.gcAccountStatusDesc.FieldName = "AccountStatusDesc";
            this.gcAccountStatusDesc.Name = "gcAccountStatusDesc";
            this.gcAccountStatusDesc.OptionsColumn.AllowEdit = false;
            this.gcAccountStatusDesc.OptionsColumn.ReadOnly = true;
            this.gcAccountStatusDesc.Visible = true;
            this.gcAccountStatusDesc.VisibleIndex = 10;
            this.gcAccountStatusDesc.Width = 74;
            // 
            // gcLogin
            // 
            this.gcLogin.ColumnEdit = this.repositoryItemButtonLogin;
            this.gcLogin.Name = "gcLogin";
            this.gcLogin.OptionsColumn.AllowMove = false;
            this.gcLogin.OptionsColumn.AllowSize = false;
            this.gcLogin.OptionsFilter.AllowFilter = false;
            this.gcLogin.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcLogin.Visible = true;
            this.gcLogin.VisibleIndex = 11;
            this.gcLogin.Width = 42;
            // 
            // repositoryItemButtonLogin
            // 
            this.repositoryItemButtonLogin.AutoHeight = false;
            serializableAppearanceObject1.Options.UseTextOptions = true;
            serializableAppearanceObject1.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            serializableAppearanceObject1.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.repositoryItemButtonLogin.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "登录", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.repositoryItemButtonLogin.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemButtonLogin.Name = "repositoryItemButtonLogin";
            this.repositoryItemButtonLogin.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // gcLogout
            // 
            this.gcLogout.ColumnEdit = this.repositoryItemButtonLogout;
            this.gcLogout.Name = "gcLogout";
            this.gcLogout.OptionsColumn.AllowMove = false;
            this.gcLogout.OptionsColumn.AllowSize = false;
            this.gcLogout.OptionsFilter.AllowFilter = false;
            this.gcLogout.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcLogout.Visible = true;
            this.gcLogout.VisibleIndex = 12;
            this.gcLogout.Width = 42;
            // 
            // repositoryItemButtonLogout
            // 
            this.repositoryItemButtonLogout.AutoHeight = false;
            serializableAppearanceObject5.Options.UseTextOptions = true;
            serializableAppearanceObject5.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            serializableAppearanceObject5.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.repositoryItemButtonLogout.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "登出", -1, true, true, false, editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.repositoryItemButtonLogout.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemButtonLogout.Name = "repositoryItemButtonLogout";
            this.repositoryItemButtonLogout.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // gcClearPwd
            // 
            this.gcClearPwd.ColumnEdit = this.repositoryItemButtonClearPwd;
            this.gcClearPwd.Name = "gcClearPwd";
            this.gcClearPwd.Caption = "清除密码";
            this.gcClearPwd.OptionsColumn.AllowMove = false;
            this.gcClearPwd.OptionsColumn.AllowSize = false;
            this.gcClearPwd.OptionsFilter.AllowFilter = false;
            this.gcClearPwd.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcClearPwd.Visible = true;
            this.gcClearPwd.VisibleIndex = 13;
            this.gcClearPwd.ToolTip = "清除所有交易账户密码";
            this.gcClearPwd.Width = 65;
            // 
            // repositoryItemButtonClearPwd
            // 
            this.repositoryItemButtonClearPwd.AutoHeight = false;
            serializableAppearanceObject9.Options.UseTextOptions = true;
            serializableAppearanceObject9.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            serializableAppearanceObject9.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.repositoryItemButtonClearPwd.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "清除密码", -1, true, true, false, editorButtonImageOptions3, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.repositoryItemButtonClearPwd.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemButtonClearPwd.Name = "repositoryItemButtonClearPwd";
            this.repositoryItemButtonClearPwd.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // gcChgPwd
            // 
            this.gcChgPwd.ColumnEdit = this.repositoryItemButtonChgPwd;
            this.gcChgPwd.Name = "gcChgPwd";
            this.gcChgPwd.OptionsColumn.AllowMove = false;
            this.gcChgPwd.OptionsColumn.AllowSize = false;
            this.gcChgPwd.OptionsFilter.AllowFilter = false;
            this.gcChgPwd.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcChgPwd.Visible = true;
            this.gcChgPwd.VisibleIndex = 14;
            this.gcChgPwd.Width = 65;
            // 
            // repositoryItemButtonChgPwd
            // 
            this.repositoryItemButtonChgPwd.AutoHeight = false;
            serializableAppearanceObject13.Options.UseTextOptions = true;
            serializableAppearanceObject13.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            serializableAppearanceObject13.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.repositoryItemButtonChgPwd.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "修改密码", -1, true, true, false, editorButtonImageOptions4, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject13, serializableAppearanceObject14, serializableAppearanceObject15, serializableAppearanceObject16, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.repositoryItemButtonChgPwd.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemButtonChgPwd.Name = "repositoryItemButtonChgPwd";
            this.repositoryItemButtonChgPwd.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // gcBindTel
            // 
            this.gcBindTel.ColumnEdit = this.repositoryItemButtonBindTel;
            this.gcBindTel.Name = "gcBindTel";
            this.gcBindTel.OptionsColumn.AllowMove = false;
            this.gcBindTel.OptionsColumn.AllowSize = false;
            this.gcBindTel.OptionsFilter.AllowFilter = false;
            this.gcBindTel.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcBindTel.Visible = true;
            this.gcBindTel.VisibleIndex = 15;
            this.gcBindTel.Width = 65;
            // 
            // repositoryItemButtonBindTel
            // 
            this.repositoryItemButtonBindTel.AutoHeight = false;
            serializableAppearanceObject17.Options.UseTextOptions = true;
            serializableAppearanceObject17.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            serializableAppearanceObject17.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.repositoryItemButtonBindTel.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "绑定手机", -1, true, true, false, editorButtonImageOptions5, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject17, serializableAppearanceObject18, serializableAppearanceObject19, serializableAppearanceObject20, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.repositoryItemButtonBindTel.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemButtonBindTel.Name = "repositoryItemButtonBindTel";
            this.repositoryItemButtonBindTel.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // chkAll
            // 
            this.chkAll.Location = new System.Drawing.Point(11, 16);
            this.chkAll.Name = "chkAll";
            this.chkAll.Properties.Caption = "全选";
            this.chkAll.Size = new System.Drawing.Size(50, 19);
            this.chkAll.TabIndex = 1;
            // 
            // chkReady
            // 
            this.chkReady.Location = new System.Drawing.Point(61, 14);
            this.chkReady.Name = "chkReady";
            this.chkReady.Text = "选中已设置密码的账户";
            this.chkReady.Size = new System.Drawing.Size(140, 25);
            this.chkReady.TabIndex = 2;
            // 
            // chkSavePsw
            // 
            this.chkSavePsw.Location = new System.Drawing.Point(209, 16);
            this.chkSavePsw.Name = "chkSavePsw";
            this.chkSavePsw.Properties.Caption = "保存密码";
            this.chkSavePsw.Size = new System.Drawing.Size(75, 19);
            this.chkSavePsw.TabIndex = 3;
            // 
            // chkAutoLogin
            // 
            this.chkAutoLogin.Location = new System.Drawing.Point(288, 16);
            this.chkAutoLogin.Name = "chkAutoLogin";
            this.chkAutoLogin.Properties.Caption = "自动登录";
            this.chkAutoLogin.Size = new System.Drawing.Size(75, 19);
            this.chkAutoLogin.TabIndex = 4;
            // 
            // btnAddAcc
            // 
            this.btnAddAcc.Location = new System.Drawing.Point(362, 14);
            this.btnAddAcc.Name = "btnAddAcc";
            this.btnAddAcc.Size = new System.Drawing.Size(70, 25);
            this.btnAddAcc.TabIndex = 5;
            this.btnAddAcc.Text = "添加账户";
            this.btnAddAcc.UseVisualStyleBackColor = true;
            // 
            // btnDelAccon
            // 
            this.btnDelAccon.Location = new System.Drawing.Point(436, 14);
            this.btnDelAccon.Name = "btnDelAccon";
            this.btnDelAccon.Size = new System.Drawing.Size(70, 25);
            this.btnDelAccon.TabIndex = 6;
            this.btnDelAccon.Text = "删除账户";
            this.btnDelAccon.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(773, 13);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(60, 25);
            this.btnImport.TabIndex = 7;
            this.btnImport.Text = "导入";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(838, 13);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(60, 25);
            this.btnExport.TabIndex = 8;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnBatchLogout
            // 
            this.btnBatchLogout.Location = new System.Drawing.Point(985, 13);
            this.btnBatchLogout.Name = "btnBatchLogout";
            this.btnBatchLogout.Size = new System.Drawing.Size(70, 25);
            this.btnBatchLogout.TabIndex = 9;
            this.btnBatchLogout.Text = "批量登出";
            this.btnBatchLogout.UseVisualStyleBackColor = true;
            // 
            // btnBatchLogin
            // 
            this.btnBatchLogin.Location = new System.Drawing.Point(910, 13);
            this.btnBatchLogin.Name = "btnBatchLogin";
            this.btnBatchLogin.Size = new System.Drawing.Size(70, 25);
            this.btnBatchLogin.TabIndex = 10;
            this.btnBatchLogin.Text = "批量登录";
            this.btnBatchLogin.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.llbRegistSimulator);
            this.panel1.Controls.Add(this.llbBackAcc);
            this.panel1.Controls.Add(this.chkShowComdId);
            this.panel1.Controls.Add(this.btnBatchLogin);
            this.panel1.Controls.Add(this.chkAll);
            this.panel1.Controls.Add(this.btnBatchLogout);
            this.panel1.Controls.Add(this.chkReady);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.chkSavePsw);
            this.panel1.Controls.Add(this.btnImport);
            this.panel1.Controls.Add(this.chkAutoLogin);
            this.panel1.Controls.Add(this.btnDelAccon);
            this.panel1.Controls.Add(this.btnAddAcc);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(2, 565);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1146, 49);
            this.panel1.TabIndex = 11;
            // 
            // llbRegistSimulator
            // 
            this.llbRegistSimulator.AutoSize = true;
            this.llbRegistSimulator.Location = new System.Drawing.Point(514, 19);
            this.llbRegistSimulator.Name = "llbRegistSimulator";
            this.llbRegistSimulator.Size = new System.Drawing.Size(77, 12);
            this.llbRegistSimulator.TabIndex = 12;
            this.llbRegistSimulator.TabStop = true;
            this.llbRegistSimulator.Text = "模拟注册";
            // 
            // llbBackAcc
            // 
            this.llbBackAcc.AutoSize = true;
            this.llbBackAcc.Location = new System.Drawing.Point(575, 19);
            this.llbBackAcc.Name = "llbBackAcc";
            this.llbBackAcc.Size = new System.Drawing.Size(77, 12);
            this.llbBackAcc.TabIndex = 13;
            this.llbBackAcc.TabStop = true;
            this.llbBackAcc.Text = "模拟官网(找回密码)";
            // 
            // chkShowComdId
            // 
            this.chkShowComdId.Location = new System.Drawing.Point(673, 16);
            this.chkShowComdId.Name = "chkShowComdId";
            this.chkShowComdId.Properties.Caption = "显示经纪商ID";
            this.chkShowComdId.Size = new System.Drawing.Size(98, 19);
            this.chkShowComdId.TabIndex = 11;
            // 
            // popupMenu1
            // 
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(2, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1146, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(2, 614);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1146, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(2, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 614);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1148, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 614);
            // 
            // TradeLogin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dgTradeLogin);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "TradeLogin";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Size = new System.Drawing.Size(1200, 614);
            ((System.ComponentModel.ISupportInitialize)(this.dgTradeLogin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTradeLogin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextPwd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextPin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckIsAutoLogin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonLogin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonLogout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonClearPwd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonChgPwd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonBindTel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSavePsw.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoLogin.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowComdId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraGrid.GridControl dgTradeLogin;
        private DevExpress.XtraGrid.Views.Grid.GridView gvTradeLogin;
        private DevExpress.XtraGrid.Columns.GridColumn gcBroker;
        private DevExpress.XtraGrid.Columns.GridColumn gcChannelNames;
        private DevExpress.XtraGrid.Columns.GridColumn gcTradeAddr;
        private DevExpress.XtraGrid.Columns.GridColumn gcLogInUser;
        private DevExpress.XtraGrid.Columns.GridColumn gcInvestor;
        private DevExpress.XtraGrid.Columns.GridColumn gcPassword;
        private DevExpress.XtraGrid.Columns.GridColumn gcPIN;
        private DevExpress.XtraGrid.Columns.GridColumn gcIsAutoLogin;
        private DevExpress.XtraGrid.Columns.GridColumn gcAccountStatusDesc;
        private DevExpress.XtraGrid.Columns.GridColumn gcLogin;
        private DevExpress.XtraGrid.Columns.GridColumn gcLogout;
        private DevExpress.XtraGrid.Columns.GridColumn gcClearPwd;
        private DevExpress.XtraGrid.Columns.GridColumn gcChgPwd;
        private DevExpress.XtraEditors.CheckEdit chkAll;
        private System.Windows.Forms.Button chkReady;
        private DevExpress.XtraEditors.CheckEdit chkSavePsw;
        private DevExpress.XtraEditors.CheckEdit chkAutoLogin;
        private System.Windows.Forms.Button btnAddAcc;
        private System.Windows.Forms.Button btnDelAccon;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnBatchLogout;
        private System.Windows.Forms.Button btnBatchLogin;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonLogin;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonLogout;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonClearPwd;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonChgPwd;
        private DevExpress.XtraGrid.Columns.GridColumn gcCheck;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheck;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextPwd;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextPin;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckIsAutoLogin;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraGrid.Columns.GridColumn gcComdId;
        private DevExpress.XtraEditors.CheckEdit chkShowComdId;
        private System.Windows.Forms.LinkLabel llbRegistSimulator;
        private System.Windows.Forms.LinkLabel llbBackAcc;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonBindTel;
        private DevExpress.XtraGrid.Columns.GridColumn gcBindTel;
    }
}
