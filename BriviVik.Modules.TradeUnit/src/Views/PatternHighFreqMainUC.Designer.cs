namespace BriviVik.Modules.TradeUnit.Views
{
    partial class PatternHighFreqMainUC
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternHighFreqMainUC));
            this.imgMain = new System.Windows.Forms.ImageList();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.tlSpace = new DevExpress.XtraTreeList.TreeList();
            this.colSeq = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colRunStatuDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUnitName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAutoTradeStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colCreateTimeDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.barManager = new DevExpress.XtraBars.BarManager();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.miProcName = new DevExpress.XtraBars.BarStaticItem();
            this.miProgress = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.cmMain = new System.Windows.Forms.ContextMenuStrip();
            this.tsStart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStartAllTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStop = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStopAllTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSelectAllUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClonePatternRun = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCreateTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCloseTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiChangeUnitName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiParamSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewMovePosParam = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPatternCreator = new System.Windows.Forms.ToolStripMenuItem();
            this.panelbutton = new System.Windows.Forms.Panel();
            this.btn_miParamSetting = new System.Windows.Forms.Button();
            this.btn_miCloseTradeUnit = new System.Windows.Forms.Button();
            this.btn_miCreateTradeUnit = new System.Windows.Forms.Button();
            this.btn_miStopTradeUnit = new System.Windows.Forms.Button();
            this.btn_miStartTradeUnit = new System.Windows.Forms.Button();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            this.cmMain.SuspendLayout();
            this.panelbutton.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgMain
            // 
            this.imgMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMain.ImageStream")));
            this.imgMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imgMain.Images.SetKeyName(0, "Collapse.png");
            this.imgMain.Images.SetKeyName(1, "Expand.png");
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.tlSpace);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 27);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(638, 499);
            this.panelLeft.TabIndex = 8;
            // 
            // tlSpace
            // 
            this.tlSpace.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colSeq,
            this.colRunStatuDesc,
            this.colGroupName,
            this.colUnitName,
            this.colAutoTradeStatus,
            this.colCreateTimeDesc});
            this.tlSpace.ColumnsImageList = this.imgMain;
            this.tlSpace.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlSpace.CustomizationFormBounds = new System.Drawing.Rectangle(1654, 601, 218, 227);
            this.tlSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlSpace.Location = new System.Drawing.Point(0, 0);
            this.tlSpace.Name = "tlSpace";
            this.tlSpace.OptionsBehavior.PopulateServiceColumns = true;
            this.tlSpace.OptionsLayout.AddNewColumns = false;
            this.tlSpace.OptionsLayout.LayoutVersion = "1.0";
            this.tlSpace.OptionsView.AutoWidth = false;
            this.tlSpace.RowHeight = 24;
            this.tlSpace.Size = new System.Drawing.Size(638, 499);
            this.tlSpace.TabIndex = 0;
            // 
            // colSeq
            // 
            this.colSeq.AppearanceHeader.Options.UseTextOptions = true;
            this.colSeq.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSeq.Caption = "序号";
            this.colSeq.FieldName = "Seq";
            this.colSeq.Name = "colSeq";
            this.colSeq.OptionsColumn.AllowEdit = false;
            this.colSeq.OptionsColumn.AllowMove = false;
            this.colSeq.OptionsColumn.AllowSort = true;
            this.colSeq.OptionsColumn.FixedWidth = true;
            this.colSeq.OptionsColumn.ReadOnly = true;
            this.colSeq.OptionsFilter.AllowFilter = false;
            this.colSeq.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colSeq.Visible = true;
            this.colSeq.VisibleIndex = 0;
            this.colSeq.Width = 80;
            // 
            // colRunStatuDesc
            // 
            this.colRunStatuDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colRunStatuDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colRunStatuDesc.Caption = "状态";
            this.colRunStatuDesc.FieldName = "RunStatuDesc";
            this.colRunStatuDesc.MinWidth = 40;
            this.colRunStatuDesc.Name = "colRunStatuDesc";
            this.colRunStatuDesc.OptionsColumn.AllowEdit = false;
            this.colRunStatuDesc.OptionsColumn.AllowMove = false;
            this.colRunStatuDesc.OptionsColumn.AllowSort = true;
            this.colRunStatuDesc.OptionsFilter.AllowFilter = false;
            this.colRunStatuDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colRunStatuDesc.Visible = true;
            this.colRunStatuDesc.VisibleIndex = 1;
            this.colRunStatuDesc.Width = 116;
            // 
            // colGroupName
            // 
            this.colGroupName.AppearanceHeader.Options.UseTextOptions = true;
            this.colGroupName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGroupName.Caption = "代理";
            this.colGroupName.FieldName = "GroupName";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.OptionsColumn.AllowEdit = false;
            this.colGroupName.OptionsColumn.AllowMove = false;
            this.colGroupName.OptionsColumn.AllowSort = true;
            this.colGroupName.OptionsFilter.AllowFilter = false;
            this.colGroupName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colGroupName.Visible = true;
            this.colGroupName.VisibleIndex = 2;
            this.colGroupName.Width = 136;
            // 
            // colUnitName
            // 
            this.colUnitName.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitName.Caption = "代理事件目标";
            this.colUnitName.FieldName = "UnitName";
            this.colUnitName.Name = "colUnitName";
            this.colUnitName.OptionsColumn.AllowEdit = false;
            this.colUnitName.OptionsColumn.AllowMove = false;
            this.colUnitName.OptionsColumn.AllowSort = true;
            this.colUnitName.OptionsFilter.AllowFilter = false;
            this.colUnitName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colUnitName.Visible = true;
            this.colUnitName.VisibleIndex = 3;
            this.colUnitName.Width = 235;
            // 
            // colAutoTradeStatus
            // 
            this.colAutoTradeStatus.AppearanceHeader.Options.UseTextOptions = true;
            this.colAutoTradeStatus.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAutoTradeStatus.Caption = "详情";
            this.colAutoTradeStatus.FieldName = "AutoTradeStatus";
            this.colAutoTradeStatus.MinWidth = 40;
            this.colAutoTradeStatus.Name = "colAutoTradeStatus";
            this.colAutoTradeStatus.OptionsColumn.AllowEdit = false;
            this.colAutoTradeStatus.OptionsColumn.AllowMove = false;
            this.colAutoTradeStatus.OptionsColumn.AllowSort = true;
            this.colAutoTradeStatus.OptionsFilter.AllowFilter = false;
            this.colAutoTradeStatus.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colAutoTradeStatus.Visible = true;
            this.colAutoTradeStatus.VisibleIndex = 4;
            this.colAutoTradeStatus.Width = 212;
            // 
            // colCreateTimeDesc
            // 
            this.colCreateTimeDesc.AppearanceCell.Options.UseTextOptions = true;
            this.colCreateTimeDesc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCreateTimeDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colCreateTimeDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCreateTimeDesc.Caption = "创建时间";
            this.colCreateTimeDesc.FieldName = "CreateTime";
            this.colCreateTimeDesc.Name = "colCreateTimeDesc";
            this.colCreateTimeDesc.OptionsColumn.AllowEdit = false;
            this.colCreateTimeDesc.OptionsColumn.AllowMove = false;
            this.colCreateTimeDesc.OptionsColumn.AllowSort = true;
            this.colCreateTimeDesc.OptionsFilter.AllowFilter = false;
            this.colCreateTimeDesc.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colCreateTimeDesc.Visible = true;
            this.colCreateTimeDesc.VisibleIndex = 5;
            this.colCreateTimeDesc.Width = 356;
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barStatus});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.miProcName,
            this.miProgress});
            this.barManager.MaxItemId = 45;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1,
            this.repositoryItemComboBox1,
            this.repositoryItemSpinEdit1});
            // 
            // barStatus
            // 
            this.barStatus.BarName = "barStatus";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miProcName),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.miProgress, "", false, true, true, 256)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DisableClose = true;
            this.barStatus.OptionsBar.DisableCustomization = true;
            this.barStatus.OptionsBar.DrawBorder = false;
            this.barStatus.Text = "barStatus";
            this.barStatus.Visible = false;
            // 
            // miProcName
            // 
            this.miProcName.Caption = "正在加载代理单元";
            this.miProcName.Id = 26;
            this.miProcName.Name = "miProcName";
            // 
            // miProgress
            // 
            this.miProgress.Caption = "任务进度";
            this.miProgress.Edit = this.repositoryItemProgressBar1;
            this.miProgress.Id = 28;
            this.miProgress.Name = "miProgress";
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            this.repositoryItemProgressBar1.ShowTitle = true;
            this.repositoryItemProgressBar1.Step = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(638, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 526);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(638, 29);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 526);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(638, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 526);
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = "N0";
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // cmMain
            // 
            this.cmMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStart,
            this.tsStop,
            this.toolStripSeparator1,
            this.tsmiSelectAllUnit,
            this.tsmiClonePatternRun,
            this.toolStripSeparator4,
            this.tsmiCreateTradeUnit,
            this.tsmiCloseTradeUnit,
            this.toolStripSeparator2,
            this.tsmiChangeUnitName,
            this.tsmiParamSetting,
            this.tsmiViewMovePosParam,
            this.tsmiPatternCreator});
            this.cmMain.Name = "cmMain";
            this.cmMain.Size = new System.Drawing.Size(173, 242);
            this.cmMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmMain_Opening);
            // 
            // tsStart
            // 
            this.tsStart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStartTradeUnit,
            this.tsStartAllTradeUnit});
            this.tsStart.Name = "tsStart";
            this.tsStart.Size = new System.Drawing.Size(172, 22);
            this.tsStart.Text = "启动";
            // 
            // tsStartTradeUnit
            // 
            this.tsStartTradeUnit.Name = "tsStartTradeUnit";
            this.tsStartTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStartTradeUnit.Text = "启动选中代理单元";
            this.tsStartTradeUnit.Click += new System.EventHandler(this.tsStartTradeUnit_Click);
            // 
            // tsStartAllTradeUnit
            // 
            this.tsStartAllTradeUnit.Name = "tsStartAllTradeUnit";
            this.tsStartAllTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStartAllTradeUnit.Text = "启动全部代理单元";
            this.tsStartAllTradeUnit.Click += new System.EventHandler(this.tsStartAllTradeUnit_Click);
            // 
            // tsStop
            // 
            this.tsStop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStopTradeUnit,
            this.tsStopAllTradeUnit});
            this.tsStop.Name = "tsStop";
            this.tsStop.Size = new System.Drawing.Size(172, 22);
            this.tsStop.Text = "停止";
            // 
            // tsStopTradeUnit
            // 
            this.tsStopTradeUnit.Name = "tsStopTradeUnit";
            this.tsStopTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStopTradeUnit.Text = "停止选中代理单元";
            this.tsStopTradeUnit.Click += new System.EventHandler(this.tsStopTradeUnit_Click);
            // 
            // tsStopAllTradeUnit
            // 
            this.tsStopAllTradeUnit.Name = "tsStopAllTradeUnit";
            this.tsStopAllTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsStopAllTradeUnit.Text = "停止全部代理单元";
            this.tsStopAllTradeUnit.Click += new System.EventHandler(this.tsStopAllTradeUnit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(169, 6);
            // 
            // tsmiSelectAllUnit
            // 
            this.tsmiSelectAllUnit.Name = "tsmiSelectAllUnit";
            this.tsmiSelectAllUnit.Size = new System.Drawing.Size(172, 22);
            this.tsmiSelectAllUnit.Text = "选择可启动单元";
            this.tsmiSelectAllUnit.Click += new System.EventHandler(this.tsmiSelectAllUnit_Click);
            // 
            // tsmiClonePatternRun
            // 
            this.tsmiClonePatternRun.Name = "tsmiClonePatternRun";
            this.tsmiClonePatternRun.Size = new System.Drawing.Size(172, 22);
            this.tsmiClonePatternRun.Text = "复制代理运行";
            this.tsmiClonePatternRun.Click += new System.EventHandler(this.tsmiClonePatternRun_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(169, 6);
            // 
            // tsmiCreateTradeUnit
            // 
            this.tsmiCreateTradeUnit.Name = "tsmiCreateTradeUnit";
            this.tsmiCreateTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsmiCreateTradeUnit.Text = "新建代理单元";
            this.tsmiCreateTradeUnit.Click += new System.EventHandler(this.tsmiCreateTradeUnit_Click);
            // 
            // tsmiCloseTradeUnit
            // 
            this.tsmiCloseTradeUnit.Name = "tsmiCloseTradeUnit";
            this.tsmiCloseTradeUnit.Size = new System.Drawing.Size(172, 22);
            this.tsmiCloseTradeUnit.Text = "删除代理单元";
            this.tsmiCloseTradeUnit.Click += new System.EventHandler(this.tsmiCloseTradeUnit_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(169, 6);
            // 
            // tsmiChangeUnitName
            // 
            this.tsmiChangeUnitName.Name = "tsmiChangeUnitName";
            this.tsmiChangeUnitName.Size = new System.Drawing.Size(172, 22);
            this.tsmiChangeUnitName.Text = "修改代理事件目标";
            this.tsmiChangeUnitName.Click += new System.EventHandler(this.tsmiChangeEventTargetName_Click);
            // 
            // tsmiParamSetting
            // 
            this.tsmiParamSetting.Name = "tsmiParamSetting";
            this.tsmiParamSetting.Size = new System.Drawing.Size(172, 22);
            this.tsmiParamSetting.Text = "参数设置";
            this.tsmiParamSetting.Click += new System.EventHandler(this.tsmiParamSetting_Click);
            // 
            // tsmiViewMovePosParam
            // 
            this.tsmiViewMovePosParam.Name = "tsmiViewMovePosParam";
            this.tsmiViewMovePosParam.Size = new System.Drawing.Size(172, 22);
            this.tsmiViewMovePosParam.Text = "查看委托数量";
            this.tsmiViewMovePosParam.Click += new System.EventHandler(this.tsmiViewMovePosParam_Click);
            // 
            // tsmiPatternCreator
            // 
            this.tsmiPatternCreator.Name = "tsmiPatternCreator";
            this.tsmiPatternCreator.Size = new System.Drawing.Size(172, 22);
            this.tsmiPatternCreator.Text = "模式生成";
            this.tsmiPatternCreator.Click += new System.EventHandler(this.tsmiPatternCreator_Click);
            // 
            // panelbutton
            // 
            this.panelbutton.Controls.Add(this.btn_miParamSetting);
            this.panelbutton.Controls.Add(this.btn_miCloseTradeUnit);
            this.panelbutton.Controls.Add(this.btn_miCreateTradeUnit);
            this.panelbutton.Controls.Add(this.btn_miStopTradeUnit);
            this.panelbutton.Controls.Add(this.btn_miStartTradeUnit);
            this.panelbutton.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelbutton.Location = new System.Drawing.Point(0, 0);
            this.panelbutton.Name = "panelbutton";
            this.panelbutton.Size = new System.Drawing.Size(638, 28);
            this.panelbutton.TabIndex = 3;
            // 
            // btn_miParamSetting
            // 
            this.btn_miParamSetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btn_miParamSetting.Location = new System.Drawing.Point(208, 3);
            this.btn_miParamSetting.Name = "btn_miParamSetting";
            this.btn_miParamSetting.Size = new System.Drawing.Size(66, 23);
            this.btn_miParamSetting.TabIndex = 5;
            this.btn_miParamSetting.Text = "参数设置";
            this.btn_miParamSetting.UseVisualStyleBackColor = true;
            // 
            // btn_miCloseTradeUnit
            // 
            this.btn_miCloseTradeUnit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btn_miCloseTradeUnit.Location = new System.Drawing.Point(156, 3);
            this.btn_miCloseTradeUnit.Name = "btn_miCloseTradeUnit";
            this.btn_miCloseTradeUnit.Size = new System.Drawing.Size(46, 23);
            this.btn_miCloseTradeUnit.TabIndex = 4;
            this.btn_miCloseTradeUnit.Text = "删除";
            this.btn_miCloseTradeUnit.UseVisualStyleBackColor = true;
            // 
            // btn_miCreateTradeUnit
            // 
            this.btn_miCreateTradeUnit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btn_miCreateTradeUnit.Location = new System.Drawing.Point(104, 3);
            this.btn_miCreateTradeUnit.Name = "btn_miCreateTradeUnit";
            this.btn_miCreateTradeUnit.Size = new System.Drawing.Size(46, 23);
            this.btn_miCreateTradeUnit.TabIndex = 4;
            this.btn_miCreateTradeUnit.Text = "新建";
            this.btn_miCreateTradeUnit.UseVisualStyleBackColor = true;
            // 
            // btn_miStopTradeUnit
            // 
            this.btn_miStopTradeUnit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btn_miStopTradeUnit.Location = new System.Drawing.Point(52, 3);
            this.btn_miStopTradeUnit.Name = "btn_miStopTradeUnit";
            this.btn_miStopTradeUnit.Size = new System.Drawing.Size(46, 23);
            this.btn_miStopTradeUnit.TabIndex = 2;
            this.btn_miStopTradeUnit.Text = "停止";
            this.btn_miStopTradeUnit.UseVisualStyleBackColor = true;
            // 
            // btn_miStartTradeUnit
            // 
            this.btn_miStartTradeUnit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btn_miStartTradeUnit.Location = new System.Drawing.Point(0, 3);
            this.btn_miStartTradeUnit.Name = "btn_miStartTradeUnit";
            this.btn_miStartTradeUnit.Size = new System.Drawing.Size(46, 23);
            this.btn_miStartTradeUnit.TabIndex = 1;
            this.btn_miStartTradeUnit.Text = "启动";
            this.btn_miStartTradeUnit.UseVisualStyleBackColor = true;
            // 
            // PatternHighFreqMainUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ContextMenuStrip = this.cmMain;
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelbutton);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PatternHighFreqMainUC";
            this.Size = new System.Drawing.Size(638, 555);
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            this.cmMain.ResumeLayout(false);
            this.panelbutton.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ImageList imgMain;
        private System.Windows.Forms.Panel panelLeft;
        private DevExpress.XtraTreeList.TreeList tlSpace;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colSeq;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colRunStatuDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colUnitName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAutoTradeStatus;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colCreateTimeDesc;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarStaticItem miProcName;
        private DevExpress.XtraBars.BarEditItem miProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private System.Windows.Forms.ContextMenuStrip cmMain;
        private System.Windows.Forms.ToolStripMenuItem tsStart;
        private System.Windows.Forms.ToolStripMenuItem tsStartTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStartAllTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStop;
        private System.Windows.Forms.ToolStripMenuItem tsStopTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsStopAllTradeUnit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectAllUnit;
        private System.Windows.Forms.ToolStripMenuItem tsmiClonePatternRun;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreateTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsmiCloseTradeUnit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiChangeUnitName;
        private System.Windows.Forms.ToolStripMenuItem tsmiParamSetting;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewMovePosParam;
        private System.Windows.Forms.ToolStripMenuItem tsmiPatternCreator;
        private System.Windows.Forms.Panel panelbutton;
        private System.Windows.Forms.Button btn_miCreateTradeUnit;
        private System.Windows.Forms.Button btn_miCloseTradeUnit;
        private System.Windows.Forms.Button btn_miStopTradeUnit;
        private System.Windows.Forms.Button btn_miStartTradeUnit;
        private System.Windows.Forms.Button btn_miParamSetting;
    }
}
