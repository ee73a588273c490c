using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Entities.Enums;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using LanroVik;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Services;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix;
using BriviVik.Modules.KChart.Properties;
using DevExpress.Mvvm.DataAnnotations;

namespace BriviVik.Modules.KChart.Views
{
	/// <summary>
	/// K线图视图
	/// </summary>
	public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
	{
		/// <summary>
		/// 插入指标
		/// </summary>
		/// <param name="lsTactics"></param>
		[Command(false)]
		public void InsertStrategyes(List<CTacticSetting> lsTactics)
		{
			// An empty list is a no-op, so no copy is made and the service is never called.
			if (lsTactics.Count == 0) return;

			// Work on the copies that the helper returns, not on the caller's list. Every check,
			// model change and service call below uses these copies.
			lsTactics = CKChartCopyHelper.Instance.GetNewTacticSettings(lsTactics, null, true);

			var lsNewTactics = new List<CTacticSetting>();
			var lsDeleteIds = new List<string>();
			foreach (var newTactic in lsTactics)
			{
				// A formula whose code is already on the chart is skipped when the stored one has
				// the same Author. If the Author differs, the stored formula is deleted first and
				// the incoming one is added in its place. A new code is simply added.
				if (TradeModel.CheckTradeFormular(newTactic.Master.Code))
				{
					if (TradeModel.ReadTradeFormular(newTactic.Master.Code).Author == newTactic.Master.Author)
						continue;
					lsDeleteIds.Add(newTactic.Master.Code);
				}
				lsNewTactics.Add(newTactic);
			}
			// The replaced formulas are deleted before the promotion check. Each deletion goes
			// through DeleteStrategy, which sends its own service call and keeps its own rollback.
			foreach (var id in lsDeleteIds)
				DeleteStrategy(id);

			// Stop here if every incoming formula was an unchanged duplicate. Nothing is left to
			// add.
			if (lsNewTactics.Count == 0) return;
			if (!CheckShowPromotion(lsNewTactics)) return;

			// The change is applied in a fixed order: the model first, then the chart view and
			// title, and only then the backing service. The second callback can then undo exactly
			// this list.
			foreach (var tactic in lsNewTactics)
				TradeModel.AddTradeFormular(new TradeFormularModel(tactic));

			ViewAction.InsertStrategyes(lsNewTactics);

			RefreshTitle();

			m_TradeSolutionService.InsertStrategyes(lsNewTactics,
				() =>
				{
				},
				() =>
				{
					// Rollback: remove the added codes from the model and refresh the title at
					// once. The view removal is queued through m_ViewActionQueue rather than done
					// inside the callback.
					foreach (var tactic in lsNewTactics)
						TradeModel.DeleteTradeFormular(tactic.Master.Code);

					RefreshTitle();

					m_ViewActionQueue.Enqueue(
						() =>
						{
							foreach (var tactic in lsNewTactics)
								ViewAction.DeleteStrategy(tactic.Master.Code);
						});
				});
		}

		/// <summary>
		/// 清空指标
		/// </summary>
		/// <param name="bSightLessOut">是否需要清除只作用于当前设置的公式</param>
		[Command(false)]
		public void ClearStrategyes(bool bSightLessOut = false)
		{
			// Take this snapshot before anything is cleared. It is the only copy the rollback
			// callback can restore from.
			var backup = TradeModel.ReadAllFormular();

			// Only ask for confirmation when the caller sets bSightLessOut and at least one
			// formula is sight-less. Answering Cancel returns before the model, the view or the
			// service is touched.
			if (bSightLessOut)
			{
				List<string> sightLessOuts = backup.Where(c => c.TacticSetting.Master.IsSightLess).Select(c => c.Code).ToList();

				if (sightLessOuts.Count > 0)
				{
					if (MessageBox.Show($"公式[{String.Join(",", sightLessOuts)}]仅限本工作区可用，删除后不可恢复，是否继续删除？", "清空确认",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return;
				}
			}

			// Clearing follows the same order as inserting: the model, then the view and title,
			// then the service.
			TradeModel.ClearTradeFormulars();

			ViewAction.ClearStrategyes();

			RefreshTitle();

			m_TradeSolutionService.ClearStrategyes(
				() =>
				{
				},
				() =>
				{
					// Rollback re-adds every formula from the snapshot to the model, refreshes the
					// title, and then queues one view insert with all their settings.
					var lsTactics = new List<CTacticSetting>();
					foreach (var one in backup)
					{
						TradeModel.AddTradeFormular(one);
						lsTactics.Add(one.TacticSetting);
					}
					RefreshTitle();

					m_ViewActionQueue.Enqueue(
					() =>
					{
						ViewAction.InsertStrategyes(lsTactics);
					});
				});
		}

		/// <summary>
		/// 模块删除指标验证
		/// </summary>
		/// <param name="code"></param>
		/// <param name="isSightLess">当前指标是否只作用于本工作区设置的标志</param>
		/// <returns></returns>
		public string GetDeleteStrategyError(string code, out bool isSightLess)
		{
			// isSightLess is set before the permission check. The caller therefore still gets the
			// flag when deletion is refused, but not when the code does not exist.
			isSightLess = false;
			var model = TradeModel.ReadTradeFormular(code);
			if (model == null)
				return "公式" + code + "不存在！";

			isSightLess = model.TacticSetting.Master.IsSightLess;
            // An empty string means the delete is allowed. Any other value is a message to show
            // the user.
            if (!ModuleItem.IsUICanModify(ModuleImportSetting))
				return "本工作区不能增删公式！";
            return string.Empty;
		}

		/// <summary>
		/// 模块内部删除指标
		/// </summary>
		/// <param name="code"></param>
		[Command(false)]
		public void DeleteStrategy(string code)
		{
			// Keep the model read here before deleting. The rollback callback adds this same
			// instance back and inserts its TacticSetting into the view.
			var model = TradeModel.ReadTradeFormular(code);
			// An unknown code does nothing and sends no service call.
			if (model == null)
				return;
			TradeModel.DeleteTradeFormular(code);

			ViewAction.DeleteStrategy(code);

			RefreshTitle();

			m_TradeSolutionService.DeleteStrategy(code,
				() =>
				{
				},
				() =>
				{
					TradeModel.AddTradeFormular(model);

					RefreshTitle();

					m_ViewActionQueue.Enqueue(
					() =>
					{
						ViewAction.InsertStrategy(model.TacticSetting);
					});
				});
		}

		/// <summary>
		/// 设置审计交易参数
		/// </summary>
		/// <param name="tactictradesetting"></param>
		[Command(false)]
		public void SetChartTradeSetting(CTacticTradeSetting tactictradesetting)
		{
			// The local setting is applied before the service call, and no rollback is passed
			// here. If the service fails, the local setting stays as it is.
			TradeModel.SetTacticTradeSetting(tactictradesetting);
			m_TradeSolutionService.SetChartTradeSetting(tactictradesetting);
		}

	    /// <summary>1秒菜单选择标记,绑定到菜单的CheckState</summary>
	    public bool T1TermChecked
	    {
	        get { return GetProperty(() => T1TermChecked); }
	        set { SetProperty(() => T1TermChecked, value); }
	    }

	    public bool S10TermChecked
	    {
            get { return GetProperty(() => S10TermChecked); }
            set { SetProperty(() => S10TermChecked, value); }
        }

	    public bool NSTermChecked
	    {
            get { return GetProperty(() => NSTermChecked); }
            set { SetProperty(() => NSTermChecked, value); }
        }

	    /// <summary>1分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool M1TermChecked
	    {
	        get { return GetProperty(() => M1TermChecked); }
	        set { SetProperty(() => M1TermChecked, value); }
	    }

        /// <summary>5分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool M5TermChecked
        {
            get { return GetProperty(() => M5TermChecked); }
            set { SetProperty(() => M5TermChecked, value); }
        }
	    

        /// <summary>15分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool M15TermChecked
        {
            get { return GetProperty(() => M15TermChecked); }
            set { SetProperty(() => M15TermChecked, value); }
        }

        /// <summary>30分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool M30TermChecked
        {
            get { return GetProperty(() => M30TermChecked); }
            set { SetProperty(() => M30TermChecked, value); }
        }

        /// <summary>1小时菜单选择标记,绑定到菜单的CheckState</summary>
        public bool H1TermChecked
        {
            get { return GetProperty(() => H1TermChecked); }
            set { SetProperty(() => H1TermChecked, value); }
        }

        /// <summary>4小时菜单选择标记,绑定到菜单的CheckState</summary>
        public bool H4TermChecked
        {
            get { return GetProperty(() => H4TermChecked); }
            set { SetProperty(() => H4TermChecked, value); }
        }

        /// <summary>n分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool NMTermChecked
        {
            get { return GetProperty(() => NMTermChecked); }
            set { SetProperty(() => NMTermChecked, value); }
        }

        /// <summary>1日菜单选择标记,绑定到菜单的CheckState</summary>
        public bool D1TermChecked
        {
            get { return GetProperty(() => D1TermChecked); }
            set { SetProperty(() => D1TermChecked, value); }
        }

        /// <summary>n日菜单选择标记,绑定到菜单的CheckState</summary>
        public bool NDTermChecked
        {
            get { return GetProperty(() => NDTermChecked); }
            set { SetProperty(() => NDTermChecked, value); }
        }

        /// <summary>1周菜单选择标记,绑定到菜单的CheckState</summary>
        public bool W1TermChecked
        {
            get { return GetProperty(() => W1TermChecked); }
            set { SetProperty(() => W1TermChecked, value); }
        }

        /// <summary>1月菜单选择标记,绑定到菜单的CheckState</summary>
        public bool MNTermChecked
        {
            get { return GetProperty(() => MNTermChecked); }
            set { SetProperty(() => MNTermChecked, value); }
        }

	    /// <summary>
	    /// Plain auto-property, so changing it raises no property notification, unlike the Checked
	    /// flags above.
	    /// </summary>
	    public eTradeQuoteType TradeQuoteType { get; set; }

        /// <summary>
        /// 调整菜单选中标记,便于用户一眼看出当前合约的周期设定
        /// </summary>
        [Command(false)]
        public void RefreshTermCheckStatus(CKLineGraph kinegraph)
        {
            if (kinegraph == null)
                return;
            var valueByIndex = TradeModel.ReadTradeGoods(kinegraph.LayerId);
            if (valueByIndex == null)
                return;

            // Reset every flag first so that at most one menu item stays checked. A term not
            // handled below leaves all of them unchecked.
            T1TermChecked = false;
            S10TermChecked = false;
            NSTermChecked = false;
            M1TermChecked = false;
            M5TermChecked = false;
            M15TermChecked = false;
            M30TermChecked = false;
            H1TermChecked = false;
            H4TermChecked = false;
            NMTermChecked = false;
            D1TermChecked = false;
            NDTermChecked = false;
            W1TermChecked = false;
            MNTermChecked = false;

            switch (valueByIndex.GoodsSetting.DataRangeSetting.DataRange.Term)
            {
                case ETerm.Tick:
                    T1TermChecked = true;
                    break;
                case ETerm.Seconds:
                {
                    // Only a 10-second term has its own item. Any other seconds value, for example
                    // 30, checks the N-seconds item.
                    var nValue =
                        valueByIndex.GoodsSetting.DataRangeSetting.DataRange.NValue;
                    if (nValue == 10)
                    {
                        S10TermChecked = true;
                    }
                    else
                    {
                        NSTermChecked = true;
                    }
                }
                    break;
                case ETerm.Minitus:
                    // Minute values 1, 5, 15 and 30 have their own items. Other values, for
                    // example 3, check the N-minutes item.
                    switch (valueByIndex.GoodsSetting.DataRangeSetting.DataRange.NValue)
                    {
                        case 1:
                            M1TermChecked = true;
                            break;
                        case 5:
                            M5TermChecked = true;
                            break;
                        case 15:
                            M15TermChecked = true;
                            break;
                        case 30:
                            M30TermChecked = true;
                            break;
                        default:
                            NMTermChecked = true;
                            break;
                    }
                    break;
                case ETerm.Hour:
                    // Hours 1 and 4 have their own items. Other hour values, for example 2, also
                    // fall back to NMTermChecked, because there is no N-hours flag.
                    switch (valueByIndex.GoodsSetting.DataRangeSetting.DataRange.NValue)
                    {
                        case 1:
                            H1TermChecked = true;
                            break;
                        case 4:
                            H4TermChecked = true;
                            break;
                        default:
                            NMTermChecked = true;
                            break;
                    }
                    break;
                case ETerm.Day:
                {
                    var nValue = valueByIndex.GoodsSetting.DataRangeSetting.DataRange.NValue;
                    // A daily term checks the 1-day item only when NValue is 1. Any other value
                    // checks the N-days item.
                    if (nValue == 1)
                    {
                        D1TermChecked = true;
                    }
                    else
                    {
                        NDTermChecked = true;
                    }
                }
                    break;
                case ETerm.Week:
                {
                    W1TermChecked = true;
                }
                    break;
                case ETerm.Month:
                {
                    MNTermChecked = true;
                }
                    break;
            }

            // Push the flags to the menu once, after all of them are set, rather than once per
            // property.
            ViewAction.ApplyTermCheckStatus();

            // The term change is applied onward only when the view's current graph is the master
            // layer and IsHandleGoodsChanged is set. Menu marks for other layers stay local to
            // those layers.
            if (ViewAction.CurrentKLineGraph.LayerId == masterLayerIndex && IsHandleGoodsChanged)
            {
                ApplyTermChanged(valueByIndex.GoodsSetting.DataRangeSetting);
            }
        }

        /// <summary>
        /// 更新K线商品LayerSeq
        /// </summary>
        [Command(false)]
        public void UpdateKChartGraphSeq(List<int> LayerIndexList)
        {
            // The order is passed to TradeModel exactly as given. No check is made here against
            // the layers that exist.
            TradeModel.UpdateSeq(LayerIndexList);
        }

        #region 绑定命令
        /// <summary> K线页面设置 </summary>
        public DelegateCommand KLinePageSettingCommand { get; set; }

        /// <summary> K线商品设置 </summary>
        public DelegateCommand KLineGoodsSettingCommand { get; set; }

        /// <summary> 批量设置 </summary>
        public DelegateCommand BatchSettingCommand { get; set; }

        /// <summary> K线策略设置 </summary>
        public DelegateCommand KLineTacticsSettingCommand { get; set; }

        /// <summary> 参数快速调整 </summary>
        public DelegateCommand ParamDynamicChangeCommand { get; set; }

        /// <summary> 插入商品 </summary>
        public DelegateCommand InsertGoodsCommand { get; set; }

        /// <summary> 插入策略 </summary>
        public DelegateCommand InsertTaticsCommand { get; set; }

        /// <summary>插入策略和商品 </summary>
        public DelegateCommand InsertTaticsAndGoodsCommand { get; set; }

        /// <summary>1秒</summary>
        public DelegateCommand T1TermCommand { get; set; }

        /// <summary> 10秒 </summary>
        public DelegateCommand S10TermCommand { get; set; }

        /// <summary> N*秒 </summary>
        public DelegateCommand NSTermCommand { get; set; }
        
        /// <summary> 1分钟 </summary>
        public DelegateCommand M1TermCommand { get; set; }

        /// <summary> 5分钟 </summary>
        public DelegateCommand M5TermCommand { get; set; }

        /// <summary> 15分钟 </summary>
        public DelegateCommand M15TermCommand { get; set; }

        /// <summary> 30分钟 </summary>
        public DelegateCommand M30TermCommand { get; set; }

        /// <summary> 1小时 </summary>
        public DelegateCommand H1TermCommand { get; set; }

        /// <summary> 4小时 </summary>
        public DelegateCommand H4TermCommand { get; set; }

        /// <summary> N分钟 </summary>
        public DelegateCommand NMTermCommand { get; set; }
        
        /// <summary> 1日 </summary>
        public DelegateCommand D1TermCommand { get; set; }

        /// <summary> N日 </summary>
        public DelegateCommand NDTermCommand { get; set; }

        /// <summary> 1周 </summary>
        public DelegateCommand W1TermCommand { get; set; }

        /// <summary> 1月 </summary>
        public DelegateCommand MNTermCommand { get; set; }

        #region 优化命令


        /// <summary> 参数优化 </summary>
        public DelegateCommand ParamOptimizeCommand { get; set; }

        /// <summary> 盈利测试 </summary>
        public DelegateCommand ProfitTestCommand { get; set; }

        /// <summary> 优化报表管理 </summary>
        public DelegateCommand OptimizeRptManagerCommand { get; set; }

        /// <summary> 批量优化（添加优化任务到服务器） </summary>
        public DelegateCommand BatchInsertOptimizeTaskCommand { get; set; }

        #endregion
        /// <summary> 数据窗口 </summary>
        public DelegateCommand DataWindowCommand { get; set; }

        /// <summary> 数据刷新 </summary>
        public DelegateCommand DataRefreshCommand { get; set; }

        /// <summary> 窗口关闭 </summary>
        public DelegateCommand CloseWinCommand { get; set; }

        /// <summary> 按键按下 </summary>
        public DelegateCommand<System.Windows.Forms.KeyEventArgs> KeyDownCommand { get; set; }

        /// <summary> 按键弹起 </summary>
        public DelegateCommand<System.Windows.Forms.KeyPressEventArgs> KeyPressCommand { get; set; }

        #region 剪贴板
        /// <summary> 拷贝图形 </summary>
        public DelegateCommand CopyChartCommand { get; set; }

        /// <summary> 拷贝指标 </summary>
        public DelegateCommand CopyTacticCommand { get; set; }

        /// <summary> 拷贝图形和指标 </summary>
        public DelegateCommand CopyChartAndTacticCommand { get; set; }

        /// <summary> 粘贴到所选图形 </summary>
        public DelegateCommand PastToChartCommand { get; set; }

        /// <summary> 粘贴到所选图形并插入指标 </summary>
        public DelegateCommand PastToChartWithInsertTacticCommand { get; set; }

        /// <summary> 应用模板 </summary>
        public DelegateCommand ApplyTemplateCommand { get; set; }

        /// <summary> 模板另存为 </summary>
        public DelegateCommand<object[]> SaveAsTemplateCommand { get; set; }
        #endregion

        #region 本地模拟方案
        /// <summary> 仓位计算器 </summary>
        public DelegateCommand PositionCalculationCommand { get; set; }
        /// <summary> 导入方案信息 </summary>
        public DelegateCommand ImportTradeUnitCommand { get; set; }
        /// <summary> 导出方案信息 </summary>
        public DelegateCommand ExportTradeUnitCommand { get; set; }
        #endregion

        /// <summary>加入自选</summary>
        public DelegateCommand<CustomQuoteItem> AddToCustomQuoteCommand { get; set; }

        /// <summary>策略编辑器</summary>
        public DelegateCommand EditorTacticsCommand { get; set; }

        /// <summary>删除策略</summary>
        public DelegateCommand DeleteTaticsCommand { get; set; }

        /// <summary>直发小面板</summary>
        public DelegateCommand QuickSendCommand { get; set; }

        /// <summary>组合下单</summary>
        public DelegateCommand CombiSendCommand { get; set; }

        /// <summary>打开批量发送</summary>
        public DelegateCommand EnableBatchSendCommand { get; set; }

        /// <summary>添加委托到批量发送</summary>
        public DelegateCommand AppendToBatchSendCommand { get; set; }

        /// <summary>提取调试信息</summary>
        public DelegateCommand ExportDebugInfoCommand { get; set; }
        #endregion 绑定命令

        #region K线页面设置
        private void KLinePageSetting_Executed()
        {
            var uc = new KLinePageSettingUC();

            var viewModel = uc.ViewModel;
            if (viewModel == null) return;

            // Custom coordinate range is switched off before the dialog opens. Only a coordinate
            // change made in the dialog switches it back on.
            ViewAction.SetCustomCoordinateRange(false);

            var modelSetting = ViewAction.GetPageSettingsModel();
            // Clone before Init, because the dialog's live preview applies changes to the chart
            // while it is open. Cancel restores from this clone.
            var cloneModel =modelSetting.Clone();

            viewModel.Init(modelSetting);
            // Both handlers preview each change on the chart while the dialog is shown. They are
            // removed after the modal call returns, so the view model does not keep calling into
            // this chart.
            viewModel.SettingChangedEvent += SettingChangedEventMethod;
            viewModel.CoordinateRangeChangedEvent += CoordinateRangeChangedEventMethod;
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("页面设置", uc.Size, true));
            // Only OK marks the workspace as changed. Any other result puts the page settings back
            // to their state before the dialog opened.
            if (viewModel.Result == MessageResult.OK)
            {
                ViewAction.ApplyPageSettings(viewModel.Model);
                WorkspaceIsChanged = true;
            }
            else
            {
                ViewAction.ApplyPageSettings(cloneModel);
            }

            viewModel.SettingChangedEvent -= SettingChangedEventMethod;
            viewModel.CoordinateRangeChangedEvent -= CoordinateRangeChangedEventMethod;
        }

        private void CoordinateRangeChangedEventMethod(PageSettingModel model)
        {
            if (model == null) return;
            // A coordinate change from the dialog turns on the custom range before it applies the
            // model.
            ViewAction.SetCustomCoordinateRange(true);
            ViewAction.ApplyPageSettings(model);
        }

        /// <summary>
        /// Reads the current page settings, changes only the axis type, and applies the whole model
        /// back to the view.
        /// </summary>
        public void ChangeAxisType(EAxisType axisType)
        {
            var model = ViewAction.GetPageSettingsModel();
            model.CoordinateSetting.AxisType = axisType;
            ViewAction.ApplyPageSettings(model);
        }

        private void SettingChangedEventMethod(PageSettingModel model)
        {
            ViewAction.ApplyPageSettings(model);
        }
        #endregion

        #region K线商品设置
        private void KLineGoodsSetting_Executed()
        {
        }
        #endregion
    }
}
