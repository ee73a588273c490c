/*
 * Command handlers for the pattern trading view that start, stop, reload, batch-optimize and
 * evaluate pattern units. Every start path filters candidate units and passes them to
 * StartAutoTrade. That method first refreshes each unit's account selections against trading
 * privileges and saves the changed settings in one batch. It then drops units that lack contract
 * data, a tradable strategy or a required account, and returns the rest for StartTradeUnits. Stop
 * paths pick units the trade service reports as started and hand them back to that service. The
 * selection readers and message services come from the rest of the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Tactic;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {
        private void ReloadTactics_Executed()
        {
            // Keeps loaded units that carry at least one formula whose master is a user type;
            // FindIndex >= 0 serves only as an existence test.
            List<PatternTreeUnitModel> selectTreeUnits = ReadSelectedTradeTreeUnits(false,false).Where(c => c.DataObject.Loaded && c.DataObject.Formulars.FindIndex(d=>d.TacticSetting.Master.IsUserType) >= 0).ToList();
            if (selectTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择加载了用户公式的模式单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            ITacticManagerService mService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            // Only compiled user-type formulas are offered for reloading, whatever units were
            // selected.
            List<CFuncModel> lsTactics = mService.ReadFilterFormulars(c => c.IsCompile && c.IsUserType);
            if (lsTactics.Count<1)
            {
                MessageBoxService.ShowMessage("没有可供重新加载的公式！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            // The reload runs on a thread-pool task that is never awaited, so this handler returns
            // before HandleReLoadTactics finishes and exceptions raised inside it are not observed
            // here. IsRemove false asks for a reload rather than a removal.
            Task task = new Task(() => HandleReLoadTactics(null, new ReLoadTacticEventArgs()
            {
                Tactics = lsTactics,
                IsRemove = false,
                AllUnits = selectTreeUnits
            }));
            task.Start();             
        }

        private void CopyAccountRates_Executed()
        {
        }

        private void SelectAllUnit_Executed()
        {
        }

        #region 按钮交易单元右键菜单

        void StartAutoTrade_Executed()
        {
            // A unit qualifies only when it is loaded, not trade-locked and its run status allows
            // a start.
            List<PatternUnitModel> _OpList = ReadSelectedTradeUnit(false,false).Where(c=>c.Loaded && !c.TradeLock && c.RunStatuCanStart).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的未完成模式单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            // StartAutoTrade may return fewer units than it receives, or none if the user declines
            // the warning, so only the returned list is started.
            List<PatternUnitModel> waitlist = StartAutoTrade(_OpList, true);
            if (waitlist.Count > 0)
            {
                StartTradeUnits(waitlist, true);
            }
        }

        void StartAllAutoTrade_Executed()
        {
            StartAllAutoTrade();
        }

        /// <summary>
        /// Scans every tree unit rather than the selection; passing false suppresses the empty-list
        /// message and the prompts in StartAutoTrade and StartTradeUnits, so this can run without
        /// user interaction.
        /// </summary>
        public void StartAllAutoTrade(bool bMsgPropt = true)
        {
            List<PatternUnitModel> _OpList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel o in TradeUnits)
            {
                // Run status is read from the tree node here, while the other start paths read it
                // from the data object.
                if (o.DataObject.TradeLock == false && o.DataObject.Loaded && o.RunStatuCanStart)
                {
                    _OpList.Add(o.DataObject);
                }
            }

            if (_OpList.Count == 0)
            {
                if (bMsgPropt)
                {
                    MessageBoxService.ShowMessage("没有可启动的未完成模式单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                }                
                return;
            }

            List<PatternUnitModel> waitlist = StartAutoTrade(_OpList, bMsgPropt);
            if (waitlist.Count > 0)
            {
                StartTradeUnits(waitlist, bMsgPropt);
            }
        }

        /// <summary>
        /// Applies the same filter without prompts. With an empty result, StartAutoTrade finds zero
        /// waiting and zero requested units, shows no reason message and returns an empty list, so
        /// nothing starts.
        /// </summary>
        public void StartPatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            List<PatternUnitModel> _OpList = listPatternUnit.Where(c => c.Loaded && !c.TradeLock && c.RunStatuCanStart).ToList();

            List<PatternUnitModel> waitlist = StartAutoTrade(_OpList, false);
            if (waitlist.Count > 0)
            {
                StartTradeUnits(waitlist, false);
            }
        }

        /// <summary>
        /// Runs in two phases: it synchronises account selections with privileges, then narrows the
        /// units in three successive filters whose counts also build the failure reason.
        /// </summary>
        List<PatternUnitModel> StartAutoTrade(List<PatternUnitModel> _OpList, bool bMsgPropt = true)
        {
            //2015.12.25添加交易账户选择检查
            List<PatternUnitModel> listHavAccountSelect = new List<PatternUnitModel>();
            List<CTradeUnitStrategyTradeSetting> listDirtSetting = new List<CTradeUnitStrategyTradeSetting>();
            bool bDirt = false;
            foreach (PatternUnitModel op in _OpList)
            {
                // Reset per unit so that only settings whose bindings actually changed are saved.
                bDirt = false;
                foreach (CTradeUnitAccountBinding accountSelect in op.StrategyTradeSetting.AccountBindingList)
                {
                    // A binding without an account is always deselected and marked changed, even
                    // if it was already unselected.
                    if (null == accountSelect.AccountID)//合约交易账户选择：如果账户不存在，则没有权限
                    {
                        accountSelect.Selected = false;
                        bDirt = true;
                        continue;
                    }

                    // Starts as true, so when a rule property exists but the strategy is not
                    // auth-auto, the account ends up selected without any privilege query.
                    bool bSetting = true;  
//检查账户权限
                    if (bSetting)
                    {
                        // The rule property depends only on the unit, yet it is fetched again for
                        // every binding of that unit.
                        CNativeTradeRuleProperty rulePro = TacticService.Instance.GetTradeRuleProerty(op.PatternCode, true, op.PatternAuthor);
                        if (null == rulePro)
                        {
                            // Without a rule property, the account's own programmatic-order
                            // privilege for its code and broker decides the selection.
                            bSetting = AuthenService.Instance.QryTradeAccountPrivilege(accountSelect.AccountID.Code, (int)accountSelect.AccountID.BrokeID.ID, NativePrivilegeType.PTA_PROCEDURALORDER, false).Enable;
                        }
                        else
                        {
                            CPatternItem item = new CPatternItem(rulePro);
                            if (item.IsAuthAuto) //授权的交易策略需要检查账户权限
                            {
                                bSetting = item.IsTradeAccountEnableAuto(accountSelect.AccountID.Code, accountSelect.AccountID.BrokeID.ID);
                            }                            
                        }
                    }

                    // Writing only on change keeps untouched settings out of the save batch.
                    if (accountSelect.Selected != bSetting)
                    {
                        accountSelect.Selected = bSetting;
                        bDirt = true;
                    }
                    
                }
                if (bDirt)
                {
                    listDirtSetting.Add(op.StrategyTradeSetting);
                }
            }
            //更新自动交易的账户设置
            if (listDirtSetting.Count>0)
            {
                // Saved before any filtering, so corrected selections persist even if the unit is
                // later rejected or the user cancels the warning.
                PatternTradeService.SetAccountSetting(listDirtSetting);
            }
            
            // Contract data is required only when the strategy's extended property enables a data
            // source; a unit with no rule property always passes this step.
            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> listHavData = _OpList.Select(c => new KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>(c, TacticService.Instance.GetTradeRuleProerty(c.PatternCode, true, c.PatternAuthor))).ToList().
                Where(c => c.Value == null || c.Value.ExtProperty == null || !c.Value.ExtProperty.EnableDataSource || c.Key.Goods.Count > 0).ToList();
            // A unit needs at least one formula whose setting is available for trading.
            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> listHavStrategy = listHavData.
                Where(c => c.Key.Formulars.Exists(d=>d.TacticSetting.AvailabTrading)).ToList();
            // An account is required only for strategies whose style type counts as style trading;
            // those need at least one selected binding after the phase above.
            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> _WaitList = listHavStrategy.
                Where(c => c.Value == null || c.Value.ExtProperty == null || !CPatternItem.IsStyleTrade(c.Value.ExtProperty.styleType) || c.Key.StrategyTradeSetting.AccountBindingList.Exists(d => d.Selected)).ToList();
            if (_WaitList.Count > 0)
            {
                if (bMsgPropt)
                {
                    // The confirmation appears only when prompting and some waiting unit has
                    // pattern trading enabled. Declining returns an empty list and skips the
                    // reason message below.
                    if (_WaitList.Exists(c=>c.Key.EnablePatternTrade) && false == ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("自动交易", null))
                    {
                        return listHavAccountSelect;
                    }
                }

                // Marks the workspace as modified whenever at least one unit is queued for start.
                WorkspaceIsChanged = true;
                listHavAccountSelect = _WaitList.Select(c => c.Key).ToList();                
            }

            // Each filter's count is compared with the previous step's to name the failing
            // reasons. Example: 5 units, 4 with data, 4 with strategy, 2 with accounts gives "no
            // contract data or account unchecked" prefixed with "partly", because 2 still start.
            if (_WaitList.Count < _OpList.Count)
            {
                List<string> lsProp = new List<string>();
                if (listHavData.Count < _OpList.Count)
                {
                    lsProp.Add("未添加合约数据");
                }
                if (listHavStrategy.Count < listHavData.Count)
                {
                    lsProp.Add("未加载交易策略");
                }
                if (_WaitList.Count < listHavStrategy.Count)
                {
                    lsProp.Add("账户未勾选或无权限");
                }

                // This notice is shown even when bMsgPropt is false.
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, string.Format("选择的{0}模式单元{1}，不能启动！", _WaitList.Count == 0 ? "" : "部分", string.Join("或", lsProp)));
                return listHavAccountSelect;
            }

            return listHavAccountSelect;
        }

        void StopAutoTrade_Executed()
        {

            // Only loaded units that the trade service reports as auto-trading are stopped.
            List<PatternUnitModel> _OpList = ReadSelectedTradeUnit(false,false).Where(c => c.Loaded && PatternTradeService.GetAutoTradeStart(c)).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要停止的模式单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            PatternTradeService.StopAutoTrade(_OpList, true);

        }

        void StopAllAutoTrade_Executed()
        {
            StopAllAutoTrade();
        }

        public void StopPatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            List<PatternUnitModel> _OpList = listPatternUnit.Where(c => c.Loaded && PatternTradeService.GetAutoTradeStart(c)).ToList();
         
            // Stops every input unit not in wait status, one at a time, and surfaces any error
            // text each stop returns.
            List<PatternUnitModel> waitStopList = listPatternUnit.Where(c => false == c.IsStatuWait).ToList();
            foreach(PatternUnitModel op in waitStopList)
            {
                string error = PatternTradeService.StopTradeUnit(op, false);
                if (!string.IsNullOrEmpty(error))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, error);
                }
            }
        }

        public void StopAllAutoTrade(bool bMsgPropt = true)
        {
            // The flag only silences the empty-list message; the stop itself is always called with
            // true.
            List<PatternUnitModel> _OpList = TradeUnits.Where(c => c.DataObject.Loaded && PatternTradeService.GetAutoTradeStart(c.DataObject)).Select(d=>d.DataObject).ToList();
            if (_OpList.Count == 0)
            {
                if (bMsgPropt)
                {
                    MessageBoxService.ShowMessage("没有可以停止的模式单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                }
                return;
            }
            PatternTradeService.StopAutoTrade(_OpList, true);
        }
        #endregion

        /// <summary>
        /// 新建批量优化任务
        /// </summary>
        void ShowBatchCreateOptionTaskView(List<PatternUnitModel> listTradeUnit)
        {
        }

        /// <summary>
        /// Validates each selected loaded unit; the first failed check sets its flag and skips the
        /// unit. If any unit fails, no task view opens, even for units that passed.
        /// </summary>
        void BatchCreateOptimizeTask_Executed()
        {
            List<PatternUnitModel> listTradeUnit = ReadSelectedTradeUnit(false,false).Where(c => c.Loaded).ToList();
            if (listTradeUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService tacticManageService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();

            //已加载模式单元，无合约，仅支持Begin-End范围的分隔，加载模式单元没有方案，加载的策略无效
            bool bNoGoods = false, bNoTactic = false, bTacticInvalid = false,bRangeErr = false;
            List<PatternUnitModel> lsTrade = new List<PatternUnitModel>();
            foreach (PatternUnitModel trade in listTradeUnit)
            {
                if (trade.Goods.Count() == 0)
                {
                    bNoGoods = true;
                    continue;
                }
                // Only the first contract's data range type is checked.
                if (trade.Goods[0].GoodsSetting.DataRangeSetting.RangeType != torsafen.NativeDataRangeType.BEGINEND)
                {
                    bRangeErr = true;
                    continue;
                }
                List<TradeFormularModel> tradeFormulas = trade.ReadTradeFormularList();
                if (tradeFormulas.Count == 0)
                {
                    bNoTactic = true;
                    continue;
                }
                bool bInvalidTactic = false;
                foreach (var tradeFormula in tradeFormulas)
                {
                    // A single formula whose strategy the manager no longer finds invalidates the
                    // whole unit.
                    if (tacticManageService.GetStrategy(tradeFormula.Code, true, tradeFormula.TacticSetting.Master.Author) == null)
                    {
                        bInvalidTactic = true;
                        break;
                    }
                }
                if (bInvalidTactic)
                {
                    bTacticInvalid = true;
                    continue;
                }
                lsTrade.Add(trade);
            }
            List<string> message = new List<string>();
            if (bNoGoods)
            {
                message.Add("无合约数据");
            }
            if(bRangeErr)
            {
                message.Add("仅支持Begin-End范围的批量分隔");
            }
            if (bNoTactic)
            {
                message.Add("无交易策略");
            }
            if (bTacticInvalid)
            {
                message.Add("策略无效");
            }
            // Example: 3 selected, 1 without contracts leaves 2 valid; the counts differ, so the
            // warning lists "no contract data" and the method returns.
            if (listTradeUnit.Count != lsTrade.Count)
            {
                MessageBoxService.ShowMessage(String.Format("部分新建优化任务失败，原因：{0}", string.Join(",", message)), "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            ShowBatchCreateOptionTaskView(lsTrade);
        }

        private bool BatchInsertOptimizeTask_CanExecuted()
        {
            return true;
        }


        private void BatchInsertOptimizeTask_Executed()
        {
        }
        /// <summary>
        /// 评估模式单元
        /// </summary>
        private bool ProfitTest_CanExecuted()
        {

            return true;
        }


        /// <summary>
        /// 评估模式单元
        /// </summary>
        private void ProfitTest_Executed()
        {
            // Nothing proceeds without the programmatic-order privilege.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PTA_PROCEDURALORDER, true, null, "", "").Enable)
            {
                return;
            }
            // The checks use the current unit, but the report below is built from all selected
            // loaded units.
            if (CurrentTradeUnit == null || !CurrentTradeUnit.DataObject.Loaded||!CurrentTradeUnit.DataObject.IsStatuLoaded)
            {
                MessageBoxService.ShowMessage("请选择加载完成的模式单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            // Only formulas available for optimizing count toward the test.
            List<TradeFormularModel> tacticses = CurrentTradeUnit.DataObject.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
            if (tacticses.Count == 0)
            {
                MessageBoxService.ShowMessage("不存在有效的交易策略性能测试报告，请检查公式应用！", "提示", MessageButton.OK, MessageIcon.Warning);

                return;
            }
            var tacticManageService = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
            foreach (TradeFormularModel tcs in tacticses)
            {
                // Any formula deleted from the formula list aborts the whole test.
                if (tacticManageService.GetStrategy(tcs.Code, true, tcs.TacticSetting.Master.Author) == null)
                {
                    MessageBoxService.ShowMessage(String.Format("{0}已从公式列表中删除，不允许性能测试报告！", tcs.Code), "提示", MessageButton.OK, MessageIcon.Warning);
                    return;
                }
            }

            // The deferred Where is evaluated when ExInfos is built; each unit contributes its
            // workspace name, trade solution and contracts as one data source.
            var tradeUnits =  ReadSelectedTradeTreeUnits(false, true).Where(c => c.DataObject.Loaded);
            ServiceLocator.Current.GetInstance<IModuleService>().ShowOnlyPortfolioReport(new CombiRptLoadDataArgs()
            {
                ReportSource = EReportSource.PortfolioReport,
                WorkSpace = PatternTradeService.WorkSpaceName,
                ExInfos = tradeUnits.Select(c => new CAddDataSrcArg(PatternTradeService.WorkSpaceName,c.DataObject, PatternTradeService.ReadTradeSolution(c.DataObject), c.DataObject.Goods)).ToList()
            });
        }
        #region 专业版功能


        /// <summary>
        /// 单击执行选择交易单元命令
        /// </summary>
        void SelectUnit_Excecuted()
        {
            SendCodeId();
        }

        /// <summary>
        /// 按钮左交易单元右键菜单。
        /// </summary>
        /// <param name="obj"></param>
        void AutoTradeTradeUnit_Executed(object obj)
        {
        }

        /// <summary>
        /// 按钮左交易单元右键菜单。
        /// </summary>
        /// <param name="obj"></param>
        void AlgorithmTradeUnit_Executed(object obj)
        {
        }

        /// <summary>
        /// 切换辅助图表显示
        /// </summary>
        void ShowAssitCurve_Executed()
        {
            // Flips the auxiliary chart visibility on each invocation.
            EnableAssitCurve = !EnableAssitCurve;
        }

        /// <summary>
        ///  单击执行右交易单元右键菜单, K线图查看
        /// </summary>
        void ShowKChart_Executed()
        {
            // False asks ShowKCharts for the plain K-line view.
            ShowKCharts(false);
        }

        /// <summary>
        ///     执行右键菜单查看历史开仓图
        /// </summary>
        void ShowOrderHistory_Executed()
        {
            // True asks ShowKCharts for the order-history view.
            ShowKCharts(true);
        }
        #endregion
    }
}
