/*
 * Shows a strategy performance report in three tabs: a net value chart with strategy, benchmark
 * and alpha lines, a trade profit chart, and a statistics table. SetData passes the report to the
 * view model asynchronously. LoadData then merges the view model's three series by time key, feeds
 * both charts, records tooltip data and refreshes the table. Selecting a statistics region on the
 * profit chart calls GetStatisticsInfo, which stores the bar range in the view model and rebuilds
 * the table. Release closes the nested exporter, unhooks the chart handlers and clears the view
 * model.
 */
namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Drawing;
    using SELREREX.TradeChart;
    using SELREREX.TradeChart.Common;
    using DevExpress.Mvvm;
    using ZenleTec.Modules.Rpt.Views.StrategyProfit.ChartAnalysis;

    /// <summary>
    /// Charts, table, binding and exporter are created only outside design mode. In design mode
    /// only the designer controls exist, so members that touch valueChart, profitChart or
    /// PdfExporter assume a runtime instance.
    /// </summary>
    public class ChartAnalysisUC : UserControl, IStrategyProfitPage
    {
        private ChartAnalysisTableUC chartAnalysisTableUC;
        private ChartUC valueChart;
        private ChartUC profitChart;
        /// <summary>
        /// These names are set once in InitValueChart. LoadData uses them to write the benchmark
        /// and alpha points and to toggle their legends.
        /// </summary>
        private string benchNetValueShapeName;
        private string alphaNetValueShapeName;
        /// <summary>
        /// Holds the last report given to SetData. It is compared by reference so the same report
        /// is not reloaded, and it is cleared in Release.
        /// </summary>
        private torsafen.CNativePerformReport PerformReport;

        public ChartAnalysisViewModel ViewModel { get; private set; }
        public ChartAnalysisUC()
        {
            InitializeComponent();
            // Tag and ViewModel refer to the same view model instance.
            Tag = ViewModel = new ChartAnalysisViewModel();
            if (!DesignMode)
            {
                InitSubItems();
                // LoadData only reads the view model's lists, so invoking ReloadAction redraws
                // both charts and the table from the current view model state.
                ViewModel.ReloadAction = LoadData;
                // The exporter keeps a reference to this control until Release calls its Close.
                PdfExporter = new PdfExporter_(this);
            }
            ControlAppearance.ControlAutoSize(this, false, false, true, false);
        }

        private void InitSubItems()
        {
            // Both charts must exist before the tab pages receive them below; these two calls fill
            // the fields that InitSubItems then adds.
            InitValueChart();
            InitProfitChart();

            chartAnalysisTableUC = new ChartAnalysisTableUC();

            // The table sits in an auto-scrolling panel so a tall table can scroll inside its tab
            // page.
            var panel = new LanroVik.PanelEx()
            {
                EnableDirectMouseWheel = true,
                AutoScroll = true,
                Dock = DockStyle.Top,
                Location = new Point(0, 0),
                Name = "panelEx",
                Size = new Size(1040, 740),
                TabIndex = 1,
            };
            // Layout stays suspended on every container until all charts and the panel are added,
            // so each lays out once.
            pageAnalysisTable.SuspendLayout();
            pageProfitChart.SuspendLayout();
            pageValueChart.SuspendLayout();
            panel.SuspendLayout();
            // The table is added to the panel, and the panel, not the table, goes on the analysis
            // tab page.
            panel.Controls.Add(chartAnalysisTableUC);


            pageAnalysisTable.Controls.Add(panel);
            pageProfitChart.Controls.Add(profitChart);
            pageValueChart.Controls.Add(valueChart);

            panel.ResumeLayout();
            pageValueChart.ResumeLayout();
            pageProfitChart.ResumeLayout();
            pageAnalysisTable.ResumeLayout();

            // The text box is disabled and read-only, so only view model changes reach it through
            // this binding.
            txtChartBaseGoods.DataBindings.Add("Text", ViewModel, nameof(ViewModel.ChartBaseGoods), false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void InitValueChart()
        {
            // Returns early so a second call does not create another chart or duplicate shapes.
            if (valueChart != null) return;
            // InitChart sets up the strategy net value as MainShape, and the benchmark and alpha
            // lines are added after it, so valueChart carries three series.
            InitChart(out valueChart, "净值曲线图", "策略净值", "时间", "净值", Color.FromArgb(200, 60, 60));
            InitBenchNetValueShape();
            InitAlphaNetValueShape();

            void InitBenchNetValueShape()
            {
                // The name is kept in a field so LoadData and the legend toggling can address this
                // shape later.
                benchNetValueShapeName = "BenchNetValueList";
                var shapeColor = Color.FromArgb(0, 90, 181);
                valueChart.AddShape(ShapeType.Line, benchNetValueShapeName, false);
                valueChart.SetShapeTitle("基准净值", benchNetValueShapeName);
                valueChart.SetColor(shapeColor, shapeColor, benchNetValueShapeName);
            }

            void InitAlphaNetValueShape()
            {
                alphaNetValueShapeName = "AlphaNetValueList";
                var shapeColor = Color.FromArgb(0, 88, 48);
                valueChart.AddShape(ShapeType.Line, alphaNetValueShapeName, false);
                valueChart.SetShapeTitle("alpha净值", alphaNetValueShapeName);
                valueChart.SetColor(shapeColor, shapeColor, alphaNetValueShapeName);
            }
        }

        private void InitProfitChart()
        {
            // Like InitValueChart, this returns early so a second call does not create another
            // chart.
            if (profitChart != null) return;
            var title = "交易盈亏曲线图";
            // The chart and its only series share one title. showLegend false hides the legend and
            // makes InitChart set a DPI-scaled SpacePixel.
            InitChart(out profitChart, title, title, "时间", "交易盈亏", Color.FromArgb(200, 60, 60), showLegend: false);
            // Only one statistics region can exist on the profit chart at a time.
            profitChart.MainChartDiv.MaxRegionStatistics = 1;
            // The chart calls back here when a statistics region is selected, so the report table
            // can follow the region.
            profitChart.Chart.GetStatisticsInfo = GetStatisticsInfo;
            profitChart.Chart.PlotFactory.PlotRegionStatisticsTextColor = Color.Black;
            // The tooltip tells the user that right-dragging selects a statistics region, and that
            // a selected region edge can be dragged or deleted with the Delete key.
            toolTip.SetToolTip(profitChart.Chart, "提示：鼠标右键可拖选统计区域\r\n点击统计区域边线选中后可调整范围或按Delete键删除");
        }

        /// <summary>
        /// The primary series is always named "MainShape"; UpdateData in LoadData writes to that
        /// name.
        /// </summary>
        private void InitChart(out ChartUC chartUC, string chartTitle, string shpaeTitle, string xTitle, string yTitle, Color shapeColor, bool showLegend = true)
        {
            // Dock Fill below sizes the chart to its tab page, so the 500 pixel height set here
            // only applies before docking takes effect.
            chartUC = new ChartUC(ShapeType.Line) { Size = new Size(0, 500) };
            chartUC.Dock = DockStyle.Fill;
            chartUC.Margin = new Padding(10, 5, 100, 0);
            // The X axis uses a numeric scale, so LoadData plots points against the long time keys
            // it passes.
            chartUC.SetShapeXType(SELREREX.TradeChart.Enums.XScaleType.Number, "", "");
            chartUC.SetChartTitle(new TitleItem(chartTitle), 50);
            chartUC.SetShapeTitle(shpaeTitle, "MainShape");
            chartUC.SetXScaleTitle(xTitle, yTitle, "MainShape");
            chartUC.SetColor(shapeColor, shapeColor, "MainShape");
            // Both charts take tooltip text from the view model's stage profit data.
            chartUC.SetActionGetToolInfo((shapeIndex, index, value) => ViewModel.GetStageProfitToolInfo(shapeIndex, index, value));

            chartUC.Chart.RightLegendWidth = 80;
            chartUC.Chart.ShowLegend = showLegend;
            chartUC.Chart.LegendLayout.ShowLegendCheck = showLegend;
            chartUC.Chart.ShowMaxMinBox = true;
            // Every handler added here is removed again in ClearChart. Adding a handler here means
            // adding its removal there too.
            chartUC.Chart.TradeChartZoomChanged += Chart_TradeChartZoomChanged;
            chartUC.Chart.MouseEnter += Chart_MouseEnter;
            chartUC.Chart.MouseLeave += Chart_MouseLeave;
            // Without a legend, SpacePixel is set to 20 pixels scaled by DPI.
            if (!showLegend)
            {
                chartUC.Chart.SpacePixel = (int)CyvaNix.Common.Win32Helper.DpiW(20);
            }

        }

        /// <summary>
        /// Unhooks the handlers and the statistics callback set in InitChart and InitProfitChart,
        /// so the chart no longer calls into this control.
        /// </summary>
        private void ClearChart(ChartUC chartUC)
        {
            // A chart that was never created, as in design mode, is skipped.
            if (chartUC == null) return;

            chartUC.Chart.TradeChartZoomChanged -= Chart_TradeChartZoomChanged;
            chartUC.Chart.MouseEnter -= Chart_MouseEnter;
            chartUC.Chart.MouseLeave -= Chart_MouseLeave;

            chartUC.Chart.GetStatisticsInfo = null;
        }
        private void Chart_MouseEnter(object sender, EventArgs e)
        {
            HandleMouseWheel(false);
        }

        private void Chart_MouseLeave(object sender, EventArgs e)
        {
            HandleMouseWheel(true);
        }

        private void HandleMouseWheel(bool isEnable)
        {
        }

        private void Chart_TradeChartZoomChanged(object sender, TradeChartZoomChangedEventArgs e)
        {
        }

        /// <summary>
        /// The profit chart calls this with the start and end indexes of the selected region and
        /// draws the returned text for that region.
        /// </summary>
        private string GetStatisticsInfo(int startIndex, int endIndex)
        {
            // The table is rebuilt only when the range changes. For example, 10 to 50 returns
            // "区域统计", a newline, then "交易Bar：10 - 50".
            if (ViewModel.BeginBar != startIndex || ViewModel.EndBar != endIndex)
            {
                // The view model's range is updated first, and then GetReportTableData rebuilds
                // the table from ViewModel.GetReportTableData.
                ViewModel.BeginBar = startIndex;
                ViewModel.EndBar = endIndex;
                GetReportTableData();
            }
            return string.Format("区域统计{0}交易Bar：{1} - {2}", Environment.NewLine, startIndex, endIndex);
        }

        #region 图分析页面报表统计
        /// <summary>
        /// 获取回测统计表数据
        /// </summary>
        private void GetReportTableData()
        {
            // The table is null until InitSubItems runs, so in design mode this does nothing.
            if (chartAnalysisTableUC != null)
                chartAnalysisTableUC.ReportDataInfo = ViewModel.GetReportTableData();
        }

        #endregion

        /// <summary>
        /// The returned task completes after the view model has loaded the report and, on success,
        /// after the charts and table are redrawn.
        /// </summary>
        public async Task SetData(torsafen.CNativePerformReport performReport)
        {
            // Passing the report already held skips reloading, but the status text is still
            // refreshed.
            if (!ReferenceEquals(performReport, PerformReport))
            {
                // The field is set before the await. A second call with the same report during
                // loading is therefore skipped, and only its status refresh runs.
                PerformReport = performReport;
                // A null report skips the loading text and the disabling, but it is still passed
                // to the view model. Release uses this path to clear the view model.
                if (performReport != null)
                {
                    RefreshLoadStatuInfoAction?.Invoke(this, "图表分析-加载中...");
                    // The page stays disabled until ViewModel.SetData returns true. If it returns
                    // false, the page stays disabled.
                    Enabled = false;
                }
                if (await ViewModel.SetData(performReport))
                {
                    // LoadData runs only after the await, once the view model holds the new lists.
                    LoadData();
                    Enabled = true;
                }
            }
            // The status is empty when the page is enabled and shows the loading text otherwise.
            RefreshLoadStatuInfoAction?.Invoke(this, Enabled ? string.Empty : "图表分析-加载中...");
        }

        private void LoadData()
        {
            // The charts are refilled before the table is refreshed. Both read the view model
            // independently.
            UpdateChartData();
            GetReportTableData();

            void UpdateChartData()
            {
                // Both charts are cleared first, so a reload replaces their points instead of
                // appending to them.
                valueChart.ClearData();
                profitChart.ClearData();

                // Merges the three series into one entry per time key, so points that share a time
                // land on the same entry. A repeated time inside one list keeps its last item.
                var tempData = new Dictionary<long, ChartAnalysisDataItem>();
                foreach (var item in ViewModel.ProfitCurveList)
                {
                    // Profit curve points are keyed by nTime, while benchmark and alpha points are
                    // keyed by dTime. All three must use the same time scale to merge.
                    var key = item.nTime;
                    // An entry stored with a null value fails this check and is replaced by a new
                    // item holding only the current series.
                    if (tempData.ContainsKey(key) && tempData[key] != null)
                    {
                        tempData[key].ProfitCurve = item;
                    }
                    else
                    {
                        tempData[key] = new ChartAnalysisDataItem { ProfitCurve = item };
                    }
                }
                var benchNetValueList = ViewModel.BenchNetValueList;
                foreach (var item in benchNetValueList)
                {
                    var key = item.dTime;
                    if (tempData.ContainsKey(key) && tempData[key] != null)
                    {
                        tempData[key].BenchNetValue = item;
                    }
                    else
                    {
                        tempData[key] = new ChartAnalysisDataItem { BenchNetValue = item };
                    }
                }
                var alphaNetValueList = ViewModel.AlphaNetValueList;
                foreach (var item in alphaNetValueList)
                {
                    var key = item.dTime;
                    if (tempData.ContainsKey(key) && tempData[key] != null)
                    {
                        tempData[key].AlphaNetValue = item;
                    }
                    else
                    {
                        tempData[key] = new ChartAnalysisDataItem { AlphaNetValue = item };
                    }
                }

                // Keys are sorted ascending so every shape gets its points in time order.
                var keyList = tempData.Keys.OrderBy(x => x);
                // For example, profit points at times 1 and 3 and a benchmark point at time 2 give
                // keys 1, 2 and 3. Key 2 adds only a benchmark point and a tooltip entry.
                foreach (var item in keyList)
                {
                    // Net value and total profit are plotted only at times that have a profit
                    // curve point.
                    if (tempData[item].ProfitCurve != null)
                    {
                        // On valueChart, MainShape takes the strategy net value; on profitChart,
                        // it takes the total profit.
                        valueChart.UpdateData(item, tempData[item].ProfitCurve.dNetValue, "", "MainShape");
                        profitChart.UpdateData(item, tempData[item].ProfitCurve.dTotalProfit, "", "MainShape");
                    }
                    if (tempData[item].BenchNetValue != null)
                    {
                        valueChart.UpdateData(item, tempData[item].BenchNetValue.dNetValue, string.Empty, benchNetValueShapeName);
                    }
                    if (tempData[item].AlphaNetValue != null)
                    {
                        valueChart.UpdateData(item, tempData[item].AlphaNetValue.dNetValue, string.Empty, alphaNetValueShapeName);
                    }
                    // Tooltip data is recorded for every time key, including keys with only
                    // benchmark or alpha values.
                    ViewModel.UpdateToolTipData(item, tempData[item]);
                }

                //  调整基准净值显示与否
                var benchShape = valueChart.Chart.GetShape(benchNetValueShapeName);
                // The benchmark legend is shown only when there is benchmark data.
                if (benchShape != null)
                    benchShape.ShowLegend = benchNetValueList.Count > 0;
                //  调整alpha净值显示与否
                var alphaShape = valueChart.Chart.GetShape(alphaNetValueShapeName);
                // The alpha legend is shown only when there is alpha data.
                if (alphaShape != null)
                    alphaShape.ShowLegend = alphaNetValueList.Count > 0;

                valueChart.RefreshGraph(true);
                profitChart.RefreshGraph(false);
            }
        }

        private void btnSetChartBaseGoods_Click(object sender, EventArgs e)
        {
            // Changes to ChartBaseGoods reach txtChartBaseGoods through the binding added in
            // InitSubItems.
            ViewModel.SetChartBaseGoods();
        }
        private void btnRemoveChartBaseGoods_Click(object sender, EventArgs e)
        {
            // A cleared value reaches the text box through the same binding.
            ViewModel.ClearChartBaseGoods();
        }

        #region Release
        /// <summary>
        /// The host supplies this callback, which receives this page and a status text. SetData
        /// passes either the loading text or an empty string.
        /// </summary>
        public Action<IStrategyProfitPage, string> RefreshLoadStatuInfoAction { get; set; }

        /// <summary>
        /// This is null in design mode and after Release.
        /// </summary>
        public IExportPdf PdfExporter { get; private set; }
        public void Release()
        {
            // Close drops the exporter's reference to this control before the chart handlers are
            // removed.
            PdfExporter.Close();
            // PdfExporter.Close is called without a null check, so Release expects a runtime
            // instance and a single call.
            PdfExporter = null;
            RefreshLoadStatuInfoAction = null;
            ClearChart(valueChart);
            ClearChart(profitChart);
            // With the field cleared, a later SetData with any non-null report is treated as new.
            PerformReport = null;
            // Waits at most 80 ms for the view model to clear, then returns whether or not it has
            // finished.
            ViewModel.SetData(null).Wait(80);
        }

        /// <summary>
        /// Reads the charts and the table through host. After Close, host is null, so DoAsync must
        /// not run.
        /// </summary>
        class PdfExporter_ : IExportPdf
        {
            /// <summary>
            /// This is set in the constructor and set to null by Close. The three chart and table
            /// properties below read through it.
            /// </summary>
            ChartAnalysisUC host;
            /// <summary>
            /// Exporting is enabled by default. Unchecking it makes DoAsync return without
            /// exporting.
            /// </summary>
            public RootOptions RootOptions { get; } = new RootOptions("图表分析") { Checked = true };
            const string name = "图表分析";
            /// <summary>
            /// These read the host's fields at export time, so they return whatever the control
            /// holds when DoAsync runs.
            /// </summary>
            ChartAnalysisTableUC chartAnalysisTableUC => host.chartAnalysisTableUC;
            ChartUC valueChart => host.valueChart;
            ChartUC profitChart => host.profitChart;
            public PdfExporter_(ChartAnalysisUC host)
            {
                this.host = host;
            }
            public string Name => name;
            /// <summary>
            /// Can is always true and CanCsv always false.
            /// </summary>
            public bool Can => true;
            public bool CanCsv => false;
            /// <summary>
            /// The CSV options share the same object as the PDF options.
            /// </summary>
            public RootOptions CsvRootOptions => RootOptions;
            public async Task DoAsync(DevExpress.XtraRichEdit.API.Native.Document document, DocInfo docInfo)
            {
                // Cancellation is checked before each export step. The progress weights 0.3 + 0.4
                // + 0.3 add up to 1.0 for this page.
                docInfo.ThrowIfCancellationRequested();
                // An unchecked page returns before any payload is reported, so none of this page's
                // 1.0 weight is completed.
                if (!RootOptions.Checked) return;

                docInfo.ThrowIfCancellationRequested();
                // The value chart, the profit chart and then the table are written into the same
                // document in this order. Each step is awaited before the next begins.
                await valueChart.ExportToAsync(document, docInfo.Token);
                docInfo.CompletePayload(Name, 0.3, Name);

                docInfo.ThrowIfCancellationRequested();
                await profitChart.ExportToAsync(document, docInfo.Token);
                docInfo.CompletePayload(Name, 0.4, Name);

                docInfo.ThrowIfCancellationRequested();
                await chartAnalysisTableUC.ExportToAsync(document, docInfo.Token);
                docInfo.CompletePayload(Name, 0.3, Name);
            }
            public async Task DoCsvAsync(string csvFileName, DocInfo docInfo)
            {
            }
            public void Close()
            {
                // Release calls this before it unhooks the chart handlers.
                host = null;
            }
        }
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private TableLayoutPanel tlpSettingFirst;
        private Button btnRemoveChartBaseGoods;
        private Button btnSetChartBaseGoods;
        private TextBox txtChartBaseGoods;
        private Label label3;
        private DevExpress.XtraTab.XtraTabControl tcPages;
        private DevExpress.XtraTab.XtraTabPage pageProfitChart;
        private DevExpress.XtraTab.XtraTabPage pageValueChart;
        private DevExpress.XtraTab.XtraTabPage pageAnalysisTable;

        /// <summary>
        /// Disposing components also disposes toolTip. The charts, panel and table are children of
        /// the tab pages and are disposed by base.Dispose with the other child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a settings row docked at the top and the tab control that fills the rest. The tab
        /// pages start empty, and InitSubItems adds their content at runtime.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpSettingFirst = new TableLayoutPanel();
            this.btnRemoveChartBaseGoods = new Button();
            this.btnSetChartBaseGoods = new Button();
            this.txtChartBaseGoods = new TextBox();
            this.label3 = new Label();
            this.toolTip = new ToolTip(this.components);
            this.tcPages = new DevExpress.XtraTab.XtraTabControl();
            this.pageAnalysisTable = new DevExpress.XtraTab.XtraTabPage();
            this.pageProfitChart = new DevExpress.XtraTab.XtraTabPage();
            this.pageValueChart = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.tcPages)).BeginInit();
            this.tlpSettingFirst.SuspendLayout();
            this.tcPages.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpSettingFirst
            // 
            this.tlpSettingFirst.ColumnCount = 6;
            this.tlpSettingFirst.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpSettingFirst.ColumnStyles.Add(new ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpSettingFirst.Controls.Add(this.btnRemoveChartBaseGoods, 4, 0);
            this.tlpSettingFirst.Controls.Add(this.btnSetChartBaseGoods, 3, 0);
            this.tlpSettingFirst.Controls.Add(this.txtChartBaseGoods, 2, 0);
            this.tlpSettingFirst.Controls.Add(this.label3, 1, 0);
            this.tlpSettingFirst.Dock = DockStyle.Top;
            this.tlpSettingFirst.Location = new Point(0, 0);
            this.tlpSettingFirst.Margin = new Padding(0);
            this.tlpSettingFirst.Name = "tlpSettingFirst";
            this.tlpSettingFirst.Padding = new Padding(0, 0, 100, 0);
            this.tlpSettingFirst.RowCount = 1;
            this.tlpSettingFirst.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpSettingFirst.Size = new Size(932, 30);
            this.tlpSettingFirst.TabIndex = 0;
            // 
            // btnRemoveChartBaseGoods
            // 
            this.btnRemoveChartBaseGoods.Location = new Point(528, 3);
            this.btnRemoveChartBaseGoods.Name = "btnRemoveChartBaseGoods";
            this.btnRemoveChartBaseGoods.Size = new Size(75, 23);
            this.btnRemoveChartBaseGoods.TabIndex = 7;
            this.btnRemoveChartBaseGoods.Text = "清除";
            this.btnRemoveChartBaseGoods.UseVisualStyleBackColor = true;
            this.btnRemoveChartBaseGoods.Click += new EventHandler(this.btnRemoveChartBaseGoods_Click);
            // 
            // btnSetChartBaseGoods
            // 
            this.btnSetChartBaseGoods.Location = new Point(447, 3);
            this.btnSetChartBaseGoods.Name = "btnSetChartBaseGoods";
            this.btnSetChartBaseGoods.Size = new Size(75, 23);
            this.btnSetChartBaseGoods.TabIndex = 6;
            this.btnSetChartBaseGoods.Text = "设置";
            this.btnSetChartBaseGoods.UseVisualStyleBackColor = true;
            this.btnSetChartBaseGoods.Click += new EventHandler(this.btnSetChartBaseGoods_Click);
            // 
            // txtChartBaseGoods
            // 
            this.txtChartBaseGoods.Enabled = false;
            this.txtChartBaseGoods.Location = new Point(341, 3);
            this.txtChartBaseGoods.Name = "txtChartBaseGoods";
            this.txtChartBaseGoods.ReadOnly = true;
            this.txtChartBaseGoods.Size = new Size(100, 21);
            this.txtChartBaseGoods.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(228, 8);
            this.label3.Margin = new Padding(3, 8, 3, 3);
            this.label3.Name = "label3";
            this.label3.Size = new Size(107, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "图表分析基准指数:";
            // 
            // tcPages
            // 
            this.tcPages.AppearancePage.HeaderActive.ForeColor = Color.CornflowerBlue;
            this.tcPages.AppearancePage.HeaderActive.Options.UseForeColor = true;
            this.tcPages.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tcPages.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tcPages.Dock = DockStyle.Fill;
            this.tcPages.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
            this.tcPages.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tcPages.Location = new Point(0, 0);
            this.tcPages.Margin = new Padding(5, 0, 0, 0);
            this.tcPages.Name = "tcPages";
            this.tcPages.SelectedTabPage = this.pageValueChart;
            this.tcPages.Size = new Size(762, 474);
            this.tcPages.TabIndex = 1;
            this.tcPages.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pageValueChart,
            this.pageProfitChart,
            this.pageAnalysisTable});
            // 
            // pageValueChart
            // 
            this.pageValueChart.Name = "pageValueChart";
            this.pageValueChart.Size = new Size(756, 445);
            this.pageValueChart.Text = "净值曲线图";
            // 
            // pageProfitChart
            // 
            this.pageProfitChart.Name = "pageProfitChart";
            this.pageProfitChart.Size = new Size(756, 445);
            this.pageProfitChart.Text = "盈亏曲线图";
            // 
            // pageAnalysisTable
            // 
            this.pageAnalysisTable.AutoScroll = true;
            this.pageAnalysisTable.Name = "pageAnalysisTable";
            this.pageAnalysisTable.Size = new Size(756, 445);
            this.pageAnalysisTable.Text = "统计报告";
            // 
            // ChartAnalysisUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Controls.Add(this.tcPages);
            this.Controls.Add(this.tlpSettingFirst);
            this.Name = "ChartAnalysisUC";
            this.Size = new Size(932, 500);
            ((System.ComponentModel.ISupportInitialize)(this.tcPages)).EndInit();
            this.tcPages.ResumeLayout(false);
            this.tlpSettingFirst.ResumeLayout(false);
            this.tlpSettingFirst.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
