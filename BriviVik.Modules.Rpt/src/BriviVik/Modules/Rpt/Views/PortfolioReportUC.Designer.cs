using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;

namespace BriviVik.Modules.Rpt.Views
{
    partial class PortfolioReportUC
    {
        private System.ComponentModel.IContainer components = null;
        private BarManager barManager;
        private Bar barMain;
        private BarDockControl barDockControlTop;
        private BarEditItem barTradeDataProgress;
        private RepositoryItemProgressBar reItemProgressBar;
        private XtraTabControl tcPages;
        private XtraTabPage pageTreeReports;
        private XtraTabPage pageDetailReports;
        private TreeList tlSpace;
        private ContextMenuStrip cmSpace;
        private ContextMenuStrip cmDetailTotals;
        private SplitContainer scDetail;
        private GridControl gcUnits;
        private GridView gvUnits;
        private GridControl gcCategory;
        private GridView gvCategory;
        private StrategyProfitPageUC strategyProfitPageUC;

        /// <summary>
        /// 树表的列：字段名与标题，字段名须与 TreeListUIHelper.ConvertToRowData 所写一致。
        /// </summary>
        private static readonly string[][] TreeColumns =
        {
            new[] { "Seq", "序号" }, new[] { "GroupName", "账户名" }, new[] { "UnitName", "报告单元" },
            new[] { "strFormulas", "公式应用" }, new[] { "strDataSrc", "数据源" }, new[] { "strTime", "起止时间" },
            new[] { "dInitCapital", "初始资金" }, new[] { "dNetValue", "净值" }, new[] { "dNetProfit", "净利润" },
            new[] { "dAnnualYieldRate", "年化收益率%" }, new[] { "dMaxAvgPositionLever", "最大开仓杠杆" },
            new[] { "dMaxAvgPositionValue", "最大开仓市值" }, new[] { "dMaxRetracement", "最大回撤值" },
            new[] { "dNetValueMaxRetracementRate", "最大回撤率%" }, new[] { "dSharpRatio", "夏普比率" },
            new[] { "dRevenueRiskRatio", "年化收益风险比" }, new[] { "dAdjustProfitRiskRate", "调整收益风险比" },
            new[] { "nTradeCount", "交易次数" }, new[] { "dWinRate", "胜率%" }, new[] { "dAvgNetProfit", "平均利润" },
            new[] { "dAvgNetProfitRateByOpenValue", "平均利润率%" }, new[] { "dTotalGain", "总盈利" },
            new[] { "dTotalLoss", "总亏损" }, new[] { "dGainLossRate", "盈亏比" }, new[] { "dProfitFactor", "盈利因子" },
            new[] { "dGainRateFactorByOpenValue", "盈利率因子" }, new[] { "dGainLossRateRatioByOpenValue", "盈亏率比" },
            new[] { "dOddsRateByOpenValue", "胜算率%" }, new[] { "dDayAvgYieldRate", "日均收益率%" },
            new[] { "dWeekAvgYieldRate", "周均收益率%" }, new[] { "dMonthAvgYieldRate", "月均收益率%" },
            new[] { "dDayMaxLossRate", "日最大亏损率%" }, new[] { "dWeekMaxLossRate", "周最大亏损率%" },
            new[] { "dMonthMaxLossRate", "月最大亏损率%" }, new[] { "dDayMaxGainRate", "日最大盈利率%" },
            new[] { "dWeekMaxGainRate", "周最大盈利率%" }, new[] { "dMonthMaxGainRate", "月最大盈利率%" },
            new[] { "dTradeCost", "交易成本" }, new[] { "nTradeDays", "交易天数" },
            new[] { "dN1AvgYieldRate", "N1平均收益率%" }, new[] { "dN1MaxLossRate", "N1最大亏损率%" }, new[] { "dN1MaxGainRate", "N1最大盈利率%" },
            new[] { "dN2AvgYieldRate", "N2平均收益率%" }, new[] { "dN2MaxLossRate", "N2最大亏损率%" }, new[] { "dN2MaxGainRate", "N2最大盈利率%" },
            new[] { "dN3AvgYieldRate", "N3平均收益率%" }, new[] { "dN3MaxLossRate", "N3最大亏损率%" }, new[] { "dN3MaxGainRate", "N3最大盈利率%" },
        };

        private BarButtonItem AddBarButton(string caption, ItemClickEventHandler handler)
        {
            var item = new BarButtonItem(barManager, caption);
            item.ItemClick += handler;
            barMain.AddItem(item);
            return item;
        }

        private static ToolStripMenuItem AddMenuItem(ToolStripItemCollection items, string text, System.EventHandler handler)
        {
            var item = new ToolStripMenuItem(text);
            if (handler != null)
            {
                item.Click += handler;
            }
            items.Add(item);
            return item;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager = new BarManager(this.components);
            this.barMain = new Bar(this.barManager, "Main menu");
            this.barDockControlTop = new BarDockControl { Dock = DockStyle.Top, Manager = this.barManager };
            this.barManager.Form = this;

            AddBarButton("新建报告", barBtnNewReport_ItemClick);
            AddBarButton("计算报告", barBtnCreateReport_ItemClick);
            AddBarButton("打开", barBtnOpen_ItemClick);
            AddBarButton("添加数据", barImportData_ItemClick);
            AddBarButton("导入", barBtnImport_ItemClick);
            AddBarButton("导出", barBtnExport_ItemClick);
            AddBarButton("导出组合", barBtnExportTotal_ItemClick);
            AddBarButton("保存CSV", barBtnSave_ItemClick);
            AddBarButton("删除", barBtnDelete_ItemClick);
            AddBarButton("清空", barBtnClear_ItemClick);
            AddBarButton("权重设置", barBtnSetWeight_ItemClick);
            AddBarButton("头寸优化", barBtnWeightOptimize_ItemClick);
            AddBarButton("自定义字段", barBtnCustomCols_ItemClick);
            AddBarButton("设为默认", btnSaveAsDefault_ItemClick);
            AddBarButton("交易回顾", barBtnTradeReview_ItemClick);
            AddBarButton("关闭报告", barBtnCloseReport_ItemClick);
            AddBarButton("关闭", barBtnClose_ItemClick);
            this.reItemProgressBar = new RepositoryItemProgressBar();
            this.reItemProgressBar.FormatEditValue += ReItemProgressBar_FormatEditValue;
            this.barTradeDataProgress = new BarEditItem { Caption = "添加数据", Edit = this.reItemProgressBar, Visibility = BarItemVisibility.Never };
            this.barTradeDataProgress.ItemClick += barTradeDataProgress_ItemClick;
            this.barManager.Items.Add(this.barTradeDataProgress);
            this.barMain.AddItem(this.barTradeDataProgress);

            this.cmSpace = new ContextMenuStrip(this.components);
            var tsmiNewReport = AddMenuItem(this.cmSpace.Items, "新建报告", tsmiNewReport_Click);
            AddMenuItem(tsmiNewReport.DropDownItems, "普通", tsmiNewReportNormal_Click);
            AddMenuItem(tsmiNewReport.DropDownItems, "批量", tsmiNewReportBatch_Click);
            AddMenuItem(tsmiNewReport.DropDownItems, "同品种", tsmiNewReportSameCategory_Click);
            AddMenuItem(tsmiNewReport.DropDownItems, "同策略类型", tsmiNewReportSameType_Click);
            AddMenuItem(this.cmSpace.Items, "组合明细报告", tsmiNewTotalReport_Click);
            AddMenuItem(this.cmSpace.Items, "打开", tsmiOpen_Click);
            AddMenuItem(this.cmSpace.Items, "添加交易数据", tsmiAddTradeData_Click);
            AddMenuItem(this.cmSpace.Items, "导入", tsmiImport_Click);
            AddMenuItem(this.cmSpace.Items, "导入CSV", tsmiImportCSV_Click);
            AddMenuItem(this.cmSpace.Items, "导出", tsmiExport_Click);
            AddMenuItem(this.cmSpace.Items, "导出组合", tsmiExportTotal_Click);
            AddMenuItem(this.cmSpace.Items, "导出权益报告", tsmiExportEquityReport_Click);
            AddMenuItem(this.cmSpace.Items, "保存CSV", tsmiSaveCSV_Click);
            AddMenuItem(this.cmSpace.Items, "修改最大投入资金", tsmiChangeCapital_Click);
            AddMenuItem(this.cmSpace.Items, "重置资金", tsmiResetCapital_Click);
            AddMenuItem(this.cmSpace.Items, "重置全部权重", tsmiResetAllWeights_Click);
            AddMenuItem(this.cmSpace.Items, "修改账户名", tsmiRenameGroup_Click);
            AddMenuItem(this.cmSpace.Items, "修改单元名", tsmiRenameUnit_Click);
            AddMenuItem(this.cmSpace.Items, "删除", tsmiDelete_Click);
            AddMenuItem(this.cmSpace.Items, "清空", tsmiClear_Click);

            this.cmDetailTotals = new ContextMenuStrip(this.components);
            AddMenuItem(this.cmDetailTotals.Items, "删除合计", tsmiDeleteDetailTotals_Click);
            AddMenuItem(this.cmDetailTotals.Items, "清空合计", tsmiClearDetailTotals_Click);

            this.tlSpace = new TreeList { Dock = DockStyle.Fill, Name = "tlSpace" };
            this.tlSpace.OptionsSelection.MultiSelect = true;
            this.tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            this.tlSpace.OptionsView.AutoWidth = false;
            for (int i = 0; i < TreeColumns.Length; i++)
            {
                var column = this.tlSpace.Columns.Add();
                column.FieldName = TreeColumns[i][0];
                column.Caption = TreeColumns[i][1];
                column.VisibleIndex = i;
            }

            this.gcUnits = new GridControl { Dock = DockStyle.Fill, Name = "gcUnits" };
            this.gvUnits = new GridView(this.gcUnits);
            this.gcUnits.MainView = this.gvUnits;
            this.gvUnits.OptionsSelection.MultiSelect = true;
            this.gcCategory = new GridControl { Dock = DockStyle.Fill, Name = "gcCategory", ContextMenuStrip = this.cmDetailTotals };
            this.gvCategory = new GridView(this.gcCategory);
            this.gcCategory.MainView = this.gvCategory;
            this.gvCategory.OptionsSelection.MultiSelect = true;
            this.strategyProfitPageUC = new StrategyProfitPageUC(true) { Dock = DockStyle.Fill };

            var scGrids = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            scGrids.Panel1.Controls.Add(this.gcUnits);
            scGrids.Panel2.Controls.Add(this.gcCategory);
            this.scDetail = new SplitContainer { Dock = DockStyle.Fill };
            this.scDetail.Panel1.Controls.Add(scGrids);
            this.scDetail.Panel2.Controls.Add(this.strategyProfitPageUC);

            this.tcPages = new XtraTabControl { Dock = DockStyle.Fill };
            this.pageTreeReports = new XtraTabPage { Text = "报告单元" };
            this.pageDetailReports = new XtraTabPage { Text = "详细报告" };
            this.pageTreeReports.Controls.Add(this.tlSpace);
            this.pageDetailReports.Controls.Add(this.scDetail);
            this.tcPages.TabPages.Add(this.pageTreeReports);
            this.tcPages.TabPages.Add(this.pageDetailReports);

            this.Controls.Add(this.tcPages);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PortfolioReportUC";
            this.Size = new System.Drawing.Size(1120, 600);
        }
    }
}
