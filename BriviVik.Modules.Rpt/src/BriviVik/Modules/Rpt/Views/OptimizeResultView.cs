/*
 * Shows the results of a parameter optimization as a grid with one row per tested parameter set
 * and one column per metric. While a run is going it shows a progress panel instead, and it can
 * also draw a chart built from the selected cells. The constructor builds the fixed columns and
 * binds every control to an OptimizeResultViewModel through one BindingSource. OnLoad then hands
 * the view model callbacks for totals, status text, row focus, closing and column rebuilds, binds
 * the grid rows, and starts a 250 ms timer that polls the model. Toolbar and context-menu handlers
 * forward to view-model commands, passing the focused row or the selected rows. Cleanup detaches
 * all of this and sets ControlModel to null, which is why the handlers check it first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Rpt.Views;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Rpt.Views;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Rpt.Views
{
    public partial class OptimizeResultView : BaseUserControl, ICleanup, IWorkspacePart, IOptmizeResultView
    {
        #region 字段

        /// <summary>
        /// The single binding source behind every control binding; its DataSource is ControlModel.
        /// Because all bindings share it, one ResetBindings call in OnLoad re-reads them all. It is
        /// disposed in Cleanup.
        /// </summary>
        private BindingSource m_bsVM = new BindingSource();
        /// <summary>
        /// Read only by CreateChart to pick the first series view. The chart buttons call
        /// ChangeView directly and leave this field as it is.
        /// </summary>
        private DevExpress.XtraCharts.ViewType CurrentViewType = DevExpress.XtraCharts.ViewType.Line;      //图表类型
        /// <summary>
        /// Added to the chart once in CreateChart; after that the chart buttons only change its
        /// text.
        /// </summary>
        private DevExpress.XtraCharts.ChartTitle chartTitle = new DevExpress.XtraCharts.ChartTitle();
        /// <summary>
        /// The chart's DataSource. CreateChartData clears and refills this same list and then calls
        /// RefreshData, so the chart never needs to be rebound to a new list.
        /// </summary>
        private List<RptChartSeriesData> listSeriesData = new List<RptChartSeriesData>();

        /// <summary>
        /// Created and started in OnLoad, then stopped and detached in RemoveControlEventHandler
        /// during Cleanup.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Set once by Cleanup. It makes a second Cleanup call do nothing, and it makes late status
        /// callbacks return early.
        /// </summary>
        private bool m_unload = false;
        /// <summary>
        /// Lets the body of OnLoad run only once; Timer_Tick also does nothing until this is set.
        /// </summary>
        private bool m_loaded = false;
        /// <summary>
        /// Ensures the first-load trimming of CombiRptList in OnLoad happens only once.
        /// </summary>
        private bool m_bFirst = true;

        #endregion


        #region 工厂


        /// <summary>
        /// Chooses the result view for an optimization setting: the sliding variant when
        /// SlidingArgsSetting.IsActitive is true, otherwise this control. A null setting or a null
        /// SlidingArgsSetting throws a NullReferenceException.
        /// </summary>
        public static IOptmizeResultView GetNewResultView(ZenleTec.Modules.Entities.Rpt.COptimizeSetting setting)
        {
            if (setting.SlidingArgsSetting.IsActitive)
            {
                return new SlidingOptimizeResultUC();
            }
            return new OptimizeResultView();
        }
        #endregion

        #region 私有函数

        public OptimizeResultView()
        {
            // Must run first, because every later step uses the designer-created controls.
            InitializeComponent();
            // Each instance gets a clone of the shared module item constant rather than the
            // constant itself.
            ModuleItemInfo = BriviVik.Common.ModuleItemConstant.OptimizeResultView.Clone() as BriviVik.Modules.Model.ModuleItem;
            // The view model is created before the DesignMode block because BindData binds to it
            // and CreateColumns reads nothing else.
            ControlModel = new OptimizeResultViewModel();
            if (!DesignMode)
            {
                // Columns must exist before OnLoad, which inserts parameter columns at fixed
                // positions among them.
                CreateColumns();
                BindData();
                CreateChart();
            }
            // Runs in design mode too, so the bar editor widths are scaled either way.
            ControlAutoSize();
        }

        /// <summary>
        /// 根据DPI自动调整控件的样式和大小
        /// </summary>
        private void ControlAutoSize()
        {
            // The three edit widths below scale by the horizontal DPI factor; at ScaleX 1.5 the
            // begin date editor becomes (int)(96 * 1.5) = 144 px wide.
            ControlAppearance.ControlAutoSize(this, false, false, false, true);
            barEdtBeginDate.EditWidth = (int)(96 * Win32Helper.ScaleX);
            barEdtEndDate.EditWidth = (int)(97 * Win32Helper.ScaleX);
            barEdtInitCapital.EditWidth = (int)(91 * Win32Helper.ScaleX);
        }



        /// <summary>
        /// Builds a plain read-only column with no footer summary; the first argument is used as
        /// the field name and the name becomes "col" plus that field. HandleRefreshOptimizeColumns
        /// uses it for both parameter columns and extra target columns.
        /// </summary>
        private GridColumn CreateColumn(string filename, string caption, int visibleindex, int width)
        {
            return new GridColumn()
            {
                Caption = caption,
                FieldName = filename,
                Name = "col" + filename,
                OptionsColumn = { AllowEdit = false, AllowMove = false, ReadOnly = true },
                Visible = true,
                VisibleIndex = visibleindex,
                Width = width
            };
        }

        //创建汇总列
        private GridColumn CreateSummaryColumn(string filename, string caption, int visibleindex, int width)
        {
            // The footer uses a Custom summary keyed by this field name, so its value comes from
            // MainView_CustomSummaryCalculate rather than from the rows. CreateColumns uses this
            // only for the sequence column.
            var grid = new GridColumn();
            grid.Caption = caption;
            grid.FieldName = filename;
            grid.MinWidth = width;
            grid.Name = "col" + filename;
            grid.OptionsColumn.AllowEdit = false;
            grid.OptionsColumn.AllowMove = false;
            grid.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, filename, "{0}")
                });
            grid.Visible = true;
            grid.VisibleIndex = visibleindex;
            grid.Width = width;
            return grid;
        }


        //创建数字类的列
        private GridColumn CreateNumericSummaryColumn(string filename, string caption, int visibleindex, int width, int digit)
        {
            // Numeric metric column: right-aligned header, cells shown as "N" plus digit (digit 4
            // shows 1.23456 as 1.2346), and the width also serves as its minimum width.
            var grid = new GridColumn();
            grid.AppearanceHeader.Options.UseTextOptions = true;
            grid.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            grid.Caption = caption;
            grid.DisplayFormat.FormatString = "N" + digit.ToString();
            grid.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            grid.FieldName = filename;
            grid.MinWidth = width;
            grid.Name = "col" + filename;
            grid.OptionsColumn.AllowEdit = false;
            grid.OptionsColumn.AllowMove = false;
            // The footer format uses the same digit count as the cells, so a digit of 2 gives
            // "{0:N2}". The value itself comes from the Custom summary handler.
            grid.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "", "{0:N" + digit.ToString() + "}")
                });
            grid.Visible = true;
            grid.VisibleIndex = visibleindex;
            grid.Width = width;
            return grid;
        }

        private void CreateColumns()
        {
            // Columns are added in order, so each one gets the next visible index, starting from 0
            // for the sequence column.
            int visibleindex = 0;
            ((ISupportInitialize)tlSpace).BeginInit();
            // Column 0 must stay the sequence column: HandleRefreshOptimizeColumns inserts and
            // removes parameter columns from index 1, and CreateChartData reads parameters from
            // Columns[1] onward.
            var fixColumn = CreateSummaryColumn("StrSeq", "序号", visibleindex++, 80);
            // Kept fixed on the left and excluded from sorting and filtering, so the sequence
            // column stays in place as rows change.
            fixColumn.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            fixColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            fixColumn.OptionsFilter.AllowFilter = false;

            // The metric columns below follow in a fixed order; they end up after any parameter
            // columns once OnLoad inserts those at index 1.
            mainView.Columns.Add(fixColumn);
            //固定的列
            mainView.Columns.Add(CreateNumericSummaryColumn("dInitCapital", "初始资金", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dNetValue", "净值", visibleindex++, 70, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("dNetProfit", "净利润", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dAnnualYieldRate", "年化收益率%", visibleindex++, 80, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dMaxAvgPositionLever", "最大开仓杠杆", visibleindex++, 100, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("dMaxAvgPositionValue", "最大开仓市值", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dMaxRetracement", "最大回撤值", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dNetValueMaxRetracementRate", "最大回撤率%", visibleindex++, 110, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dSharpRatio", "夏普比率", visibleindex++, 70, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("dRevenueRiskRatio", "年化收益风险比", visibleindex++, 70, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("dAdjustProfitRiskRate", "调整收益风险比", visibleindex++, 70, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("nTradeCount", "交易次数", visibleindex++, 70, 0));
            mainView.Columns.Add(CreateNumericSummaryColumn("dWinRate", "胜率%", visibleindex++, 60, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dAvgNetProfit", "平均利润", visibleindex++, 80, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dAvgNetProfitRateByOpenValue", "平均利润率%", visibleindex++, 80, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dTotalGain", "总盈利", visibleindex++, 80, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dTotalLoss", "总亏损", visibleindex++, 80, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dGainLossRate", "盈亏比", visibleindex++, 60, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("dProfitFactor", "盈利因子", visibleindex++, 60, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("dGainRateFactorByOpenValue", "盈利率因子", visibleindex++, 70, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("dGainLossRateRatioByOpenValue", "盈亏率比", visibleindex++, 60, 4));
            mainView.Columns.Add(CreateNumericSummaryColumn("dOddsRateByOpenValue", "胜算率%", visibleindex++, 70, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dDayAvgYieldRate", "日均收益率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dDayMaxLossRate", "日最大亏损率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dDayMaxGainRate", "日最大盈利率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dWeekAvgYieldRate", "周均收益率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dWeekMaxLossRate", "周最大亏损率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dWeekMaxGainRate", "周最大盈利率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dMonthAvgYieldRate", "月均收益率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dMonthMaxLossRate", "月最大亏损率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dMonthMaxGainRate", "月最大盈利率%%", visibleindex++, 100, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("dTradeCost", "交易成本", visibleindex++, 90, 2));
            mainView.Columns.Add(CreateNumericSummaryColumn("nTradeDays", "交易日数", visibleindex++, 60, 0));

            // These nine columns are also kept in m_NCols, so RefreshNColsTexts can rename them
            // and show or hide them as a group. The key at index i of the latest settings labels
            // m_NCols[i].
            m_NCols.Add(CreateNumericSummaryColumn("dN1AvgYieldRate", "近1平均收益率%%", visibleindex++, 100, 2));
            m_NCols.Add(CreateNumericSummaryColumn("dN1MaxLossRate", "近1最大亏损率%%", visibleindex++, 100, 2));
            m_NCols.Add(CreateNumericSummaryColumn("dN1MaxGainRate", "近1最大盈利率%%", visibleindex++, 100, 2));
            m_NCols.Add(CreateNumericSummaryColumn("dN2AvgYieldRate", "近2平均收益率%%", visibleindex++, 100, 2));
            m_NCols.Add(CreateNumericSummaryColumn("dN2MaxLossRate", "近2最大亏损率%%", visibleindex++, 100, 2));
            m_NCols.Add(CreateNumericSummaryColumn("dN2MaxGainRate", "近2最大盈利率%%", visibleindex++, 100, 2));
            m_NCols.Add(CreateNumericSummaryColumn("dN3AvgYieldRate", "近3平均收益率%%", visibleindex++, 100, 2));
            m_NCols.Add(CreateNumericSummaryColumn("dN3MaxLossRate", "近3最大亏损率%%", visibleindex++, 100, 2));
            m_NCols.Add(CreateNumericSummaryColumn("dN3MaxGainRate", "近3最大盈利率%%", visibleindex++, 100, 2));
            // Added after the fixed metrics, so the nine columns sit between nTradeDays and any
            // extra target columns appended later.
            foreach (var c in m_NCols)
            {
                mainView.Columns.Add(c);
            }

            ((ISupportInitialize)tlSpace).EndInit();

        }

        /// <summary>
        /// 响应显示详细信息的事件
        /// </summary>
        /// <param name="statusInfo"></param>
        private void HandleRefreshStatuInfo(string statusInfo)
        {
            // uc已关闭的情况下, 会出现黑点
            if (m_unload)
            {
                // After Cleanup the view model may still call this delegate, because DisposeView
                // leaves RefreshStatuInfoAction set; this early return stops it from touching the
                // closed control.
                return;
            }
            try
            {
                // ControlModel is checked again inside the action because Cleanup can set it to
                // null before a marshalled call runs.
                Action action = () =>
                {
                    if (ControlModel != null)
                    {
                        ControlModel.LoadStatusInfo = statusInfo;
                    }
                };
                // The model can report status from a worker thread; Invoke runs the setter on the
                // UI thread, and the status bar follows it through the LoadStatusInfo binding. Any
                // exception from Invoke or the setter is discarded.
                if (InvokeRequired)
                {
                    Invoke(action);
                }
                else
                {
                    action();
                }
            }
            catch { }
        }

        /// <summary>
        /// The nine column objects created in CreateColumns, in the order they were added.
        /// </summary>
        private List<GridColumn> m_NCols = new List<GridColumn>();
        private void RefreshNColsTexts()
        {
            // Without a backup calculation setting there are no captions to apply, so the columns
            // keep the captions they were created with.
            if (ControlModel?.CalcSettingBackup == null)
            {
                return;
            }
            var lstr = ControlModel.CalcSettingBackup.GetLatestSettingKeys();
            bool bEnableLatest = ControlModel.CalcSettingBackup.EnableLatestSettings;
            // The loop stops at the shorter of the two lists. With three keys, only the first
            // three columns are renamed and shown or hidden; the other six are left unchanged.
            for (int i = 0; i < m_NCols.Count && i < lstr.Count; i++)
            {
                m_NCols[i].Caption = lstr[i];
                // When the latest settings are disabled, every column this loop reaches is hidden.
                m_NCols[i].Visible = bEnableLatest;
            }
        }
        private void BindData()
        {
            // Every binding below goes through m_bsVM, so replacing or resetting the model affects
            // all of them together.
            m_bsVM.DataSource = ControlModel;
            barStatusItem.AutoSize = BarStaticItemSize.Spring;
            // The status bar caption follows LoadStatusInfo, which HandleRefreshStatuInfo writes
            // on the UI thread.
            barStatusItem.DataBindings.Add("Caption", m_bsVM, "LoadStatusInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            barEdtBeginDate.DataBindings.Add("EditValue", m_bsVM, "BeginDate", false, DataSourceUpdateMode.OnPropertyChanged);
            barEdtEndDate.DataBindings.Add("EditValue", m_bsVM, "EndDate", false, DataSourceUpdateMode.OnPropertyChanged);
            // The capital editor is hidden and unbound, unlike the dates and the calculation type.
            barEdtInitCapital.Visibility = BarItemVisibility.Never;
            // The radio group stores 1 or 0, the values given to its two items in the designer.
            barChkCalcType.DataBindings.Add("EditValue", m_bsVM, "CalcType", false, DataSourceUpdateMode.OnPropertyChanged);
            pbProgressValue.DataBindings.Add("Value", m_bsVM, "ProgressValue", false, DataSourceUpdateMode.OnPropertyChanged);
            txtGoodsName.DataBindings.Add("Text", m_bsVM, "GoodsName", false, DataSourceUpdateMode.OnPropertyChanged);
            txtTotalCounters.DataBindings.Add("Text", m_bsVM, "TotalCounters", false, DataSourceUpdateMode.OnPropertyChanged);
            txtElaspedCounters.DataBindings.Add("Text", m_bsVM, "ElaspedCounters", false, DataSourceUpdateMode.OnPropertyChanged);
            txtElaspedTimes.DataBindings.Add("Text", m_bsVM, "ElaspedTimes", false, DataSourceUpdateMode.OnPropertyChanged);
            txtLeftTimes.DataBindings.Add("Text", m_bsVM, "LeftTimes", false, DataSourceUpdateMode.OnPropertyChanged);
            txtCurrentParams.DataBindings.Add("Text", m_bsVM, "CurrentParams", false, DataSourceUpdateMode.OnPropertyChanged);
            txtBestParams.DataBindings.Add("Text", m_bsVM, "BestParams", false, DataSourceUpdateMode.OnPropertyChanged);
            txtTargetDesc.DataBindings.Add("Text", m_bsVM, "TargetDesc", false, DataSourceUpdateMode.OnPropertyChanged);
            txtTargetValue.DataBindings.Add("Text", m_bsVM, "TargetValue", false, DataSourceUpdateMode.OnPropertyChanged);
            // These three bindings decide whether the grid, the progress panel or the chart is
            // shown; Timer_Tick and the chart buttons also set them directly.
            tlSpace.DataBindings.Add("Visible", m_bsVM, "RptTableVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            tlpProcess.DataBindings.Add("Visible", m_bsVM, "RptProcessVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            tlpChart.DataBindings.Add("Visible", m_bsVM, "RptChartVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            barBtnSetWeight.DataBindings.Add("Visibility", m_bsVM, "SetWeightVisibility", false, DataSourceUpdateMode.OnPropertyChanged);
            mainView.OptionsDetail.EnableMasterViewMode = false;
            mainView.Appearance.Row.Options.UseForeColor = true;
            mainView.OptionsMenu.EnableColumnMenu = false;
            mainView.OptionsView.ShowIndicator = false;
            // Multi-select in cell mode, set a few lines below, is what lets CreateChartData read
            // GetSelectedCells and lets the export and report items use the rows of the selection.
            mainView.OptionsSelection.MultiSelect = true;
            mainView.OptionsView.ColumnAutoWidth = false;
            mainView.OptionsView.ShowGroupPanel = false;
            mainView.FixedLineWidth = 1;
            mainView.OptionsBehavior.Editable = false;
            // ReadOnly is set to false again further down, and that later value wins; editing
            // stays off through Editable = false.
            mainView.OptionsBehavior.ReadOnly = true;
            mainView.OptionsBehavior.KeepFocusedRowOnUpdate = true;
            mainView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            mainView.OptionsFind.AllowFindPanel = false;
            mainView.OptionsSelection.EnableAppearanceHideSelection = false;
            mainView.OptionsSelection.EnableAppearanceFocusedCell = false;
            // A translucent blue (alpha 64) used for both the selected and the focused rows, so
            // the focused row looks the same as any other selected row.
            mainView.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(64, 1, 115, 199);
            mainView.Appearance.FocusedRow.BackColor = mainView.Appearance.SelectedRow.BackColor;
            mainView.Appearance.FocusedCell.BackColor = mainView.Appearance.FocusedRow.BackColor;
            // The focused cell keeps the normal row text color, so the coloring in
            // MainView_RowCellStyle is not overridden.
            mainView.Appearance.FocusedCell.ForeColor = mainView.Appearance.Row.ForeColor;
            mainView.OptionsBehavior.ReadOnly = false;
            mainView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;

            mainView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;            
            // These four subscriptions are undone in RemoveControlEventHandler; any handler added
            // here must also be removed there.
            mainView.RowCellStyle += MainView_RowCellStyle;
            mainView.CustomDrawFooterCell += MainView_CustomDrawFooterCell;
            mainView.CustomSummaryCalculate += MainView_CustomSummaryCalculate;
            mainView.OptionsMenu.EnableFooterMenu = false;
            tlSpace.MouseDoubleClick += TlSpace_MouseDoubleClick;
        }

        private void TlSpace_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click is handled, and nothing happens after Cleanup has cleared
            // the model.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (ControlModel == null)
            {
                return;
            }
            var hitinfo = mainView.CalcHitInfo(e.Location);
            // A double-click on the footer opens the detail report for the totals in
            // TotalReportData, not for a single row.
            if (hitinfo.HitTest == GridHitTest.FooterCell)
            {
                ControlModel.MultiDetailProfitRptCommand.Execute(ControlModel.TotalReportData);
                return;
            }
            if (hitinfo.HitTest == GridHitTest.RowCell || hitinfo.HitTest == GridHitTest.RowIndicator)
            {
                // The first click of a double-click has already focused the row, so the focused
                // row is the one that was clicked.
                ControlModel.MouseDoubleClickCommand.Execute(mainView.GetFocusedRow());
            }
        }

        private void MainView_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            // Every footer summary here is Custom: values are copied from the precomputed
            // TotalReportData instead of being aggregated from the grid rows. Without totals the
            // footer cells get no value.
            if (ControlModel == null || ControlModel.TotalReportData == null)
            {
                return;
            }
            // The switch matches the summary item's field name against the metric field names used
            // in CreateColumns.
            var fieldname = ((GridColumnSummaryItem)e.Item).FieldName;
            switch (fieldname)
            {
                case "StrSeq":
                    // The sequence column's footer shows the unit name of the totals instead of a
                    // number.
                    e.TotalValue = ControlModel.TotalReportData.UnitName;
                    break;
                case "dInitCapital":
                    e.TotalValue = ControlModel.TotalReportData.dInitCapital;
                    break;
                case "dNetValue":
                    e.TotalValue = ControlModel.TotalReportData.dNetValue;
                    break;
                case "dNetProfit":
                    e.TotalValue = ControlModel.TotalReportData.dNetProfit;
                    break;
                case "dAnnualYieldRate":
                    e.TotalValue = ControlModel.TotalReportData.dAnnualYieldRate;
                    break;
                case "dMaxAvgPositionLever":
                    e.TotalValue = ControlModel.TotalReportData.dMaxAvgPositionLever;
                    break;
                case "dMaxAvgPositionValue":
                    e.TotalValue = ControlModel.TotalReportData.dMaxAvgPositionValue;
                    break;
                case "dMaxRetracement":
                    e.TotalValue = ControlModel.TotalReportData.dMaxRetracement;
                    break;
                case "dNetValueMaxRetracementRate":
                    e.TotalValue = ControlModel.TotalReportData.dNetValueMaxRetracementRate;
                    break;
                case "dSharpRatio":
                    e.TotalValue = ControlModel.TotalReportData.dSharpRatio;
                    break;
                case "dRevenueRiskRatio":
                    e.TotalValue = ControlModel.TotalReportData.dRevenueRiskRatio;
                    break;
                case "dAdjustProfitRiskRate":
                    e.TotalValue = ControlModel.TotalReportData.dAdjustProfitRiskRate;
                    break;
                case "nTradeCount":
                    e.TotalValue = ControlModel.TotalReportData.nTradeCount;
                    break;
                case "dWinRate":
                    e.TotalValue = ControlModel.TotalReportData.dWinRate;
                    break;
                case "dAvgNetProfit":
                    e.TotalValue = ControlModel.TotalReportData.dAvgNetProfit;
                    break;
                case "dAvgNetProfitRateByOpenValue":
                    e.TotalValue = ControlModel.TotalReportData.dAvgNetProfitRateByOpenValue;
                    break;
                case "dTotalGain":
                    e.TotalValue = ControlModel.TotalReportData.dTotalGain;
                    break;
                case "dTotalLoss":
                    e.TotalValue = ControlModel.TotalReportData.dTotalLoss;
                    break;
                case "dGainLossRate":
                    e.TotalValue = ControlModel.TotalReportData.dGainLossRate;
                    break;
                case "dProfitFactor":
                    e.TotalValue = ControlModel.TotalReportData.dProfitFactor;
                    break;
                case "dGainRateFactorByOpenValue":
                    e.TotalValue = ControlModel.TotalReportData.dGainRateFactorByOpenValue;
                    break;
                case "dGainLossRateRatioByOpenValue":
                    e.TotalValue = ControlModel.TotalReportData.dGainLossRateRatioByOpenValue;
                    break;
                case "dOddsRateByOpenValue":
                    e.TotalValue = ControlModel.TotalReportData.dOddsRateByOpenValue;
                    break;
                case "dDayAvgYieldRate":
                    e.TotalValue = ControlModel.TotalReportData.dDayAvgYieldRate;
                    break;
                case "dWeekAvgYieldRate":
                    e.TotalValue = ControlModel.TotalReportData.dWeekAvgYieldRate;
                    break;
                case "dMonthAvgYieldRate":
                    e.TotalValue = ControlModel.TotalReportData.dMonthAvgYieldRate;
                    break;
                case "dDayMaxLossRate":
                    e.TotalValue = ControlModel.TotalReportData.dDayMaxLossRate;
                    break;
                case "dWeekMaxLossRate":
                    e.TotalValue = ControlModel.TotalReportData.dWeekMaxLossRate;
                    break;
                case "dMonthMaxLossRate":
                    e.TotalValue = ControlModel.TotalReportData.dMonthMaxLossRate;
                    break;
                case "dDayMaxGainRate":
                    e.TotalValue = ControlModel.TotalReportData.dDayMaxGainRate;
                    break;
                case "dWeekMaxGainRate":
                    e.TotalValue = ControlModel.TotalReportData.dWeekMaxGainRate;
                    break;
                case "dMonthMaxGainRate":
                    e.TotalValue = ControlModel.TotalReportData.dMonthMaxGainRate;
                    break;
                case "dN1AvgYieldRate":
                    e.TotalValue = ControlModel.TotalReportData.dN1AvgYieldRate;
                    break;
                case "dN2AvgYieldRate":
                    e.TotalValue = ControlModel.TotalReportData.dN2AvgYieldRate;
                    break;
                case "dN3AvgYieldRate":
                    e.TotalValue = ControlModel.TotalReportData.dN3AvgYieldRate;
                    break;
                case "dN1MaxLossRate":
                    e.TotalValue = ControlModel.TotalReportData.dN1MaxLossRate;
                    break;
                case "dN2MaxLossRate":
                    e.TotalValue = ControlModel.TotalReportData.dN2MaxLossRate;
                    break;
                case "dN3MaxLossRate":
                    e.TotalValue = ControlModel.TotalReportData.dN3MaxLossRate;
                    break;
                case "dN1MaxGainRate":
                    e.TotalValue = ControlModel.TotalReportData.dN1MaxGainRate;
                    break;
                case "dN2MaxGainRate":
                    e.TotalValue = ControlModel.TotalReportData.dN2MaxGainRate;
                    break;
                case "dN3MaxGainRate":
                    e.TotalValue = ControlModel.TotalReportData.dN3MaxGainRate;
                    break;
                case "dTradeCost":
                    e.TotalValue = ControlModel.TotalReportData.dTradeCost;
                    break;
                case "nTradeDays":
                    e.TotalValue = ControlModel.TotalReportData.nTradeDays;
                    break;
                default:
                    // Any other field is looked up among the extra target columns by field name
                    // (Value). The value is then read from dUserOptimizeValue under that entry's
                    // Key, which HandleRefreshOptimizeColumns also uses as the column caption.
                    var index = ControlModel.ExTargetColumns.FindIndex(c => c.Value == fieldname);
                    if (index >= 0)
                    {
                        e.TotalValue = ControlModel.TotalReportData.dUserOptimizeValue[ControlModel.ExTargetColumns[index].Key];
                    }
                    break;
            }
        }

        private void MainView_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            if (ControlModel == null || ControlModel.TotalReportData == null)
            {
                return;
            }
            // digit is the precision used to decide whether the total counts as zero; it is 3
            // unless a case below changes it.
            double dataValue = 0;
            int digit = 3;
            switch (e.Column.FieldName)
            {
                case "StrSeq":
                    // The sequence footer is text, so it is always black and skips the sign
                    // coloring.
                    e.Appearance.ForeColor = System.Drawing.Color.Black;
                    return;
                case "dNetValue":
                    // Net value is judged against 1, so a break-even result shows black. A total
                    // of 1.02 becomes 0.02 and is colored as a gain (red); 0.97 becomes -0.03 and
                    // is colored as a loss (green).
                    dataValue = ControlModel.TotalReportData.dNetValue - 1;
                    digit = 5;
                    break;
                case "dMaxAvgPositionLever":
                    dataValue = ControlModel.TotalReportData.dMaxAvgPositionLever;
                    digit = 5;
                    break;
                case "dSharpRatio":
                    dataValue = ControlModel.TotalReportData.dSharpRatio;
                    digit = 5;
                    break;
                case "dRevenueRiskRatio":
                    dataValue = ControlModel.TotalReportData.dRevenueRiskRatio;
                    digit = 5;
                    break;
                case "dAdjustProfitRiskRate":
                    dataValue = ControlModel.TotalReportData.dAdjustProfitRiskRate;
                    digit = 5;
                    break;
                case "dAnnualYieldRate":
                    dataValue = ControlModel.TotalReportData.dAnnualYieldRate;
                    digit = 2;
                    break;
                case "dNetProfit":
                    dataValue = ControlModel.TotalReportData.dNetProfit;
                    break;
                case "dMaxAvgPositionValue":
                    dataValue = ControlModel.TotalReportData.dMaxAvgPositionValue;
                    break;
                case "dMaxRetracement":
                    dataValue = ControlModel.TotalReportData.dMaxRetracement;
                    break;
                case "dNetValueMaxRetracementRate":
                    dataValue = ControlModel.TotalReportData.dNetValueMaxRetracementRate;
                    break;
                case "dAvgNetProfit":
                    dataValue = ControlModel.TotalReportData.dAvgNetProfit;
                    break;
                case "dAvgNetProfitRateByOpenValue":
                    dataValue = ControlModel.TotalReportData.dAvgNetProfitRateByOpenValue;
                    break;
                case "dProfitFactor":
                    dataValue = ControlModel.TotalReportData.dProfitFactor;
                    digit = 4;
                    break;
                case "dGainRateFactorByOpenValue":
                    dataValue = ControlModel.TotalReportData.dGainRateFactorByOpenValue;
                    digit = 4;
                    break;
                case "dDayAvgYieldRate":
                    dataValue = ControlModel.TotalReportData.dDayAvgYieldRate;
                    break;
                case "dWeekAvgYieldRate":
                    dataValue = ControlModel.TotalReportData.dWeekAvgYieldRate;
                    break;
                case "dMonthAvgYieldRate":
                    dataValue = ControlModel.TotalReportData.dMonthAvgYieldRate;
                    break;
                case "dN1AvgYieldRate":
                    dataValue = ControlModel.TotalReportData.dN1AvgYieldRate;
                    break;
                case "dN2AvgYieldRate":
                    dataValue = ControlModel.TotalReportData.dN2AvgYieldRate;
                    break;
                case "dN3AvgYieldRate":
                    dataValue = ControlModel.TotalReportData.dN3AvgYieldRate;
                    break;
                case "dTradeCost":
                case "dTotalGain":
                case "dTotalLoss":
                case "dDayMaxLossRate":
                case "dWeekMaxLossRate":
                case "dMonthMaxLossRate":
                case "dDayMaxGainRate":
                case "dWeekMaxGainRate":
                case "dMonthMaxGainRate":
                case "dN1MaxLossRate":
                case "dN2MaxLossRate":
                case "dN3MaxLossRate":
                case "dN1MaxGainRate":
                case "dN2MaxGainRate":
                case "dN3MaxGainRate":
                case "dOddsRateByOpenValue":
                case "nTradeCount":
                case "dWinRate":
                case "dGainLossRate":
                case "dGainLossRateRatioByOpenValue":
                case "nTradeDays":
                case "dInitCapital":
                    // Counts, cost, gain and loss totals, rates and ratios in this group are
                    // always black, whatever their sign.
                    e.Appearance.ForeColor = System.Drawing.Color.Black;
                    return;
                default:
                    break;
            }
            // Reached by the sign-colored metrics and by any field not listed above. For an
            // unlisted field, dataValue is still 0 and digit is still 3.
            FormatNumbericColor(dataValue, digit, e);
        }

        private void MainView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Empty cells keep the view's default appearance.
            if (e.CellValue == null)
            {
                return;
            }
            var fieldname = e.Column.FieldName;
            switch (fieldname)
            {
                case "dNetValue":
                    // Each cast below needs the cell to hold a boxed double; a value of any other
                    // type throws InvalidCastException. Net value is shifted by 1, as in the
                    // footer.
                    var dataValue_dNetValue = (double)e.CellValue - 1;
                    FormatNumbericColor(dataValue_dNetValue, 5, e);
                    break;
                case "dMaxAvgPositionLever":
                    var dataValue_dMaxAvgPositionLever = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dMaxAvgPositionLever, 5, e);
                    break;
                case "dSharpRatio":
                    var dataValue_dSharpRatio = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dSharpRatio, 5, e);
                    break;
                case "dRevenueRiskRatio":
                    var dataValue_dRevenueRiskRatio = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dRevenueRiskRatio, 5, e);
                    break;
                case "dAdjustProfitRiskRate":
                    var dataValue_dAdjustProfitRiskRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dAdjustProfitRiskRate, 5, e);
                    break;
                case "dAnnualYieldRate":
                    var dataValue_dAnnualYieldRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dAnnualYieldRate, 2, e);
                    break;
                case "dNetProfit":
                    var dataValue_dNetProfit = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dNetProfit, 3, e);
                    break;
                case "dMaxAvgPositionValue":
                    var dataValue_dMaxAvgPositionValue = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dMaxAvgPositionValue, 3, e);
                    break;
                case "dMaxRetracement":
                    var dataValue_dMaxRetracement = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dMaxRetracement, 3, e);
                    break;
                case "dNetValueMaxRetracementRate":
                    var dataValue_dNetValueMaxRetracementRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dNetValueMaxRetracementRate, 3, e);
                    break;
                case "dAvgNetProfit":
                    var dataValue_dAvgNetProfit = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dAvgNetProfit, 3, e);
                    break;
                case "dAvgNetProfitRateByOpenValue":
                    var dataValue_dAvgNetProfitRateByOpenValue = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dAvgNetProfitRateByOpenValue, 3, e);
                    break;
                case "dProfitFactor":
                    var dataValue_dProfitFactor = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dProfitFactor, 4, e);
                    break;
                case "dGainRateFactorByOpenValue":
                    var dataValue_dGainRateFactorByOpenValue = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dGainRateFactorByOpenValue, 4, e);
                    break;
                case "dDayAvgYieldRate":
                    var dataValue_dDayAvgYieldRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dDayAvgYieldRate, 2, e);
                    break;
                case "dWeekAvgYieldRate":
                    var dataValue_dWeekAvgYieldRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dWeekAvgYieldRate, 2, e);
                    break;
                case "dMonthAvgYieldRate":
                    var dataValue_dMonthAvgYieldRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dMonthAvgYieldRate, 2, e);
                    break;
                case "dN1AvgYieldRate":
                    var dataValue_dN1AvgYieldRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dN1AvgYieldRate, 2, e);
                    break;
                case "dN2AvgYieldRate":
                    var dataValue_dN2AvgYieldRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dN2AvgYieldRate, 2, e);
                    break;
                case "dN3AvgYieldRate":
                    var dataValue_dN3AvgYieldRate = (double)e.CellValue;
                    FormatNumbericColor(dataValue_dN3AvgYieldRate, 2, e);
                    break;
                case "dTradeCost":
                case "dTotalGain":
                case "dTotalLoss":
                case "dOddsRateByOpenValue":
                case "nTradeCount":
                case "dWinRate":
                case "dGainLossRate":
                case "dGainLossRateRatioByOpenValue":
                case "nTradeDays":
                case "dInitCapital":
                    // The listed columns are always black here, just as in the footer.
                    e.Appearance.ForeColor = System.Drawing.Color.Black;
                    break;
                case "StrSeq":
                    e.Appearance.ForeColor = System.Drawing.Color.Black;
                    break;
                // Unlike the footer, the max loss and max gain rate columns fall through to here
                // and keep the view's row appearance. Parameter and extra target columns do the
                // same.
                default:
                    break;
            }
            
        }

        private void FormatNumbericColor(double dataValue, int digit, RowCellStyleEventArgs e)
        {
            // A value that is zero at the given precision is black, a negative value is green and
            // a positive value is red. The footer overload below uses the same rule, so the two
            // must be changed together.
            if (NormalCommon.RoundIsZero(dataValue, digit))
            {
                e.Appearance.ForeColor = System.Drawing.Color.Black;
            }
            else if (dataValue < 0)
            {
                e.Appearance.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = System.Drawing.Color.Red;
            }
        }

        private void FormatNumbericColor(double dataValue, int digit, FooterCellCustomDrawEventArgs e)
        {
            // Same rule as the row-cell overload, applied to a footer cell.
            if (NormalCommon.RoundIsZero(dataValue, digit))
            {
                e.Appearance.ForeColor = System.Drawing.Color.Black;
            }
            else if (dataValue < 0)
            {
                e.Appearance.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                e.Appearance.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// 去掉控件事件
        /// </summary>
        private void RemoveControlEventHandler()
        {
            // The timer exists only after OnLoad, so it may still be null if the control was never
            // loaded.
            if (this.timer != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                this.timer.Tick -= new EventHandler(this.Timer_Tick);
                this.timer.Stop();
            }
            // Undoes exactly the grid subscriptions made in BindData.
            mainView.RowCellStyle -= MainView_RowCellStyle;
            mainView.CustomDrawFooterCell -= MainView_CustomDrawFooterCell;
            mainView.CustomSummaryCalculate -= MainView_CustomSummaryCalculate;
            tlSpace.MouseDoubleClick -= TlSpace_MouseDoubleClick;
        }

        private void DisposeView()
        {
            // Clearing these callbacks stops the view model from calling back into a closed
            // control. RefreshStatuInfoAction stays assigned, and HandleRefreshStatuInfo returns
            // early instead because of m_unload.
            if (ControlModel != null)
            {
                ControlModel.RefreshTotalAction = null;
                ControlModel.SetCurrentRowAction = null;
                ControlModel.CloseViewAction = null;
                ControlModel.RefreshOptimizeColumns = null;
                ControlModel.RefreshNColTextsAction = null;
            }
        }
        #endregion

        /// <summary>
        /// Set in the constructor and set to null by Cleanup; event handlers that run after Cleanup
        /// must check it for null.
        /// </summary>
        public OptimizeResultViewModel ControlModel
        {
            get;
            set;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs every time; only the part below is limited to the first load by
            // m_loaded.
            base.OnLoad(e);
            if (m_loaded)
            {
                return;
            }
            //加载ToolBar按钮图片
            this.LoadToolBarImage();
            this.LoadCustomMenus();
            this.FindForm();
            // Set before the callbacks are wired, so Timer_Tick, which checks this flag, can start
            // working as soon as the timer runs.
            m_loaded = true; 
            var _ViewModel = ControlModel;
            // The view model drives the view through these delegates; DisposeView clears them
            // again in Cleanup.
            _ViewModel.RefreshTotalAction = this.RefreshTotal;
            _ViewModel.RefreshStatuInfoAction = this.HandleRefreshStatuInfo;
            _ViewModel.SetCurrentRowAction = this.SetCurrentRow;
            _ViewModel.CloseViewAction = this.HandleCloseView;
            _ViewModel.RefreshOptimizeColumns = this.HandleRefreshOptimizeColumns;
            // The first call removes nothing (both counts are 0) and only inserts the parameter
            // and extra target columns. Later calls from the model pass the previous counts.
            this.HandleRefreshOptimizeColumns(0, 0);           
            _ViewModel.RefreshNColTextsAction = this.RefreshNColsTexts;
            // Applied once now for the current settings; later changes arrive through
            // RefreshNColTextsAction.
            RefreshNColsTexts();
            // The page was set (Init) after the bindings were made; Mono's BindingSource over one object passes no
            // change on, so the bindings read it again (which panel shows, the chart's name).
            m_bsVM.ResetBindings(false);
            // Set directly as well as through the binding, so the progress panel is right before
            // the first timer tick.
            tlpProcess.Visible = _ViewModel.RptProcessVisible;
            barRealTime.GetBarControl().Enabled = _ViewModel.IsEnableSetting;
            // Bound last, after all columns exist. With DataSourceUpdateMode.Never the grid never
            // writes DataSource back to the model.
            tlSpace.DataBindings.Add("DataSource", m_bsVM, "Datas", false, DataSourceUpdateMode.Never);
            if (_ViewModel.eReportSource == EReportSource.CWF)
            {
                //实盘模式下隐藏状态栏与菜单栏.
                tlSpace.ContextMenuStrip = null;
                barRealTime.Visible = false;
            }
            //用定时器来同步界面
            this.timer = new System.Windows.Forms.Timer();
            // The model is polled every 250 ms; Timer_Tick stops and restarts the timer around
            // each poll.
            this.timer.Interval = 250;
            this.timer.Tick += new EventHandler(this.Timer_Tick);
            this.timer.Start();
            if (m_bFirst)
            {
                m_bFirst = false;
                // On the first load only, a leading report entry with an empty UnitName is
                // dropped. Only the first element is checked.
                var outline_mq = _ViewModel.CombiRptList.FirstOrDefault();
                if (outline_mq != null && string.IsNullOrEmpty(outline_mq.UnitName))
                {
                    _ViewModel.CombiRptList.Remove(outline_mq);
                }
            }
            // Row focus is deferred by one 250 ms one-shot timer, giving the newly bound grid time
            // to fill. The timer re-checks the value and then sets it to -1, so the row is focused
            // at most once.
            if (_ViewModel.InitSelectRow > 0)
            {
                var _timer = new System.Windows.Forms.Timer();
                _timer.Interval = 250;
                _timer.Tick += (a, b) =>
                {
                    _timer.Stop();
                    if (_ViewModel.InitSelectRow > 0)
                    {
                        this.SetCurrentRow(_ViewModel.InitSelectRow);
                        _ViewModel.InitSelectRow = -1;
                    }
                };
                _timer.Start();
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!m_loaded)
            {
                return;
            }
            // Stopped during the work, so the next tick is counted from the end of this one and a
            // slow Refresh cannot cause overlapping ticks.
            timer.Stop();
            try
            {
                var _ViewModel = ControlModel;
                // Only the CodingTest report source is refreshed by polling: the model refreshes
                // while ProcessVisibility is true, the panel visibility is copied over, and the
                // data is checked against the UI.
                if (_ViewModel.eReportSource == EReportSource.CodingTest)
                {
                    if (_ViewModel.ProcessVisibility)
                    {
                        _ViewModel.Refresh();
                    }
                    tlpProcess.Visible = _ViewModel.RptProcessVisible;
                    tlSpace.Visible = _ViewModel.RptTableVisible;
                    _ViewModel.CheckRefreshDatasByUI(true);
                }
                var _BarControl = barRealTime.GetBarControl();
                // The toolbar's Enabled state is written only when it differs from
                // IsEnableSetting, which avoids a redundant update on each tick.
                if (_BarControl != null && _BarControl.Enabled != _ViewModel.IsEnableSetting)
                {
                    _BarControl.Enabled = _ViewModel.IsEnableSetting;
                }
            }
            catch (Exception _ex)
            {
                // The exception is logged and the finally block restarts the timer, so a single
                // failing poll does not stop the polling.
                Logger.Error("OptimizeResultUC.Timer_Tick 发生异常:", _ex);
            }
            finally
            {
                timer.Start();
            }
        }

        public void RefreshTotal()
        {
            // The footer stays hidden until the model first reports totals. UpdateTotalSummary
            // then raises MainView_CustomSummaryCalculate for every summary item.
            mainView.OptionsView.ShowFooter = true;
            mainView.UpdateTotalSummary();
        }

        private void HandleCloseView()
        {
            // Removes the document that hosts this control from the main form.
            AppHelper.CMainForm.RemoveDocumentByControl(this);
        }

        public void SetCurrentRow(int nRow)
        {
            // nRow is a visible row index, which is turned into a row handle; 3 gives the handle
            // of the fourth visible row.
            var rowhandle = mainView.GetRowHandle(nRow);
            mainView.FocusedRowHandle = rowhandle;
            // The old selection is cleared first, so afterwards only the focused row is selected.
            mainView.ClearSelection();
            mainView.SelectRow(rowhandle);
        }

        private void LoadCustomMenus()
        {
            // Items are built only while the submenu is empty, so loading again does not add
            // duplicates.
            if (tsAdd2PortfolioReport.DropDownItems.Count == 0)
            {
                foreach (BatchLayerFlag item in Enum.GetValues(typeof(BatchLayerFlag)))
                {
                    // Every BatchLayerFlag value except SYSTEM_OPTIMIZE gets a menu item captioned
                    // with its description.
                    if (item == BatchLayerFlag.SYSTEM_OPTIMIZE)
                    {
                        continue;
                    }
                    var toolstripItem = new ToolStripMenuItem(NormalCommon.GetDesciption(item));
                    toolstripItem.Click += (o, eventArgs) =>
                    {
                        // Each item's handler captures its own flag (the foreach variable is a new
                        // variable per iteration) and sends the rows that have selected cells.
                        ControlModel?.AddDataSrcToPortfolioReport(mainView.GetSelectedRows().Select(c => mainView.GetRow(c)).ToList(), item);
                    };
                    tsAdd2PortfolioReport.DropDownItems.Add(toolstripItem);
                }
            }
        }

        private void LoadToolBarImage()
        {
            // Images are assigned at load time rather than in the designer.
            barBtnOpen.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Open;
            barBtnSave.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Save;
            barBtnApply.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_ApplyToTU;
            barBtnApplyUnitChart.ImageOptions.Image = BriviVik.Common.Resources.ApplyTO;
            barBtnStrategyProfitRpt.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_OpenProfitReport;
            barBtnTableChart.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Chart_Table;
            barBtnLineChart.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Chart_Line;
            barBtnBarChart.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Chart_Bar;
            barBtnAreaChart.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Chart_Area;
            barBtnProgramFilter.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Filter;
            barBtnClear.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Clear;
        }

        private void HandleRefreshOptimizeColumns(int oldoptimizecolumnscount, int oldtargetcolcount)
        {
            // Old parameter columns sit right after the sequence column. Removing index 1
            // repeatedly takes them out one by one, because each removal moves the next one into
            // index 1.
            for (; oldoptimizecolumnscount > 0; oldoptimizecolumnscount--)
            {
                mainView.Columns.RemoveAt(1);
            }
            // Old extra target columns sit at the end, so they are removed from the end. Both
            // counts must match what the previous call added, or other columns would be removed
            // instead.
            for (; oldtargetcolcount > 0; oldtargetcolcount--)
            {
                mainView.Columns.RemoveAt(mainView.Columns.Count - 1);
            }
            var _ViewModel = ControlModel;
            int visibleindex = 1;
            // Parameter cells use the model's digit count; an OptimizeColDigit of 2 gives "N2".
            var strdigitformat = string.Format("N{0}", _ViewModel.OptimizeColDigit);
            foreach (var kvp in _ViewModel.OptimizeColumns)
            {
                // Each entry's Value becomes the field name and its Key becomes the caption.
                var col = this.CreateColumn(kvp.Value, kvp.Key, visibleindex, 80);
                col.DisplayFormat.FormatString = strdigitformat;
                col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                // The first five parameter columns (visible indexes 1 to 5) are fixed to the left
                // next to the sequence column. With seven parameters, the sixth and seventh scroll
                // with the metric columns.
                if (visibleindex < 6)
                {
                    col.Fixed = FixedStyle.Left;
                }
                mainView.Columns.Insert(visibleindex++, col);
            }
            // Extra target columns start after every existing column, including the nine columns
            // from m_NCols.
            visibleindex = mainView.Columns.Count;
            foreach (var kvp in _ViewModel.ExTargetColumns)
            {
                var col = this.CreateColumn(kvp.Value, kvp.Key, visibleindex++, 80);
                mainView.Columns.Add(col);
            }
        }

        public override void Cleanup()
        {
            // Repeated calls return at once; m_unload also silences late status callbacks.
            if (m_unload)
            {
                return;
            }
            m_unload = true;
            base.Cleanup();
            // The steps run in this order: the binding source is released, the timer and grid
            // handlers are detached, the model callbacks are cleared, and only then is the model
            // reference dropped.
            m_bsVM.Dispose();
            this.RemoveControlEventHandler();
            this.DisposeView();
            this.ControlModel = null;
            // A full garbage collection is requested on a thread-pool thread, so the UI thread
            // does not wait for it.
            Task.Run(() => { GC.Collect(); });            
        }

        #region IWorkspacePart 成员

        public bool WorkspaceIsChanged
        {
            // Never reports a change, returns an empty setting and ignores save and load, so this
            // view adds nothing to a saved workspace.
            get { return false; }
        }

        public string GetWorkspaceSetting(string workspaceName)
        {
            return string.Empty;
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
        }

        #endregion       

        #region ToolBar按钮事件
        /// <summary>
        /// Like the other toolbar handlers, this does nothing once Cleanup has cleared the model
        /// and otherwise runs the matching view-model command.
        /// </summary>
        private void barBtnOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.OpenOptimizeReportCommand.Execute(null);
        }

        private void barBtnSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.SaveCommand.Execute(null);
        }

        private void barBtnApply_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // The focused grid row is the one to apply; the context-menu Apply item passes the
            // same row.
            ControlModel.ApplyCommand.Execute(mainView.GetFocusedRow());
        }

        private void barBtnStrategyProfitRpt_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.StrategyProfitRptCommand.Execute(mainView.GetFocusedRow());
        }

        private void barBtnTableChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // The table command changes no visibility here; the grid and chart panels follow the
            // view model through their bindings.
            ControlModel.TableChartCommand.Execute(null);
        }

        private void barBtnLineChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // The chart data is rebuilt from the selected cells before the command runs. The panel
            // visibility is then read back from the model, and the view is switched to a line
            // chart.
            CreateChartData();
            ControlModel.LineChartCommand.Execute(null);
            tlpChart.Visible = ControlModel.RptChartVisible;
            chartTitle.Text = "折线图";
            chartBar.SeriesTemplate.ChangeView(DevExpress.XtraCharts.ViewType.Line);
        }

        private void barBtnAreaChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // The area and bar buttons switch the series view first and rebuild the data
            // afterwards; the chart refreshes from the same list either way.
            ControlModel.AreaChartCommand.Execute(null);
            tlpChart.Visible = ControlModel.RptChartVisible;
            chartTitle.Text = "面积图";
            chartBar.SeriesTemplate.ChangeView(DevExpress.XtraCharts.ViewType.Area);
            CreateChartData();
        }

        private void barBtnBarChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.BarChartCommand.Execute(null);
            tlpChart.Visible = ControlModel.RptChartVisible;
            chartTitle.Text = "柱状图";
            chartBar.SeriesTemplate.ChangeView(DevExpress.XtraCharts.ViewType.Bar);
            CreateChartData();
        }

        private void barBtnProgramFilter_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.ProgramFilterCommand.Execute(null);
        }

        private void barBtnClear_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.ClearCommand.Execute(null);
        }

        private void barBtnClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // Closing goes through the model's CloseCommand instead of removing the document
            // directly.
            ControlModel.CloseCommand.Execute(null);
        }

        private void barBtnSetWeight_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // The weight button's visibility follows SetWeightVisibility through its binding in
            // BindData.
            ControlModel.SetWeightCommand.Execute(null);
        }

        private void barBtnCreateReport_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // Runs the model's create-report command; the toolbar item is captioned as
            // recalculation.
            ControlModel.CreateReportCommand.Execute(null);
        }
        #endregion

        #region mainView

        /// <summary>
        /// Turns each selected cell into one chart point. The series is the column caption, the x
        /// title is the row's parameter values, and the y value is the cell's number. Selection is
        /// per cell, so selecting two metric columns over three rows gives two series of three
        /// points.
        /// </summary>
        /// <summary>
        /// The chart draws listSeriesData: one series per column caption, the parameter set as argument.
        /// </summary>
        private void CreateChart()
        {
            // A series is generated for each distinct SeriesName in listSeriesData. Its arguments
            // come from XTitle and its values from CellValue.
            chartTitle.Text = "折线图";
            chartBar.Titles.Add(chartTitle);
            chartBar.SeriesDataMember = nameof(RptChartSeriesData.SeriesName);
            chartBar.SeriesTemplate.ArgumentDataMember = nameof(RptChartSeriesData.XTitle);
            chartBar.SeriesTemplate.ValueDataMembers.AddRange(new[] { nameof(RptChartSeriesData.CellValue) });
            chartBar.SeriesTemplate.ChangeView(CurrentViewType);
            // The chart holds on to this list instance; CreateChartData refills it in place.
            chartBar.DataSource = listSeriesData;
        }

        private void CreateChartData()
        {
            // Works cell by cell, which is possible because the view uses cell selection mode.
            var arrCells = mainView.GetSelectedCells();
            GridView gridView = mainView; //主视图

            // Maps a row handle to that row's parameter title, so each row's title is built only
            // once however many of its cells are selected.
            Dictionary<int, string> dRow = new Dictionary<int, string>();
            var parserdDatas = new List<RptChartSeriesData>();
            foreach (var cell in arrCells)
            {
                var columnCap = cell.Column.Caption;
                // Cells in the columns captioned group name or strategy unit are text labels, not
                // metrics, so they are skipped.
                if (columnCap == "组名" || columnCap == "策略单元") continue;
                string title;
                if (dRow.ContainsKey(cell.RowHandle))
                {
                    title = dRow[cell.RowHandle];
                }
                else
                {
                    // Starts at column 1 because parameter columns follow the sequence column, one
                    // for each OptimizeColumns entry.
                    int i = 1;
                    var xTitles = new List<string>();
                    foreach (var optimizecol in ControlModel.OptimizeColumns)
                    {
                        // "as double?" gives null for values that are not doubles. Parameters 10
                        // and 20 produce "(10,20)"; a missing value shows as "-".
                        var paramValue = mainView.GetRowCellValue(cell.RowHandle, gridView.Columns[i++]) as double?;
                        xTitles.Add(paramValue.HasValue ? paramValue.ToString() : "-");
                    }

                    title = $"({string.Join(",", xTitles)})";
                    dRow.Add(cell.RowHandle, title);
                }
                // The cell becomes a number: doubles are rounded to 4 places, ints are converted,
                // and strings are parsed, trying again with every '*' removed. Any other value
                // stays 0, and a string that still fails to parse also gives 0.
                var cellValue = .0;
                var cellObj = mainView.GetRowCellValue(cell.RowHandle, cell.Column);
                if (cellObj is double)
                {
                    cellValue = Math.Round((double)cellObj, 4);
                }
                else if (cellObj is int)
                {
                    cellValue = (int)cellObj;
                }
                else if (cellObj is string)
                {
                    var cellText = (string)cellObj;
                    if (!double.TryParse(cellText, out cellValue))
                    {
                        // "12.5*" fails the first parse and then gives 12.5.
                        cellText = cellText.Replace("*", "");
                        double.TryParse(cellText, out cellValue);
                    }
                }
                var seriesData = new RptChartSeriesData { CellValue = cellValue, XTitle = title, SeriesName = columnCap };
                parserdDatas.Add(seriesData);
            }

            // The list is replaced in place before RefreshData, so the chart shows only the
            // current selection.
            listSeriesData.Clear();
            listSeriesData.AddRange(parserdDatas);
            chartBar.RefreshData();
        }

        #endregion

        #region 控件事件

        private void tsmiOpen_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // The context-menu items below repeat the toolbar actions, with the same null check
            // and the same command.
            this.ControlModel.OpenOptimizeReportCommand.Execute(null);
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            this.ControlModel.SaveCommand.Execute(null);
        }

        private void tsmiApply_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            this.ControlModel.ApplyCommand.Execute(mainView.GetFocusedRow());
        }

        private void tsmiExportTradeUnit_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // Exports the data rows that have selected cells; with cell selection, GetSelectedRows
            // returns those rows' handles.
            this.ControlModel.ExportTradeUnitCommand.Execute(mainView.GetSelectedRows().Select(c => mainView.GetRow(c)).ToList());
        }

        private void tsmiStrategyProfitRpt_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.StrategyProfitRptCommand.Execute(mainView.GetFocusedRow());
        }

        private void tsmiMultiProfitRpt_Click(object sender, EventArgs e)
        {
            // The null-conditional call does nothing after Cleanup, and the selected rows are sent
            // together for one combined report.
            this.ControlModel?.MultiProfitRptCommand.Execute(mainView.GetSelectedRows().Select(c => mainView.GetRow(c)).ToList());
        }
        private void tsmiProgramFilter_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.ProgramFilterCommand.Execute(null);
        }

        private void tsmiClear_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.ClearCommand.Execute(null);
        }

        private void tsmiClose_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.CloseCommand.Execute(null);
        }

        private void btnCancelProcess_Click(object sender, EventArgs e)
        {
            // Cancels the running optimization through the model; this button is on the progress
            // panel.
            this.ControlModel.CancelCommand.Execute(null);
        }

        private void cmSpace_Opening(object sender, CancelEventArgs e)
        {
            // Each time the menu opens, the multi-report item follows MultiCmdVisible, and adding
            // to portfolio analysis is offered only for Normal reports.
            tsmiMultiProfitRpt.Visible = ControlModel.MultiCmdVisible;
            tsAdd2PortfolioReport.Visible = ControlModel.eReportType == EReportType.Normal;
        }
        #endregion

        #region 设置默认值
        private void btnSaveAsDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Runs the model's save-as-default command for the current settings.
            this.ControlModel.SaveAsDefaultCommand.Execute(null);
        }

        #endregion
        #region 应用到图表和策略单元
        private void barBtnApplyUnitChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // Applies the focused row's parameters through ApplyUnitChartCommand; the context-menu
            // item below does the same.
            ControlModel.ApplyUnitChartCommand.Execute(mainView.GetFocusedRow());
        }

        private void tsmiApplyUnitChart_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.ApplyUnitChartCommand.Execute(mainView.GetFocusedRow());
        }
        #endregion

        private void barBtnCustomCols_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the custom-column editor as a dialog, initialized from the model's CalcSetting
            // and owned by the form that hosts this control. The dialog is shown through the
            // module service from the service locator, with the editor's size and a custom-field
            // title.
            var bianji = new OptimizeCustomColUC();
            bianji.ViewModel.Init(ControlModel.CalcSetting);
            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>()
                .DialogUserControl(bianji, new FormOptions("自定义字段", bianji.Size, true, FindForm()));
  
        }


    }
}
