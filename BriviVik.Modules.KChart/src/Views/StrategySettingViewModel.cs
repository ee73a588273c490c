/*
 * Backs a dialog for editing the formulas (tactics) applied to a chart: which are enabled, how
 * each goods item shows, and each tactic's parameters, plot lines, signal symbols and trade line
 * settings. Reset wraps the given formulas and picks a current tactic. Setting CurrentTactic
 * refills the flat Goods, Parameters, Lines and Symbles collections from that tactic, and the view
 * binds to those collections. Commands add, delete and reorder tactics, or save or restore the
 * page chosen by SelectedIndex through TacticService and the tactic's native strategy. The closing
 * commands only set IsResultOK and NextActionAfterClose for whoever shows the dialog.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Insert;
using BriviVik.Modules.Common;
using CyvaNix.Common;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Services;
using System.Linq.Expressions;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 品种策略设置参数
    /// </summary>
    [Export(typeof(StrategySettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class StrategySettingViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Goods list passed to Reset; HandleTacticSetting attaches one CTacticGoods per entry to
        /// each inserted tactic, so Reset must run before an insert or the foreach there meets
        /// null.
        /// </summary>
        private List<TradeGoodsModel> m_TradeGoodsList;

        /// <summary>
        /// While false, the CurrentTactic setter only stores its value and skips rebuilding the
        /// mirrored collections; Reset clears it before rebuilding Tactics and sets it again before
        /// choosing the current tactic.
        /// </summary>
        private bool m_bFormularsInited = false;

        /// <summary>
        /// Filled by SelectedChangedCommand from the grid's multi-selection; it is kept apart from
        /// CurrentTactic.
        /// </summary>
        public ObservableCollection<CTacticSetting> SelectedTactics { get; set; } = new ObservableCollection<CTacticSetting>();

        /// <summary>
        /// Assigned by Reset, which also reads both bar-back counts from it.
        /// </summary>
        public torsafen.CNativeTradeSolution TradeSolution;

        /// <summary>
        /// 扩展类型，0-设置;1-优化;2-盈利检测
        /// </summary>
        public enum ENextActionAfterClose
        {
            /// <summary>
            /// The constructor and Reset set None; ParamOptimize_Executed and ProfitTest_Executed
            /// set the other two values just before marking the result OK.
            /// </summary>
            None,
            ParamOptimize,
            ProfitRpt
        }

        #region constructor

        /// <summary>
        /// Creates every collection and command once and fills the fixed lookup lists the editors
        /// choose from; Reset then loads the data for each session.
        /// </summary>
        [ImportingConstructor]
        public StrategySettingViewModel()
        {
            Title = "公式应用设置";
            NextActionAfterClose = ENextActionAfterClose.None;

            // These collections have private setters and are only cleared and refilled afterwards,
            // so anything bound to them keeps the same instances.
            Tactics = new ObservableCollection<CTacticSetting>();
            Goods = new ObservableCollection<CTacticGoods>();
            Parameters = new ObservableCollection<CTacticsParameter>();
            Lines = new ObservableCollection<CTacticsLineType>();
            Symbles = new ObservableCollection<CTacticsSymbleSetting>();
            // Commands must exist before Reset runs, because Reset calls
            // ProfitTestCommand.RaiseCanExecuteChanged.
            InitCommands();

            // 操盘策略数据初始化
            LineTypeList = CyvaNix.Common.NormalCommon.ToList(typeof(ZenleTec.Modules.Entities.Tactic.ETacticsLineType));
            LineWidthList = ImageConstInfos.GetLineWidthList();
            LineStyleList = ImageConstInfos.GetLineStyleList();
            SignalList = ImageConstInfos.GetSignalList();
            PriceList = ImageConstInfos.GetPriceList();
            SignalFlagList = ImageConstInfos.GetSignalFlagList();

            // Placeholders; Reset overwrites both from TradeSolution.
            MaxBackTraceBars = 0;
            RecentMaxBackTraceBars = 0;

            // Starts as an empty deal, the same value the CurrentTactic setter uses when the
            // current tactic is cleared.
            Deal = new CTacticsDeal();
        }
        #endregion

        #region IDialogContent member

        /// <summary>
        /// False after Reset and Cancel; true after OK, ParamOptimize and a permitted profit test.
        /// </summary>
        public bool IsResultOK { get; set; }

        protected virtual IDocumentManagerService DocumentDialogService
        {
            // Resolves the document manager registered under the key "wdDocumentDialog", unlike
            // DocumentManagerService below, which takes the default one.
            get { return GetService<IDocumentManagerService>("wdDocumentDialog"); }
        }
        #endregion

        /// <summary>
        /// 当前工作区有可用策略或公式
        /// </summary>
        public bool AvailabTradeFormularExisted
        {
            // True when at least one tactic is enabled, e.g. three tactics with one enabled gives
            // true. It has no backing store, so the IsSelectedAllTacticByEnableStatus setter
            // raises its change notification.
            get { return Tactics.Where(x => x.Enabled).ToList().Count > 0; }
        }

        public int MaxBackTraceBars
        {
            // Set by Reset from getSetedMaxBarsBack.
            get { return GetProperty(() => MaxBackTraceBars); }
            set { SetProperty(() => MaxBackTraceBars, value); }
        }

        public int RecentMaxBackTraceBars
        {
            // Set by Reset from getExecuteMaxBarsBack.
            get { return GetProperty(() => RecentMaxBackTraceBars); }
            set { SetProperty(() => RecentMaxBackTraceBars, value); }
        }

        /// <summary>
        /// Plain auto property with no change notification.
        /// </summary>
        public ENextActionAfterClose NextActionAfterClose { get; set; }

        public ObservableCollection<CTacticSetting> Tactics
        {
            get;
            private set;
        }

        public IList<KeyValuePair<Enum, string>> LineTypeList
        {
            get;
            private set;
        }

        public List<CTBImageInfo> LineWidthList
        {
            get;
            private set;
        }

        public List<CTBImageInfo> LineStyleList
        {
            get;
            private set;
        }

        public IList<CTBImageInfo> SignalList
        {
            get;
            private set;
        }

        public IList<CTBImageInfo> PriceList
        {
            get;
            private set;
        }

        public IList<KeyValuePair<ETacticsSignalFlag, string>> SignalFlagList
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts a new editing session. It wraps each formula's TacticSetting in a new
        /// CTacticSetting, subscribes to it and selects the first wrapper whose formula is ==
        /// currentFormular. Otherwise it selects the first wrapper, or null for an empty list.
        /// Example: three formulas with the second current selects the second wrapper; a null
        /// currentFormular selects the first. tradeSolution must be non-null because its bar counts
        /// are read at the end.
        /// </summary>
        public void Reset(List<TradeFormularModel> lsFormulars, TradeFormularModel currentFormular, List<TradeGoodsModel> tradeGoodsList,
                        CTacticTradeSetting tacticTradeSetting, Action<CTacticTradeSetting> setTacticTradeSettingAction, 
                        torsafen.CNativeTradeSolution tradeSolution, bool bSetUnitVisible = true)
        {
            // Lowered first so that any CurrentTactic change while Tactics is rebuilt leaves Goods
            // and the other mirrors alone.
            m_bFormularsInited = false;

            this.ProfitTestCommand.RaiseCanExecuteChanged();

            m_TradeGoodsList = tradeGoodsList;
            this.NextActionAfterClose = ENextActionAfterClose.None;

            this.Tactics.Clear();
            CTacticSetting selectedTacticSetting = null;
            foreach (var formular in lsFormulars)
            {
                // Each formula gets a fresh wrapper, and the handler is attached so Enabled
                // changes keep the all-enabled flag current.
                CTacticSetting tacticSetting = new CTacticSetting(formular.TacticSetting);
                tacticSetting.PropertyChanged += TacticSetting_PropertyChanged;
                this.Tactics.Add(tacticSetting);
                // Only the first match is kept; the selectedTacticSetting null check stops a later
                // equal formula from replacing it.
                if (selectedTacticSetting == null && currentFormular != null && formular == currentFormular)
                {
                    selectedTacticSetting = tacticSetting;
                }
            }
            // Raised before CurrentTactic is assigned so that this assignment does rebuild the
            // mirrored collections.
            m_bFormularsInited = true;

            if (selectedTacticSetting != null)
            {
                this.CurrentTactic = selectedTacticSetting;
            }
            else if (this.Tactics.Count > 0)
            {
                this.CurrentTactic = this.Tactics[0];
            }
            else
            {
                this.CurrentTactic = null;
            }

            // Stored as given for the view and the caller.
            this.TacticTradeSetting = tacticTradeSetting;
            this.SetTacticTradeSettingAction = setTacticTradeSettingAction;

            this.TradeSolution = tradeSolution;
            this.RecentMaxBackTraceBars = TradeSolution.getExecuteMaxBarsBack();
            this.MaxBackTraceBars = TradeSolution.getSetedMaxBarsBack();
            // Cleared last, so each session starts with no accepted result.
            this.IsResultOK = false;
        }

        /// <summary>
        /// Passes every parameter value of every tactic, not only the current one, through
        /// COptimizeParameter.GetValueWithDataType with the parameter's DataType and stores the
        /// result back in place.
        /// </summary>
        public void ResetNumricParams()
        {
            foreach (var tacticSetting in this.Tactics)
            {
                foreach (var param in tacticSetting.Parameters)
                {
                    param.Value = COptimizeParameter.GetValueWithDataType(param.Value, param.DataType);
                }
            }
        }

        /// <summary>
        /// Attached to every wrapper made by Reset or added by an insert. An Enabled change from
        /// any tactic recomputes the all-enabled flag. An IsSelectedAllGoodsByDisplayStatus change
        /// copies the current tactic's flag, not the sender's, so a change from another tactic
        /// re-reads the current one. Other property names are ignored.
        /// </summary>
        private void TacticSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Enabled")
            {
                IsSelectedAllTacticByEnableStatus = this.ReadAllTacticEnabledStatus();
                return;
            }

            if (e.PropertyName == "IsSelectedAllGoodsByDisplayStatus")
            {
                if (null == this.CurrentTactic)
                {
                    IsSelectedAllGoodsByDisplayStatus = false;
                    return;
                }

                IsSelectedAllGoodsByDisplayStatus = this.CurrentTactic.IsSelectedAllGoodsByDisplayStatus;
                return;
            }
        }

        /// <summary>
        /// True only when the list is non-empty and every tactic is enabled: [on, on] gives true,
        /// [on, off] false and [] false.
        /// </summary>
        private bool ReadAllTacticEnabledStatus()
        {
            if (this.Tactics.Count == 0)
            {
                return false;
            }

            foreach (CTacticSetting t in this.Tactics)
            {
                if (!t.Enabled)
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsSelectedAllTacticByEnableStatus
        {
            get { return this.GetProperty(() => this.IsSelectedAllTacticByEnableStatus); }
            set
            {
                this.SetProperty(() => IsSelectedAllTacticByEnableStatus, value);
                // AvailabTradeFormularExisted is computed, so it is re-announced every time this
                // flag is set.
                this.RaisePropertyChanged("AvailabTradeFormularExisted");
            }
        }

        public bool IsSelectedAllGoodsByDisplayStatus
        {
            get { return this.GetProperty(() => this.IsSelectedAllGoodsByDisplayStatus); }
            set { this.SetProperty(() => IsSelectedAllGoodsByDisplayStatus, value); }
        }

        public CTacticTradeSetting TacticTradeSetting { get; set; }

        public Action<CTacticTradeSetting> SetTacticTradeSettingAction { get; set; }

        /// <summary>
        /// The setter stores the value first. Once Reset has finished it clears the four mirrored
        /// collections and refills them from the new tactic, then updates Deal, both select-all
        /// flags and the main/child show flags. CurrentChangedAction runs last, after all of these
        /// agree with the new tactic. A non-null tactic must have a non-null Master, which the
        /// show-mode test reads.
        /// </summary>
        public CTacticSetting CurrentTactic
        {
            get
            {
                return GetProperty(() => CurrentTactic);
            }
            set
            {
                SetProperty(() => CurrentTactic, value);
                if (m_bFormularsInited == false)
                {
                    return;
                }

                this.Goods.Clear();
                this.Parameters.Clear();
                this.Lines.Clear();
                this.Symbles.Clear();

                // Clearing the selection leaves empty collections, false flags and a fresh empty
                // deal; CurrentChangedAction does not run in this case.
                if (null == value)
                {
                    IsSelectedAllTacticByEnableStatus = false;
                    IsSelectedAllGoodsByDisplayStatus = false;
                    this.Deal = new CTacticsDeal();
                    return;
                }

                // Goods comes from ReadGoodsList, while Parameters, Lines and Symbles take the
                // tactic's own items, so edits made through those rows change the tactic itself.
                List<CTacticGoods> lsGoods = value.GoodsCollection.ReadGoodsList();
                foreach (var goods in lsGoods)
                {
                    this.Goods.Add(goods);
                }

                foreach (var parameter in value.Parameters)
                {
                    this.Parameters.Add(parameter);
                }

                foreach (var line in value.Lines)
                {
                    this.Lines.Add(line);
                }

                foreach (var symbol in value.Symbles)
                {
                    this.Symbles.Add(symbol);
                }

                // The tactic's own deal object is shared, so edits to Deal go into the tactic;
                // Restore case 4 replaces both together.
                this.Deal = value.Deal;

                IsSelectedAllTacticByEnableStatus = this.ReadAllTacticEnabledStatus();
                IsSelectedAllGoodsByDisplayStatus = value.IsSelectedAllGoodsByDisplayStatus;

                // Example: ShowMode Main gives IsShowOnMain true and IsShowOnChild false, and any
                // other mode gives the reverse; the two are always set as opposites here.
                IsShowOnMain = (value.Master.ShowMode == ETacticShowMode.Main);
                IsShowOnChild = !IsShowOnMain;

                if (this.CurrentChangedAction != null)
                {
                    CurrentChangedAction();
                }
            }
        }

        /// <summary>
        /// Callback run at the end of each CurrentTactic rebuild for a non-null tactic.
        /// </summary>
        public Action CurrentChangedAction { get; set; }

        public bool IsShowOnMain
        {
            get { return this.GetProperty(() => IsShowOnMain); }
            set { this.SetProperty(() => IsShowOnMain, value); }
        }

        public bool IsShowOnChild
        {
            get { return this.GetProperty(() => IsShowOnChild); }
            set { this.SetProperty(() => IsShowOnChild, value); }
        }

        public ObservableCollection<CTacticGoods> Goods
        {
            get;
            private set;
        }

        public ObservableCollection<CTacticsParameter> Parameters
        {
            get;
            private set;
        }

        public ObservableCollection<CTacticsLineType> Lines
        {
            get;
            private set;
        }

        public ObservableCollection<CTacticsSymbleSetting> Symbles
        {
            get;
            private set;
        }

        public CTacticsDeal Deal
        {
            get { return GetProperty(() => Deal); }
            set { SetProperty(() => Deal, value); }
        }

        /// <summary>
        /// Chooses the page that SetDefault and Restore work on: 0 parameters, 2 lines, 3 signals,
        /// 4 deal. Any other value, 1 included, makes both commands do nothing.
        /// </summary>
        public int SelectedIndex
        {
            get { return GetProperty(() => SelectedIndex); }
            set { SetProperty(() => SelectedIndex, value); }
        }

        public DelegateCommand AddCommand
        {
            get;
            set;
        }

        public DelegateCommand DeleteCommand
        {
            get;
            set;
        }

        public DelegateCommand ClearCommand
        {
            get;
            set;
        }

        public DelegateCommand MoveUpCommand
        {
            get;
            set;
        }

        public DelegateCommand MoveDownCommand
        {
            get;
            set;
        }

        public DelegateCommand SetDefaultCommand
        {
            get;
            set;
        }

        public DelegateCommand RestoreCommand
        {
            get;
            set;
        }

        public DelegateCommand EnableTacticCommand
        {
            get;
            set;
        }

        public DelegateCommand EnableGoodsDisplayCommand
        {
            get;
            set;
        }

        public DelegateCommand TacticTradingSettingCommand
        {
            get;
            set;
        }

        public DelegateCommand ParamOptimizeCommand
        {
            get;
            set;
        }

        public DelegateCommand ProfitTestCommand
        {
            get;
            set;
        }

        public DelegateCommand OKCommand
        {
            get;
            set;
        }

        public DelegateCommand CancelCommand
        {
            get;
            set;
        }

        /// <summary>
        /// “全部参数”Grid的选择事件
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Binds each command to its private handler; only ProfitTestCommand has a can-execute
        /// predicate.
        /// </summary>
        private void InitCommands()
        {
            AddCommand = new DelegateCommand(() => Add_Executed());
            DeleteCommand = new DelegateCommand(Delete_Executed);
            MoveUpCommand = new DelegateCommand(MoveUp_Executed);
            MoveDownCommand = new DelegateCommand(MoveDown_Executed);
            SetDefaultCommand = new DelegateCommand(SetDefault_Executed);
            RestoreCommand = new DelegateCommand(Restore_Executed);
            EnableTacticCommand = new DelegateCommand(EnableTactic_Executed);
            EnableGoodsDisplayCommand = new DelegateCommand(EnableGoodsDisplay_Executed);
            TacticTradingSettingCommand = new DelegateCommand(TacticTradingSetting_Executed);
            ParamOptimizeCommand = new DelegateCommand(ParamOptimize_Executed);
            ProfitTestCommand = new DelegateCommand(ProfitTest_Executed, ProfitTest_CanExecuted);
            OKCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);
        }

        private void Add_Executed()
        {
            this.AddTactic();
            return;
        }

        /// <summary>
        /// Removes the current tactic from Tactics. A tactic whose Master is IsSightLess first asks
        /// for confirmation, and any answer except OK cancels the delete.
        /// </summary>
        private void Delete_Executed()
        {
            if (this.CurrentTactic == null)
            {
                return;
            }

            if (this.CurrentTactic.Master.IsSightLess)
            {
                if (MessageBoxService.ShowMessage("公式[" + CurrentTactic.StrategyCode + "]仅限本工作区可用，删除后不可恢复，是否继续删除？", "删除确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                {
                    return;
                }
            }

            List<CTacticSetting> lstTactic = new List<CTacticSetting>();
            lstTactic.Add(this.CurrentTactic);
            foreach (CTacticSetting tactic in lstTactic)
            {
                this.Tactics.Remove(tactic);
            }

            // The all-enabled flag is recomputed only while tactics remain; when the list becomes
            // empty the flag keeps its previous value.
            if (this.Tactics.Count != 0)
            {
                this.IsSelectedAllTacticByEnableStatus = this.ReadAllTacticEnabledStatus();
            }
        }

        private void MoveUp_Executed()
        {
            if (this.CurrentTactic == null)
            {
                return;
            }

            // Finds the current tactic by comparing Master.Code with string.Compare, so when codes
            // repeat the first match moves. Example: index 2 moves to 1; index 0 or -1 (not found)
            // moves nothing.
            int index = this.Tactics.FindIndex((c) => string.Compare(c.Master.Code, this.CurrentTactic.Master.Code) == 0);
            if (index > 0)
            {
                this.Tactics.Move(index, index - 1);
            }
        }

        private void MoveDown_Executed()
        {
            if (this.CurrentTactic == null)
            {
                return;
            }

            int index = this.Tactics.FindIndex((c) => string.Compare(c.Master.Code, this.CurrentTactic.Master.Code) == 0);
            // Example with three tactics: index 0 moves to 1, while index 2 (the last) or -1 stays
            // put.
            if (index >= 0 && index < this.Tactics.Count - 1)
            {
                this.Tactics.Move(index, index + 1);
            }
        }

        /// <summary>
        /// Stores the edited values of the page chosen by SelectedIndex as defaults in two places:
        /// through TacticService under the tactic's NativeStrategyKey, and on the tactic's
        /// NativeStrategy object. Restore later reads from that same NativeStrategy object.
        /// </summary>
        private void SetDefault_Executed()
        {
            if (this.CurrentTactic == null)
            {
                return;
            }

            int index = this.SelectedIndex;
            switch (index)
            {
                case 0:                    
                    // Rows are converted with ConvertToDPR in their displayed order, and the same
                    // list feeds both updates.
                    List<torsafen.NativeStrategyParam> tbParamList = new List<torsafen.NativeStrategyParam>();
                    foreach(var param in Parameters)
                    {
                        tbParamList.Add(param.ConvertToDPR());
                    }

                    ZenleTec.Services.Tactic.TacticService.Instance.UpdateFormulaParameters(CurrentTactic.Master.NativeStrategyKey, tbParamList);
                    this.CurrentTactic.Master.NativeStrategy.UpdateParam(tbParamList.ToArray());
                    break;
                case 4:
                    // Deal.ConvertToDPR is called once for each update, so each call gets its own
                    // converted value.
                    ZenleTec.Services.Tactic.TacticService.Instance.UpdateTradeLineSetting(CurrentTactic.Master.NativeStrategyKey, Deal.ConvertToDPR());
                    this.CurrentTactic.Master.NativeStrategy.UpdateTradeLineSettingInfo(Deal.ConvertToDPR());
                    break;
                case 2:
                    List<torsafen.NativePlotSetting> tbPlotList = new List<torsafen.NativePlotSetting>();
                    foreach (var plot in Lines)
                    {
                        tbPlotList.Add(plot.ConvertToDPR());
                    }
                    ZenleTec.Services.Tactic.TacticService.Instance.UpdatePlotSetting(CurrentTactic.Master.NativeStrategyKey, tbPlotList);
                    this.CurrentTactic.Master.NativeStrategy.UpdatePlotInfo(tbPlotList.ToArray());
                    break;
                case 3:
                    List<torsafen.NativeSignalSetting> tbSignalList = new List<torsafen.NativeSignalSetting>();
                    foreach(var symbol in Symbles)
                    {
                        tbSignalList.Add(symbol.ConvertToDPR());
                    }
                    ZenleTec.Services.Tactic.TacticService.Instance.UpdateSignalSetting(CurrentTactic.Master.NativeStrategyKey, tbSignalList);
                    this.CurrentTactic.Master.NativeStrategy.UpdateSignalSettingInfo(tbSignalList.ToArray());
                    break;
            }
        }

        /// <summary>
        /// Replaces the page chosen by SelectedIndex with the values held by the tactic's
        /// NativeStrategy. It updates both the tactic's own collection and the mirrored one, so the
        /// view and the tactic stay in step. The switch has already taken index, so reusing it as a
        /// loop counter later does not change the chosen case.
        /// </summary>
        private void Restore_Executed()
        {
            if (this.CurrentTactic == null)
            {
                return;
            }

            CFuncModel tacticsetting = this.CurrentTactic.Master;
            int index = this.SelectedIndex;
            switch (index)
            {
                case 0:                    
                    // New CTacticsParameter objects replace the old rows, so earlier edits to them
                    // are discarded.
                    this.CurrentTactic.Parameters.Clear();
                    torsafen.NativeStrategyParam[] paramInfoList = tacticsetting.NativeStrategy.GetStrategyParam();
                    for (index = 0; index < paramInfoList.Length; index++)
                    {
                        torsafen.NativeStrategyParam paramInfo = paramInfoList[index];
                        this.CurrentTactic.Parameters.Add(new CTacticsParameter(paramInfo));
                    }

                    this.Parameters.Clear();
                    foreach (CTacticsParameter param in this.CurrentTactic.Parameters)
                    {
                        this.Parameters.Add(param);
                    }
                    break;
                case 4:
                    // A new deal built from the native trade line setting goes into both the
                    // tactic and Deal.
                    this.CurrentTactic.Deal = new CTacticsDeal(tacticsetting.NativeStrategy.GetTradeLineSettingInfo());
                    this.Deal = this.CurrentTactic.Deal;
                    break;
                case 2:
                    {
                        this.CurrentTactic.Lines.Clear();
                        torsafen.NativePlotSetting[] plotSettingInfoList = tacticsetting.NativeStrategy.GetPlotInfo();
                        for (index = 0; index < plotSettingInfoList.Length; index++)
                        {
                            torsafen.NativePlotSetting paramInfo = plotSettingInfoList[index];
                            this.CurrentTactic.Lines.Add(new CTacticsLineType(paramInfo));
                        }

                        this.Lines.Clear();
                        foreach (CTacticsLineType param in this.CurrentTactic.Lines)
                        {
                            this.Lines.Add(param);
                        }
                    }
                    break;
                case 3:
                    {
                        // Signals are first built in a temporary list, so a failed check below
                        // leaves the tactic's symbols unchanged.
                        List<CTacticsSymbleSetting> symblesTemp = new List<CTacticsSymbleSetting>();
                        torsafen.NativeSignalSetting[] arrSignalSetting = tacticsetting.NativeStrategy.GetSignalSettingInfo();
                        for (index = 0; index < arrSignalSetting.Length; index++)
                        {
                            torsafen.NativeSignalSetting symbolSettingInfo = arrSignalSetting[index];
                            symblesTemp.Add(new CTacticsSymbleSetting(symbolSettingInfo));
                        }

                        // At least four signal settings are required. Example: three returned
                        // shows the message with the tactic code and changes nothing.
                        if (symblesTemp.Count < 4)
                        {
                            MessageBoxService.ShowMessage(string.Format("策略:{0}, 默认信号设定丢失, 请检查!", tacticsetting.Code), "提示", MessageButton.OK, MessageIcon.Information);
                            return;
                        }

                        this.CurrentTactic.Symbles = symblesTemp.ToArray();
                        this.Symbles.Clear();
                        foreach (CTacticsSymbleSetting param in this.CurrentTactic.Symbles)
                        {
                            this.Symbles.Add(param);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Flips the all-enabled flag and applies the new value to every tactic. Example: flag true
        /// disables all tactics and leaves the flag false. Any Enabled notifications during the
        /// loop may recompute the flag, but the last line sets the intended value. With no tactics
        /// the flag still flips.
        /// </summary>
        private void EnableTactic_Executed()
        {
            bool result = !IsSelectedAllTacticByEnableStatus;
            foreach (CTacticSetting tactic in this.Tactics)
            {
                tactic.Enabled = result;
            }

            IsSelectedAllTacticByEnableStatus = result;
        }

        /// <summary>
        /// Same toggle for the goods shown for the current tactic: it sets IsShow on each row in
        /// Goods, then stores the new flag.
        /// </summary>
        private void EnableGoodsDisplay_Executed()
        {
            bool result = !IsSelectedAllGoodsByDisplayStatus;
            foreach (CTacticGoods goods in this.Goods)
            {
                goods.IsShow = result;
            }

            IsSelectedAllGoodsByDisplayStatus = result;
        }

        private void TacticTradingSetting_Executed()
        {
            return;
        }

        /// <summary>
        /// Records the follow-up action and accepts the dialog in the same way as OK.
        /// </summary>
        private void ParamOptimize_Executed()
        {
            NextActionAfterClose = ENextActionAfterClose.ParamOptimize;
            this.OK_Executed();
        }

        private bool ProfitTest_CanExecuted()
        {
            return true;
        }

        /// <summary>
        /// Asks IModuleService, resolved through ServiceLocator, for the NPT_LIVETRADE_PROFIT
        /// permission. If the permission is not enabled, the method returns with IsResultOK and
        /// NextActionAfterClose unchanged.
        /// </summary>
        private void ProfitTest_Executed()
        {
            BriviVik.Common.Interface.IModuleService moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var result = moduleService.QryPermissionAndPrompt(torsafen.NativePrivilegeType.NPT_LIVETRADE_PROFIT, false);
            if (!result.Enable)
            {
                return;
            }

            NextActionAfterClose = ENextActionAfterClose.ProfitRpt;
            this.OK_Executed();
        }

        /// <summary>
        /// Only records the result; nothing here closes the dialog.
        /// </summary>
        private void OK_Executed()
        {
            this.IsResultOK = true;
        }

        private void Cancel_Executed()
        {
            this.IsResultOK = false;
        }
        #region Private Member

        #region Other Property
        protected virtual IDialogService DialogService
        {
            get { return GetService<IDialogService>(); }
        }
        protected virtual IDocumentManagerService DocumentManagerService
        {
            get { return GetService<IDocumentManagerService>(); }
        }
        #endregion

        private void AddTactic()
        {
            // Opens the insert picker in tactic search mode; the picker reports chosen items
            // through insertTacticService_Inserted.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, insertTacticService_Inserted);
        }

        /// <summary>
        /// A null or empty insertion is ignored. ClientHelper turns the picked items, checked
        /// against the keys of the current tactics, into the settings to add. Each setting replaces
        /// any existing tactic with the same Master.Code and is appended at the end. Example:
        /// Tactics [A, B] with returned [B', C] becomes [A, B', C].
        /// </summary>
        private void insertTacticService_Inserted(object sender, ZenleTec.Modules.Interfaces.Insert.InsertedEventArgs e)
        {
            if (e.InsertTacticItems != null && e.InsertTacticItems.Count > 0)
            {
                // 必选的
                List<CTacticSetting> insertDependDependTacticSettings = ClientHelper.GetInsertDependedSettings(e.InsertTacticItems, StrategyKeyCollection.From(this.Tactics));

                // Maps code to tactic and keeps the first entry when codes repeat, so only that
                // entry is replaced.
                Dictionary<string, CTacticSetting> tacticSettingDict = new Dictionary<string, CTacticSetting>();
                foreach (CTacticSetting item in this.Tactics)
                {
                    if (!tacticSettingDict.ContainsKey(item.Master.Code))
                    {
                        tacticSettingDict.Add(item.Master.Code, item);
                    }
                }

                foreach (CTacticSetting tactic in insertDependDependTacticSettings)
                {
                    if (tacticSettingDict.ContainsKey(tactic.Master.Code))
                    {
                        this.Tactics.Remove(tacticSettingDict[tactic.Master.Code]);
                    }

                    // New settings get the same handler and goods rows as the wrappers built by
                    // Reset.
                    tactic.PropertyChanged += TacticSetting_PropertyChanged;
                    HandleTacticSetting(tactic);
                    this.Tactics.Add(tactic);
                }

                this.IsSelectedAllTacticByEnableStatus = this.ReadAllTacticEnabledStatus();

                // Selects the first tactic only when nothing was current; an existing selection is
                // kept.
                if (this.CurrentTactic == null && this.Tactics.Count > 0)
                {
                    this.CurrentTactic = this.Tactics[0];
                }
            }
        }

        /// <summary>
        /// Adds one shown goods row per entry of m_TradeGoodsList, named from its Abbr, then has
        /// the tactic recompute its all-goods display flag from those rows.
        /// </summary>
        private void HandleTacticSetting(CTacticSetting tacticsetting)
        {
            foreach (TradeGoodsModel goods in m_TradeGoodsList)
            {
                CTacticGoods newTacticGoods = new CTacticGoods();
                newTacticGoods.Code = goods.Code;
                newTacticGoods.ID = goods.ID;
                newTacticGoods.IsShow = true;
                newTacticGoods.Name = goods.Abbr;
                newTacticGoods.TermDesc = goods.TermDesc;
                tacticsetting.AddTacticGoods(newTacticGoods);
            }
            tacticsetting.RefreshAllGoodsDisplayStatus();
        }

        #endregion

        #region IDocumentContent
        public DevExpress.Mvvm.IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves e untouched, so closing is never cancelled from here.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        public object Title
        {
            // Set once in the constructor.
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Only an argument implementing IList&lt;object&gt; is used; anything else returns early
        /// and leaves SelectedTactics unchanged. Elements that are not CTacticSetting are skipped,
        /// e.g. [tacticA, "x"] gives [tacticA].
        /// </summary>
        private void SelectedChanged_Executed(object obj)
        {
            IList<object> selectedItems = obj as IList<object>;
            if (selectedItems == null)
            {
                return;
            }

            this.SelectedTactics.Clear();
            foreach (object element in selectedItems)
            {
                CTacticSetting model = element as CTacticSetting;
                if (model != null)
                {
                    this.SelectedTactics.Add(model);
                }
            }
        }
    }
}
