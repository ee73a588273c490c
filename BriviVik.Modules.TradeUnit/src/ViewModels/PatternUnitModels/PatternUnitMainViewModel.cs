/*
 * Drives a tree of pattern trade units for a WPF view: it exposes the units and the user's
 * selection, and turns button commands into calls on the injected pattern trade service. Starting
 * follows a fixed chain. The selection or all units is narrowed by ReadSelectedTradeUnit,
 * StartAutoTrade refreshes account choices and filters out units lacking contracts, formulas or
 * accounts, StartTradeUnits drops locked units, and ReloadTactic revalidates each pattern and
 * rewrites its formulas before the service starts it. Progress snapshots go through a small queue
 * that PopProgressInfo drains. Order lists reach listeners through events raised when the focused
 * unit or the service's data changes. Cleanup must run to detach the two service subscriptions
 * made in the constructor.
 */
namespace BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using global::BriviVik.Common.Interface;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using ZenleTec.Modules.Interfaces.TradeUnit;
    using Microsoft.Practices.ServiceLocation;
    using Modules.Common.ViewModels;
    using Services;
    using ZenleTec.Services.Tactic;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.KChart.Services;
    using BriviVik.Modules.TradeUnit.Views;
    using ZenleTec.Modules.Entities.StrategyCreator;
    using ZenleTec.Modules.Entities.Tactic;
    using ZenleTec.Modules.Entities.TradeUnit;
    using ZenleTec.Modules.Interfaces.StrategyCreator;
    using ZenleTec.Modules.Interfaces.Tactic;
    using ZenleTec.Services.Authen;
    using ZenleTec.Services.Model.GoodsProperty;
    using DalnoTia.Modules.Interfaces.TradeUnit;
    using CyvaNix.Common;
    using torsafen;
    using BriviVik.Modules.Common;
    using global::BriviVik.Modules.Services;

    /// <summary>
    /// A non-shared export, so each import creates a new view model with its own selection,
    /// progress queue and service subscriptions.
    /// </summary>
    [Export(typeof(PatternUnitMainViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternUnitMainViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// Written by StartTradeUnits through PushProgressInfo and read by PopProgressInfo; the
        /// concurrent queue lets pushing and popping happen on different threads.
        /// </summary>
        internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; }
            = new ConcurrentQueue<TradeUnitProgressInfo>();


        /// <summary>
        /// 这些是绑定到视图的对象。注意，这些对象都已经结合databinding实现了INotifyPropertyChanged和INotifyCollectionChanged接口，
        /// 因此，在视图中绑定属性后，如果这些对象的值有所改变，那么视图就会自动刷新显示，因此不需要我们在C#代码中刷新视图，比如调用Activate,update什么
        /// 等等，这是WPF和WinForm编程最大的不同，之前WinForm一般在修改数据后都要调用update方法更新视图。
        /// </summary>
        /// 
        public ObservableCollection<PatternTreeUnitModel> TradeUnits { get; private set; }

        /// <summary>
        /// Created empty in the constructor and only read in this class. Entries can be top-level
        /// tree rows or other rows that share a unit's DataObject, so every reader dedupes by
        /// DataObject.
        /// </summary>
        public ObservableCollection<PatternBaseModel> SelectedTradeUnits { get; private set; }

        /// <summary>
        /// The focused row. Assigning it also pushes that row's contract code through SendCodeId.
        /// </summary>
        public PatternBaseModel CurrentTradeUnit
        {
            get { return GetProperty(() => CurrentTradeUnit); }
            set
            {
                SetProperty(() => CurrentTradeUnit, value);//SetProperty方法包含了change notification，判断新老值，新老值不一样时才后发出property changed通知。
                // This runs on every assignment, even when SetProperty saw no change, so the same
                // code can be sent again.
                SendCodeId();
            }
        }

        #region Command

        /// <summary>
        /// Records the state last applied by ExpandAllTradeUnit_Executed rather than the rows' real
        /// state, and raises no change notification.
        /// </summary>
        public bool IsExpand { get; set; }

        /// <summary>
        /// Bound image for the expand button; only SetExpandImage assigns it, from the two resource
        /// constants.
        /// </summary>
        public string ExpandImage
        {
            get { return GetProperty(() => ExpandImage); }
            set { SetProperty(() => ExpandImage, value); }
        }

        /// <summary>
        /// Set once by the importing constructor. It supplies TradeUnits and receives every start,
        /// stop, save and remove call.
        /// </summary>
        public IPatternTradeService PatternTradeService { get; private set; }

        #endregion Command
        /// <summary>
        /// Set to true when a batch passes StartAutoTrade's filters and when units are closed; in
        /// this class only the constructor sets it back to false.
        /// </summary>
        public bool WorkspaceIsChanged { get; set; }

        #region Event

        /// <summary>
        /// Raised by UpdataOrderData with the actual orders of the focused unit.
        /// </summary>
        public event EventHandler<PatternUnitOrderEventArgs> FocusedPatternUnitChanged;

        /// <summary>
        /// Raised by UpdataOrderData with the invent orders of the focused unit.
        /// </summary>
        public event EventHandler<PatternUnitInventOrderEventArgs> FocusedPatternInventUnitChanged;

        /// <summary>
        /// Tells listeners to empty the actual-order list; ClearOrderData and CheckRefreshOrderInfo
        /// raise it after the invent-order clear.
        /// </summary>
        public event EventHandler<EventArgs> ClearOrderDataEvent;

        public event EventHandler<EventArgs> ClearInventOrderDataEvent;

        #endregion Event

        #region 按钮命令

        /// <summary>
        /// Each command is created in the constructor around a private _Executed handler with no
        /// CanExecute predicate, so none of them is ever disabled by this class.
        /// </summary>
        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }

        public DelegateCommand CloseTradeUnitCommand { get; set; }

        public DelegateCommand ParamSettingCommand { get; set; }

        public DelegateCommand PatternSettingCommand { get; set; }

        public DelegateCommand StartAutoTradeCommand { get; set; }

        public DelegateCommand StopTradeUnitCommand { get; set; }

        public DelegateCommand ShowKChartCommand { get; set; }

        public DelegateCommand ShowOrderHistoryCommand { get; set; }

        public DelegateCommand StartAllAutoTradeCommand { get; set; }

        public DelegateCommand StopAllTradeUnitCommand { get; set; }

        public DelegateCommand PatternCreatorCommand { get; set; }
        #endregion

        /// <summary>
        /// MEF supplies the service. The steps run in order: collapsed image, grouping cancelled,
        /// commands, unit collections, then the event subscriptions that need the service.
        /// </summary>
        [ImportingConstructor]
        public PatternUnitMainViewModel(IPatternTradeService service)
        {

            PatternTradeService = service;

            // Starts collapsed, matching IsExpand's default of false, so the first expand-all
            // click expands every row.
            SetExpandImage(false);

            WorkspaceIsChanged = false;

            // Grouping is cancelled when the view model is constructed.
            CancelAllGroupCmd.Execute(null);

            ExpandAllTradeUnitCommand = new DelegateCommand(ExpandAllTradeUnit_Executed);
            CloseTradeUnitCommand = new DelegateCommand(CloseTradeUnit_Executed);

            ParamSettingCommand = new DelegateCommand(ParamSetting_Executed);
            PatternSettingCommand = new DelegateCommand(PatternSetting_Executed);

            StartAutoTradeCommand = new DelegateCommand(StartAutoTrade_Executed);

            StopTradeUnitCommand = new DelegateCommand(StopTradeUnit_Executed);

            ShowKChartCommand = new DelegateCommand(ShowKChart_Executed);
            ShowOrderHistoryCommand = new DelegateCommand(ShowOrderHistory_Executed);
            StartAllAutoTradeCommand = new DelegateCommand(StartAllAutoTrade_Executed);
            StopAllTradeUnitCommand = new DelegateCommand(StopAllTradeUnit_Executed);
            PatternCreatorCommand = new DelegateCommand(PatternCreator_Executed);
            // The tree rows are taken from the service once, here, and are not reassigned
            // afterwards.
            TradeUnits = PatternTradeService.TradeUnits;
            // Selection starts empty, so every selection-based command does nothing until rows are
            // selected.
            SelectedTradeUnits = new ObservableCollection<PatternBaseModel>();

            // Subscriptions are made on the shared service and are removed by Cleanup.
            PatternTradeService.OrderConfirm += ProgramTradeService_OrderConfirm;
            PatternTradeService.IsChangedEvent += PatternTradeService_IsChangedEvent;
        }

        /// <summary>
        /// Detaches the same two handlers the constructor attached, so the service stops calling
        /// into a closed view model and no longer holds a reference to it.
        /// </summary>
        public override void Cleanup()
        {
            PatternTradeService.OrderConfirm -= ProgramTradeService_OrderConfirm;
            PatternTradeService.IsChangedEvent -= PatternTradeService_IsChangedEvent;
            base.Cleanup();
        }

        /// <summary>
        /// Never blocks. It returns null when nothing is pending, so callers must treat null as no
        /// new progress.
        /// </summary>
        internal TradeUnitProgressInfo PopProgressInfo()
        {
            TradeUnitProgressInfo info;
            if (UnitsProgressQueue.TryDequeue(out info)) return info;
            return null;
        }

        /// <summary>
        /// Maps the focused row to its contract and forwards that contract's code id to the base
        /// class. Any exception is logged and not rethrown, so a broken row cannot make the
        /// CurrentTradeUnit setter throw.
        /// </summary>
        public void SendCodeId()
        {
            try
            {
                GoodsKey key = null;
                // Nothing is sent unless the unit is loaded, a contract row is focused and the
                // contract still exists.
                if (CurrentTradeUnit != null && CurrentTradeUnit.DataObject.Loaded && CurrentTradeUnit.GoodsID >= 0)
                {
                    // Linear search over the unit's contracts by id. A row whose contract has
                    // since been removed yields null and sends nothing.
                    var goods = CurrentTradeUnit.DataObject.Goods.Find(_ => _.ID == CurrentTradeUnit.GoodsID);
                    if (goods == null) return;
                    key = goods.GoodsSetting.GoodsKey;
                }
                // Reached with a null key when no row is focused, the unit is not loaded or the
                // row has no contract (GoodsID below zero).
                if (key == null) return;
                base.SendCodeId(key.ConvertToCodeID());
            }
            catch (Exception e)
            {
                // The exception is swallowed after logging; the caller cannot tell whether a code
                // was sent.
                CyvaNix.Log.Logger.Error("模式运行发生异常", e);
            }
        }

        #region 响应DataGrid的SelectionChanged事件

        /// <summary>
        /// Clears both order lists, raising the invent-order clear first, the same order
        /// CheckRefreshOrderInfo uses.
        /// </summary>
        public void ClearOrderData()
        {
            ClearInventOrderDataEvent?.Invoke(this, new EventArgs());
            ClearOrderDataEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Only top-level tree rows carry order lists. If the focused row is a child row, the cast
        /// gives null and both lists are cleared, exactly as when nothing is focused.
        /// </summary>
        public void CheckRefreshOrderInfo(bool bCheckChanged = true)
        {
            var unit = CurrentTradeUnit as PatternTreeUnitModel;
            if (unit == null || unit.DataObject == null)
            {
                ClearInventOrderDataEvent?.Invoke(this, new EventArgs());
                ClearOrderDataEvent?.Invoke(this, new EventArgs());
                return;
            }
            // By default only the empty-selection case is handled; order lists are reloaded only
            // when false is passed, as the service change event does.
            if (bCheckChanged) return;
            List<CPatternOrder> lsInvents, lsActuals;
            // The unit's order manager fills both lists in one call; they are passed to the
            // listeners as they are.
            unit.DataObject.OrderManager.GetOrders(out lsInvents, out lsActuals);
            UpdataOrderData(lsInvents, lsActuals);
        }

        /// <summary>
        /// Any change reported by the service reloads the focused unit's orders, because false
        /// skips the early return in CheckRefreshOrderInfo.
        /// </summary>
        private void PatternTradeService_IsChangedEvent(object sender, EventArgs e)
        {
            CheckRefreshOrderInfo(false);
        }

        /// <summary>
        /// Raises the actual-order event before the invent-order event. Listeners get the same list
        /// instances, not copies made here.
        /// </summary>
        public void UpdataOrderData(List<CPatternOrder> lsInvents, List<CPatternOrder> lsActuals)
        {
            FocusedPatternUnitChanged?.Invoke(this, new PatternUnitOrderEventArgs { isActuals = lsActuals });
            FocusedPatternInventUnitChanged?.Invoke(this, new PatternUnitInventOrderEventArgs { lsInvents = lsInvents });
        }
        #endregion

        /// <summary>
        /// true shows the expand image and false the collapse image; only the constructor and
        /// ExpandAllTradeUnit_Executed call it.
        /// </summary>
        private void SetExpandImage(bool expand)
        {
            if (expand)
                ExpandImage = Resources.TradeUnitConst.ExpandImage;
            else
                ExpandImage = Resources.TradeUnitConst.CollapseImage;
        }

        #region ButtonClick
        /// <summary>
        /// Returns the distinct units behind the selected rows. checkStatusWait keeps only waiting
        /// units and checkStatusLoaded keeps only loaded ones; both default to false, which keeps
        /// everything. Example: rows for unit A, a child row of A and a row for unit B give [A, B].
        /// </summary>
        private List<PatternUnitModel> ReadSelectedTradeUnit(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            // The same unit can be selected through several tree rows; the dictionary keeps each
            // unit once, in first-seen order.
            Dictionary<PatternUnitModel, bool> dicUnit = new Dictionary<PatternUnitModel, bool>();
            List<PatternUnitModel> ret = new List<PatternUnitModel>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (!checkStatusWait || _TradeUnit.DataObject.IsStatuWait)
                {
                    if (!checkStatusLoaded || _TradeUnit.DataObject.IsStatuLoaded)
                    {
                        if (!dicUnit.ContainsKey(_TradeUnit.DataObject))
                        {
                            dicUnit.Add(_TradeUnit.DataObject, true);
                            ret.Add(_TradeUnit.DataObject);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Same filters as ReadSelectedTradeUnit, but returns tree rows. Example: a selected child
        /// row of the unit with Seq 3 and the tree row of the unit with Seq 1 give [row 1, row 3].
        /// </summary>
        public List<PatternTreeUnitModel> ReadSelectedTradeTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<PatternUnitModel, bool> dicUnit = new Dictionary<PatternUnitModel, bool>();
            List<PatternTreeUnitModel> ret = new List<PatternTreeUnitModel>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (!checkStatusWait || _TradeUnit.DataObject.IsStatuWait)
                {
                    if (!checkStatusLoaded || _TradeUnit.DataObject.IsStatuLoaded)
                    {
                        if (!dicUnit.ContainsKey(_TradeUnit.DataObject))
                        {
                            // Child rows are mapped back to their top-level tree row. Units with
                            // no tree row are skipped, and the result is ordered by Seq.
                            if (_TradeUnit is PatternTreeUnitModel)
                            {
                                dicUnit.Add(_TradeUnit.DataObject, true);
                                ret.Add(_TradeUnit as PatternTreeUnitModel);
                            }
                            else
                            {
                                // Finds the tree row that owns the same DataObject as the selected
                                // child row.
                                var unit = TradeUnits.FirstOrDefault(_ => _.DataObject == _TradeUnit.DataObject);
                                if (unit != null)
                                {
                                    dicUnit.Add(_TradeUnit.DataObject, true);
                                    ret.Add(unit);
                                }
                            }

                        }
                    }
                }
            }
            // List.Sort is not stable, so rows with equal Seq can come back in any order.
            ret.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            return ret;
        }


        /// <summary>
        /// Three phases run here: account selections are refreshed and saved, the units are
        /// filtered, and the user is warned or told why units were refused. The result lists the
        /// units that may start, in input order, and is empty when nothing passes or the warning is
        /// cancelled. bMsgPropt only controls the warning; the refusal message is always shown.
        /// </summary>
        private List<PatternUnitModel> StartAutoTrade(List<PatternUnitModel> _OpList, bool bMsgPropt = true)
        {
            List<PatternUnitModel> ret = new List<PatternUnitModel>();
            // Changed settings are gathered here so that one batch call can save all of them.
            List<CTradeUnitStrategyTradeSetting> settingChangedList = new List<CTradeUnitStrategyTradeSetting>();
            bool changed = false;
            foreach (var op in _OpList)
            {
                // Reset for each unit, so one unit's changes do not mark the next unit as changed.
                changed = false;
                foreach (var setting in op.StrategyTradeSetting.AccountBindingList)
                {
                    // A binding with no account is always deselected and always counts as a
                    // change, so its unit is saved even if it was already deselected.
                    if (setting.AccountID == null)
                    {
                        setting.Selected = false;
                        changed = true;
                    }
                    else
                    {
                        // Account rights come from the pattern's rule when it exists and demands
                        // automatic-trading authorisation; otherwise from the account's
                        // order-placing privilege. With a rule that does not demand it, the
                        // binding stays selected.
                        bool enableMode = true;
                        if (enableMode)
                        {
                            var rule = TacticService.Instance.GetTradeRuleProerty(op.PatternCode, true, op.PatternAuthor);
                            if (rule == null)
                                enableMode = AuthenService.Instance.QryTradeAccountPrivilege(setting.AccountID.Code, (int)setting.AccountID.BrokeID.ID, NativePrivilegeType.PTA_ORDINARYORDER).Enable;
                            else
                            {
                                // Wraps the rule so its auto-trading authorisation and per-account
                                // checks can be asked.
                                CPatternItem item = new CPatternItem(rule);
                                if (item.IsAuthAuto)
                                    enableMode = item.IsTradeAccountEnableAuto(setting.AccountID.Code, setting.AccountID.BrokeID.ID);
                            }
                        }
                        // Only real changes are collected, so SetAccountSetting is called once for
                        // all changed units and not at all when nothing changed.
                        if (setting.Selected != enableMode)
                        {
                            setting.Selected = enableMode;
                            changed = true;
                        }
                    }
                }
                if (changed)
                {
                    settingChangedList.Add(op.StrategyTradeSetting);
                }
            }
            if (settingChangedList.Count > 0)
            {
                // Saving happens before any filtering or warning, so the corrected account choices
                // persist even for units rejected below or when the user cancels.
                PatternTradeService.SetAccountSetting(settingChangedList);
            }

            //检查对应的模式是否存在
            //1, 检查选择的模式单元对应的策略数据是否获取成功，不成功则不能启动
            //2, 检查合约是否设置
            var lsRuleRequired = _OpList.Select(c => new KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>(c, TacticService.Instance.GetTradeRuleProerty(c.PatternCode, true, c.PatternAuthor))).ToList()
                .Where(c => c.Value == null || c.Value.ExtProperty == null || !c.Value.ExtProperty.EnableDataSource || c.Key.Goods.Count > 0
                ).ToList();
            // The query just above drops only units whose pattern enables a data source but has no
            // contracts; a unit whose rule lookup returned null passes it. This step then keeps
            // units with at least one formula marked AvailabTrading, so a unit with no formulas is
            // dropped.
            var lsRuleAccountSetted = lsRuleRequired.Where(c => c.Key.Formulars.Exists(d => d.TacticSetting.AvailabTrading)).ToList();
            // Trade-style patterns must keep at least one selected account binding after the
            // refresh above; units of any other style pass this step unchanged.
            var lsRuleAccountFilter = lsRuleAccountSetted.Where(c => (c.Value != null && c.Value.ExtProperty != null && CPatternItem.IsStyleTrade(c.Value.ExtProperty.styleType))
                ? c.Key.StrategyTradeSetting.AccountBindingList.Exists(d => d.Selected) : true).ToList();
            // When nothing passed, no warning is shown and the method falls through to the refusal
            // message.
            if (lsRuleAccountFilter.Count > 0)
            {
                if (bMsgPropt)
                {
                    // The warning is shown once for the whole batch, and only when at least one
                    // unit actually places trades; cancelling it starts nothing, not even the
                    // units that passed.
                    if (lsRuleAccountFilter.Exists(c => c.Key.EnablePatternTrade))
                    {
                        // A false result means the user declined; ret is still empty at this
                        // point, so the caller starts nothing.
                        bool bFunc = ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("自动交易");
                        if (!bFunc) return ret;
                    }
                }
                // The workspace is marked changed as soon as a batch passes, even though
                // StartTradeUnits can still reject units from it.
                WorkspaceIsChanged = true;
                // Where keeps input order, so the units come back in the order they were passed.
                ret = lsRuleAccountFilter.Select(c => c.Key).ToList();

            }
            // Reasons are derived by comparing filter sizes. Example: 5 selected, 4 with
            // contracts, 4 with strategies, 2 with accounts gives "no contract data or no account
            // selected or no rights", prefixed with "some" because 2 units still start.
            if (lsRuleAccountFilter.Count < _OpList.Count)
            {
                List<string> lsRefuseReason = new List<string>();
                if (lsRuleRequired.Count < _OpList.Count)
                    lsRefuseReason.Add("未添加合约数据");
                if (lsRuleAccountSetted.Count < lsRuleRequired.Count)
                    lsRefuseReason.Add("未加载交易策略");
                if (lsRuleAccountFilter.Count < lsRuleAccountSetted.Count)
                    lsRefuseReason.Add("账户未勾选或无权限");
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"选择的{(lsRuleAccountFilter.Count == 0 ? "" : "部分")}模式单元{string.Join("或", lsRefuseReason)}，不能启动！");
                // When only some units fail, the units that passed are still returned after the
                // message and go on to start.
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Narrows the units further, revalidates their patterns, then asks the service to start
        /// them one by one. bManual is passed through to each per-unit start.
        /// </summary>
        private void StartTradeUnits(List<PatternUnitModel> units, bool bManual)
        {
            // Locked units and units whose run state cannot start are dropped silently here; the
            // message for an empty selection is given by the callers.
            var readyStart = units.Where(_ => _.RunStatuCanStart && !_.RunLock).ToList();
            // Stops before ReloadTactic and the service calls when every unit is locked or cannot
            // start.
            if (readyStart.Count < 1) return;
            //如果策略发生版本变更变更，原来的参数没有更新。
            readyStart = ReloadTactic(readyStart);
            // ReloadTactic can reject every unit, in which case the batch start is never called.
            if (readyStart.Count < 1) return;

            // The batch call comes before the per-unit starts. The progress info records a total
            // equal to the unit count and advances one step per unit.
            PatternTradeService.StartAutoTrade(readyStart, true);
            // This one object is pushed after every step. The queue holds it by reference, so a
            // queued entry reflects later steps too, even when PushProgressInfo drops a push.
            var progressInfo = new TradeUnitProgressInfo() { ProcName = "正在启动模式单元", Current = readyStart.Count, Times = 2, Total = readyStart.Count };
            foreach (var unit in readyStart)
            {
                // An empty string means success. A failure is shown as a message and the loop goes
                // on with the next unit.
                string msg = PatternTradeService.StartTradeUnit(unit, bManual);
                progressInfo.Step();
                PushProgressInfo(progressInfo);
                if (!string.IsNullOrEmpty(msg))
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, msg);
            }
        }

        /// <summary>
        /// Returns only the units that passed every check, in input order. Each failure is reported
        /// through the unit's status callback if it has one, otherwise through a message box, and
        /// the unit is skipped.
        /// </summary>
        private List<PatternUnitModel> ReloadTactic(List<PatternUnitModel> units)
        {
            List<PatternUnitModel> ret = new List<PatternUnitModel>();
            var strategyService = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            // The checks run in a fixed order: rule found, rule not expired, account restrictions,
            // strategy found, settings valid, formulas resolved. The first check that fails
            // rejects the unit, and later checks are not run for it.
            foreach (var unit in units)
            {
                // The rule is looked up again for each unit, separately from the lookup
                // StartAutoTrade made.
                var property = TacticService.Instance.GetTradeRuleProerty(unit.PatternCode, true, unit.PatternAuthor);
                if (property == null)
                {
                    if (unit.UpdateStatusAction != null)
                        unit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已失效或不存在");
                    else
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, $"模式单元 {unit.ShowName} 启动失败, 模式已失效或不存在");
                    continue;
                }
                if (property.isExpired())
                {
                    if (unit.UpdateStatusAction != null)
                        unit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已过期");
                    else
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, $"模式单元 {unit.ShowName} 启动失败, 模式已过期");
                    continue;
                }
                // Any selected account the pattern forbids blocks the whole unit. With no extended
                // property, flag 0 and a null account list are passed.
                bool bExists = unit.StrategyTradeSetting.AccountBindingList.Exists(c => c.Selected && !CPatternItem.CheckTradeAccountEnable(property.ExtProperty != null ? property.ExtProperty.Flag : 0, property.ExtProperty?.AccountList, c.AccountID.Code, c.AccountID.BrokeID.ID));
                if (bExists)
                {
                    if (unit.UpdateStatusAction != null)
                        unit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式账户限制");
                    else
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, $"模式单元 {unit.ShowName} 启动失败, 模式账户限制");
                    continue;
                }
                // The pattern wrapper is needed for the strategy lookup below.
                var pattern = new CPatternItem(property);
                // The trade and report flags are set before the strategy lookup, so they stay
                // updated even when later checks reject the unit.
                unit.EnablePatternTrade = property.ExtProperty != null && CPatternItem.IsStyleTrade(property.ExtProperty.styleType);
                unit.EnablePatternReport = property.ExtProperty != null && property.ExtProperty.styleType == NativeRuleStyleType.ERuleStyle_Report;
                var strategy = strategyService.GetStrategyItem(pattern, unit.PatternCode, unit.PatternAuthor);
                if (strategy == null)
                {
                    if (unit.UpdateStatusAction != null)
                        unit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已失效或不存在");
                    else
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, $"模式单元 {unit.ShowName} 启动失败, 模式已失效或不存在");
                    continue;
                }
                // Only the returned error text is checked here; any non-empty text rejects the
                // unit.
                string error = strategyService.GetValidTacticSettings(strategy, out List<CTacticSetting> settings, out bool enableSignal, out bool enbaleReport);
                if (!string.IsNullOrEmpty(error))
                {
                    if (unit.UpdateStatusAction != null)
                        unit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, error);
                    else
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, $"模式单元 {unit.ShowName} 启动失败, {error}");
                    continue;
                }

                // New settings are built from the strategy, with the unit's current formula
                // settings passed in.
                List<CTacticSetting> newSettings = strategyService.GetTacticSettings(unit.PatternCode, unit.PatternAuthor, strategy, unit.Formulars.Select(c => c.TacticSetting).ToList());
                StrategyKeyCollection missingKeys = new StrategyKeyCollection();
                // Formulas that cannot be resolved are collected in missingKeys; one missing
                // formula is enough to reject the unit.
                newSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(newSettings, missingKeys);
                if (missingKeys.Count > 0)
                {
                    if (unit.UpdateStatusAction != null)
                        unit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, $"不存在或未编译的公式[{missingKeys.ToString()}]");
                    else
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, $"模式单元 {unit.ShowName} 启动失败, 不存在或未编译的公式[{missingKeys.ToString()}]");
                    continue;
                }
                // Temporary patterns keep their parameter values. For other units, a basic-data
                // pattern gets the fixed volume first, and a non-fixed order rule then writes its
                // own value into the parameters that match that rule.
                if (!unit.IsTempPattern)
                {
                    // Example for the volume rules below: Volume 5 writes "5" into parameters
                    // matching the user-defined volume rule. If PlaceOrderRuleType is another rule
                    // with PlaceOrderRuleValue 2, parameters matching that rule then get "2". A
                    // parameter matching both ends with "2".
                    string strVolume;
                    long volume = unit.Volume;
                    strVolume = volume.ToString();

                    // The fixed volume is written only for single-data patterns; other data types
                    // keep their volume parameters unless a non-fixed order rule applies.
                    if (unit.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                    {
                        foreach (var setting in newSettings)
                        {
                            foreach (var parameter in setting.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(parameter.DataType, parameter.Name, ETraderVolumeRule.UserDefVolume))
                                    parameter.Value = strVolume;
                            }
                        }
                    }
                    // Runs for every data type, after the fixed-volume pass, so its value wins on
                    // any parameter both passes match.
                    if (unit.PlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
                    {
                        //下单规则类型改变 
                        strVolume = unit.PlaceOrderRuleValue.ToString();
                        foreach (var setting in newSettings)
                        {
                            foreach (var parameter in setting.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(parameter.DataType, parameter.Name, unit.PlaceOrderRuleType))
                                    parameter.Value = strVolume;
                            }
                        }
                    }
                }
                // Price parameters are reset from the first contract only; a unit with no contract
                // keeps the values it had.
                if (unit.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    var goods = unit.Goods.FirstOrDefault();
                    if (goods != null)
                    {
                        // Price parameters are reset using the first contract's code id.
                        PatternTradeService.ResetPriceParamValue(goods.GoodsSetting.GoodsKey.nCodeID, newSettings);
                    }
                }
                // Only units that passed every check get their formulas replaced; rejected units
                // keep their old formulas.
                PatternTradeService.CoverTradeFormular(unit, newSettings);
                ret.Add(unit);
            }
            return ret;
        }

        /// <summary>
        /// At most two pending progress snapshots are kept; further ones are dropped while the
        /// consumer lags, so the display can skip steps but the queue never grows.
        /// </summary>
        internal void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
        {
            if (UnitsProgressQueue.Count < 2)
                UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
        }
        private void StopTradeUnit_Executed()
        {

            // Units still waiting are not stopped. The stops run on a worker thread, so messages
            // can arrive after this method returns. The query is deferred and is enumerated on
            // that thread.
            var opList = ReadSelectedTradeUnit().Where(_ => !_.IsStatuWait);
            Task.Run(() =>
            {
                foreach (var unit in opList)
                {
                    // Each unit is stopped separately. A returned error text is shown, and the
                    // loop continues with the next unit.
                    string msg = PatternTradeService.StopTradeUnit(unit);
                    if (!string.IsNullOrEmpty(msg))
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, msg);
                }
            });
        }

        /// <summary>
        /// Opens one chart per loaded, selected unit, in Seq order, up to the module's limit. For
        /// order history, the orderReview strategy must exist and be compiled, or nothing at all is
        /// opened.
        /// </summary>
        private void ShowKCharts(bool bOrderHistory)
        {
            CFuncModel stragety = null;
            if (bOrderHistory)
            {
                // The orderReview strategy is fetched once and shared by every unit in this call.
                stragety = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("orderReview", true);
                if (stragety == null)
                {
                    MessageBoxService.ShowMessage("公式获取失败", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                if (!stragety.IsCompile)
                {
                    MessageBoxService.ShowMessage("公式orderReview未编译！", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
            }

            // Selected contracts are pushed to the service first, so charts open for the contracts
            // chosen in the tree and not for every contract of the unit.
            var units = ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded).ToList();
            // Only loaded units' selected contracts are sent; rows without a contract were already
            // dropped by ReadTradeUnitSelectedGoods.
            PatternTradeService.SetTradeGoodsSelected(units);

            // The units are loaded tree rows, so charts open in Seq order.
            List<PatternTreeUnitModel> ret = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // Counts charts actually opened. Units skipped for missing history do not count toward
            // the limit.
            int count = 0;
            List<string> lsFailed = new List<string>();
            foreach (var unitModel in ret)
            {
                // Counting stops at the module limit. Units after that point are neither opened
                // nor listed as failed.
                if (count >= moduleService.OneTimeOpenKChartLimit)
                {
                    MessageBoxService.ShowMessage($"一次性只能同时打开{moduleService.OneTimeOpenKChartLimit}个K线!", "提示", MessageButton.OK, MessageIcon.Information);
                    break;
                }

                // The chart is opened from this model built around the unit's data object; the
                // formula and range changes below are applied to it before it is shown.
                TradeUnitModel unit = new TradeUnitModel(unitModel.DataObject, false);
                if (bOrderHistory)
                {
                    // For order history, the unit's formulas are replaced by the orderReview
                    // strategy, and its first parameter gets the order ids as a list such as
                    // "[12,15,20]". A unit with no history is listed as failed instead.
                    var ids = PatternTradeService.GetOrderHistory(unitModel.DataObject.ID);
                    if (ids == null || ids.Count < 1)
                    {
                        lsFailed.Add(unitModel.DataObject.ShowName);
                        continue;
                    }
                    // A new setting is built from the shared orderReview strategy for each unit,
                    // so each unit gets its own parameter value.
                    var setting = new CTacticSetting(stragety, true);
                    unit.Formulars.Clear();
                    unit.Formulars.Add(new TradeFormularModel(setting));
                    var param = setting.Parameters.FirstOrDefault();
                    if (param != null) param.Value = string.Format("[{0}]", string.Join(",", ids));
                }
                // A loaded unit's contracts that are not already in user range are pinned to a
                // user range that starts at the first loaded bar, so the chart shows the same data
                // the unit ran on. Contracts with no bars or no begin time are left unchanged.
                if (unitModel.IsStatuLoaded)
                {
                    // Checked first so the loop is skipped when every contract already uses a user
                    // range.
                    if (unit.Goods.Exists(c => c.GoodsSetting.DataRangeSetting.DataRange.RangeType != NativeDataRangeType.BEGINEND))
                    {
                        foreach (var goods in unit.Goods)
                        {
                            if (goods.GoodsSetting.DataRangeSetting.DataRange.RangeType != NativeDataRangeType.BEGINEND)
                            {
                                var data = unitModel.ReadGoods(goods.ID);
                                if (data != null && data.BarCount != 0 && data.BeginTime != 0)
                                {
                                    goods.GoodsSetting.DataRangeSetting.RangeType = NativeDataRangeType.BEGINEND;
                                    goods.GoodsSetting.DataRangeSetting.EnableSampleEndDate = false;
                                    // The sample start comes from the contract's first loaded bar.
                                    // The sample end date is disabled, and the next line applies
                                    // these sample fields to the range.
                                    goods.GoodsSetting.DataRangeSetting.SampleStartDate = data.BeginTime.UnixMillTimeToDateTime();
                                    goods.GoodsSetting.DataRangeSetting.SampleSettingToDataRange(true);
                                }
                            }
                        }
                    }
                }
                // Incremented only for charts that are opened, just before the chart is shown.
                count++;
                moduleService.ShowKChartUserControl(unit);
            }
            // All units without history are reported in one message after the loop, not one
            // message each.
            if (lsFailed.Count > 0)
            {
                MessageBoxService.ShowMessage($"因获取不到数据，以下单元打开失败:{string.Join(", ", lsFailed)}", "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        /// <summary>
        /// Groups selected contract rows by unit id, so several rows of one unit give one entry
        /// listing all their goods ids. Rows without a contract (negative GoodsID) are ignored.
        /// </summary>
        private List<CTradeUnitSelectedGoods> ReadTradeUnitSelectedGoods(bool checkStatusWait = false, bool checkStatusLoaded = false, bool bOnlyUser = false)
        {
            // Keyed by unit id, so contract rows of one unit share a single entry and entries keep
            // first-seen order.
            Dictionary<int, CTradeUnitSelectedGoods> dicUnit = new Dictionary<int, CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> ret = new List<CTradeUnitSelectedGoods>();
            CTradeUnitSelectedGoods selected;
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (!checkStatusWait || _TradeUnit.DataObject.IsStatuWait)
                {
                    if (!checkStatusLoaded || _TradeUnit.DataObject.IsStatuLoaded)
                    {
                        // When bOnlyUser is true, rows whose Source is User are left out.
                        if (!bOnlyUser || _TradeUnit.Source != eTradeGoodsSource.User)
                        {
                            if (_TradeUnit.GoodsID >= 0)
                            {
                                if (dicUnit.ContainsKey(_TradeUnit.DataObject.ID))
                                {
                                    selected = dicUnit[_TradeUnit.DataObject.ID];
                                }
                                else
                                {
                                    selected = new CTradeUnitSelectedGoods(_TradeUnit.DataObject);
                                    dicUnit.Add(_TradeUnit.DataObject.ID, selected);
                                    ret.Add(selected);
                                }
                                // Adds this row's goods id to the unit's entry.
                                selected.SelectedGoodsIDListCheckAdd(_TradeUnit.GoodsID);
                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Passes the service's answer through unchanged.
        /// </summary>
        public bool IsRecreateTradeGoods()
        {
            return PatternTradeService.IsRecreateTradeGoods();
        }
        /// <summary>
        /// Refreshes the service, then calls CheckRefreshOrderInfo with its default, which only
        /// clears the order lists when no tree row is focused.
        /// </summary>
        public void RefreshData(bool withquote)
        {
            PatternTradeService.Refresh(withquote);
            CheckRefreshOrderInfo();
        }

        /// <summary>
        /// Works on every tree row, not on the selection. When bMsgPropt is false, no "nothing to
        /// start" box and no start warning are shown, and the start is not flagged as manual.
        /// </summary>
        public void StartAllAutoTrade(bool bMsgPropt = true)
        {
            List<PatternUnitModel> ops = new List<PatternUnitModel>();
            foreach (var unit in TradeUnits)
            {
                // Only loaded, unlocked units whose state allows starting are considered;
                // bMsgPropt also serves as the manual flag for the start.
                if (!unit.DataObject.TradeLock && unit.DataObject.Loaded && unit.RunStatuCanStart)
                    ops.Add(unit.DataObject);
            }
            if (ops.Count == 0)
            {
                if (bMsgPropt)
                    MessageBoxService.ShowMessage("没有可启动的未完成模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The same filtering and warning path as a selection-based start.
            List<PatternUnitModel> readyStart = StartAutoTrade(ops, bMsgPropt);
            if ((readyStart.Count > 0))
            {
                StartTradeUnits(readyStart, bMsgPropt);
            }
        }

        /// <summary>
        /// 克隆交易模式
        /// </summary>
        public void ClonePatternUnitRun()
        {
            // Only the first loaded selected unit by Seq is cloned; any other selected units are
            // ignored.
            var lsUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (lsUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            lsUnits.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            var unit = lsUnits.First();
            var rule = TacticService.Instance.GetTradeRuleProerty(unit.DataObject.PatternCode, true, unit.DataObject.PatternAuthor);
            if (rule == null)
            {
                MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The clone view gets the unit's data object and a pattern wrapper around its current
            // rule.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowCloneModePlaceOrder(unit.DataObject, new CPatternItem(rule));
        }

        /// <summary>
        /// Passes the unit id map to the service as given.
        /// </summary>
        public void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic)
        {
            PatternTradeService.SetRefreshTradeUnitList(tradeUnitDic);
        }
        #endregion

        #region Button Command
        /// <summary>
        /// The new state is the opposite of IsExpand, not of the rows' actual states, so rows
        /// expanded by hand are also collapsed when IsExpand is true.
        /// </summary>
        private void ExpandAllTradeUnit_Executed()
        {
            bool expand = !IsExpand;
            foreach (var unit in TradeUnits)
            {
                // Toggling first makes sure every row receives a change notification, even rows
                // already in the target state.
                if (unit.Expand == expand) unit.Expand = !expand;
                unit.Expand = expand;
            }
            IsExpand = expand;
            SetExpandImage(expand);
        }

        /// <summary>
        /// Removes the loaded units behind the selection after one confirmation. Unloaded units in
        /// the selection are left in place.
        /// </summary>
        private void CloseTradeUnit_Executed()
        {
            var units = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (units.Count > 0)
            {
                if (MessageBoxService.ShowMessage("确定要删除选中的模式单元？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
                {
                    HashSet<string> tempPath = new HashSet<string>();
                    foreach (var unit in units)
                    {
                        // Temporary pattern databases are collected by author, once each, and
                        // deleted only when no remaining unit still uses that author's temporary
                        // pattern.
                        if (unit.IsTempPattern && !string.IsNullOrEmpty(unit.PatternAuthor) && !tempPath.Contains(unit.PatternAuthor))
                        {
                            tempPath.Add(unit.PatternAuthor);
                        }
                        // Each unit is removed by two service calls, in this order.
                        PatternTradeService.RemoveTradeUnit(unit);
                        PatternTradeService.RemoveItem(unit);
                    }
                    WorkspaceIsChanged = true;
                    // Sequence numbers are renumbered after removal so Seq-based ordering stays
                    // contiguous.
                    PatternTradeService.ResetSeq();
                    if (tempPath.Count > 0)
                    {
                        // Taken after removal, so it lists only the units that remain.
                        var _Units = TradeUnits.Select(c => c.DataObject).ToList();
                        foreach (var tmp in tempPath)
                        {
                            // A case-sensitive author comparison decides whether a remaining
                            // temporary unit still needs that author's database.
                            if (_Units.FindIndex(c => c.IsTempPattern && string.Compare(c.PatternAuthor, tmp) == 0) < 0)
                                TacticService.Instance.DeleteTempDB(tmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edits the formula parameters of the first loaded selected unit by Seq. Clicking OK saves
        /// the unit and, if it is running with dynamic changes, also publishes the changes;
        /// cancelling saves nothing.
        /// </summary>
        private void ParamSetting_Executed()
        {
            var units = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (units.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            units.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            var unit = units.First();
            var rule = TacticService.Instance.GetTradeRuleProerty(unit.DataObject.PatternCode, true, unit.DataObject.PatternAuthor);
            if (rule == null)
            {
                MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            PatternParamSettingUC uc = new PatternParamSettingUC();
            List<CTacticSetting> settings = unit.DataObject.Formulars.Select(c => c.TacticSetting).ToList();
            // The dialog is told whether the unit has completed and whether it is running.
            uc.Init(new CPatternItem(rule), settings, false, unit.RunStatuComplete, true, unit.RunStatuRunning);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions(unit.DataObject.PatternCode + " 参数设置", uc.Size) { NoResize = false }) == DialogResult.OK)
            {
                // A running unit gets the new parameters immediately through the event service,
                // for each formula that has parameters and a creation source. Errors here are
                // swallowed so the settings are still saved.
                if (unit.RunStatuRunning && uc.IsDynamicModify)//模式运行中并且有动态修改
                {
                    try
                    {
                        var eventService = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                        foreach (var setting in settings)
                        {
                            if (setting.Parameters.Count >= 1)
                            {
                                // The create source is looked up by unit id and strategy code; a
                                // formula without one is not published.
                                string sCreateSource = PatternTradeService.GetCreateSource(unit.DataObject.ID, setting.StrategyCode);
                                if (!string.IsNullOrEmpty(sCreateSource))
                                {

                                    // Parameters go out as a name to value map. A duplicate name
                                    // makes ToDictionary throw, the catch below swallows it, and
                                    // the remaining formulas are not published.
                                    eventService.publishParamChangeEvent(sCreateSource, setting.Parameters.ToDictionary(c => c.Name, d => d.Value));
                                }

                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Saved whether or not the unit is running or the publish succeeded.
                PatternTradeService.SaveItem(unit.DataObject);
            }
        }

        /// <summary>
        /// Needs a loaded unit whose pattern enables a data source and has at least one contract,
        /// which is why Goods[0] below always exists.
        /// </summary>
        private void PatternSetting_Executed()
        {
            var units = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded && c.DataObject.EnablePatternDataSource && c.DataObject.Goods.Count > 0).ToList();
            if (units.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            units.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            var unit = units.First();
            var rule = TacticService.Instance.GetTradeRuleProerty(unit.DataObject.PatternCode, true, unit.DataObject.PatternAuthor);
            if (rule == null)
            {
                MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The dialog works on a copy of the first contract's range, switched to sample mode
            // with the unit's sample value, so the unit's own settings are not changed by the
            // dialog.
            CPatternSet set = new CPatternSet()
            {
                DataRangeSetting = new DataRangeSetting(unit.DataObject.Goods[0].GoodsSetting.DataRangeSetting),
                BeginBar = (int)unit.DataObject.StrategyTradeSetting.TradeSetting.SignalBeginBar,
                MaxTradeCount = (int)unit.DataObject.StrategyTradeSetting.TradeSetting.MaxTradeCount,
            };
            // Sample mode with the unit's sample value overrides the copied range type, and the
            // next line applies it to the range.
            set.DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
            set.DataRangeSetting.SampleValue = unit.DataObject.PatternSample;
            set.DataRangeSetting.SampleSettingToDataRange(true);

            // Opens the pattern settings view with the wrapped rule and the prepared copy.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternSettingUC(new CPatternItem(rule), set, true);
        }

        /// <summary>
        /// Uses the same eligibility test as StartAllAutoTrade, but over the selection, and always
        /// shows the warning and flags the start as manual.
        /// </summary>
        private void StartAutoTrade_Executed()
        {
            var units = ReadSelectedTradeUnit().Where(c => c.Loaded && !c.TradeLock && c.RunStatuCanStart).ToList();
            if (units.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的未完成模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<PatternUnitModel> readyStart = StartAutoTrade(units);
            if ((readyStart.Count > 0))
            {
                StartTradeUnits(readyStart, true);
            }
        }

        private void ShowKChart_Executed()
        {
            ShowKCharts(false);
        }

        private void ShowOrderHistory_Executed()
        {
            ShowKCharts(true);
        }

        private void StartAllAutoTrade_Executed()
        {
            StartAllAutoTrade();
        }

        private void StopAllTradeUnit_Executed()
        {
            // Unlike StopTradeUnit_Executed, this stops every non-waiting unit synchronously on
            // the calling thread.
            var units = TradeUnits.Where(_ => !_.IsStatuWait).Select(_ => _.DataObject).ToList();
            // The unit list is built in full before any stop call. An error on one unit is shown
            // and does not stop the others.
            foreach (var unit in units)
            {
                string msg = PatternTradeService.StopTradeUnit(unit);
                if (!string.IsNullOrEmpty(msg))
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, msg);
            }

        }

        /// <summary>
        /// With no loaded unit selected, the creator opens with a null pattern code and author.
        /// </summary>
        private void PatternCreator_Executed()
        {
            var unit = ReadSelectedTradeUnit().Where(_ => _.Loaded).FirstOrDefault();
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternCreator(unit?.PatternCode, unit?.PatternAuthor);
        }


        #endregion

        #region Internal event method

        /// <summary>
        /// Each order confirmation from the service opens the module's order confirm view.
        /// </summary>
        private void ProgramTradeService_OrderConfirm(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAutoTradeOrderConfirmView();
        }
        #endregion
    }
}
