/*
 * Collects the inputs for a pattern-creation dialog and turns them into a temporary pattern. The
 * inputs are the trade accounts to pick from, the dependent tactics, and the order rules with
 * their conditions. Init loads accounts and tactics, and InitItems mirrors TradeRuleSet into the
 * bound collections. The Add, Remove and Move methods keep each bound collection in step with its
 * backing list in TradeRuleSet.OrderSettingSet or PatternSet.TacticSettings, and they maintain Seq
 * numbering. CreatStrategyPattern can generate a trade formula from the rules, and CreatePattern
 * then validates every dependent tactic and registers the pattern, exposing the outcome through
 * the Result properties. Returned strings are error messages, and an empty string means success.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using LanroVik;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Services.Tactic;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 交易单元模式生成器-更新模型
    /// </summary>
    public class PatternOrderCreatorViewModel : TBViewModel
    {
        /// <summary>
        /// Holds only the tactics passed to Init that have at least one line, and InitWithTactics
        /// attaches exactly these to the line items.
        /// </summary>
        public List<CTacticSetting> TacticList { get; private set; } = new List<CTacticSetting>();

        /// <summary>
        /// Init clears and refills this list in place, whereas assigning TradeAccList replaces the
        /// reference and raises a change notification so the view rebinds.
        /// </summary>
        protected BindingList<CTradeUnitAccountBinding> tradeAccList = new BindingList<CTradeUnitAccountBinding>();  
        /// <summary>
        ///相关交易账号－用于做选择绑定
        /// </summary>
        public BindingList<CTradeUnitAccountBinding> TradeAccList
        {
            get { return tradeAccList; }
            set
            {
                tradeAccList = value;
                RaisePropertyChanged("TradeAccList");
            }
        }

        private BindingList<CTradeUnitAccountBinding> selectedTradeAccounts = new BindingList<CTradeUnitAccountBinding>();
        /// <summary>
        /// 选择的交易账号－返回给外部
        /// </summary>
        public BindingList<CTradeUnitAccountBinding> SelectedTradeAccounts
        {
            get { return selectedTradeAccounts; }
        }

        private string selectedTradeInfo;
        /// <summary>
        /// 已选交易账号
        /// </summary>
        public string SelectedTradeInfo
        {
            get { return selectedTradeInfo; }
            set
            {
                selectedTradeInfo = value;
                RaisePropertyChanged("SelectedTradeInfo");
            }
        }

        private bool? isAllChecked;
        /// <summary>
        /// 全选
        /// </summary>
        public bool? IsAllChecked
        {
            get { return isAllChecked; }
            set
            {
                isAllChecked = value;
                RaisePropertyChanged("IsAllChecked");
            }
        }
        private DelegateCommand checkTradeAccountCmd;
        /// <summary>
        /// 勾选交易账号事件
        /// </summary>
        public DelegateCommand CheckTradeAccountCmd
        {
            // The command is created on first read and cached, so every binding gets the same
            // instance.
            get { return checkTradeAccountCmd ?? (checkTradeAccountCmd = new DelegateCommand(CheckTradeAccountCmdExecute)); }
        }

        private DelegateCommand<bool?> checkAllTradeAccountCmd;
        /// <summary>
        /// 全选
        /// </summary>
        public DelegateCommand<bool?> CheckAllTradeAccountCmd
        {
            get { return checkAllTradeAccountCmd ?? (checkAllTradeAccountCmd = new DelegateCommand<bool?>(CheckAllTradeAccountCmdExecute)); }
        }

        /// <summary>
        /// The actual gathering of selected accounts is delegated to SetSelectedTradeAccountAction,
        /// which the owner supplies; when it is unset, checking an account only changes the item
        /// itself.
        /// </summary>
        protected virtual void CheckTradeAccountCmdExecute()
        {
            if (SetSelectedTradeAccountAction != null)
            {
                SetSelectedTradeAccountAction();
            }
        }

        /// <summary>
        /// isChecked must be non-null because Value is read directly; the owner is notified once
        /// after all accounts are updated, not once per account.
        /// </summary>
        protected virtual void CheckAllTradeAccountCmdExecute(bool? isChecked)
        {
            var check = isChecked.Value;
            foreach (var item in TradeAccList)
            {
                item.Selected = check;
            }
            if (SetSelectedTradeAccountAction != null)
            {
                SetSelectedTradeAccountAction();
            }
        }

        public Action SetSelectedTradeAccountAction { get; set; }

        /// <summary>
        /// The GUID key is created first, and every later creation run relies on it. InitCaptal is
        /// assigned after CopyFrom, so the initial capital always comes from the report calculation
        /// settings. The delete icon is converted to bytes once and shared as ImageDelete by every
        /// bound item.
        /// </summary>
        public PatternOrderCreatorViewModel()
        {
            RefreshGuidKey();
            BuyConditionSettingItems = new ObservableCollection<COrderConditionSetting>();
            TradeRuleSet = new COrderTradeRulerSet();
            TradeRuleSet.EnableLayerIndex = true;
            TradeRuleSet.StartLayerIndex = 0;
            TradeRuleSet.EnableMaxEndLayerIndex = true;
            TradeRuleSet.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.OrderTradeSetting);
            TradeRuleSet.InitCaptal = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.dInitCapital;
            LineItems = new List<CStrategyCreatorLineItem>();
            TradeSettingItems = new ObservableCollection<COrderTradeSetting>();
            PatternSet = new CPatternSet();
            PatternSet.IsUseOriginDataRange = true;
            TacticSettingItems = new ObservableCollection<CPatternTacticSetting>();
            m_ImageBuffer = NormalCommon.ImageToByteArray((Image)Resources.OptimizeReport_Delete);
        }

        public ObservableCollection<COrderConditionSetting> BuyConditionSettingItems { get; private set; }
        public COrderTradeRulerSet TradeRuleSet { get; private set; }

        public List<CStrategyCreatorLineItem> LineItems { get; private set; }
        public ObservableCollection<COrderTradeSetting> TradeSettingItems { get; private set; }
        public CPatternSet PatternSet { get; private set; }

        /// <summary>
        /// 重新打开会刷新此Guid
        /// </summary>
        public String CurrentGuidKey { get; private set; }

        public ObservableCollection<CPatternTacticSetting> TacticSettingItems { get; private set; }

        /// <summary>
        /// Forwards to PatternSet, and assigning an equal value is a no-op. The batch type makes
        /// CreatePattern reject price and volume parameters in dependent tactics.
        /// </summary>
        public torsafen.NativeRuleDataType DataType
        {
            get { return PatternSet.DataType; }
            set
            {
                if (PatternSet.DataType == value) return;
                PatternSet.DataType = value;
            }
        }

        /// <summary>
        /// These three results are cleared at the start of CreatStrategyPattern and are set only
        /// when pattern creation reaches its end.
        /// </summary>
        public CFuncModel ResultTactic { get; private set; }
        public CPatternItem ResultPatternItem { get; private set; }
        public CPatternCreatorItem ResultPatternCreatorItem { get; private set; }
        public Func<CreateTmpPatternOrderParams, string> OrderFunc { get; set; }

        /// <summary>
        /// A false bBatch leaves the current DataType unchanged rather than resetting it. Each
        /// passed tactic is wrapped in a new CTacticSetting and added as a dependency through
        /// AddTacticItem, so it gets the next Seq number.
        /// </summary>
        public void Init(bool bBatch, List<CTacticSetting> tactics, List<CTradeUnitAccountBinding> accounts
            , Func<CreateTmpPatternOrderParams, string> orderFunc)
        {
            if (bBatch)
            {
                DataType = torsafen.NativeRuleDataType.ERuleDT_BATCH;
            }
            OrderFunc = orderFunc;

            TradeAccList.Clear();
            foreach (var item in accounts)
            {
                TradeAccList.Add(item);
            }

            TacticList.Clear();
            foreach (var item in tactics)
            {
                AddTacticItem(new CPatternTacticSetting(new CTacticSetting(item)));
                // Tactics without lines still become dependencies, but they are kept out of
                // TacticList and so are never linked to a line item.
                if (item.Lines.Count > 0)
                {
                    TacticList.Add(item);
                }
            }

            // The PatternProxy strategy is appended automatically only when the caller did not
            // already pass a non-Verify tactic with that strategy code.
            var firstV = tactics.Exists(c => !c.Master.Verify && string.Compare(c.StrategyCode, "PatternProxy") == 0);
            if (!firstV)
            {
                var firstM = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("PatternProxy", true);
                // The strategy is fetched fresh from the manager service and added only if it is
                // found and already compiled.
                if (firstM != null && firstM.IsCompile)
                {
                    AddTacticItem(new CPatternTacticSetting(new CTacticSetting(firstM, true)));
                }
            }
            // Runs last so the bound rule and condition collections reflect TradeRuleSet after the
            // accounts and tactics are in place.
            InitItems();
        }
        private void RefreshGuidKey()
        {
            CurrentGuidKey = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Should run after Init, because InitWithTactics reads TacticList. LineItems is replaced
        /// by the reference held in the last stored creator item after the manager service filters
        /// it. When no last item exists, the cleared list is passed to the pattern creator service
        /// instead.
        /// </summary>
        public void CheckInitWithOpenBage()
        {
            //initial with open bage !!!! line items   
            LineItems.Clear();
            var last = ServiceLocator.Current.GetInstance<IStrategyCreatorService>().GetLastItem();
            if (last != null)
            {
                ServiceLocator.Current.GetInstance<ITacticManagerService>().FilterLineItems(last.LineItems);
                LineItems = last.LineItems;
            }
            ServiceLocator.Current.GetInstance<IPatternCreatorService>().InitLineItems(LineItems, false);
            InitWithTactics();
        }

        /// <summary>
        /// Tactics from draw lines are attached under the first DrawLine line item, and all others
        /// under the first Strategy line item. A tactic whose target line item is absent is
        /// skipped.
        /// </summary>
        private void InitWithTactics()
        {
            var trendItem = LineItems.FirstOrDefault(c => c.LineType == EConditionFunctionType.DrawLine);
            var opCutItem = LineItems.FirstOrDefault(c => c.LineType == EConditionFunctionType.Strategy);

            List<CStrategyCreatorLinePairItem> pairItems = null;
            foreach (var item in TacticList)
            {
                // Reset on each pass so a tactic never falls through to the pair list chosen for
                // the previous tactic.
                pairItems = null;
                if (item.Master.IsFromDrawLine)
                {
                    if (trendItem != null) pairItems = trendItem.LinePairItems;
                }
                else
                {
                    if (opCutItem != null) pairItems = opCutItem.LinePairItems;
                }
                if (pairItems != null)
                {
                    //先查询，如果已存在修改，如果不存在创建
                    var pairItem = pairItems.FirstOrDefault(c => string.Compare(c.Code, item.Master.Code) == 0);
                    // Matching by code keeps one pair per formula, so a repeated call only
                    // refreshes Obj instead of adding duplicates.
                    if (pairItem == null)
                    {
                        pairItems.Add(new CStrategyCreatorLinePairItem
                        {
                            Code = item.Master.Code,
                            Name = item.Master.Name,
                            Obj = item
                        });
                    }
                    else
                    {
                        pairItem.Obj = item;
                    }
                }
            }
        }

        /// <summary>
        /// The bound collections receive the same objects held in TradeRuleSet, so edits made
        /// through the view change the rule set directly. Only the AutoPos rule set feeds the
        /// condition list.
        /// </summary>
        private void InitItems()
        {
            BuyConditionSettingItems.Clear();
            var buySettingItems = TradeRuleSet.OrderSettingSet.GetRuleSetting(torsafen.NativeOrderChangeMode.AutoPos);
            if (buySettingItems != null)
            {
                foreach (var item in buySettingItems.ConditionItems)
                {
                    item.ImageDelete = m_ImageBuffer;
                    BuyConditionSettingItems.Add(item);
                }
            }
            TradeSettingItems.Clear();
            foreach (var item in TradeRuleSet.OrderSettingSet.TradeSettingItems)
            {
                item.ImageDelete = m_ImageBuffer;
                TradeSettingItems.Add(item);
            }
        }

        /// <summary>
        /// 交易规则设置Item
        /// </summary>
        /// <param name="item"></param>
        public void RemoveRuleItem(COrderTradeSetting item)
        {
            // The item is removed from both lists. Unlike tactic items, the remaining rule items
            // are not renumbered, so gaps in Seq stay.
            TradeSettingItems.Remove(item);
            TradeRuleSet.OrderSettingSet.TradeSettingItems.Remove(item);
        }

        public void AddRuleItem(COrderTradeSetting item)
        {
            // Seq is computed before the add from the last item, so items numbered 1 and 3 give
            // the new item 4.
            SetItemSeq(TradeSettingItems, item);
            TradeSettingItems.Add(item);
            TradeRuleSet.OrderSettingSet.AddTradeSettingItem(item);
        }

        public void RemoveConditionItem(COrderConditionSetting item)
        {
            var cItems = BuyConditionSettingItems;
            if (cItems == null) return;
            cItems.Remove(item);
            // Conditions live in the AutoPos rule set, so the item is removed there as well, if
            // that set exists.
            var ruleSet = TradeRuleSet.OrderSettingSet.GetRuleSetting(torsafen.NativeOrderChangeMode.AutoPos);
            if (ruleSet != null)
            {
                ruleSet.ConditionItems.Remove(item);
            }
        }
        public void AddConditionItem(COrderConditionSetting item)
        {
            var cItems = BuyConditionSettingItems;
            if (cItems == null) return;
            SetItemSeq(cItems, item);
            cItems.Add(item);
            var ruleSet = TradeRuleSet.OrderSettingSet.GetRuleSetting(torsafen.NativeOrderChangeMode.AutoPos);
            // The AutoPos rule set is created on demand so that InitItems, RemoveConditionItem and
            // CreatStrategyPattern can find it later.
            if (ruleSet == null)
            {
                ruleSet = new COrderTradeSettingSet { OrderMode = torsafen.NativeOrderChangeMode.AutoPos };
                TradeRuleSet.OrderSettingSet.SetItems.Add(ruleSet);
            }
            ruleSet.ConditionItems.Add(item);
        }

        /// <summary>
        /// Only operands that refer to a drawn line or a strategy are considered. The dictionary is
        /// keyed by name so each formula appears once. A formula is added only when the service
        /// finds it and it has plot info; unmatched names are looked up again on each encounter.
        /// </summary>
        private void CheckGetSettingByCondition(ITacticManagerService service, Dictionary<string, CTacticSetting> dtSettings, COrderConditionFunction item)
        {
            if (item == null) return;
            if (item.ConditionFunctionType == EConditionFunctionType.DrawLine || item.ConditionFunctionType == EConditionFunctionType.Strategy)
            {
                if (!dtSettings.ContainsKey(item.Name))
                {
                    var tactic = service.GetStrategy(item.Name, true);
                    if (tactic != null && tactic.IsHavePlotInfo)
                    {
                        dtSettings.Add(item.Name, new CTacticSetting(tactic, true));
                    }
                }
            }
        }

        /// <summary>
        /// Scans both sides of every condition in every rule set, and then the price, left and
        /// right operands of the item being edited, if one is given. The result follows the
        /// dictionary's value order.
        /// </summary>
        public List<CTacticSetting> GetTacticSettings(COrderTradeSetting changeItem)
        {
            var managerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            var dtSettings = new Dictionary<string, CTacticSetting>();
            foreach (var item in TradeRuleSet.OrderSettingSet.SetItems)
            {
                foreach (var cItem in item.ConditionItems)
                {
                    CheckGetSettingByCondition(managerService, dtSettings, cItem.LeftValue);
                    CheckGetSettingByCondition(managerService, dtSettings, cItem.RightValue);
                }
            }
            if (changeItem != null)
            {
                CheckGetSettingByCondition(managerService, dtSettings, changeItem.PriceValue);
                CheckGetSettingByCondition(managerService, dtSettings, changeItem.LeftValue);
                CheckGetSettingByCondition(managerService, dtSettings, changeItem.RightValue);
            }
            return dtSettings.Values.ToList();
        }

        /// <summary>
        /// 交易单元模式依赖
        /// </summary>
        /// <param name="item"></param>
        public void RemoveTacticItem(CPatternTacticSetting item)
        {
            // After removal the remaining tactics are renumbered 1 to n, so Seq stays contiguous.
            TacticSettingItems.Remove(item);
            PatternSet.TacticSettings.Remove(item);
            ReSetItemSeqs(TacticSettingItems);
        }
        public void ResetTacticItems(List<CPatternTacticSetting> items)
        {
            TacticSettingItems.Clear();
            foreach (var item in items)
            {
                TacticSettingItems.Add(item);
            }
            // PatternSet.TacticSettings becomes the very list passed in, so later changes to it by
            // the caller also change the pattern set.
            PatternSet.TacticSettings = items;
            ReSetItemSeqs(TacticSettingItems);
        }
        /// <summary>
        ///   交易单元模式依赖上移
        /// </summary>
        public int MoveTacticItemUp(CPatternTacticSetting item)
        {
            // Returns the new index, or -1 when the item is first or not found; for example, index
            // 2 moves to 1 and returns 1.
            var index = TacticSettingItems.IndexOf(item);
            if (index > 0)
            {
                moveTacticItem(index, index - 1, item);
                return index - 1;
            }
            return -1;
        }
        /// <summary>
        /// 交易单元模式依赖下移
        /// </summary>
        public int MoveTacticItemDown(CPatternTacticSetting item)
        {
            var index = TacticSettingItems.IndexOf(item);
            // The bounds check rejects both a missing item (-1) and the last item; for example,
            // index 0 of three items moves to 1.
            if (index >= 0 && index < (TacticSettingItems.Count - 1))
            {
                moveTacticItem(index, index + 1, item);
                return index + 1;
            }
            return -1;
        }

        /// <summary>
        /// PatternSet.TacticSettings is updated by position, which relies on it having the same
        /// order as TacticSettingItems, as the add, remove and reset methods maintain.
        /// </summary>
        private void moveTacticItem(int index, int newIndex, CPatternTacticSetting item)
        {
            TacticSettingItems.Move(index, newIndex);
            PatternSet.TacticSettings.RemoveAt(index);
            PatternSet.TacticSettings.Insert(newIndex, item);
            ReSetItemSeqs(TacticSettingItems);
        }

        public void AddTacticItem(CPatternTacticSetting item)
        {
            SetItemSeq(TacticSettingItems, item);
            TacticSettingItems.Add(item);
            PatternSet.TacticSettings.Add(item);
        }

        /// <summary>
        /// Must be called before the item is added; otherwise the item would number itself from its
        /// own Seq. An empty list yields Seq 1. It also attaches the shared delete icon.
        /// </summary>
        public void SetItemSeq(IEnumerable<IBindModel> items, IBindModel model)
        {
            var last = items.LastOrDefault();
            var seq = last == null ? 1 : last.Seq + 1;
            model.Seq = seq;
            model.ImageDelete = m_ImageBuffer;
        }
        /// <summary>
        /// Numbers the items in enumeration order starting at 1; for example, three items get 1, 2
        /// and 3 whatever their earlier values.
        /// </summary>
        public void ReSetItemSeqs(IEnumerable<IBindModel> items)
        {
            var i = 1;
            foreach (var bItem in items)
            {
                bItem.Seq = i++;
            }
        }
        private byte[] m_ImageBuffer;

        #region 功能函数

        /// <summary>
        /// Builds an optional trade formula from the rules, and CreatePattern then builds the
        /// pattern. Each path through this method's end refreshes CurrentGuidKey so the next
        /// attempt gets a fresh key, while the early returns inside the rule block keep the current
        /// key.
        /// </summary>
        public string CreatStrategyPattern()
        {
            ResultTactic = null;
            ResultPatternItem = null;
            ResultPatternCreatorItem = null;
            var sRet = string.Empty;
            var pcService = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            var managerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            PatternSet.ModifyTime = DateTime.Now;
            // The same seconds value names both the generated strategy and the pattern, which ties
            // the two together.
            var lTime = NormalCommon.DateTimeToSecTimett(PatternSet.ModifyTime);
            // A formula is generated only when trade rule items exist; otherwise the pattern is
            // built from the dependent tactics alone.
            if (TradeRuleSet.OrderSettingSet.TradeSettingItems.Count > 0)
            {
                // Drops the Buy, SellShort and Sell sets left by an earlier run, so repeated calls
                // do not pile up copies and only the AutoPos set remains first.
                TradeRuleSet.OrderSettingSet.SetItems.RemoveAll(c => c.OrderMode != torsafen.NativeOrderChangeMode.AutoPos);

                var ruleSet = TradeRuleSet.OrderSettingSet.SetItems.FirstOrDefault();
                if (ruleSet == null || ruleSet.ConditionItems.Count < 1)
                {
                    return "规则与条件不对应！";
                }
                var modes = new List<torsafen.NativeOrderChangeMode>();
                //买
                modes.Add(torsafen.NativeOrderChangeMode.PC_Buy);
                //卖
                modes.Add(torsafen.NativeOrderChangeMode.PC_SellShort);
                //平
                modes.Add(torsafen.NativeOrderChangeMode.PC_Sell);
                // Each of the three order modes gets its own set, but all three share the same
                // condition objects taken from the AutoPos set.
                foreach (var item in modes)
                {
                    var ruleSetItem = new COrderTradeSettingSet(item);
                    ruleSetItem.ConditionItems.AddRange(ruleSet.ConditionItems);
                    TradeRuleSet.OrderSettingSet.SetItems.Add(ruleSetItem);
                }
                //通过规则设置生成交易公式
                CFuncModel tactic = null;
                TradeRuleSet.StrategyName = ("strategy" + lTime);
                // CurrentGuidKey is passed so the temporary data made for this formula can be
                // found and deleted later under the same key.
                sRet = managerService.CreatePrintOrderTrade(TradeRuleSet, out tactic, CurrentGuidKey);
                if (!string.IsNullOrEmpty(sRet)) return sRet;
                ResultTactic = tactic;
            }

            sRet = CreatePattern(lTime, managerService, pcService);
            // If pattern creation fails, the temporary data stored under the current key is
            // deleted before the key is renewed.
            if (!string.IsNullOrEmpty(sRet))
            {
                TacticService.Instance.DeleteTempDB(CurrentGuidKey);
            }
            RefreshGuidKey();
            return sRet;
        }

        /// <summary>
        /// 创建注释文字模式
        /// </summary>
        public string CreatePattern(long lTime, ITacticManagerService managerService, IPatternCreatorService pcService)
        {
            // The generated formula is appended last, and this order lets settings.Last() be used
            // further down.
            var settings = TacticSettingItems.Select(c => c.TacticSetting).ToList();
            if (ResultTactic != null)
            {
                settings.Add(new CTacticSetting(ResultTactic, true));
            }
            var compile = new CompilerTacticsSpi();
            var bBatchOrder = DataType == torsafen.NativeRuleDataType.ERuleDT_BATCH;
            foreach (var item in settings)
            {
                // Reference equality identifies the generated formula, which skips both the Verify
                // rejection and the lookup by code.
                var bResult = item.Master == ResultTactic;
                var sCode = item.Master.Code;
                if (!bResult && item.Master.Verify)
                {
                    return string.Format("不能使用签名公式{0}生成模式！", sCode);
                }
                var tactic = bResult ? ResultTactic : managerService.GetStrategy(sCode, true);
                if (tactic == null)
                {
                    return string.Format("公式{0}不存在！", sCode);
                }
                // An uncompiled tactic is compiled first. A non-empty return from the service and
                // errors recorded in the compiler are reported separately, the latter with every
                // message joined by semicolons.
                if (!tactic.IsCompile)
                {
                    var sRet = managerService.CompileFormula(compile, tactic, true);   //需要更新后台dll
                    if (!string.IsNullOrEmpty(sRet))
                    {
                        return sRet;
                    }
                    if (compile.IsHaveCompileError)
                    {
                        return string.Format("公式{0}编译失败：{1}", sCode, string.Join("; ", compile.ErrorMsgs.Select(c => c.strMsg)));
                    }
                }

                // Parameters are rebuilt from the compiled strategy's declared list. A saved value
                // is copied only when type and code match, and saved parameters with no declared
                // counterpart are dropped when item.Parameters is replaced.
                var pCnv = new List<CTacticsParameter>();
                var sParams = tactic.NativeStrategy.GetStrategyParam();
                for (var i = 0; i < sParams.Length; ++i)
                {
                    var paramItem = sParams[i];
                    var tacticParam = new CTacticsParameter(paramItem);
                    var findParam = item.Parameters.Find(c => c.EqualTypeAndCode(paramItem));
                    if (findParam != null)
                    {
                        tacticParam.CopyData(findParam);
                    }
                    //参数值检测
                    if (paramItem.enumList == null || paramItem.enumList.Length < 1)
                    {
                        // Without enum items, a parameter recognised as a default side parameter
                        // cannot be used, so creation stops with an error.
                        if (CPatternItem.IsDefaultSideParam(paramItem.dataType, paramItem.strName))
                            return string.Format("公式{0}中方向型参数[{1}]不存在枚举项，生成失败，请修改或从依赖中删除此公式！", sCode, tacticParam.Desc);
                    }
                    else
                    {
                        // With enum items, the current value must be one of them; for example, the
                        // value 3 against the list {1, 2} fails.
                        if (!paramItem.enumList.Contains(tacticParam.Value))
                            return string.Format("公式{0}中参数[{1}]枚举值[{2}]不存在，生成失败，请修改或重新添加此公式！", sCode, tacticParam.Desc, tacticParam.Value);
                    }
                    // For a batch data source, any parameter recognised as a price or volume
                    // parameter stops creation.
                    if (bBatchOrder)
                    {
                        if (CPatternItem.IsDefaultPriceParam(paramItem.dataType, paramItem.strName))
                        {
                            return string.Format("模式数据源为叠加方式，不能含有价格类的参数，请删除或修改依赖公式{0}中的参数[{1}]！"
                                , sCode, tacticParam.Desc);
                        }
                        if (CPatternItem.IsDefaultVolumeParam(paramItem.dataType, paramItem.strName))
                        {
                            return string.Format("模式数据源为叠加方式，不能含有手数类的参数，请删除或修改依赖公式{0}中的参数[{1}]！"
                                , sCode, tacticParam.Desc);
                        }
                    }
                    pCnv.Add(tacticParam);
                }
                item.Parameters = pCnv;
            }

            var relativeIDs = new List<torsafen.CNativeStrategyKey>();
            // Only the keys of the listed dependencies are resolved, not the generated formula.
            // Keys that cannot be resolved are collected in relativeIDs and reported together.
            var ids = managerService.GetStrategyIDsByCodes(TacticSettingItems.Select(c => c.TacticSetting.Master.NativeStrategyKey).ToList(),
                true, relativeIDs);
            if (relativeIDs.Count > 0) return string.Format("请删除不存在的依赖公式:{0}", string.Join(", ", CommonHelper.FormatStrategyKeyList(relativeIDs)));

            // The relative-ID check runs only when no trade formula was generated in this run.
            if (ResultTactic == null)
            {
                var sRet = TacticService.Instance.CheckCreateModelWithRelativeIDs(ids);
                if (!string.IsNullOrEmpty(sRet)) return sRet;
            }
            var patternSet = new CPatternSet(PatternSet);
            if (ResultTactic != null)
            {
                // The generated formula is added to patternSet rather than to PatternSet.
                patternSet.TacticSettings.Add(new CPatternTacticSetting(settings.Last()));
            }
            patternSet.ModifyTime = DateTime.Now;
            patternSet.StrategyName = ("模式" + lTime);
            var patternItem = new CPatternItem(patternSet);
            // The item is marked as a visible temporary model, flagged verified, given the
            // creation key as author, and given the largest possible expiry time.
            patternItem.ShowFlag = torsafen.NativeRuleVisualType.ERuleVisual_Trade;
            patternItem.RuleType = torsafen.NativeTradeRuleType.ERule_TempModel;
            patternItem.ExtProperty.Verify = true;
            patternItem.ExtProperty.Author = CurrentGuidKey;
            patternItem.ExtProperty.ExpireTime = long.MaxValue;
            ResultPatternCreatorItem = new CPatternCreatorItem(new List<CStrategyCreatorLineItem>(), patternSet);
            // An empty line item list is passed, so the stored creator item carries only the
            // pattern set. ResultPatternItem is set only after AddOrUpdate is called.
            pcService.AddOrUpdate(ResultPatternCreatorItem, patternItem);
            ResultPatternItem = patternItem;
            return string.Empty;
        }
        #endregion
        
    }
}
