using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.Trade;
using CyvaNix.Common;
using TradeSolutionModel = ZenleTec.Modules.Entities.KChart.TradeSolutionModel;
using torsafen;
using LanroVik;
using ZenleTec.Services.Model.Authen;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model.Templates;
using static BriviVik.Modules.KChart.Views.CKLineGraph;

namespace BriviVik.Modules.KChart.Views
{
	public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
	{
		/// <summary>
		/// 打开优化任务
		/// </summary>
		/// <param name="optimizeoptions"></param>
		/// <param name="reportCalcSetting"></param>
		private void ShowOptimizeResult(COptimizeSetting optimizeoptions, ReportCalcSetting reportCalcSetting)
		{
			var optiView = BriviVik.Modules.Rpt.Views.OptimizeResultView.GetNewResultView(optimizeoptions);
			var optViewModel = optiView.ControlModel;
			optViewModel.Init(WorkSpaceName, cacheUnitName.GroupName, cacheUnitName.UnitName, TradeModel.ReadAllTradeGoods(),
				m_TradeSolutionService.TradeSolution, optimizeoptions, reportCalcSetting, TradeModel.TacticTradeSetting, this);
			var viewName = optiView.GetType().AssemblyQualifiedName;
			// An active sliding-window setting opens the result under the sliding optimisation id;
			// otherwise the plain optimisation result id is used.
			var id = optimizeoptions.SlidingArgsSetting.IsActitive ? BriviVik.Common.ModuleItemConstant.SlidingOptimizeResulView : BriviVik.Common.ModuleItemConstant.OptimizeResultView;
			ServiceLocator.Current.GetInstance<IModuleService>().ShowDockDocument(optiView as System.Windows.Forms.UserControl, viewName, optViewModel, id);
		}

		#region 测试报告

		private bool ProfitTest_CanExecuted()
		{
			return true;
		}
		/// <summary>
		/// 打开/切换 测试报告
		/// </summary>
		private void ProfitTest_Executed()
		{
			if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(
				torsafen.NativePrivilegeType.PSA_PERFORMTEST, true).Enable)
			{
				return;
			}
			// Returns quietly when the argument list is null or empty, because getAddDataSrcArgs
			// has already shown the reason.
			var argList = getAddDataSrcArgs();
			if (argList == null || argList.Count == 0)
			{
				return;
			}
			var rptArgs = new CombiRptLoadDataArgs()
			{
				WorkSpace = WorkSpaceName,
				ReportSource = EReportSource.Chart,
				ExInfos = argList
			};
			ServiceLocator.Current.GetInstance<IModuleService>().ShowOnlyPortfolioReport(rptArgs);
		}

		/// <summary>
		/// 判断公式加载情况，显示结果集条件判断
		/// </summary>
		/// <returns></returns>
		private List<CAddDataSrcArg> getAddDataSrcArgs()
		{
			if (!TradeModel.IsHaveFormular())
			{
				ShowMessage("当前图表未加载公式！");
				return null;
			}
			if (!TradeModel.IsStatuLoaded)
			{
				ShowMessage("当前图表数据未加载完成！");
				return null;
			}
			var mgService = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
			var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
			List<KChartGraphUserControl> sKCharts = new List<KChartGraphUserControl>();
			if (AppHelper.IsQuasaTec)
			{
				var tactics = TradeModel.ReadAvailabTradingFormular().Where(x => x.Enabled).ToList();
				bool isError = false;
				if (tactics.Count < 1)
				{
					isError = true;
				}
				else
				{
					foreach (var tacticItem in tactics)
					{
						// One enabled strategy that the manager cannot resolve blocks the whole
						// report, not just that strategy.
						if (mgService.GetStrategy(tacticItem.Master.Code, true, tacticItem.Master.Author) == null)
						{
							isError = true;
							break;
						}
					}
				}
				if (isError)
				{
					ShowMessage("未加载公式或加载了无效公式，不可以查看测试报告");
					return null;
				}
				sKCharts.Add(ViewAction.View);
			}
			else
			{
				var kCharts = moduleService.GetCurrentPageModuleList<SuperChart>(this.view).Select(it => it.KLineChartInstance).ToList();
				// When the page lists no SuperChart modules, this view alone is checked so a
				// standalone chart can still report.
				if (kCharts.Count == 0) kCharts.Add(this.view as KChartGraphUserControl);
				foreach (var mode in kCharts)
				{
					if (mode != null && mode.ViewModel != null)
					{
						// Charts with no enabled strategy, or with any unresolved one, are left
						// out silently rather than stopping the report.
						var tacticsKcharts = mode.ViewModel.TradeModel.ReadAvailabTradingFormular().Where(x => x.Enabled).ToList();
						if (tacticsKcharts.Count >= 1)
						{
							bool isError = false;
							foreach (var tacticItemKchart in tacticsKcharts)
							{
								if (mgService.GetStrategy(tacticItemKchart.Master.Code, true, tacticItemKchart.Master.Author) == null)
								{
									isError = true;
									break;
								}
							}
							if (!isError)
							{
								sKCharts.Add(mode);
							}
						}
					}
				}
				if (sKCharts.Count < 1)
				{
					ShowMessage("当前工作区内不存在已加载公式的图表,无法查看报告");
					return null;
				}
			}
			// Charts whose data is still loading are dropped after the formula check, so the two
			// messages tell the user which of the two conditions failed.
			sKCharts = sKCharts.Where(c => c.ViewModel.TradeModel.IsStatuLoaded).ToList();
			if (sKCharts.Count < 1)
			{
				ShowMessage("当前工作区内不存在数据已加载完成的图表，请等待加载完成后再查看报告");
				return null;
			}
			List<SelectKChartData> argList = new List<SelectKChartData>();
			// The chart picker is skipped only when the single eligible chart is this view itself;
			// any other case, even one foreign chart, asks the user.
			if (sKCharts.Count == 1 && this.ViewAction.View == sKCharts[0])
			{
				argList.Add(new SelectKChartData(sKCharts[0], true));
			}
			else
			{
				var selectKCharts = new SelectKChartsView();
				foreach (var chart in sKCharts)
				{
					// The current chart is preselected in the picker; the others start unselected.
					var selected = chart.ViewModel == this;
					var item = new SelectKChartData(chart, selected);
					selectKCharts.ViewModel.AllKCharts.Add(item);
				}
				var formOptions = new FormOptions(selectKCharts.Name)
				{
					Owner = this.m_window,
					FormSize = selectKCharts.Size,
					StartPosition = FormStartPosition.CenterScreen,
					ShowDialog = true,
					ShowMaximizeBox = false,
					ShowMinimizeBox = false,
					ShowInTaskbar = false
				};
				//打开测试报告选择图表窗口
				if (moduleService.DialogUserControl(selectKCharts, formOptions) != DialogResult.OK)
				{
					return null;
				}
				argList.AddRange(selectKCharts.ViewModel.AllKCharts.Where(c => c.Selected));
			}
			// Each selected chart contributes its own solution and goods, so one report can
			// combine several charts of the workspace.
			return argList.Select(c => new CAddDataSrcArg(WorkSpaceName, new ZenleTec.Modules.Entities.TradeUnit.UnitNameBaseModel(c.UnitNameBaseModel),
				c.Instance.ViewModel.TradeSolutionService.TradeSolution, c.Instance.ViewModel.TradeModel.ReadAllTradeGoods())).ToList();
		}

		public void AddDataSrcToPortfolioReport(BatchLayerFlag batchLayerFlag)
		{
			var moduleSevice = ServiceLocator.Current.GetInstance<IModuleService>();
			if (!moduleSevice.QryPermissionAndPrompt(torsafen.NativePrivilegeType.PSA_PERFORMTEST, true).Enable)
			{
				return;
			}
			var argList = getAddDataSrcArgs();
			if (argList == null || argList.Count == 0)
			{
				return;
			}
			//组合报告加载数据
			var rptArgs = new CombiRptLoadDataArgs()
			{
				WorkSpace = WorkSpaceName,
				LayerFlag = batchLayerFlag,
				ReportSource = EReportSource.Chart,
				ExInfos = argList
			};
			//显示组合报告
			moduleSevice.ShowPortfolioReportSelect(rptArgs);
		}

		public void AddDataSrcToCapitalCurve()
		{
			var itemList = new List<CapitalCurveDataSourceItem>();
			itemList.Add(new CapitalCurveDataSourceItem()
			{
				ID = TradeModel.SolutionID,
				RefID = m_TradeSolutionService.RefID,
				ShowName = TradeModel.ReadSolumnName(),
				GoodsDesc = TradeModel.ReadCodeAndTermDesc(),
				Status = EDataSourceStatus.Connect
			});
			ServiceLocator.Current.GetInstance<IModuleService>().ShowCapitalCurveSelectDlg(itemList);
		}
		#endregion

		#region "策略优化"
		/// <summary>
		/// 策略优化的报表管理
		/// </summary>
		private void OptimizeRptManager_Executed()
		{
			ShowMessage("功能未实现!");
		}

		/// <summary>
		/// 批量优化
		/// </summary>
		private void BatchInsertOptimizeTask_Executed()
		{
			ShowMessage("功能未实现!");
		}
		#endregion

		/// <summary>
		/// 数据窗口
		/// </summary>
		private void DataWindow_Executed()
		{
			CloseInsertGoodsTactic();
			if (ViewAction.CurrentKLineGraph == null)
			{
				ShowMessage("请选择操作的商品！");
				return;
			}
			int nLayerId = ViewAction.CurrentKLineGraph.LayerId;
			ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel goods = TradeModel.ReadTradeGoods(nLayerId);
			if (goods == null)
			{
				return;
			}
			DataWinUC win = new DataWinUC();
			DataWinViewModel model = win.ViewModel;
			// The data window reads the layer's bars through this delegate each time, so it always
			// sees the service's current data for the captured layer id.
			win.ReadLayerKLineData = () =>
			{
				return m_TradeSolutionService.ReadLayerKLineData(nLayerId);
			};
			model.GoodsDesc = String.Format("{0}_{1}", goods.GoodsSetting.GoodsKey.GoodsEx, goods.TermDesc);

			// Decimal digits stay at 0 when the code property lookup returns an error message.
			var decDimits = 0;
			var item = new NativeCodeProperty();
			var errMsg = GoodsPropertyService.Instance.GetCodeProperty(goods.GoodsSetting.DataRangeSetting.DataRange.GoodsKey, ref item);
			if (string.IsNullOrEmpty(errMsg))
			{
				decDimits = item.decDigits;
			}
			model.Init(decDimits, goods.GoodsSetting.DataRangeSetting.DataRange.Term);
			ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(win, new FormOptions(model.Title as string, win.Size, false, null)
			{
				StartPosition = FormStartPosition.CenterScreen
			});
			// Resets the bar cache that the data window uses.
			m_KLineDataOnDataWin = null;
		}

		private void DataWin_FormClosed(object sender, FormClosedEventArgs e)
		{
			var form = sender as Form;
			if (form != null)
			{
				// Unsubscribes so the closed form does not keep this view model alive through its
				// event.
				form.FormClosed -= DataWin_FormClosed;
			}
		}

		private void UpdateMarketDataToDataWin(List<ZenleTec.Modules.Entities.KChart.KLineDataModel> klines)
		{
			// Starts from the timestamp of the zero DateTime, so when the window holds no bars
			// every incoming bar counts as newer and is appended.
			double lastDate = ClientUtils.DateTimeToUnixTimestamp(new DateTime(0));
			// The cached list must already exist; only its count and last bar are read here, so a
			// null list throws.
			if (m_KLineDataOnDataWin.Count > 0)
			{
				lastDate = (double)m_KLineDataOnDataWin.Last().Time;
			}
			foreach (var kline in klines)
			{
				// Bars newer than the last cached one are appended and become the new reference
				// time; bars older than it are skipped, so out-of-order input never reorders the
				// list.
				if (lastDate < kline.time)
				{
					m_KLineDataOnDataWin.Add(new UIKLine(kline));
					lastDate = kline.time;
				}
				else if (lastDate == kline.time)
				{
					m_KLineDataOnDataWin.RemoveAt(m_KLineDataOnDataWin.Count - 1);
					m_KLineDataOnDataWin.Add(new UIKLine(kline));
				}
			}
		}

		private void DataRefresh_Executed()
		{
			CloseInsertGoodsTactic();
			// With no current layer, -1 is passed on and no layer is cleared or marked.
			int nLayerId = -1;
			if (ViewAction.CurrentKLineGraph != null)
			{
				nLayerId = ViewAction.CurrentKLineGraph.LayerId;
				// A layer already waiting for refresh is not refreshed again, so repeated clicks
				// do not clear and request the same layer twice.
				if (m_htRefreshLayer.ContainsKey(nLayerId))
				{
					return;
				}
				m_htRefreshLayer.Add(nLayerId, true);
				ViewAction.CurrentKLineGraph.ClearData();
			}
			var nativeRefreshRange = ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.DataRefreshRange.ConvertToNativeRefreshRange();
			m_TradeSolutionService.RefreshChart(nLayerId, nativeRefreshRange);
		}

		private void CloseWin_Executed()
		{
			this.Close();
		}

		private void KeyDown_Executed(KeyEventArgs arg)
		{
			var searchType = ESearchType.Goods | ESearchType.Tactic;
			// Only the Insert key opens search in append mode, which adds goods beside the current
			// ones instead of switching.
			var showCode = arg.KeyData == Keys.Insert;
			if (!AppHelper.IsCydaVik)
			{
				if (ModuleItem.IsUICanModify(ModuleImportSetting))
				{
					searchType |= ESearchType.CustomStrategys;
				}
			}
			else
			{
				// In this mode the Insert key gives no append search; every search switches or
				// inserts instead.
				showCode = false;
			}
			arg.Handled = showCode ? ClientHelper.ShowInsertGoodsTactic(arg, searchType, AppendGoodsTactic_Inserted, true) : ClientHelper.ShowInsertGoodsTactic(arg, searchType, InsertGoodsTactic_Inserted);
		}

		private void KeyPress_Executed(KeyPressEventArgs arg)
		{
			var searchType = ESearchType.Goods | ESearchType.Tactic;
			// Typed characters never open append mode; they always use the switch/insert handler.
			var showCode = false;
			if (!AppHelper.IsCydaVik)
			{
				if (ModuleItem.IsUICanModify(ModuleImportSetting))
				{
					searchType |= ESearchType.CustomStrategys;
				}
			}
			else
			{
				showCode = false;
			}
			arg.Handled = showCode ? ClientHelper.ShowInsertGoodsTactic(arg, searchType, AppendGoodsTactic_Inserted, true) : ClientHelper.ShowInsertGoodsTactic(arg, searchType, InsertGoodsTactic_Inserted);
		}

		private void CloseInsertGoodsTactic()
		{
			if (!String.IsNullOrEmpty(InsertGoodsService.SearchCode))
			{
				InsertGoodsService.SearchCode = String.Empty;
			}
		}

		/// <summary>
		/// 插入品种结束
		/// 调用Insert效果处理
		/// 目前用的是arg.InsertGoodsItems=null，表示没有插入品种
		/// </summary>
		private void InsertGoodsTactic_Inserted(object sender, InsertedEventArgs e)
		{
			// In this mode a switch needs a target layer, so the insert stops with an error if
			// none is selected.
			if (ViewAction.CurrentKLineGraph == null && AppHelper.IsCydaVik)
			{
				ClientMessage.ShowMessage(Resources.Prompt, ENotifyMsgType.G_MSG_TRADE_CHART, ENotifyMsgLevel.Error, "找不到可切换的图层");
				return;
			}

			bool bGoodsInserted = e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0;
			bool bTacticInserted = e.InsertTacticItems != null && e.InsertTacticItems.Count > 0;
			// Stopping before the changes and restarting after means several goods and strategy
			// edits run as one batch.
			StartOrStop(false);
			if (bGoodsInserted)
			{
				if (ViewAction.CurrentKLineGraph != null)
				{
					int nLayerId = ViewAction.CurrentKLineGraph.LayerId;
					ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel goods = TradeModel.ReadTradeGoods(nLayerId);

					// Only the first inserted item is used, and a switch happens only when it
					// differs from the layer's current goods.
					if (!goods.GoodsSetting.GoodsKey.Equals(e.InsertGoodsItems[0].CodeID))
					{
						// The current data range is copied so that only the goods key changes and
						// the period and range settings stay.
						DataRangeSetting dataRange = new DataRangeSetting(goods.GoodsSetting.DataRangeSetting);
						dataRange.DataRange.GoodsKey = e.InsertGoodsItems[0].CodeID;

						NativeCategoryID nativeCategoryId = new NativeCategoryID();
						GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(dataRange.DataRange.GoodsKey, ref nativeCategoryId);
						CategoryTradeSetting cateSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(nativeCategoryId);
						SwitchInstrument(goods.ID, dataRange, goods.GoodsSetting.KChartGoodsDataSetting, cateSetting.DefaultTradeSetting, cateSetting.DefaultDelegateSetting);
						this.WorkspaceIsChanged = true;
					}
				}
				else if (TradeModel.TradeGoodsCount == 0)
				{
					DataRangeSetting dataRange = new DataRangeSetting();
					dataRange.DataRange.GoodsKey = new GoodsKey(e.InsertGoodsItems[0].CodeID);
					InsertMasterInstrument(dataRange);
					this.WorkspaceIsChanged = true;
				}
				else
				{
					OnGoodsInserted(sender, e);
				}
			}
			if (bTacticInserted)
			{
				HandleInsertTacticItems(e);
			}
			StartOrStop(true);
			ActionSetFocus?.Invoke();
		}

		/// <summary>
		/// 插入结束,增加品种
		/// </summary>
		private void AppendGoodsTactic_Inserted(object sender, InsertedEventArgs e)
		{
			StartOrStop(false);
			if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
			{
				DataRangeSetting dataRange = null;
				if (ViewAction.CurrentKLineGraph == null)
				{
					dataRange = new DataRangeSetting();
				}
				else
				{
					ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel goods = TradeModel.ReadTradeGoods(ViewAction.CurrentKLineGraph.LayerId);
					if (goods == null)
					{
						dataRange = new DataRangeSetting();
					}
					else
					{
						// New child goods share the current layer's data range object itself, not
						// a copy.
						dataRange = goods.GoodsSetting.DataRangeSetting;
					}
				}
				this.WorkspaceIsChanged = true;
				AppendChildGoods(e.InsertGoodsItems, dataRange);
			}
			if (e.InsertTacticItems != null && e.InsertTacticItems.Count > 0)
			{
				HandleInsertTacticItems(e);
			}
			StartOrStop(true);
		}

		private void HandleInsertTacticItems(InsertedEventArgs e)
		{
			// Only strategies not already in this chart's formula key collection are kept, so
			// repeated inserts add nothing twice.
			var list = ClientHelper.GetInsertDependedSettings(e.InsertTacticItems, TradeModel.ReadFormularKeyCollection());
			if (list.Count > 0)
			{
				InsertStrategyes(list);
				this.WorkspaceIsChanged = true;
			}

		}

		#region "复制粘贴，套用模板"
		/// <summary>
		/// 复制图表
		/// </summary>
		private void CopyChart_Executed()
		{
			// The copy helper is a shared instance, so a copy made in one chart can be pasted into
			// any other.
			CKChartCopyHelper.Instance.SetCopyModel(TradeModel, ZenleTec.Modules.Entities.KChart.EKChartCopyFlag.KChart);
			// Copying changes what paste can do, so both paste commands must refresh their enabled
			// state.
			RaisePastToChartCanExecute();
		}
		/// <summary>
		/// 复制技术策略
		/// </summary>
		private void CopyTactic_Executed()
		{
			CKChartCopyHelper.Instance.SetCopyModel(TradeModel, ZenleTec.Modules.Entities.KChart.EKChartCopyFlag.Tactics);
			RaisePastToChartCanExecute();
		}
		/// <summary>
		/// 复制图表和技术策略
		/// </summary>
		private void CopyChartAndTactic_Executed()
		{
			CKChartCopyHelper.Instance.SetCopyModel(TradeModel, ZenleTec.Modules.Entities.KChart.EKChartCopyFlag.All);
			RaisePastToChartCanExecute();
		}
		/// <summary>
		/// 复制图表
		/// </summary>
		private void PastToChart_Executed()
		{
			if (CKChartCopyHelper.Instance.CopyFlag == EKChartCopyFlag.None) { return; }
			//执行时发生技术策略缺少未加载的时候，将复制的数据用备份数据填充
			ApplyToKChart(ETacticInsertFlag.tifNone, CKChartCopyHelper.Instance.GetCopyModelBackup());
			this.WorkspaceIsChanged = true;
		}
		/// <summary>
		/// 判断能否复制图表
		/// </summary>
		private bool PastToChart_CanExecuted()
		{
			return CKChartCopyHelper.Instance.CopyFlag != EKChartCopyFlag.None;
		}

		/// <summary>
		/// 复制图表并插入技术策略
		/// </summary>
		private void PastToChartWithInsertTactic_Executed()
		{
			if (CKChartCopyHelper.Instance.CopyFlag == EKChartCopyFlag.None) { return; }
			//执行时发生技术策略缺少未加载的时候，将复制的数据用备份数据填充
			ApplyToKChart(ETacticInsertFlag.tifTactic, CKChartCopyHelper.Instance.GetCopyModelBackup());
			this.WorkspaceIsChanged = true;
		}
		/// <summary>
		/// 判断能否复制图表并插入技术策略
		/// </summary>
		private bool PastToChartWithInsertTactic_CanExecuted()
		{
			// Insert-paste needs the tactic bit; a chart-only copy enables plain paste only.
			return (CKChartCopyHelper.Instance.CopyFlag & EKChartCopyFlag.Tactics) == EKChartCopyFlag.Tactics;
		}

		/// <summary>
		/// 使复制图表和复制图表并插入技术策略检测能否执行
		/// </summary>
		private void RaisePastToChartCanExecute()
		{
			PastToChartCommand.RaiseCanExecuteChanged();
			PastToChartWithInsertTacticCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// 套用图表模板
		/// </summary>
		/// <param name="template">模板</param>
		public void ApplyTemplate(CKChartTemplate template)
		{
			if (template == null)
			{
				return;
			}
			ApplyToKChart(ETacticInsertFlag.tifNone, template);
			// The template is remembered as last used only after it has been applied.
			CKChartTemplateHelper.Instance.SetLastTemplate(template.TemplateName);
			this.WorkspaceIsChanged = true;
		}
		public void ApplyKChartTemplate(KChartRelationItem relationItem, KChartTemplateItemData data)
		{
			if (data == null)
			{
				return;
			}
			//覆盖技术策略
			ClearStrategyes(false);

			TradeModel.RelationItem = relationItem;

			var tradeGoodsList = TradeModel.ReadAllTradeGoods();
			var master = tradeGoodsList.FirstOrDefault();
			// Goods are rewritten only when the first goods item comes from a combined-day source;
			// otherwise only strategies change.
			if (master != null && master.Source == eTradeGoodsSource.tgsCombiDay)
			{
				var masterSetting = new GoodsSettingModel(master.GoodsSetting)
				{
					DataRangeSetting = new DataRangeSetting(data.DataRangeSetting),
					KChartGoodsDataSetting = new KChartGoodsDataSetting(data.KChartGoodsDataSetting)
				};
				//重置主商品为K线,期间主商品可能发生变更
				masterSetting.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(master.GoodsSetting.GoodsKey);
				// The other combined-day goods keep their settings and follow the rebuilt master,
				// which is put first.
				var goodsSettings = tradeGoodsList.Where(c=>c !=master&&c.Source ==eTradeGoodsSource.tgsCombiDay).Select(c => c.GoodsSetting).ToList();
				goodsSettings.Insert(0, masterSetting);
				//覆盖商品
				CoverGoods(tradeGoodsList,goodsSettings, false);
			}


			var tacticSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(data.TacticSettings, null, true);
			if (tacticSettings.Count > 0)
			{
				//插入技术策略中准备的内容
				InsertStrategyes(tacticSettings);
			}
			this.WorkspaceIsChanged = true;
		}

		/// <summary>
		/// 执行套用图表模板命令
		/// </summary>
		private void ApplyTemplate_Executed()
		{
			ServiceLocator.Current.GetInstance<IModuleService>().ShowKChartTemplateManager(
				TradeModel.RelationItem != null ? TradeModel.RelationItem.KChartTemplateId : Guid. Empty);
		}
		#endregion

		/// <summary>
		/// 获取主图品种所属于的类别
		/// 如果加载异常，用默认类别1
		/// </summary>
		/// <returns></returns>
		public NativeCategory GetMainGoodsCategory()
		{
			var goodsModel = TradeModel.ReadTradeGoods(MasterLineLayerId);
			if (goodsModel == null)
			{
				// A missing master layer falls back to metal futures, so callers always get a
				// category.
				return NativeCategory.CategoryFutures;
			}
			return goodsModel.GoodsSetting.GoodsKey.Category;
		}
	}
}
