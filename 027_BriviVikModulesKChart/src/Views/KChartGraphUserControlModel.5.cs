using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using torsafen;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Common;
using BriviVik.Common.Interface;
using BriviVik.Common.Services;
using BriviVik.Entities;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.KChart.Properties;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Trade;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.KChart.Views {
	public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance {
		#region 属性
		public string UnitName { get; set; } = "";

		/// <summary>
		/// Returns the fixed name when it already has a unit name. Otherwise, an empty UnitName
		/// gets the smallest free number from 1 upward within the workspace, so with "1" and "2"
		/// taken the result is "3". This has side effects: it always writes UnitName back, and also
		/// m_FixedName.UnitName when a fixed name exists.
		/// </summary>
		private ZenleTec.Modules.Entities.TradeUnit.UnitNameBaseModel GetNewUnitNameBaseModel() {
			if(m_FixedName != null && !string.IsNullOrEmpty(m_FixedName.UnitName))
			    return m_FixedName;
			var unitNameManager = ServiceLocator.Current.GetInstance<IUnitNameManager>();
			var newUnitNameModel = new ZenleTec.Modules.Entities.TradeUnit.UnitNameBaseModel(m_strGroupName, UnitName);
			if (string.IsNullOrEmpty(UnitName)) {
				var number = 1;
				newUnitNameModel.UnitName = number.ToString();
				while (unitNameManager.Contain(WorkSpaceName, newUnitNameModel)) {
					number++;
					newUnitNameModel.UnitName = number.ToString();
				}
			}
			// The workspace registry may hand back an adjusted name, so the result is copied back
			// before UnitName is set. With no workspace the name is only checked, never
			// registered.
			if (!string.IsNullOrEmpty(WorkSpaceName)) {
				var unitNameItem = unitNameManager.AddOrReplaceUnitNameItme(WorkSpaceName, newUnitNameModel, TradeModel);
				newUnitNameModel.CopyNameFrom(unitNameItem);
			}
			UnitName = newUnitNameModel.UnitName;
			if (null != m_FixedName) {
				m_FixedName.UnitName = this.UnitName;
				return m_FixedName;
			}
			return newUnitNameModel;
		}

		/// <summary>
		/// Does nothing without a workspace. It pushes the name to the trade solution and title
		/// only when it differs from the cached one, so repeated calls stay cheap.
		/// </summary>
		public void UpdateSolutionName() {
			if (string.IsNullOrEmpty(WorkSpaceName)) 
				return;
			var newUnitNameModel = GetNewUnitNameBaseModel();
			if (null != cacheUnitName && cacheUnitName.EqualsName(newUnitNameModel)) 
				return;
			cacheUnitName = newUnitNameModel;
			var newGroupKey = cacheUnitName.ConvertToNativeName(WorkSpaceName);
			m_TradeSolutionService.TradeSolution.SetName(newGroupKey);
			Title = newGroupKey.group_name + newGroupKey.unit_name;
			Logger.Info($"KChartGraphUserControlModel.UpdateSolutionName workSpaceName:{newGroupKey.workspace_name}, GroupName:{newGroupKey.group_name}, UnitName:{newGroupKey.unit_name}, SolutionID:{TradeModel.SolutionID}");
		}

		/// <summary>
		/// Unlike UpdateSolutionName, this setter always recomputes, caches and pushes the name,
		/// even for an empty workspace. Setting it also writes UnitName through
		/// GetNewUnitNameBaseModel.
		/// </summary>
		public string WorkSpaceName {
			get {
				return workSpaceName;
			}
			set {
				workSpaceName = value;
				var newUnitNameModel = GetNewUnitNameBaseModel();
				cacheUnitName = newUnitNameModel;
				var newGroupKey = newUnitNameModel.ConvertToNativeName(value);
				
				m_TradeSolutionService.TradeSolution.SetName(newGroupKey);
				this.Title = newGroupKey.group_name + newGroupKey.unit_name;
				Logger.Info($"KChartGraphUserControlModel.UpdateSolutionName From WorkSpaceName workSpaceName:{newGroupKey.workspace_name}, GroupName:{newGroupKey.group_name}, UnitName:{newGroupKey.unit_name}, SolutionID:{TradeModel.SolutionID}");
			}
		}

		public bool WorkspaceIsChanged { get; set; }

		#endregion
		#region 自动化
		/// <summary>
		/// Only nlsLoadOK can start. Other statuses return false, and they show a reason only when
		/// bMsgPropt is set; unlisted statuses fail with no message. Declining the start warning
		/// also returns false.
		/// </summary>
		private bool StartAutoTrade(bool bMsgPropt= true) {
			if (TradeModel.AutoTradeStatus == NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE) {
				CheckResetBindingAccount();
				//auto开始时提示相应信息
				if (bMsgPropt && !ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("自动交易", null)) 
					return false;
				return true;
			}
			else if (bMsgPropt) {
				switch (TradeModel.AutoTradeStatus) {
					case NativeLoadStatus.LS_FLAG_NO_GOODS:
						CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "无有效商品，不能启动自动交易！");
						break;
					case NativeLoadStatus.LS_FLAG_NO_ACCOUNT:
						CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "头寸设置中未勾选交易账户，不能启动自动交易！");
						break;
					case NativeLoadStatus.LS_FLAG_NO_TRADE_FORMULAR:
						CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "未加载公式，不能启动自动交易！");
						break;
					default:
						break;
				}
			}
			return false;
		}

		public void StartAutoTradeStatu(bool bShowMsg = true) {
			// A chart with a fixed name is an auxiliary K-line chart and never starts automated
			// trading.
			if (null != m_FixedName) {
				if(bShowMsg)
				   ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "当前图表为辅助K线，不能启动自动交易！");
				return;
			}
			// Already-running auto trading is left untouched. Start is requested as manual.
			if (TradeModel.IsStatuAuto || !StartAutoTrade(bShowMsg)) return;
			m_TradeSolutionService.SetAutoStatu(true, bManual: true);
		}

		/// <summary>
		/// Deselects only the first selected binding whose account key matches, then pushes the
		/// whole list. Returns quietly when auto is off or no binding matches.
		/// </summary>
		public void StopAccountAutoTrade(InvestorAccountID account, bool byNoAlgoPri, bool bManual) {
			if (!TradeModel.IsStatuAuto)
				return;
			// With byNoAlgoPri, the account is only detached when at least one trade goods has
			// algo trading enabled.
			if (byNoAlgoPri) {
				var goodses = TradeModel.ReadAllTradeGoods();
				var existAlgo = goodses.Exists(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo);
				if (!existAlgo)
					return;
			}
			var userBinding =
			TradeModel.StrategyTradeSetting.AccountBindingList.FirstOrDefault(c => c.Selected && c.AccountID != null && string.Compare(account.Key, c.AccountID.Key) == 0);
			if (userBinding == null)
				return;
			userBinding.Selected = false;
			m_TradeSolutionService.SetTradeAccountBinding(TradeModel.StrategyTradeSetting.AccountBindingList);
			//存在模式算法时，账户停止后不重关闭智能算法开关
			m_TradeSolutionService.SetAutoStatu(true, bManual);
		}

		public void StopAutoTrade() {
			if (!TradeModel.IsStatuAuto) 
				return;
			m_TradeSolutionService.SetAutoStatu(false, true);
		}

		/// <summary>
		/// Returns subscriber keys whose event map contains eventName. An absent or empty
		/// subscription map gives an empty list, never null.
		/// </summary>
		public List<string> GetEventTargets(string eventName) {
			List<string> ret = new List<string>();
			var targets = TradeSolutionService.GetEventSub();
			if (null == targets || targets.Count < 1)
				return ret;
			foreach (var g in targets) {
				var value = g.Value;
				if (null != value && value.ContainsKey(eventName))
					ret.Add(g.Key);
			}
			return ret;
		}

		public void ShowEventSend() {
			var targets = TradeSolutionService.GetEventSub();
			if (null == targets || targets.Count < 1) {
				ShowMessage("未查询到可发送的事件！");
				return;
			}
			// Groups with a null or empty event map are dropped, so the dialog only lists groups
			// that have something to send.
			Dictionary<string, Dictionary<string, List<string>>> generalTargets = new Dictionary<string, Dictionary<string, List<string>>>();
			foreach (var g in targets) {
				var value = g.Value;
				if (null != value && value.Count > 0) {
					generalTargets[g.Key] = value;
				}
			}
			if (generalTargets.Count < 1) {
				ShowMessage("无事件可发送！");
				return;
			}
			ServiceLocator.Current.GetInstance<IModuleService>().ShowGeneralEventSend(generalTargets);
		}

		public void SetIgnoreSingle(CProgramTradeIgnoreSetting setting) {
			TradeModel.ProgramTradeSetting.IgnoreSetting.CopyFrom(setting);
			m_TradeSolutionService.SetIgnoreSingle(TradeModel.ProgramTradeSetting.IgnoreSetting);
		}

		public void SetOrderConfirm(bool bShouldConfirm) {
			TradeModel.ProgramTradeSetting.ExSetting.OrderUserConfirm = bShouldConfirm;
			m_TradeSolutionService.SetOrderConfirm(bShouldConfirm);
		}

		public void SetStrategyShowDialog(bool bShowDialog) {
			TradeModel.ProgramTradeSetting.ExSetting.StrategyShowDialog = bShowDialog;
			m_TradeSolutionService.SetStrategyShowDialog(bShowDialog);
		}

		public void SetTradeAccountBinding(List<CTradeUnitAccountBinding> lsGoodsModels) {
			// The service receives a copy of the list while the model keeps the caller's instance.
			// Later edits to that instance reach the model but not the service.
			var list = lsGoodsModels.ToList();
			TradeModel.StrategyTradeSetting.AccountBindingList = lsGoodsModels;
			m_TradeSolutionService.SetTradeAccountBinding(list);
		}

		public void SetAlgoSettingsToCore() {
			var list = TradeModel.ReadAllTradeGoods();
			m_TradeSolutionService.SetAlgoSetting(list);
		}

		public void SetLayerMappingsToCore() {
			var list = TradeModel.ReadAllTradeGoods();
			m_TradeSolutionService.SetLayerMapping(list);
		}

		public void SetDelegatesToCore() {
			var list = TradeModel.ReadAllTradeGoods();
			m_TradeSolutionService.SetDelegateSetting(list);
		}

		/// <summary>
		/// Requires at least one dynamic user goods layer before any account lookup.
		/// </summary>
		public void ShowPatternOrderCreator() {
			var exist = TradeModel.ReadAllTradeGoods().Exists(c => c.Source == eTradeGoodsSource.tsDynamic);
			if (!exist) {
				ShowMessage("不存在有效的用户商品图层！");
				return;
			}
			var lsTradeAccounts = TradeService.Instance.GetAllLoginInvestorAccount();
			var lsAccountBindings = new List<CTradeUnitAccountBinding>();
			// An account qualifies only with both pattern-trading and tactic-order privileges. Its
			// Selected state is carried over by key from the current bindings.
			foreach (var c in lsTradeAccounts) {
				var patternPri = AuthenService.Instance.QryTradeAccountPrivilege(c.Code, (int)c.BrokeID.ID, NativePrivilegeType.nptPlusPatternTrading, false);
				if (!patternPri.Enable)
					continue;
				var tacticPri = AuthenService.Instance.QryTradeAccountPrivilege(c.Code, (int)c.BrokeID.ID, NativePrivilegeType.nptPlusSendTacticOrder, false);
				if (!tacticPri.Enable)
					continue;
				var model = new CTradeUnitAccountBinding(c);
				model.Selected = TradeModel.StrategyTradeSetting.AccountBindingList.Exists(r => r.Selected && string.Compare(r.Key, c.Key) == 0);
				lsAccountBindings.Add(model);
			}
			if (lsAccountBindings.Count < 1) {
				ShowMessage("请先登录有模式下单和程序化交易权限的账户！");
				return;
			}
			var existPlatformFormula = TradeModel.ReadAllFormular();
			// The first flag tells the creator whether the unit holds more than one trade goods.
			ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternOrderCreator(TradeModel.TradeGoodsCount > 1, existPlatformFormula.Select(r => r.TacticSetting).ToList(), lsAccountBindings, OnPatternOrder);
		}


		/// <summary>
		/// Returns the error text from unit creation, or an empty string when nothing failed or the
		/// dialogs were cancelled. If no unit was created, including on cancel, the author's
		/// temporary tactic database is deleted.
		/// </summary>
		private string OnPatternOrder(CreateTmpPatternOrderParams orderParams) {
			var bSuccessed = false;
			string retError = string.Empty;
			var lsTactics = orderParams.createItem.PatternSet.TacticSettings.Select(c => c.TacticSetting).ToList();
			var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
			bool paramResult;

			if (moduleService.ShowPatternParamSettingUC(orderParams.patternItem, lsTactics, out paramResult, true, true, orderParams.form as System.Windows.Forms.Form, false) &&
				moduleService.ShowWarningOnStartAutoTradeView("模式确认", orderParams.form as System.Windows.Forms.Form)) {
				// Each dynamic goods gets its data range rebuilt from its original setting and its
				// begin time, so the source settings stay unchanged.
				var goodesSettings = TradeModel.ReadAllTradeGoods().Where(c => c.Source == eTradeGoodsSource.tsDynamic).Select(c => new GoodsSettingModel(c.GoodsSetting) {
					DataRangeSetting = CPatternSet.GetDataRangeByOrigin(c.GoodsSetting.DataRangeSetting, c.lBeginTime)
				}).ToList();
				var tactictrading = new CTacticTradeSetting(TradeModel.StrategyTradeSetting.TradeSetting);
				var patternTradeService = ServiceLocator.Current.GetInstance<IPatternTradeService>();
				// K-line patterns create units in one batch call over all goods. Other data types
				// create one unit per goods and stop at the first error, keeping units already
				// made.
				if (orderParams.patternItem.DataType == NativeRuleDataType.ERuleDT_SINGLE) {
					CreateTmpUnitParams unitParams = new CreateTmpUnitParams {
						PatternItem = orderParams.patternItem,
						PatternSet = orderParams.createItem.PatternSet,
						GoodsSettings = goodesSettings,
						Tactics = lsTactics,
						AccountBindings = orderParams.SelectAccounts,
						TacticTradeSetting = tactictrading,
						EnableTradeRule = orderParams.bTradeRule,
						IgnoreHistory = orderParams.bIgnoreHistory
					};
					retError = patternTradeService.CreatePatternUnitWithBatchGoods(unitParams);
					bSuccessed |= unitParams.isHaveSuccessed;
				}
				else {
					int waiteTime = 0;
					foreach (var subGoods in goodesSettings) {
						CreateTmpUnitParams unitParams = new CreateTmpUnitParams {
							PatternItem = orderParams.patternItem,
							PatternSet = orderParams.createItem.PatternSet,
							GoodsSetting = subGoods,
							Tactics = lsTactics,
							AccountBindings = orderParams.SelectAccounts,
							TacticTradeSetting = tactictrading,
							EnableTradeRule = orderParams.bTradeRule,
							IgnoreHistory = orderParams.bIgnoreHistory
						};
						retError = patternTradeService.CreatePatternUnit(unitParams, ref waiteTime);
						bSuccessed |= unitParams.isHaveSuccessed;
						if (!string.IsNullOrEmpty(retError))
							break;
					}
					// A positive wait time from any creation triggers a background save of all
					// unit configs. The save is not awaited.
					if (waiteTime > 0) {
						new Task(() => {
							ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService srv = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService>();
							srv.SaveAllUnitConfigs();
						}).Start();
					}
				}
			}
			if (!bSuccessed)
				TacticService.Instance.DeleteTempDB(orderParams.patternItem.Author);
			return retError;
		}

		public void ShowStrategyCreator() {
			// Only formulas that have at least one line are offered. A formula already in the
			// model, or one that failed to compile, is not inserted.
			var existPlatformFormula = TradeModel.ReadAllFormular().Where(c => c.TacticSetting.Lines.Count > 0).Select(r => r.TacticSetting).ToList();
			var formula = ServiceLocator.Current.GetInstance<IModuleService>().ShowStrategyCreator(existPlatformFormula, null);
			if (null == formula || !formula.IsCompile)
				return;
			var containSame = TradeModel.CheckTradeFormular(formula.Code);
			if (containSame)
				return;
			InsertStrategyes(new List<CTacticSetting>() { new CTacticSetting(formula, true) });
		}
		public void OnDoubleClickStrategyName(TradeFormularModel currentFormular) {
			if (null == currentFormular || null == currentFormular.TacticSetting.Master) {
				return;
			}
			if (currentFormular.TacticSetting.Master.IsSrcCodeEmpty) {
				System.Windows.Forms.MessageBox.Show($"无源码公式:{currentFormular.Code}不支持编辑！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}
			if (currentFormular.TacticSetting.Master.IsSrcCodeInvisible) {
				System.Windows.Forms.MessageBox.Show($"密文源码公式:{currentFormular.Code}不支持编辑！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}
			// Trading-rule strategies open in the strategy creator instead of the tactic editor.
			// If the creator lacks the item, the editor is used.
			if (TacticService.Instance.GetTradeRuleType(currentFormular.Code, false, "") == NativeTradeRuleType.ERule_Strategy) {
				var strategyItem = ServiceLocator.Current.GetInstance<IStrategyCreatorService>().GetStrategyItem(currentFormular.Code);
				if (null != strategyItem) {
					var existStragryItems = TradeModel.ReadAllFormular().Where(c => c.TacticSetting.Lines.Count > 0).Select(r => r.TacticSetting);
					var newStrategyItem = ServiceLocator.Current.GetInstance<IModuleService>().ShowStrategyCreator(existStragryItems.ToList(), strategyItem);
					if (null != newStrategyItem) {
						// The old strategy is removed before the check. An edited item that no
						// longer compiles leaves the unit without it.
						DeleteStrategy(newStrategyItem.Code);
						if (newStrategyItem.IsCompile)
							InsertStrategyes(new List<CTacticSetting>() { new CTacticSetting(newStrategyItem, true) });
					}
					return;
				}
			}
			ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticEditor(currentFormular.Code, currentFormular.Author, false);
		}
		#endregion
		#region IGoodsInstance
		/// <summary>
		/// Each term is a base unit times a count, so M5 is etM1 with 5 and H4 is etH1 with 4. The
		/// leading true selects the N variants (NS, NM, ND).
		/// </summary>
		private void T1Term_Executed() {
			ChangeTerm(false, ETerm.Tick, 1);
		}

		private void S10Term_Executed() {
			ChangeTerm(false, ETerm.Seconds, 10);
		}

		private void NSTerm_Executed() {
			ChangeTerm(true, ETerm.Seconds, 10);
		}

		private void M1Term_Executed() {
			ChangeTerm(false, ETerm.Minitus, 1);
		}

		private void M5Term_Executed() {
			ChangeTerm(false, ETerm.Minitus, 5);
		}

		private void M15Term_Executed() {
			ChangeTerm(false, ETerm.Minitus, 15);
		}

		private void M30Term_Executed() {
			ChangeTerm(false, ETerm.Minitus, 30);
		}

		private void H1Term_Executed() {
			ChangeTerm(false, ETerm.Hour, 1);
		}

		private void H4Term_Executed() {
			ChangeTerm(false, ETerm.Hour, 4);
		}

		private void NMTerm_Executed() {
			ChangeTerm(true, ETerm.Minitus, 1);
		}


		private void D1Term_Executed() {
			ChangeTerm(false, ETerm.Day, 1);//等效于 24小时
		}

		private void NDTerm_Executed() {
			ChangeTerm(true, ETerm.Day, 1);
		}

		private void W1Term_Executed() {
			ChangeTerm(false, ETerm.Week, 1);
		}

		private void MNTerm_Executed() {
			ChangeTerm(false, ETerm.Minitus, 1);
		}
		/// <summary>
		/// Not available on the TBSmart build. Every enabled trading formula must still resolve in
		/// the tactic manager, and one missing formula aborts the whole optimization.
		/// </summary>
		private void ParamOptimize_Executed() {
			if (AppHelper.IsTBSmart)
				return;
			var existFormula = TradeModel.ReadAvailabTradingFormular().Where(x => x.Enabled).ToList();
			if (existFormula.Count < 1) {
				ShowMessage("不存在有效的交易策略参数优化报告，请检查公式应用！");
				return;
			}
			var tacticManager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
			foreach (var fc in existFormula) {
				var formula = tacticManager.GetStrategy(fc.Master.Code, true, fc.Master.Author);
				if (null == formula) {
					ShowMessage($"{fc.Master.Code}已从公式列表中删除，不允许进行参数优化！");
					return;
				}
			}
			var optimizeSettingsUC = new OptimizeSettingUC(false);
			var viewModel = optimizeSettingsUC.ViewModel;
			viewModel.Init(m_TradeSolutionService.TradeSolution.GetName(), existFormula);
			viewModel.CalcSetting.Update(TradeModel.TacticTradeSetting);
			FormOptions options = new FormOptions("优化参数设置") {
				Owner = null,
				ShowDialog = true,
				ShowMaximizeBox = false,
				ShowMinimizeBox = false,
				ShowInTaskbar = false,
				NoResize = false,
				PressEscKeyToClose = true,
				FormSize = optimizeSettingsUC.Size
			};
			ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(optimizeSettingsUC, options);
			// A result run shows the report directly. A silent run queues a batch task keyed by
			// the cached group and unit names.
			if (EOptimizeViewResult.eOK == viewModel.eOptimizeViewResult) { //optimize
				ShowOptimizeResult(viewModel.OptimizeOptions, viewModel.CalcSetting);
			}
			else if(EOptimizeViewResult.eTask == viewModel.eOptimizeViewResult) {
				ServiceLocator.Current.GetInstance<IBatchOptimizeService>().PushTasks(new COptimizeRptArgs(cacheUnitName.GroupName, cacheUnitName.UnitName,
					TradeModel.ReadAllTradeGoods(), m_TradeSolutionService.TradeSolution, viewModel.OptimizeOptions, viewModel.CalcSetting, TradeModel.TacticTradeSetting), false);
			}
		}


		/// <summary>
		/// With group "G", code "X" and term "5m" this gives "G_X_5m". Without a master line it is
		/// just the group name.
		/// </summary>
		private string GetOptimizeTaskName() {
			string taskName = m_strGroupName;
			TradeGoodsModel kLine = TradeModel.ReadTradeGoods(MasterLineLayerId);
			if (null != kLine) {
				taskName = $"{taskName}_{kLine.Code}_{kLine.TermDesc}";
			}
			return taskName;
		}
		/// <summary>
		/// Same source as the task name without the group, for example "X_5m". Without a master
		/// line it is empty.
		/// </summary>
		private string GetOptimizeUnitName() {
			string unitName = string.Empty;
			TradeGoodsModel kLine = TradeModel.ReadTradeGoods(MasterLineLayerId);
			if (null != kLine) {
				unitName = $"{kLine.Code}_{kLine.TermDesc}";
			}
			return unitName;
		}

		#endregion
	}
}
