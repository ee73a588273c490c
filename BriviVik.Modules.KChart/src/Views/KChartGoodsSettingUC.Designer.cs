namespace BriviVik.Modules.KChart.Views
{
    partial class KChartGoodsSettingUC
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KChartGoodsSettingUC));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.gcGoods = new DevExpress.XtraGrid.GridControl();
            this.gvGoods = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colGoodsCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGoodsName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGoodsSeq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGoodsTerm = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGoodsDisplay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riceIsGoodsDisplay = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.btExport = new System.Windows.Forms.Button();
            this.btImport = new System.Windows.Forms.Button();
            this.btMoveDown = new System.Windows.Forms.Button();
            this.btMoveUp = new System.Windows.Forms.Button();
            this.btAddGoods = new System.Windows.Forms.Button();
            this.btAddByCustomQuote = new System.Windows.Forms.Button();
            this.btAddByTree = new System.Windows.Forms.Button();
            this.btDeleteGoods = new System.Windows.Forms.Button();
            this.tcSettings = new DevExpress.XtraTab.XtraTabControl();
            this.pageDataRange = new DevExpress.XtraTab.XtraTabPage();
            this.tlpRangeOnPage = new System.Windows.Forms.TableLayoutPanel();
            this.tlpDataRange = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tlpKCutTradeTime = new System.Windows.Forms.TableLayoutPanel();
            this.ckbKCutShowEndTime = new System.Windows.Forms.CheckBox();
            this.cmbKCutTradeTimeFlag = new System.Windows.Forms.ComboBox();
            this.rbKCutNormalTime = new System.Windows.Forms.RadioButton();
            this.rbKCutTradeTime = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.rbNoFormerRights = new System.Windows.Forms.RadioButton();
            this.rbPreFormerRights = new System.Windows.Forms.RadioButton();
            this.cmbKChartDataRange = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.ckbCCStart = new System.Windows.Forms.CheckBox();
            this.btDataRangeSetToDefault = new System.Windows.Forms.Button();
            this.btDataRangeRestore = new System.Windows.Forms.Button();
            this.pageProperty = new DevExpress.XtraTab.XtraTabPage();
            this.tlpPropertyOnPage = new System.Windows.Forms.TableLayoutPanel();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.lbUnitTypeDesc = new System.Windows.Forms.Label();
            this.lbUnitTypeDesc2 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.tbGoodsName = new System.Windows.Forms.TextBox();
            this.tbExchange = new System.Windows.Forms.TextBox();
            this.tbCurrency = new System.Windows.Forms.TextBox();
            this.tbDecDigits = new System.Windows.Forms.TextBox();
            this.tbMinMove = new System.Windows.Forms.TextBox();
            this.tbPointValue = new System.Windows.Forms.TextBox();
            this.tbBaseShares = new System.Windows.Forms.TextBox();
            this.tbIncrementalShares = new System.Windows.Forms.TextBox();
            this.tbTradeUnit = new System.Windows.Forms.TextBox();
            this.tbUpperLimit = new System.Windows.Forms.TextBox();
            this.tbMarginRate = new System.Windows.Forms.TextBox();
            this.tbLowerLimit = new System.Windows.Forms.TextBox();
            this.tbExpiredDate = new System.Windows.Forms.TextBox();
            this.tbRelativeGoods = new System.Windows.Forms.TextBox();
            this.tbRegionDesc = new System.Windows.Forms.TextBox();
            this.tbLocalDealTimes = new System.Windows.Forms.TextBox();
            this.tbDealTimes = new System.Windows.Forms.TextBox();
            this.pageTrade = new DevExpress.XtraTab.XtraTabPage();
            this.tlpTradeOnPage = new System.Windows.Forms.TableLayoutPanel();
            this.btTradeSetToDefault = new System.Windows.Forms.Button();
            this.btTradeRestore = new System.Windows.Forms.Button();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tlpEnablePercent = new System.Windows.Forms.TableLayoutPanel();
            this.lbShortMarginDesc = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.cmbSecurityCharge = new System.Windows.Forms.ComboBox();
            this.lbLongMarginDesc = new System.Windows.Forms.Label();
            this.nudSecurityPercent = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.lbSecurityDesc = new System.Windows.Forms.Label();
            this.nudCurrentPercent = new System.Windows.Forms.NumericUpDown();
            this.nudShortMarginPercent = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tlpEnableService = new System.Windows.Forms.TableLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbServiceCharge = new System.Windows.Forms.ComboBox();
            this.label40 = new System.Windows.Forms.Label();
            this.lbServiceChargeDesc = new System.Windows.Forms.Label();
            this.lbCommissionCloseTodayDesc = new System.Windows.Forms.Label();
            this.lbCommissionCloseDesc = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.nudCommissionCloseValue = new System.Windows.Forms.NumericUpDown();
            this.nudCommissionCloseTodayValue = new System.Windows.Forms.NumericUpDown();
            this.nudServiceChargeValue = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tlpEnableSlipPoint = new System.Windows.Forms.TableLayoutPanel();
            this.cmbSlipPoint = new System.Windows.Forms.ComboBox();
            this.nudSlipPointValue = new System.Windows.Forms.NumericUpDown();
            this.lbSlipPointModeDesc = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.pageOrder = new DevExpress.XtraTab.XtraTabPage();
            this.tlpOrderOnPage = new System.Windows.Forms.TableLayoutPanel();
            this.btOrderSetToDefault = new System.Windows.Forms.Button();
            this.btOrderRestore = new System.Windows.Forms.Button();
            this.tlpOrder = new System.Windows.Forms.TableLayoutPanel();
            this.ckbStrategyShowDialog = new System.Windows.Forms.CheckBox();
            this.tlpEnableIgnore = new System.Windows.Forms.TableLayoutPanel();
            this.ckbIgnoreSellShort = new System.Windows.Forms.CheckBox();
            this.ckbIgnoreBuyToCover = new System.Windows.Forms.CheckBox();
            this.ckbIgnoreBuy = new System.Windows.Forms.CheckBox();
            this.ckbIgnoreSell = new System.Windows.Forms.CheckBox();
            this.label35 = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.numIniMargin = new System.Windows.Forms.NumericUpDown();
            this.label34 = new System.Windows.Forms.Label();
            this.ckbOrderUserConfirm = new System.Windows.Forms.CheckBox();
            this.tlpEnableAim = new System.Windows.Forms.TableLayoutPanel();
            this.label33 = new System.Windows.Forms.Label();
            this.rbAimTypeTL = new System.Windows.Forms.RadioButton();
            this.rbAimTypeBZ = new System.Windows.Forms.RadioButton();
            this.rbAimTypeTJ = new System.Windows.Forms.RadioButton();
            this.ckbEnableMarketPrice = new System.Windows.Forms.CheckBox();
            this.nudMarketStep = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.ckbStartAlgo = new System.Windows.Forms.CheckBox();
            this.pbStartAlgoTemplate = new System.Windows.Forms.PictureBox();
            this.pageStyle = new DevExpress.XtraTab.XtraTabPage();
            this.tlpStyleOnPage = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.lbxKLineTypes = new System.Windows.Forms.ListBox();
            this.lbxKLineStyles = new System.Windows.Forms.ListBox();
            this.lbStyleColor = new System.Windows.Forms.Label();
            this.btStyleSetToDefault = new System.Windows.Forms.Button();
            this.btStyleRestore = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcGoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceIsGoodsDisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcSettings)).BeginInit();
            this.tcSettings.SuspendLayout();
            this.pageDataRange.SuspendLayout();
            this.tlpRangeOnPage.SuspendLayout();
            this.tlpDataRange.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tlpKCutTradeTime.SuspendLayout();
            this.pageProperty.SuspendLayout();
            this.tlpPropertyOnPage.SuspendLayout();
            this.pageTrade.SuspendLayout();
            this.tlpTradeOnPage.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tlpEnablePercent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecurityPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrentPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShortMarginPercent)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.tlpEnableService.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommissionCloseValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommissionCloseTodayValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudServiceChargeValue)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.tlpEnableSlipPoint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlipPointValue)).BeginInit();
            this.pageOrder.SuspendLayout();
            this.tlpOrderOnPage.SuspendLayout();
            this.tlpOrder.SuspendLayout();
            this.tlpEnableIgnore.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numIniMargin)).BeginInit();
            this.tlpEnableAim.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarketStep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartAlgoTemplate)).BeginInit();
            this.pageStyle.SuspendLayout();
            this.tlpStyleOnPage.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gcGoods, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tcSettings, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.btExport, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.btImport, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btMoveDown, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.btMoveUp, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.btAddGoods, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btAddByCustomQuote, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btAddByTree, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.btDeleteGoods, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.btCancel, 6, 3);
            this.tableLayoutPanel1.Controls.Add(this.btOK, 5, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(902, 591);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 4);
            this.label1.Location = new System.Drawing.Point(4, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 6, 4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(191, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "商品列表(最多显示4个商品图表)：";
            // 
            // gcGoods
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.gcGoods, 4);
            this.gcGoods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcGoods.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
            this.gcGoods.Location = new System.Drawing.Point(4, 26);
            this.gcGoods.MainView = this.gvGoods;
            this.gcGoods.Margin = new System.Windows.Forms.Padding(4);
            this.gcGoods.Name = "gcGoods";
            this.gcGoods.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riceIsGoodsDisplay});
            this.gcGoods.Size = new System.Drawing.Size(400, 489);
            this.gcGoods.TabIndex = 0;
            this.gcGoods.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvGoods});
            // 
            // gvGoods
            // 
            this.gvGoods.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colGoodsCode,
            this.colGoodsName,
            this.colGoodsSeq,
            this.colGoodsTerm,
            this.colGoodsDisplay});
            this.gvGoods.GridControl = this.gcGoods;
            this.gvGoods.Name = "gvGoods";
            this.gvGoods.OptionsCustomization.AllowColumnMoving = false;
            this.gvGoods.OptionsCustomization.AllowFilter = false;
            this.gvGoods.OptionsCustomization.AllowGroup = false;
            this.gvGoods.OptionsCustomization.AllowSort = false;
            this.gvGoods.OptionsDetail.EnableMasterViewMode = false;
            this.gvGoods.OptionsView.ShowGroupPanel = false;
            // 
            // colGoodsCode
            // 
            this.colGoodsCode.Caption = "商品代码";
            this.colGoodsCode.FieldName = "GoodsCode";
            this.colGoodsCode.Name = "colGoodsCode";
            this.colGoodsCode.OptionsColumn.AllowEdit = false;
            this.colGoodsCode.OptionsColumn.AllowMove = false;
            this.colGoodsCode.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colGoodsCode.OptionsColumn.ReadOnly = true;
            this.colGoodsCode.OptionsFilter.AllowAutoFilter = false;
            this.colGoodsCode.OptionsFilter.AllowFilter = false;
            this.colGoodsCode.Visible = true;
            this.colGoodsCode.VisibleIndex = 0;
            this.colGoodsCode.Width = 86;
            // 
            // colGoodsName
            // 
            this.colGoodsName.Caption = "商品名称";
            this.colGoodsName.FieldName = "GoodsName";
            this.colGoodsName.Name = "colGoodsName";
            this.colGoodsName.OptionsColumn.AllowEdit = false;
            this.colGoodsName.OptionsColumn.AllowMove = false;
            this.colGoodsName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colGoodsName.OptionsColumn.ReadOnly = true;
            this.colGoodsName.OptionsFilter.AllowAutoFilter = false;
            this.colGoodsName.OptionsFilter.AllowFilter = false;
            this.colGoodsName.Visible = true;
            this.colGoodsName.VisibleIndex = 1;
            this.colGoodsName.Width = 86;
            // 
            // colGoodsSeq
            // 
            this.colGoodsSeq.Caption = "编号";
            this.colGoodsSeq.FieldName = "GoodsSeq";
            this.colGoodsSeq.Name = "colGoodsSeq";
            this.colGoodsSeq.OptionsColumn.AllowEdit = false;
            this.colGoodsSeq.OptionsColumn.AllowMove = false;
            this.colGoodsSeq.OptionsColumn.AllowSize = false;
            this.colGoodsSeq.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colGoodsSeq.OptionsColumn.FixedWidth = true;
            this.colGoodsSeq.OptionsColumn.ReadOnly = true;
            this.colGoodsSeq.OptionsFilter.AllowAutoFilter = false;
            this.colGoodsSeq.OptionsFilter.AllowFilter = false;
            this.colGoodsSeq.Visible = true;
            this.colGoodsSeq.VisibleIndex = 2;
            this.colGoodsSeq.Width = 50;
            // 
            // colGoodsTerm
            // 
            this.colGoodsTerm.Caption = "周期";
            this.colGoodsTerm.FieldName = "TermDesc";
            this.colGoodsTerm.Name = "colGoodsTerm";
            this.colGoodsTerm.OptionsColumn.AllowEdit = false;
            this.colGoodsTerm.OptionsColumn.AllowMove = false;
            this.colGoodsTerm.OptionsColumn.AllowSize = false;
            this.colGoodsTerm.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colGoodsTerm.OptionsColumn.FixedWidth = true;
            this.colGoodsTerm.OptionsColumn.ReadOnly = true;
            this.colGoodsTerm.OptionsFilter.AllowAutoFilter = false;
            this.colGoodsTerm.OptionsFilter.AllowFilter = false;
            this.colGoodsTerm.Visible = true;
            this.colGoodsTerm.VisibleIndex = 3;
            this.colGoodsTerm.Width = 50;
            // 
            // colGoodsDisplay
            // 
            this.colGoodsDisplay.Caption = "显示";
            this.colGoodsDisplay.ColumnEdit = this.riceIsGoodsDisplay;
            this.colGoodsDisplay.FieldName = "IsDisplay";
            this.colGoodsDisplay.Name = "colGoodsDisplay";
            this.colGoodsDisplay.OptionsColumn.AllowMove = false;
            this.colGoodsDisplay.OptionsColumn.AllowSize = false;
            this.colGoodsDisplay.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colGoodsDisplay.OptionsColumn.FixedWidth = true;
            this.colGoodsDisplay.OptionsFilter.AllowAutoFilter = false;
            this.colGoodsDisplay.OptionsFilter.AllowFilter = false;
            this.colGoodsDisplay.Visible = true;
            this.colGoodsDisplay.VisibleIndex = 4;
            this.colGoodsDisplay.Width = 40;
            // 
            // riceIsGoodsDisplay
            // 
            this.riceIsGoodsDisplay.AutoHeight = false;
            this.riceIsGoodsDisplay.Name = "riceIsGoodsDisplay";
            // 
            // btExport
            // 
            this.btExport.Location = new System.Drawing.Point(310, 557);
            this.btExport.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.btExport.Name = "btExport";
            this.btExport.Size = new System.Drawing.Size(94, 30);
            this.btExport.TabIndex = 8;
            this.btExport.Text = "导出(&E)";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new System.EventHandler(this.btExport_Click);
            // 
            // btImport
            // 
            this.btImport.Location = new System.Drawing.Point(208, 557);
            this.btImport.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.btImport.Name = "btImport";
            this.btImport.Size = new System.Drawing.Size(94, 30);
            this.btImport.TabIndex = 7;
            this.btImport.Text = "导入(I)";
            this.btImport.UseVisualStyleBackColor = true;
            this.btImport.Click += new System.EventHandler(this.btImport_Click);
            // 
            // btMoveDown
            // 
            this.btMoveDown.Location = new System.Drawing.Point(106, 557);
            this.btMoveDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.btMoveDown.Name = "btMoveDown";
            this.btMoveDown.Size = new System.Drawing.Size(94, 30);
            this.btMoveDown.TabIndex = 6;
            this.btMoveDown.Text = "下移(&B)";
            this.btMoveDown.UseVisualStyleBackColor = true;
            this.btMoveDown.Click += new System.EventHandler(this.btMoveDown_Click);
            // 
            // btMoveUp
            // 
            this.btMoveUp.Location = new System.Drawing.Point(4, 557);
            this.btMoveUp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.btMoveUp.Name = "btMoveUp";
            this.btMoveUp.Size = new System.Drawing.Size(94, 30);
            this.btMoveUp.TabIndex = 5;
            this.btMoveUp.Text = "上移(&U)";
            this.btMoveUp.UseVisualStyleBackColor = true;
            this.btMoveUp.Click += new System.EventHandler(this.btMoveUp_Click);
            // 
            // btAddGoods
            // 
            this.btAddGoods.Image = ((System.Drawing.Image)(resources.GetObject("btAddGoods.Image")));
            this.btAddGoods.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btAddGoods.Location = new System.Drawing.Point(4, 523);
            this.btAddGoods.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.btAddGoods.Name = "btAddGoods";
            this.btAddGoods.Size = new System.Drawing.Size(94, 30);
            this.btAddGoods.TabIndex = 1;
            this.btAddGoods.Text = "添加";
            this.btAddGoods.UseVisualStyleBackColor = true;
            this.btAddGoods.Click += new System.EventHandler(this.btAddGoods_Click);
            // 
            // btAddByCustomQuote
            // 
            this.btAddByCustomQuote.Image = ((System.Drawing.Image)(resources.GetObject("btAddByCustomQuote.Image")));
            this.btAddByCustomQuote.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btAddByCustomQuote.Location = new System.Drawing.Point(106, 523);
            this.btAddByCustomQuote.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.btAddByCustomQuote.Name = "btAddByCustomQuote";
            this.btAddByCustomQuote.Size = new System.Drawing.Size(94, 30);
            this.btAddByCustomQuote.TabIndex = 2;
            this.btAddByCustomQuote.Text = "添加";
            this.btAddByCustomQuote.UseVisualStyleBackColor = true;
            this.btAddByCustomQuote.Click += new System.EventHandler(this.btAddByCustomQuote_Click);
            // 
            // btAddByTree
            // 
            this.btAddByTree.Image = ((System.Drawing.Image)(resources.GetObject("btAddByTree.Image")));
            this.btAddByTree.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btAddByTree.Location = new System.Drawing.Point(208, 523);
            this.btAddByTree.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.btAddByTree.Name = "btAddByTree";
            this.btAddByTree.Size = new System.Drawing.Size(94, 30);
            this.btAddByTree.TabIndex = 3;
            this.btAddByTree.Text = "添加";
            this.btAddByTree.UseVisualStyleBackColor = true;
            this.btAddByTree.Click += new System.EventHandler(this.btAddByTree_Click);
            // 
            // btDeleteGoods
            // 
            this.btDeleteGoods.Location = new System.Drawing.Point(310, 523);
            this.btDeleteGoods.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.btDeleteGoods.Name = "btDeleteGoods";
            this.btDeleteGoods.Size = new System.Drawing.Size(94, 30);
            this.btDeleteGoods.TabIndex = 4;
            this.btDeleteGoods.Text = "删除(&R)";
            this.btDeleteGoods.UseVisualStyleBackColor = true;
            this.btDeleteGoods.Click += new System.EventHandler(this.btDeleteGoods_Click);
            // 
            // tcSettings
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.tcSettings, 3);
            this.tcSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcSettings.Location = new System.Drawing.Point(408, 0);
            this.tcSettings.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.tcSettings.Name = "tcSettings";
            this.tableLayoutPanel1.SetRowSpan(this.tcSettings, 3);
            this.tcSettings.SelectedTabPage = this.pageDataRange;
            this.tcSettings.Size = new System.Drawing.Size(491, 553);
            this.tcSettings.TabIndex = 9;
            this.tcSettings.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pageDataRange,
            this.pageProperty,
            this.pageTrade,
            this.pageOrder,
            this.pageStyle});
            // 
            // pageDataRange
            // 
            this.pageDataRange.Controls.Add(this.tlpRangeOnPage);
            this.pageDataRange.Margin = new System.Windows.Forms.Padding(4);
            this.pageDataRange.Name = "pageDataRange";
            this.pageDataRange.Size = new System.Drawing.Size(488, 524);
            this.pageDataRange.Text = "周期范围";
            // 
            // tlpRangeOnPage
            // 
            this.tlpRangeOnPage.ColumnCount = 2;
            this.tlpRangeOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpRangeOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpRangeOnPage.Controls.Add(this.tlpDataRange, 0, 0);
            this.tlpRangeOnPage.Controls.Add(this.btDataRangeSetToDefault, 0, 1);
            this.tlpRangeOnPage.Controls.Add(this.btDataRangeRestore, 1, 1);
            this.tlpRangeOnPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpRangeOnPage.Location = new System.Drawing.Point(0, 0);
            this.tlpRangeOnPage.Margin = new System.Windows.Forms.Padding(0);
            this.tlpRangeOnPage.Name = "tlpRangeOnPage";
            this.tlpRangeOnPage.RowCount = 2;
            this.tlpRangeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpRangeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRangeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpRangeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpRangeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpRangeOnPage.Size = new System.Drawing.Size(488, 524);
            this.tlpRangeOnPage.TabIndex = 0;
            // 
            // tlpDataRange
            // 
            this.tlpDataRange.ColumnCount = 4;
            this.tlpRangeOnPage.SetColumnSpan(this.tlpDataRange, 2);
            this.tlpDataRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpDataRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDataRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDataRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDataRange.Controls.Add(this.tableLayoutPanel2, 3, 3);
            this.tlpDataRange.Controls.Add(this.label2, 0, 2);
            this.tlpDataRange.Controls.Add(this.label3, 0, 5);
            this.tlpDataRange.Controls.Add(this.label32, 3, 2);
            this.tlpDataRange.Controls.Add(this.rbNoFormerRights, 1, 3);
            this.tlpDataRange.Controls.Add(this.rbPreFormerRights, 2, 3);
            this.tlpDataRange.Controls.Add(this.cmbKChartDataRange, 1, 6);
            this.tlpDataRange.Controls.Add(this.label31, 0, 8);
            this.tlpDataRange.Controls.Add(this.ckbCCStart, 2, 8);
            this.tlpDataRange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDataRange.Location = new System.Drawing.Point(0, 0);
            this.tlpDataRange.Margin = new System.Windows.Forms.Padding(0);
            this.tlpDataRange.Name = "tlpDataRange";
            this.tlpDataRange.RowCount = 10;
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDataRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpDataRange.Size = new System.Drawing.Size(488, 486);
            this.tlpDataRange.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tlpKCutTradeTime, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.rbKCutNormalTime, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.rbKCutTradeTime, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(238, 22);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(50, 0, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tlpDataRange.SetRowSpan(this.tableLayoutPanel2, 7);
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(250, 464);
            this.tableLayoutPanel2.TabIndex = 17;
            // 
            // tlpKCutTradeTime
            // 
            this.tlpKCutTradeTime.ColumnCount = 1;
            this.tlpKCutTradeTime.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpKCutTradeTime.Controls.Add(this.ckbKCutShowEndTime, 0, 1);
            this.tlpKCutTradeTime.Controls.Add(this.cmbKCutTradeTimeFlag, 0, 0);
            this.tlpKCutTradeTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpKCutTradeTime.Location = new System.Drawing.Point(25, 52);
            this.tlpKCutTradeTime.Margin = new System.Windows.Forms.Padding(25, 0, 0, 0);
            this.tlpKCutTradeTime.Name = "tlpKCutTradeTime";
            this.tlpKCutTradeTime.RowCount = 2;
            this.tlpKCutTradeTime.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpKCutTradeTime.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpKCutTradeTime.Size = new System.Drawing.Size(225, 412);
            this.tlpKCutTradeTime.TabIndex = 7;
            // 
            // ckbKCutShowEndTime
            // 
            this.ckbKCutShowEndTime.AutoSize = true;
            this.ckbKCutShowEndTime.Location = new System.Drawing.Point(22, 34);
            this.ckbKCutShowEndTime.Margin = new System.Windows.Forms.Padding(22, 4, 4, 4);
            this.ckbKCutShowEndTime.Name = "ckbKCutShowEndTime";
            this.ckbKCutShowEndTime.Size = new System.Drawing.Size(98, 18);
            this.ckbKCutShowEndTime.TabIndex = 3;
            this.ckbKCutShowEndTime.Text = "应用结束时间";
            this.ckbKCutShowEndTime.UseVisualStyleBackColor = true;
            // 
            // cmbKCutTradeTimeFlag
            // 
            this.cmbKCutTradeTimeFlag.DisplayMember = "Value";
            this.cmbKCutTradeTimeFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKCutTradeTimeFlag.FormattingEnabled = true;
            this.cmbKCutTradeTimeFlag.Location = new System.Drawing.Point(4, 4);
            this.cmbKCutTradeTimeFlag.Margin = new System.Windows.Forms.Padding(4);
            this.cmbKCutTradeTimeFlag.Name = "cmbKCutTradeTimeFlag";
            this.cmbKCutTradeTimeFlag.Size = new System.Drawing.Size(149, 22);
            this.cmbKCutTradeTimeFlag.TabIndex = 4;
            this.cmbKCutTradeTimeFlag.ValueMember = "Key";
            // 
            // rbKCutNormalTime
            // 
            this.rbKCutNormalTime.AutoSize = true;
            this.rbKCutNormalTime.Checked = true;
            this.rbKCutNormalTime.Location = new System.Drawing.Point(4, 4);
            this.rbKCutNormalTime.Margin = new System.Windows.Forms.Padding(4);
            this.rbKCutNormalTime.Name = "rbKCutNormalTime";
            this.rbKCutNormalTime.Size = new System.Drawing.Size(73, 18);
            this.rbKCutNormalTime.TabIndex = 0;
            this.rbKCutNormalTime.TabStop = true;
            this.rbKCutNormalTime.Text = "自然时间";
            this.toolTip1.SetToolTip(this.rbKCutNormalTime, "以0点为起点");
            this.rbKCutNormalTime.UseVisualStyleBackColor = true;
            this.rbKCutNormalTime.CheckedChanged += new System.EventHandler(this.FormerRights_CheckedChanged);
            // 
            // rbKCutTradeTime
            // 
            this.rbKCutTradeTime.AutoSize = true;
            this.rbKCutTradeTime.Location = new System.Drawing.Point(4, 30);
            this.rbKCutTradeTime.Margin = new System.Windows.Forms.Padding(4);
            this.rbKCutTradeTime.Name = "rbKCutTradeTime";
            this.rbKCutTradeTime.Size = new System.Drawing.Size(73, 18);
            this.rbKCutTradeTime.TabIndex = 1;
            this.rbKCutTradeTime.Text = "交易时间";
            this.toolTip1.SetToolTip(this.rbKCutTradeTime, "以开盘时间为起点");
            this.rbKCutTradeTime.UseVisualStyleBackColor = true;
            this.rbKCutTradeTime.CheckedChanged += new System.EventHandler(this.FormerRights_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.tlpDataRange.SetColumnSpan(this.label2, 2);
            this.label2.Location = new System.Drawing.Point(4, 8);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 14);
            this.label2.TabIndex = 0;
            this.label2.Text = "复权方式：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.tlpDataRange.SetColumnSpan(this.label3, 2);
            this.label3.Location = new System.Drawing.Point(4, 58);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 14);
            this.label3.TabIndex = 1;
            this.label3.Text = "数据范围：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label32
            // 
            this.label32.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(217, 8);
            this.label32.Margin = new System.Windows.Forms.Padding(29, 0, 4, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(67, 14);
            this.label32.TabIndex = 16;
            this.label32.Text = "分割方式：";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbNoFormerRights
            // 
            this.rbNoFormerRights.AutoSize = true;
            this.rbNoFormerRights.Checked = true;
            this.rbNoFormerRights.Location = new System.Drawing.Point(29, 28);
            this.rbNoFormerRights.Margin = new System.Windows.Forms.Padding(4, 6, 4, 4);
            this.rbNoFormerRights.Name = "rbNoFormerRights";
            this.rbNoFormerRights.Size = new System.Drawing.Size(61, 18);
            this.rbNoFormerRights.TabIndex = 2;
            this.rbNoFormerRights.TabStop = true;
            this.rbNoFormerRights.Text = "不复权";
            this.rbNoFormerRights.UseVisualStyleBackColor = true;
            this.rbNoFormerRights.CheckedChanged += new System.EventHandler(this.FormerRights_CheckedChanged);
            // 
            // rbPreFormerRights
            // 
            this.rbPreFormerRights.AutoSize = true;
            this.rbPreFormerRights.Location = new System.Drawing.Point(98, 28);
            this.rbPreFormerRights.Margin = new System.Windows.Forms.Padding(4, 6, 4, 4);
            this.rbPreFormerRights.Name = "rbPreFormerRights";
            this.rbPreFormerRights.Size = new System.Drawing.Size(61, 18);
            this.rbPreFormerRights.TabIndex = 3;
            this.rbPreFormerRights.Text = "后复权";
            this.rbPreFormerRights.UseVisualStyleBackColor = true;
            this.rbPreFormerRights.CheckedChanged += new System.EventHandler(this.FormerRights_CheckedChanged);
            // 
            // cmbKChartDataRange
            // 
            this.tlpDataRange.SetColumnSpan(this.cmbKChartDataRange, 2);
            this.cmbKChartDataRange.DisplayMember = "Value";
            this.cmbKChartDataRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKChartDataRange.FormattingEnabled = true;
            this.cmbKChartDataRange.Location = new System.Drawing.Point(29, 78);
            this.cmbKChartDataRange.Margin = new System.Windows.Forms.Padding(4);
            this.cmbKChartDataRange.Name = "cmbKChartDataRange";
            this.cmbKChartDataRange.Size = new System.Drawing.Size(155, 22);
            this.cmbKChartDataRange.TabIndex = 4;
            this.cmbKChartDataRange.ValueMember = "Key";
            // 
            // label31
            // 
            this.label31.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label31.AutoSize = true;
            this.tlpDataRange.SetColumnSpan(this.label31, 2);
            this.label31.Location = new System.Drawing.Point(4, 110);
            this.label31.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(65, 26);
            this.label31.TabIndex = 5;
            this.label31.Text = "  CC数据：";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckbCCStart
            // 
            this.ckbCCStart.AutoSize = true;
            this.ckbCCStart.Location = new System.Drawing.Point(98, 114);
            this.ckbCCStart.Margin = new System.Windows.Forms.Padding(4);
            this.ckbCCStart.Name = "ckbCCStart";
            this.ckbCCStart.Size = new System.Drawing.Size(50, 18);
            this.ckbCCStart.TabIndex = 6;
            this.ckbCCStart.Text = "启用";
            this.toolTip1.SetToolTip(this.ckbCCStart, "仅对期货商品有效");
            this.ckbCCStart.UseVisualStyleBackColor = true;
            // 
            // btDataRangeSetToDefault
            // 
            this.btDataRangeSetToDefault.Location = new System.Drawing.Point(4, 490);
            this.btDataRangeSetToDefault.Margin = new System.Windows.Forms.Padding(4);
            this.btDataRangeSetToDefault.Name = "btDataRangeSetToDefault";
            this.btDataRangeSetToDefault.Size = new System.Drawing.Size(105, 30);
            this.btDataRangeSetToDefault.TabIndex = 0;
            this.btDataRangeSetToDefault.Text = "设为默认(&D)";
            this.btDataRangeSetToDefault.UseVisualStyleBackColor = true;
            this.btDataRangeSetToDefault.Click += new System.EventHandler(this.btDataRangeSetToDefault_Click);
            // 
            // btDataRangeRestore
            // 
            this.btDataRangeRestore.Location = new System.Drawing.Point(117, 490);
            this.btDataRangeRestore.Margin = new System.Windows.Forms.Padding(4);
            this.btDataRangeRestore.Name = "btDataRangeRestore";
            this.btDataRangeRestore.Size = new System.Drawing.Size(105, 30);
            this.btDataRangeRestore.TabIndex = 1;
            this.btDataRangeRestore.Text = "恢复默认(&L)";
            this.btDataRangeRestore.UseVisualStyleBackColor = true;
            this.btDataRangeRestore.Click += new System.EventHandler(this.btDataRangeRestore_Click);
            // 
            // pageProperty
            // 
            this.pageProperty.Controls.Add(this.tlpPropertyOnPage);
            this.pageProperty.Margin = new System.Windows.Forms.Padding(4);
            this.pageProperty.Name = "pageProperty";
            this.pageProperty.Size = new System.Drawing.Size(488, 524);
            this.pageProperty.Text = "属性";
            // 
            // tlpPropertyOnPage
            // 
            this.tlpPropertyOnPage.ColumnCount = 6;
            this.tlpPropertyOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertyOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPropertyOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertyOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertyOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPropertyOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertyOnPage.Controls.Add(this.label11, 0, 1);
            this.tlpPropertyOnPage.Controls.Add(this.label12, 0, 3);
            this.tlpPropertyOnPage.Controls.Add(this.label13, 0, 5);
            this.tlpPropertyOnPage.Controls.Add(this.label14, 0, 7);
            this.tlpPropertyOnPage.Controls.Add(this.label15, 0, 9);
            this.tlpPropertyOnPage.Controls.Add(this.label16, 0, 11);
            this.tlpPropertyOnPage.Controls.Add(this.label17, 0, 13);
            this.tlpPropertyOnPage.Controls.Add(this.label18, 0, 15);
            this.tlpPropertyOnPage.Controls.Add(this.label19, 0, 19);
            this.tlpPropertyOnPage.Controls.Add(this.label20, 0, 17);
            this.tlpPropertyOnPage.Controls.Add(this.lbUnitTypeDesc, 2, 7);
            this.tlpPropertyOnPage.Controls.Add(this.lbUnitTypeDesc2, 5, 7);
            this.tlpPropertyOnPage.Controls.Add(this.label23, 3, 1);
            this.tlpPropertyOnPage.Controls.Add(this.label24, 3, 3);
            this.tlpPropertyOnPage.Controls.Add(this.label25, 3, 5);
            this.tlpPropertyOnPage.Controls.Add(this.label26, 3, 7);
            this.tlpPropertyOnPage.Controls.Add(this.label27, 3, 9);
            this.tlpPropertyOnPage.Controls.Add(this.label28, 3, 11);
            this.tlpPropertyOnPage.Controls.Add(this.label29, 3, 13);
            this.tlpPropertyOnPage.Controls.Add(this.tbGoodsName, 1, 1);
            this.tlpPropertyOnPage.Controls.Add(this.tbExchange, 4, 1);
            this.tlpPropertyOnPage.Controls.Add(this.tbCurrency, 1, 3);
            this.tlpPropertyOnPage.Controls.Add(this.tbDecDigits, 4, 3);
            this.tlpPropertyOnPage.Controls.Add(this.tbMinMove, 1, 5);
            this.tlpPropertyOnPage.Controls.Add(this.tbPointValue, 4, 5);
            this.tlpPropertyOnPage.Controls.Add(this.tbBaseShares, 1, 7);
            this.tlpPropertyOnPage.Controls.Add(this.tbIncrementalShares, 4, 7);
            this.tlpPropertyOnPage.Controls.Add(this.tbTradeUnit, 1, 9);
            this.tlpPropertyOnPage.Controls.Add(this.tbUpperLimit, 4, 9);
            this.tlpPropertyOnPage.Controls.Add(this.tbMarginRate, 1, 11);
            this.tlpPropertyOnPage.Controls.Add(this.tbLowerLimit, 4, 11);
            this.tlpPropertyOnPage.Controls.Add(this.tbExpiredDate, 1, 13);
            this.tlpPropertyOnPage.Controls.Add(this.tbRelativeGoods, 4, 13);
            this.tlpPropertyOnPage.Controls.Add(this.tbRegionDesc, 1, 15);
            this.tlpPropertyOnPage.Controls.Add(this.tbLocalDealTimes, 1, 19);
            this.tlpPropertyOnPage.Controls.Add(this.tbDealTimes, 1, 17);
            this.tlpPropertyOnPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPropertyOnPage.Location = new System.Drawing.Point(0, 0);
            this.tlpPropertyOnPage.Margin = new System.Windows.Forms.Padding(0);
            this.tlpPropertyOnPage.Name = "tlpPropertyOnPage";
            this.tlpPropertyOnPage.RowCount = 21;
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertyOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tlpPropertyOnPage.Size = new System.Drawing.Size(488, 524);
            this.tlpPropertyOnPage.TabIndex = 0;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(16, 20);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(59, 30);
            this.label11.TabIndex = 0;
            this.label11.Text = "商品类别:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 70);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(59, 30);
            this.label12.TabIndex = 1;
            this.label12.Text = "分类信息:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(16, 120);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 30);
            this.label13.TabIndex = 2;
            this.label13.Text = "最小变动:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(4, 170);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(71, 30);
            this.label14.TabIndex = 3;
            this.label14.Text = "最小交易量:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 220);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(59, 30);
            this.label15.TabIndex = 4;
            this.label15.Text = "交易单位:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(4, 270);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(71, 30);
            this.label16.TabIndex = 5;
            this.label16.Text = "保证金比率:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(4, 320);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(71, 30);
            this.label17.TabIndex = 6;
            this.label17.Text = "合约到期日:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 370);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(59, 30);
            this.label18.TabIndex = 7;
            this.label18.Text = "所属地区:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label19
            // 
            this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 470);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(59, 30);
            this.label19.TabIndex = 8;
            this.label19.Text = "本地时段:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 420);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(59, 30);
            this.label20.TabIndex = 9;
            this.label20.Text = "交易时段:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbUnitTypeDesc
            // 
            this.lbUnitTypeDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbUnitTypeDesc.AutoSize = true;
            this.lbUnitTypeDesc.Location = new System.Drawing.Point(207, 170);
            this.lbUnitTypeDesc.Margin = new System.Windows.Forms.Padding(4, 0, 12, 0);
            this.lbUnitTypeDesc.Name = "lbUnitTypeDesc";
            this.lbUnitTypeDesc.Size = new System.Drawing.Size(19, 30);
            this.lbUnitTypeDesc.TabIndex = 10;
            this.lbUnitTypeDesc.Text = "手";
            this.lbUnitTypeDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbUnitTypeDesc2
            // 
            this.lbUnitTypeDesc2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbUnitTypeDesc2.AutoSize = true;
            this.lbUnitTypeDesc2.Location = new System.Drawing.Point(457, 170);
            this.lbUnitTypeDesc2.Margin = new System.Windows.Forms.Padding(4, 0, 12, 0);
            this.lbUnitTypeDesc2.Name = "lbUnitTypeDesc2";
            this.lbUnitTypeDesc2.Size = new System.Drawing.Size(19, 30);
            this.lbUnitTypeDesc2.TabIndex = 11;
            this.lbUnitTypeDesc2.Text = "手";
            this.lbUnitTypeDesc2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label23
            // 
            this.label23.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(278, 20);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(47, 30);
            this.label23.TabIndex = 12;
            this.label23.Text = "交易所:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label24
            // 
            this.label24.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(266, 70);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(59, 30);
            this.label24.TabIndex = 13;
            this.label24.Text = "小数位数:";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label25
            // 
            this.label25.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(266, 120);
            this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(59, 30);
            this.label25.TabIndex = 14;
            this.label25.Text = "每点价值:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label26
            // 
            this.label26.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(242, 170);
            this.label26.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(83, 30);
            this.label26.TabIndex = 15;
            this.label26.Text = "最小交易增量:";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label27
            // 
            this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(266, 220);
            this.label27.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(59, 30);
            this.label27.TabIndex = 16;
            this.label27.Text = "涨停板价:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label28
            // 
            this.label28.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(266, 270);
            this.label28.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(59, 30);
            this.label28.TabIndex = 17;
            this.label28.Text = "跌停板价:";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label29
            // 
            this.label29.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(266, 320);
            this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(59, 30);
            this.label29.TabIndex = 18;
            this.label29.Text = "关联商品:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbGoodsName
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbGoodsName, 2);
            this.tbGoodsName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbGoodsName.Location = new System.Drawing.Point(83, 24);
            this.tbGoodsName.Margin = new System.Windows.Forms.Padding(4);
            this.tbGoodsName.Name = "tbGoodsName";
            this.tbGoodsName.ReadOnly = true;
            this.tbGoodsName.Size = new System.Drawing.Size(151, 22);
            this.tbGoodsName.TabIndex = 19;
            // 
            // tbExchange
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbExchange, 2);
            this.tbExchange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbExchange.Location = new System.Drawing.Point(333, 24);
            this.tbExchange.Margin = new System.Windows.Forms.Padding(4);
            this.tbExchange.Name = "tbExchange";
            this.tbExchange.ReadOnly = true;
            this.tbExchange.Size = new System.Drawing.Size(151, 22);
            this.tbExchange.TabIndex = 20;
            // 
            // tbCurrency
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbCurrency, 2);
            this.tbCurrency.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbCurrency.Location = new System.Drawing.Point(83, 74);
            this.tbCurrency.Margin = new System.Windows.Forms.Padding(4);
            this.tbCurrency.Name = "tbCurrency";
            this.tbCurrency.ReadOnly = true;
            this.tbCurrency.Size = new System.Drawing.Size(151, 22);
            this.tbCurrency.TabIndex = 21;
            // 
            // tbDecDigits
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbDecDigits, 2);
            this.tbDecDigits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDecDigits.Location = new System.Drawing.Point(333, 74);
            this.tbDecDigits.Margin = new System.Windows.Forms.Padding(4);
            this.tbDecDigits.Name = "tbDecDigits";
            this.tbDecDigits.ReadOnly = true;
            this.tbDecDigits.Size = new System.Drawing.Size(151, 22);
            this.tbDecDigits.TabIndex = 22;
            // 
            // tbMinMove
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbMinMove, 2);
            this.tbMinMove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMinMove.Location = new System.Drawing.Point(83, 124);
            this.tbMinMove.Margin = new System.Windows.Forms.Padding(4);
            this.tbMinMove.Name = "tbMinMove";
            this.tbMinMove.ReadOnly = true;
            this.tbMinMove.Size = new System.Drawing.Size(151, 22);
            this.tbMinMove.TabIndex = 23;
            // 
            // tbPointValue
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbPointValue, 2);
            this.tbPointValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbPointValue.Location = new System.Drawing.Point(333, 124);
            this.tbPointValue.Margin = new System.Windows.Forms.Padding(4);
            this.tbPointValue.Name = "tbPointValue";
            this.tbPointValue.ReadOnly = true;
            this.tbPointValue.Size = new System.Drawing.Size(151, 22);
            this.tbPointValue.TabIndex = 24;
            // 
            // tbBaseShares
            // 
            this.tbBaseShares.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbBaseShares.Location = new System.Drawing.Point(83, 174);
            this.tbBaseShares.Margin = new System.Windows.Forms.Padding(4);
            this.tbBaseShares.Name = "tbBaseShares";
            this.tbBaseShares.ReadOnly = true;
            this.tbBaseShares.Size = new System.Drawing.Size(116, 22);
            this.tbBaseShares.TabIndex = 25;
            // 
            // tbIncrementalShares
            // 
            this.tbIncrementalShares.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbIncrementalShares.Location = new System.Drawing.Point(333, 174);
            this.tbIncrementalShares.Margin = new System.Windows.Forms.Padding(4);
            this.tbIncrementalShares.Name = "tbIncrementalShares";
            this.tbIncrementalShares.ReadOnly = true;
            this.tbIncrementalShares.Size = new System.Drawing.Size(116, 22);
            this.tbIncrementalShares.TabIndex = 26;
            // 
            // tbTradeUnit
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbTradeUnit, 2);
            this.tbTradeUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbTradeUnit.Location = new System.Drawing.Point(83, 224);
            this.tbTradeUnit.Margin = new System.Windows.Forms.Padding(4);
            this.tbTradeUnit.Name = "tbTradeUnit";
            this.tbTradeUnit.ReadOnly = true;
            this.tbTradeUnit.Size = new System.Drawing.Size(151, 22);
            this.tbTradeUnit.TabIndex = 27;
            // 
            // tbUpperLimit
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbUpperLimit, 2);
            this.tbUpperLimit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbUpperLimit.Location = new System.Drawing.Point(333, 224);
            this.tbUpperLimit.Margin = new System.Windows.Forms.Padding(4);
            this.tbUpperLimit.Name = "tbUpperLimit";
            this.tbUpperLimit.ReadOnly = true;
            this.tbUpperLimit.Size = new System.Drawing.Size(151, 22);
            this.tbUpperLimit.TabIndex = 28;
            // 
            // tbMarginRate
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbMarginRate, 2);
            this.tbMarginRate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMarginRate.Location = new System.Drawing.Point(83, 274);
            this.tbMarginRate.Margin = new System.Windows.Forms.Padding(4);
            this.tbMarginRate.Name = "tbMarginRate";
            this.tbMarginRate.ReadOnly = true;
            this.tbMarginRate.Size = new System.Drawing.Size(151, 22);
            this.tbMarginRate.TabIndex = 29;
            // 
            // tbLowerLimit
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbLowerLimit, 2);
            this.tbLowerLimit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbLowerLimit.Location = new System.Drawing.Point(333, 274);
            this.tbLowerLimit.Margin = new System.Windows.Forms.Padding(4);
            this.tbLowerLimit.Name = "tbLowerLimit";
            this.tbLowerLimit.ReadOnly = true;
            this.tbLowerLimit.Size = new System.Drawing.Size(151, 22);
            this.tbLowerLimit.TabIndex = 30;
            // 
            // tbExpiredDate
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbExpiredDate, 2);
            this.tbExpiredDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbExpiredDate.Location = new System.Drawing.Point(83, 324);
            this.tbExpiredDate.Margin = new System.Windows.Forms.Padding(4);
            this.tbExpiredDate.Name = "tbExpiredDate";
            this.tbExpiredDate.ReadOnly = true;
            this.tbExpiredDate.Size = new System.Drawing.Size(151, 22);
            this.tbExpiredDate.TabIndex = 31;
            // 
            // tbRelativeGoods
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbRelativeGoods, 2);
            this.tbRelativeGoods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbRelativeGoods.Location = new System.Drawing.Point(333, 324);
            this.tbRelativeGoods.Margin = new System.Windows.Forms.Padding(4);
            this.tbRelativeGoods.Name = "tbRelativeGoods";
            this.tbRelativeGoods.ReadOnly = true;
            this.tbRelativeGoods.Size = new System.Drawing.Size(151, 22);
            this.tbRelativeGoods.TabIndex = 32;
            // 
            // tbRegionDesc
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbRegionDesc, 5);
            this.tbRegionDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbRegionDesc.Location = new System.Drawing.Point(83, 374);
            this.tbRegionDesc.Margin = new System.Windows.Forms.Padding(4);
            this.tbRegionDesc.Name = "tbRegionDesc";
            this.tbRegionDesc.ReadOnly = true;
            this.tbRegionDesc.Size = new System.Drawing.Size(401, 22);
            this.tbRegionDesc.TabIndex = 33;
            // 
            // tbLocalDealTimes
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbLocalDealTimes, 5);
            this.tbLocalDealTimes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbLocalDealTimes.Location = new System.Drawing.Point(83, 474);
            this.tbLocalDealTimes.Margin = new System.Windows.Forms.Padding(4);
            this.tbLocalDealTimes.Name = "tbLocalDealTimes";
            this.tbLocalDealTimes.ReadOnly = true;
            this.tbLocalDealTimes.Size = new System.Drawing.Size(401, 22);
            this.tbLocalDealTimes.TabIndex = 34;
            // 
            // tbDealTimes
            // 
            this.tlpPropertyOnPage.SetColumnSpan(this.tbDealTimes, 5);
            this.tbDealTimes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDealTimes.Location = new System.Drawing.Point(83, 424);
            this.tbDealTimes.Margin = new System.Windows.Forms.Padding(4);
            this.tbDealTimes.Name = "tbDealTimes";
            this.tbDealTimes.ReadOnly = true;
            this.tbDealTimes.Size = new System.Drawing.Size(401, 22);
            this.tbDealTimes.TabIndex = 35;
            // 
            // pageTrade
            // 
            this.pageTrade.Controls.Add(this.tlpTradeOnPage);
            this.pageTrade.Margin = new System.Windows.Forms.Padding(4);
            this.pageTrade.Name = "pageTrade";
            this.pageTrade.Size = new System.Drawing.Size(488, 524);
            this.pageTrade.Text = "交易";
            // 
            // tlpTradeOnPage
            // 
            this.tlpTradeOnPage.ColumnCount = 2;
            this.tlpTradeOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTradeOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTradeOnPage.Controls.Add(this.btTradeSetToDefault, 0, 1);
            this.tlpTradeOnPage.Controls.Add(this.btTradeRestore, 1, 1);
            this.tlpTradeOnPage.Controls.Add(this.tableLayoutPanel7, 0, 0);
            this.tlpTradeOnPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTradeOnPage.Location = new System.Drawing.Point(0, 0);
            this.tlpTradeOnPage.Margin = new System.Windows.Forms.Padding(0);
            this.tlpTradeOnPage.Name = "tlpTradeOnPage";
            this.tlpTradeOnPage.RowCount = 2;
            this.tlpTradeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTradeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTradeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpTradeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpTradeOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpTradeOnPage.Size = new System.Drawing.Size(488, 524);
            this.tlpTradeOnPage.TabIndex = 1;
            // 
            // btTradeSetToDefault
            // 
            this.btTradeSetToDefault.Location = new System.Drawing.Point(4, 490);
            this.btTradeSetToDefault.Margin = new System.Windows.Forms.Padding(4);
            this.btTradeSetToDefault.Name = "btTradeSetToDefault";
            this.btTradeSetToDefault.Size = new System.Drawing.Size(105, 30);
            this.btTradeSetToDefault.TabIndex = 0;
            this.btTradeSetToDefault.Text = "设为默认(&D)";
            this.btTradeSetToDefault.UseVisualStyleBackColor = true;
            this.btTradeSetToDefault.Click += new System.EventHandler(this.btTradeSetToDefault_Click);
            // 
            // btTradeRestore
            // 
            this.btTradeRestore.Location = new System.Drawing.Point(117, 490);
            this.btTradeRestore.Margin = new System.Windows.Forms.Padding(4);
            this.btTradeRestore.Name = "btTradeRestore";
            this.btTradeRestore.Size = new System.Drawing.Size(105, 30);
            this.btTradeRestore.TabIndex = 1;
            this.btTradeRestore.Text = "恢复默认(&L)";
            this.btTradeRestore.UseVisualStyleBackColor = true;
            this.btTradeRestore.Click += new System.EventHandler(this.btTradeRestore_Click);
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 1;
            this.tlpTradeOnPage.SetColumnSpan(this.tableLayoutPanel7, 2);
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Controls.Add(this.groupBox1, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.groupBox2, 0, 3);
            this.tableLayoutPanel7.Controls.Add(this.groupBox3, 0, 5);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 7;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(488, 486);
            this.tableLayoutPanel7.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tlpEnablePercent);
            this.groupBox1.Location = new System.Drawing.Point(4, 16);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(432, 129);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "保证金/利率";
            // 
            // tlpEnablePercent
            // 
            this.tlpEnablePercent.ColumnCount = 7;
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tlpEnablePercent.Controls.Add(this.lbShortMarginDesc, 3, 2);
            this.tlpEnablePercent.Controls.Add(this.label4, 0, 1);
            this.tlpEnablePercent.Controls.Add(this.label36, 0, 0);
            this.tlpEnablePercent.Controls.Add(this.cmbSecurityCharge, 2, 0);
            this.tlpEnablePercent.Controls.Add(this.lbLongMarginDesc, 1, 2);
            this.tlpEnablePercent.Controls.Add(this.nudSecurityPercent, 0, 2);
            this.tlpEnablePercent.Controls.Add(this.label5, 2, 1);
            this.tlpEnablePercent.Controls.Add(this.label39, 4, 1);
            this.tlpEnablePercent.Controls.Add(this.lbSecurityDesc, 5, 2);
            this.tlpEnablePercent.Controls.Add(this.nudCurrentPercent, 4, 2);
            this.tlpEnablePercent.Controls.Add(this.nudShortMarginPercent, 2, 2);
            this.tlpEnablePercent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpEnablePercent.Location = new System.Drawing.Point(4, 19);
            this.tlpEnablePercent.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.tlpEnablePercent.Name = "tlpEnablePercent";
            this.tlpEnablePercent.RowCount = 3;
            this.tlpEnablePercent.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEnablePercent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpEnablePercent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpEnablePercent.Size = new System.Drawing.Size(424, 106);
            this.tlpEnablePercent.TabIndex = 2;
            // 
            // lbShortMarginDesc
            // 
            this.lbShortMarginDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbShortMarginDesc.AutoSize = true;
            this.lbShortMarginDesc.Location = new System.Drawing.Point(231, 67);
            this.lbShortMarginDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbShortMarginDesc.Name = "lbShortMarginDesc";
            this.lbShortMarginDesc.Size = new System.Drawing.Size(19, 39);
            this.lbShortMarginDesc.TabIndex = 8;
            this.lbShortMarginDesc.Text = "%";
            this.lbShortMarginDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 28);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 39);
            this.label4.TabIndex = 6;
            this.label4.Text = "多头保证金率";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label36
            // 
            this.label36.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label36.AutoSize = true;
            this.tlpEnablePercent.SetColumnSpan(this.label36, 2);
            this.label36.Location = new System.Drawing.Point(0, 0);
            this.label36.Margin = new System.Windows.Forms.Padding(0);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(103, 28);
            this.label36.TabIndex = 10;
            this.label36.Text = "保证金费率方式：";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbSecurityCharge
            // 
            this.tlpEnablePercent.SetColumnSpan(this.cmbSecurityCharge, 4);
            this.cmbSecurityCharge.DisplayMember = "Value";
            this.cmbSecurityCharge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSecurityCharge.FormattingEnabled = true;
            this.cmbSecurityCharge.Location = new System.Drawing.Point(129, 4);
            this.cmbSecurityCharge.Margin = new System.Windows.Forms.Padding(4);
            this.cmbSecurityCharge.Name = "cmbSecurityCharge";
            this.cmbSecurityCharge.Size = new System.Drawing.Size(272, 22);
            this.cmbSecurityCharge.TabIndex = 9;
            this.cmbSecurityCharge.ValueMember = "Key";
            // 
            // lbLongMarginDesc
            // 
            this.lbLongMarginDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbLongMarginDesc.AutoSize = true;
            this.lbLongMarginDesc.Location = new System.Drawing.Point(106, 67);
            this.lbLongMarginDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbLongMarginDesc.Name = "lbLongMarginDesc";
            this.lbLongMarginDesc.Size = new System.Drawing.Size(19, 39);
            this.lbLongMarginDesc.TabIndex = 12;
            this.lbLongMarginDesc.Text = "%";
            this.lbLongMarginDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudSecurityPercent
            // 
            this.nudSecurityPercent.DecimalPlaces = 2;
            this.nudSecurityPercent.Location = new System.Drawing.Point(4, 71);
            this.nudSecurityPercent.Margin = new System.Windows.Forms.Padding(4);
            this.nudSecurityPercent.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudSecurityPercent.Name = "nudSecurityPercent";
            this.nudSecurityPercent.Size = new System.Drawing.Size(98, 22);
            this.nudSecurityPercent.TabIndex = 0;
            this.nudSecurityPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(125, 28);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 39);
            this.label5.TabIndex = 7;
            this.label5.Text = "空头保证金率";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label39
            // 
            this.label39.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(250, 28);
            this.label39.Margin = new System.Windows.Forms.Padding(0);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(67, 39);
            this.label39.TabIndex = 7;
            this.label39.Text = "无风险利率";
            this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbSecurityDesc
            // 
            this.lbSecurityDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbSecurityDesc.AutoSize = true;
            this.lbSecurityDesc.Location = new System.Drawing.Point(356, 67);
            this.lbSecurityDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbSecurityDesc.Name = "lbSecurityDesc";
            this.lbSecurityDesc.Size = new System.Drawing.Size(19, 39);
            this.lbSecurityDesc.TabIndex = 11;
            this.lbSecurityDesc.Text = "%";
            this.lbSecurityDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCurrentPercent
            // 
            this.nudCurrentPercent.DecimalPlaces = 2;
            this.nudCurrentPercent.Location = new System.Drawing.Point(254, 71);
            this.nudCurrentPercent.Margin = new System.Windows.Forms.Padding(4);
            this.nudCurrentPercent.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudCurrentPercent.Name = "nudCurrentPercent";
            this.nudCurrentPercent.Size = new System.Drawing.Size(98, 22);
            this.nudCurrentPercent.TabIndex = 1;
            this.nudCurrentPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudShortMarginPercent
            // 
            this.nudShortMarginPercent.DecimalPlaces = 2;
            this.nudShortMarginPercent.Location = new System.Drawing.Point(129, 71);
            this.nudShortMarginPercent.Margin = new System.Windows.Forms.Padding(4);
            this.nudShortMarginPercent.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudShortMarginPercent.Name = "nudShortMarginPercent";
            this.nudShortMarginPercent.Size = new System.Drawing.Size(98, 22);
            this.nudShortMarginPercent.TabIndex = 13;
            this.nudShortMarginPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tlpEnableService);
            this.groupBox2.Location = new System.Drawing.Point(4, 159);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(432, 145);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "手续费";
            // 
            // tlpEnableService
            // 
            this.tlpEnableService.ColumnCount = 8;
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpEnableService.Controls.Add(this.label7, 0, 1);
            this.tlpEnableService.Controls.Add(this.label8, 0, 0);
            this.tlpEnableService.Controls.Add(this.cmbServiceCharge, 1, 0);
            this.tlpEnableService.Controls.Add(this.label40, 2, 1);
            this.tlpEnableService.Controls.Add(this.lbServiceChargeDesc, 1, 2);
            this.tlpEnableService.Controls.Add(this.lbCommissionCloseTodayDesc, 5, 2);
            this.tlpEnableService.Controls.Add(this.lbCommissionCloseDesc, 3, 2);
            this.tlpEnableService.Controls.Add(this.label41, 4, 1);
            this.tlpEnableService.Controls.Add(this.nudCommissionCloseValue, 2, 2);
            this.tlpEnableService.Controls.Add(this.nudCommissionCloseTodayValue, 4, 2);
            this.tlpEnableService.Controls.Add(this.nudServiceChargeValue, 0, 2);
            this.tlpEnableService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpEnableService.Location = new System.Drawing.Point(4, 19);
            this.tlpEnableService.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.tlpEnableService.Name = "tlpEnableService";
            this.tlpEnableService.RowCount = 3;
            this.tlpEnableService.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEnableService.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpEnableService.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpEnableService.Size = new System.Drawing.Size(424, 122);
            this.tlpEnableService.TabIndex = 4;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(0, 30);
            this.label7.Margin = new System.Windows.Forms.Padding(0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(67, 46);
            this.label7.TabIndex = 8;
            this.label7.Text = "开仓手续费";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Margin = new System.Windows.Forms.Padding(0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(67, 30);
            this.label8.TabIndex = 7;
            this.label8.Text = "费率方式：";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbServiceCharge
            // 
            this.tlpEnableService.SetColumnSpan(this.cmbServiceCharge, 5);
            this.cmbServiceCharge.DisplayMember = "Value";
            this.cmbServiceCharge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbServiceCharge.FormattingEnabled = true;
            this.cmbServiceCharge.Location = new System.Drawing.Point(101, 4);
            this.cmbServiceCharge.Margin = new System.Windows.Forms.Padding(4);
            this.cmbServiceCharge.Name = "cmbServiceCharge";
            this.cmbServiceCharge.Size = new System.Drawing.Size(262, 22);
            this.cmbServiceCharge.TabIndex = 0;
            this.cmbServiceCharge.ValueMember = "Key";
            // 
            // label40
            // 
            this.label40.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(128, 30);
            this.label40.Margin = new System.Windows.Forms.Padding(0);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(67, 46);
            this.label40.TabIndex = 14;
            this.label40.Text = "平仓手续费";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbServiceChargeDesc
            // 
            this.lbServiceChargeDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbServiceChargeDesc.AutoSize = true;
            this.lbServiceChargeDesc.Location = new System.Drawing.Point(97, 76);
            this.lbServiceChargeDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbServiceChargeDesc.Name = "lbServiceChargeDesc";
            this.lbServiceChargeDesc.Size = new System.Drawing.Size(31, 46);
            this.lbServiceChargeDesc.TabIndex = 13;
            this.lbServiceChargeDesc.Text = "%%";
            this.lbServiceChargeDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbCommissionCloseTodayDesc
            // 
            this.lbCommissionCloseTodayDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbCommissionCloseTodayDesc.AutoSize = true;
            this.lbCommissionCloseTodayDesc.Location = new System.Drawing.Point(353, 76);
            this.lbCommissionCloseTodayDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbCommissionCloseTodayDesc.Name = "lbCommissionCloseTodayDesc";
            this.lbCommissionCloseTodayDesc.Size = new System.Drawing.Size(31, 46);
            this.lbCommissionCloseTodayDesc.TabIndex = 16;
            this.lbCommissionCloseTodayDesc.Text = "%%";
            this.lbCommissionCloseTodayDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbCommissionCloseDesc
            // 
            this.lbCommissionCloseDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbCommissionCloseDesc.AutoSize = true;
            this.lbCommissionCloseDesc.Location = new System.Drawing.Point(225, 76);
            this.lbCommissionCloseDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbCommissionCloseDesc.Name = "lbCommissionCloseDesc";
            this.lbCommissionCloseDesc.Size = new System.Drawing.Size(31, 46);
            this.lbCommissionCloseDesc.TabIndex = 16;
            this.lbCommissionCloseDesc.Text = "%%";
            this.lbCommissionCloseDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label41
            // 
            this.label41.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(256, 30);
            this.label41.Margin = new System.Windows.Forms.Padding(0);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(67, 46);
            this.label41.TabIndex = 15;
            this.label41.Text = "平今手续费";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCommissionCloseValue
            // 
            this.nudCommissionCloseValue.DecimalPlaces = 2;
            this.nudCommissionCloseValue.Location = new System.Drawing.Point(132, 80);
            this.nudCommissionCloseValue.Margin = new System.Windows.Forms.Padding(4);
            this.nudCommissionCloseValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudCommissionCloseValue.Name = "nudCommissionCloseValue";
            this.nudCommissionCloseValue.Size = new System.Drawing.Size(89, 22);
            this.nudCommissionCloseValue.TabIndex = 1;
            this.nudCommissionCloseValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudCommissionCloseTodayValue
            // 
            this.nudCommissionCloseTodayValue.DecimalPlaces = 2;
            this.nudCommissionCloseTodayValue.Location = new System.Drawing.Point(260, 80);
            this.nudCommissionCloseTodayValue.Margin = new System.Windows.Forms.Padding(4);
            this.nudCommissionCloseTodayValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudCommissionCloseTodayValue.Name = "nudCommissionCloseTodayValue";
            this.nudCommissionCloseTodayValue.Size = new System.Drawing.Size(89, 22);
            this.nudCommissionCloseTodayValue.TabIndex = 1;
            this.nudCommissionCloseTodayValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudServiceChargeValue
            // 
            this.nudServiceChargeValue.DecimalPlaces = 2;
            this.nudServiceChargeValue.Location = new System.Drawing.Point(4, 80);
            this.nudServiceChargeValue.Margin = new System.Windows.Forms.Padding(4);
            this.nudServiceChargeValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudServiceChargeValue.Name = "nudServiceChargeValue";
            this.nudServiceChargeValue.Size = new System.Drawing.Size(89, 22);
            this.nudServiceChargeValue.TabIndex = 1;
            this.nudServiceChargeValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tlpEnableSlipPoint);
            this.groupBox3.Location = new System.Drawing.Point(4, 318);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox3.Size = new System.Drawing.Size(432, 75);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "滑点";
            // 
            // tlpEnableSlipPoint
            // 
            this.tlpEnableSlipPoint.ColumnCount = 4;
            this.tlpEnableSlipPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableSlipPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableSlipPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableSlipPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableSlipPoint.Controls.Add(this.cmbSlipPoint, 1, 0);
            this.tlpEnableSlipPoint.Controls.Add(this.nudSlipPointValue, 2, 0);
            this.tlpEnableSlipPoint.Controls.Add(this.lbSlipPointModeDesc, 3, 0);
            this.tlpEnableSlipPoint.Controls.Add(this.label9, 0, 0);
            this.tlpEnableSlipPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpEnableSlipPoint.Location = new System.Drawing.Point(4, 19);
            this.tlpEnableSlipPoint.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.tlpEnableSlipPoint.Name = "tlpEnableSlipPoint";
            this.tlpEnableSlipPoint.RowCount = 2;
            this.tlpEnableSlipPoint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEnableSlipPoint.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableSlipPoint.Size = new System.Drawing.Size(424, 52);
            this.tlpEnableSlipPoint.TabIndex = 10;
            // 
            // cmbSlipPoint
            // 
            this.cmbSlipPoint.DisplayMember = "Value";
            this.cmbSlipPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSlipPoint.FormattingEnabled = true;
            this.cmbSlipPoint.Location = new System.Drawing.Point(71, 4);
            this.cmbSlipPoint.Margin = new System.Windows.Forms.Padding(4);
            this.cmbSlipPoint.Name = "cmbSlipPoint";
            this.cmbSlipPoint.Size = new System.Drawing.Size(174, 22);
            this.cmbSlipPoint.TabIndex = 0;
            this.cmbSlipPoint.ValueMember = "Key";
            // 
            // nudSlipPointValue
            // 
            this.nudSlipPointValue.Location = new System.Drawing.Point(253, 4);
            this.nudSlipPointValue.Margin = new System.Windows.Forms.Padding(4);
            this.nudSlipPointValue.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudSlipPointValue.Name = "nudSlipPointValue";
            this.nudSlipPointValue.Size = new System.Drawing.Size(85, 22);
            this.nudSlipPointValue.TabIndex = 1;
            this.nudSlipPointValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbSlipPointModeDesc
            // 
            this.lbSlipPointModeDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbSlipPointModeDesc.AutoSize = true;
            this.lbSlipPointModeDesc.Location = new System.Drawing.Point(342, 0);
            this.lbSlipPointModeDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbSlipPointModeDesc.Name = "lbSlipPointModeDesc";
            this.lbSlipPointModeDesc.Size = new System.Drawing.Size(19, 30);
            this.lbSlipPointModeDesc.TabIndex = 14;
            this.lbSlipPointModeDesc.Text = "元";
            this.lbSlipPointModeDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(0, 0);
            this.label9.Margin = new System.Windows.Forms.Padding(0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(67, 30);
            this.label9.TabIndex = 15;
            this.label9.Text = "收费方向：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pageOrder
            // 
            this.pageOrder.Controls.Add(this.tlpOrderOnPage);
            this.pageOrder.Margin = new System.Windows.Forms.Padding(4);
            this.pageOrder.Name = "pageOrder";
            this.pageOrder.Size = new System.Drawing.Size(488, 524);
            this.pageOrder.Text = "委托";
            // 
            // tlpOrderOnPage
            // 
            this.tlpOrderOnPage.ColumnCount = 2;
            this.tlpOrderOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpOrderOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpOrderOnPage.Controls.Add(this.btOrderSetToDefault, 0, 1);
            this.tlpOrderOnPage.Controls.Add(this.btOrderRestore, 1, 1);
            this.tlpOrderOnPage.Controls.Add(this.tlpOrder, 0, 0);
            this.tlpOrderOnPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpOrderOnPage.Location = new System.Drawing.Point(0, 0);
            this.tlpOrderOnPage.Margin = new System.Windows.Forms.Padding(0);
            this.tlpOrderOnPage.Name = "tlpOrderOnPage";
            this.tlpOrderOnPage.RowCount = 2;
            this.tlpOrderOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpOrderOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpOrderOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpOrderOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpOrderOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpOrderOnPage.Size = new System.Drawing.Size(488, 524);
            this.tlpOrderOnPage.TabIndex = 1;
            // 
            // btOrderSetToDefault
            // 
            this.btOrderSetToDefault.Location = new System.Drawing.Point(4, 490);
            this.btOrderSetToDefault.Margin = new System.Windows.Forms.Padding(4);
            this.btOrderSetToDefault.Name = "btOrderSetToDefault";
            this.btOrderSetToDefault.Size = new System.Drawing.Size(105, 30);
            this.btOrderSetToDefault.TabIndex = 0;
            this.btOrderSetToDefault.Text = "设为默认(&D)";
            this.btOrderSetToDefault.UseVisualStyleBackColor = true;
            this.btOrderSetToDefault.Click += new System.EventHandler(this.btOrderSetToDefault_Click);
            // 
            // btOrderRestore
            // 
            this.btOrderRestore.Location = new System.Drawing.Point(117, 490);
            this.btOrderRestore.Margin = new System.Windows.Forms.Padding(4);
            this.btOrderRestore.Name = "btOrderRestore";
            this.btOrderRestore.Size = new System.Drawing.Size(105, 30);
            this.btOrderRestore.TabIndex = 1;
            this.btOrderRestore.Text = "恢复默认(&L)";
            this.btOrderRestore.UseVisualStyleBackColor = true;
            this.btOrderRestore.Click += new System.EventHandler(this.btOrderRestore_Click);
            // 
            // tlpOrder
            // 
            this.tlpOrder.ColumnCount = 4;
            this.tlpOrderOnPage.SetColumnSpan(this.tlpOrder, 2);
            this.tlpOrder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpOrder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpOrder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpOrder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpOrder.Controls.Add(this.ckbStrategyShowDialog, 2, 8);
            this.tlpOrder.Controls.Add(this.tlpEnableIgnore, 0, 13);
            this.tlpOrder.Controls.Add(this.label35, 0, 12);
            this.tlpOrder.Controls.Add(this.tableLayoutPanel3, 0, 10);
            this.tlpOrder.Controls.Add(this.ckbOrderUserConfirm, 0, 8);
            this.tlpOrder.Controls.Add(this.tlpEnableAim, 0, 6);
            this.tlpOrder.Controls.Add(this.ckbEnableMarketPrice, 0, 3);
            this.tlpOrder.Controls.Add(this.nudMarketStep, 2, 3);
            this.tlpOrder.Controls.Add(this.label10, 3, 3);
            this.tlpOrder.Controls.Add(this.ckbStartAlgo, 0, 5);
            this.tlpOrder.Controls.Add(this.pbStartAlgoTemplate, 1, 5);
            this.tlpOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpOrder.Location = new System.Drawing.Point(0, 0);
            this.tlpOrder.Margin = new System.Windows.Forms.Padding(0);
            this.tlpOrder.Name = "tlpOrder";
            this.tlpOrder.RowCount = 14;
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpOrder.Size = new System.Drawing.Size(488, 486);
            this.tlpOrder.TabIndex = 2;
            // 
            // ckbStrategyShowDialog
            // 
            this.ckbStrategyShowDialog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbStrategyShowDialog.AutoSize = true;
            this.tlpOrder.SetColumnSpan(this.ckbStrategyShowDialog, 2);
            this.ckbStrategyShowDialog.Location = new System.Drawing.Point(191, 158);
            this.ckbStrategyShowDialog.Margin = new System.Windows.Forms.Padding(4);
            this.ckbStrategyShowDialog.Name = "ckbStrategyShowDialog";
            this.ckbStrategyShowDialog.Size = new System.Drawing.Size(110, 18);
            this.ckbStrategyShowDialog.TabIndex = 25;
            this.ckbStrategyShowDialog.Text = "显示公式弹出框";
            this.ckbStrategyShowDialog.UseVisualStyleBackColor = true;
            // 
            // tlpEnableIgnore
            // 
            this.tlpEnableIgnore.ColumnCount = 5;
            this.tlpOrder.SetColumnSpan(this.tlpEnableIgnore, 4);
            this.tlpEnableIgnore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableIgnore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableIgnore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableIgnore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableIgnore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableIgnore.Controls.Add(this.ckbIgnoreSellShort, 0, 0);
            this.tlpEnableIgnore.Controls.Add(this.ckbIgnoreBuyToCover, 0, 0);
            this.tlpEnableIgnore.Controls.Add(this.ckbIgnoreBuy, 0, 0);
            this.tlpEnableIgnore.Controls.Add(this.ckbIgnoreSell, 0, 0);
            this.tlpEnableIgnore.Location = new System.Drawing.Point(38, 249);
            this.tlpEnableIgnore.Margin = new System.Windows.Forms.Padding(38, 0, 0, 0);
            this.tlpEnableIgnore.Name = "tlpEnableIgnore";
            this.tlpEnableIgnore.RowCount = 1;
            this.tlpEnableIgnore.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableIgnore.Size = new System.Drawing.Size(375, 36);
            this.tlpEnableIgnore.TabIndex = 24;
            // 
            // ckbIgnoreSellShort
            // 
            this.ckbIgnoreSellShort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbIgnoreSellShort.AutoSize = true;
            this.ckbIgnoreSellShort.Location = new System.Drawing.Point(154, 4);
            this.ckbIgnoreSellShort.Margin = new System.Windows.Forms.Padding(4);
            this.ckbIgnoreSellShort.Name = "ckbIgnoreSellShort";
            this.ckbIgnoreSellShort.Size = new System.Drawing.Size(68, 28);
            this.ckbIgnoreSellShort.TabIndex = 2;
            this.ckbIgnoreSellShort.Text = "空开(H)";
            this.ckbIgnoreSellShort.UseVisualStyleBackColor = true;
            // 
            // ckbIgnoreBuyToCover
            // 
            this.ckbIgnoreBuyToCover.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbIgnoreBuyToCover.AutoSize = true;
            this.ckbIgnoreBuyToCover.Location = new System.Drawing.Point(230, 4);
            this.ckbIgnoreBuyToCover.Margin = new System.Windows.Forms.Padding(4);
            this.ckbIgnoreBuyToCover.Name = "ckbIgnoreBuyToCover";
            this.ckbIgnoreBuyToCover.Size = new System.Drawing.Size(67, 28);
            this.ckbIgnoreBuyToCover.TabIndex = 3;
            this.ckbIgnoreBuyToCover.Text = "空平(C)";
            this.ckbIgnoreBuyToCover.UseVisualStyleBackColor = true;
            // 
            // ckbIgnoreBuy
            // 
            this.ckbIgnoreBuy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbIgnoreBuy.AutoSize = true;
            this.ckbIgnoreBuy.Location = new System.Drawing.Point(4, 4);
            this.ckbIgnoreBuy.Margin = new System.Windows.Forms.Padding(4);
            this.ckbIgnoreBuy.Name = "ckbIgnoreBuy";
            this.ckbIgnoreBuy.Size = new System.Drawing.Size(67, 28);
            this.ckbIgnoreBuy.TabIndex = 0;
            this.ckbIgnoreBuy.Text = "多开(B)";
            this.ckbIgnoreBuy.UseVisualStyleBackColor = true;
            // 
            // ckbIgnoreSell
            // 
            this.ckbIgnoreSell.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbIgnoreSell.AutoSize = true;
            this.ckbIgnoreSell.Location = new System.Drawing.Point(79, 4);
            this.ckbIgnoreSell.Margin = new System.Windows.Forms.Padding(4);
            this.ckbIgnoreSell.Name = "ckbIgnoreSell";
            this.ckbIgnoreSell.Size = new System.Drawing.Size(67, 28);
            this.ckbIgnoreSell.TabIndex = 1;
            this.ckbIgnoreSell.Text = "多平(S)";
            this.ckbIgnoreSell.UseVisualStyleBackColor = true;
            // 
            // label35
            // 
            this.label35.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label35.AutoSize = true;
            this.tlpOrder.SetColumnSpan(this.label35, 4);
            this.label35.Location = new System.Drawing.Point(4, 231);
            this.label35.Margin = new System.Windows.Forms.Padding(4);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(187, 14);
            this.label35.TabIndex = 23;
            this.label35.Text = "忽略程序化自动交易委托单设置：";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tlpOrder.SetColumnSpan(this.tableLayoutPanel3, 4);
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.numIniMargin, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label34, 0, 0);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 186);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(444, 35);
            this.tableLayoutPanel3.TabIndex = 22;
            // 
            // numIniMargin
            // 
            this.numIniMargin.Location = new System.Drawing.Point(79, 4);
            this.numIniMargin.Margin = new System.Windows.Forms.Padding(4);
            this.numIniMargin.Name = "numIniMargin";
            this.numIniMargin.Size = new System.Drawing.Size(199, 22);
            this.numIniMargin.TabIndex = 1;
            // 
            // label34
            // 
            this.label34.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(4, 4);
            this.label34.Margin = new System.Windows.Forms.Padding(4);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(67, 27);
            this.label34.TabIndex = 0;
            this.label34.Text = "初始资金：";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckbOrderUserConfirm
            // 
            this.ckbOrderUserConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbOrderUserConfirm.AutoSize = true;
            this.tlpOrder.SetColumnSpan(this.ckbOrderUserConfirm, 2);
            this.ckbOrderUserConfirm.Location = new System.Drawing.Point(8, 158);
            this.ckbOrderUserConfirm.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
            this.ckbOrderUserConfirm.Name = "ckbOrderUserConfirm";
            this.ckbOrderUserConfirm.Size = new System.Drawing.Size(146, 18);
            this.ckbOrderUserConfirm.TabIndex = 21;
            this.ckbOrderUserConfirm.Text = "下单需要用户手动确认";
            this.ckbOrderUserConfirm.UseVisualStyleBackColor = true;
            // 
            // tlpEnableAim
            // 
            this.tlpEnableAim.ColumnCount = 5;
            this.tlpOrder.SetColumnSpan(this.tlpEnableAim, 4);
            this.tlpEnableAim.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableAim.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableAim.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableAim.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableAim.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableAim.Controls.Add(this.label33, 0, 0);
            this.tlpEnableAim.Controls.Add(this.rbAimTypeTL, 1, 0);
            this.tlpEnableAim.Controls.Add(this.rbAimTypeBZ, 1, 0);
            this.tlpEnableAim.Controls.Add(this.rbAimTypeTJ, 1, 0);
            this.tlpEnableAim.Location = new System.Drawing.Point(0, 91);
            this.tlpEnableAim.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.tlpEnableAim.Name = "tlpEnableAim";
            this.tlpEnableAim.RowCount = 1;
            this.tlpEnableAim.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableAim.Size = new System.Drawing.Size(416, 36);
            this.tlpEnableAim.TabIndex = 19;
            // 
            // label33
            // 
            this.label33.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(4, 0);
            this.label33.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(67, 36);
            this.label33.TabIndex = 17;
            this.label33.Text = "投机标志：";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbAimTypeTL
            // 
            this.rbAimTypeTL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.rbAimTypeTL.AutoSize = true;
            this.rbAimTypeTL.Location = new System.Drawing.Point(193, 4);
            this.rbAimTypeTL.Margin = new System.Windows.Forms.Padding(4);
            this.rbAimTypeTL.Name = "rbAimTypeTL";
            this.rbAimTypeTL.Size = new System.Drawing.Size(49, 28);
            this.rbAimTypeTL.TabIndex = 2;
            this.rbAimTypeTL.Text = "套利";
            this.rbAimTypeTL.UseVisualStyleBackColor = true;
            this.rbAimTypeTL.CheckedChanged += new System.EventHandler(this.FormerRights_CheckedChanged);
            // 
            // rbAimTypeBZ
            // 
            this.rbAimTypeBZ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.rbAimTypeBZ.AutoSize = true;
            this.rbAimTypeBZ.Location = new System.Drawing.Point(136, 4);
            this.rbAimTypeBZ.Margin = new System.Windows.Forms.Padding(4);
            this.rbAimTypeBZ.Name = "rbAimTypeBZ";
            this.rbAimTypeBZ.Size = new System.Drawing.Size(49, 28);
            this.rbAimTypeBZ.TabIndex = 1;
            this.rbAimTypeBZ.Text = "保值";
            this.rbAimTypeBZ.UseVisualStyleBackColor = true;
            this.rbAimTypeBZ.CheckedChanged += new System.EventHandler(this.FormerRights_CheckedChanged);
            // 
            // rbAimTypeTJ
            // 
            this.rbAimTypeTJ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.rbAimTypeTJ.AutoSize = true;
            this.rbAimTypeTJ.Checked = true;
            this.rbAimTypeTJ.Location = new System.Drawing.Point(79, 4);
            this.rbAimTypeTJ.Margin = new System.Windows.Forms.Padding(4);
            this.rbAimTypeTJ.Name = "rbAimTypeTJ";
            this.rbAimTypeTJ.Size = new System.Drawing.Size(49, 28);
            this.rbAimTypeTJ.TabIndex = 0;
            this.rbAimTypeTJ.TabStop = true;
            this.rbAimTypeTJ.Text = "投机";
            this.rbAimTypeTJ.UseVisualStyleBackColor = true;
            this.rbAimTypeTJ.CheckedChanged += new System.EventHandler(this.FormerRights_CheckedChanged);
            // 
            // ckbEnableMarketPrice
            // 
            this.ckbEnableMarketPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbEnableMarketPrice.AutoSize = true;
            this.tlpOrder.SetColumnSpan(this.ckbEnableMarketPrice, 2);
            this.ckbEnableMarketPrice.Location = new System.Drawing.Point(8, 22);
            this.ckbEnableMarketPrice.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
            this.ckbEnableMarketPrice.Name = "ckbEnableMarketPrice";
            this.ckbEnableMarketPrice.Size = new System.Drawing.Size(175, 22);
            this.ckbEnableMarketPrice.TabIndex = 1;
            this.ckbEnableMarketPrice.Text = "启用委托价为叫买/卖价偏移";
            this.ckbEnableMarketPrice.UseVisualStyleBackColor = true;
            // 
            // nudMarketStep
            // 
            this.nudMarketStep.Location = new System.Drawing.Point(191, 22);
            this.nudMarketStep.Margin = new System.Windows.Forms.Padding(4);
            this.nudMarketStep.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudMarketStep.Minimum = new decimal(new int[] {
            99999999,
            0,
            0,
            -2147483648});
            this.nudMarketStep.Name = "nudMarketStep";
            this.nudMarketStep.Size = new System.Drawing.Size(85, 22);
            this.nudMarketStep.TabIndex = 2;
            this.nudMarketStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(280, 18);
            this.label10.Margin = new System.Windows.Forms.Padding(0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(19, 30);
            this.label10.TabIndex = 16;
            this.label10.Text = "跳";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckbStartAlgo
            // 
            this.ckbStartAlgo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbStartAlgo.AutoSize = true;
            this.ckbStartAlgo.Location = new System.Drawing.Point(8, 58);
            this.ckbStartAlgo.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
            this.ckbStartAlgo.Name = "ckbStartAlgo";
            this.ckbStartAlgo.Size = new System.Drawing.Size(98, 29);
            this.ckbStartAlgo.TabIndex = 17;
            this.ckbStartAlgo.Text = "启用算法交易";
            this.ckbStartAlgo.UseVisualStyleBackColor = true;
            this.ckbStartAlgo.CheckedChanged += new System.EventHandler(this.ckbEnableAlgo_CheckedChanged);
            // 
            // pbStartAlgoTemplate
            // 
            this.pbStartAlgoTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pbStartAlgoTemplate.Image = ((System.Drawing.Image)(resources.GetObject("pbStartAlgoTemplate.Image")));
            this.pbStartAlgoTemplate.Location = new System.Drawing.Point(114, 62);
            this.pbStartAlgoTemplate.Margin = new System.Windows.Forms.Padding(4, 8, 4, 9);
            this.pbStartAlgoTemplate.Name = "pbStartAlgoTemplate";
            this.pbStartAlgoTemplate.Size = new System.Drawing.Size(20, 20);
            this.pbStartAlgoTemplate.TabIndex = 18;
            this.pbStartAlgoTemplate.TabStop = false;
            this.pbStartAlgoTemplate.Click += new System.EventHandler(this.pbStartAlgoTemplate_Click);
            // 
            // pageStyle
            // 
            this.pageStyle.Controls.Add(this.tlpStyleOnPage);
            this.pageStyle.Margin = new System.Windows.Forms.Padding(4);
            this.pageStyle.Name = "pageStyle";
            this.pageStyle.Size = new System.Drawing.Size(485, 524);
            this.pageStyle.Text = "风格";
            // 
            // tlpStyleOnPage
            // 
            this.tlpStyleOnPage.ColumnCount = 2;
            this.tlpStyleOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpStyleOnPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpStyleOnPage.Controls.Add(this.tableLayoutPanel6, 0, 0);
            this.tlpStyleOnPage.Controls.Add(this.btStyleSetToDefault, 0, 1);
            this.tlpStyleOnPage.Controls.Add(this.btStyleRestore, 1, 1);
            this.tlpStyleOnPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpStyleOnPage.Location = new System.Drawing.Point(0, 0);
            this.tlpStyleOnPage.Margin = new System.Windows.Forms.Padding(0);
            this.tlpStyleOnPage.Name = "tlpStyleOnPage";
            this.tlpStyleOnPage.RowCount = 2;
            this.tlpStyleOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpStyleOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpStyleOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpStyleOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpStyleOnPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpStyleOnPage.Size = new System.Drawing.Size(485, 524);
            this.tlpStyleOnPage.TabIndex = 1;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 3;
            this.tlpStyleOnPage.SetColumnSpan(this.tableLayoutPanel6, 2);
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Controls.Add(this.label21, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.label22, 1, 1);
            this.tableLayoutPanel6.Controls.Add(this.label30, 2, 1);
            this.tableLayoutPanel6.Controls.Add(this.lbxKLineTypes, 0, 2);
            this.tableLayoutPanel6.Controls.Add(this.lbxKLineStyles, 1, 2);
            this.tableLayoutPanel6.Controls.Add(this.lbStyleColor, 2, 2);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 4;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(485, 486);
            this.tableLayoutPanel6.TabIndex = 3;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(4, 16);
            this.label21.Margin = new System.Windows.Forms.Padding(4);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(43, 14);
            this.label21.TabIndex = 0;
            this.label21.Text = "风格：";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(161, 16);
            this.label22.Margin = new System.Windows.Forms.Padding(4);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(43, 14);
            this.label22.TabIndex = 1;
            this.label22.Text = "线型：";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(318, 16);
            this.label30.Margin = new System.Windows.Forms.Padding(4);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(43, 14);
            this.label30.TabIndex = 2;
            this.label30.Text = "颜色：";
            // 
            // lbxKLineTypes
            // 
            this.lbxKLineTypes.DisplayMember = "Value";
            this.lbxKLineTypes.FormattingEnabled = true;
            this.lbxKLineTypes.ItemHeight = 14;
            this.lbxKLineTypes.Location = new System.Drawing.Point(4, 38);
            this.lbxKLineTypes.Margin = new System.Windows.Forms.Padding(4);
            this.lbxKLineTypes.Name = "lbxKLineTypes";
            this.lbxKLineTypes.Size = new System.Drawing.Size(149, 88);
            this.lbxKLineTypes.TabIndex = 3;
            // 
            // lbxKLineStyles
            // 
            this.lbxKLineStyles.DisplayMember = "Value";
            this.lbxKLineStyles.FormattingEnabled = true;
            this.lbxKLineStyles.ItemHeight = 14;
            this.lbxKLineStyles.Location = new System.Drawing.Point(161, 38);
            this.lbxKLineStyles.Margin = new System.Windows.Forms.Padding(4);
            this.lbxKLineStyles.Name = "lbxKLineStyles";
            this.lbxKLineStyles.Size = new System.Drawing.Size(149, 88);
            this.lbxKLineStyles.TabIndex = 4;
            // 
            // lbStyleColor
            // 
            this.lbStyleColor.BackColor = System.Drawing.Color.Black;
            this.lbStyleColor.Location = new System.Drawing.Point(318, 38);
            this.lbStyleColor.Margin = new System.Windows.Forms.Padding(4);
            this.lbStyleColor.Name = "lbStyleColor";
            this.lbStyleColor.Size = new System.Drawing.Size(125, 29);
            this.lbStyleColor.TabIndex = 5;
            // 
            // btStyleSetToDefault
            // 
            this.btStyleSetToDefault.Location = new System.Drawing.Point(4, 490);
            this.btStyleSetToDefault.Margin = new System.Windows.Forms.Padding(4);
            this.btStyleSetToDefault.Name = "btStyleSetToDefault";
            this.btStyleSetToDefault.Size = new System.Drawing.Size(105, 30);
            this.btStyleSetToDefault.TabIndex = 0;
            this.btStyleSetToDefault.Text = "设为默认(&D)";
            this.btStyleSetToDefault.UseVisualStyleBackColor = true;
            this.btStyleSetToDefault.Click += new System.EventHandler(this.btStyleSetToDefault_Click);
            // 
            // btStyleRestore
            // 
            this.btStyleRestore.Location = new System.Drawing.Point(117, 490);
            this.btStyleRestore.Margin = new System.Windows.Forms.Padding(4);
            this.btStyleRestore.Name = "btStyleRestore";
            this.btStyleRestore.Size = new System.Drawing.Size(105, 30);
            this.btStyleRestore.TabIndex = 1;
            this.btStyleRestore.Text = "恢复默认(&L)";
            this.btStyleRestore.UseVisualStyleBackColor = true;
            this.btStyleRestore.Click += new System.EventHandler(this.btStyleRestore_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(793, 557);
            this.btCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(105, 30);
            this.btCancel.TabIndex = 11;
            this.btCancel.Text = "取消(&C)";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(680, 557);
            this.btOK.Margin = new System.Windows.Forms.Padding(4);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(105, 30);
            this.btOK.TabIndex = 10;
            this.btOK.Text = "确定(&O)";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // KChartGoodsSettingUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "KChartGoodsSettingUC";
            this.Size = new System.Drawing.Size(902, 591);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcGoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceIsGoodsDisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcSettings)).EndInit();
            this.tcSettings.ResumeLayout(false);
            this.pageDataRange.ResumeLayout(false);
            this.tlpRangeOnPage.ResumeLayout(false);
            this.tlpDataRange.ResumeLayout(false);
            this.tlpDataRange.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tlpKCutTradeTime.ResumeLayout(false);
            this.tlpKCutTradeTime.PerformLayout();
            this.pageProperty.ResumeLayout(false);
            this.tlpPropertyOnPage.ResumeLayout(false);
            this.tlpPropertyOnPage.PerformLayout();
            this.pageTrade.ResumeLayout(false);
            this.tlpTradeOnPage.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tlpEnablePercent.ResumeLayout(false);
            this.tlpEnablePercent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecurityPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrentPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShortMarginPercent)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.tlpEnableService.ResumeLayout(false);
            this.tlpEnableService.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommissionCloseValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommissionCloseTodayValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudServiceChargeValue)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.tlpEnableSlipPoint.ResumeLayout(false);
            this.tlpEnableSlipPoint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlipPointValue)).EndInit();
            this.pageOrder.ResumeLayout(false);
            this.tlpOrderOnPage.ResumeLayout(false);
            this.tlpOrder.ResumeLayout(false);
            this.tlpOrder.PerformLayout();
            this.tlpEnableIgnore.ResumeLayout(false);
            this.tlpEnableIgnore.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numIniMargin)).EndInit();
            this.tlpEnableAim.ResumeLayout(false);
            this.tlpEnableAim.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarketStep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartAlgoTemplate)).EndInit();
            this.pageStyle.ResumeLayout(false);
            this.tlpStyleOnPage.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gcGoods;
        private DevExpress.XtraGrid.Views.Grid.GridView gvGoods;
        private DevExpress.XtraGrid.Columns.GridColumn colGoodsCode;
        private DevExpress.XtraGrid.Columns.GridColumn colGoodsName;
        private DevExpress.XtraGrid.Columns.GridColumn colGoodsSeq;
        private DevExpress.XtraGrid.Columns.GridColumn colGoodsTerm;
        private DevExpress.XtraGrid.Columns.GridColumn colGoodsDisplay;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riceIsGoodsDisplay;
        private System.Windows.Forms.Button btExport;
        private System.Windows.Forms.Button btImport;
        private System.Windows.Forms.Button btMoveDown;
        private System.Windows.Forms.Button btMoveUp;
        private System.Windows.Forms.Button btAddGoods;
        private System.Windows.Forms.Button btAddByCustomQuote;
        private System.Windows.Forms.Button btAddByTree;
        private System.Windows.Forms.Button btDeleteGoods;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private DevExpress.XtraTab.XtraTabControl tcSettings;
        private DevExpress.XtraTab.XtraTabPage pageDataRange;
        private System.Windows.Forms.TableLayoutPanel tlpRangeOnPage;
        private System.Windows.Forms.TableLayoutPanel tlpDataRange;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rbNoFormerRights;
        private System.Windows.Forms.RadioButton rbPreFormerRights;
        private DevExpress.XtraTab.XtraTabPage pageProperty;
        private System.Windows.Forms.TableLayoutPanel tlpPropertyOnPage;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lbUnitTypeDesc;
        private System.Windows.Forms.Label lbUnitTypeDesc2;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox tbGoodsName;
        private System.Windows.Forms.TextBox tbExchange;
        private System.Windows.Forms.TextBox tbCurrency;
        private System.Windows.Forms.TextBox tbDecDigits;
        private System.Windows.Forms.TextBox tbMinMove;
        private System.Windows.Forms.TextBox tbPointValue;
        private System.Windows.Forms.TextBox tbBaseShares;
        private System.Windows.Forms.TextBox tbIncrementalShares;
        private System.Windows.Forms.TextBox tbTradeUnit;
        private System.Windows.Forms.TextBox tbUpperLimit;
        private System.Windows.Forms.TextBox tbMarginRate;
        private System.Windows.Forms.TextBox tbLowerLimit;
        private System.Windows.Forms.TextBox tbExpiredDate;
        private System.Windows.Forms.TextBox tbRelativeGoods;
        private System.Windows.Forms.TextBox tbRegionDesc;
        private System.Windows.Forms.TextBox tbLocalDealTimes;
        private System.Windows.Forms.TextBox tbDealTimes;
        private DevExpress.XtraTab.XtraTabPage pageTrade;
        private System.Windows.Forms.TableLayoutPanel tlpTradeOnPage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tlpEnablePercent;
        private System.Windows.Forms.Label lbShortMarginDesc;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.NumericUpDown nudSecurityPercent;
        private System.Windows.Forms.NumericUpDown nudCurrentPercent;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tlpEnableService;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cmbServiceCharge;
        private System.Windows.Forms.Label lbServiceChargeDesc;
        private System.Windows.Forms.NumericUpDown nudServiceChargeValue;
        private System.Windows.Forms.Label lbCommissionCloseTodayDesc;
        private System.Windows.Forms.Label lbCommissionCloseDesc;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TableLayoutPanel tlpEnableSlipPoint;
        private DevExpress.XtraTab.XtraTabPage pageOrder;
        private System.Windows.Forms.TableLayoutPanel tlpOrderOnPage;
        private System.Windows.Forms.TableLayoutPanel tlpOrder;
        private System.Windows.Forms.CheckBox ckbEnableMarketPrice;
        private System.Windows.Forms.NumericUpDown nudMarketStep;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox ckbOrderUserConfirm;
        private System.Windows.Forms.TableLayoutPanel tlpEnableAim;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.RadioButton rbAimTypeTL;
        private System.Windows.Forms.RadioButton rbAimTypeBZ;
        private System.Windows.Forms.RadioButton rbAimTypeTJ;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.ListBox lbxKLineTypes;
        private System.Windows.Forms.ListBox lbxKLineStyles;
        private System.Windows.Forms.RadioButton rbKCutNormalTime;
        private System.Windows.Forms.RadioButton rbKCutTradeTime;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label lbStyleColor;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.NumericUpDown nudCommissionCloseValue;
        private System.Windows.Forms.NumericUpDown nudCommissionCloseTodayValue;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ComboBox cmbKChartDataRange;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.CheckBox ckbCCStart;
        private System.Windows.Forms.CheckBox ckbIgnoreSell;
        private System.Windows.Forms.CheckBox ckbIgnoreBuyToCover;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.CheckBox ckbIgnoreSellShort;
        private System.Windows.Forms.CheckBox ckbIgnoreBuy;
        private System.Windows.Forms.CheckBox ckbStartAlgo;
        private System.Windows.Forms.PictureBox pbStartAlgoTemplate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbSlipPoint;
        private System.Windows.Forms.NumericUpDown nudSlipPointValue;
        private System.Windows.Forms.Label lbSlipPointModeDesc;
        private System.Windows.Forms.TableLayoutPanel tlpKCutTradeTime;
        private System.Windows.Forms.CheckBox ckbKCutShowEndTime;
        private System.Windows.Forms.ComboBox cmbKCutTradeTimeFlag;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TableLayoutPanel tlpEnableIgnore;
        private System.Windows.Forms.NumericUpDown numIniMargin;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TableLayoutPanel tlpStyleOnPage;
        private System.Windows.Forms.Button btStyleSetToDefault;
        private System.Windows.Forms.Button btStyleRestore;
        private System.Windows.Forms.Button btDataRangeSetToDefault;
        private System.Windows.Forms.Button btDataRangeRestore;
        private System.Windows.Forms.Button btTradeSetToDefault;
        private System.Windows.Forms.Button btTradeRestore;
        private System.Windows.Forms.Button btOrderSetToDefault;
        private System.Windows.Forms.Button btOrderRestore;
        private System.Windows.Forms.NumericUpDown nudShortMarginPercent;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox cmbSecurityCharge;
        private System.Windows.Forms.Label lbLongMarginDesc;
        private System.Windows.Forms.Label lbSecurityDesc;
        private System.Windows.Forms.CheckBox ckbStrategyShowDialog;
    }
}
