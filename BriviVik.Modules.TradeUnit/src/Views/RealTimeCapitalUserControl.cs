/*
 * Shows a real-time capital curve chart, a summary grid of drawdown and day/week/month statistics,
 * and two checkbox filter lists, one for trade units and one for accounts, all fed from one
 * RealTimeCapitalUserControlModel. The constructor builds the chart, the filters and the grid
 * columns (run time only) and binds the grid to ViewModel.TargetList. It then starts a 50 ms
 * WinForms timer. Each tick, once OnLoad has set m_loaded, polls ViewModel.TryGetData and pushes
 * the result into the chart and the bottom status bar. Cleanup stops the timer before closing and
 * dropping the view model, and the workspace members serialize ViewModel.Config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.TradeUnit.Views.Chart;
using ZenleTec.Modules.Entities.Rpt;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views {
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
	public partial class RealTimeCapitalUserControl : BaseUserControl, ICleanup, IWorkspacePart {
		/// <summary>
		/// Created by the field initializer, so it already exists when the constructor wires the
		/// check models and the grid data source; Cleanup sets it to null, after which only
		/// WorkspaceIsChanged still tolerates it.
		/// </summary>
		public RealTimeCapitalUserControlModel ViewModel { get; set; } = new RealTimeCapitalUserControlModel();
		/// <summary>
		/// Built only outside design mode and hosted in plContent; Cleanup sets it to null.
		/// </summary>
		private RTimeChart rtimeChart;
		/// <summary>
		/// Account filter list, placed in the lower panel of scFilter; its checked items decide
		/// which investor curves the chart shows.
		/// </summary>
		private CheckBoxGridUC<TradingAccountCheckItem> ucAccount;
		/// <summary>
		/// Trade unit filter list, placed in the upper panel of scFilter.
		/// </summary>
		private CheckBoxGridUC<TradeUnitCheckItem> ucTradeUnit;

		/// <summary>
		/// A System.Windows.Forms timer, so Timer_Tick runs on the UI thread and may touch controls
		/// directly.
		/// </summary>
		private Timer timer;

		/// <summary>
		/// 是否卸载
		/// </summary>
		private bool m_unload;
		/// <summary>
		/// Set once by OnLoad; until then Timer_Tick does not call TryGetData, so no data is drawn
		/// before the control has loaded.
		/// </summary>
		private bool m_loaded;
		/// <summary>
		/// Raised when a batch arrives with clearData set and cleared after the next non-empty
		/// batch, so goods info is reloaded once per clear and only when there is data to draw.
		/// </summary>
		private bool m_needReadTradeUnit;

		public RealTimeCapitalUserControl() {
			InitializeComponent();

			// Works on a clone of ModuleItemConstant.RTimeChart rather than the constant itself;
			// SaveWorkspaceSetting later writes SettingsXml into this object.
			ModuleItemInfo = ModuleItemConstant.RTimeChart.Clone() as ModuleItem;

			// In the designer only the generated layout is shown; the chart, filters and summary
			// columns exist only at run time, while the timer below starts in both cases.
			if (!DesignMode) {
				rtimeChart = new RTimeChart() { Dock = DockStyle.Fill, Margin = new Padding(0) };

				InitAccountCheckUC();
				InitTradeUnitCheckUC();

				CreateSummaryColumns();

				// Layout is suspended while the three child controls are added and resumed with
				// PerformLayout, so each panel lays out once instead of once per added control.
				scFilter.Panel1.SuspendLayout();
				scFilter.Panel2.SuspendLayout();
				plContent.SuspendLayout();

				plContent.Controls.Add(rtimeChart);
				scFilter.Panel1.Controls.Add(ucTradeUnit);
				scFilter.Panel2.Controls.Add(ucAccount);

				scFilter.Panel1.ResumeLayout(false);
				scFilter.Panel2.ResumeLayout(false);
				scFilter.Panel1.PerformLayout();
				scFilter.Panel2.PerformLayout();

				plContent.ResumeLayout(false);
				plContent.PerformLayout();
			}

			// The handler stops the timer for the length of each run and restarts it in finally,
			// so the 50 ms wait always begins after the previous run has ended.
			timer = new Timer { Interval = 50 };
			timer.Tick += Timer_Tick;
			timer.Start();
		}

		/// <summary>
		/// Builds the account list with a single column bound to the Caption property and hooks its
		/// filter event to the chart.
		/// </summary>
		private void InitAccountCheckUC() {
			var colInfoList = new List<TBColumnInfo>() {
				new TBColumnInfo(){
					Caption = "账户ID",
					FieldName = nameof(ZenleTec.Modules.Entities.TradeUnit.NormalCheckItem.Caption),
					Width = 200
				},
			};

			ucAccount = new CheckBoxGridUC<TradingAccountCheckItem>(colInfoList, ViewModel.AccountCheckModel) {
				Dock = DockStyle.Fill,
				Margin = new Padding(0),
			};

			ViewModel.AccountCheckModel.OnFilter += AccountCheckModel_OnFilter;
		}

		/// <summary>
		/// On a change of account checks, the view model first recomputes target visibility, then
		/// the chart shows or hides each investor curve line according to the same CheckItems.
		/// </summary>
		private void AccountCheckModel_OnFilter(object sender, EventArgs e) {
			ViewModel.RefreshTargetVisible();
			rtimeChart.ShowHideInvestorCurveLine(ViewModel.AccountCheckModel.CheckItems);
		}

		/// <summary>
		/// Builds the trade unit list with two columns, unit caption and goods info, over
		/// ViewModel.TradeUnitCheckModel.
		/// </summary>
		private void InitTradeUnitCheckUC() {
			var colInfoList = new List<TBColumnInfo>() {
				new TBColumnInfo(){
					Caption = "策略单元",
					FieldName = nameof(TradeUnitCheckItem.Caption),
					Width = 200
				},
				new TBColumnInfo(){
					Caption = "商品信息",
					FieldName = nameof(TradeUnitCheckItem.GoodsInfo),
					Width=100
				},
			};

			ucTradeUnit = new CheckBoxGridUC<TradeUnitCheckItem>(colInfoList, ViewModel.TradeUnitCheckModel) {
				Dock = DockStyle.Fill,
				Margin = new Padding(0),
			};

			ViewModel.TradeUnitCheckModel.OnFilter += TradeUnitCheckModel_OnFilter;
		}

		/// <summary>
		/// A trade unit filter change only asks the view model to refresh its trade units; the
		/// chart is updated later through the data that Timer_Tick reads.
		/// </summary>
		private void TradeUnitCheckModel_OnFilter(object sender, EventArgs e) {
			ViewModel.RefreshTradeUnits();
		}

		/// <summary>
		/// 初始化汇总数据控件
		/// </summary>
		private void CreateSummaryColumns() {
			// Incremented after each column, giving visible indexes 0, 1, 2 and so on, so list
			// order is display order.
			var cnt = 0;

			var gridColumns = new List<GridColumn>();

			// Kept in a variable because it becomes the grid's default ascending sort column
			// below.
			var capitalColumn = DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.TradeId), "资金帐户", cnt++, 180, false, DevExpress.Utils.HorzAlignment.Near);
			gridColumns.Add(capitalColumn);

			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.curHighPoint), "相对高点", cnt++, 80, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.curHighPointTime), "相对高点时间", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Near));
			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.curLowPoint), "相对低点", cnt++, 80, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.curLowPointTime), "相对低点时间", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Near));

			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.maxHighPoint), "最大回撤高点", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.maxHighPointTime), "最大回撤高点时间", cnt++, 140, false, DevExpress.Utils.HorzAlignment.Near));
			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.maxLowPoint), "最大回撤低点", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.maxLowPointTime), "最大回撤低点时间", cnt++, 140, false, DevExpress.Utils.HorzAlignment.Near));

			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.maxRetracement), "最大回撤值", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.maxRetracementTime), "最大回撤值时间", cnt++, 140, false, DevExpress.Utils.HorzAlignment.Near));
			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.curRetracement), "当前回撤值", cnt++, 80, false, DevExpress.Utils.HorzAlignment.Far, "F2"));

			gridColumns.Add(DevWfHelper.CreateGridColumn(nameof(CapitalCurveTargetModel.totalProfit), "总收益", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Far, "F2"));


			// Nested paths bind to a field of the PeriodStatModel held in periodDay, periodWeek or
			// periodMonth.
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.avgGain)}", "日平均盈利", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			// Nested field paths must match the literal strings in
			// ViewSummary_CustomColumnDisplayText, or their time columns show raw numbers.
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.avgLoss)}", "日平均亏损", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.avgProfit)}", "日平均盈亏", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.maxGain)}", "日最大盈利", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.maxGainTime)}", "日最大盈利时间", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Near));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.maxLoss)}", "日最大亏损", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.maxLossTime)}", "日最大亏损时间", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Near));


			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.maxUnRecordHighCount)}", "日最大未创新高数量", cnt++, 160, false, DevExpress.Utils.HorzAlignment.Near));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.unRecordHighCount)}", "日未创新高数量", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.profitCount)}", "日盈利数", cnt++, 60, false, DevExpress.Utils.HorzAlignment.Far));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.tradeCount)}", "日交易数", cnt++, 60, false, DevExpress.Utils.HorzAlignment.Far));

			// The standard "P2" format multiplies by 100, so a win rate stored as 0.5 is shown as
			// 50.00%; "F2" columns show two decimals.
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodDay)}.{nameof(PeriodStatModel.winRate)}", "日胜率", cnt++, 50, false, DevExpress.Utils.HorzAlignment.Far, "P2"));

			//week
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.avgGain)}", "周平均盈利", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.avgLoss)}", "周平均亏损", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.avgProfit)}", "周平均盈亏", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.maxGain)}", "周最大盈利", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.maxGainTime)}", "周最大盈利时间", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Near));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.maxLoss)}", "周最大亏损", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.maxLossTime)}", "周最大亏损时间", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Near));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.maxUnRecordHighCount)}", "周最大未创新高数量", cnt++, 160, false, DevExpress.Utils.HorzAlignment.Near));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.unRecordHighCount)}", "周未创新高数量", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.profitCount)}", "周盈利数", cnt++, 60, false, DevExpress.Utils.HorzAlignment.Far));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.tradeCount)}", "周交易数", cnt++, 60, false, DevExpress.Utils.HorzAlignment.Far));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodWeek)}.{nameof(PeriodStatModel.winRate)}", "周胜率", cnt++, 50, false, DevExpress.Utils.HorzAlignment.Far, "P2"));

			//month
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.avgGain)}", "月平均盈利", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.avgLoss)}", "月平均亏损", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.avgProfit)}", "月平均盈亏", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.maxGain)}", "月最大盈利", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.maxGainTime)}", "月最大盈利时间", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Near));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.maxLoss)}", "月最大亏损", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far, "F2"));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.maxLossTime)}", "月最大亏损时间", cnt++, 120, false, DevExpress.Utils.HorzAlignment.Near));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.maxUnRecordHighCount)}", "月最大未创新高数量", cnt++, 160, false, DevExpress.Utils.HorzAlignment.Near));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.unRecordHighCount)}", "月未创新高数量", cnt++, 100, false, DevExpress.Utils.HorzAlignment.Far));

			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.profitCount)}", "月盈利数", cnt++, 60, false, DevExpress.Utils.HorzAlignment.Far));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.tradeCount)}", "月交易数", cnt++, 60, false, DevExpress.Utils.HorzAlignment.Far));
			gridColumns.Add(DevWfHelper.CreateGridColumn($"{nameof(CapitalCurveTargetModel.periodMonth)}.{nameof(PeriodStatModel.winRate)}", "月胜率", cnt++, 50, false, DevExpress.Utils.HorzAlignment.Far, "P2"));

			DevWfHelper.InitGridControl(gcSummary, false, "", "", false, true);
			// BeginInit and EndInit batch the column and sort changes into one update of the view.
			viewSummary.BeginInit();
			viewSummary.Columns.AddRange(gridColumns.ToArray());
			viewSummary.SortInfo.AddRange(new[] { new DevExpress.XtraGrid.Columns.GridColumnSortInfo(capitalColumn, DevExpress.Data.ColumnSortOrder.Ascending) });
			viewSummary.EndInit();

			viewSummary.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			viewSummary.OptionsView.ShowFooter = false;
			// Editable with ReadOnly off lets cells be focused and their text selected.
			viewSummary.OptionsBehavior.Editable = true;
			viewSummary.OptionsBehavior.ReadOnly = false;


			//数据源
			gcSummary.DataSource = ViewModel.TargetList;

			// Hooked after the data source is set; it only changes how values are shown, never the
			// bound values.
			viewSummary.CustomColumnDisplayText += ViewSummary_CustomColumnDisplayText;
		}
		/// <summary>
		/// Formats the time columns, whose values are Unix milliseconds, as date strings; every
		/// other column keeps its default text.
		/// </summary>
		private void ViewSummary_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e) {
			// Null cells and DevExpress NotLoadedObject placeholders keep their default text,
			// since they carry no timestamp to convert.
			if (e.Value == null || e.Value is DevExpress.Data.NotLoadedObject) {
				return;
			}

			switch (e.Column.FieldName) {
				case nameof(CapitalCurveTargetModel.curHighPointTime):
				case nameof(CapitalCurveTargetModel.curLowPointTime):

				case nameof(CapitalCurveTargetModel.maxHighPointTime):
				case nameof(CapitalCurveTargetModel.maxLowPointTime):

				case nameof(CapitalCurveTargetModel.maxRetracementTime):

				case "periodDay.maxGainTime":
				case "periodDay.maxLossTime":

				case "periodWeek.maxGainTime":
				case "periodWeek.maxLossTime":

				case "periodMonth.maxGainTime":
				case "periodMonth.maxLossTime":
					// The unboxing cast requires these fields to hold a boxed long; a value of any
					// other numeric type would throw here.
					e.DisplayText = ((long)e.Value).UnixMillTimeToDateFormatString(true);
					break;
				default:
					break;
			}
		}


		/// <summary>
		/// 增加数据源
		/// </summary>
		/// <param name="dataSourceList"></param>
		public void AddDataSource(List<CapitalCurveDataSourceItem> dataSourceList) {
			// Only forwards to the view model; the chart shows the new sources later, when
			// Timer_Tick reads data.
			ViewModel.AddDataSource(dataSourceList);
		}

		/// <summary>
		/// 执行定时器
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Timer_Tick(object sender, EventArgs e) {
			var worker = sender as Timer;

			// After Cleanup the timer is stopped and not restarted, ending the polling loop.
			if (m_unload) {
				worker.Stop();
				return;
			}

			worker.Stop();

			try {
				List<InvestorCapitalCurveModel> dataList;
				string procName;
				bool clearData;
				//加载界面完成后，才读取数据
				if (m_loaded && ViewModel.TryGetData(out dataList, out procName, out clearData)) {
					//重新加载图表数据，清空原数据
					if (clearData) {
						// The old curves are removed before the new batch is drawn so that series
						// from a previous load do not mix with the reloaded ones.
						rtimeChart.ClearData();
						m_needReadTradeUnit = true;//重新读取策略单元
					}

					// An empty batch leaves the chart and m_needReadTradeUnit untouched, so a
					// pending goods info reload waits for the next non-empty batch.
					if (dataList.Count > 0) {
						if (m_needReadTradeUnit) {
							ViewModel.ReLoadTradeUnitGoodsInfo();
							m_needReadTradeUnit = false;
						}

						// The first batch that carries data hides the loading status bar.
						if (barStatus.Visible) HideBarStatus();
						rtimeChart.RefreshUI(dataList);
					}

					// A null procName means the status bar keeps its current state; an empty one
					// is replaced by a default text, and any other value is shown as is.
					if (procName != null) {
						if (string.IsNullOrEmpty(procName)) procName = "绘制图形准备中...";
						ShowBarStatus(procName, true);
					}
				}
			} catch (Exception ex) {
				// Exceptions are logged and swallowed so that finally still restarts the timer and
				// one failing batch does not end polling.
				Logger.Error("RealTimeCapitalUserControl.Timer_Tick 发生异常:", ex);
			} finally {
				worker.Start();
			}
		}
		/// <summary>
		/// 展示工具栏状态提示信息
		/// </summary>
		/// <param name="procName">当前过程名</param>
		/// <param name="isShowBarWithLoading">当前过程是否在读取数据,true读取数据不关闭状态栏，false读取完做过程数据处理</param>
		public void ShowBarStatus(string procName, bool isShowBarWithLoading = true) {
			// Only the caption is shown; the progress item is reset to 0 and hidden, so no
			// progress bar appears in the status bar.
			miProcName.Caption = procName;
			miProgress.EditValue = 0;
			miProgress.Visibility = BarItemVisibility.Never;
			barStatus.Visible = true;
		}

		/// <summary>
		/// 隐藏工具栏状态提示信息
		/// </summary>
		private void HideBarStatus() {
			barStatus.Visible = false;
		}

		/// <summary>
		/// The m_loaded guard means the toolbar images are assigned only once, even if OnLoad runs
		/// again.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			if (m_loaded) return;

			LoadToolBarImage();

			m_loaded = true;
		}

		private void LoadToolBarImage() {
			barIcon.ImageOptions.Image = Resources.capitalcurve_16;
			barDataSource.ImageOptions.Image = Resources.nav_icon_kgoods_setting_16;
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Calls after the first return at once; the timer is stopped and unhooked before the view
		/// model is closed and nulled, so no later tick can reach a null ViewModel or rtimeChart.
		/// </summary>
		public override void Cleanup() {
			if (m_unload) return;

			m_unload = true;

			if (timer != null) {
				timer.Stop();
				timer.Tick -= Timer_Tick;
				timer.Dispose();
			}

			base.Cleanup();

			ViewModel.Close();
			ViewModel = null;
			rtimeChart = null;
		}

		#region 工作空间提供者

		/// <summary>
		/// Returns false once Cleanup has set ViewModel to null.
		/// </summary>
		public bool WorkspaceIsChanged { get { return ViewModel != null && ViewModel.WorkspaceIsChanged; } }

		/// <summary>
		/// Serializes the current config and clears the change flag, so WorkspaceIsChanged stays
		/// false until the view model sets it again.
		/// </summary>
		public string GetWorkspaceSetting(string workspaceName) {
			var result = Serializer.XmlSerializer(ViewModel.Config);
			ViewModel.WorkspaceIsChanged = false;
			return result;
		}

		/// <summary>
		/// Stores the serialized config on this control's module item without clearing the change
		/// flag.
		/// </summary>
		public void SaveWorkspaceSetting(string workspaceName) {
			ModuleItemInfo.SettingsXml = Serializer.XmlSerializer(ViewModel.Config);
		}

		/// <summary>
		/// The XML is passed unchanged to the view model, which applies it through LoadConfig.
		/// </summary>
		public void LoadWorkspaceSetting(string settingsXml) {
			ViewModel.LoadConfig(settingsXml);
		}

		private void barDataSource_ItemClick(object sender, ItemClickEventArgs e) {
			// The settings control gets the current data source list and
			// ViewModel.DeleteDataSource as its delete callback, so deletions made in the dialog
			// act on this control's view model.
			var userControl = new CapitalCurveDataSourceSettingUC();

			userControl.Init(ViewModel.ReadCapitalCurveDataList(), ViewModel.DeleteDataSource);

			// The module service is resolved from the service locator each time the button is
			// clicked and hosts the settings control in a dialog.
			var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
			moduleService.DialogUserControl(userControl, new FormOptions("实时资金曲线---数据源设置", userControl.Size, true));
		}

		#endregion
	}
}
