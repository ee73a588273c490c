using DevExpress.Mvvm.POCO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using BriviVik.Modules.Common.ViewModels;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Common;
using DevExpress.XtraEditors;
using CyvaNix.Common;
using ZenleTec.Services.Tactic;
using ZenleTec.Modules.Entities.StrategyCreator;
using SELREREX.TradeChart;
using ZenleTec.Modules.Interfaces;


namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
    {
        #region 代码库克隆交易

        /// <summary>
        /// 代码库克隆交易
        /// </summary>
        public void ClonePatternUnitRun()
        {
            List<PatternTreeUnitModel> selectTreeUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (selectTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The list is sorted by Seq so that the unit with the lowest Seq is the one used for
            // clone trading. Every other selected unit is ignored.
            selectTreeUnits.Sort((PatternTreeUnitModel a, PatternTreeUnitModel b) =>
            {
                return a.Seq.CompareTo(b.Seq);
            });

            //标记克伶策略 则启动克伶交易
            PatternTreeUnitModel patternUnit = selectTreeUnits.First();
            // The rule property is looked up by the unit's pattern code and author. A null result
            // means the pattern can no longer be resolved, and the clone view is not opened.
            CNativeTradeRuleProperty property = TacticService.Instance.GetTradeRuleProerty(patternUnit.DataObject.PatternCode, true, patternUnit.DataObject.PatternAuthor);
            if (property == null)
            {
                MessageBoxService.ShowMessage("代理已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var moduleManager = ServiceLocator.Current.GetInstance<IModuleService>();
            moduleManager.ShowCloneModePlaceOrder(patternUnit.DataObject, new CPatternItem(property));
        }

        #endregion

        #region 公式复制

        /// <summary>
        /// 公式复制
        /// </summary>
        private void TacticsAryCopy_Executed()
        {
        }

        #endregion

        #region 重加载交易公式

        /// <summary>
        /// 重加载交易公式
        /// </summary>
        private void ReloadTactics_Executed()
        {
            // Only loaded units that hold at least one user-type formula qualify. Units with only
            // built-in formulas are skipped.
            List<PatternTreeUnitModel> selectTreeUnits = ReadSelectedTradeTreeUnits().
                Where(c => c.DataObject.Loaded && c.DataObject.Formulars.FindIndex(d => d.TacticSetting.Master.IsUserType) >= 0).ToList();
            if (selectTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择加载了用户公式的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService tacticMngService = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();

            // Only compiled user formulas are offered for reload. If none are compiled the reload
            // stops, even when units were selected.
            List<ZenleTec.Modules.Entities.Tactic.CFuncModel> lsTactics = tacticMngService.ReadFilterFormulars(c => c.IsCompile && c.IsUserType);
            if (lsTactics.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可供重新加载的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The reload runs on a thread-pool task so the UI thread is not blocked. Both lists
            // are captured as they are now, and nothing waits for or observes the task's result.
            Task task = new Task(() =>
            {
                HandleReLoadTactics(null, new ZenleTec.Modules.Interfaces.Tactic.ReLoadTacticEventArgs { Tactics = lsTactics, IsRemove = false, AllUnits = selectTreeUnits });
            });
            task.Start();
        }
        #endregion

        #region 重加载帐户费率    
        /// <summary>
        /// 重加载帐户费率
        /// </summary>
        private void CopyAccountRates_Executed()
        {
        }

        #endregion

        #region 全选单元
        /// <summary>
        /// 全选单元
        /// </summary>
        private void SelectAllUnit_Executed()
        {
        }
        #endregion

        #region 启动算法交易
        /// <summary>
        /// 启动自动化交易
        /// </summary>
        private void StartAutoTrade_Executed()
        {
            // A unit is a start candidate only if it is loaded, not trade-locked, and its run
            // status allows a start. Locked or already running units are dropped silently.
            List<PatternUnitModel> opList = ReadSelectedTradeUnit().Where(c => c.Loaded && !c.TradeLock && c.RunStatuCanStart).ToList();
            if (opList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的未完成代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            List<PatternUnitModel> listTradable = StartAutoTrade(opList);
            if (listTradable.Count > 0)
            {
                StartTradeUnits(listTradable, true);
            }
        }

        /// <summary>
        /// 启动当前开发用户的所有交易代理
        /// </summary>
        private void StartAllAutoTrade_Executed()
        {
            StartAllAutoTrade();
        }

        /// <summary>
        /// 启动当前开发用户的所有交易代理
        /// </summary>
        public void StartAllAutoTrade(bool bMsgPropt = true)
        {
            List<PatternUnitModel> opList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel unit in TradeUnits)
            {
                // These are the same three conditions as in StartAutoTrade_Executed, but here they
                // are read across every tree unit. RunStatuCanStart comes from the tree node, not
                // from its DataObject.
                if (!unit.DataObject.TradeLock && unit.DataObject.Loaded && unit.RunStatuCanStart)
                {
                    opList.Add(unit.DataObject);
                }
            }
            if (opList.Count == 0)
            {
                if (bMsgPropt)
                {
                    MessageBoxService.ShowMessage("没有可启动的未完成代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                }
                return;
            }

            List<PatternUnitModel> listTradable = StartAutoTrade(opList, bMsgPropt);
            if (listTradable.Count > 0)
            {
                StartTradeUnits(listTradable, bMsgPropt);
            }
        }

        /// <summary>
        /// 启动指定的代理单元列表
        /// </summary>
        /// <param name="listPatternUnit"></param>
        public void StartPatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            // There is no empty-list message here. StartAutoTrade and StartTradeUnits run with
            // prompts suppressed, so an empty or fully filtered input does nothing.
            List<PatternUnitModel> opList = listPatternUnit.Where(c => c.Loaded && !c.TradeLock && c.RunStatuCanStart).ToList();
            List<PatternUnitModel> listTradable = StartAutoTrade(opList, false);
            if (listTradable.Count > 0)
            {
                StartTradeUnits(listTradable, false);
            }
        }

        /// <summary>
        /// 启动算法交易
        /// </summary>
        /// <param name="_OpList"></param>
        private List<PatternUnitModel> StartAutoTrade(List<PatternUnitModel> _OpList, bool bMsgPropt = true)
        {
            List<PatternUnitModel> _TradingList = new List<PatternUnitModel>();  //有策略代理列表


            List<CTradeUnitStrategyTradeSetting> listPatternAcctSetting = new List<CTradeUnitStrategyTradeSetting>();
            bool bModified = false;
            // This runs before any check, so account bindings are cleared even for units that are
            // later rejected or whose start the user cancels.
            foreach (PatternUnitModel unit in _OpList)
            {
                // This is reset for every unit, so a setting is queued only when its own binding
                // list was cleared.
                bModified = false;
                //--------------重置账户
                if (unit.StrategyTradeSetting.AccountBindingList.Count > 0)
                {
                    unit.StrategyTradeSetting.AccountBindingList.Clear();

                    bModified = true;
                }
                if (bModified)
                {
                    listPatternAcctSetting.Add(unit.StrategyTradeSetting);
                }
            }
            // Only the settings that were actually cleared are written back, in one batch call.
            // Nothing is written when no unit had bindings.
            if (listPatternAcctSetting.Count > 0)
            {
                PatternHighFreqService.SetAccountSetting(listPatternAcctSetting);
            }

            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> baseUnitProp = _OpList.Select(c => new KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>(c, TacticService.Instance.GetTradeRuleProerty(c.PatternCode, true, c.PatternAuthor))).ToList().
                Where(c => c.Value == null || c.Value.ExtProperty == null || !c.Value.ExtProperty.EnableDataSource || c.Key.Goods.Count >= 0).ToList();
            //筛选振有交易公式
            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> tactUnitProp = baseUnitProp.
                Where(c => c.Key.Formulars.Exists(d => d.TacticSetting.AvailabTrading)).ToList();



            // Only units whose rule property has HighFreqStyle can start. A null property or a
            // null ExtProperty excludes the unit here instead of throwing.
            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> highFreqUnitProp = tactUnitProp.Where(c => c.Value != null && c.Value.ExtProperty != null && c.Value.ExtProperty.styleType == NativeRuleStyleType.ERuleStyle_Freq).ToList();
            if (highFreqUnitProp.Count > 0)
            {
                //自动交易将中断合约已经加载的公式进行重载逻辑
                if (bMsgPropt && !ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("自动交易"))
                {
                    // An empty list is returned when the user declines, so the caller starts
                    // nothing, not even the units that passed every check.
                    return _TradingList;
                }
                WorkspaceIsChanged = true;

                //这里是筛选出来的 代理列表
                _TradingList = highFreqUnitProp.Select(c => c.Key).ToList();
            }
            // Every unit that was dropped by a stage lowers the count below _OpList. Each stage
            // filters the previous one, so comparing the counts of neighbouring stages shows which
            // reasons apply. Example: 5 selected, 4 with a tradable formula, 3 high-frequency
            // gives both "未加载交易策略" and "非算法代理代理", and the "部分" prefix is used.
            if (highFreqUnitProp.Count < _OpList.Count)
            {


                List<string> lsErrorMsgs = new List<string>();
                // With the goods filter above letting every unit through, this test never holds
                // and "未添加合约数据" is never added to the message.
                if (baseUnitProp.Count < _OpList.Count)
                {
                    lsErrorMsgs.Add("未添加合约数据");
                }

                if (tactUnitProp.Count < baseUnitProp.Count)
                {
                    lsErrorMsgs.Add("未加载交易策略");
                }

                if (highFreqUnitProp.Count < tactUnitProp.Count)
                {
                    lsErrorMsgs.Add("非算法代理代理");
                }

                CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("选择的{0}代理单元{1}，不能启动！", highFreqUnitProp.Count == 0 ? "" : "部分", string.Join("或", lsErrorMsgs)));
                return _TradingList;
            }

            return _TradingList;
        }
        #endregion

        #region 停止算法交易
        /// <summary>
        /// 停止算法交易
        /// </summary>
        private void StopAutoTrade_Executed()
        {
            // Only loaded units that the service reports as auto-trade started are stopped.
            List<PatternUnitModel> opList = ReadSelectedTradeUnit().Where(c => c.Loaded && PatternHighFreqService.GetAutoTradeStart(c)).ToList();
            if (opList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要停止的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            PatternHighFreqService.StopAutoTrade(opList, true);
        }
        /// <summary>
        /// 停止当前用户下所有交易代理
        /// </summary>
        private void StopAllAutoTrade_Executed()
        {
            StopAllAutoTrade();
        }

        /// <summary>
        /// 停止指定的交易代理
        /// </summary>
        /// <param name="listPatternUnit"></param>
        public void StopPatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            List<PatternUnitModel> opList = listPatternUnit.Where(c => c.Loaded && PatternHighFreqService.GetAutoTradeStart(c)).ToList();

            #region 停止流程
            // Every unit in the given list that is not waiting gets a stop call, whether or not it
            // is loaded or running. The opList computed above is not used by this loop.
            foreach (PatternUnitModel unit in listPatternUnit.Where(c => !c.IsStatuWait).ToList())
            {
                string errMsg = PatternHighFreqService.StopTradeUnit(unit, false);
                // Each failure is reported on its own, and the loop goes on with the remaining
                // units.
                if (!string.IsNullOrEmpty(errMsg))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Prompt, errMsg);
                }
            }
            #endregion
        }

        /// <summary>
        /// 停止当前用户下所有交易代理
        /// </summary>
        public void StopAllAutoTrade(bool bMsgPropt = true)
        {
            List<PatternUnitModel> opList = TradeUnits.Where(c => c.DataObject.Loaded && PatternHighFreqService.GetAutoTradeStart(c.DataObject)).
                Select(d => d.DataObject).ToList();
            if (opList.Count == 0)
            {
                if (bMsgPropt)
                {
                    MessageBoxService.ShowMessage("没有可以停止的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                }
                return;
            }
            PatternHighFreqService.StopAutoTrade(opList, bMsgPropt);
        }

        #endregion

        #region 生成交易优化任务
        private void ShowBatchCreateOptionTaskView(List<PatternUnitModel> listTradeUnit)
        {
        }

        /// <summary>
        /// 批量任务优化创建
        /// </summary>
        private void BatchCreateOptimizeTask_Executed()
        {
            List<PatternUnitModel> opList = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (opList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var service = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
            bool noGoods = false, noTacticSetting = false, errTactic = false, noBeginEnd = false;
            //最终生成策略优化任务
            List<PatternUnitModel> lsFinalOpUnit = new List<PatternUnitModel>();

            // The checks run in order: goods, then date range, then formulas, then strategy
            // lookup. A unit sets only the first flag it fails, so a later reason can go
            // unreported for that unit.
            opList.ForEach(c =>
            {
                //不符合条件的 提示

                if (c.Goods.Count() == 0)
                {
                    noGoods = true;
                }
                else if(c.Goods[0].GoodsSetting.DataRangeSetting.RangeType != NativeDataRangeType.BEGINEND)
                {
                    noBeginEnd = true;
                }
                else
                {
                    var formular = c.ReadTradeFormularList();
                    if (formular.Count == 0)
                    {
                        noTacticSetting = true;
                    }
                    else
                    {
                        bool errFormular = false;
                        formular.ForEach(d =>
                        {
                            // A formula is invalid when its strategy cannot be found by code and
                            // master author. One invalid formula rejects the whole unit.
                            if (service.GetStrategy(d.Code, true, d.TacticSetting.Master.Author) == null)
                            {
                                errFormular = true;
                            }
                        });
                        if (errFormular)
                        {
                            errTactic = true;
                        }
                        else
                        {
                            lsFinalOpUnit.Add(c);
                        }
                    }
                }
            });
            List<string> lsErrorMsg = new List<string>();
            if (noGoods)
                lsErrorMsg.Add("无合约数据");
            if (noBeginEnd)
                lsErrorMsg.Add("仅支持Begin-End范围的批量分隔");
            if (noTacticSetting)
                lsErrorMsg.Add("无交易策略");
            if (errTactic)
                lsErrorMsg.Add("策略无效");

            //选择的代理有不符合的 则返回
            if (opList.Count != lsFinalOpUnit.Count)
            {
                MessageBoxService.ShowMessage( string.Format("部分新建优化任务失败，原因：{0}",string.Join(",", lsErrorMsg)) , "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            ShowBatchCreateOptionTaskView(lsFinalOpUnit);
        }
        #endregion

        #region 批量策略优化参数分割
        private bool BatchInsertOptimizeTask_CanExecuted()
        {
            return true;
        }
        /// <summary>
        /// 批量策略优化参数分割
        /// </summary>
        private void BatchInsertOptimizeTask_Executed()
        {
        }
        #endregion


        #region 盈利测试
        private bool ProfitTest_CanExecuted()
        {
            return true;
        }
        #endregion
    }
}
