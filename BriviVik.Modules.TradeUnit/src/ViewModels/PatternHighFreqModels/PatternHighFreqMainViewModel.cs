/*
 * A view model lists pattern trade units and lets the user start, stop, close, rename, clone and
 * configure them through an injected high-frequency service; the list it shows is that service's
 * own TradeUnits collection. Grid selection lands in SelectedTradeUnits and is reduced by
 * ReadSelectedTradeUnit or ReadSelectedTradeTreeUnits to one entry per underlying unit. Starting
 * runs in order: StartAutoTrade filters the units and clears their account bindings,
 * StartTradeUnits keeps the runnable ones, ReloadTactic revalidates each rule and rebuilds its
 * parameters, and the service then starts each unit while progress is queued for a reader polling
 * PopProgressInfo. Failures are reported as notifications or through a unit's UpdateStatusAction,
 * and edits that alter the unit set mark WorkspaceIsChanged. The view is reached through four
 * events asking it to refocus rows, count visible rows or reset page data.
 */
using System;
using System.Linq;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Collections.Concurrent;
using ZenleTec.Modules.Entities.StrategyCreator;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Modules.Common.ViewModels;
using DalnoTia.Modules.Interfaces.TradeUnit;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using BriviVik.Modules.TradeUnit.Views;
using BriviVik.Common.Interface;
using DevExpress.Mvvm.POCO;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Common.View.Common;
using System.Windows;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Services.Tactic;
using CyvaNix.Common;
using BriviVik.Modules.TradeUnit.Resources;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels
{
    /// <summary>
    /// Exported for composition as NonShared, so every import gets its own instance with its own
    /// selection, expand state and progress queue.
    /// </summary>
    [Export(typeof(PatternHighFreqMainViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternHighFreqMainViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// Holds the focused unit; RefreshData reads its CurrentTradeUnit before refreshing so
        /// focus can be restored to the same unit afterwards.
        /// </summary>
        public PatternHighFreqCurrentTradeUint TradeUint { get; set; }

        /// <summary>
        /// Set once in the constructor to the service's collection, so rows the service adds or
        /// removes appear here without copying.
        /// </summary>
        public ObservableCollection<PatternTreeUnitModel> TradeUnits { get; private set; }

        public DelegateCommand StopAllTradeUnitCommand { get; set; }

        public DelegateCommand StopTradeUnitCommand { get; set; }

        public DelegateCommand CloseTradeUnitCommand { get; set; }

        public DelegateCommand StartAutoTradeCommand { get; set; }

        public DelegateCommand ParamSettingCommand { get; set; }

        public DelegateCommand<object> CreateTradeUnitCommand { get; set; }

        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }

        public DelegateCommand StartAllAutoTradeCommand { get; set; }

        public DelegateCommand PatternCreatorCommand { get; set; }

        public event EventHandler<PatternHighFreqAgencyDetailEventArgs> FocusedPatternUnitChanged;

        public event EventHandler<EventArgs> SetInfosFocusedRowHandleEvent;

        public event EventHandler<EventArgs> GetVisibleRowCountEvent;

        public event EventHandler<EventArgs> ResetPageDataInfoEvent;

        public IPatternHighFreqService PatternHighFreqService { get; private set; }

        /// <summary>
        /// May hold top-level tree rows and also other PatternBaseModel rows; several rows can
        /// share one DataObject, which is why both readers below deduplicate by DataObject.
        /// </summary>
        public ObservableCollection<PatternBaseModel> SelectedTradeUnits { get; private set; }

        /// <summary>
        /// Toggled only by ExpandAllTradeUnit_Executed; it starts false, matching the collapse
        /// image set in the constructor.
        /// </summary>
        public bool IsExpand { get; set; }

        public string ExpandImage
        {
            get { return GetProperty(() => ExpandImage); }
            set { SetProperty(() => ExpandImage, value); }
        }

        /// <summary>
        /// Raised to true when third-party units are started, when units are closed and when a unit
        /// is renamed; nothing in this class sets it back after construction.
        /// </summary>
        public bool WorkspaceIsChanged { get; set; }

        /// <summary>
        /// Thread-safe queue between the code that starts units, which pushes progress, and a
        /// reader that polls PopProgressInfo, so the two may run on different threads.
        /// </summary>
        internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();

        [ImportingConstructor]
        public PatternHighFreqMainViewModel(IPatternHighFreqService service)
        {
            PatternHighFreqService = service;
            SetExpandImage(false);
            WorkspaceIsChanged = false;
            // Runs the base class's cancel-all-groups command once so the new instance starts
            // without any group linkage.
            CancelAllGroupCmd.Execute(null);

            TradeUnits = PatternHighFreqService.TradeUnits;
            SelectedTradeUnits = new ObservableCollection<PatternBaseModel>();

            StopAllTradeUnitCommand = new DelegateCommand(StopAllTradeUnit_Executed);
            StopTradeUnitCommand = new DelegateCommand(StopTradeUnit_Executed);
            ExpandAllTradeUnitCommand = new DelegateCommand(ExpandAllTradeUnit_Executed);
            CloseTradeUnitCommand = new DelegateCommand(CloseTradeUnit_Executed);
            StartAutoTradeCommand = new DelegateCommand(StartAutoTrade_Executed);
            ParamSettingCommand = new DelegateCommand(ParamSetting_Executed);
            CreateTradeUnitCommand = new DelegateCommand<object>(CreateTradeUnit_Executed);

            StartAllAutoTradeCommand = new DelegateCommand(StartAllAutoTrade_Executed);
            PatternCreatorCommand = new DelegateCommand(PatternCreator_Executed);
            // Each order-confirm request raised by the service opens the auto-trade confirm view
            // through ProgramTradeService_OrderConfirm.
            PatternHighFreqService.OrderConfirm += ProgramTradeService_OrderConfirm;
            TradeUint = new PatternHighFreqCurrentTradeUint();
        }

        /// <summary>
        /// Non-blocking read of the progress queue; returns null when nothing is queued, so a
        /// polling caller never waits here.
        /// </summary>
        internal TradeUnitProgressInfo PopProgressInfo()
        {
            TradeUnitProgressInfo item;
            if(this.UnitsProgressQueue.TryDequeue(out item))
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Walks the selection in order and keeps the first occurrence of each DataObject. With
        /// checkStatusWait or checkStatusLoaded set, units not in that state are skipped before the
        /// duplicate check. Example: rows A, A-child (same unit as A) and B give [A, B].
        /// </summary>
        List<PatternUnitModel> ReadSelectedTradeUnit(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            var filterDic = new Dictionary<PatternUnitModel, bool>();
            var result = new List<PatternUnitModel>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                {
                    continue;
                }
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded)
                {
                    continue;
                }
                if (!filterDic.ContainsKey(_TradeUnit.DataObject))
                {
                    filterDic.Add(_TradeUnit.DataObject, true);
                    result.Add(_TradeUnit.DataObject);
                }
            }
            return result;
        }

        /// <summary>
        /// The event carries the unit and bCheckChanged; RefreshData passes false so listeners
        /// reapply focus even though the unit has not changed.
        /// </summary>
        public void RaiseFocusedPatternUnitChanged(PatternTreeUnitModel currentUnit, bool bCheckChanged = true)
        {
            if (null != FocusedPatternUnitChanged)
            {
                FocusedPatternUnitChanged(this, new PatternHighFreqAgencyDetailEventArgs() { CurrentUnit = currentUnit, BCheckChanged = bCheckChanged });
            }
        }

        /// <summary>
        /// This and the two methods below raise their events with empty arguments and do nothing
        /// when no handler is attached.
        /// </summary>
        public void GetVisibleRowCount()
        {
            if (null != GetVisibleRowCountEvent)
            {
                GetVisibleRowCountEvent(this, new EventArgs());
            }
        }
        public void ResetPageDataInfo()
        {
            if (null != ResetPageDataInfoEvent)
            {
                ResetPageDataInfoEvent(this, new EventArgs());
            }
        }
        public void SetInfosFocusedRowHandle()
        {
            if (null != SetInfosFocusedRowHandleEvent)
            {
                SetInfosFocusedRowHandleEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Maps the expand flag to one of two image constants so the toolbar shows the current
        /// state.
        /// </summary>
        private void SetExpandImage(bool expand)
        {
            if (expand)
            {
                ExpandImage = TradeUnitConst.ExpandImage;
            }
            else
            {
                ExpandImage = TradeUnitConst.CollapseImage;
            }
        }

        /// <summary>
        /// First start stage. Returns only the units allowed to go on, or an empty list when the
        /// user declines the warning prompt. Before filtering, it clears every non-empty account
        /// binding list and saves all changed settings to the service in one call.
        /// </summary>
        List<PatternUnitModel> StartAutoTrade(List<PatternUnitModel> _OpList, bool bMsgPropt = true)
        {
            var res = new List<PatternUnitModel>();
            var ls = new List<CTradeUnitStrategyTradeSetting>();
            bool bAccChanged = false;
            // bAccChanged is reset per unit, so only settings whose bindings were actually cleared
            // are collected into ls.
            foreach (var v in _OpList)
            {
                bAccChanged = false;
                if (v.StrategyTradeSetting.AccountBindingList.Count > 0)
                {
                    v.StrategyTradeSetting.AccountBindingList.Clear();
                    bAccChanged = true;
                }
                if (bAccChanged)
                {
                    ls.Add(v.StrategyTradeSetting);
                }
            }
            if (ls.Count > 0)
            {
                PatternHighFreqService.SetAccountSetting(ls);
            }

            // Looks up each unit's trade rule once; later filters read it from the pair instead of
            // querying again, and a missing rule gives a null Value.
            var goodsList = _OpList.Select(c =>
            {
                return new KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>(c, TacticService.Instance.GetTradeRuleProerty(c.PatternCode, true, c.PatternAuthor));
            }).ToList();
            // A unit passes this filter when its rule has no data-source flag, or when it has
            // at least one goods; units that need a data source but have none are dropped here.
            goodsList = goodsList.Where(c => { return c.Value == null || c.Value.ExtProperty == null || !c.Value.ExtProperty.EnableDataSource || c.Key.Goods.Count > 0; }).ToList();
            // Keeps units that have at least one formula whose tactic setting allows trading.
            var formularList = goodsList.Where(c => c.Key.Formulars.Exists(d => d.TacticSetting.AvailabTrading)).ToList();

            // Keeps units whose rule is of the NRST_3THAPP style; units with no rule or no
            // extended property are dropped here.
            var _3thPatternList = formularList.Where(c => c.Value != null && c.Value.ExtProperty != null && c.Value.ExtProperty.styleType == NativeRuleStyleType.NRST_3THAPP).ToList();
            if (_3thPatternList.Count > 0)
            {
                // When bMsgPropt is false the prompt is skipped and the units go straight through;
                // declining the prompt returns the empty list and starts nothing.
                if (bMsgPropt && !ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("自动交易"))
                {
                    return res;
                }
                else
                {
                    WorkspaceIsChanged = true;
                    res = _3thPatternList.Select(c => { return c.Key; }).ToList();
                }
            }

            // Any unit lost in the filters triggers one warning. Each reason is added by comparing
            // neighbouring stage counts. Example: 5 selected, 4 with goods, 3 with a trading
            // formula, 2 of the right style gives all three reasons; the optional prefix is used
            // only when some units still pass.
            if (_3thPatternList.Count < _OpList.Count)
            {
                var errList = new List<string>();
                if (goodsList.Count < _OpList.Count)
                {
                    errList.Add("未添加合约数据");
                }
                if (formularList.Count < goodsList.Count)
                {
                    errList.Add("未加载交易策略");
                }
                if (_3thPatternList.Count < formularList.Count)
                {
                    errList.Add("非算法代理代理");
                }

                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, string.Format("选择的{0}代理单元{1}，不能启动！", _3thPatternList.Count == 0 ? "" : "部分", string.Join("或", errList)));
                return res;
            }
            return res;
        }

        /// <summary>
        /// Second start stage: keeps units whose status can start and that are not run-locked,
        /// revalidates them through ReloadTactic, then tells the service to begin auto-trading
        /// before starting each unit separately. Returns early when either filter leaves nothing.
        /// </summary>
        void StartTradeUnits(List<PatternUnitModel> units, bool bManual)
        {
            var checkUnits = units.Where(c => c.RunStatuCanStart && (!c.RunLock)).ToList();
            if (checkUnits.Count < 1)
            {
                return;
            }
            checkUnits = ReloadTactic(PatternHighFreqService, checkUnits);
            if (checkUnits.Count < 1)
            {
                return;
            }
            PatternHighFreqService.StartAutoTrade(checkUnits, true);
            // One progress object is stepped and pushed after each unit; because the queue keeps
            // at most two entries, most pushes are dropped when no reader drains it.
            var progressInfo = new TradeUnitProgressInfo() { ProcName = "正在启动代理单元", Current = checkUnits.Count, Times = 2, Total = checkUnits.Count };
            foreach (var v in checkUnits)
            {
                string msg = PatternHighFreqService.StartTradeUnit(v, bManual);
                progressInfo.Step();
                PushProgressInfo(progressInfo);
                // A non-empty message from StartTradeUnit is shown as a warning, but the loop
                // keeps going, so one failure does not stop the remaining units.
                if (!string.IsNullOrEmpty(msg))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, msg);
                }
            }
        }

        /// <summary>
        /// Checks each unit in turn: rule exists, rule not expired, every selected account allowed,
        /// strategy item found, settings valid, formulas verified. The first failure is reported
        /// and the unit skipped. Survivors get their parameters rebuilt, are handed to
        /// CoverTradeFormular, and are returned in input order.
        /// </summary>
        public static List<PatternUnitModel> ReloadTactic(IPatternHighFreqService highFreqService, List<PatternUnitModel> units)
        {
            List<PatternUnitModel> res = new List<PatternUnitModel>();
            IPatternCreatorService creatorService = ServiceLocator.Current.GetInstance<IPatternCreatorService>();

            foreach (var v in units)
            {
                var patternProperty = TacticService.Instance.GetTradeRuleProerty(v.PatternCode, true, v.PatternAuthor);
                if (null == patternProperty)
                {
                    // Every failure branch below follows the same rule: a unit with an
                    // UpdateStatusAction gets an error status on itself, otherwise a notification
                    // naming the unit is shown.
                    if (v.UpdateStatusAction != null)
                    {
                        v.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已失效或不存在");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, string.Format("代理单元 {0} 启动失败, {1}", v.ShowName, "代理已失效或不存在"));
                    }
                    continue;
                }
                if (patternProperty.isExpired())
                {
                    if (v.UpdateStatusAction != null)
                    {
                        v.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已过期");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, string.Format("代理单元 {0} 启动失败, {1}", v.ShowName, "代理已过期"));
                    }
                    continue;
                }

                // A binding fails only when it is selected and the rule rejects its account code
                // and broker; with no extended property the flag passed is 0 and the account list
                // is null.
                if (v.StrategyTradeSetting.AccountBindingList.Exists(c =>
                {
                    return c.Selected && !CPatternItem.CheckTradeAccountEnable(patternProperty.ExtProperty != null ? patternProperty.ExtProperty.Flag : 0
                        , patternProperty.ExtProperty?.AccountList, c.AccountID.Code, c.AccountID.BrokeID.ID);
                }))
                {
                    if (v.UpdateStatusAction != null)
                    {
                        v.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理账户限制");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, string.Format("代理单元 {0} 启动失败, {1}", v.ShowName, "代理账户限制"));
                    }
                    continue;
                }
                // Recomputed on every reload, so a rule that changed style since the last start
                // updates the unit's report flag.
                v.EnablePatternReport = (patternProperty.ExtProperty != null && patternProperty.ExtProperty.styleType == NativeRuleStyleType.ERuleStyle_Report);

                var strategyItem = creatorService.GetStrategyItem(new CPatternItem(patternProperty), v.PatternCode, v.PatternAuthor);
                if (null == strategyItem)
                {
                    if (v.UpdateStatusAction != null)
                    {
                        v.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已失效或不存在");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, string.Format("代理单元 {0} 启动失败, {1}", v.ShowName, "代理已失效或不存在"));
                    }
                    continue;
                }

                // Only the error string decides the outcome here; the out values are not used
                // further in this method.
                string errMsg = creatorService.GetValidTacticSettings(strategyItem, out var tacticSettingbyItem, out var bCodetableErr, out var bFormularErr);
                if (!string.IsNullOrEmpty(errMsg))
                {
                    if (v.UpdateStatusAction != null)
                    {
                        v.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, errMsg);
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, string.Format("代理单元 {0} 启动失败, {1}", v.ShowName, errMsg));
                    }
                    continue;
                }

                // Rebuilds settings from the strategy item and the unit's current formula
                // settings; the verification below then collects any strategy keys it cannot
                // resolve.
                var tacticSettings = creatorService.GetTacticSettings(v.PatternCode, v.PatternAuthor, strategyItem, v.Formulars.Select(c => c.TacticSetting).ToList());

                var unVerifyStrategyKeys = new StrategyKeyCollection();
                tacticSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(tacticSettings, unVerifyStrategyKeys, true);
                if (unVerifyStrategyKeys.Count > 0)
                {
                    if (v.UpdateStatusAction != null)
                    {
                        v.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, string.Format("不存在或未编译的公式[{0}]", unVerifyStrategyKeys.ToString()));
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, string.Format("代理单元 {0} 启动失败, 不存在或未编译的公式[{1}]", v.ShowName, unVerifyStrategyKeys.ToString()));
                    }
                    continue;
                }

                // Temporary patterns keep their parameters as they are; other units get their
                // volume fields overwritten from the unit.
                if (!v.IsTempPattern)
                {
                    string volumeStr = v.Volume.ToString();
                    // For single-data units, parameters recognised as the user-defined volume get
                    // the unit's Volume. Example: Volume 3 sets those parameters to "3".
                    if (v.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                    {
                        foreach (var item in tacticSettings)
                        {
                            foreach (var param in item.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(param.DataType, param.Name, ETraderVolumeRule.UserDefVolume))
                                {
                                    param.Value = volumeStr;
                                }
                            }
                        }
                    }

                    // When the order rule is not user-defined, parameters recognised for that rule
                    // get PlaceOrderRuleValue instead. Example: a value of 50 sets them to "50",
                    // while the user-defined ones set above stay "3".
                    if (v.PlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
                    {
                        volumeStr = v.PlaceOrderRuleValue.ToString();
                        foreach (var item in tacticSettings)
                        {
                            foreach (var param in item.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(param.DataType, param.Name, v.PlaceOrderRuleType))
                                {
                                    param.Value = volumeStr;
                                }
                            }
                        }
                    }
                }

                //附加价格参数值
                if (v.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    // Price parameters are reset from the first goods only; a single-data unit
                    // with no goods keeps its price values.
                    var goods = v.Goods.FirstOrDefault();
                    if (goods != null)
                    {
                        highFreqService.ResetPriceParamValue(goods.GoodsSetting.GoodsKey.nCodeID, tacticSettings);
                    }
                }

                //填充参数
                highFreqService.CoverTradeFormular(v, tacticSettings);

                res.Add(v);
            }
            return res;
        }

        internal void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
        {
            if (this.UnitsProgressQueue.Count < 2) //只保留2条数据
                this.UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
        }

        /// <summary>
        /// Like ReadSelectedTradeUnit but returns top-level rows. A non-tree row is replaced by the
        /// first TradeUnits row with the same DataObject and dropped if none exists. The result is
        /// sorted by Seq, so callers taking First get the lowest-ordered unit.
        /// </summary>
        public List<PatternTreeUnitModel> ReadSelectedTradeTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            var filterDic = new Dictionary<PatternUnitModel, bool>();
            var result = new List<PatternTreeUnitModel>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                {
                    continue;
                }
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded)
                {
                    continue;
                }
                // The duplicate check comes before the type test, so a tree row and its child row
                // map to a single entry whichever is selected first.
                if (filterDic.ContainsKey(_TradeUnit.DataObject))
                {
                    continue;
                }

                if (_TradeUnit is PatternTreeUnitModel)
                {
                    filterDic.Add(_TradeUnit.DataObject, true);
                    result.Add(_TradeUnit as PatternTreeUnitModel);
                }
                else
                {
                    var firstTradeUnit = TradeUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.DataObject);
                    if (firstTradeUnit != null)
                    {
                        filterDic.Add(_TradeUnit.DataObject, true);
                        result.Add(firstTradeUnit);
                    }
                }
            }
            result.Sort((a, b) => { return a.Seq.CompareTo(b.Seq); });
            return result;
        }

        public bool IsRecreateTradeGoods()
        {
            return this.PatternHighFreqService.IsRecreateTradeGoods();
        }

        public void RefreshData(bool withquote)
        {
            // Captured before Refresh so the same unit can be refocused afterwards.
            var currentUnit = this.TradeUint.CurrentTradeUnit as PatternTreeUnitModel;
            PatternHighFreqService.Refresh(withquote);
            RaiseFocusedPatternUnitChanged(currentUnit, false);
        }

        void StartAllAutoTrade_Executed()
        {
            StartAllAutoTrade();
        }

        /// <summary>
        /// Candidates are all units not trade-locked, loaded and able to start. bMsgPropt both
        /// gates the message boxes and is passed to StartTradeUnits as its manual flag.
        /// </summary>
        public void StartAllAutoTrade(bool bMsgPropt = true)
        {
            var opList = new List<PatternUnitModel>();
            foreach (var item in TradeUnits)
            {
                if (item.DataObject.TradeLock || !item.DataObject.Loaded || !item.RunStatuCanStart)
                {
                    continue;
                }
                opList.Add(item.DataObject);
            }
            if (opList.Count == 0)
            {
                // With prompts off, an empty candidate list returns silently.
                if(bMsgPropt)MessageBoxService.ShowMessage("没有可启动的未完成代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var startableUnits = StartAutoTrade(opList, bMsgPropt);
            if (startableUnits.Count > 0)
            {
                StartTradeUnits(startableUnits, bMsgPropt);
            }
        }

        /// <summary>
        /// Works on the lowest-Seq loaded unit among the selection and opens clone-mode ordering
        /// for it with its current rule; a missing rule stops with a message.
        /// </summary>
        public void ClonePatternUnitRun()
        {
            var tradeUnitList = ReadSelectedTradeTreeUnits()
                .Where(c => c.DataObject.Loaded).ToList();
            if (tradeUnitList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            tradeUnitList.Sort((a, b) => { return a.Seq.CompareTo(b.Seq); });
            PatternTreeUnitModel currentUnit = tradeUnitList.First();
            var patternProperty = TacticService.Instance.GetTradeRuleProerty(currentUnit.DataObject.PatternCode, true, currentUnit.DataObject.PatternAuthor);
            if (null == patternProperty)
            {
                MessageBoxService.ShowMessage("代理已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            ServiceLocator.Current.GetInstance<IModuleService>()
                .ShowCloneModePlaceOrder(currentUnit.DataObject, new CPatternItem(patternProperty));
        }

        public void SetRefreshTradeUnitList(Dictionary<int,List<int>> tradeUnitDic)
        {
            PatternHighFreqService.SetRefreshTradeUnitList(tradeUnitDic);
        }

        /// <summary>
        /// Stops every unit not in the wait state, on the calling thread, one after another; each
        /// failure message is shown and the loop goes on.
        /// </summary>
        void StopAllTradeUnit_Executed()
        {
            var tmpList = TradeUnits.Where(c => !c.IsStatuWait).Select(d => d.DataObject).ToList();
            foreach (var v in tmpList)
            {
                string msg = PatternHighFreqService.StopTradeUnit(v, false);
                if (!string.IsNullOrEmpty(msg))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, msg);
                }
            }
        }

        /// <summary>
        /// Stops the selected non-waiting units on a separate task, so the command returns at once.
        /// The Where filter is evaluated when the task enumerates it.
        /// </summary>
        void StopTradeUnit_Executed()
        {
            var opList = ReadSelectedTradeUnit().Where(c => !c.IsStatuWait);
            Task stopTask = new Task(() =>
            {
                foreach (var v in opList)
                {
                    string msg = PatternHighFreqService.StopTradeUnit(v, false);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, msg);
                    }
                }
            });
            stopTask.Start();
        }

        /// <summary>
        /// Inverts the shared IsExpand state and applies it to every row, then updates the image to
        /// match.
        /// </summary>
        void ExpandAllTradeUnit_Executed()
        {
            bool expand = !IsExpand;
            foreach (var v in TradeUnits)
            {
                // A row already at the target value is flipped first, so the assignment below is
                // always a change of value for that row.
                if (v.Expand == expand)
                {
                    v.Expand = !expand;
                }
                v.Expand = expand;
            }
            IsExpand = expand;
            SetExpandImage(expand);
        }
        /// <summary>
        /// After confirmation, removes each selected loaded unit from the service and renumbers the
        /// rest. A temporary database keyed by PatternAuthor is deleted only when no remaining unit
        /// is a temporary pattern with that author.
        /// </summary>
        void CloseTradeUnit_Executed()
        {
            var opList = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (opList.Count > 0 && MessageBoxService.ShowMessage("确定要删除选中的代理单元？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == DevExpress.Mvvm.MessageResult.OK)
            {
                HashSet<string> tempPatternCodeGroup = new HashSet<string>();
                foreach (var v in opList)
                {
                    if (v.IsTempPattern && !string.IsNullOrEmpty(v.PatternAuthor) && !tempPatternCodeGroup.Contains(v.PatternAuthor))
                    {
                        tempPatternCodeGroup.Add(v.PatternAuthor);
                    }
                    PatternHighFreqService.RemoveTradeUnit(v);
                    PatternHighFreqService.RemoveItem(v);
                }
                WorkspaceIsChanged = true;
                PatternHighFreqService.ResetSeq();
                if (tempPatternCodeGroup.Count > 0)
                {
                    // Read after removal, so the list holds only the units that are left.
                    var remainingUnits = TradeUnits.Select(c => c.DataObject).ToList();
                    foreach (var tmpCode in tempPatternCodeGroup)
                    {
                        var t = remainingUnits.FindIndex(c => { return c.IsTempPattern && string.Compare(c.PatternAuthor, tmpCode) == 0; });
                        if (t < 0)
                        {
                            TacticService.Instance.DeleteTempDB(tmpCode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same checks as StartAllAutoTrade but on the selection, always with prompts on and
        /// started as manual.
        /// </summary>
        void StartAutoTrade_Executed()
        {
            var opList = ReadSelectedTradeUnit().Where(c => c.Loaded && !c.TradeLock && c.RunStatuCanStart).ToList();
            if (opList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的未完成代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var startableUnits = StartAutoTrade(opList);
            if (startableUnits.Count > 0)
            {
                StartTradeUnits(startableUnits, true);
            }
        }

        /// <summary>
        /// Edits parameters of the lowest-Seq loaded unit in the selection. After OK, changes are
        /// pushed live to a running unit when the control reports a dynamic change, and the unit is
        /// saved either way.
        /// </summary>
        void ParamSetting_Executed()
        {
            var tradeUnitList = ReadSelectedTradeTreeUnits()
                .Where(c => c.DataObject.Loaded).ToList();
            if (tradeUnitList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            tradeUnitList.Sort((a, b) => { return a.Seq.CompareTo(b.Seq); });
            PatternTreeUnitModel currentUnit = tradeUnitList.First();
            var patternProperty = TacticService.Instance.GetTradeRuleProerty(currentUnit.DataObject.PatternCode, true, currentUnit.DataObject.PatternAuthor);
            if (null == patternProperty)
            {
                MessageBoxService.ShowMessage("代理已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var paramSettingUC = new PatternParamSettingUC();
            var tacticSettings = currentUnit.DataObject.Formulars.Select(c => c.TacticSetting).ToList();
            paramSettingUC.Init(new CPatternItem(patternProperty), tacticSettings, false, currentUnit.RunStatuRunning, true, false, true, null, false);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(paramSettingUC
                 , new FormOptions(currentUnit.DataObject.PatternCode + " 参数设置", paramSettingUC.Size, true) { NoResize = false }) == DialogResult.OK)
            {
                if (currentUnit.RunStatuRunning && paramSettingUC.IsDynamicModify)
                {
                    // Any failure while publishing, such as duplicate parameter names breaking
                    // ToDictionary, is swallowed and ends publishing, but SaveItem below still
                    // runs.
                    try
                    {
                        ISysGeneralEventService eventService = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                        foreach (var tacticSetting in tacticSettings)
                        {
                            if (tacticSetting.Parameters.Count < 1)
                            {
                                continue;
                            }
                            // Settings with no event code from the service are skipped, so only
                            // strategies the service recognises get change events.
                            var eventCode = PatternHighFreqService.GetCreateSource(currentUnit.DataObject.ID, tacticSetting.StrategyCode);
                            if (!string.IsNullOrEmpty(eventCode))
                            {
                                eventService.publishParamChangeEvent(eventCode, tacticSetting.Parameters.ToDictionary(c => c.Name, d => d.Value));
                            }
                        }
                    }
                    catch { }
                }

                PatternHighFreqService.SaveItem(currentUnit.DataObject);
            }
        }

        /// <summary>
        /// The command parameter is passed through unchanged to the order window; cancelling the
        /// pattern picker does nothing.
        /// </summary>
        void CreateTradeUnit_Executed(object obj)
        {
            IModuleService service = ServiceLocator.Current.GetInstance<IModuleService>();
            var patternItem = service.ShowPatternItemsSelectUC(null, true);
            if (null != patternItem)
            {
                service.ShowModePlaceOrderWindow(obj, new List<NativeCodeID>(), null, patternItem, true);
            }
        }

        /// <summary>
        /// Renames the first selected loaded unit. The dialog's check accepts the unchanged name
        /// but rejects empty, invalid or clashing ones; a clash is detected when either naming
        /// method returns something other than the input.
        /// </summary>
        public void EventTargetRename_Executed()
        {
            var opList = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (opList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var firstItem = opList.First();
            var inputText = new InputText() { Description = "目标名称:", Input = firstItem.UnitName };
            using (var dialog = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(inputText, BriviVik.Common.AppHelper.MainForm, true))
            {
                dialog.Text = "请输入新的代理事件目标";
                dialog.AcceptButton = inputText.btnOk;
                dialog.ShowInTaskbar = false;
                inputText.CheckError = () =>
                {
                    if (string.IsNullOrEmpty(inputText.Input))
                    {
                        return "请输入代理事件目标！";
                    }
                    if (!firstItem.UnitName.Equals(inputText.Input))
                    {
                        if (!NormalCommon.IsValidCode(inputText.Input))
                        {
                            return "代理事件目标只能是字母、中文、数字或下划线！";
                        }
                        if (!PatternHighFreqService.NewEventName(inputText.Input).Equals(inputText.Input))
                        {
                            return "代理事件目标重复！";
                        }
                        if (!PatternHighFreqService.NewTradeUnitNameWithGroup(firstItem.GroupName, inputText.Input).Equals(inputText.Input))
                        {
                            return  "代理事件目标重复！";
                        }
                    }
                    return string.Empty;
                };
                var dialogRes = dialog.ShowDialog();
                // The accept button and validator are cleared before the dialog is disposed so
                // neither keeps referring to it.
                dialog.AcceptButton = null;
                inputText.CheckError = null;
                // A cancelled dialog or an unchanged name leaves the unit and the workspace flag
                // as they were.
                if (dialogRes != System.Windows.Forms.DialogResult.OK || firstItem.UnitName.Equals(inputText.Input))
                {
                    return;
                }
            }
            this.WorkspaceIsChanged = true;
            PatternHighFreqService.UpdateTradeUnitName(firstItem, firstItem.GroupName, inputText.Input);
        }

        void PatternCreator_Executed()
        {
            // The strategy-author role upgrade offered here before needs account-role and doc-mode
            // contexts and an upgrade view that no part has; the creator opens for every account.
            // With no loaded selection, the creator opens with null code and author.
            var pattern = ReadSelectedTradeUnit().FirstOrDefault(c => c.Loaded);

            ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternCreator(pattern?.PatternCode, pattern?.PatternAuthor);
        }

        /// <summary>
        /// Handler for the service's confirm request; it ignores sender and arguments.
        /// </summary>
        void ProgramTradeService_OrderConfirm(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAutoTradeOrderConfirmView();
        }
    }
}
