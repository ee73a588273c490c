namespace BriviVik.Modules.Rpt.Views
{
    partial class OptimizeResultView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.barManager = new DevExpress.XtraBars.BarManager();
            this.barRealTime = new DevExpress.XtraBars.Bar();
            this.barIcon = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnOpen = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnSave = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnApply = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnApplyUnitChart = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnStrategyProfitRpt = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnTableChart = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnLineChart = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnAreaChart = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnBarChart = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnProgramFilter = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnClear = new DevExpress.XtraBars.BarButtonItem();
            this.barEdtBeginDate = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.barEdtEndDate = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemDateEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.barEdtInitCapital = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barChkCalcType = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemRadioGroup1 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.barBtnSetWeight = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnCustomCols = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnCreateReport = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveAsDefault = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnCloseThis = new DevExpress.XtraBars.BarButtonItem();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.barStatusItem = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.plContent = new System.Windows.Forms.Panel();
            this.tlpChart = new System.Windows.Forms.TableLayoutPanel();
            this.chartBar = new DevExpress.XtraCharts.ChartControl();
            this.tlpProcess = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pbProgressValue = new System.Windows.Forms.ProgressBar();
            this.btnCancelProcess = new System.Windows.Forms.Button();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.txtGoodsName = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.txtTargetDesc = new System.Windows.Forms.Label();
            this.txtTargetValue = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.txtBestParams = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCurrentParams = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.txtLeftTimes = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.txtElaspedCounters = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTotalCounters = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtElaspedTimes = new System.Windows.Forms.TextBox();
            this.tlSpace = new DevExpress.XtraGrid.GridControl();
            this.cmSpace = new System.Windows.Forms.ContextMenuStrip();
            this.tsmiOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiApply = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiApplyUnitChart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiExportTradeUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiStrategyProfitRpt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMultiProfitRpt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAdd2PortfolioReport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiProgramFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClear = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barChkFormerRights = new DevExpress.XtraBars.BarCheckItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.plContent.SuspendLayout();
            this.tlpChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartBar)).BeginInit();
            this.tlpProcess.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).BeginInit();
            this.cmSpace.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainView)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barRealTime,
            this.barStatus});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barIcon,
            this.barStatusItem,
            this.barBtnSave,
            this.barBtnApply,
            this.barBtnStrategyProfitRpt,
            this.barBtnOpen,
            this.barBtnProgramFilter,
            this.barBtnClear,
            this.barButtonItem7,
            this.barStaticItem1,
            this.barStaticItem2,
            this.barEditItem1,
            this.barEdtBeginDate,
            this.barEdtEndDate,
            this.barEdtInitCapital,
            this.barChkCalcType,
            this.barBtnSetWeight,
            this.barBtnCreateReport,
            this.barBtnTableChart,
            this.barBtnLineChart,
            this.barBtnAreaChart,
            this.barBtnBarChart,
            this.btnSaveAsDefault,
            this.barBtnApplyUnitChart,
            this.barBtnCustomCols,
            this.barBtnCloseThis});
            this.barManager.MaxItemId = 32;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemDateEdit1,
            this.repositoryItemDateEdit2,
            this.repositoryItemSpinEdit1,
            this.repositoryItemRadioGroup1});
            // 
            // barRealTime
            // 
            this.barRealTime.BarName = "Main menu";
            this.barRealTime.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.barRealTime.DockCol = 0;
            this.barRealTime.DockRow = 0;
            this.barRealTime.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barRealTime.HideWhenMerging = DevExpress.Utils.DefaultBoolean.False;
            this.barRealTime.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.barIcon, false),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barBtnOpen, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barBtnSave, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barBtnApply, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnApplyUnitChart),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barBtnStrategyProfitRpt, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnTableChart, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnLineChart),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnAreaChart),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnBarChart),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnProgramFilter, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barBtnClear, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEdtBeginDate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEdtEndDate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEdtInitCapital),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle | DevExpress.XtraBars.BarLinkUserDefines.Width, this.barChkCalcType, "", false, true, true, 130, null, DevExpress.XtraBars.BarItemPaintStyle.Caption),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSetWeight),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnCustomCols, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnCreateReport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSaveAsDefault, true)});
            this.barRealTime.Offset = 1;
            this.barRealTime.OptionsBar.AllowQuickCustomization = false;
            this.barRealTime.OptionsBar.DisableClose = true;
            this.barRealTime.OptionsBar.DrawBorder = false;
            this.barRealTime.OptionsBar.RotateWhenVertical = false;
            this.barRealTime.Text = "Main menu";
            // 
            // barIcon
            // 
            this.barIcon.Caption = "参数优化结果";
            this.barIcon.Id = 0;
            this.barIcon.Name = "barIcon";
            this.barIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barIcon.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barBtnOpen
            // 
            this.barBtnOpen.Caption = "打开";
            this.barBtnOpen.Hint = "打开";
            this.barBtnOpen.Id = 7;
            this.barBtnOpen.Name = "barBtnOpen";
            this.barBtnOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnOpen_ItemClick);
            // 
            // barBtnSave
            // 
            this.barBtnSave.Caption = "保存";
            this.barBtnSave.Hint = "保存";
            this.barBtnSave.Id = 4;
            this.barBtnSave.Name = "barBtnSave";
            this.barBtnSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnSave_ItemClick);
            // 
            // barBtnApply
            // 
            this.barBtnApply.Caption = "应用为最佳参数";
            this.barBtnApply.Hint = "应用为最佳参数";
            this.barBtnApply.Id = 5;
            this.barBtnApply.Name = "barBtnApply";
            this.barBtnApply.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnApply_ItemClick);
            // 
            // barBtnApplyUnitChart
            // 
            this.barBtnApplyUnitChart.Caption = "应用参数到图表和策略单元";
            this.barBtnApplyUnitChart.Hint = "应用参数到图表和策略单元";
            this.barBtnApplyUnitChart.Id = 29;
            this.barBtnApplyUnitChart.Name = "barBtnApplyUnitChart";
            this.barBtnApplyUnitChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnApplyUnitChart_ItemClick);
            // 
            // barBtnStrategyProfitRpt
            // 
            this.barBtnStrategyProfitRpt.Caption = "参数优化测试报告";
            this.barBtnStrategyProfitRpt.Hint = "参数优化测试报告";
            this.barBtnStrategyProfitRpt.Id = 6;
            this.barBtnStrategyProfitRpt.Name = "barBtnStrategyProfitRpt";
            this.barBtnStrategyProfitRpt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnStrategyProfitRpt_ItemClick);
            // 
            // barBtnTableChart
            // 
            this.barBtnTableChart.Caption = "表格";
            this.barBtnTableChart.Hint = "表格";
            this.barBtnTableChart.Id = 23;
            this.barBtnTableChart.Name = "barBtnTableChart";
            this.barBtnTableChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnTableChart_ItemClick);
            // 
            // barBtnLineChart
            // 
            this.barBtnLineChart.Caption = "折线图";
            this.barBtnLineChart.Hint = "折线图";
            this.barBtnLineChart.Id = 24;
            this.barBtnLineChart.Name = "barBtnLineChart";
            this.barBtnLineChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnLineChart_ItemClick);
            // 
            // barBtnAreaChart
            // 
            this.barBtnAreaChart.Caption = "面积图";
            this.barBtnAreaChart.Hint = "面积图";
            this.barBtnAreaChart.Id = 25;
            this.barBtnAreaChart.Name = "barBtnAreaChart";
            this.barBtnAreaChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnAreaChart_ItemClick);
            // 
            // barBtnBarChart
            // 
            this.barBtnBarChart.Caption = "柱状图";
            this.barBtnBarChart.Hint = "柱状图";
            this.barBtnBarChart.Id = 26;
            this.barBtnBarChart.Name = "barBtnBarChart";
            this.barBtnBarChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnBarChart_ItemClick);
            // 
            // barBtnProgramFilter
            // 
            this.barBtnProgramFilter.Caption = "显示筛选";
            this.barBtnProgramFilter.Hint = "显示筛选";
            this.barBtnProgramFilter.Id = 8;
            this.barBtnProgramFilter.Name = "barBtnProgramFilter";
            this.barBtnProgramFilter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnProgramFilter_ItemClick);
            // 
            // barBtnClear
            // 
            this.barBtnClear.Caption = "还原";
            this.barBtnClear.Hint = "还原";
            this.barBtnClear.Id = 9;
            this.barBtnClear.Name = "barBtnClear";
            this.barBtnClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnClear_ItemClick);
            // 
            // barEdtBeginDate
            // 
            this.barEdtBeginDate.Caption = "            统计时间:";
            this.barEdtBeginDate.Edit = this.repositoryItemDateEdit1;
            this.barEdtBeginDate.EditValue = "2012/2/5";
            this.barEdtBeginDate.Id = 15;
            this.barEdtBeginDate.Name = "barEdtBeginDate";
            this.barEdtBeginDate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemDateEdit1
            // 
            this.repositoryItemDateEdit1.AutoHeight = false;
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.Mask.EditMask = "yyyy/MM/dd";
            this.repositoryItemDateEdit1.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            // 
            // barEdtEndDate
            // 
            this.barEdtEndDate.Caption = "到";
            this.barEdtEndDate.Edit = this.repositoryItemDateEdit2;
            this.barEdtEndDate.EditValue = "2012/3/2";
            this.barEdtEndDate.Id = 16;
            this.barEdtEndDate.Name = "barEdtEndDate";
            this.barEdtEndDate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemDateEdit2
            // 
            this.repositoryItemDateEdit2.AutoHeight = false;
            this.repositoryItemDateEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit2.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit2.Mask.EditMask = "yyyy/MM/dd";
            this.repositoryItemDateEdit2.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemDateEdit2.Name = "repositoryItemDateEdit2";
            // 
            // barEdtInitCapital
            // 
            this.barEdtInitCapital.Caption = "初始资金(万):";
            this.barEdtInitCapital.Edit = this.repositoryItemSpinEdit1;
            this.barEdtInitCapital.EditValue = "2000";
            this.barEdtInitCapital.Id = 17;
            this.barEdtInitCapital.Name = "barEdtInitCapital";
            this.barEdtInitCapital.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEdit1.Mask.EditMask = "N2";
            this.repositoryItemSpinEdit1.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // barChkCalcType
            // 
            this.barChkCalcType.Caption = "      计算方式:";
            this.barChkCalcType.Edit = this.repositoryItemRadioGroup1;
            this.barChkCalcType.Id = 19;
            this.barChkCalcType.Name = "barChkCalcType";
            this.barChkCalcType.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemRadioGroup1
            // 
            this.repositoryItemRadioGroup1.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "几何"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "算术")});
            this.repositoryItemRadioGroup1.Name = "repositoryItemRadioGroup1";
            // 
            // barBtnSetWeight
            // 
            this.barBtnSetWeight.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barBtnSetWeight.Caption = "策略权重";
            this.barBtnSetWeight.Hint = "策略权重";
            this.barBtnSetWeight.Id = 20;
            this.barBtnSetWeight.Name = "barBtnSetWeight";
            this.barBtnSetWeight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnSetWeight_ItemClick);
            // 
            // barBtnCustomCols
            // 
            this.barBtnCustomCols.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barBtnCustomCols.Caption = "自定义字段";
            this.barBtnCustomCols.Id = 30;
            this.barBtnCustomCols.Name = "barBtnCustomCols";
            this.barBtnCustomCols.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnCustomCols_ItemClick);
            // 
            // barBtnCreateReport
            // 
            this.barBtnCreateReport.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barBtnCreateReport.Caption = "重新计算";
            this.barBtnCreateReport.Id = 21;
            this.barBtnCreateReport.Name = "barBtnCreateReport";
            this.barBtnCreateReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnCreateReport_ItemClick);
            // 
            // btnSaveAsDefault
            // 
            this.btnSaveAsDefault.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.btnSaveAsDefault.Caption = "设为默认";
            this.btnSaveAsDefault.Id = 28;
            this.btnSaveAsDefault.Name = "btnSaveAsDefault";
            this.btnSaveAsDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSaveAsDefault_ItemClick);
            // 
            // barBtnCloseThis
            // 
            this.barBtnCloseThis.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barBtnCloseThis.Caption = "关闭";
            this.barBtnCloseThis.Hint = "关闭";
            this.barBtnCloseThis.Id = 31;
            this.barBtnCloseThis.Name = "barBtnCloseThis";
            this.barBtnCloseThis.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnClose_ItemClick);
            // 
            // barStatus
            // 
            this.barStatus.BarName = "Status";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusItem)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DisableClose = true;
            this.barStatus.OptionsBar.DisableCustomization = true;
            this.barStatus.OptionsBar.DrawBorder = false;
            this.barStatus.OptionsBar.RotateWhenVertical = false;
            this.barStatus.Text = "Status";
            // 
            // barStatusItem
            // 
            this.barStatusItem.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this.barStatusItem.Caption = "正在查询...";
            this.barStatusItem.Id = 3;
            this.barStatusItem.Name = "barStatusItem";
            this.barStatusItem.Size = new System.Drawing.Size(120, 0);
            this.barStatusItem.Width = 120;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(1750, 30);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 701);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(1750, 29);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 30);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 671);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1750, 30);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 671);
            // 
            // barButtonItem7
            // 
            this.barButtonItem7.Caption = "barButtonItem7";
            this.barButtonItem7.Id = 11;
            this.barButtonItem7.Name = "barButtonItem7";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "barStaticItem1";
            this.barStaticItem1.Id = 12;
            this.barStaticItem1.LeftIndent = 30;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Caption = "barStaticItem2";
            this.barStaticItem2.Id = 13;
            this.barStaticItem2.Name = "barStaticItem2";
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "barEditItem1";
            this.barEditItem1.Edit = this.repositoryItemTextEdit1;
            this.barEditItem1.Id = 14;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // plContent
            // 
            this.plContent.Controls.Add(this.tlpChart);
            this.plContent.Controls.Add(this.tlpProcess);
            this.plContent.Controls.Add(this.tlSpace);
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(0, 30);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1750, 671);
            this.plContent.TabIndex = 4;
            // 
            // tlpChart
            // 
            this.tlpChart.AutoSize = true;
            this.tlpChart.ColumnCount = 1;
            this.tlpChart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpChart.Controls.Add(this.chartBar, 0, 0);
            this.tlpChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpChart.Location = new System.Drawing.Point(0, 0);
            this.tlpChart.Name = "tlpChart";
            this.tlpChart.RowCount = 1;
            this.tlpChart.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpChart.Size = new System.Drawing.Size(1750, 671);
            this.tlpChart.TabIndex = 3;
            // 
            // chartBar
            // 
            this.chartBar.DataBindings = null;
            this.chartBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartBar.Legend.Name = "Default Legend";
            this.chartBar.Location = new System.Drawing.Point(3, 3);
            this.chartBar.Name = "chartBar";
            this.chartBar.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            this.chartBar.Size = new System.Drawing.Size(1744, 665);
            this.chartBar.TabIndex = 0;
            // 
            // tlpProcess
            // 
            this.tlpProcess.AutoSize = true;
            this.tlpProcess.ColumnCount = 3;
            this.tlpProcess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProcess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpProcess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProcess.Controls.Add(this.flowLayoutPanel1, 1, 1);
            this.tlpProcess.Controls.Add(this.flowLayoutPanel2, 1, 2);
            this.tlpProcess.Controls.Add(this.flowLayoutPanel9, 1, 9);
            this.tlpProcess.Controls.Add(this.flowLayoutPanel8, 1, 8);
            this.tlpProcess.Controls.Add(this.flowLayoutPanel7, 1, 7);
            this.tlpProcess.Controls.Add(this.flowLayoutPanel6, 1, 6);
            this.tlpProcess.Controls.Add(this.flowLayoutPanel4, 1, 4);
            this.tlpProcess.Controls.Add(this.flowLayoutPanel3, 1, 3);
            this.tlpProcess.Controls.Add(this.flowLayoutPanel5, 1, 5);
            this.tlpProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpProcess.Location = new System.Drawing.Point(0, 0);
            this.tlpProcess.Margin = new System.Windows.Forms.Padding(0);
            this.tlpProcess.Name = "tlpProcess";
            this.tlpProcess.RowCount = 11;
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProcess.Size = new System.Drawing.Size(1750, 671);
            this.tlpProcess.TabIndex = 2;
            this.tlpProcess.Visible = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.pbProgressValue);
            this.flowLayoutPanel1.Controls.Add(this.btnCancelProcess);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(680, 226);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(389, 27);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // pbProgressValue
            // 
            this.pbProgressValue.Location = new System.Drawing.Point(3, 3);
            this.pbProgressValue.Name = "pbProgressValue";
            this.pbProgressValue.Size = new System.Drawing.Size(300, 21);
            this.pbProgressValue.TabIndex = 0;
            // 
            // btnCancelProcess
            // 
            this.btnCancelProcess.Location = new System.Drawing.Point(309, 3);
            this.btnCancelProcess.Name = "btnCancelProcess";
            this.btnCancelProcess.Size = new System.Drawing.Size(65, 21);
            this.btnCancelProcess.TabIndex = 1;
            this.btnCancelProcess.Text = "取消(&C)";
            this.btnCancelProcess.UseVisualStyleBackColor = true;
            this.btnCancelProcess.Click += new System.EventHandler(this.btnCancelProcess_Click);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Controls.Add(this.txtGoodsName);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(680, 256);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(269, 21);
            this.flowLayoutPanel2.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "图表设置:";
            // 
            // txtGoodsName
            // 
            this.txtGoodsName.Location = new System.Drawing.Point(69, 0);
            this.txtGoodsName.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.txtGoodsName.Name = "txtGoodsName";
            this.txtGoodsName.ReadOnly = true;
            this.txtGoodsName.Size = new System.Drawing.Size(200, 21);
            this.txtGoodsName.TabIndex = 1;
            // 
            // flowLayoutPanel9
            // 
            this.flowLayoutPanel9.AutoSize = true;
            this.flowLayoutPanel9.Controls.Add(this.txtTargetDesc);
            this.flowLayoutPanel9.Controls.Add(this.txtTargetValue);
            this.flowLayoutPanel9.Location = new System.Drawing.Point(680, 424);
            this.flowLayoutPanel9.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.Size = new System.Drawing.Size(269, 21);
            this.flowLayoutPanel9.TabIndex = 2;
            // 
            // txtTargetDesc
            // 
            this.txtTargetDesc.AutoSize = true;
            this.txtTargetDesc.Location = new System.Drawing.Point(0, 3);
            this.txtTargetDesc.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.txtTargetDesc.Name = "txtTargetDesc";
            this.txtTargetDesc.Size = new System.Drawing.Size(59, 12);
            this.txtTargetDesc.TabIndex = 0;
            this.txtTargetDesc.Text = "优化目标:";
            // 
            // txtTargetValue
            // 
            this.txtTargetValue.Location = new System.Drawing.Point(69, 0);
            this.txtTargetValue.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.txtTargetValue.Name = "txtTargetValue";
            this.txtTargetValue.ReadOnly = true;
            this.txtTargetValue.Size = new System.Drawing.Size(200, 21);
            this.txtTargetValue.TabIndex = 1;
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.AutoSize = true;
            this.flowLayoutPanel8.Controls.Add(this.label7);
            this.flowLayoutPanel8.Controls.Add(this.txtBestParams);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(680, 400);
            this.flowLayoutPanel8.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(389, 21);
            this.flowLayoutPanel8.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(0, 3);
            this.label7.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 12);
            this.label7.TabIndex = 0;
            this.label7.Text = "最优参数:";
            // 
            // txtBestParams
            // 
            this.txtBestParams.Location = new System.Drawing.Point(69, 0);
            this.txtBestParams.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.txtBestParams.Name = "txtBestParams";
            this.txtBestParams.ReadOnly = true;
            this.txtBestParams.Size = new System.Drawing.Size(320, 21);
            this.txtBestParams.TabIndex = 1;
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.AutoSize = true;
            this.flowLayoutPanel7.Controls.Add(this.label6);
            this.flowLayoutPanel7.Controls.Add(this.txtCurrentParams);
            this.flowLayoutPanel7.Location = new System.Drawing.Point(680, 376);
            this.flowLayoutPanel7.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(389, 21);
            this.flowLayoutPanel7.TabIndex = 2;
            this.flowLayoutPanel7.WrapContents = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 3);
            this.label6.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "当前参数:";
            // 
            // txtCurrentParams
            // 
            this.txtCurrentParams.Location = new System.Drawing.Point(69, 0);
            this.txtCurrentParams.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.txtCurrentParams.Name = "txtCurrentParams";
            this.txtCurrentParams.ReadOnly = true;
            this.txtCurrentParams.Size = new System.Drawing.Size(320, 21);
            this.txtCurrentParams.TabIndex = 1;
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.AutoSize = true;
            this.flowLayoutPanel6.Controls.Add(this.label5);
            this.flowLayoutPanel6.Controls.Add(this.txtLeftTimes);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(680, 352);
            this.flowLayoutPanel6.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(269, 21);
            this.flowLayoutPanel6.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(0, 3);
            this.label5.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "剩余时间:";
            // 
            // txtLeftTimes
            // 
            this.txtLeftTimes.Location = new System.Drawing.Point(69, 0);
            this.txtLeftTimes.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.txtLeftTimes.Name = "txtLeftTimes";
            this.txtLeftTimes.ReadOnly = true;
            this.txtLeftTimes.Size = new System.Drawing.Size(200, 21);
            this.txtLeftTimes.TabIndex = 1;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.AutoSize = true;
            this.flowLayoutPanel4.Controls.Add(this.label3);
            this.flowLayoutPanel4.Controls.Add(this.txtElaspedCounters);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(680, 304);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(269, 21);
            this.flowLayoutPanel4.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 3);
            this.label3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "已经测试:";
            // 
            // txtElaspedCounters
            // 
            this.txtElaspedCounters.Location = new System.Drawing.Point(69, 0);
            this.txtElaspedCounters.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.txtElaspedCounters.Name = "txtElaspedCounters";
            this.txtElaspedCounters.ReadOnly = true;
            this.txtElaspedCounters.Size = new System.Drawing.Size(200, 21);
            this.txtElaspedCounters.TabIndex = 1;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.label2);
            this.flowLayoutPanel3.Controls.Add(this.txtTotalCounters);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(680, 280);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(269, 21);
            this.flowLayoutPanel3.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 3);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "预计测试:";
            // 
            // txtTotalCounters
            // 
            this.txtTotalCounters.Location = new System.Drawing.Point(69, 0);
            this.txtTotalCounters.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.txtTotalCounters.Name = "txtTotalCounters";
            this.txtTotalCounters.ReadOnly = true;
            this.txtTotalCounters.Size = new System.Drawing.Size(200, 21);
            this.txtTotalCounters.TabIndex = 1;
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.Controls.Add(this.label4);
            this.flowLayoutPanel5.Controls.Add(this.txtElaspedTimes);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(680, 328);
            this.flowLayoutPanel5.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(269, 21);
            this.flowLayoutPanel5.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 3);
            this.label4.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "已用时间:";
            // 
            // txtElaspedTimes
            // 
            this.txtElaspedTimes.Location = new System.Drawing.Point(69, 0);
            this.txtElaspedTimes.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.txtElaspedTimes.Name = "txtElaspedTimes";
            this.txtElaspedTimes.ReadOnly = true;
            this.txtElaspedTimes.Size = new System.Drawing.Size(200, 21);
            this.txtElaspedTimes.TabIndex = 1;
            // 
            // tlSpace
            // 
            this.tlSpace.ContextMenuStrip = this.cmSpace;
            this.tlSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlSpace.Location = new System.Drawing.Point(0, 0);
            this.tlSpace.MainView = this.mainView;
            this.tlSpace.MenuManager = this.barManager;
            this.tlSpace.Name = "tlSpace";
            this.tlSpace.Size = new System.Drawing.Size(1750, 671);
            this.tlSpace.TabIndex = 4;
            this.tlSpace.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.mainView});
            // 
            // cmSpace
            // 
            this.cmSpace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpen,
            this.tsmiSave,
            this.toolStripSeparator1,
            this.tsmiApply,
            this.tsmiApplyUnitChart,
            this.toolStripSeparator2,
            this.tsmiExportTradeUnit,
            this.tsmiStrategyProfitRpt,
            this.tsmiMultiProfitRpt,
            this.tsAdd2PortfolioReport,
            this.toolStripSeparator3,
            this.tsmiProgramFilter,
            this.tsmiClear,
            this.tsmiClose});
            this.cmSpace.Name = "cmSpace";
            this.cmSpace.Size = new System.Drawing.Size(221, 264);
            this.cmSpace.Opening += new System.ComponentModel.CancelEventHandler(this.cmSpace_Opening);
            // 
            // tsmiOpen
            // 
            this.tsmiOpen.Name = "tsmiOpen";
            this.tsmiOpen.Size = new System.Drawing.Size(220, 22);
            this.tsmiOpen.Text = "打开";
            this.tsmiOpen.Click += new System.EventHandler(this.tsmiOpen_Click);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(220, 22);
            this.tsmiSave.Text = "保存";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(217, 6);
            // 
            // tsmiApply
            // 
            this.tsmiApply.Name = "tsmiApply";
            this.tsmiApply.Size = new System.Drawing.Size(220, 22);
            this.tsmiApply.Text = "应用为最佳参数";
            this.tsmiApply.Click += new System.EventHandler(this.tsmiApply_Click);
            // 
            // tsmiApplyUnitChart
            // 
            this.tsmiApplyUnitChart.Name = "tsmiApplyUnitChart";
            this.tsmiApplyUnitChart.Size = new System.Drawing.Size(220, 22);
            this.tsmiApplyUnitChart.Text = "应用参数到图表和策略单元";
            this.tsmiApplyUnitChart.Click += new System.EventHandler(this.tsmiApplyUnitChart_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(217, 6);
            // 
            // tsmiExportTradeUnit
            // 
            this.tsmiExportTradeUnit.Name = "tsmiExportTradeUnit";
            this.tsmiExportTradeUnit.Size = new System.Drawing.Size(220, 22);
            this.tsmiExportTradeUnit.Text = "导出为策略单元";
            this.tsmiExportTradeUnit.Click += new System.EventHandler(this.tsmiExportTradeUnit_Click);
            // 
            // tsmiStrategyProfitRpt
            // 
            this.tsmiStrategyProfitRpt.Name = "tsmiStrategyProfitRpt";
            this.tsmiStrategyProfitRpt.Size = new System.Drawing.Size(220, 22);
            this.tsmiStrategyProfitRpt.Text = "参数优化测试报告";
            this.tsmiStrategyProfitRpt.Click += new System.EventHandler(this.tsmiStrategyProfitRpt_Click);
            // 
            // tsmiMultiProfitRpt
            // 
            this.tsmiMultiProfitRpt.Name = "tsmiMultiProfitRpt";
            this.tsmiMultiProfitRpt.Size = new System.Drawing.Size(220, 22);
            this.tsmiMultiProfitRpt.Text = "生成汇总数据";
            this.tsmiMultiProfitRpt.Click += new System.EventHandler(this.tsmiMultiProfitRpt_Click);
            // 
            // tsAdd2PortfolioReport
            // 
            this.tsAdd2PortfolioReport.Name = "tsAdd2PortfolioReport";
            this.tsAdd2PortfolioReport.Size = new System.Drawing.Size(220, 22);
            this.tsAdd2PortfolioReport.Text = "添加到投资分析";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(217, 6);
            // 
            // tsmiProgramFilter
            // 
            this.tsmiProgramFilter.Name = "tsmiProgramFilter";
            this.tsmiProgramFilter.Size = new System.Drawing.Size(220, 22);
            this.tsmiProgramFilter.Text = "显示筛选";
            this.tsmiProgramFilter.Click += new System.EventHandler(this.tsmiProgramFilter_Click);
            // 
            // tsmiClear
            // 
            this.tsmiClear.Name = "tsmiClear";
            this.tsmiClear.Size = new System.Drawing.Size(220, 22);
            this.tsmiClear.Text = "还原";
            this.tsmiClear.Click += new System.EventHandler(this.tsmiClear_Click);
            // 
            // tsmiClose
            // 
            this.tsmiClose.Name = "tsmiClose";
            this.tsmiClose.Size = new System.Drawing.Size(220, 22);
            this.tsmiClose.Text = "退出";
            this.tsmiClose.Click += new System.EventHandler(this.tsmiClose_Click);
            // 
            // mainView
            // 
            this.mainView.GridControl = this.tlSpace;
            this.mainView.Name = "mainView";
            this.mainView.OptionsView.ColumnAutoWidth = false;
            // 
            // barChkFormerRights
            // 
            this.barChkFormerRights.Caption = "复权前行情";
            this.barChkFormerRights.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barChkFormerRights.Hint = "复权前行情";
            this.barChkFormerRights.Id = 27;
            this.barChkFormerRights.Name = "barChkFormerRights";
            // 
            // OptimizeResultView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "OptimizeResultView";
            this.Size = new System.Drawing.Size(1750, 730);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.plContent.ResumeLayout(false);
            this.plContent.PerformLayout();
            this.tlpChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartBar)).EndInit();
            this.tlpProcess.ResumeLayout(false);
            this.tlpProcess.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
            this.cmSpace.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barRealTime;
        private DevExpress.XtraBars.BarButtonItem barIcon;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.Panel plContent;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarStaticItem barStatusItem;
        private DevExpress.XtraBars.BarButtonItem barBtnSave;
        private DevExpress.XtraBars.BarButtonItem barBtnApply;
        private DevExpress.XtraBars.BarButtonItem barBtnStrategyProfitRpt;
        private DevExpress.XtraBars.BarButtonItem barBtnOpen;
        private DevExpress.XtraBars.BarButtonItem barBtnProgramFilter;
        private DevExpress.XtraBars.BarButtonItem barBtnClear;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraBars.BarEditItem barEdtBeginDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
        private DevExpress.XtraBars.BarEditItem barEdtEndDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit2;
        private DevExpress.XtraBars.BarEditItem barEdtInitCapital;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraBars.BarEditItem barChkCalcType;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem2;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarButtonItem barBtnSetWeight;
        private DevExpress.XtraBars.BarButtonItem barBtnCreateReport;
        private System.Windows.Forms.TableLayoutPanel tlpProcess;
        private System.Windows.Forms.TableLayoutPanel tlpChart;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ProgressBar pbProgressValue;
        private System.Windows.Forms.Button btnCancelProcess;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtGoodsName;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtElaspedCounters;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTotalCounters;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.Label txtTargetDesc;
        private System.Windows.Forms.TextBox txtTargetValue;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtBestParams;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtCurrentParams;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtLeftTimes;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtElaspedTimes;
        private DevExpress.XtraCharts.ChartControl chartBar;
        private DevExpress.XtraGrid.GridControl tlSpace;
        private DevExpress.XtraGrid.Views.Grid.GridView mainView;
        private DevExpress.XtraBars.BarButtonItem barBtnTableChart;
        private DevExpress.XtraBars.BarButtonItem barBtnLineChart;
        private DevExpress.XtraBars.BarButtonItem barBtnAreaChart;
        private DevExpress.XtraBars.BarButtonItem barBtnBarChart;
        private System.Windows.Forms.ContextMenuStrip cmSpace;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpen;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.ToolStripMenuItem tsmiApply;
        private System.Windows.Forms.ToolStripMenuItem tsmiExportTradeUnit;
        private System.Windows.Forms.ToolStripMenuItem tsmiStrategyProfitRpt;
        private System.Windows.Forms.ToolStripMenuItem tsmiMultiProfitRpt;
        private System.Windows.Forms.ToolStripMenuItem tsmiProgramFilter;
        private System.Windows.Forms.ToolStripMenuItem tsmiClear;
        private System.Windows.Forms.ToolStripMenuItem tsmiClose;
        private DevExpress.XtraBars.BarCheckItem barChkFormerRights;
        private DevExpress.XtraBars.BarButtonItem btnSaveAsDefault;
        private DevExpress.XtraBars.BarButtonItem barBtnApplyUnitChart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiApplyUnitChart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private DevExpress.XtraBars.BarButtonItem barBtnCustomCols;
        private System.Windows.Forms.ToolStripMenuItem tsAdd2PortfolioReport;
        private DevExpress.XtraBars.BarButtonItem barBtnCloseThis;
    }
}
