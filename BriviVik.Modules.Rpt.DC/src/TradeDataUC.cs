/*
 * A WinForms user control for querying and importing trade data, built on DevExpress grids, where
 * the UI forwards user choices to a TradeDataModel and reacts to its events. A chain of filter
 * combos (account, source, category, code) is kept in step with the model in both directions, and
 * any refresh goes through RefreshFilterAsync. Import and query each run inside a DisposeMaker
 * scope that puts the buttons into a busy state and restores them at the end. While an import or a
 * query runs, its own button is re-enabled as a stop button. After a query, the grid for the
 * selected record type is shown with captions that depend on the source mode.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms.Controls;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.DataCenter.TradeData;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using System.Threading.Tasks;
using BriviVik.Base;
using BriviVik.Common;
using ZenleTec.Modules.Rpt.Properties;
using ZenleTec.Modules.Rpt.Views.DataCenter.AdvZip;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;
using System.Runtime.ExceptionServices;
using BriviVik.Modules.Interfaces;

namespace ZenleTec.Modules.Rpt.Views
{
	public partial class TradeDataUC : UserControl
	{
		/// <summary>
		/// Model shared with the nested AccountManager and with SuperQuery; it is created once in
		/// the constructor and never replaced.
		/// </summary>
		public TradeDataModel ViewModel { get; }

		/// <summary>
		/// Holds the current or last query; it is disposed and replaced on each new query, and is
		/// null until the first one.
		/// </summary>
		private SuperQuery superQuery;

		/// <summary>
		/// Non-null exactly while an import is running; the importing property reads this to tell
		/// the import button whether to start or stop.
		/// </summary>
		private System.Threading.CancellationTokenSource cancelImportCts;

		/// <summary>
		/// Built lazily by EnsureMap1, because the designer grids only exist after
		/// InitializeComponent.
		/// </summary>
		private Dictionary<RecordType, GridControl> RecordGridMap;

		public TradeDataUC()
		{
			// Must run first, since every later step touches designer controls.
			InitializeComponent();
			ViewModel = new TradeDataModel();
			// Runs before any import, because import handlers and HandleImportErrorMessage wrap
			// progressBar.
			CreateProgressBar();
			new AccountManager(this, ViewModel).Init();
			new PositionManager(this, ViewModel).Init();
			InitOrder();
			InitTradeRecord();

			// Tags are assigned before rdbSourceLocal.Checked is set, because
			// RdbSource_CheckedChanged casts the sender's Tag to SourceMode.
			rdbSourceLocal.Tag = SourceMode.Local;
			rdbSourceImport.Tag = SourceMode.Import;
			rdbSourceStock.Tag = SourceMode.Stock;
			rdbSimulator.Tag = SourceMode.Simulator;
			rdbCloud.Tag = SourceMode.Cloud;
			rdbSourceLocal.Checked = true;
			dtpStart.Value = ViewModel.StartTime;
			dtpStop.Value = ViewModel.StopTime;
			// ToList gives the combo a snapshot, so the PropertyChanged handler below rebinds it
			// whenever the model replaces RecordTypes.
			cmbRecordType.DataSource = ViewModel.RecordTypes.ToList();
			cmbAccount.DataSource = ViewModel.Accounts;
			cmbSource.Properties.DataSource = ViewModel.Sources;
			cmbCategory.Properties.DataSource = ViewModel.Categories;
			cmbGoods.Properties.DataSource = ViewModel.Codes;

			//切换数据来源后记录类型随之改变
			ViewModel.PropertyChanged += (s, e) =>
			{
				// Only the RecordTypes property triggers a rebind; all other property changes are
				// ignored here.
				if (e.PropertyName == nameof(ViewModel.RecordTypes)) cmbRecordType.DataSource = ViewModel.RecordTypes.ToList();
			};
			cmbRecordType.SelectedValueChanged += (s, e) =>
			{
				if (cmbRecordType.SelectedItem is RecordType recordType) ViewModel.SelectedRecordType = recordType.Value;
			};
			//筛选链：账户、来源、品种、商品依次勾选
			ViewModel.AccountNeedCheck += (s, e) =>
			{
				// The account combo holds one value, so only the first requested account is shown;
				// the whole sequence still goes to CheckAccounts.
				if (e.Any()) cmbAccount.SelectedValue = e.First();
				ViewModel.CheckAccounts(e);
			};
			// SelectionChangeCommitted fires only on user changes, not on the programmatic
			// SelectedValue set above, so model-driven selection does not echo back.
			cmbAccount.SelectionChangeCommitted += (s, e) => ViewModel.CheckAccounts(new[] { (string)cmbAccount.SelectedValue });
			// Each model event pushes values into a checked combo, and the matching
			// EditValueChanged hands the checked items back to the model: source as strings,
			// category as strings, codes as NativeCodeID.
			ViewModel.SourceNeedCheck += (s, e) => cmbSource.SetEditValue(e);
			cmbSource.EditValueChanged += (s, e) => ViewModel.CheckSources(cmbSource.GetCheckedItems<string>());
			ViewModel.CategoryNeedCheck += (s, e) => cmbCategory.SetEditValue(e);
			cmbCategory.EditValueChanged += (s, e) => ViewModel.CheckCategories(cmbCategory.GetCheckedItems<string>());
			ViewModel.CodeNeedCheck += (s, e) => cmbGoods.SetEditValue(e);
			cmbGoods.EditValueChanged += (s, e) => ViewModel.CheckCodes(cmbGoods.GetCheckedItems<NativeCodeID>());
			ViewModel.NeedRefreshFilter += ViewModel_NeedRefreshFilter;
			// Filters are loaded after the control loads rather than in the constructor, because
			// the load is awaited and shows a wait flag.
			Load += async (s, e) => await RefreshFilterAsync();
		}

		/// <summary>
		/// Returns true only when the user answers Yes.
		/// </summary>
		private bool Confirm(string text)
		{
			return MessageBox.Show(text, "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		private void HandleImportError(Exception exception)
		{
			HandleImportErrorMessage(exception, exception.Message);
		}

		/// <summary>
		/// Logs the full exception text, marks the progress bar as failed, and shows message, or
		/// the exception's own Message when message is null or empty.
		/// </summary>
		private void HandleImportErrorMessage(Exception exception, string message)
		{
			Logger.FatalError(exception.ToString());
			new ProgressBarControl(progressBar).Complete("导入失败");
			this.AlertError(string.IsNullOrEmpty(message) ? exception.Message : message);
		}

		#region 常量

		/// <summary>
		/// TB压缩数据的文件过滤器
		/// </summary>
		private static readonly string TbZipFilter = "TB压缩加密数据|*.tb.zip";

		/// <summary>
		/// 数据导入过滤器
		/// </summary>
		private static readonly string ImportFilter
			= $"保证金监控中心文件|*.xls|保证金监控中心文件|*.xlsx|{TbZipFilter}";

		#endregion

		#region 导入时，止按钮

		/// <summary>
		/// Derived from the token source rather than a separate flag, so BeginImportState and
		/// EndImportState are the only places that change it.
		/// </summary>
		private bool importing => cancelImportCts != null;

		private void BeginImportState()
		{
			cancelImportCts = new System.Threading.CancellationTokenSource();

			// Re-enabled on purpose after the operation areas were switched off, so the same
			// button can cancel the import.
			btImport.Enabled = true;
			btImport.Text = "停止导入";
		}

		private void EndImportState()
		{
			// Cancel, Dispose and null can safely run twice: the stop click and the scope teardown
			// both call this, and the second call finds null.
			cancelImportCts?.Cancel();
			cancelImportCts?.Dispose();
			cancelImportCts = null;

			btImport.Text = "导入";
		}
		#endregion

		/// <summary>
		/// Passed to SuperQuery as a factory, so each query can create its own progress control
		/// over the same bar.
		/// </summary>
		private IProgressControl CreateProgressControl() => new ProgressBarControl(progressBar);

		/// <summary>
		/// 导入一次只能一次，完成了才能导入第二次
		/// </summary>
		private async void btImport_Click(object sender, EventArgs e)
		{
			// A click during an import only cancels it; the running call then sees the cancelled
			// token, ends in the cancel catch, and its scope teardown restores the UI.
			if (importing)
			{
				EndImportState();
				return;
			}

			// The first delegate disables the query and reset areas and starts the import state;
			// the second ends the import state and re-enables them in reverse order.
			using (DisposeMaker.Make(
				() =>
				{
					SwitchQueryOperationArea(false);

					SwitchResetOperationArea(false);

					//启用导入“增加停止按钮”
					BeginImportState();
					Debug.Assert(importing);
				},
				() =>
				{
					EndImportState();
					SwitchResetOperationArea(true);
					SwitchQueryOperationArea(true);
				}))
			{
				// Captured locally because a stop click nulls the field while this call is still
				// awaiting.
				var importingTokenSource = cancelImportCts;
				var importingToken = importingTokenSource.Token;

				var progressControl = new ProgressBarControl(progressBar);

				try
				{
					#region  进度条

					//导入开始
					var fileDialog = new OpenFileDialog { InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath, Filter = ImportFilter ,Multiselect = true};
					// Cancelling the dialog or picking nothing returns inside the scope, so the
					// teardown still restores the buttons.
					if (fileDialog.ShowDialog() != DialogResult.OK || fileDialog.FileNames.Length == 0)
					{
						//取消导入
						return;
					}

					// Remembers the folder of the first selected file for the next dialog.
					DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(fileDialog.FileName);

					progressControl.Clear();
					int total = fileDialog.FileNames.Length;

					// The extension decides the import path; an unsupported one throws
					// NotSupportedException, which the final catch reports with its own message.
					var type = GetFileType(fileDialog.FileName);
					// The counter total is the file count for Excel, or the sum of the archive
					// counts for TB zips (see GetFileCount).
					var counter = new CountProgressor(GetFileCount(type, fileDialog.FileNames));

					//导入统计
					var stat = new OperationStatics();


					#region  进度1：Excel 解析

					// Progress events are forwarded to the bar with the step value and the
					// estimated time left.
					var progressHelper = new ProgressHelper();
					progressHelper.ProgressChanged += (sender2, value, leftTime) =>
					{
						progressControl.UpdateProgress(new ProgressState { Step = value }, leftTime);
					};


					const string StatPayload = "TradeDataUC";

					// A single payload with weight 1 is registered, so this one key carries the
					// whole progress.
					progressHelper.RegisterPayload(StatPayload, 1d);

					progressHelper.Start();

					#endregion
					int index = 0;
					// Files are imported one after another and awaited in turn. The token is
					// checked before each file, so a stop between files skips the rest even if
					// ImportAsync does not check it.
					while (index < total)
					{
						importingToken.ThrowIfCancellationRequested();
						await ViewModel.ImportAsync(type, fileDialog.FileNames[index], progressHelper, counter, stat, importingToken);
						index++;
					}

					//progress finish
					progressHelper.Finish();
					#endregion;

					// Runs only after a successful import, so newly imported accounts and codes
					// appear in the filter combos.
					await RefreshFilterAsync();
				}
				catch (TaskCanceledException)
				{
					// TaskCanceledException derives from OperationCanceledException, so it must be
					// caught first; both end with the same user-cancel message.
					progressControl.Complete("用户取消导入");
				}
				catch (OperationCanceledException)
				{
					progressControl.Complete("用户取消导入");
				}
				catch (CompressException compressException)
				{
					// Only the message is logged, and the user gets a fixed text about an invalid
					// encrypted archive.
					Logger.FatalError(compressException.Message);
					progressControl.Complete("打开加密压缩文件出错");
					this.AlertError("打开加密压缩文件出错，原因可能是：非法的压缩加密文件");
				}
				catch (System.IO.IOException ioException)
				{
					// A file in use or in a bad format only updates the progress text; no alert
					// box is shown.
					Logger.FatalError(ioException.ToString());
					progressControl.Complete("导入失败：文件正由另一进程使用或非法文件格式");
				}
				catch (NotFoundTableException notFoundTableException)
				{
					// An empty message makes HandleImportErrorMessage fall back to the exception's
					// own Message.
					HandleImportErrorMessage(notFoundTableException, "");
				}
				catch (XlsFormatException xlsFormatException)
				{
					HandleImportError(xlsFormatException);
				}
				catch (ExcelDataFormatException excelDataFormatException)
				{
					// The ErrorMessage property is logged first, then HandleImportError logs the
					// full exception and alerts with Message.
					Logger.FatalError("保监中心导入Excel：" + excelDataFormatException.ErrorMessage);
					HandleImportError(excelDataFormatException);
				}
				catch (Exception exception)
				{
					// Any other failure, including NotSupportedException from GetFileType, is
					// logged and alerted with its own message.
					HandleImportErrorMessage(exception, "");
				}
			}
		}

		/// <summary>
		/// Path.GetExtension returns only the last extension (".zip" for "a.tb.zip"), so the TB
		/// check must test the full suffix with EndsWith.
		/// </summary>
		private static TradeDataModel.EImportType GetFileType(string filePath)
		{
			var ext = System.IO.Path.GetExtension(filePath);
			if (ext == ".xls" || ext == ".xlsx")
			{
				return TradeDataModel.EImportType.Excel;
			}
			else if (filePath.EndsWith(".tb.zip"))
			{
				// Matching is exact: "a.zip" or "a.tb.rar" fall through to the exception.
				return TradeDataModel.EImportType.TbZip;
			}
			else
			{
				throw new NotSupportedException("不支持的导入类型");
			}
		}

		/// <summary>
		/// Gives the total unit count for CountProgressor. Example: two Excel files give 2, while
		/// two TB archives whose counts are 3 and 4 give 7.
		/// </summary>
		private static int GetFileCount(TradeDataModel.EImportType type, IEnumerable<string> paths)
		{
			switch (type)
			{
				case TradeDataModel.EImportType.Excel:
					return paths.Count();

				case TradeDataModel.EImportType.TbZip:
					// Each archive is read once here, before import, just to count its entries.
					return paths.Sum(x => Decompressor.GetCount(x));

				default:
					// Not reached from btImport_Click, because GetFileType throws for any other
					// type first.
					return -1;
			}
		}

		private void CreateProgressBar()
		{
			// A progress bar is created only if none exists yet; otherwise the existing one is
			// kept.
			if (progressBar == null)
			{
				this.progressBar = this.CreateSmoothProgressBar();
				progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
				progressBar.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
				progressBar.Location = new System.Drawing.Point(0, 0);
				// The width follows the panel at creation time; Dock Fill then sizes it with the
				// cell at (0, 0).
				progressBar.Size = new System.Drawing.Size(tableLayoutPanel4.Width, 25);
				tableLayoutPanel4.Controls.Add(progressBar, 0, 0);
			}
		}

		/// <summary>
		/// 关闭的时候，等待查询任务完成
		/// </summary>
		/// <returns></returns>
		private async Task StopQueryWhenDisposingAsync()
		{
			// Awaits StopAsync only when a query exists and is still working; otherwise it returns
			// at once.
			if (superQuery != null && superQuery.Working)
			{
				await superQuery.StopAsync();
			}
		}

		private async void btQuery_Click(object sender, EventArgs e)
		{
			// A second click while working stops the query; the first click's await then returns,
			// and its scope runs EndQueryState.
			if (superQuery != null && superQuery.Working)
			{
				await superQuery.StopAsync();
				return;
			}

			// BeginQueryState disables everything but the stop button; EndQueryState shows the
			// matching grid and re-enables the areas.
			using (DisposeMaker.Make(
				() =>
				{
					BeginQueryState();

					Debug.Assert(superQuery == null || !superQuery.Working);
				},
				EndQueryState))
			{
				try
				{
					// The previous, already finished query is disposed before a new one replaces
					// it.
					superQuery?.Dispose();
					// Only the date parts of the pickers are passed, so any time of day is dropped
					// from the range.
					superQuery = new SuperQuery(this, CreateProgressControl, ViewModel, dtpStart.Value.Date, dtpStop.Value.Date);
					await superQuery.StartAsync();
				}
				catch (TaskCanceledException)
				{

				}
			}
		}


		/// <summary>
		/// Built once; later calls return at once because the map is already set.
		/// </summary>
		void EnsureMap1()
		{
			if (RecordGridMap != null) return;

			RecordGridMap = new Dictionary<RecordType, GridControl> {
				[RecordType.Trade] = gridControlTradeList,
				[RecordType.Capital] = gridControlAccountList,
				[RecordType.Position] = gridControlPositionList,
				[RecordType.Order] = gridControlOrderList,
			};
		}

		private void ChangeGridVisibleState()
		{
			EnsureMap1();

			// A record type that is not one of the four mapped keys makes the dictionary indexer
			// throw KeyNotFoundException.
			var activatedGrid = RecordGridMap[RecordType.Parse(ViewModel.SelectedRecordType)];

			// All other grids are hidden before the active one is renamed and shown, so only one
			// grid is visible at a time.
			RecordGridMap.Values.Except(new[] { activatedGrid }).ForEach(x => x.Visible = false);

			//切换固定字段名称
			this.ChangeColumnName(activatedGrid);

			// The active grid is shown after its captions change, then its data is rebound and its
			// footer totals are recomputed.
			activatedGrid.Visible = true;

			//更新显示
			activatedGrid.RefreshDataSource();
			(activatedGrid.MainView as GridView)?.UpdateTotalSummary();
		}

		/// <summary>
		/// Only the account and position grids change; other grids keep their captions in every
		/// mode.
		/// </summary>
		private void ChangeColumnName(GridControl gridControl)
		{
			// Stock mode uses stock wording and the FloatProfitP field; every other mode uses
			// futures wording and FloatProfitO.
			var sourceMode = SourceMode.Parse(ViewModel.SelectedSourceMode);

			if (sourceMode == SourceMode.Stock)
			{
				if (gridControl == gridControlAccountList)
				{
					accFloatProfitCO.FieldName = "CapitalEntity.FloatProfitP";
					accFloatProfitCO.Caption = "参考盈亏";
				}
				else if (gridControl == gridControlPositionList)
				{



					positionGridColLongTotal_.Caption = "持股数量";
					positionColLongAvailablePositionCS.Caption = "可卖数量";
					positionColAvgPriceCSO.Caption = "成本价";
					positionColLastPriceCS.Caption = "最新价";
				}
			}
			else
			{
				// Both branches set the same columns, so switching modes back and forth always
				// restores the right captions.
				if (gridControl == gridControlAccountList)
				{
					accFloatProfitCO.FieldName = "CapitalEntity.FloatProfitO";
					accFloatProfitCO.Caption = "逐笔盈亏";
				}
				else if (gridControl == gridControlPositionList)
				{

					positionGridColLongTotal_.Caption = "多持仓";
					positionColLongAvailablePositionCS.Caption = "可平多";
					positionColAvgPriceCSO.Caption = "逐笔均价";
					positionColLastPriceCS.Caption = "现价";
				}
			}
		}

		#region  查询停止按钮

		/// <summary>
		/// Disables the query, import and reset areas, then re-enables only btQuery so it can act
		/// as the stop button.
		/// </summary>
		private void BeginQueryState()
		{
			SwitchQueryOperationArea(false);
			SwitchImportOperationArea(false);
			SwitchResetOperationArea(false);

			btQuery.Enabled = true;
			btQuery.Text = "停止查询";
		}

		/// <summary>
		/// Runs when every query ends, whether it was stopped or finished, so the visible grid
		/// always matches the selected record type.
		/// </summary>
		private void EndQueryState()
		{
			//切换固定字段名称
			ChangeGridVisibleState();

			SwitchImportOperationArea(true);
			SwitchQueryOperationArea(true);
			SwitchResetOperationArea(true);

			btQuery.Text = "查询";
		}

		#endregion

		#region 账户管理-view

		private partial class AccountManager
		{
			/// <summary>
			/// As a nested class it can reach the view's private grid fields directly.
			/// </summary>
			private readonly TradeDataUC view;
			private readonly TradeDataModel vm;

			public AccountManager(TradeDataUC view, TradeDataModel vm)
			{
				this.view = view;
				this.vm = vm;
			}

			/// <summary>
			/// Configures the account grid for single-row selection with a footer and a 50-wide row
			/// indicator, binds it to the account list and hooks its display and summary handlers.
			/// </summary>
			public void Init()
			{
				//初始化 账户明细GridView
				view.gridControlAccountList.InitGridControl();

				view.gridViewAccountList.OptionsSelection.MultiSelect = false;
				view.gridViewAccountList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
				view.gridViewAccountList.BorderStyle = BorderStyles.HotFlat;
				view.gridViewAccountList.OptionsView.ShowFooter = true;
				view.gridViewAccountList.OptionsFind.HighlightFindResults = false;
				view.gridViewAccountList.EnableCustomDrawRowIndicator(50);

				view.gridControlAccountList.DataSource = vm.TradeAccountInfoList;

				view.gridViewAccountList.CustomColumnDisplayText += GridViewAccountList_CustomColumnDisplayText;
				view.gridViewAccountList.CustomSummaryCalculate += GridViewAccountList_CustomSummaryCalculate;
			}
		}
		#endregion

		#region 查询条件-事件监听

		/// <summary>
		/// Switches the settings panels together with the query and refresh buttons.
		/// </summary>
		private void SwitchQueryOperationArea(Boolean enabled)
		{
			tlpSettings.Enabled = enabled;
			tableLayoutPanel8.Enabled = enabled;

			btQuery.Enabled = enabled;
			btnRefresh.Enabled = enabled;
		}

		private void SwitchImportOperationArea(Boolean enabled)
		{
			btImport.Enabled = enabled;
		}

		/// <summary>
		/// The reset button can turn on only when enabled is true and the Import, Stock or
		/// Simulator radio button is checked; in any other state it stays off.
		/// </summary>
		private void SwitchResetOperationArea(Boolean enabled)
		{
			btnResetSkipDates.Enabled = enabled
				&& (rdbSourceImport.Checked
				|| rdbSourceStock.Checked
				|| rdbSimulator.Checked);
		}

		/// <summary>
		/// Handles each radio button; an unchecked sender returns early, so each switch is handled
		/// once, by the newly checked button.
		/// </summary>
		private void RdbSource_CheckedChanged(object sender, EventArgs e)
		{
			void EnableItems(bool enabled)
			{
				btnResetSkipDates.Enabled = enabled;
			}

			var rdb = (RadioButton)sender;
			if (!rdb.Checked) return;

			// Local disables the reset button, while Stock, Import, Simulator and Cloud enable it.
			var sourceMode = ((SourceMode)rdb.Tag);
			if (sourceMode == SourceMode.Stock
				|| sourceMode == SourceMode.Import
				|| sourceMode == SourceMode.Simulator)
			{
				EnableItems(enabled: true);
			}
			else if (sourceMode == SourceMode.Local)
			{
				EnableItems(enabled: false);
			}
			else if (sourceMode == SourceMode.Cloud)
			{
				EnableItems(enabled: true);
			}

			// Setting the model's source mode last lets the model react after the button state is
			// already updated.
			ViewModel.SelectedSourceMode = sourceMode.Value;
		}

		/// <summary>
		/// Sets which filter combos apply. Trade and Order enable all three, Capital disables all
		/// three, and Position disables only the source combo.
		/// </summary>
		private void CmbRecordType_SelectedValueChanged(object sender, EventArgs e)
		{
			void EnableThreeItems(bool enabled)
			{
				cmbSource.Enabled = enabled;
				cmbCategory.Enabled = enabled;
				cmbGoods.Enabled = enabled;
			}

			var selectedRecordType = (RecordType)cmbRecordType.SelectedItem;
			if (selectedRecordType == RecordType.Trade)
			{
				EnableThreeItems(enabled: true);
			}
			else if (selectedRecordType == RecordType.Capital)
			{
				EnableThreeItems(enabled: false);
			}
			else if (selectedRecordType == RecordType.Position)
			{
				cmbSource.Enabled = false;
				cmbCategory.Enabled = true;
				cmbGoods.Enabled = true;
			}
			else if (selectedRecordType == RecordType.Order)
			{
				EnableThreeItems(enabled: true);
			}
		}

		private async void btnRefresh_Click(object sender, EventArgs e)
		{
			await RefreshFilterAsync();
		}

		/// <summary>
		/// The shared refresh path for Load, the refresh button, the model's NeedRefreshFilter
		/// event and the end of a successful import; query and import are disabled while the model
		/// reloads.
		/// </summary>
		private async Task RefreshFilterAsync()
		{
			using (this.ShowWaitFlag())
			{
				using (DisposeMaker.Make(
					() =>
					{
						SwitchQueryOperationArea(false);
						SwitchImportOperationArea(false);
					},
					() =>
					{
						SwitchImportOperationArea(true);
						SwitchQueryOperationArea(true);
					}))
				{
					await ViewModel.RefreshFilterAsync();
				}
			}
		}

		/// <summary>
		/// The event handler is async void, so the refresh starts without the event raiser waiting
		/// for it.
		/// </summary>
		private async void ViewModel_NeedRefreshFilter(object sender, EventArgs e)
		{
			await RefreshFilterAsync();
		}

		/// <summary>
		/// Clears the model's skip cache, but only for the checked accounts.
		/// </summary>
		private void BtnResetSkipDates_Click(object sender, EventArgs e)
		{
			var accounts = this.ViewModel.CheckedAccounts;

			// A null or empty account set stops here with an info alert, before any confirmation.
			if (accounts == null || accounts.IsEmpty())
			{
				this.AlertInfo("清理前必须要勾选账户");
				return;
			}

			if (this.Confirm($"确定要清理 勾选账户 的下载记录吗？"))
			{
				this.ViewModel.ResetSkipCache(accounts);
			}
		}

		#endregion


		/// <summary>
		/// 设置订单查询页面配置
		/// </summary>
		private void InitOrder()
		{
			//期货用是商品代码
			SetFuturesDisplayType();

			// Captions are set by SetFuturesDisplayType before the grid is initialised and bound
			// to the order list.
			this.gridControlOrderList.InitGridControl();

			this.gridViewOrderList.OptionsSelection.MultiSelect = false;
			this.gridViewOrderList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
			this.gridViewOrderList.BorderStyle = BorderStyles.HotFlat;
			this.gridViewOrderList.OptionsFind.HighlightFindResults = false;
			this.gridViewOrderList.EnableCustomDrawRowIndicator();

			this.gridControlOrderList.DataSource = ViewModel.OrderEntityList;

			//手动格式化数据
			this.gridViewOrderList.CustomColumnDisplayText += GridViewOrderList_CustomColumnDisplayText;
			//颜色
			this.gridViewOrderList.RowCellStyle += GridViewOrderList_RowCellStyle;
		}

		/// <summary>
		/// Colors the direction and position-type cells; null cells and other columns keep the
		/// default appearance.
		/// </summary>
		private void GridViewOrderList_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			if (e.CellValue == null) return;

			if (e.Column == orderGridColumn6)
			{
				e.Appearance.ForeColor = CommonHelper.DataToColor((torsafen.FutureBiz.Direct)e.CellValue, true);
			}
			else if (e.Column == orderGridColumnPsType)
			{
				e.Appearance.ForeColor = CommonHelper.DataToColor((torsafen.FutureBiz.PositionType)e.CellValue);
			}
		}

		private void GridViewOrderList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			// The bounds check keeps the list indexer from throwing when the grid asks for a row
			// outside the order list, and null values keep their default text.
			if (e.Value == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= ViewModel.OrderEntityList.Count) return;

			var thisOrderEntity = ViewModel.OrderEntityList[e.ListSourceRowIndex];

			if (e.Column == orderGridColumn3)
			{
				e.DisplayText = CommonHelper.GetCodeIDSymbolName((NativeCodeID)e.Value);
			}
			else if (e.Column == orderGridColumn5)
			{
				e.DisplayText = ((torsafen.FutureBiz.OrderStatus)e.Value).GetOrderStatusText();
			}
			else if (e.Column == orderGridColumn6)
			{
				e.DisplayText = ((torsafen.FutureBiz.Direct)e.Value).GetDirectText();
			}
			else if (e.Column == orderGridColumnPsType)
			{
				e.DisplayText = ((torsafen.FutureBiz.PositionType)e.Value).GetPositionTypeText();
			}
			else if (e.Column == orderGridColumn4 || e.Column == orderGridColumn10)
			{
				// Both price columns are formatted according to the row's CodeID, so each
				// instrument gets its own number format.
				e.DisplayText = ((double)e.Value).FormatNumberString(thisOrderEntity.CodeID);
			}
			else if (e.Column == orderGridColumn15)
			{
				e.DisplayText = ((torsafen.FutureBiz.AimType)e.Value).GetAimTypeText();
			}
		}

		/// <summary>
		/// Uses futures captions, shows the open/close, hedge and stop columns, and hides the
		/// product-code and code columns.
		/// </summary>
		private void SetFuturesDisplayType()
		{
			//股票的是：证券代码
			this.orderGridColumnCode.Caption = "商品代码";
			this.orderGridColumn3.Caption = "商品名称";
			this.orderGridColumn6.Caption = "买卖";
			this.orderGridColumn13.Caption = "委托时间";

			//开平
			this.orderGridColumnPsType.Visible = true;
			//投保
			this.orderGridColumn12.Visible = true;
			//止盈/止损
			this.orderGridColumn15.Visible = true;
			//产品代码
			this.orderGridColumn22.Visible = false;

			this.orderGridColumnCode.Visible = false;
		}

		/// <summary>
		/// 初始化交易记录-列表
		/// </summary>
		private void InitTradeRecord()
		{
			//初始化格式
			this.gridControlTradeList.InitGridControl();
			gridViewTradeList.OptionsView.ColumnAutoWidth = true;
			gridViewTradeList.OptionsSelection.MultiSelect = false;
			gridViewTradeList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
			gridViewTradeList.BorderStyle = BorderStyles.HotFlat;
			// The footer is turned off for trade records, unlike the account grid.
			gridViewTradeList.OptionsView.ShowFooter = false;
			gridViewTradeList.OptionsFind.HighlightFindResults = false;
			gridViewTradeList.EnableCustomDrawRowIndicator(50);

			gridColumn11.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
			gridColumn12.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;

			//理论价格
			gridViewTradeList.AddColumn(Properties.Resource.TheoryPriceString, true, "TheoryPriceValue");
			// These three runtime columns have no field variables, so the display handler finds
			// them by FieldName.
			gridViewTradeList.AddColumn(Properties.Resource.SlidePointString, true, "SlideValue");
			gridViewTradeList.AddColumn(Properties.Resource.SlideDifferenceString, true, "SlideDifferenceValue");

			this.gridControlTradeList.DataSource = ViewModel.TradeEntityList;

			this.gridViewTradeList.CustomColumnDisplayText += GridViewTradeList_CustomColumnDisplayText;
		}

		/// <summary>
		/// Replaces only the SlidePoint footer cell's text with the model's summary value; other
		/// columns, or a missing summary, keep the default.
		/// </summary>
		private void GridViewTradeList_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
		{
			var positionSizeEntity = ViewModel?.PositionSizeSummary;
			if (positionSizeEntity == null) return;

			switch (e.Column.FieldName)
			{
				case "SlidePoint":
					e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(positionSizeEntity.SlidePoint, isTotalSummary: true);
					break;
			}
		}

		/// <summary>
		/// 统一转化显示类型
		/// </summary>
		private void GridViewTradeList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			// Same guard as the order grid: null values and rows outside the trade list keep their
			// default text.
			if (e.Value == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= ViewModel.TradeEntityList.Count) return;

			var thisTradeEntity = ViewModel.TradeEntityList[e.ListSourceRowIndex];

			if (e.Column == gridColumn2)
			{
				e.DisplayText = CommonHelper.GetCodeIDSymbolName((NativeCodeID)e.Value);
			}
			else if (e.Column == gridColumn3)
			{
				e.DisplayText = ((torsafen.FutureBiz.Direct)e.Value).GetDirectText();
			}
			else if (e.Column == gridColumnPsType)
			{
				e.DisplayText = ((torsafen.FutureBiz.PositionType)e.Value).GetPositionTypeText();
			}
			else if (e.Column == gridColumn6)
			{
				e.DisplayText = ((double)e.Value).FormatNumberString(thisTradeEntity.CodeID);
			}
			else if (e.Column == gridColumn9)
			{
				e.DisplayText = ((torsafen.FutureBiz.AimType)e.Value).GetAimTypeText();
			}
			else if (e.Column.FieldName == "TheoryPriceValue")
			{
				e.DisplayText = CommonHelper.FormatTheoryPriceString((double)e.Value);
			}
			else if (e.Column.FieldName == "SlideValue")
			{
				// The slide columns are cast to double? because their values may be nullable; the
				// theory price column is read as a plain double.
				e.DisplayText = CommonHelper.FormatSlidePointString((double?)e.Value);
			}
			else if (e.Column.FieldName == "SlideDifferenceValue")
			{
				e.DisplayText = CommonHelper.FormatSlidePercentageString((double?)e.Value);
			}
		}
	}
}
