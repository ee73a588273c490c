/*
 * Runs the program-trading workspace. It turns the user's selection in the trade-unit tree into
 * lists of units or goods rows, checks them, opens dialogs through IModuleService, and passes the
 * real work to an IProgramTradeService that it creates and registers with ProgramServiceManager
 * under a generated ID. Most commands read SelectedTradeUnits or CurrentTradeUnit through the
 * Read… helpers, which map goods rows to their owning unit and drop duplicates. Long jobs such as
 * loading, creating and starting units run on worker tasks and report through a small
 * ConcurrentQueue of TradeUnitProgressInfo that the view drains with PopProgressInfo. Any edit
 * that should be saved sets WorkspaceIsChanged, and CloseWin_Executed detaches, unregisters and
 * disposes the service on a worker task. The last region keeps the tree-list column layout,
 * indexed by column key, which the column editor reads and updates in place.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Common.Interface;
using torsafen;
using BriviVik.Modules.TradeUnit.Services;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Services;
using ZenleTec.Services.Model.Authen;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Log;
using ZenleTec.Modules.Entities.Rpt;
using Microsoft.Practices.ServiceLocation;
using System.Collections.Concurrent;
using BriviVik.Modules.TradeUnit.Views.SettingSubItems;
using System.Threading.Tasks;
using DevExpress.Utils;
using CyvaNix;
using CyvaNix.Common;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.TradeUnit.Resources;
using BriviVik.Modules.Interfaces.Rpt;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using DalnoTia.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Services.Model.TradeAccount;
using DalnoTia.Modules.Interfaces;
using BriviVik.Modules.TradeUnit.Views;
using DalnoTia.Modules.Entities;
using ZenleTec.Modules.Interfaces;
using System.ComponentModel;
using System.Windows.Forms;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using System.Drawing;
using System.IO;
using System.Text;
using LanroVik;
using BriviVik.Base;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Quote;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraEditors;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Common;
using System.Linq.Expressions;
using System.Net.Mime;
using System.Xml.Serialization;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using BriviVik.Modules.Interfaces;
using DevExpress.Mvvm.UI;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using GoodsProperty = ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Services.Model;
using System.Collections.Specialized;
using System.Threading;
using DevExpress.LookAndFeel;
using BriviVik.Modules.TradeUnit.ViewModels;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
using BriviVik.Modules.TradeUnit.Views.ColumnEditor;
namespace BriviVik.Modules.TradeUnit.Views
{
    using ZenleTec.Modules.Entities.StockUnit;
    [Export(typeof(ProgramTradeViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    /// <summary>
    /// 程序化交易模型
    /// </summary>
    /// 策略交易模块-ViewModel
    /// <summary>策略交易视图模型</summary>
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// Key under which this view model's service is registered with ProgramServiceManager. It
        /// is set once in the constructor from ProgramServiceManager.ProgramTradeServiceID, and
        /// CloseWin_Executed uses the same string to unregister the service, so the two must match.
        /// </summary>
        private string m_ProgramTradeServiceID;
        /// <summary>
        /// Column metadata indexed by GetKey(), rebuilt by SetConfig. It holds the same objects as
        /// TreeListColumnConfig.Metadatas, so a change made through it (width, caption, visibility,
        /// order) changes the active config in place. It is null until InitDefaultConfig or
        /// LoadMetadataConfig with a non-null config has run, and ChangeColumnWidth and
        /// RefreshMetadata index it directly, so they must not be called before that.
        /// </summary>
        private Dictionary<string, TreeListColumnMetadata> metadataLocator;
        /// <summary>
        /// Factory for the default column set. InitDefaultConfig stores it, and the column editor's
        /// reset callback in CreateEditorViewModel calls it again, so the defaults are rebuilt at
        /// each reset instead of being cached once.
        /// </summary>
        private Func<IEnumerable<TreeListColumnMetadata>> defaultGetter;

        /// <summary>
        /// Hand-off from worker code to the view. Background tasks call PushProgressInfo and the
        /// view polls PopProgressInfo. The concurrent queue lets both sides use it from different
        /// threads without an extra lock.
        /// </summary>
        internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();
        /// <summary>
        /// Callers usually push the same TradeUnitProgressInfo object again after changing its
        /// counters, so the queue holds references. An entry taken out later shows the object's
        /// latest Current, not the value it had when it was pushed. That is why dropping updates
        /// while two are waiting loses no final state.
        /// </summary>
        public void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
        {
            ///如果进度未刷新到列表，舍弃，等待下一次
            if (UnitsProgressQueue.Count < 2)
            {
                // Only enqueues while fewer than two entries are pending. Example: with two
                // entries waiting, a third push is dropped, and the next push that finds room
                // carries the object's latest counters.
                UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
            }
        }

        /// <summary>
        /// Returns null when nothing is waiting, so the view must read null as "no update this
        /// tick" and not as the end of the job.
        /// </summary>
        public TradeUnitProgressInfo PopProgressInfo()
        {
            // TryDequeue does not block, so this can be called from the UI thread on a timer
            // without stalling it.
            if (UnitsProgressQueue.TryDequeue(out var tradeUnitProgressInfo))
            {
                return tradeUnitProgressInfo;
            }
            return null;
        }

        #region c-tor
        /// <summary>
        /// 初始化开盘交易视图模型
        /// </summary>
        private ITradeUnitTimeOptimizeService m_TimeOptimizeService;
        /// <summary>
        /// The service this view model owns. It is created here and not imported, so each view
        /// model instance (the export policy is NonShared) drives its own service.
        /// CloseWin_Executed disposes it and sets the field to null, and nothing in this class
        /// creates a new one afterwards.
        /// </summary>
        IProgramTradeService m_ProgramTradeService = new ProgramTradeService();
        /// <summary>
        /// Keeps the options the user last confirmed in the add-to-custom-quote dialog. Each new
        /// dialog starts from it, and it is updated from the dialog only after OK, so a cancelled
        /// dialog leaves the remembered choices as they were.
        /// </summary>
        private AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();

        /// <summary>
        /// MEF supplies the time-optimize service. The body order matters: commands are created
        /// first, then the service's collections are exposed, the service is registered, its events
        /// are subscribed, and it is attached to the time-optimize service together with a new
        /// TimeOptimizeModel. Subscribing to the tactic manager's ReLoadTactics event gives that
        /// manager a reference to this view model until CloseWin_Executed removes the handler.
        /// </summary>
        [ImportingConstructor]
        public ProgramTradeViewModel(ITradeUnitTimeOptimizeService timeOptimizeService)
        {
            //状态栏设为折叠模式
            this.SetExpandImage(false);
            //工作空间设为未修改
            this.WorkspaceIsChanged = false;
            //清除CodeId选择组
            this.CancelAllGroupCmd.Execute(null);

            //注册交易单元相关命令
            this.BatchNewTradeUnitCommand = new DelegateCommand(this.BatchNewTradeUnit_Executed);
            // Commands are plain DelegateCommands with no CanExecute, so they are always enabled,
            // and each handler checks the selection itself and shows a prompt when there is
            // nothing to act on.
            this.CloneTradeUnitCommand = new DelegateCommand(this.CloneTradeUnit_Executed);
            this.ImportTradeUnitCommand = new DelegateCommand(this.ImportTradeUnit_Executed);
            this.ExportTradeUnitCommand = new DelegateCommand(this.ExportTradeUnit_Executed);
            this.AdjustTradeUnitCommand = new DelegateCommand(this.AdjustTradeUnit_Executed);
            this.CloseTradeUnitCommand = new DelegateCommand(this.CloseTradeUnit_Executed);

            this.StartTradeUnitCommand = new DelegateCommand(this.StartTradeUnit_Executed);
            this.StartAllTradeUnitCommand = new DelegateCommand(this.StartAllTradeUnit_Executed);
            this.StopTradeUnitCommand = new DelegateCommand(this.StopTradeUnit_Executed);
            this.StopAllTradeUnitCommand = new DelegateCommand(this.StopAllTradeUnit_Executed);


            //交易数据源命令
            this.AppendSubGoodsCommand = new DelegateCommand(this.AppendSubGoods_Executed);
            this.SetDataSourceCommand = new DelegateCommand(this.SetDataSource_Executed);
            this.BatchSetDataSourceCommand = new DelegateCommand(this.BatchSetDataSource_Executed);
            this.BatchSettingCommand = new DelegateCommand(this.BatchSetting_Executed);
            this.SyncByMainRangeCommand = new DelegateCommand(this.SyncByMainRange_Executed);
            this.SwitchGoodsCommand = new DelegateCommand(this.SwitchGoods_Executed);
            this.DeleteDataSourceCommand = new DelegateCommand(this.DeleteDataSource_Executed);

            //交易策略命令
            this.EditorTacticsCommand = new DelegateCommand(this.EditorTactics_Executed);
            this.SetTacticsCommand = new DelegateCommand(this.SetTactics_Executed);
            this.ParamDynamicChangeCommand =new DelegateCommand(this.ParamDynamicChange_Executed);
            this.BatchSetTacticsCommand = new DelegateCommand(this.BatchSetTactics_Executed);
            this.TacticsAryCopyCommand = new DelegateCommand(this.TacticsAryCopy_Executed);
            // This command and ProfitTestCommand are the only ones built with a CanExecute
            // delegate, and both of those delegates return true.
            this.BatchInsertOptimizeTaskCommand = new DelegateCommand(this.BatchInsertOptimizeTask_Executed, BatchInsertOptimizeTask_CanExecuted);

            //测算按钮
            this.ProfitTestCommand = new DelegateCommand(this.ProfitTest_Executed, this.ProfitTest_CanExecuted);
            this.CopyAccountRatesCommand = new DelegateCommand(this.CopyAccountRates_Executed);
            this.TacticTradeSettingCommand = new DelegateCommand(this.TacticTradeSetting_Executed);
            this.StartAutoTradeCommand = new DelegateCommand(this.StartAutoTrade_Executed);
            this.StopAutoTradeCommand = new DelegateCommand(this.StopAutoTrade_Executed);
            //显示交易图形
            this.ShowKChartCommand = new DelegateCommand(this.ShowKChart_Executed);
            //查询单元明细数据
            this.LayerDetailDataCommand = new DelegateCommand(this.LayerDetailData_Executed);
            this.ExportCapitalCommand = new DelegateCommand(this.ExportCapital_Executed);
            this.CloseWinCommand = new DelegateCommand(this.CloseWin_Executed);

            //对组设置别名
            this.GroupRenameCommand = new DelegateCommand(this.GroupRename_Executed);

            this.UnitRenameCommand = new DelegateCommand(this.UnitRename_Executed);
            this.QuickOrderCommand = new DelegateCommand(this.QuickOrder_Executed);
            this.TraderCommand = new DelegateCommand(this.Trader_Executed);
            this.MulOrderCommand = new DelegateCommand(this.MulOrder_Executed);
            this.ExpandAllTradeUnitCommand = new DelegateCommand(this.ExpandAllTradeUnit_Executed);
            this.StartAllAutoTradeCommand = new DelegateCommand(this.StartAllAutoTrade_Executed);
            this.StopAllAutoTradeCommand = new DelegateCommand(this.StopAllAutoTrade_Executed);
            this.LockTradeCommand = new DelegateCommand(this.LockTrade_Executed);
            this.LockRunCommand = new DelegateCommand(this.LockRun_Executed);
            this.UnLockCommand = new DelegateCommand(this.UnLock_Executed);
            // The only command that takes a parameter. AppendToCustomQuote_Executed passes the
            // object to ClientHelper.GetOwnerForm to find the owner window of its dialog.
            this.AppendToCustomQuoteCommand = new DelegateCommand<object>(this.AppendToCustomQuote_Executed);
            this.MaxWindowCommand = new DelegateCommand(MaxWindow_Executed);
            this.TimerOptimizeTaskSettingCommand= new DelegateCommand(this.TimerOptimizeTaskSetting_Executed);
            this.AppendTimerOptimizeTaskCommand = new DelegateCommand(this.AppendTimerOptimizeTask_Executed);
            #region 策略交易
            // The time-optimize service is stored before it is used on the last line of the
            // constructor, where the trade service is added to it.
            m_TimeOptimizeService = timeOptimizeService;
            // TradeUnits is read from the service once. If the service later replaced its
            // collection with a new object, this property would keep pointing at the old one.
            TradeUnits = m_ProgramTradeService.TradeUnits;
            // SummaryData is taken from the service the same way; ResetSummaryData re-reads it
            // when the service may have swapped it.
            SummaryData = m_ProgramTradeService.SummaryData;
            // Starts empty. The view fills it with the selected rows, which can be unit header
            // rows or goods rows; the Read… helpers below read it.
            SelectedTradeUnits = new ObservableCollection<TradeBaseModel>();
            // The ID has to exist before RegisterService on the next line, and it is kept in a
            // field so that closing can unregister the same entry.
            m_ProgramTradeServiceID = ProgramServiceManager.ProgramTradeServiceID.ToString();
            ProgramServiceManager.Instance.RegisterService(m_ProgramTradeServiceID, m_ProgramTradeService);
            // Resolved only to subscribe here. The handler is removed in CloseWin_Executed through
            // a fresh lookup of the same service.
            ITacticManagerService manager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            manager.ReLoadTactics += HandleReLoadTactics;
            // OrderConfirm only opens the module service's confirmation view; see
            // ProgramTradeService_OrderConfirm.
            m_ProgramTradeService.OrderConfirm += ProgramTradeService_OrderConfirm;
            // This object is kept for the whole life of the view model. LoadTradeUnitTimeOptimize
            // copies saved values into it instead of replacing it, so the instance handed to the
            // time-optimize service on the next line stays the one that gets updated.
            TimeOptimizeModel = new TradeUnitTimeModel();
            m_TimeOptimizeService.AddTradeService(m_ProgramTradeService, TimeOptimizeModel);
            #endregion
        }
        #endregion

        #region View/ViewModel
        /// <summary>
        /// Casts the base class's stored view. It gives null when no view is set or the view is not
        /// a TradeUnitView. BatchNewUnits allows for that with ?., while MaxWindow_Executed,
        /// Trader_Executed and MulOrder_Executed use it directly.
        /// </summary>
        public TradeUnitView View
        {
            get
            {
                return this.view as TradeUnitView;
            }
            set { this.view = value; }
        }
        #endregion

        #region 属性

        /// <summary>
        /// 交易单元树片段 -修改for mvvm
        /// </summary>
        public ObservableCollection<TradeTreeUnitModel> TradeUnits { get; private set; }
        /// <summary>
        /// 单一的当前交易单元
        /// </summary>
        public TradeBaseModel CurrentTradeUnit
        {
            // Backed by the DevExpress property store, so a change notifies bound controls.
            get { return GetProperty(() => CurrentTradeUnit); }
            set
            {
                // SetProperty runs first, so SendCodeId below already sees the new value.
                SetProperty(() => CurrentTradeUnit, value);
                // Runs on every assignment, even one that repeats the current value, so the linked
                // views get the focused goods code again each time the view sets the focus.
                this.SendCodeId();
            }
        }

        /// <summary>
        /// 选中的交易单元（包含了当前）
        /// </summary>
        public ObservableCollection<TradeBaseModel> SelectedTradeUnits { get; private set; }
        /// <summary>
        /// 汇总结果
        /// </summary>
        public TradeUnitSummaryModel SummaryData { get; private set; }

        /// <summary>
        /// 交易单元树片段排序顺序(若不支持排序返回未None)
        /// </summary>
        public ETradeUnitSortColumn SortColumn
        {
            // Pure pass-throughs to the service. These setters raise no PropertyChanged of their
            // own, so bindings only see the new value if the service notifies.
            get { return m_ProgramTradeService.SortColumn; }
            set { m_ProgramTradeService.SortColumn = value; }
        }

        /// <summary>
        /// Passed to the account manager in TacticTradeSetting_Executed and checked through
        /// ModuleItem.IsUICanModify when the formula settings dialog is built.
        /// </summary>
        public NativeImportSetting ModuleImportSetting
        {
            get { return m_ProgramTradeService.ModuleImportSetting; }
            set { m_ProgramTradeService.ModuleImportSetting = value; }
        }

        public bool SortFirst
        {
            get { return m_ProgramTradeService.SortFirst; }
            set { m_ProgramTradeService.SortFirst = value; }
        }
        /// <summary>
        /// 辅助状态栏
        /// </summary>
        public bool EnableAssitCurve
        {
            get { return GetProperty(() => EnableAssitCurve); }
            set { SetProperty(() => EnableAssitCurve, value); }
        }
        public bool EnableQuoteEx
        {
            get { return GetProperty(() => EnableQuoteEx); }
            set { SetProperty(() => EnableQuoteEx, value); }
        }
        /// <summary>
        /// 定时优化窗体数据模型
        /// </summary>
        public TradeUnitTimeModel TimeOptimizeModel { get; set; }
        /// <summary>
        /// 工作空间是否修改过
        /// </summary>
        public bool WorkspaceIsChanged { get; set; }

        /// <summary>
        /// 统计区域
        /// </summary>
        public string ExpandImage
        {
            // Holds one of the two TradeUnitConst image names. In this class only SetExpandImage
            // writes it: ExpandImage when expanded and CollapseImage otherwise.
            get { return GetProperty(() => ExpandImage); }
            set { SetProperty(() => ExpandImage, value); }
        }
        /// <summary>
        /// 刷新交易数据
        /// </summary>
        public void RefreshData(bool withquote)
        {
            // The flag is forwarded unchanged; what gets refreshed with or without quotes is up to
            // the service.
            m_ProgramTradeService.Refresh(withquote);
        }

        /// <summary>
        /// Pure forward to the service, for callers that only hold this view model.
        /// </summary>
        public bool IsRecreateTradeGoods()
        {
            return m_ProgramTradeService.IsRecreateTradeGoods();

        }

        /// <summary>
        /// 显示交易统计日选项
        /// </summary>
        public void ShowTradingDayOptionDialog()
        {
            // The dialog edits the TradingDayOption object in place. GetTradingDayOption builds a
            // new object each time, so on Cancel the edits are simply thrown away and nothing
            // reaches the service.
            TradingDayOptionUC uc = new TradingDayOptionUC();
            TradingDayOption param = GetTradingDayOption();
            uc.Option = param;
            // The dialog size comes from the control, so the form fits the control's designed
            // size.
            System.Windows.Forms.DialogResult res = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc,
                new FormOptions("交易日统计选项", uc.Size));
            if (res != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // Only after OK are the edited summary type and value written back to the service.
            SetTradingDayOption(param.SummaryType, param.PointedValue);
        }
        /// <summary>
        /// 设置交易日统计选项
        /// </summary>
        /// <param name="summaryType"></param>
        /// <param name="pointedValue"></param>
        public void SetTradingDayOption(EDaySummaryType summaryType, int pointedValue)
        {
            // Passes both values straight through; checking the range of pointedValue, if needed,
            // is left to the service.
            m_ProgramTradeService.SetTradingDayOption(summaryType, pointedValue);
        }

        /// <summary>
        /// 获取交易日统计选项
        /// </summary>
        public TradingDayOption GetTradingDayOption()
        {
            // Copies the two fields into a new TradingDayOption, so callers can change the result,
            // as the dialog does, without touching the service's own option object.
            var param = m_ProgramTradeService.GetTradingDayOption();
            return new TradingDayOption
            {
                SummaryType = param.SummaryType
                ,
                PointedValue = param.PointedValue
            };
        }

        /// <summary>
        /// Forward to the service; the set's content is decided there.
        /// </summary>
        public HashSet<int> ReadTradingDaySet()
        {
            return m_ProgramTradeService.ReadTradingDaySet();
        }


        /// <summary>
        /// The dictionary is handed over as is; the keys and values are read by the service.
        /// </summary>
        public void SetRefreshTradeUnitList(Dictionary<int,List<int>> tradeUnitDic)
        {
            m_ProgramTradeService.SetRefreshTradeUnitList(tradeUnitDic);
        }

        /// <summary>
        /// Re-reads the service's SummaryData reference. The property has a plain setter, so this
        /// raises no PropertyChanged.
        /// </summary>
        public void ResetSummaryData()
        {
            SummaryData = m_ProgramTradeService.SummaryData;
        }

        /// <summary>
        /// Lets a polling view ask the service whether a refresh is due before calling RefreshData.
        /// </summary>
        public bool HaveRefreshData()
        {
            return m_ProgramTradeService.HaveRefreshData();
        }


        /// <summary>
        /// Counts over a ToList snapshot of TradeUnits, so changes to the collection during the
        /// loop don't affect it. Each top-level unit counts once, so StartCount plus StopCount
        /// equals the snapshot size. Example: three units with AutoStarting true, true and false
        /// give StartCount 2 and StopCount 1.
        /// </summary>
        public CTradeUnitAutoStatuSummary GetAutoStatuSummary()
        {
            var r = new CTradeUnitAutoStatuSummary();
            // Only top-level tree units are counted; goods rows under them are not separate
            // entries in TradeUnits.
            foreach (TradeTreeUnitModel tradeTreeUnit in TradeUnits.ToList())
            {
                if (tradeTreeUnit.AutoStarting)
                {
                    r.StartCount += 1;
                }
                else
                {
                    r.StopCount += 1;
                }
            }
            return r;
        }

        /// <summary>
        /// 还原选中的商品分类
        /// </summary>
        public void RestoreCategorySettings()
        {
            //加载完成的具体信息单元
            var realSelecteds = this.ReadTradeUnitSelectedGoods(false, false, false).Where(c => c.TradeUnit.Loaded).ToList();
            // ReadTradeUnitSelectedGoods ignores unit header rows (GoodsID below zero), so
            // selecting only a unit's header row gives an empty list and the prompt asks for a
            // data source.
            if (realSelecteds.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The confirmation comes after the empty check, so the user is not asked to confirm
            // something that would do nothing.
            if (this.MessageBoxService.ShowMessage("确定要将选中商品的交易设置恢复为默认？", "恢复品种交易设置", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            //逐个步骤交易商品
            m_ProgramTradeService.RestoreCategorySettings(realSelecteds);
            //修改标志
            this.WorkspaceIsChanged = true;
        }

        public void AddDataSrcToPortfolioReport(BatchLayerFlag batchLayerFlag)
        {
            // Only the focused unit has to be fully loaded (Loaded and IsStatuLoaded). The other
            // selected units are filtered only on Loaded further down, so they may still be in a
            // loading state.
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false || CurrentTradeUnit.DataObject.IsStatuLoaded==false)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Only the focused unit's optimizable formulas are used for the next two checks; other
            // units' formulas are checked later only for author clashes.
            var availabTactics = CurrentTradeUnit.DataObject.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
            if (availabTactics.Count == 0)
            {
                this.MessageBoxService.ShowMessage("不存在有效的交易策略，请检查公式应用！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            //检查模块授权
            if (ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(torsafen.NativePrivilegeType.PSA_INDICATE
                , true).Enable == false)
            {
                return;
            }
            // Each optimizable formula of the focused unit is looked up by code and author, and a
            // null from GetStrategy stops the whole operation at the first missing formula.
            var manager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var item in availabTactics)
            {
                //检查公式
                if (manager.GetStrategy(item.Code, true, item.TacticSetting.Master.Author) == null)
                {
                    this.MessageBoxService.ShowMessage(string.Format("{0}已从公式列表中删除，不允许添加数据源！", item.Code), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
            }

            // The Loaded filter is deferred: it runs again over the same list for each foreach and
            // for Count() below, so the state it sees can differ between those passes.
            var tradeTreeUnits = this.ReadSelectedTradeTreeUnits(false, true).Where(c => c.DataObject.Loaded);
            // Maps each formula code to the set of authors seen for it across all selected loaded
            // units. Example: unit A has MA by author X and unit B has MA by author Y, so the set
            // for MA becomes {X, Y}, its count reaches 2 and the report is refused.
            var tacticsDictionary = new Dictionary<string, HashSet<string>>();
            bool findSame = false;
            foreach (var unit in tradeTreeUnits)
            {
                //策略来源检查
                foreach (var item in unit.DataObject.Formulars)
                {
                    // The local named HashSet holds the author set for this formula code, created
                    // on first sight and stored in the dictionary.
                    HashSet<string> HashSet = null;
                    if (tacticsDictionary.ContainsKey(item.Code))
                    {
                        HashSet = tacticsDictionary[item.Code];
                    }
                    else
                    {
                        HashSet = new HashSet<string>();
                        tacticsDictionary.Add(item.Code, HashSet);
                    }
                    if (!HashSet.Contains(item.Author))
                    {
                        HashSet.Add(item.Author);
                    }
                    // The check runs after each add, so the loops stop at the first code that has
                    // two authors; the outer loop leaves through the break below.
                    if (HashSet.Count > 1)
                    {
                        findSame = true;
                        break;
                    }
                }
                if (findSame)
                {
                    break;
                }
            }
            if (findSame)
            {
                this.MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // This is checked after the author scan. With no loaded unit the scan found nothing,
            // so this message is what the user sees.
            if (tradeTreeUnits.Count()<1)
            {
                this.MessageBoxService.ShowMessage("未选择有效单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<CAddDataSrcArg> list = new List<CAddDataSrcArg>();
            foreach (var unit in tradeTreeUnits)
            {
                var data = unit.DataObject;
                // Each entry carries the workspace name, the unit, its trade solution read from
                // the service now, and the unit's goods list.
                list.Add(new CAddDataSrcArg(this.ProgramTradeService.WorkSpaceName, data
                    , m_ProgramTradeService.ReadTradeSolution(data)
                    , data.Goods
                    ));
            }
            // LayerFlag is the only extra field compared with the args in ProfitTest_Executed;
            // this path opens the report selector, while that one opens the report directly.
            CombiRptLoadDataArgs addArg = new CombiRptLoadDataArgs()
            {
                ReportSource = EReportSource.PortfolioReport,
                LayerFlag=batchLayerFlag,
                WorkSpace = ProgramTradeService.WorkSpaceName,
                ExInfos = list
            };
            // The report service takes over from here; nothing in this view model waits for its
            // result.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPortfolioReportSelect(addArg);
        }
        public void AddDataSrcToCapitalCurve()
        {
            // Same gate on the focused unit as AddDataSrcToPortfolioReport, but there are no
            // strategy, permission or author checks before the curve dialog.
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false || CurrentTradeUnit.DataObject.IsStatuLoaded==false)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Deferred like the portfolio version: Count() and the foreach both run the Loaded
            // filter over the fixed selection list.
            var tradeTreeUnits = this.ReadSelectedTradeTreeUnits(false, true).Where(c => c.DataObject.Loaded);
            if (tradeTreeUnits.Count() < 1)
            {
                this.MessageBoxService.ShowMessage("未选择有效单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            //转换为
            var dataSources = new List<CapitalCurveDataSourceItem>();
            foreach (var unit in tradeTreeUnits)
            {
                var data = unit.DataObject;
                // Every item starts with status Break. GoodsDesc joins the unit's goods-and-term
                // strings with commas, so two goods give one string with one comma.
                dataSources.Add(new CapitalCurveDataSourceItem()
                {
                    RefID = data.RefUnitID,
                    ID = data.ID,
                    ShowName = data.ReadSolumnName(),
                    GoodsDesc = string.Join(",", data.GetGoodsAndTerms()),
                    Status = EDataSourceStatus.Break
                });
            }
            // The dialog gets the list only; nothing here waits for or reads what the user picks.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowCapitalCurveSelectDlg(dataSources);
        }


        /// <summary>
        /// Pushes the code of the focused goods row to linked views. Nothing is sent when no unit
        /// is focused, the unit is not loaded, a unit header row is focused (GoodsID below zero),
        /// or the goods ID is no longer in the unit's goods list. Exceptions are logged and not
        /// rethrown, so a focus change does not fail because of this call.
        /// </summary>
        public void SendCodeId()
        {
            try
            {
                GoodsKey gk = null;
                // A header row or an unloaded unit leaves gk null, and the null check below turns
                // that into a quiet return.
                if (this.CurrentTradeUnit != null && this.CurrentTradeUnit.DataObject.Loaded && this.CurrentTradeUnit.GoodsID >= 0)
                {
                    //返回当前商品
                    var goods = this.CurrentTradeUnit.DataObject.Goods.Find(c => c.ID == this.CurrentTradeUnit.GoodsID);
                    // The goods row may have been removed from the unit after it was focused; that
                    // case ends quietly.
                    if (goods == null)
                    {
                        return;
                    }
                    gk = goods.GoodsSetting.GoodsKey;
                }
                // Also catches the header-row case, where gk was never assigned.
                if (gk == null)
                {
                    return;
                }
                // The base class method that takes a code ID does the sending; this method only
                // resolves the GoodsKey and converts it.
                base.SendCodeId(gk.ConvertToCodeID());
            }
            catch (Exception exception)
            {
                // Logged with a fixed text and the exception; the caller never sees the error.
                Logger.Error("策略交易发生异常", exception);
            }
        }

        /// <summary>
        /// Gives null after CloseWin_Executed's worker task has run.
        /// </summary>
        public IProgramTradeService ProgramTradeService
        {
            get { return m_ProgramTradeService; }
        }

        /// <summary>
        /// The same string this view model used to register its service.
        /// </summary>
        public string ProgramTradeServiceID
        {
            get { return m_ProgramTradeServiceID; }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Commands are set once in the constructor; the public setters only let a view swap them.
        /// </summary>
        public DelegateCommand BatchNewTradeUnitCommand { get; set; }
        public DelegateCommand CloneTradeUnitCommand { get; set; }
        public DelegateCommand ImportTradeUnitCommand { get; set; }
        public DelegateCommand ExportTradeUnitCommand { get; set; }
        public DelegateCommand AdjustTradeUnitCommand { get; set; }
        public DelegateCommand StartTradeUnitCommand { get; set; }
        public DelegateCommand StartAllTradeUnitCommand { get; set; }
        public DelegateCommand StopTradeUnitCommand { get; set; }
        public DelegateCommand StopAllTradeUnitCommand { get; set; }
        public DelegateCommand CloseTradeUnitCommand { get; set; }
        public DelegateCommand AppendSubGoodsCommand { get; set; }
        public DelegateCommand SetDataSourceCommand { get; set; }
        public DelegateCommand BatchSetDataSourceCommand { get; set; }
        public DelegateCommand BatchSettingCommand { get; set; }
        public DelegateCommand SyncByMainRangeCommand { get; set; }
        public DelegateCommand SwitchGoodsCommand { get; set; }
        public DelegateCommand DeleteDataSourceCommand { get; set; }
        public DelegateCommand EditorTacticsCommand { get; set; }
        public DelegateCommand SetTacticsCommand { get; set; }
        public DelegateCommand ParamDynamicChangeCommand { get; set; }
        public DelegateCommand BatchSetTacticsCommand { get; set; }
        public DelegateCommand TacticsAryCopyCommand { get; set; }
        public DelegateCommand CopyAccountRatesCommand { get; set; }
        public DelegateCommand TacticTradeSettingCommand { get; set; }
        public DelegateCommand StartAutoTradeCommand { get; set; }
        public DelegateCommand StopAutoTradeCommand { get; set; }
        public DelegateCommand ShowKChartCommand { get; set; }
        public DelegateCommand LayerDetailDataCommand { get; set; }
        public DelegateCommand ExportCapitalCommand { get; set; }
        public DelegateCommand CloseWinCommand { get; set; }
        public DelegateCommand BatchInsertOptimizeTaskCommand { get; set; }
        public DelegateCommand ProfitTestCommand { get; set; }
        public DelegateCommand GroupRenameCommand { get; set; }
        #endregion

        #region 命令
        /// <summary>
        /// 重命名
        /// </summary>
        public DelegateCommand UnitRenameCommand { get; set; }

        /// <summary>
        /// 快速下单命令
        /// </summary>
        public DelegateCommand QuickOrderCommand { get; set; }

        /// <summary>
        /// 为程序化单元设定交易方式
        /// </summary>
        public DelegateCommand TraderCommand { get; set; }

        /// <summary>
        /// 批量下单命令
        /// </summary>
        public DelegateCommand MulOrderCommand { get; set; }

        /// <summary>
        /// 数据展开所有子
        /// </summary>
        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }

        /// <summary>
        /// 启动自动交易
        /// </summary>
        public DelegateCommand StartAllAutoTradeCommand { get; set; }

        /// <summary>
        /// 停止自动交易
        /// </summary>
        public DelegateCommand StopAllAutoTradeCommand { get; set; }

        /// <summary>
        /// 交易锁定
        /// </summary>
        public DelegateCommand LockTradeCommand { get; set; }

        /// <summary>
        /// 交易加锁运行
        /// </summary>
        public DelegateCommand LockRunCommand { get; set; }

        /// <summary>
        /// 交易解锁
        /// </summary>
        public DelegateCommand UnLockCommand { get; set; }

        /// <summary>
        /// 加入自定义报价
        /// </summary>
        public DelegateCommand<object> AppendToCustomQuoteCommand { get; set; }

        /// <summary>
        /// 最大化,还原
        /// </summary>
        public DelegateCommand MaxWindowCommand { get; set; }
        /// <summary>
        /// 定时优化参数设置
        /// </summary>
        public DelegateCommand TimerOptimizeTaskSettingCommand { get; set; }
        /// <summary>
        /// 添加一级定时优化任务
        /// </summary>
        public DelegateCommand AppendTimerOptimizeTaskCommand { get; set; }
        #endregion

        /// <summary>
        /// Handler for the service's OrderConfirm event, subscribed in the constructor. Sender and
        /// args are ignored and the module service opens its confirmation view.
        /// </summary>
        private void ProgramTradeService_OrderConfirm(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAutoTradeOrderConfirmView();
        }

        /// <summary>
        /// 发送通用事件
        /// </summary>
        public void ShowEventSend()
        {
            // Units in the wait state are dropped, which matches the prompt asking for running
            // units; a unit that is selected through several rows appears once.
            List<TradeUnitModel> lstSelectedUnits = ReadSelectedTradeUnit().Where(c => !c.IsStatuWait).ToList();

            if (lstSelectedUnits.Count < 1)
            { MessageBoxService.ShowMessage("请选择运行中的策略单元发送事件", "提示", MessageButton.OK, MessageIcon.Information); return; }

            // Resolved once before the loop, which then uses it.
            ISysGeneralEventService generalEventService = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();

            // Merges every unit's event subscriptions into one three-level map: outer key, inner
            // key, then a list of event names without duplicates in first-seen order. Example:
            // unit 1 gives {A:{x:[e1]}} and unit 2 gives {A:{x:[e1,e2]}}, so the result is
            // {A:{x:[e1,e2]}}.
            Dictionary<string, Dictionary<string, List<string>>> dtEvents = new Dictionary<string, Dictionary<string, List<string>>>();
            foreach (TradeUnitModel tradeUnit in lstSelectedUnits)
            {
                // A null result for a unit means it has nothing to send and is skipped.
                Dictionary<string, Dictionary<string, List<string>>> dtNEvent = ProgramTradeService.GetEventSub(tradeUnit.ID);
                if (dtNEvent == null)
                { continue; }
                foreach (KeyValuePair<string, Dictionary<string, List<string>>> pair in dtNEvent)
                {
                    Dictionary<string, List<string>> dtCha = pair.Value;
                    // Inner maps that are null or empty are skipped before an outer entry is
                    // created for them.
                    if (dtCha == null || dtCha.Count < 1)
                    { continue; }
                    Dictionary<string, List<string>> dtChaOut;
                    // The outer entry is created on first use and shared by later units with the
                    // same key.
                    if (!dtEvents.TryGetValue(pair.Key, out dtChaOut))
                    { dtChaOut = new Dictionary<string, List<string>>(); dtEvents.Add(pair.Key, dtChaOut); }
                    foreach (KeyValuePair<string, List<string>> pair1 in dtCha)
                    {
                        // Null or empty event lists are skipped, so no empty event list is created
                        // at the third level.
                        if (pair1.Value == null || pair1.Value.Count < 1)
                        { continue; }
                        List<string> lstEvents;
                        if (!dtChaOut.TryGetValue(pair1.Key, out lstEvents))
                        { lstEvents = new List<string>(); dtChaOut.Add(pair1.Key, lstEvents); }
                        // Events are appended only if not yet present, so the list keeps the order
                        // in which events were first seen.
                        foreach (string strEvent in pair1.Value)
                        {
                            if (!lstEvents.Contains(strEvent))
                            { lstEvents.Add(strEvent); }
                        }
                    }
                }
            }

            // Nothing collected at the first level means no unit had anything to send.
            if (dtEvents.Count < 1)
            { MessageBoxService.ShowMessage("选择的单元无事件可发送", "提示", MessageButton.OK, MessageIcon.Information); return; }

            // The merged map is the only input of the send dialog.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowGeneralEventSend(dtEvents);
        }

        /// <summary>
        /// 迁移商品交易设置
        /// </summary>
        public void MigrateGoodsTradeSetting(List<TradeUnitModel> lsUnits)
        {
			// Overwrites each goods row's trade and delegate settings with the category defaults
			// found through the data range's GoodsKey. Rows with no category setting are logged as
			// warnings and left unchanged, and the loop goes on past them.
			IGoodsSettingService srv = ServiceLocator.Current.GetInstance<IGoodsSettingService>();

            // Every goods row of every given unit is visited, loaded or not.
            foreach (TradeUnitModel unit in lsUnits)
            {
                foreach (TradeGoodsModel good in unit.Goods)
                {
                    // The key comes from the data range setting, not from GoodsSetting.GoodsKey.
                    CategoryTradeSetting catSetting = srv.GetCategoryTradeAndDelegateSetting(good.GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                    if (catSetting == null)
                    { CyvaNix.Log.Logger.Warn("TradeUnit.MigrateGoodsTradeSetting GetCategoryTradeAndDelegateSetting(" + good.Code + ") is NULL"); continue; }
                    // The three true flags are passed as they stand to CopyFrom, which decides
                    // which parts of the default trade setting are copied.
                    good.GoodsSetting.TradeSetting.CopyFrom(catSetting.DefaultTradeSetting, true, true, true);
                    good.GoodsSetting.DelegateSetting.CopyFrom(catSetting.DefaultDelegateSetting);
                }
            }
        }

        /// <summary>
        /// 加载策略单元
        /// </summary>
        /// <param name="lsUnits">策略单元列表</param>
        public void LoadTradeUnits(List<TradeUnitModel> lsUnits)
        {
            // All units are handed to the service with one shared load task, started once by Run()
            // after the loop. Progress counts every input unit, skipped ones included, so Current
            // reaches Total even when some units are not loaded. Example: 4 units, one with no
            // file name and one already open, give Current 1, 2, 3, 4 with Total 4 but only 2
            // loads.
            CyvaNix.Log.Logger.Info(string.Format("LoadTradeUnits:{0} Start.", lsUnits.Count));

            // One task object collects every load in this call so that Run() below starts them
            // together.
            ITradeUnitLoadTask loadTask = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            List<string> lstSameFiles = new List<string>();
            // A single progress object is reused for the whole batch; each push queues the same
            // reference.
            TradeUnitProgressInfo progress = new TradeUnitProgressInfo() { ProcName="正在加载策略单元",Current = 0, Total = lsUnits.Count };
            foreach (TradeUnitModel unit in lsUnits)
            {
                // Units saved with an OldName but no UnitName get their names rebuilt from OldName
                // first, because the checks below use FileName.
                if (String.IsNullOrEmpty(unit.UnitName) && !String.IsNullOrEmpty(unit.OldName))
                {
					//2.3.0.6 修改, 老的策略单元名, 重读即设成文件名
                    unit.ResetNamesWithFileNameAndOldGroup(unit.OldName);
                }

                // A unit with no file name can't be checked for duplicates; it is skipped with
                // only a progress step.
                if (String.IsNullOrEmpty(unit.FileName))
                {
                    progress.Current += 1;
                    PushProgressInfo(progress);
                    continue;
                }

                // Units whose file name is already open are collected and reported together once
                // at the end instead of one by one.
                if (m_ProgramTradeService.CheckSameFileName(unit.FileName))
                {
                    lstSameFiles.Add(unit.FileName);
                    progress.Current += 1;
                    PushProgressInfo(progress);
                    continue;
                }

				// Queues the load on loadTask; the actual run starts after the loop.
				m_ProgramTradeService.LoadTradeUnit(unit, loadTask);
				progress.Current += 1;
				PushProgressInfo(progress);
            }

            // With an empty list the loop pushes nothing, so one push of the 0-of-0 object lets
            // the view see the end (IsFinish holds since 0 × 1 ≥ 0).
            if (lsUnits.Count == 0)
            { PushProgressInfo(progress); }

            // Starts every queued load at once.
            loadTask.Run();

            // One message lists all skipped file names joined with commas.
            if (lstSameFiles.Count > 0)
            {
                ClientMessage.ShowMessage("跳过单元", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt,
                    String.Format("以下策略单元已打开，被跳过：{0}", String.Join(",", lstSameFiles)));
            }

            // Refreshes the linked views' code from whatever unit is focused after loading.
            SendCodeId();

            CyvaNix.Log.Logger.Info(string.Format("LoadTradeUnits:{0} End.", lsUnits.Count));
        }

        /// <summary>
        /// 自动启动定时优化,加载定时优化参数
        /// </summary>
        public void LoadTradeUnitTimeOptimize(TradeUnitTimeModel model)
        {
            // Copies into the existing TimeOptimizeModel (see the constructor) instead of
            // replacing it. Each saved entry is then relinked to the open unit with the same
            // RefUnitID. Entries whose unit is not open are kept but get no unit data.
            TimeOptimizeModel.CopyFrom(model, true);

            // Walks the model's entries after the copy, so the entries come from the saved model.
            foreach (TradeUnitTimeData item in TimeOptimizeModel.TradeUnitTimeDatas)
            {
                // String.Compare with default rules; only the first matching top-level unit is
                // used.
                TradeTreeUnitModel treeUnit = TradeUnits.FirstOrDefault(c => String.Compare(c.DataObject.RefUnitID, item.RefUnitID) == 0);
                if (treeUnit != null)
                    item.CopyData(treeUnit.DataObject);
            }
        }

		/// <summary>
		/// Set by AdjustTradeUnit_Executed: false while the reorder dialog is open, then the
		/// dialog's ResultOK.
		/// </summary>
		public bool NeedClearSorting { get; set; }

        /// <summary>
        /// 获取选中的交易单元RefID
        /// </summary>
        public List<string> GetSelectedRefIDs()
        {
            // One entry per distinct selected unit, in selection order, because
            // ReadSelectedTradeUnit maps goods rows to their unit and drops repeats.
            return ReadSelectedTradeUnit().Select(c => c.RefUnitID).ToList();
        }

        /// <summary>
        /// Maps each selected row (unit or goods row) to its owning TradeUnitModel and keeps the
        /// first occurrence, so selection order is kept. checkStatusWait keeps only units in the
        /// wait state and checkStatusLoaded only fully loaded ones. Example: selecting unit U and
        /// two of its goods rows gives [U] once.
        /// </summary>
        private List<TradeUnitModel> ReadSelectedTradeUnit(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            // Used only as a set of units already taken; the bool values are never read.
            Dictionary<TradeUnitModel, bool> dtUnits = new Dictionary<TradeUnitModel, bool>();
            List<TradeUnitModel> lstUnits = new List<TradeUnitModel>();

            foreach (TradeBaseModel _TradeUnit in SelectedTradeUnits)
            {
                // Both filters test the owning unit, so a goods row is kept or dropped with its
                // unit.
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait) { continue; }
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded) { continue; }
                // Keyed by the model object itself, so two rows of one unit give one entry.
                if (dtUnits.ContainsKey(_TradeUnit.DataObject)) { continue; }
                dtUnits.Add(_TradeUnit.DataObject, true);
                lstUnits.Add(_TradeUnit.DataObject);
            }

            return lstUnits;
        }

        /// <summary>
        /// Like ReadSelectedTradeUnit but returns the top-level tree nodes. A selected goods row is
        /// replaced by the TradeUnits node that holds the same DataObject, and rows whose unit is
        /// no longer in TradeUnits are dropped. The result is sorted by Seq, so callers taking
        /// First() get the lowest Seq, not the first row selected.
        /// </summary>
        private List<TradeTreeUnitModel> ReadSelectedTradeTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<TradeUnitModel, bool> dtUnits = new Dictionary<TradeUnitModel, bool>();
            List<TradeTreeUnitModel> lstUnits = new List<TradeTreeUnitModel>();

            foreach (TradeBaseModel _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait) { continue; }
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded) { continue; }
                if (dtUnits.ContainsKey(_TradeUnit.DataObject)) { continue; }
                // A selected node that is already a top-level node is used directly, with no
                // lookup.
                if (_TradeUnit is TradeTreeUnitModel)
                {
                    dtUnits.Add(_TradeUnit.DataObject, true);
                    lstUnits.Add(_TradeUnit as TradeTreeUnitModel);
                    continue;
                }

                // Compares DataObject by reference with a linear scan of TradeUnits for each
                // selected goods row.
                TradeTreeUnitModel _treeUnit = TradeUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.DataObject);
                if (_treeUnit != null)
                {
                    dtUnits.Add(_TradeUnit.DataObject, true);
                    lstUnits.Add(_treeUnit);
                }
            }

            // List.Sort is not stable, so units with equal Seq can come out in any order.
            lstUnits.Sort((TradeTreeUnitModel a, TradeTreeUnitModel b) =>
            {
                return a.Seq.CompareTo(b.Seq);
            });
            return lstUnits;
        }

        /// <summary>
        /// Indexes all top-level units by file name. When two units share a file name the first one
        /// in TradeUnits wins and the other is left out. Import and batch creation use it to find
        /// name clashes.
        /// </summary>
        private Dictionary<String, TradeTreeUnitModel> ReadAllDtTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<String, TradeTreeUnitModel> dtUnits = new Dictionary<string, TradeTreeUnitModel>();

            foreach (TradeTreeUnitModel _TradeUnit in TradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.IsStatuWait) { continue; }
                if (checkStatusLoaded && !_TradeUnit.IsStatuLoaded) { continue; }

                string strName = _TradeUnit.DataObject.FileName;
                // Skipping repeated names instead of calling Add keeps Dictionary.Add from
                // throwing on them.
                if (dtUnits.ContainsKey(strName)) { continue; }
                dtUnits.Add(strName, _TradeUnit);
            }

            return dtUnits;
        }

        // 获取所有选中的商品
        private List<CTradeUnitSelectedGoods> ReadTradeUnitSelectedGoods(bool checkStatusWait = false, bool checkStatusLoaded = false, bool bOnlyUser = false)
        {
            // Groups selected goods rows by unit ID and keeps the order in which each unit first
            // appears. Unit header rows (GoodsID below zero) are ignored, so a unit appears only
            // if one of its goods rows is selected. Example: rows (U1, g3), (U2, g1), (U1, g5)
            // give [U1: {3, 5}, U2: {1}].
            Dictionary<int, CTradeUnitSelectedGoods> dtUnits   = new Dictionary<int, CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> ret = new List<CTradeUnitSelectedGoods>();

            foreach (TradeBaseModel tradeUnits in SelectedTradeUnits)
            {
                if (checkStatusWait   && !tradeUnits.DataObject.IsStatuWait) { continue; }
                if (checkStatusLoaded && !tradeUnits.DataObject.IsStatuLoaded) { continue; }
                // bOnlyUser drops rows whose Source is not User, that is rows not added by the
                // user.
                if (bOnlyUser && tradeUnits.Source != eTradeGoodsSource.User) { continue; }//只取用户拖拽的商品

                // Header rows carry GoodsID below zero and never make it past this test.
                if (tradeUnits.GoodsID >= 0)
                {
                    CTradeUnitSelectedGoods unitSelectedGoods;

                    // Keyed by the unit's numeric ID, not the model object, unlike the unit
                    // readers above.
                    if (dtUnits.ContainsKey(tradeUnits.DataObject.ID))
                    {
                        unitSelectedGoods = dtUnits[tradeUnits.DataObject.ID];
                    }
                    else
                    {
                        unitSelectedGoods = new CTradeUnitSelectedGoods(tradeUnits.DataObject);
                        dtUnits.Add(tradeUnits.DataObject.ID, unitSelectedGoods);
                        ret.Add(unitSelectedGoods);
                    }

                    // Adds the goods ID to the entry for this unit; what happens to a repeated ID
                    // is up to CTradeUnitSelectedGoods.
                    unitSelectedGoods.SelectedGoodsIDListCheckAdd(tradeUnits.GoodsID);
                }
            }

            return ret;
        }

        /// <summary>
        /// Same grouping as ReadTradeUnitSelectedGoods, but it keeps the row objects themselves so
        /// their position fields can be read later. It always skips units that are not fully loaded
        /// and has no other filters.
        /// </summary>
        private List<CTradeUnitSelectedGoodsEx> ReadSelectedTradeGoodsList()
        {
            Dictionary<int, CTradeUnitSelectedGoodsEx> dtUnits = new Dictionary<int, CTradeUnitSelectedGoodsEx>();
            List<CTradeUnitSelectedGoodsEx> ret = new List<CTradeUnitSelectedGoodsEx>();

            foreach (TradeBaseModel tradeUnits in SelectedTradeUnits)
            {
                // IsStatuLoaded is required here, while Loaded alone is not tested.
                if (!tradeUnits.DataObject.IsStatuLoaded) { continue; }

                if (tradeUnits.GoodsID >= 0)
                {
                    CTradeUnitSelectedGoodsEx unitSelectedGoods;

                    if (dtUnits.ContainsKey(tradeUnits.DataObject.ID))
                    {
                        unitSelectedGoods = dtUnits[tradeUnits.DataObject.ID];
                    }
                    else
                    {
                        unitSelectedGoods = new CTradeUnitSelectedGoodsEx(tradeUnits.DataObject);
                        dtUnits.Add(tradeUnits.DataObject.ID, unitSelectedGoods);
                        ret.Add(unitSelectedGoods);
                    }

                    // Stores the row object, which ReadPositionGoodsList later reads for long,
                    // short and net positions.
                    unitSelectedGoods.AddSelectedGoods(tradeUnits);
                }
            }

            return ret;
        }

        /// <summary>
        /// The only writer of ExpandImage in this class; the constructor calls it with false, so a
        /// fresh view starts with the collapse image.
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

        private void MaxWindow_Executed()
        {
            // The view is given itself as the window to maximize or restore.
            View.MaximizeOrRestore(View);
        }

        /// <summary>
        /// 检查策略单元中是否有指定策略函数
        /// </summary>
        /// <returns>返回策略单元中是否有指定策略</returns>
        private bool CheckExistsTacticInTradeUnit(TradeUnitModel item, Dictionary<torsafen.CNativeStrategyKey, CFuncModel> tacticFuncs)
        {
            // Unloaded units give false. Otherwise the method returns true as soon as one
            // formula's master strategy key is in the dictionary, and the dictionary's comparer,
            // set by the caller, decides which keys count as equal.
            if (!item.Loaded) { return false; }

            foreach (TradeFormularModel formular in item.Formulars)
            {
                // Only the master key of each formula's tactic setting is tested.
                if (tacticFuncs.ContainsKey(formular.TacticSetting.Master.NativeStrategyKey))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 重新加载策略单元中的策略
        /// </summary>
        private void HandleReLoadTactics(object sender, ReLoadTacticEventArgs arg)
        {
            // Runs from the tactic manager's ReLoadTactics event and, through
            // ReloadTactics_Executed, on a worker task. A null or empty tactic list ends it at
            // once.
            if (arg.Tactics == null || arg.Tactics.Count < 1) { return; }

            // 获取策略单元
			List<TradeTreeUnitModel> lstUnits = arg.AllUnits as List<TradeTreeUnitModel>;
			// The as-cast gives null when AllUnits is not a List<TradeTreeUnitModel>, and then
			// every loaded top-level unit is used.
			if (lstUnits == null)
				lstUnits = TradeUnits.Where(c => c.DataObject.Loaded).ToList();
            // No units to check means nothing to reload or restart.
            if (lstUnits.Count < 1) { return; }

            // 策略函数
            Dictionary<torsafen.CNativeStrategyKey, CFuncModel> dtTactics = new Dictionary<torsafen.CNativeStrategyKey, CFuncModel>(new CNativeStrategyKeyComparer());
            // The indexer is used, so a later tactic with the same key replaces an earlier one and
            // duplicates in arg.Tactics don't throw.
            foreach (CFuncModel c in arg.Tactics)
            { dtTactics[c.NativeStrategyKey] = c; }

            // lstAutoTradeUnits gathers affected units that were auto-starting, so they are
            // restarted once at the end. dtSettings is one list reused and cleared for each unit.
            List<TradeUnitModel> lstAutoTradeUnits = new List<TradeUnitModel>();
            List<CTacticSetting> dtSettings = new List<CTacticSetting>();
            // Units without any of the reloaded tactics are skipped and are not restarted.
            foreach (TradeTreeUnitModel unit in lstUnits)
            {
                // Uses the same comparer-based dictionary, so matching follows
                // CNativeStrategyKeyComparer.
                if (!CheckExistsTacticInTradeUnit(unit.DataObject, dtTactics))
                { continue; }

                // 自动模拟运行的，需要重新运行
                if (unit.AutoStarting)
                { lstAutoTradeUnits.Add(unit.DataObject); }

                // 删除策略（删除）
                if (arg.IsRemove)
                {
                    // ToList takes a copy first, so the loop is not affected if
                    // RemoveTradeFormular changes the unit's formula list while it runs.
                    foreach (TradeFormularModel f in unit.DataObject.Formulars.Where(c => dtTactics.ContainsKey(c.TacticSetting.Master.NativeStrategyKey)).ToList())
                    { m_ProgramTradeService.RemoveTradeFormular(unit.DataObject, f.Code); }

                    // Removed units skip the rebuild, but they were already added to the
                    // auto-start list above, so they are restarted too.
                    continue;
                }
                // Cleared per unit; the same list object is passed to CoverTradeFormular for each
                // unit in turn.
                dtSettings.Clear();

                // Rebuilds the whole formula list in the current order. Matching formulas get a
                // fresh setting from the reloaded function with old parameter values copied over
                // by name, and the others keep their current setting object. Parameters new in the
                // reloaded function keep their defaults, and old ones it no longer has are
                // dropped.
                foreach (TradeFormularModel f in unit.DataObject.Formulars)
                {
                    // 更新策略
                    CFuncModel tacticFunc;
                    // Matches by master strategy key through the comparer set on dtTactics.
                    if (dtTactics.TryGetValue(f.TacticSetting.Master.NativeStrategyKey, out tacticFunc))
                    {
                        // The true flag is passed as is to the CTacticSetting constructor that
                        // builds from a function model.
                        CTacticSetting newSetting = new CTacticSetting(tacticFunc, true);

                        // 拷贝参数到新的函数
                        foreach (CTacticsParameter param in newSetting.Parameters)
                        {
                            // Name matching uses String.Compare with default culture rules and is
                            // case-sensitive; the first old parameter with the name wins.
                            CTacticsParameter findParam = f.TacticSetting.Parameters.Find((CTacticsParameter c) =>
                                {
                                    return string.Compare(c.Name, param.Name) == 0;
                                });
                            if (findParam != null)
                            {
                                // Only the value moves across; the rest of the parameter comes
                                // from the reloaded function.
                                param.Value = findParam.Value;
                            }
                        }

                        // Added in the same position the old formula had, so formula order is
                        // kept.
                        dtSettings.Add(newSetting);
                    }
                    else
                    {
                        // The existing setting object is reused as is, not copied.
                        dtSettings.Add(f.TacticSetting);
                    }
                }

                // The full ordered list goes to the service, so the unit's formulas are replaced
                // as a whole instead of patched one by one.
                m_ProgramTradeService.CoverTradeFormular(unit.DataObject, dtSettings);
            }

            // 自动模拟运行需要重启
            if (lstAutoTradeUnits.Count > 0)
            { m_ProgramTradeService.StartAutoTrade(lstAutoTradeUnits, true); }
        }

        private void AutoTradeTradeUnit_Executed(object obj)
        {
        }

        private void AlgorithmTradeUnit_Executed(object obj)
        {
        }

        // 启动K线
        private void ShowKChart_Executed()
        {
            #region 一次初始化，供判断
            // Selected goods rows of loaded units are marked as selected in the service before any
            // chart opens.
            List<CTradeUnitSelectedGoods> ListTradeUnits = ReadTradeUnitSelectedGoods().Where(c => c.TradeUnit.Loaded).ToList();
            m_ProgramTradeService.SetTradeGoodsSelected(ListTradeUnits);
            #endregion
            // Charts are opened per distinct selected loaded unit, in Seq order.
            List<TradeTreeUnitModel> ListTreeUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // Counts charts opened in this call against the module service's limit.
            int iCouter = 0;

            foreach (TradeTreeUnitModel tradeUnits in ListTreeUnits)
            {
                // The counter is compared before it is increased. With a limit of 3, the first
                // three units open and the fourth shows the message and ends the method, so later
                // units are not opened.
                if (iCouter++ >= moduleService.OneTimeOpenKChartLimit)
                {
                    MessageBoxService.ShowMessage(string.Format("一次性只能同时打开{0}个K线!", moduleService.OneTimeOpenKChartLimit), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                // Starts as the live unit; it is replaced by a copy only when ranges have to be
                // fixed.
                TradeUnitModel openKChartUnit = tradeUnits.DataObject;
                // Only fully loaded units have bar data to fix ranges from; others open unchanged.
                if (tradeUnits.IsStatuLoaded)
                {
                    // 预加载
                    if (openKChartUnit.Goods.Exists(c=> c.GoodsSetting.DataRangeSetting.DataRange.RangeType!= torsafen.NativeDataRangeType.BEGINEND))
                    {
                        // 复制一份，加载历史数据
                        openKChartUnit = new TradeUnitModel(openKChartUnit);
                        // Works on the copy's goods, while ReadGoods below reads the live tree row
                        // with the same ID.
                        foreach (TradeGoodsModel goods in openKChartUnit.Goods)
                        {
                            // Goods already using BEGINEND keep their range.
                            if (goods.GoodsSetting.DataRangeSetting.DataRange.RangeType != torsafen.NativeDataRangeType.BEGINEND)
                            {
                                // The live row supplies the bar count and begin time the copy
                                // uses.
                                TradeBaseModel goodsDataObject = tradeUnits.ReadGoods(goods.ID);
                                // A row with no bars or a BeginTime of 0 has no known start, so
                                // that goods keeps its original range type.
                                if (goodsDataObject != null && goodsDataObject.BarCount != 0 && goodsDataObject.BeginTime != 0)
                                {
                                    // Switches the copy's goods to a fixed begin/end range
                                    // starting at the live row's BeginTime, so the chart loads
                                    // history from that point. The live unit is not changed.
                                    goods.GoodsSetting.DataRangeSetting.RangeType = torsafen.NativeDataRangeType.BEGINEND;
                                    goods.GoodsSetting.DataRangeSetting.EnableSampleEndDate = false;
                                    // BeginTime is Unix time in milliseconds, converted to a
                                    // DateTime for the sample start.
                                    goods.GoodsSetting.DataRangeSetting.SampleStartDate = NormalCommon.UnixMillTimeToDateTime(goodsDataObject.BeginTime);
                                    // Turns the sample settings into the data range, resetting the
                                    // end date because EnableSampleEndDate was just turned off.
                                    goods.GoodsSetting.DataRangeSetting.SampleSettingToDataRange(bResetEndDate: true);
                                }
                            }
                        }
                    }
                }

                // Opens either the live unit or its adjusted copy.
                moduleService.ShowKChartUserControl(openKChartUnit);
            }

        }

        /// <summary>
        /// 关闭交易单元
        /// </summary>
        private void CloseWin_Executed()
        {
            // The handler is removed on the calling thread first, so new ReLoadTactics events are
            // no longer delivered to this view model during shutdown.
            ServiceLocator.Current.GetInstance<ITacticManagerService>().ReLoadTactics -= HandleReLoadTactics;

			// The command returns before shutdown finishes. Until the task sets the field to null,
			// code running on other threads can still reach the service.
			Task.Run(() =>
				{
                    // Detached from time optimization first, so no scheduled task targets the
                    // service while it closes.
                    m_TimeOptimizeService.RemoveTradeService(m_ProgramTradeService);
					// Listed as closing with the manager for as long as it is unregistered and its
					// OnClose runs, then taken off that list.
					ProgramServiceManager.Instance.AddClosingService(m_ProgramTradeService);
					ProgramServiceManager.Instance.UnRegisterService(m_ProgramTradeServiceID);
					// OnClose runs after unregistering, so lookups by ID no longer find the
					// service while it shuts down.
					m_ProgramTradeService.OnClose();
					ProgramServiceManager.Instance.RemoveClosingService(m_ProgramTradeService);

					(m_ProgramTradeService as IDisposable).Dispose();
					// Cleared after Dispose; the ProgramTradeService property then returns null.
					m_ProgramTradeService = null;
				});
        }
    

        //策略主界面viewmodel
        #region 分组重命名
        private void GroupRename_Executed()
        {
            // Acts on every distinct selected loaded unit.
            var targetList = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (targetList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The flag passed to the control is false; its meaning is defined by UnitsRenameFixUC.
            UnitsRenameFixUC unitRenameFixUC = new UnitsRenameFixUC(false);
            UnitsRenameFixViewModel viewModel = unitRenameFixUC.ControlModel;
            // All current file names are read before the dialog opens.
            var listNames = m_ProgramTradeService.GetAllTradeUnitFileNames();
            // The dialog is prefilled with the current unit's group name, even when that unit is
            // not among the selected targets, and starts empty when no unit is focused.
            viewModel.FixStr = CurrentTradeUnit?.DataObject.GroupName;
            // Runs when OK is pressed. Setting x.Cancel keeps the dialog open so the user can
            // correct the input. Only the Custom and Replace modes take typed text; the other
            // modes build names from the unit and need no check here.
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>(x =>
            {
                // Custom mode needs a group name that is not blank and passes IsValidCode.
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (String.IsNullOrWhiteSpace(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入策略单元组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // IsValidCode is called with the default second argument for the group name;
                    // the replacement target below passes true.
                    if (!NormalCommon.IsValidCode(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    // Replace mode needs a source string; the target may be anything
                    // IsValidCode(…, true) accepts.
                    if (string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // Both strings go through IsValidCode, the target with the extra true
                    // argument.
                    if (!NormalCommon.IsValidCode(viewModel.ReplaceSrc) || !NormalCommon.IsValidCode(viewModel.ReplaceDest, true))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // Replacing a string with itself would change nothing, so it is refused before
                    // the dialog closes.
                    if (string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
            });
            // Modal and fixed-size; Esc closes it, which is treated as not-OK below.
            FormOptions formOptions = new FormOptions("策略交易--分组重命名")
            {
                Owner = null,
                FormSize = unitRenameFixUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            // Cancel or closing the dialog returns with nothing changed.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(unitRenameFixUC, formOptions) != System.Windows.Forms.DialogResult.OK)
                return;

            // Each mode builds a new group name per unit and renames only units whose resulting
            // file name differs. WorkspaceIsChanged is set only when a rename happens. The service
            // is told first and GroupName is then set locally to the same value.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var oneUnit in targetList)
                    {
                        // Custom gives every target the same typed group; units already in that
                        // group keep their file name and are skipped.
                        var newName = oneUnit.GetFileNameWithNewGroup(viewModel.FixStr);

                        // String.Compare with default rules; equal names mean the unit already
                        // sits in that group.
                        if (string.Compare(oneUnit.FileName, newName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            // The unit name is passed unchanged, so only the group part of the
                            // name moves.
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, viewModel.FixStr, oneUnit.UnitName);
                            oneUnit.GroupName = viewModel.FixStr;
                        }
                    }
                    break;

                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (var oneUnit in targetList)
                    {
                        // The new group comes from the unit's goods codes, so units with different
                        // goods end up in different groups.
                        var newName = oneUnit.GetNewGroupNameByGoodsCode();
                        var newFileName = oneUnit.GetFileNameWithNewGroup(newName);

                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                            oneUnit.GroupName = newName;
                        }
                    }
                    break;

                case EUnitRenameFlag.Tactics:
                    foreach (var oneUnit in targetList)
                    {
                        // Tactics mode uses GetNewUnitNameByTactics, the unit-name helper, as the
                        // new group name.
                        string newName = oneUnit.GetNewUnitNameByTactics();
                        var newFileName = oneUnit.GetFileNameWithNewGroup(newName);

                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                            oneUnit.GroupName = newName;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (var oneUnit in targetList)
                    {
                        // Same flow as GoodsAndTerm but the group is built from goods names.
                        string newName = oneUnit.GetNewGroupNameByGoodsName();
                        var newFileName = oneUnit.GetFileNameWithNewGroup(newName);

                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                            oneUnit.GroupName = newName;
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (var oneUnit in targetList)
                    {
                        // The group is built from the goods' category.
                        string newName = oneUnit.GetNewGroupNameByCategory();
                        var newFileName = oneUnit.GetFileNameWithNewGroup(newName);

                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                            oneUnit.GroupName = newName;
                        }
                    }
                    break;
                case EUnitRenameFlag.Replace:
                    foreach (var oneUnit in targetList)
                    {
                        // Replaces every occurrence of ReplaceSrc in the current group name.
                        // Example: group IF_test with source _test and target _run gives IF_run.
                        // An empty result or an unchanged name skips the unit.
                        string newName = oneUnit.GroupName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                        // Guards against a replacement that would blank out the group name.
                        if (!String.IsNullOrEmpty(newName) && !newName.Equals(oneUnit.GroupName))
                        {
                            // Even a changed group can produce the same file name; that case is
                            // skipped below.
                            var newFileName = oneUnit.GetFileNameWithNewGroup(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                                oneUnit.GroupName = newName;
                            }
                        }
                    }
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region 定单单元重命名
        private void UnitRename_Executed()
        {
            // Acts on every distinct selected loaded unit, as in GroupRename_Executed.
            var targetList = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (targetList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // File names of all open units, read before the dialog, used by the duplicate check
            // for a single target.
            var listNames = m_ProgramTradeService.GetAllTradeUnitFileNames();

            // The first distinct selected unit in selection order; its names fill the dialog when
            // there is only one target.
            TradeUnitModel currentUnit = targetList.First();

            UnitRenameUC unitRenameUC = new UnitRenameUC(false);
            UnitRenameViewModel viewModel = unitRenameUC.ControlModel;
            // With one target the dialog starts in Custom mode showing the old name. With several
            // it starts in GoodsAndTerm mode with an empty name, and the duplicate-name check
            // applies only to the single-unit case.
            bool bOnlyFirst = targetList.Count == 1;
            if (bOnlyFirst)
            {
                viewModel.SingleVisible = true;
                viewModel.UnitRenameFlag = EUnitRenameFlag.Custom;
                viewModel.OldName = currentUnit.UnitName;
                viewModel.Name = viewModel.OldName;
            }
            else
            {
                viewModel.SingleVisible = false;
                viewModel.UnitRenameFlag = EUnitRenameFlag.GoodsAndTerm;
                viewModel.Name = string.Empty;
            }
            // Same validation pattern as the group rename dialog; x.Cancel keeps the dialog open.
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (String.IsNullOrWhiteSpace(viewModel.Name))
                    {
                        MessageBoxService.ShowMessage("请输入策略单元新名称！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.Name))
                    {
                        MessageBoxService.ShowMessage("新名称只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // Builds the file name this unit would get and looks it up among the open
                    // units' names. A name equal to the old one passes, since nothing would
                    // change.
                    if (bOnlyFirst && string.Compare(viewModel.Name, viewModel.OldName) != 0 && listNames.Contains(currentUnit.GetFileNameWithNewName(viewModel.Name)))
                    {
                        MessageBoxService.ShowMessage("策略单元名称重复！请改名后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.ReplaceSrc) || !NormalCommon.IsValidCode(viewModel.ReplaceDest, true))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
            });
            FormOptions formOptions = new FormOptions("策略交易--单元重命名")
            {
                Owner = null,
                FormSize = unitRenameUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(unitRenameUC, formOptions) != System.Windows.Forms.DialogResult.OK)
                return;

            // Each mode renames only units whose file name would change. Before renaming,
            // NewTradeUnitNameWithGroup turns the wanted name into the name the service returns
            // for that group, and the group is passed unchanged.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var oneUnit in targetList)
                    {
                        // Custom gives every target the same typed name; the service call below
                        // decides the final name for each.
                        string newName = viewModel.Name;
                        var newFileName = oneUnit.GetFileNameWithNewName(newName);
                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            // The name actually used can differ from the typed one; it is whatever
                            // the service returns for this group.
                            newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                        }
                    }
                    break;

                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (var oneUnit in targetList)
                    {
                        // Derived modes skip units for which no name can be built (null or empty).
                        string newName = oneUnit.GetNewUnitNameByGoodsAndTerm();
                        // A unit with nothing to derive a name from keeps its name.
                        if (!string.IsNullOrEmpty(newName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewUnitNameByTactics();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewUnitNameByGoodsNameAndTerm();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewUnitNameByCategory();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.Replace:
                    foreach (ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel oneUnit in targetList)
                    {
                        // Same substitution as the group Replace mode, applied to UnitName instead
                        // of GroupName.
                        string newName = oneUnit.UnitName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                        if (!String.IsNullOrEmpty(newName) && !newName.Equals(oneUnit.UnitName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region 快速下单

        private void QuickOrder_Executed()
        {
        }

        #endregion

        #region 交易

        private void Trader_Executed()
        {
            // Opens the order window for the focused goods code; false is passed to ShowPlaceOrder
            // as is.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(View.Parent, ReadCurrentCodeID(), false);
        }

        /// <summary>
        /// Uses the focused unit's focused goods row. Without a loaded unit and a goods row it
        /// falls back to the code of a new GoodsKey.
        /// </summary>
        NativeCodeID ReadCurrentCodeID()
        {
            GoodsKey goodsKey = new GoodsKey();
            // Same conditions as SendCodeId for picking the goods row.
            if (CurrentTradeUnit != null && CurrentTradeUnit.DataObject.Loaded && CurrentTradeUnit.GoodsID >= 0)
            {
                goodsKey = CurrentTradeUnit.DataObject.Goods.Find(c => c.ID == CurrentTradeUnit.GoodsID).GoodsSetting.GoodsKey;
            }
            return goodsKey.ConvertToCodeID();
        }
        #endregion

        #region 批量下单
        private void MulOrder_Executed()
        {
            // Collects the distinct GoodsKeys of all selected goods rows of loaded units and
            // passes them as code IDs to the batch order window.
            var tradeUnitSelectedGoodsList = ReadTradeUnitSelectedGoods(false, false, false).Where(c => c.TradeUnit.Loaded).ToList();
            // Used as a set; the bool values are never read.
            Dictionary<GoodsKey, bool> goodsKeyDict = new Dictionary<GoodsKey, bool>();
            foreach (CTradeUnitSelectedGoods tradeUnitSelectedGoods in tradeUnitSelectedGoodsList)
            {
                foreach (int goodsID in tradeUnitSelectedGoods.SelectedGoodsIDList)
                {
                    GoodsSettingModel goodsSetting = tradeUnitSelectedGoods.ReadGoodsSetting(goodsID);
                    // Repeats of one contract across units are added once.
                    if (!goodsKeyDict.ContainsKey(goodsSetting.GoodsKey))
                    {
                        goodsKeyDict.Add(goodsSetting.GoodsKey, false);
                    }
                }
            }
            // Each distinct key becomes one code ID in the list passed on.
            List<NativeCodeID> codeIDList = new List<NativeCodeID>();
            foreach (var goodsKey in goodsKeyDict)
            {
                codeIDList.Add(goodsKey.Key.ConvertToCodeID());
            }
            //把单元中的商品列表加入订单列表
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAddToBatchOrder(View.Parent, codeIDList);
        }
        #endregion
        #region 展开
        /// <summary>
        /// The expand state last applied to all nodes; the per-node state can differ after the user
        /// expands or collapses by hand.
        /// </summary>
        public bool IsExpand { get; set; }

        private void ExpandAllTradeUnit_Executed()
        {
            // Toggles every top-level node to the opposite of the last global state.
            var targetExpandResult = !IsExpand;

            foreach (var oneItem in this.TradeUnits)
            {
                // A node already at the target is flipped the other way first, so the final
                // assignment is always a change of value, which matters if the setter only reacts
                // to changes.
                if (oneItem.Expand == targetExpandResult)
                    oneItem.Expand = !targetExpandResult;

                // Every node ends up at the target state.
                oneItem.Expand = targetExpandResult;
            }

            // The global state and the toolbar image follow the new value.
            IsExpand = targetExpandResult;
            SetExpandImage(targetExpandResult);
        }
        #endregion

        #region 添加至自定义行情列表

        /// <summary>
        /// Adds the contracts in which the selected rows hold a position to a custom quote group.
        /// </summary>
        private void AppendToCustomQuote_Executed(object obj)
        {
            // Only goods rows of fully loaded units count.
            List<CTradeUnitSelectedGoodsEx> tradeUnitSelectedGoodsExList = ReadSelectedTradeGoodsList();
            if (tradeUnitSelectedGoodsExList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择有效的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // A new control each time; the remembered choices come from addToCustQuoteViewModel.
            AddToCustQuoteUC addToCustQuoteUC = new AddToCustQuoteUC();
            AddToCustQuoteViewModel _ViewModel = addToCustQuoteUC.ViewModel;
            // OK is blocked until a custom quote group is picked.
            _ViewModel.OKAction = x =>
            {
                if (string.IsNullOrEmpty(_ViewModel.CustQuoteId))
                {
                    MessageBoxService.ShowMessage("请选择自定义行情板块", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }
            };
            // Copies from the remembered instance into the dialog here. The reverse Init after OK
            // copies back, so Cancel leaves the remembered options as they were.
            _ViewModel.Init(addToCustQuoteViewModel);
            // The owner window comes from the command parameter through ClientHelper.GetOwnerForm.
            FormOptions formOptions = new FormOptions("添加至自定义行情设置")
            {
                FormSize = addToCustQuoteUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                StartPosition = FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(obj)
            };
            // Cancel returns before anything is remembered or added.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(addToCustQuoteUC, formOptions) != System.Windows.Forms.DialogResult.OK)
                return;
            //记忆用户选项
            addToCustQuoteViewModel.Init(_ViewModel);

            // Nothing is added when no selected row holds a position in the chosen direction.
            var goodsList = ReadPositionGoodsList(tradeUnitSelectedGoodsExList, _ViewModel);
            if (goodsList.Count == 0) return;
            //加入自定义行情
            AddToCustomQuoteGroup(_ViewModel.CustQuoteId, goodsList);
        }
        #endregion
    

        /// <summary>
        /// Long comes before short. If EnableLongPosition is set, only rows with a non-zero long
        /// position count, whatever EnableShortPosition says; otherwise short, otherwise net.
        /// Example: two units both long the same contract give one key.
        /// </summary>
        private List<GoodsKey> ReadPositionGoodsList(List<CTradeUnitSelectedGoodsEx> listSelectedGoods, AddToCustQuoteViewModel custQuoteViewModel)
        {
            // Used as a set so that each key enters listGoodsKey once, in first-seen order.
            Dictionary<GoodsKey, bool> dicGoods = new Dictionary<GoodsKey, bool>();
            List<GoodsKey> listGoodsKey = new List<GoodsKey>();
            // Only one of the three branches runs.
            if (custQuoteViewModel.EnableLongPosition)
            {
                foreach (CTradeUnitSelectedGoodsEx selItem in listSelectedGoods)
                {
                    // The map of goods ID to key is built once per unit, then used for that unit's
                    // selected rows.
                    Dictionary<int, GoodsKey> dicIdGoods = ReadGoodsKeyDicOnTradeUnit(selItem.TradeUnit);
                    foreach (TradeBaseModel treeUnitModel in selItem.SelectedGoodsList)
                    {
                        // A row whose goods ID is not in the unit's goods list is skipped.
                        if (treeUnitModel.PositionLong != 0 && dicIdGoods.ContainsKey(treeUnitModel.GoodsID))
                        {
                            GoodsKey goodsKey = dicIdGoods[treeUnitModel.GoodsID];
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else if (custQuoteViewModel.EnableShortPosition)
            {
                foreach (CTradeUnitSelectedGoodsEx selItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsKey> dicIdGoods = ReadGoodsKeyDicOnTradeUnit(selItem.TradeUnit);
                    foreach (TradeBaseModel treeUnitModel in selItem.SelectedGoodsList)
                    {
                        if (treeUnitModel.PositionShort != 0 && dicIdGoods.ContainsKey(treeUnitModel.GoodsID))
                        {
                            GoodsKey goodsKey = dicIdGoods[treeUnitModel.GoodsID];
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else
            {
                // The default branch uses PositionNet, so long and short positions that cancel out
                // give no key.
                foreach (CTradeUnitSelectedGoodsEx selItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsKey>  dicIdGoods = ReadGoodsKeyDicOnTradeUnit(selItem.TradeUnit);
                    
                    foreach (TradeBaseModel treeUnitModel in selItem.SelectedGoodsList)
                    {
                        if (treeUnitModel.PositionNet != 0 && dicIdGoods.ContainsKey(treeUnitModel.GoodsID))
                        {
                            GoodsKey goodsKey = dicIdGoods[treeUnitModel.GoodsID];
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            
            return listGoodsKey;
        }

        /// <summary>
        /// Maps each goods ID of the unit to its GoodsKey. If the unit lists one ID twice, the
        /// first row's key is kept.
        /// </summary>
        private Dictionary<int, GoodsKey> ReadGoodsKeyDicOnTradeUnit(TradeUnitModel tradeUnit)
        {
            Dictionary<int, GoodsKey> dicIdGoods = new Dictionary<int, GoodsKey>();
            foreach (TradeGoodsModel goodsModel in tradeUnit.Goods)
            {
                // The check keeps Dictionary.Add from throwing on a repeated ID.
                if (!dicIdGoods.ContainsKey(goodsModel.ID))
                {
                    dicIdGoods.Add(goodsModel.ID, goodsModel.GoodsSetting.GoodsKey);
                }
            }
            return dicIdGoods;
        }
        /// <summary>
        /// 添加到指定的报价列表
        /// </summary>
        private void AddToCustomQuoteGroup(string customQuoteId, List<GoodsKey> listGoods)
        {
            // 1 添加到本地
            List<NativeCodeID> codeIDs = new List<NativeCodeID>();
            // Adds the codes to the local custom quote group, then tags each code's comment record
            // with a fixed label in slot 1 and saves them. addCodes.Add throws on a repeated
            // nCodeID, so the caller must pass keys with distinct code IDs.
            List<long> codeIDLongs = new List<long>();
            Dictionary<long, string> addCodes = new Dictionary<long, string>();

            foreach (GoodsKey lGoods in listGoods)
            {
                codeIDs.Add(lGoods.ConvertToCodeID());
                codeIDLongs.Add(lGoods.nCodeID);
                addCodes.Add(lGoods.nCodeID, "交易单元");
            }
            // Local group first; the comment marks follow.
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteId, codeIDs);
            // 2 添加其他备注
            var markList = CodeMarkHelper.GetCodeComments(codeIDLongs);

            // GetCodeComments is asked for exactly the codes that were added.
            foreach (var item in markList)
            {
                if (addCodes.ContainsKey(item.CodeID))
                {
                    // Only records whose CodeID was added get the mark; the others are saved back
                    // as they came.
                    item.SetMark(1, addCodes[item.CodeID]);
                }
            }
            // All returned records are saved, marked or not.
            CodeMarkHelper.SaveCodeComments(markList);
        }
        private bool BatchInsertOptimizeTask_CanExecuted()
        {
            return true;
        }
        /// <summary>
        /// Needs the batch-optimize permission, then works on every distinct selected loaded unit.
        /// </summary>
        private void BatchInsertOptimizeTask_Executed()
        {
            // A false Enable returns at once; any prompt comes from the module service.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_BATCHOPTIMIZE, true).Enable)
            {
                return;
            }

            // No status filter, so units that are loaded but still in another state are included.
            List<TradeUnitModel> lstTradeUnitModels = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (lstTradeUnitModels.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            IBatchOptimizeService batchOptimizeService = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            ITacticManagerService tacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            // nSuccess counts pushed tasks; each flag records a reason seen for a skipped unit,
            // for the summary.
            int nSuccess = 0;
            bool bEmptyKline = false;
            bool bEmptyTatic = false;
            bool bErrTactic = false;
            bool bInsertFailed = false;
            foreach (TradeUnitModel unitModel in lstTradeUnitModels)
            {
                // A unit without goods has no data to optimize and is skipped with the first
                // reason.
                if (unitModel.Goods.Count() == 0)
                {
                    bEmptyKline = true;
                    continue;
                }

                // Only formulas marked AvailabOptimizing are checked; other formulas don't stop
                // the unit.
                List<TradeFormularModel> lstTradeStrategys = unitModel.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
                if (lstTradeStrategys.Count == 0)
                {
                    bEmptyTatic = true;
                    continue;
                }
                bool bTestErrTactic = false;
                foreach (TradeFormularModel lstStrategy in lstTradeStrategys)
                {
                    // A formula missing from the formula list skips the whole unit.
                    if (tacticManagerService.GetStrategy(lstStrategy.Code, true, lstStrategy.TacticSetting.Master.Author) == null)
                    {
                        bTestErrTactic = true;
                        break;
                    }
                }
                if (bTestErrTactic)
                {
                    bErrTactic = true;
                    continue;
                }
                //  读单元配置
                using (CNativeTradeSolution cnativeTradeSolution=  m_ProgramTradeService.ReadTradeSolution(unitModel))
                {
                    // The trade solution read from the service is disposed when the using block
                    // ends, right after the task has been pushed. A null optimize setting skips
                    // the unit without setting any reason flag, so it counts against success but
                    // adds no reason to the summary.
                    COptimizeSetting  optimizeSetting = batchOptimizeService.GetOptimizeSetting(unitModel);
                    if (optimizeSetting == null)
                    {
                        continue;
                    }
                    //  设置单元参数
                    COptimizeRptArgs pOptimizeArgs = new COptimizeRptArgs(unitModel.GroupName, unitModel.UnitName,
                        unitModel.Goods, cnativeTradeSolution,
                        optimizeSetting, BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, unitModel.StrategyTradeSetting.TradeSetting);
                    // The args' report calculation setting is then updated with the unit's own
                    // trade setting.
                    pOptimizeArgs.ReportCalcSetting.Update(unitModel.StrategyTradeSetting.TradeSetting);

                    // A false return is counted as a failed insert.
                    if (batchOptimizeService.PushTasksFast(pOptimizeArgs, true))
                    {
                        nSuccess++;
                    }
                    else
                    {
                        bInsertFailed = true;
                    }
                }
            }
            // The task profile is saved once after the loop, whatever the results.
            batchOptimizeService.SaveTaskProfile();
            List<string> lstErr = new List<string>();
            if (bEmptyKline)
            {
                lstErr.Add("无合约数据");
            }
            if (bEmptyTatic)
            {
                lstErr.Add("无交易策略");
            }
            if (bErrTactic)
            {
                lstErr.Add("策略无效");
            }
            if (bInsertFailed)
            {
                lstErr.Add("调用新建优化任务失败");
            }

            // Zero successes gives a failure message, fewer successes than units a partial
            // message, otherwise success. Example: 5 units, one without goods and one without
            // strategies, 3 pushed, gives a partial message naming both reasons.
            if (nSuccess == 0)
            {
                MessageBoxService.ShowMessage(string.Format("新建优化任务失败，原因：{0}", string.Join( ",",lstErr)), "提示",
                        MessageButton.OK, MessageIcon.Information);
            }
            else if(lstTradeUnitModels.Count != nSuccess)
            {
                MessageBoxService.ShowMessage(string.Format("部分新建优化任务失败，原因：{0}", string.Join(",", lstErr)), "提示",
                      MessageButton.OK, MessageIcon.Information);
            }
            else
            {
                MessageBoxService.ShowMessage("已新建优化任务！", "提示",
                   MessageButton.OK, MessageIcon.Information);
            }

        }

        #region 性能测试报告

        /// <summary>
        /// 性能测试报告_校验
        /// </summary>
        /// <returns></returns>
        private bool ProfitTest_CanExecuted()
        {
            return true;
        }

        /// <summary>
        /// Like AddDataSrcToPortfolioReport, but it checks the performance-test permission first
        /// and opens the report directly, with no layer flag.
        /// </summary>
        private void ProfitTest_Executed()
        {
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_PERFORMTEST, true).Enable)
            {
                return;
            }

            // The focused unit must be loaded and fully loaded.
            if (CurrentTradeUnit == null || !CurrentTradeUnit.DataObject.Loaded || !CurrentTradeUnit.DataObject.IsStatuLoaded)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Only the focused unit's optimizable formulas must exist in the formula list.
            List<TradeFormularModel> lstTradeFormularModels = CurrentTradeUnit.DataObject.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
            if (lstTradeFormularModels.Count == 0)
            {
                this.MessageBoxService.ShowMessage("不存在有效的交易策略性能测试报告，请检查公式应用！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            ITacticManagerService tacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (TradeFormularModel lstTradeFormularModel in lstTradeFormularModels)
            {
                if (tacticManagerService.GetStrategy(lstTradeFormularModel.Code, true, lstTradeFormularModel.TacticSetting.Master.Author) == null)
                {
                    this.MessageBoxService.ShowMessage(string.Format("{0}已从公式列表中删除，不允许性能测试报告！",
                        lstTradeFormularModel.Code), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
            }

            // checkStatusLoaded keeps its default false. The Loaded filter is deferred and runs
            // again for each loop, for Count() and for the Select below.
            IEnumerable<TradeTreeUnitModel> lstTradeTreeUnitModels = ReadSelectedTradeTreeUnits(false).Where(c => c.DataObject.Loaded);

            // Maps each formula code to its authors across the selected loaded units, as in the
            // portfolio path.
            Dictionary<string, HashSet<string>> dicUnitCodeAuthors = new Dictionary<string, HashSet<string>>();
            bool bHasDifferentFormulaUnits = false;
            foreach (TradeTreeUnitModel treeUnitModel in lstTradeTreeUnitModels)
            {
                foreach (TradeFormularModel formularModel in treeUnitModel.DataObject.Formulars)
                {
                    HashSet<String> lstAuthors = null;
                    if (dicUnitCodeAuthors.ContainsKey(formularModel.Code))
                    {
                        lstAuthors = dicUnitCodeAuthors[formularModel.Code];
                    }
                    else
                    {
                        lstAuthors = new HashSet<string>();
                        dicUnitCodeAuthors.Add(formularModel.Code, lstAuthors);
                    }
                    if (!lstAuthors.Contains(formularModel.Author))
                    {
                        lstAuthors.Add(formularModel.Author);
                    }
                    // This break only leaves the inner loop; the outer loop goes on, and the flag
                    // stays set.
                    if (lstAuthors.Count > 1)
                    {
                        bHasDifferentFormulaUnits = true;
                        break;
                    }
                }
            }
            if (bHasDifferentFormulaUnits)
            {
                this.MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Checked after the author scan, as in the portfolio path.
            if (lstTradeTreeUnitModels.Count() < 1)
            {
                this.MessageBoxService.ShowMessage("未选择有效单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // A trade solution is read for each unit while ExInfos is built.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowOnlyPortfolioReport(new CombiRptLoadDataArgs()
            {
                ReportSource = EReportSource.PortfolioReport,
                WorkSpace = ProgramTradeService.WorkSpaceName,
                ExInfos = lstTradeTreeUnitModels.Select(c => new CAddDataSrcArg(ProgramTradeService.WorkSpaceName,
                    c.DataObject, ProgramTradeService.ReadTradeSolution(c.DataObject), c.DataObject.Goods)).ToList()
            });
        }
        #endregion

        /// <summary>
        /// Shows per-layer details for the selected goods rows of fully loaded units.
        /// </summary>
        private void LayerDetailData_Executed()
        {
            // ReadTradeUnitSelectedGoods requires IsStatuLoaded here, and Loaded is filtered
            // again.
            List<CTradeUnitSelectedGoods> lstSelectedTradeUnit = ReadTradeUnitSelectedGoods(false, true).Where(c => c.TradeUnit.Loaded).ToList();
            if (lstSelectedTradeUnit.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // A null or empty result is reported as a failure to get data.
            List<LayerDataTreeUnitModel> items = m_ProgramTradeService.GetLayerDetailDatas(lstSelectedTradeUnit);
            if (items == null || items.Count < 1)
            {
                this.MessageBoxService.ShowMessage("获取数据失败！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The window is modeless, so the method returns while it stays open.
            TradeUnitLayerDataUC layerDataView = new TradeUnitLayerDataUC();
            layerDataView.ViewModel.Init(items);
            // Sized 872×590 at 100 percent, times the screen scale factors. Example: at 125
            // percent it is 1090×737, since 590 × 1.25 is truncated to 737.
            FormOptions encyFormOptions = new FormOptions(layerDataView.ViewModel.Title as string)
            {
                ShowMinimizeBox = true,
                ShowMaximizeBox = true,
                ShowInTaskbar = true,
                NoResize = false,
                ShowDialog = false,
                FormSize = new Size((int)(872 * Win32Helper.ScaleX), (int)(590 * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen
            };
            // ShowUserControl, not DialogUserControl, is what makes it modeless.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(layerDataView, encyFormOptions);
        }

        /// <summary>
        /// 导出资金曲线
        /// </summary>
        private void ExportCapital_Executed()
        {
            // Units must be fully loaded, then Loaded is also required.
            List<TradeUnitModel> tradeUnits = ReadSelectedTradeUnit(false, true);
            tradeUnits = tradeUnits.Where(c => c.Loaded).ToList();
            if (tradeUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Maps unit ID to unit; ToDictionary throws if two selected units share an ID.
            Dictionary<int, TradeUnitModel> ids = tradeUnits.ToDictionary(c => c.ID);
            TradeUnitModel firstUnit = tradeUnits.First();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The first unit's file name plus a suffix is proposed. Only the folder and file name
            // stem of the choice are used, because three CSV files are written beside it.
            saveFileDialog.FileName = firstUnit.FileName + "策略单元";
            saveFileDialog.Filter = "策略单元资金文件(*.csv)|*.csv";
            // Starts in the folder used last.
            saveFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            saveFileDialog.Title = "导出策略单元资金";

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The chosen folder becomes the start folder for the next dialog.
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);

            // Exceptions that escape ExportUnitHisCapitals are logged here.
            try
            {
                //  按分组_单元导出多个文件
                ExportUnitHisCapitals(saveFileDialog.FileName, ids);
            }
            catch (Exception ee)
            {
                CyvaNix.Log.Logger.Error("导出策略单元资金出错", ee);
            }
        }
        /// <summary>
        /// Writes three CSV files named from the stem of strFilePath: current capital per unit,
        /// current layer positions, and layer signals. Each file has its own try block, so a
        /// failure in one is logged and the others are still written.
        /// </summary>
        private void ExportUnitCapitals(String strFilePath, Dictionary<int, TradeUnitModel> ids)
        {
            // Only the folder and the name stem of strFilePath are used.
            string dirPath = Path.GetDirectoryName(strFilePath);
            string fileName = Path.GetFileNameWithoutExtension(strFilePath);
            NativeUnitCapital[] nativeUnitCapitals = null;
            // The loops below read nativeUnitCapitals[i] as the result for nativeIds[i].
            int[] nativeIds = ids.Keys.ToArray();

            // The service fills the array passed by ref.
            m_ProgramTradeService.getUnitCapitals(nativeIds, ref  nativeUnitCapitals);
            #region 导出资金
            // The file name is the stem plus a fixed suffix and the .csv extension.
            string unitCapitalPath = Path.Combine(dirPath, fileName + "_资金数据.csv");
            FileCommon.FileIsExits(unitCapitalPath);
            try
            {
                // Header row; each unit row below writes the same number of values in the same
                // order.
                List<string> lstHeaders = new List<string>() { "分组", "单元名", "初始资金", "占用保证金", "可用资金", "平仓盈亏", "浮动盈亏", "总盈亏", "动态权益", "最大回撤", "最大回撤比率" };
                FileStream capitalStream = new FileStream(unitCapitalPath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                capitalStream.SetLength(0);//首先把文件清空了。
                // Encoding.Default is the machine's ANSI code page on .NET Framework, not UTF-8.
                StreamWriter capitalWriter = new StreamWriter(capitalStream, Encoding.Default);
                capitalWriter.WriteLine(string.Join(",", lstHeaders));//先写表头

                for (int i = 0; i < nativeIds.Length; i++)
                {
                    TradeUnitModel overviewModel;
                    // Every ID comes from ids.Keys, so this lookup always succeeds; it only
                    // fetches the unit for the group and name columns.
                    if (ids.TryGetValue(nativeIds[i], out overviewModel))
                    {
                        // Same index as the ID, as the service fills the array in request order.
                        NativeUnitCapital unitCapital = nativeUnitCapitals[i];
                        capitalWriter.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}",
                            overviewModel.GroupName, overviewModel.UnitName,
                            unitCapital.initCapital, unitCapital.usedMargin, unitCapital.currentCapital,
                            unitCapital.netProfit, unitCapital.positionProfit, unitCapital.totalProfit,
                            unitCapital.currentEquity, unitCapital.maxDrawDown, unitCapital.maxDrawDownRatio));
                    }
                }

                capitalWriter.Close();
                capitalStream.Close();
            }
            catch (Exception ex)
            {
                Logger.Error("导出策略单元资金出错", ex);
            }
            #endregion
            #region 导出图层持仓
            string unitPositionPath = Path.Combine(dirPath, fileName + "_图层持仓.csv");
            FileCommon.FileIsExits(unitPositionPath);
            try
            {
                List<string> lstHeaders = new List<string>() { "分组", "单元名", "合约", "多头持仓", "空头持仓" };
                FileStream positionStream = new FileStream(unitPositionPath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                positionStream.SetLength(0);//首先把文件清空了。
                StreamWriter positionWriter = new StreamWriter(positionStream, Encoding.Default);
                positionWriter.WriteLine(string.Join(",", lstHeaders));//先写表头

                for (int i = 0; i < nativeIds.Length; i++)
                {
                    TradeUnitModel overviewModel;
                    if (ids.TryGetValue(nativeIds[i], out overviewModel))
                    {
                        NativeUnitCapital unitCapital = nativeUnitCapitals[i];
                        // A unit without layer positions writes no position rows.
                        if (unitCapital.layerPositions != null)
                        {
                            foreach (NativeLayerPosition layerPosition in unitCapital.layerPositions)
                            {
                                positionWriter.WriteLine(overviewModel.GroupName + "," + overviewModel.UnitName + "," +
                                            layerPosition.code + "," + layerPosition.longPos + "," + layerPosition.shortPos);
                            }
                        }
                    }
                }

                positionWriter.Close();
                positionStream.Close();
            }
            catch (Exception ex)
            {
                Logger.Error("导出策略单元资金出错", ex);
            }
            #endregion
            #region 导出图层信号
            string unitSingalPath = Path.Combine(dirPath, fileName + "_图层信号.csv");
            FileCommon.FileIsExits(unitSingalPath);
            try
            {
                List<string> lstHeaders = new List<string>() { "分组", "单元名", "图层", "合约", "时间", "买卖方向", "开平方向", "交易数量", "价格", "公式" };
                FileStream signalStream = new FileStream(unitSingalPath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                signalStream.SetLength(0);//首先把文件清空了。
                StreamWriter signalWriter = new StreamWriter(signalStream, Encoding.Default);
                signalWriter.WriteLine(string.Join(",", lstHeaders));//先写表头

                for (int i = 0; i < nativeIds.Length; i++)
                {
                    TradeUnitModel overviewModel;
                    if (ids.TryGetValue(nativeIds[i], out overviewModel))
                    {
                        NativeUnitCapital unitCapital = nativeUnitCapitals[i];
                        // index numbers a unit's layers from 0 and moves on after each layer's
                        // signal list, so it starts again at 0 for the next unit.
                        int index = 0;
                        if (unitCapital.showSingals != null)
                        {
                            foreach (List<NativeShowSingal> nativeShowSingals in unitCapital.showSingals)
                            {
                                foreach (NativeShowSingal nativeShowSingal in nativeShowSingals)
                                {
                                    // The format has a space after the layer column, so the
                                    // contract field starts with a space in the file.
                                    signalWriter.WriteLine(string.Format("{0},{1},{2}, {3},{4},{5},{6},{7},{8},{9}",
                                        overviewModel.GroupName, overviewModel.UnitName, index, nativeShowSingal.code, nativeShowSingal.time,
                                        nativeShowSingal.buyOrSell, nativeShowSingal.entryOrExit, nativeShowSingal.size,
                                        nativeShowSingal.price, nativeShowSingal.formula));
                                }
                                // Counted for every layer, even one without signals, so the number
                                // matches the layer's position in showSingals.
                                index++;
                            }
                        }
                    }
                }

                signalWriter.Close();
                signalStream.Close();
            }
            catch (Exception ex)
            {
                Logger.Error("导出策略单元资金出错", ex);
            }
            #endregion
        }
    

		//	导出策略结果
		private void ExportUnitHisCapitals(string strFilePath, Dictionary<int, TradeUnitModel> ids)
		{
			// Daily version of the export. It writes one row per trading day per unit for capital,
			// one per layer per day for positions, and one per signal, each in its own CSV named
			// from the stem of strFilePath.
			string dir = Path.GetDirectoryName(strFilePath);
			string strFileName = Path.GetFileNameWithoutExtension(strFilePath);
			NativeUnitHisCapital[] uhclist = null;
			int[] idarr = ids.Keys.ToArray();
			// The service fills uhclist by ref; index i is read as the result for idarr[i].
			m_ProgramTradeService.getUnitCapitals(idarr, ref uhclist);
			// Same stem plus suffix scheme as the other export.
			string strFullFileCapital = Path.Combine(dir, strFileName + "_资金数据.csv");
			FileCommon.FileIsExits(strFullFileCapital);
			try
			{
				// Twelve headers match the twelve values of each row below.
				List<string> excdetitle = new List<string>() {
            "分组" ,
            "单元名",
            "交易日期"  ,
            "初始资金"                ,
            "占用保证金"        ,
            "可用资金"            ,
            "平仓盈亏"        ,
            "浮动盈亏"        ,
            "总盈亏"                ,
            "动态权益"        ,
            "最大回撤"        ,
            "最大回撤比率"  ,
                   };

				// FileMode.Truncate throws if the file does not exist, so this relies on
				// FileIsExits just above having made sure the file is there. Any exception is
				// logged by the catch below, and that export file is then skipped.
				FileStream fs1s = new FileStream(strFullFileCapital, FileMode.Truncate, FileAccess.Write, FileShare.Read);
				fs1s.SetLength(0);
				// Encoding.Default as in the other export.
				StreamWriter sw1s = new StreamWriter(fs1s, Encoding.Default);
				sw1s.WriteLine(string.Join(",", excdetitle));
				for (int i = 0; i < idarr.Length; i++)
				{
					// Every key comes from ids, so the lookup only supplies the group and name
					// columns.
					if (!ids.TryGetValue(idarr[i], out TradeUnitModel tsinfo)) continue;
					// One row per NativeDayCapital, in the order the service returns them.
					foreach (NativeDayCapital dc in uhclist[i].capitals)
					{
						// The format puts a space before the trading day and the initial capital
						// fields, and that space ends up in the CSV.
						sw1s.WriteLine(string.Format("{0},{1}, {2}, {3},{4},{5},{6},{7},{8},{9},{10},{11}",
							tsinfo.GroupName, tsinfo.UnitName,
						dc.tradingDay, dc.initCapital, dc.usedMargin, dc.currentCapital, dc.netProfit, dc.positionProfit,
						dc.totalProfit, dc.currentEquity, dc.maxDrawDown, dc.maxDrawDownRatio));
					}
				}
				//关闭文书流 
				sw1s.Close();
				fs1s.Close();

			}
			catch (Exception ex)
			{
				Logger.Error("导出策略单元资金出错", ex);
			}

			// The second file holds positions per layer and day.
			string strFilePosition = Path.Combine(dir, strFileName + "_图层持仓.csv");
			FileCommon.FileIsExits(strFilePosition);
			try
			{
				List<string> excdetitleposition = new List<string>() {
						   
						   "分组" ,
						   "单元名",
						   "合约",
            "交易日期"  ,
            "多头持仓"                ,
            "空头持仓"        ,        

				   };
				FileStream fsposition = new FileStream(strFilePosition, FileMode.Truncate, FileAccess.Write, FileShare.Read);
				fsposition.SetLength(0);
				StreamWriter swposition = new StreamWriter(fsposition, Encoding.Default);
				swposition.WriteLine(string.Join(",", excdetitleposition));
				for (int i = 0; i < idarr.Length; i++)
				{
					if (!ids.TryGetValue(idarr[i], out TradeUnitModel tsinfo)) continue;
					// Same index as the ID, as in the capital loop.
					NativeUnitHisCapital uhc = uhclist[i];

					// A unit without layer positions writes no rows.
					if (uhc.layerPositions != null)
					{
						// Flattened per layer, then per day: a unit with 2 layers of 5 days writes
						// 10 rows.
						foreach (NativeLayerDayPosition ndc in uhc.layerPositions)
						{
							foreach (NativeDayPosition sdc in ndc.dayPositions)
							{
								// The format puts a space before the long position field.
								swposition.WriteLine(string.Format("{0},{1},{2},{3}, {4},{5}",
								tsinfo.GroupName, tsinfo.UnitName, ndc.code, sdc.tradingDay, sdc.longPos, sdc.shortPos));
							}
						}
					}
				}

				//关闭文书流 
				swposition.Close();
				fsposition.Close();

			}
			catch (Exception ex)
			{
				Logger.Error("导出策略单元资金出错", ex);
			}

			// The third file holds all layer signals.
			string strFileSignal = Path.Combine(dir, strFileName + "_图层信号.csv");
			FileCommon.FileIsExits(strFileSignal);
			try
			{
				List<string> excdetitlesignal = new List<string>() {
						   
						   "分组" ,
						   "单元名",
						   "图层",
						   "合约",
            "时间"  ,
            "买卖方向"                ,
            "开平方向"        ,   
			"交易数量"           ,
			"价格"           ,
			"公式"           ,

				   };
				FileStream fssignal = new FileStream(strFileSignal, FileMode.Truncate, FileAccess.Write, FileShare.Read);
				fssignal.SetLength(0);
				StreamWriter swsignal = new StreamWriter(fssignal, Encoding.Default);
				swsignal.WriteLine(string.Join(",", excdetitlesignal));
				for (int i = 0; i < idarr.Length; i++)
				{
					if (!ids.TryGetValue(idarr[i], out TradeUnitModel tsinfo)) continue;
					NativeUnitHisCapital uhc = uhclist[i];
					// layernum restarts at 0 for every unit.
					int layernum = 0;
					if (uhc.showSingals != null)
					{
						foreach (List<NativeShowSingal> ndc in uhc.showSingals)
						{
							foreach (NativeShowSingal sdc in ndc)
							{
								swsignal.WriteLine(string.Format("{0},{1},{2}, {3},{4},{5},{6},{7},{8},{9}",
								tsinfo.GroupName, tsinfo.UnitName, layernum, sdc.code, sdc.time, sdc.buyOrSell, sdc.entryOrExit, sdc.size, sdc.price, sdc.formula));
							}
							// Counts every layer, including one with no signals, so numbering
							// matches the layer's position in the list.
							layernum++;
						}
					}
				}

				//关闭文书流 
				swsignal.Close();
				fssignal.Close();

			}
			catch (Exception ex)
			{
				Logger.Error("导出策略单元资金出错", ex);
			}

		}

		private void TimerOptimizeTaskSetting_Executed()
		{
			// The settings dialog edits TimeOptimizeModel together with the trade service.
			TradeUnitTimeSettingUC timeTaskSettingUC = new TradeUnitTimeSettingUC();
			TradeUnitTimeSettingViewModel ttstVM = timeTaskSettingUC.ViewModel as TradeUnitTimeSettingViewModel;
			// Init gets the same model object the time-optimize service was given in the
			// constructor.
			ttstVM.Init(m_ProgramTradeService, TimeOptimizeModel);

			IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
			// The dialog result is not inspected.
			moduleService.DialogUserControl(timeTaskSettingUC,
				new FormOptions(ttstVM.Title as string, timeTaskSettingUC.Size));

			// Set however the dialog closed.
			WorkspaceIsChanged = true;
		}

		//新建定时优化任务
		private void AppendTimerOptimizeTask_Executed()
		{
			// Selects distinct selected units that have at least one optimizable formula; load
			// state is not checked.
			List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel> opList = ReadSelectedTradeUnit(false).Where(
				c => c.Formulars.Exists(
						d => d.TacticSetting.AvailabOptimizing)).ToList();

			if (opList.Count < 1)
			{
				MessageBoxService.ShowMessage("请选择操作含策略的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}

			// Set before asking the service, so it stays set even when every unit was already
			// scheduled and nothing was added.
			WorkspaceIsChanged = true;
			// Returns only the entries actually added.
			List<TradeUnitTimeData> newUnitList = m_TimeOptimizeService.AppendTimeDatas(TimeOptimizeModel, opList);
			// An empty result means every unit was already in the schedule.
			if (newUnitList.Count < 1)
			{
				MessageBoxService.ShowMessage("该定时优化任务已存在！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}

			MessageBoxService.ShowMessage("已新建定时优化任务！", "提示", MessageButton.OK, MessageIcon.Information);

		}

		//启动策略单元
		private void StartTradeUnit_Executed()
		{
			// The raw selection is checked first; rows of any kind count.
			if (SelectedTradeUnits.Count == 0)
			{
				MessageBoxService.ShowMessage("请选择要启动的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}

			// Narrows to distinct units in the wait state.
			List<TradeUnitModel> listSelectedTradeUnit = ReadSelectedTradeUnit(true, false);

			// msg is not used by this caller; InternalStartTradeUnit shows the messages itself
			// here.
			InternalStartTradeUnit(listSelectedTradeUnit, true, out string msg);
		}

		//启动策略单元
		private void InternalStartTradeUnit(List<TradeUnitModel> listSelectedTradeUnit, bool bMsgPropt, out string msg)
		{
			// Shared by the start command and MobileStartTradeUnit. bMsgPropt decides whether the
			// empty-list message is shown or only returned in msg. msg reports only the checks
			// made here; errors from the start on the worker task don't reach it.
			msg = string.Empty;
			// An empty list after the caller's filters leaves nothing to start.
			if (listSelectedTradeUnit.Count == 0)
			{
				msg = "请选择要启动的策略单元！正在启动的或已经启动的，需要重新启动，请先停止，再启动！";
				if (bMsgPropt)
				{
					MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);
				}
				return;
			}

			// Run-locked units are not started.
			List<TradeUnitModel> opList = listSelectedTradeUnit.Where(c=>
				c.RunLock == false).ToList();
			// Every candidate is run-locked.
			if (opList.Count == 0)
			{
				// A finished progress entry with Total 0 is pushed so the view does not wait for a
				// start that will not happen.
				TradeUnitProgressInfo info = new TradeUnitProgressInfo()
				{
					ProcName = "正在启动策略单元",
					Current = 0,
					Times = 1,
					Total = 0
				};
				
				PushProgressInfo(info);
				msg = "请选择要启动的策略单元！锁定运行的策略单元请先解锁！";
				// This message is shown even when bMsgPropt is false.
				MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);

				return;
			}

			// The start runs on a worker task, and the method returns with msg empty before any
			// unit has started.
			Task.Run(() => { StartTradeUnits(opList, null, bMsgPropt); });
		}

		/// <summary>
		/// Mobile entry point. It keeps loaded units in the wait state and starts them without the
		/// empty-list message box; the run-lock case in InternalStartTradeUnit still shows one.
		/// </summary>
		public void MobileStartTradeUnit(List<TradeUnitModel> tradeUnitModelList, out string msg)
		{
			List<TradeUnitModel> opList = tradeUnitModelList.Where(c=>
				c.Loaded && c.IsStatuWait).ToList();
			// bMsgPropt false: errors during the start are logged.
			InternalStartTradeUnit(opList, false, out msg);
		}

		//启动策略单元
		private void StartTradeUnits(List<TradeUnitModel> units, List<TradeUnitModel> tradeunitlist, bool bMsgPropt)
		{
			// Re-filters to wait-state, unlocked units because their state may have changed since
			// the caller checked. Order: formulas are refreshed from their compiled versions, auto
			// trade is switched on for tradeunitlist if given, then each unit is started in turn
			// with progress and error reporting.
			List<TradeUnitModel> opList = units.Where(c=>
				c.IsStatuWait && !c.RunLock).ToList();

			// ReloadTactic pushes its own progress while it rebuilds the formulas.
			ReloadTactic(opList);
			// Uses Times 2; its Current starts at opList.Count and Step adds one per started unit.
			// Example: 3 units move Current from 3 to 6 with Total 3.
			TradeUnitProgressInfo info = new TradeUnitProgressInfo()
			{
				ProcName = "正在启动策略单元",
				Current = opList.Count,
				Times = 2,
				Total = opList.Count
			};

			// Auto trade is switched on before the units are started, for the auto-trade callers
			// that pass the list.
			if (tradeunitlist != null && tradeunitlist.Count > 0)
			{
				m_ProgramTradeService.StartAutoTrade(tradeunitlist, true);
			}
			foreach (TradeUnitModel item in opList)
			{
				// StartTradeUnit returns error text, empty on success.
				string msg = m_ProgramTradeService.StartTradeUnit(item);

				// Stepped and pushed for every unit, whether the start worked or not.
				info.Step();
				PushProgressInfo(info);

				// With bMsgPropt false, errors are only logged with the unit's name.
				if (!string.IsNullOrEmpty(msg))
				{
					if (bMsgPropt)
					{
						ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
							ENotifyMsgLevel.Prompt, msg);
					}
					else
					{
						Logger.Info("启动策略单元:" + item.ShowName + "出错, " + msg);
					}
				}
			}
		}

		private void ReloadTactic(List<TradeUnitModel> units)
		{
			// Phase-one progress: Times 2, Current from 0, Total the number of units.
			TradeUnitProgressInfo info = new TradeUnitProgressInfo()
			{
				ProcName = "正在启动策略单元",
				Current = 0,
				Times = 2,
				Total = units.Count
			};

			// Replaces every formula that has a compiled version in the tactic manager with a
			// fresh setting from that version, keeping parameter values by name, and sends the
			// rebuilt list to the service.
			var tacticMgrSvr = ServiceLocator.Current.GetInstance<ITacticManagerService>();
			Dictionary<CNativeStrategyKey, CFuncModel> htCompiledUserTactics = new Dictionary<CNativeStrategyKey, CFuncModel>(new CNativeStrategyKeyComparer());
			// All formulas are read, and only compiled ones enter the dictionary.
			foreach (CFuncModel item in tacticMgrSvr.ReadAllFormulars())
			{
				// Add throws if two compiled formulas share a key under the comparer.
				if (item.IsCompile)
				{
					htCompiledUserTactics.Add(item.NativeStrategyKey, item);
				}
			}
			// If nothing is compiled the method returns without pushing any progress.
			if (htCompiledUserTactics.Count < 1) return;

			// Units are rebuilt in parallel. Each iteration touches only its own unit and fml
			// list, while info is shared, so Step uses Interlocked.Increment and PushProgressInfo
			// is reached from several threads at once.
			Parallel.ForEach(units, (unitItem) =>
			{
				List<CTacticSetting> fml = new List<CTacticSetting>();
				foreach (TradeFormularModel formular in unitItem.Formulars)
				{
					// Formulas without a compiled version keep their current setting object.
					if (htCompiledUserTactics.ContainsKey(formular.TacticSetting.Master.NativeStrategyKey))
					{
						CTacticSetting newTacticSetting = new CTacticSetting(
							htCompiledUserTactics[formular.TacticSetting.Master.NativeStrategyKey], true);
						//覆盖参数
						foreach (CTacticsParameter param in newTacticSetting.Parameters)
						{
							// Parameter values are matched by name with String.Compare; the first
							// match wins.
							CTacticsParameter newParam = formular.TacticSetting.Parameters.Find(
								c => { return string.Compare(c.Name, param.Name) == 0; });
							if (newParam != null)
							{
								param.Value = newParam.Value;
							}
						}
						fml.Add(newTacticSetting);
					}
					else
					{
						fml.Add(formular.TacticSetting);
					}
				}
				// The whole ordered list replaces the unit's formulas.
				m_ProgramTradeService.CoverTradeFormular(unitItem, fml);

				// One step per unit, after its formulas are replaced.
				info.Step();
				PushProgressInfo(info);
			});
		}

		//启动所有策略单元
		private void StartAllTradeUnit_Executed()
		{
			// Toolbar entry, with messages shown.
			StartAllTradeUnit(true);
		}

		/// <summary>
		/// Considers every top-level unit in the wait state that is not run-locked; no selection is
		/// needed.
		/// </summary>
		public void StartAllTradeUnit(bool showMsg)
		{
			// Filtered on the tree node's wait state and the model's RunLock.
			List<TradeUnitModel> opList = TradeUnits.Where(c=>
				c.IsStatuWait && !c.DataObject.RunLock).Select(c=>
				c.DataObject).ToList();

			// With nothing to start, a zero-total progress entry with Times 0 is still pushed so
			// the view sees the operation end; showMsg controls only the message box.
			if (opList.Count == 0)
			{
				if (showMsg)
				{
					MessageBoxService.ShowMessage("没有需要启动的策略单元！锁定运行的策略单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
				}

				TradeUnitProgressInfo info = new TradeUnitProgressInfo()
				{
					ProcName = "正在启动策略单元",
					Current = 0,
					Times = 0,
					Total = 0
				};

				PushProgressInfo(info);

				return;
			}
			// Runs on a worker task with no auto-trade list.
			Task.Run(() => { StartTradeUnits(opList, null, showMsg); });
		}

		//停止策略单元
		private void StopTradeUnit_Executed()
		{
			// opList is a deferred query evaluated inside the task, so the wait-state filter runs
			// on the worker thread against the units' state at that time. With nothing to stop the
			// task does nothing and no message appears.
			IEnumerable<TradeUnitModel> opList = ReadSelectedTradeUnit(false).Where(c => !c.IsStatuWait);

			// Units are stopped in turn and each error text is shown as it comes.
			Task.Run(() =>
			{
				foreach (TradeUnitModel item in opList)
				{
					string msg = m_ProgramTradeService.StopTradeUnit(item);
					if (!string.IsNullOrEmpty(msg))
					{
						ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
							ENotifyMsgLevel.Prompt, msg);
					}
				}
			});
		}

		/// <summary>
		/// Mobile stop: loaded units not in the wait state, stopped on a worker task.
		/// </summary>
		public void MobileStopTradeUnit(List<TradeUnitModel> tradeUnitModelList)
		{
			// Turned into a list before the task starts, unlike StopTradeUnit_Executed.
			List<TradeUnitModel> opList = tradeUnitModelList.Where(c =>
			c.Loaded && !c.IsStatuWait).ToList();

			// Errors are logged with the unit's name instead of shown.
			Task.Run(() =>
			{
				foreach (TradeUnitModel item in opList)
				{
					string msg = m_ProgramTradeService.StopTradeUnit(item);
					if (!string.IsNullOrEmpty(msg))
					{
						Logger.Error("移动端---停止策略单元:" + item.ShowName + " 出错， " + msg);
					}
				}
			});
		}

		//停止所有交易单元
		private void StopAllTradeUnit_Executed()
		{
			// Same as the public method.
			StopAllTradeUnit();
		}

		/// <summary>
		/// Stops every top-level unit not in the wait state synchronously on the caller's thread,
		/// unlike the stop for selected units.
		/// </summary>
		public void StopAllTradeUnit()
		{
			List<TradeUnitModel> opList = TradeUnits.Where(c =>
				!c.IsStatuWait).Select(d =>
				d.DataObject).ToList();

			// Each error text is shown as it comes.
			foreach (TradeUnitModel item in opList)
			{
				string msg = m_ProgramTradeService.StopTradeUnit(item);
				if (!string.IsNullOrEmpty(msg))
				{
					ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
						ENotifyMsgLevel.Prompt, msg);
				}
			}
		}

		private void StartAutoTrade_Executed()
		{
			// Candidates are distinct selected units that are loaded, not trade-locked, not
			// already auto and not loading.
			List<TradeUnitModel> opList = ReadSelectedTradeUnit(false).Where(
				c =>
				 c.Loaded && !c.TradeLock && !c.IsStatuAuto && !c.IsStatuLoading).ToList();

			if (opList.Count == 0)
			{
				MessageBoxService.ShowMessage("请选择要启动自动交易的策略单元：锁定交易的策略单元请先解锁，加载中的单元请等待加载完成后再试！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}
			// StartAutoTrade filters further and may ask the user to confirm.
			List<TradeUnitModel> p = StartAutoTrade(opList);
			// Whatever it returns is started synchronously here, with auto trade switched on for
			// the same list.
			if (p.Count > 0)
				StartTradeUnits(p, p, true);

		}

		/// <summary>
		/// Mobile version: the same filter with no message box when nothing qualifies.
		/// </summary>
		public void MobileStartAutoTrade(List<TradeUnitModel> tradeUnitModelList)
		{
			List<TradeUnitModel> opList = tradeUnitModelList.Where(
				c =>
				 c.Loaded && !c.TradeLock && !c.IsStatuAuto && !c.IsStatuLoading).ToList();

			if (opList.Count == 0)
			{
				return;
			}
			// bMsgPropt false: no confirmation is asked and messages are logged.
			List<TradeUnitModel> p = StartAutoTrade(opList, false);
			if (p.Count > 0)
				StartTradeUnits(p, p, false);
		}

		/// <summary>
		/// Returns the units that may start auto trading. Side effects: selected account bindings
		/// without an AccountID are unticked and the changed settings sent to the service, and
		/// WorkspaceIsChanged is set when some unit passes. A unit passes when it has at least one
		/// formula available for trading; with bMsgPropt the user must also confirm a warning, and
		/// declining returns an empty list.
		/// </summary>
		private List<TradeUnitModel> StartAutoTrade(List<TradeUnitModel> _OpList, bool bMsgPropt = true)
		{
			// Stays empty unless some unit passes and any confirmation is given.
			List<TradeUnitModel> tradableList = new List<TradeUnitModel>();
			List<CTradeUnitStrategyTradeSetting> settings = new List<CTradeUnitStrategyTradeSetting>();

			// Reset for each unit, so only units that had a binding unticked are added to
			// settings.
			bool bChanged = false;
			foreach (TradeUnitModel item in _OpList)
			{
				bChanged = false;
				// Every binding of the unit is checked.
				foreach (CTradeUnitAccountBinding accb in item.StrategyTradeSetting.AccountBindingList)
				{
					if (accb.Selected && accb.AccountID == null)
					{
						accb.Selected = false;
						bChanged = true;
						string msg = "账户" + accb.AccountID?.Code + "无权限，单元" + item.ShowName + "头寸管理中已取消勾选";

						if (bMsgPropt)
						{
							ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
								ENotifyMsgLevel.Prompt, msg);
						}
						else
						{
							Logger.Info(msg);
						}
						
					}
				}
				// The changed setting object is collected and sent once for all units.
				if (bChanged)
				{
					settings.Add(item.StrategyTradeSetting);
				}
			}

			// A single service call for all changed settings.
			if (settings.Count > 0)
			{
				m_ProgramTradeService.SetAccountSetting(settings);
			}

			List<TradeUnitModel> opListGoodReady = _OpList.Where(c => c.Goods.Count >= 0).ToList();
			List<TradeUnitModel> opListTacticReady = opListGoodReady.Where(c =>
				c.Formulars.Exists(d => d.TacticSetting.AvailabTrading)).ToList();
			// The units kept after the formula filter.
			List<TradeUnitModel> opList = opListTacticReady;
			// With none left the confirmation is not shown.
			if (opList.Count > 0)
			{
				// The warning is shown only when messages are wanted.
				if (bMsgPropt)
				{
					if (!ServiceLocator.Current
						.GetInstance<IModuleService>()
						.ShowWarningOnStartAutoTradeView("自动交易", null))
					{
						return tradableList;//只返回一个空的交易单元
					}
				}
				
				// Set when some unit is about to be auto-traded.
				WorkspaceIsChanged = true;
				tradableList = opList;
			}

			// When some units fail, one message names the reasons, found by comparing list sizes
			// between filter steps and joined with the word for "or". Example: 4 units, one
			// without trading formulas, leave 3, so a partial message naming the strategy reason
			// is shown or logged.
			if (tradableList.Count < _OpList.Count)
			{
				List<string> v = new List<string>();
				if (opListGoodReady.Count < _OpList.Count)
				{
					v.Add("未添加合约数据");
				}
				if (opListTacticReady.Count < opListGoodReady.Count)
				{
					v.Add("未加载交易策略");
				}
				if (tradableList.Count < opListTacticReady.Count)
				{
					v.Add("头寸设置中未勾选交易账户");
				}
				// The word for "some" is added only when at least one unit passes.
				string strLog = "选择的"+ (tradableList.Count == 0 ? "" : "部分") +"策略单元" + string.Join("或", v) + "，不能启动自动交易！";
				if (bMsgPropt)
				{
					ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
						ENotifyMsgLevel.Prompt, strLog);
				}
				else
				{
					Logger.Info(strLog);
				}
				
			}

			// The caller starts exactly these units.
			return tradableList;
		}
	

        /// <summary>
        /// 启动全部自动交易
        /// </summary>
        private void StartAllAutoTrade_Executed()
        {
            StartAllAutoTrade(true);
        }

        /// <summary>
        /// 启动全部自动交易
        /// </summary>
        public void StartAllAutoTrade(bool bMsgPropt = true)
        {
            // Same pipeline as the selected-unit command but over all top-level units. The tree
            // node's AutoStarting, not IsStatuAuto, is used to skip units already auto-trading.
            List<TradeUnitModel> lsTradeUnits = new List<TradeUnitModel>();
            foreach (TradeTreeUnitModel unit in this.TradeUnits)
            {
                // Trade-locked, unloaded, already auto-starting or loading units are left out.
                if (unit.DataObject.TradeLock == false && unit.DataObject.Loaded && !unit.AutoStarting && !unit.DataObject.IsStatuLoading)
                {
                    lsTradeUnits.Add(unit.DataObject);
                }
            }
            if (lsTradeUnits.Count == 0)
            {
                if (bMsgPropt)
                {
                    this.MessageBoxService.ShowMessage("没有可启动自动交易的策略单元：锁定交易的策略单元请先解锁，加载中的单元请等待加载完成后再试！", "提示", MessageButton.OK, MessageIcon.Information);
                }
                return;
            }
            //启动
            List<TradeUnitModel> lsStartedUnits = StartAutoTrade(lsTradeUnits, bMsgPropt);
            // Started synchronously with auto trade switched on for the same list.
            if (lsStartedUnits.Count > 0)
            {
                StartTradeUnits(lsStartedUnits, lsStartedUnits, bMsgPropt);
            }
        }

        /// <summary>
        /// 停止自动交易
        /// </summary>
        private void StopAutoTrade_Executed()
        {
            // Distinct selected loaded units that the service reports as auto-trading are stopped
            // in one call.
            List<TradeUnitModel> _OpList = (from c in ReadSelectedTradeUnit(false, false) where c.Loaded == true && m_ProgramTradeService.GetAutoTradeStart(c) select c).ToList();
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要关闭自动交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // true is passed on this path, as it is on the mobile and stop-all paths.
            m_ProgramTradeService.StopAutoTrade(_OpList, true);
        }

        /// <summary>
        /// 停止指定的自动交易
        /// </summary>
        public void MobileStopAutoTrade(List<TradeUnitModel> tradeUnitModelList)
        {
            // Mobile version: with nothing to stop it returns without a message.
            List<TradeUnitModel> _OpList = (from c in tradeUnitModelList where c.Loaded == true && m_ProgramTradeService.GetAutoTradeStart(c) select c).ToList();
            if (_OpList.Count == 0)
            {
                return;
            }
            m_ProgramTradeService.StopAutoTrade(_OpList, true);
        }

        /// <summary>
        /// 停止全部自动交易
        /// </summary>
        private void StopAllAutoTrade_Executed()
        {
            StopAllAutoTrade(true);
        }

        /// <summary>
        /// 停止全部自动交易
        /// </summary>
        public void StopAllAutoTrade(bool bMsgPropt = true)
        {
            // All loaded top-level units the service reports as auto-trading.
            List<TradeUnitModel> _OpList = (from c in this.TradeUnits where c.DataObject.Loaded == true && m_ProgramTradeService.GetAutoTradeStart(c.DataObject) select c.DataObject).ToList();
            if (_OpList.Count == 0)
            {
                if (bMsgPropt)
                {
                    this.MessageBoxService.ShowMessage("没有可以关闭自动交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                }
                return;
            }
            m_ProgramTradeService.StopAutoTrade(_OpList, true);
        }

        /// <summary>
        /// 复制账户比例
        /// </summary>
        private void CopyAccountRates_Executed()
        {
            // Copies the focused unit's account-rate setup to the units the user picks.
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // A new dialog each time; Init fills it from the focused unit and all loaded units.
            TradeUnitAccountRateCopyUC _CopyRateDlg = new TradeUnitAccountRateCopyUC();
            TradeUnitAccountRateCopyViewModel _CopyRateVM = _CopyRateDlg.ViewModel;
            // The candidate list holds every loaded top-level unit, the focused one included.
            _CopyRateVM.Init(CurrentTradeUnit.DataObject, (from c in this.TradeUnits where c.DataObject.Loaded == true select c.DataObject).ToList());

            // The dialog result is not checked; an empty ResultUnits is what means there is
            // nothing to do.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(_CopyRateDlg, new FormOptions(_CopyRateVM.Title as string, _CopyRateDlg.Size, true, null));
            // The user picked no target.
            if (_CopyRateVM.ResultUnits.Count < 1)
            {
                return;
            }
            // Set before the targets are edited.
            WorkspaceIsChanged = true;
            //修改账户
            var _CopySelectList = _CopyRateVM.AccountRateSettingItems.Where(c => c.Selected == true);
            // Each picked unit is updated from the dialog's rows.
            foreach (TradeUnitModel unit in _CopyRateVM.ResultUnits)
            {
                //拷贝基准账户
                if (_CopyRateVM.EnableCopyBaseAccount)
                {
                    // The dialog's base equity is multiplied by 10000, so 50 becomes 500000 in the
                    // unit.
                    unit.StrategyTradeSetting.BaseAccountSetting.Equity = _CopyRateVM.BaseAccountSetting.Equity * 10000;
                }
                // Checked once per unit: if any goods uses algorithmic trading, accounts without
                // algo support are left unticked.
                bool _bExistAlgo = unit.Goods.Exists(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo == true);
                //其他账户
                foreach (CTradeUnitAccountRateSetting account in _CopySelectList)
                {
                    // The base-account row only sets the base rate; it never becomes a binding.
                    if (account.bBaseAccount)
                    {
                        unit.StrategyTradeSetting.BaseAccountSetting.Rate = account.Rate;
                        continue;
                    }
                    // Bindings are matched by AccountID.Key. A missing one is created and added,
                    // and bindings of accounts not ticked in the dialog stay as they were.
                    CTradeUnitAccountBinding _BindingAccount = unit.StrategyTradeSetting.AccountBindingList.Find(c => c.AccountID.Key == account.AccountID.Key);
                    // New bindings start from the dialog row's account.
                    if (_BindingAccount == null)
                    {
                        _BindingAccount = new CTradeUnitAccountBinding(account.AccountID);
                        unit.StrategyTradeSetting.AccountBindingList.Add(_BindingAccount);
                    }
                    //赋值比例和账户ID
                    _BindingAccount.AccountID = account.AccountID;
                    // Rate and account are always copied, whatever the tick decision below.
                    _BindingAccount.Rate = account.Rate;
                    // A binding is ticked only if the account is started and, for units with algo
                    // goods, the account allows algo. Example: a unit with algo goods and a
                    // started account without algo gets the new rate but stays unticked.
                    if (account.IsStarted == false)
                    {
                        _BindingAccount.Selected = false;
                        continue;
                    }
                    // Algo goods need an algo-enabled account.
                    if (_bExistAlgo && account.EnableAlgo == false)
                    {
                        _BindingAccount.Selected = false;
                        continue;
                    }
                    // Passed both checks.
                    _BindingAccount.Selected = true;
                }
            }
            //调用交易器批量设置
            m_ProgramTradeService.SetAccountSetting((from c in _CopyRateVM.ResultUnits select c.StrategyTradeSetting).ToList());
        }

        /// <summary>
        /// 交易设置
        /// </summary>
        private void TacticTradeSetting_Executed()
        {
            // Opens the account manager for the distinct selected units, in any status.
            List<TradeUnitModel> _OpList = this.ReadSelectedTradeUnit(false, false);
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The settings of all selected units are handed to the account manager.
            List<CTradeUnitStrategyTradeSetting> _TradeUnitTradeSettingList = (from c in _OpList select c.StrategyTradeSetting).ToList();
            // The callback rebuilds each unit's settings from the dialog result: base equity from
            // dCapital, base rate 1 unless a base-account row gives one, and all bindings replaced
            // by the rows whose nTradeUnitID matches the unit. Then the settings are sent and
            // algorithmic orders of these units are stopped.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountManager(string.Empty, _TradeUnitTradeSettingList, this.ModuleImportSetting, (double dCapital, List<CTradeUnitAccountRateSetting> lsSettings) =>
            {
                WorkspaceIsChanged = true;
                foreach (TradeUnitModel TradeUnit in _OpList)
                {
                    // dCapital is used as is, with no scaling, unlike the ×10000 in
                    // CopyAccountRates_Executed.
                    TradeUnit.StrategyTradeSetting.BaseAccountSetting.Equity = dCapital;
                    // Reset to 1 so a unit with no base-account row gets rate 1.
                    TradeUnit.StrategyTradeSetting.BaseAccountSetting.Rate = 1;
                    // Clearing first means accounts left out of the dialog result lose their
                    // binding, unlike CopyAccountRates_Executed, which keeps them.
                    TradeUnit.StrategyTradeSetting.AccountBindingList.Clear();

                    // Rows are picked per unit by nTradeUnitID.
                    var TempAccount = from c in lsSettings where c.nTradeUnitID == TradeUnit.ID select c;
                    if (TempAccount != null && TempAccount.Count() >= 1)
                    {
                        foreach (CTradeUnitAccountRateSetting TempSingleAccount in TempAccount)
                        {
                            // The base-account row only sets the base rate.
                            if (TempSingleAccount.bBaseAccount == true)
                            {
                                TradeUnit.StrategyTradeSetting.BaseAccountSetting.Rate = TempSingleAccount.Rate;
                                continue;
                            }
                            //赋值
                            CTradeUnitAccountBinding _BindingAccount = new CTradeUnitAccountBinding(TempSingleAccount.AccountID)
                            {
                                Selected = TempSingleAccount.Selected,
                                Rate = TempSingleAccount.Rate
                            };
                            TradeUnit.StrategyTradeSetting.AccountBindingList.Add(_BindingAccount);
                        }
                    }
                }
                // Sent after every unit has been rebuilt.
                m_ProgramTradeService.SetAccountSetting(_TradeUnitTradeSettingList);
                // Algo orders of the same units are stopped after the new settings are sent.
                m_ProgramTradeService.StopAlgoOrder(_OpList);
            });
        }

        /// <summary>
        /// 锁定交易
        /// </summary>
        private void LockTrade_Executed()
        {   
            // Marks each distinct selected loaded unit as trade-locked, in the model and in the
            // service.
            List<TradeTreeUnitModel> _OpList = (from c in ReadSelectedTradeTreeUnits(false, false) where c.DataObject.Loaded == true select c).ToList();
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            WorkspaceIsChanged = true;
            foreach (TradeTreeUnitModel Unit in _OpList)
            {
                // The model flag is set before the service is told.
                Unit.DataObject.TradeLock = true;
                // The tree status switches to the lock-trade flag only when its value is at or
                // above LS_FLAG_NOT_AUTO_TRADE in the enum's order; lower statuses are kept.
                if (Unit.AutoTradeStatus >= torsafen.NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE) { 
                    Unit.AutoTradeStatus = torsafen.NativeLoadStatus.LS_FLAG_LOCK_TRADE;
                }
                // The service gets the lock for every unit, even ones already locked.
                m_ProgramTradeService.SetLockTrade(Unit.DataObject, true);
            }
        }

        /// <summary>
        /// 锁定运行
        /// </summary>
        private void LockRun_Executed()
        {
            // Run-locks each distinct selected loaded unit.
            List<TradeTreeUnitModel> _OpList = (from c in this.ReadSelectedTradeTreeUnits(false, false) where c.DataObject.Loaded == true select c).ToList();
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            WorkspaceIsChanged = true;
            foreach (TradeTreeUnitModel Unit in _OpList)
            {
                // Unlike LockTrade_Executed, the status below is always overwritten with the
                // lock-run flag.
                Unit.DataObject.RunLock = true;
                // Whatever the previous status was.
                Unit.AutoTradeStatus = torsafen.NativeLoadStatus.LS_FLAG_LOCK_RUN;
                m_ProgramTradeService.SetLockRun(Unit.DataObject, true);
            }
        }

        /// <summary>
        /// 解除锁定
        /// </summary>
        private void UnLock_Executed()
        {
            // Clears both locks on each distinct selected loaded unit.
            List<TradeTreeUnitModel> _OpList = (from c in this.ReadSelectedTradeTreeUnits(false, false) where c.DataObject.Loaded == true select c).ToList();
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要解锁交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            WorkspaceIsChanged = true;
            foreach (TradeTreeUnitModel Unit in _OpList)
            {
                // Lock-trade goes back to not-auto-trade and lock-run to to-run; other statuses
                // are unchanged.
                if (Unit.AutoTradeStatus == torsafen.NativeLoadStatus.LS_FLAG_LOCK_TRADE) {
                    Unit.AutoTradeStatus = torsafen.NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE;
                }else if (Unit.AutoTradeStatus == torsafen.NativeLoadStatus.LS_FLAG_LOCK_RUN)
                {
                    Unit.AutoTradeStatus = torsafen.NativeLoadStatus.LS_FLAG_TO_RUN;
                }
                // Each lock is cleared in the model and the service only if it was set, so
                // unlocking an unlocked unit sends nothing.
                if (Unit.DataObject.TradeLock == true)
                {
                    Unit.DataObject.TradeLock = false;
                    m_ProgramTradeService.SetLockTrade(Unit.DataObject, false);
                }
                if (Unit.DataObject.RunLock == true)
                {
                    Unit.DataObject.RunLock = false;
                    m_ProgramTradeService.SetLockRun(Unit.DataObject, false);
                }
            }
            
        }

        /// <summary>
        /// 策略编辑器
        /// </summary>
        private void EditorTactics_Executed()
        {
            // Opens one editor per distinct formula across the selected loaded units.
            List<TradeTreeUnitModel> _OpList = (from c in this.ReadSelectedTradeTreeUnits(false, false) where c.DataObject.Loaded == true select c).ToList();
            if (_OpList.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Used as a set of (Code, Author) pairs; the same code from two authors opens two
            // editors. De-duplication depends on StrategyCodeKey's equality.
            Dictionary<StrategyCodeKey, bool> _StrategyCodeList = new Dictionary<StrategyCodeKey, bool>();
            foreach (TradeTreeUnitModel unit in _OpList)
            {
                foreach (TradeFormularModel Formal in unit.DataObject.Formulars)
                {
                    StrategyCodeKey _strategyKey = new StrategyCodeKey()
                    {
                        Code = Formal.Code,
                        Author = Formal.Author,
                    };
                    // The pair is added once, however many units use it.
                    if (!_StrategyCodeList.ContainsKey(_strategyKey)) {
                        _StrategyCodeList.Add(_strategyKey, true);
                    }
                }
            }
            // Selected units without formulas leave nothing to edit.
            if (_StrategyCodeList.Count < 1)
            {
                this.MessageBoxService.ShowMessage("没有可以操作的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // Editors are opened one after another.
            foreach (KeyValuePair<StrategyCodeKey, bool> pair in _StrategyCodeList)
            {
                // false is passed as is to ShowTacticEditor.
                moduleService.ShowTacticEditor(pair.Key.Code, pair.Key.Author, false);
            }            
        }

    

        #region commands
        #region 策略设置
        /// <summary>策略设置 - 命令执行方法</summary>
        private void SetTactics_Executed() {
            // The formula dialog shows the lowest-Seq selected loaded unit's formulas. Through
            // TradeUnitSetAction it can apply them to other ticked loaded units while it is open;
            // on OK it applies them to the remaining selected units.
            var lsSelected = ReadSelectedTradeTreeUnits(false).Where(c => c.DataObject.Loaded).ToList();
            if (lsSelected.Count < 1) {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            lsSelected.Sort((TradeTreeUnitModel a, TradeTreeUnitModel b) => {
                return a.Seq.CompareTo(b.Seq);
            });
            TradeTreeUnitModel firstUnit = lsSelected.First();
            // The first unit's bars-back values, as set and as used at run time, are shown in the
            // dialog.
            Int32 nSetedMaxBarsBack = m_ProgramTradeService.GetSetedMaxBarsBack(firstUnit.DataObject.ID);
            Int32 nExecuteMaxBarsBack = m_ProgramTradeService.GetExecuteMaxBarsBack(firstUnit.DataObject.ID);
            // The second argument is true when ModuleItem.IsUICanModify rejects the module import
            // setting.
            var frmaSet = new TacticSettingUC(false, !ModuleItem.IsUICanModify(this.ModuleImportSetting), false);
            TacticSettingViewModel vm = frmaSet.ViewModel;
            // The target list leaves the first unit out, so it cannot be picked as its own target;
            // lsSelected.Count > 1 tells the dialog that several units are selected.
            vm.Reset(
                       firstUnit.DataObject.Formulars.Select(c => c.TacticSetting).ToList(),
                       TradeUnits.Where(d => d.DataObject.Loaded && d.DataObject.ID != firstUnit.DataObject.ID).Select(c => c.DataObject).ToList(),
                       firstUnit.DataObject.StrategyTradeSetting.TradeSetting,
                       nSetedMaxBarsBack, nExecuteMaxBarsBack, lsSelected.Count > 1);
            // Applies the dialog's trade setting to the first unit only, right away.
            vm.TradeSettingAction = () => {
                WorkspaceIsChanged = true;
                firstUnit.DataObject.StrategyTradeSetting.TradeSetting.CopyFrom(vm.TacticTradeSetting);
                m_ProgramTradeService.SetStrategySetting(new List<CTradeUnitStrategyTradeSetting>() { firstUnit.DataObject.StrategyTradeSetting });
            };
            // Runs while the dialog stays open and applies to the units ticked in it. Parameters
            // are normalised, formulas are covered, added or deleted per AddType, and the dialog's
            // info is refreshed.
            vm.TradeUnitSetAction = () => {
                List<TradeUnitModel> tradeunitlist = new List<TradeUnitModel>();
                foreach (TradeUnitIDNamePair tradeunit in vm.TradeUnitSelects) {
                    if (!tradeunit.bSelected) {
                        continue;
                    }

                    // Matched by the tree node's ID against the dialog's nID; units no longer in
                    // the tree are skipped.
                    TradeTreeUnitModel model = TradeUnits.FirstOrDefault(c => c.ID == tradeunit.nID);
                    if (model != null) {
                        tradeunitlist.Add(model.DataObject);
                    }
                }

                if (tradeunitlist.Count < 1) {
                    return;
                }
                // Numeric parameters are normalised before the items and parameters are read.
                vm.TacticParamItemsViewModel.ResetNumricParams();
                WorkspaceIsChanged = true;
                List<TacticItem> _TacticItems = vm.TacticParamItemsViewModel.GetTacticItems(false);
                List<CTacticsParameterSelect> _TacticParams = vm.TacticParamItemsViewModel.GetTacticParams(false);
                // Same switch as after OK, so the live apply and the final apply behave the same
                // for targets.
                switch(vm.AddType) {
                case EAddType.Cover:
                    CoverTradeFormulas(tradeunitlist, _TacticItems, _TacticParams);
                    break;
                case EAddType.Add:
                    AppendTradeFormular(tradeunitlist, _TacticItems, _TacticParams);
                    break;
                case EAddType.Delete:
                    RemoveTradeFormular(tradeunitlist, _TacticItems);
                    break;
                }
                // The dialog shows the new state of the units it just changed.
                vm.ResetInfos(tradeunitlist);

                // Trade settings are copied only when EnableSetTradeUnit is ticked.
                if (vm.EnableSetTradeUnit) {
                    tradeunitlist.ForEach(c => {
                        c.StrategyTradeSetting.TradeSetting.CopyFrom(vm.TacticTradeSetting);
                    });

                    m_ProgramTradeService.SetStrategySetting(tradeunitlist.Select(c => c.StrategyTradeSetting).ToList());
                }
            };
            // Resizable, modal, Esc closes.
            FormOptions f = new FormOptions("策略交易--公式应用设置") {
                Owner = null, FormSize = frmaSet.Size, ShowDialog = true, ShowMaximizeBox = false,
                ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = false,
                PressEscKeyToClose = true
            };
            // Cancel leaves the first unit as it is, while changes already applied through the
            // callbacks stay.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(frmaSet, f) != DialogResult.OK) {
                return;
            }
            // After OK the first unit is always covered with the dialog's formulas, whatever
            // AddType says; only the other selected units follow AddType.
            WorkspaceIsChanged = true;
            //应用第一个策略单元
            vm.TacticParamItemsViewModel.ResetNumricParams();
            // The first unit reads items and parameters with true; the others below use false.
            List<TacticItem> TacticItems = vm.TacticParamItemsViewModel.GetTacticItems(true);
            // The first unit always gets the cover path.
            CoverTradeFormulas(new List<TradeUnitModel>() { firstUnit.DataObject }, TacticItems, vm.TacticParamItemsViewModel.GetTacticParams(true));
            //应用后继的策略单元
            lsSelected.RemoveAt(0);
            // The remaining selected units, still in Seq order.
            List <TradeUnitModel> tradeunitlist1 = lsSelected.Select(c => c.DataObject).ToList();
            if (tradeunitlist1.Count < 1) {
                return;
            }

            // Items and parameters are read again with false for the other units.
            TacticItems = vm.TacticParamItemsViewModel.GetTacticItems(false);
            List<CTacticsParameterSelect> selects = vm.TacticParamItemsViewModel.GetTacticParams(false);
            // Same switch as the live callback.
            switch (vm.AddType) {
            case EAddType.Cover:
                CoverTradeFormulas(tradeunitlist1, TacticItems, selects);
                break;
            case EAddType.Add:
                AppendTradeFormular(tradeunitlist1, TacticItems, selects);
                break;
            case EAddType.Delete:
                RemoveTradeFormular(tradeunitlist1, TacticItems);
                break;
            }
            // The first unit's trade setting is not copied here; it changes only through
            // TradeSettingAction.
            if (vm.EnableSetTradeUnit) {
                tradeunitlist1.ForEach(c => {
                    c.StrategyTradeSetting.TradeSetting.CopyFrom(vm.TacticTradeSetting);
                });
                m_ProgramTradeService.SetStrategySetting(tradeunitlist1.Select(c => c.StrategyTradeSetting).ToList());
            }
        }
        /// <summary>覆盖式应用交易公式</summary>
        private void CoverTradeFormulas(List<TradeUnitModel> lsTradeUnits, List<TacticItem> lsTactics, List<CTacticsParameterSelect> lsSelects) {
            // Builds a complete new formula list for each unit in lsTactics order. A formula the
            // unit already has (matched by Code) keeps a copy of its setting; a new one starts
            // from the tactic's defaults. Formulas of the unit not in lsTactics are left out and
            // so removed by the cover.
            List<CTacticSetting> settings = new List<CTacticSetting>();
            foreach (TradeUnitModel item in lsTradeUnits) {
                settings.Clear();
                foreach (TacticItem tactic in lsTactics) {
                    // Matching is by Code only, with String.Compare, not by author.
                    TradeFormularModel formu = item.Formulars.Find(c => string.Compare(c.Code, tactic.Code) == 0);
                    if (formu == null) {
                        settings.Add(new CTacticSetting(tactic.Tactic, true));
                    } else {
                        settings.Add(new CTacticSetting(formu.TacticSetting));
                    }
                }
                // The list passes through CKChartCopyHelper.GetNewTacticSettings before the
                // parameters are applied, and settings now refers to the helper's result.
                settings = CKChartCopyHelper.Instance.GetNewTacticSettings(settings);
                // Selected parameter values are written into the new list; the return value is not
                // needed here.
                ResetTacticParameters(settings, lsSelects);
                // The service replaces the unit's formulas with this list.
                m_ProgramTradeService.CoverTradeFormular(item, settings);
            }
        }
        /// <summary>增量应用交易公式</summary>
        private void AppendTradeFormular(List<TradeUnitModel> tradeunitlist, List<TacticItem> lsTactics, List<CTacticsParameterSelect> lsSelects) {
            // Adds only tactics the unit lacks. For tactics it already has, the selected parameter
            // values are written into the existing setting and sent to the service only if a value
            // actually changed. Errors are shown per unit and formula without stopping the loop.
            List<CTacticSetting> settings = new List<CTacticSetting>();
            foreach (TradeUnitModel unit in tradeunitlist) {
                settings.Clear();
                foreach (TacticItem _Tactic in lsTactics) {
                    // Matched by Code with String.Compare, as in the cover path.
                    TradeFormularModel formu = unit.Formulars.Find(c => string.Compare(c.Code, _Tactic.Code) == 0);
                    if (formu == null) {
                        settings.Add(new CTacticSetting(_Tactic.Tactic, true));
                    } else if (ResetTacticParameters(new List<CTacticSetting>() { formu.TacticSetting }, lsSelects)) {
                        // Sent only when ResetTacticParameters reported a change.
                        NativeError err = m_ProgramTradeService.SetFormularParameterSetting(unit, formu.TacticSetting);
                        if (err != null && err.no != NativeErrCode.EN_OK) {
                            MessageBoxService.ShowMessage(
                                String.Format("在策略单元:{0}上修改策略:{1}参数失败，原因:{2}", unit.ShowName, formu.Code,
                                            err.note), "提示", MessageButton.OK, MessageIcon.Information);
                        }
                    }
                }
                // Units that already have every tactic get no append call.
                if (settings.Count < 1) {
                    continue;
                }
                // New settings pass through the same helper as in the cover path.
                settings = CKChartCopyHelper.Instance.GetNewTacticSettings(settings);
                ResetTacticParameters(settings, lsSelects);
                // Errors from the append are shown with the unit's name.
                NativeError error = m_ProgramTradeService.AppendTradeFormulaItems(unit, settings);
                if (error != null && error.no != NativeErrCode.EN_OK) {
                    MessageBoxService.ShowMessage(
                        String.Format("在策略单元:{0}上插入策略失败，原因:{1}", unit.ShowName, error.note), "提示",
                        MessageButton.OK, MessageIcon.Information);
                }
            }
        }
        /// <summary>设置交易策略参数</summary>
        private bool ResetTacticParameters(List<CTacticSetting> lsTactics, List<CTacticsParameterSelect> lsSelects) {
            // Writes each selected parameter into the tactic whose master code equals
            // strTacticCode and that has a parameter with the same name. Returns true only if some
            // value was different and got changed. Example: selecting P=5 for a tactic whose P is
            // already 5 returns false, so AppendTradeFormular skips the service call.
            Boolean bResult = false;
            foreach (CTacticsParameterSelect item in lsSelects) {
                // The first tactic with a matching master code is used.
                CTacticSetting setting = lsTactics.FirstOrDefault(c => String.Compare(c.Master.Code, item.strTacticCode) == 0);
                if (setting == null) {
                    continue;
                }
                // The parameter is found by name with String.Compare.
                CTacticsParameter param = setting.Parameters.Find(c => String.Compare(c.Name, item.Parameter.Name) == 0);
                // Missing parameters and unchanged values are skipped.
                if (param == null || String.Compare(param.Value, item.Parameter.Value) == 0) {
                    continue;
                }
                param.Value = item.Parameter.Value;
                // bSelected is not read here; every entry given counts.
                bResult = true;
            }

            return bResult;
        }
        /// <summary>删除交易公式</summary>
        private void RemoveTradeFormular(List<TradeUnitModel> tradeunitlist, List<TacticItem> lsTactics) {
            // Removes each tactic by code from each unit; a failure is shown and the loop goes on.
            foreach (TradeUnitModel unit in tradeunitlist) {
                foreach (TacticItem item in lsTactics) {
                    // Units that don't have the code just report whatever the service returns.
                    NativeError error = m_ProgramTradeService.RemoveTradeFormular(unit, item.Code);
                    if (error != null && error.no != NativeErrCode.EN_OK) {
                        MessageBoxService.ShowMessage(
                            String.Format("在策略单元:{0}上删除策略:{1}失败，原因:{2}", unit.ShowName, item.Code,
                                error.note), "提示", MessageButton.OK, MessageIcon.Information);
                    }
                }
            }
        }
        #endregion

        #region 参数动态修改
        /// <summary>
        /// Changes the parameters of a running unit without restarting it. Only the lowest-Seq
        /// selected loaded unit is used, and it must not be in the wait state.
        /// </summary>
        private void ParamDynamicChange_Executed() {
            var lsSelected = ReadSelectedTradeTreeUnits(false).Where(c => c.DataObject.Loaded).ToList();
            if (lsSelected.Count < 1) {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            lsSelected.Sort((TradeTreeUnitModel a, TradeTreeUnitModel b) => {
                return a.Seq.CompareTo(b.Seq);
            });
            // The other selected units are ignored.
            TradeUnitModel unitinfo = lsSelected.First().DataObject;
            // A unit in the wait state is not running, so there is nothing to change live.
            if (unitinfo.IsStatuWait) {
                MessageBoxService.ShowMessage("请选择运行中的策略单元动态修改参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Its formulas must include at least one with parameters.
            List<TradeFormularModel> lsformers = unitinfo.Formulars;
            // Either no formulas or none with parameters.
            if (lsformers.Count < 1 || !lsformers.Exists(c => c.TacticSetting.Parameters.Count > 0)) {
                MessageBoxService.ShowMessage("没有可以修改的公式参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // false is passed as is to ShowTacticParamSettingUC; a null return means the dialog
            // was cancelled.
            List<CTacticSetting> settings = ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticParamSettingUC(
                    null, "参数动态修改 - 运行中动态修改参数，不重新运行" ,lsformers.Select(c => c.TacticSetting).ToList(), false);
            if (settings == null) {
                return;
            }

            // The edited values are published as one change event per formula, keyed by the source
            // the service reports for the formula. Formulas without parameters or without a source
            // are skipped, and exceptions while publishing are caught without handling.
            try {
                ISysGeneralEventService service = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                foreach (CTacticSetting setting in settings) {
                    if (setting.Parameters.Count < 1) {
                        continue;
                    }
                    // The service maps the unit ID and strategy code to the source key of the
                    // event.
                    String strCode = ProgramTradeService.GetCreateSource(unitinfo.ID, setting.StrategyCode);
                    if (String.IsNullOrEmpty(strCode)) {
                        continue;
                    }
                    // The event carries a name-to-value map of all of the formula's parameters,
                    // not only the edited ones.
                    service.publishParamChangeEvent(strCode,
                        setting.Parameters.ToDictionary(c => c.Name, d => d.Value));
                }
            }
            catch {
            }
            // Set whether or not publishing succeeded.
            WorkspaceIsChanged = true;
        }
        #endregion
        #endregion
    

        #region TreeUnitsSettings

        /// <summary>
        /// 批量设置公式
        /// </summary>
        private void BatchSetTactics_Executed()
        {
            #region 检查
            // Applies the lowest-Seq selected loaded unit's formulas, with all its parameter
            // values, to other loaded units picked in a dialog.
            List<TradeTreeUnitModel> selectUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();

            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The first entry after sorting is the template.
            selectUnits.Sort((a, b) => { return a.Seq.CompareTo(b.Seq); });

            // Only this unit's formulas and trade setting are used.
            TradeTreeUnitModel firstUnit = selectUnits.First();

            //去掉首图后面是否还有其他有效的图
            List<TradeTreeUnitModel> laterUnits = TradeUnits.Where(c => c.DataObject.Loaded && c.DataObject.ID != firstUnit.DataObject.ID).ToList();

            // The dialog lists every other loaded unit, not just the selected ones; with none
            // there is nothing to offer.
            if (laterUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可批量操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            #endregion

            #region 初始化应用视图
            // One row per candidate unit.
            List<TradeUnitIDNamePair> tradeUnits = new List<TradeUnitIDNamePair>(laterUnits.Count);

            foreach (TradeTreeUnitModel v in laterUnits)
            {
                // Each row shows the unit's ShowName and its formula codes joined by ", ", and
                // starts unticked.
                tradeUnits.Add(new TradeUnitIDNamePair(v.DataObject.ID, (v.DataObject as UnitNameBaseModel).ShowName,
                    string.Join(", ", v.DataObject.Formulars.Select(c => { return c.Code; })), false));
            }

            ApplyToTradeUnitsUC uc = new ApplyToTradeUnitsUC();
            var viewModel = uc.ViewModel;
            // Starts in Add mode; the flags are passed as they stand to Reset.
            viewModel.Reset(tradeUnits, true, EAddType.Add, true);

            var shell = ServiceLocator.Current.GetInstance<IModuleService>();
            // Cancel ends the command with nothing changed.
            if (shell.DialogUserControl(uc, new FormOptions("批量应用", uc.Size, true, null)) != DialogResult.OK)
            {
                return;
            }
            #endregion

            #region 批量设置

            // Units ticked in the dialog, looked up by ID in the tree.
            List<TradeUnitModel> lsUnits = new List<TradeUnitModel>();

            foreach (TradeUnitIDNamePair tradeunit in viewModel.TradeUnits)
            {
                if (tradeunit.bSelected)
                {
                    // A unit removed while the dialog was open is skipped.
                    TradeTreeUnitModel tc = TradeUnits.FirstOrDefault(c => { return c.ID == tradeunit.nID; });

                    if (tc != null)
                    {
                        lsUnits.Add(tc.DataObject);
                    }
                }
            }

            // Nothing ticked.
            if (lsUnits.Count < 1)
            {
                return;
            }

            // Set once, before the changes.
            WorkspaceIsChanged = true;

            // Tactic items and parameter selections are built from the template unit.
            List<TacticItem> tactics = new List<TacticItem>();
            List<CTacticsParameterSelect> arg = new List<CTacticsParameterSelect>();

            foreach (TradeFormularModel formular in firstUnit.DataObject.Formulars)
            {
                // Every formula of the template becomes a tactic item.
                tactics.Add(new TacticItem(formular.TacticSetting.Master));

                foreach (CTacticsParameter parameter in formular.TacticSetting.Parameters)
                {
                    // Every parameter of every formula is passed on. ResetTacticParameters does
                    // not read bSelected, so Cover and Add write every value that differs.
                    arg.Add(new CTacticsParameterSelect(formular.TacticSetting.Master.Code, true, parameter, false));
                }
            }

            //公式
            switch (viewModel.AddType)
            {
                case EAddType.Cover:
                    {
                        CoverTradeFormulas(lsUnits, tactics, arg);
                        break;
                    }
                case EAddType.Add:
                    {
                        AppendTradeFormular(lsUnits, tactics, arg);
                        break;
                    }
                case EAddType.Delete:
                    {
                        RemoveTradeFormular(lsUnits, tactics);
                        break;
                    }
            }

            //设置
            if (viewModel.EnableSetTrade)
            {
                // With EnableSetTrade the template's trade setting is copied to every target.
                foreach (TradeUnitModel lsunt in lsUnits)
                {
                    // Copies from the template's live trade setting object.
                    lsunt.StrategyTradeSetting.TradeSetting.CopyFrom(firstUnit.DataObject.StrategyTradeSetting.TradeSetting);
                }

                // One service call for all targets.
                m_ProgramTradeService.SetStrategySetting(lsUnits.Select(c => { return c.StrategyTradeSetting; }).ToList());
            }
            #endregion
        }

        /// <summary>
        /// 策略单元公式参数复制
        /// </summary>
        private void TacticsAryCopy_Executed()
        {
            // Copies parameter values from the lowest-Seq selected loaded unit's formulas to other
            // loaded units picked in the dialog.
            List<TradeTreeUnitModel> selectUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();

            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The first entry after sorting is the source.
            selectUnits.Sort((a, b) => { return a.Seq.CompareTo(b.Seq); });

            // Its formulas are the source of the parameters.
            TradeTreeUnitModel firstUnit = selectUnits.First();

            // A source without formulas has nothing to copy.
            if (firstUnit.DataObject.Formulars.Count < 1)
            {
                MessageBoxService.ShowMessage("选择的策略单元无公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Targets are every other loaded top-level unit.
            TacticAryCopyViewModel copyViewModel = new TacticAryCopyViewModel(firstUnit.DataObject.Formulars.Select(c => { return c.TacticSetting; }).ToArray(),
                TradeUnits.
                Where(d => d.DataObject.Loaded && d.DataObject.ID != firstUnit.DataObject.ID).
                Select(c => { return c.DataObject; }).ToArray());

            TacticArgCopyUC uc = new TacticArgCopyUC(copyViewModel);

            FormOptions formOptions = new FormOptions("策略交易--公式参数复制")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            IModuleService shell = ServiceLocator.Current.GetInstance<IModuleService>();

            // Only on OK is anything changed.
            if (shell.DialogUserControl(uc, formOptions) == DialogResult.OK)
            {
                // SyncFormulaCopy applies the dialog's choices.
                SyncFormulaCopy(copyViewModel);
            }
        }

        /// <summary>
        /// 策略单元及状态区所有设置重新加载
        /// </summary>
        private void ReloadTactics_Executed()
        {
            #region 检查
            // Picks selected loaded units that have at least one user-type formula.
            List<TradeTreeUnitModel> selectTreeUnits = ReadSelectedTradeTreeUnits().
                Where(c => c.DataObject.Loaded && c.DataObject.Formulars.FindIndex(d => { return d.TacticSetting.Master.IsUserType; }) >= 0).
                ToList();

            if (selectTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择加载了用户公式的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            #endregion

            ITacticManagerService tacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            // Only compiled user-type formulas are reloaded.
            List<CFuncModel> lsTactics = tacticManagerService.ReadFilterFormulars(c => c.IsCompile && c.IsUserType);

            // With nothing compiled there is nothing to reload.
            if (lsTactics.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可供重新加载的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // HandleReLoadTactics runs on a separate task with IsRemove false, so formulas are
            // refreshed, not removed, and auto-starting units among them are restarted.
            Task t = new Task(() =>
                {
                    HandleReLoadTactics(null, new ReLoadTacticEventArgs()
                        {
                            Tactics = lsTactics,
                            IsRemove = false,
                            AllUnits = selectTreeUnits
                        });
                });

            // The task is started explicitly and not awaited.
            t.Start();
        }

        #endregion

        #region TreeUnitsTrade
        /// <summary>
        /// 策略单元及状态区批量添加副图商品
        /// </summary>
        private void AppendSubGoods_Executed()
        {
            #region 检查
            // Adds extra goods to the selected loaded units. The screen returns a mode: designated
            // goods or a plate give one shared list built once, while the main-goods modes build a
            // list per unit from that unit's first goods row.
            List<TradeTreeUnitModel> selectUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();

            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            IModuleService shell = ServiceLocator.Current.GetInstance<IModuleService>();
            // A null result means the screen was cancelled.
            ScreenGoodsAppendSubModel screenGoods = shell.ShowGoodsAppendSubView();

            // Cancelled.
            if (screenGoods == null)
            {
                return;
            }

            List<GoodsKey> sepcGoods = new List<GoodsKey>();

            // Only these two modes fill sepcGoods; for the main-goods modes it stays empty.
            switch (screenGoods.AppendSubType)
            {
                case EScreenGoodsAppendSubType.DesignGoods:
                    {
                        sepcGoods.AddRange(screenGoods.DesignGoods);

                        break;
                    }
                case EScreenGoodsAppendSubType.DesignPlate:
                    {
                        sepcGoods.AddRange(screenGoods.DesignPlateGoods);                        
                        break;
                    }
            }

            // Shared goods list for the designated modes; the main-goods modes replace it per
            // unit.
            List<GoodsSettingModel> lsDesignGoods = new List<GoodsSettingModel>();
            string codeid = string.Empty;
            string name = string.Empty;
            IGoodsSettingService goodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();

            // One lookup per designated goods.
            foreach (GoodsKey gk in sepcGoods)
            {
                // GetCodeNameByCodeID fills codeid by ref and returns the name.
                name = GoodsPropertyService.Instance.GetCodeNameByCodeID(gk, ref codeid);

                // A goods setting is built from defaults only when codeid is empty after the
                // lookup; the name found becomes its GoodsName.
                if (string.IsNullOrEmpty(codeid))
                {
                    // Defaults come from the goods setting service.
                    GoodsSettingModel g = goodsSettingService.GetGoodsSettingModelFromDefault(gk);

                    g.GoodsName = name;

                    lsDesignGoods.Add(g);
                }
            }

            #endregion

            // Units and the goods list each one gets.
            Dictionary<TradeUnitModel, List<GoodsSettingModel>> tradeunit2AppendSubGoods = new Dictionary<TradeUnitModel, List<GoodsSettingModel>>();

            // Per selected unit.
            foreach (TradeTreeUnitModel st in selectUnits)
            {
                // The main-goods modes replace lsDesignGoods on each pass with one setting based
                // on this unit's first goods row; units without goods are skipped.
                if (screenGoods.AppendSubType == EScreenGoodsAppendSubType.MainGoods)
                {
                    if (st.DataObject.Goods.Count < 1)
                    {
                        continue;
                    }

                    // The first goods row is taken as the unit's main goods.
                    TradeGoodsModel tgmodel = st.DataObject.Goods.First();

                    // Rebuilt from defaults for the same key and named with the row's Abbr.
                    GoodsSettingModel g = goodsSettingService.GetGoodsSettingModelFromDefault(tgmodel.GoodsSetting.GoodsKey);

                    g.GoodsName = tgmodel.Abbr;

                    lsDesignGoods = new List<GoodsSettingModel>() { g };
                }
                else if (screenGoods.AppendSubType == EScreenGoodsAppendSubType.Main000Goods)
                {
                    if (st.DataObject.Goods.Count < 1)
                    {
                        continue;
                    }

                    // First goods row as in the plain main mode.
                    TradeGoodsModel tgmodel = st.DataObject.Goods.First();
                    // A copy of the key, so the unit's own key is not touched.
                    GoodsKey goodsKey = new GoodsKey(tgmodel.GoodsSetting.GoodsKey);
                    // Fills the copy with the result of GetMain000Or888CodeID for the first goods.
                    GoodsPropertyService.Instance.GetMain000Or888CodeID(tgmodel.GoodsSetting.GoodsKey, true, goodsKey);

                    GoodsSettingModel g = goodsSettingService.GetGoodsSettingModelFromDefault(goodsKey);
                    g.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsKey, ref codeid);

                    lsDesignGoods = new List<GoodsSettingModel>() { g };
                }
                else if (screenGoods.AppendSubType == EScreenGoodsAppendSubType.Main999Goods)
                {
                    if (st.DataObject.Goods.Count < 1)
                    {
                        continue;
                    }

                    TradeGoodsModel tgmodel = st.DataObject.Goods.First();
                    // Copy of the key, as above.
                    GoodsKey goodsKey = new GoodsKey(tgmodel.GoodsSetting.GoodsKey);
                    // Fills the copy with the result of GetMain999CodeID.
                    GoodsPropertyService.Instance.GetMain999CodeID(tgmodel.GoodsSetting.GoodsKey, goodsKey);

                    GoodsSettingModel g = goodsSettingService.GetGoodsSettingModelFromDefault(goodsKey);
                    g.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsKey, ref codeid);

                    lsDesignGoods = new List<GoodsSettingModel>() { g };
                }

                // GetAppendSubGoodsSettingModel combines the chosen terms with the goods list; a
                // unit for which this gives nothing is left out.
                List<GoodsSettingModel> lsSubGoods = shell.GetAppendSubGoodsSettingModel(screenGoods.SelectTerms, lsDesignGoods);

                // Only units with goods to add are recorded.
                if (lsSubGoods.Count > 0)
                {
                    tradeunit2AppendSubGoods.Add(st.DataObject, lsSubGoods);
                }
            }

            // Nothing to apply.
            if (tradeunit2AppendSubGoods.Count < 1)
            {
                return;
            }

            // Set once before the changes.
            WorkspaceIsChanged = true;

            // Each unit is processed with its own list, one at a time, so errors are reported per
            // unit.
            switch (screenGoods.AddType) 
            {
                case EAddType.Cover:
                    {
                        foreach (KeyValuePair<TradeUnitModel, List<GoodsSettingModel>> item in tradeunit2AppendSubGoods)
                        {
                            // Cover: the unit's goods are replaced.
                            CoverTradeGoods(new List<TradeUnitModel>() { item.Key }, item.Value, screenGoods.IgnoreSameMain);
                        }

                        break;
                    }
                case EAddType.Add:
                    {
                        foreach (KeyValuePair<TradeUnitModel, List<GoodsSettingModel>> item in tradeunit2AppendSubGoods)
                        {
                            AppendTradeGoods(new List<TradeUnitModel>() { item.Key }, item.Value, screenGoods.IgnoreSameMain);
                        }

                        break;
                    }
                case EAddType.Delete:
                    {
                        foreach (KeyValuePair<TradeUnitModel, List<GoodsSettingModel>> item in tradeunit2AppendSubGoods)
                        {
                            RemoveTradeGoods(new List<TradeUnitModel>() { item.Key }, item.Value);
                        }

                        break;
                    }
            }
        }

        private void CoverTradeGoods(List<TradeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // 覆盖方式,先清除商品合约数据
            foreach (TradeUnitModel unit in tradeunitlist)
            {
                // Clears every unit's goods first, then appends the new list and lets the service
                // adjust each unit. With an empty list the units stay empty.
                torsafen.NativeError err = m_ProgramTradeService.ClearTradeGoods(unit);
                if (err != null && err.no != torsafen.NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(String.Format("在策略单元:{0}上清空商品合约链失败，原因:{1}",
                        (unit as UnitNameBaseModel).ShowName, err.note), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }

            // AppendTradeGoods calls SendCodeId itself, so the else branch only covers the empty
            // case.
            if (lsGoods.Count > 0)
            {
                // ignoreMainSame is passed on.
                AppendTradeGoods(tradeunitlist, lsGoods, ignoreMainSame);

                foreach (TradeUnitModel unit in tradeunitlist)
                {
                    // Adjusted after all units received their goods.
                    m_ProgramTradeService.AdjustTradeGoods(unit);
                }
            }
            else
            {
                // Refreshes linked views when the units were only cleared.
                SendCodeId();
            }
        }
        #endregion
    

        #region 方法

        #region 公共函数

        /// <param name="ignoreMainSame">是否忽略相同主商品跳过(不同合约格式方案使用)</param>
        void AppendTradeGoods(List<TradeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // Appends lsGoods to each unit. Errors are reported per unit, algo enable is
            // re-checked per unit, and the algo setting is sent once for all units.
            if (lsGoods.Count == 0) return;

            // Each unit may get its own filtered list.
            foreach (var tradeunit in tradeunitlist)
            {
                // Without ignoreMainSame every unit gets the full list.
                List<GoodsSettingModel> lsins = lsGoods;
                if (ignoreMainSame)
                {
                    // The main goods is the unit's first user-sourced goods.
                    var mainidx = tradeunit.Goods.FindIndex(c => c.Source == eTradeGoodsSource.User);
                    // Falls back to the first new goods when the unit has no user-sourced goods.
                    var mainGoods = (mainidx >= 0) ? tradeunit.Goods[mainidx].GoodsSetting : lsGoods.First();
                    //忽略主商品相同的
                    lsins = lsGoods.Where(c => c == mainGoods || c.DataRangeSetting.DataRange.CheckChange(mainGoods.DataRangeSetting.DataRange, GoodsProperty.EDataRangeCopyFlag.All)).ToList();
                }

                // A unit whose filtered list is empty gets no append call.
                if (lsins.Count < 1) continue;
                // false is passed as is to AppendTradeGoodsItems.
                var err = m_ProgramTradeService.AppendTradeGoodsItems(tradeunit, lsins, false);
                if (err != null && err.no != NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(string.Format("在策略单元:{0}上插入合约失败，原因:{1}", tradeunit.ShowName, err.note), "提示", MessageButton.OK, MessageIcon.Information);
                }

                // Re-checked after the append, whatever its result.
                m_ProgramTradeService.CheckResetAlgoEnable(tradeunit);
            }
            // One call for all units, including those that got nothing.
            m_ProgramTradeService.SetAlgoSetting(tradeunitlist);
            // Refreshes linked views after appending.
            SendCodeId();
        }

        void RemoveTradeGoods(List<TradeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods)
        {
            // Removes every matching goods from every unit.
            foreach (var tradeunit in tradeunitlist)
            {
                foreach (var goods in lsGoods)
                {
                    RemoveTradeGoods(tradeunit, goods);
                }
            }
            // Linked views are refreshed once at the end.
            SendCodeId();
        }

        /// <summary>
        /// FindGoods may return several rows for one setting.
        /// </summary>
        void RemoveTradeGoods(TradeUnitModel tradeunit, GoodsSettingModel setting)
        {
            var tgs = tradeunit.FindGoods(setting);
            foreach (var tg in tgs)
            {
                // Rows whose Source is Formular are skipped; rows of other sources are removed.
                if (tg.Source == eTradeGoodsSource.Formular) continue;

                // Removed by goods ID; errors are shown with the unit's name and the contract
                // code.
                var err = m_ProgramTradeService.RemoveTradeGoods(tradeunit, tg.ID);
                if (err != null && err.no != NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(string.Format("在策略单元:{0}上删除合约:{1}失败，原因:{2}", tradeunit.ShowName, tg.Code, err.note), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }

        }

        #endregion

        #region 工具栏函数

        /// <summary>
        /// 设置数据源
        /// </summary>
        void SetDataSource_Executed()
        {
            // Opens the data-source dialog for the focused loaded unit.
            if (CurrentTradeUnit == null || !CurrentTradeUnit.DataObject.Loaded)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // A new control each time.
            var ucSetting = new SetUnitDataSourceUC();
            var vmSetting = ucSetting.ViewModel;
            // Shows the focused unit's goods settings and every other loaded unit as a target.
            vmSetting.Reset(
                CurrentTradeUnit.DataObject.Goods.Select(c => c.GoodsSetting).ToList(),
                TradeUnits.Where(d => d.DataObject.Loaded && d.DataObject.ID != CurrentTradeUnit.DataObject.ID).Select(e =>e.DataObject).ToList(),
                CurrentTradeUnit.DataObject.ShowName
                );

            // Runs while the dialog is open and applies the selected goods to other ticked loaded
            // units by cover, add or delete.
            vmSetting.TradeUnitSetAction = () =>
            {
                var lsTradeUnits = new List<TradeUnitModel>();
                foreach (var tradeunit in vmSetting.TradeUnitSelects)
                {
                    // Unticked rows are skipped.
                    if (!tradeunit.bSelected) continue;

                    var findNode = TradeUnits.FirstOrDefault(c => c.ID == tradeunit.nID);
                    if (findNode != null) lsTradeUnits.Add(findNode.DataObject);
                }
              
                // Nothing ticked, nothing done.
                if (lsTradeUnits.Count < 1) return;
                // Set once some unit will be changed.
                WorkspaceIsChanged = true;

                //获取选择的商品设置
                var lsgoods = vmSetting.GetSelectGoods();
                // CheckResetNValue and SampleSettingToDataRange(true) run on each setting, in
                // place, before it is applied.
                foreach (var goods in lsgoods)
                {
                    //如果是口令,则检查数据范围主要参数是否越界
                    goods.DataRangeSetting.DataRange.CheckResetNValue();
                    goods.DataRangeSetting.SampleSettingToDataRange(true);
                }
             
                //设置数据范围或覆盖数据源
                switch (vmSetting.AddType)
                {
                    case EAddType.Cover://覆盖
                        CoverTradeGoods(lsTradeUnits, lsgoods);
                        break;
                    case EAddType.Add://追加
                        AppendTradeGoods(lsTradeUnits, lsgoods);
                        break;
                    case EAddType.Delete://删除
                        RemoveTradeGoods(lsTradeUnits, lsgoods);
                        break;
                }
                vmSetting.ResetInfos(lsTradeUnits);
            };

            // The dialog returns the edited goods settings, or null on cancel.
            var lsgs = ServiceLocator.Current.GetInstance<IModuleService>().ShowDataSourceSetting(ucSetting, null, string.Empty);
            // Cleared once the dialog has returned, so the callback cannot run again and the view
            // model no longer holds it.
            vmSetting.TradeUnitSetAction = null;
            // On OK the returned goods always replace the focused unit's goods.
            if (lsgs != null)
            {
                WorkspaceIsChanged = true;
                //如果是口令,则检查数据范围主要参数是否越界
                foreach (var goods in lsgs)
                {
                    // Same range preparation as in the live callback.
                    goods.DataRangeSetting.DataRange.CheckResetNValue();
                    goods.DataRangeSetting.SampleSettingToDataRange(true);
                }
                // Cover, not add, for the focused unit.
                CoverTradeGoods(new List<TradeUnitModel> { CurrentTradeUnit.DataObject }, lsgs);
            }
        }

        /// <summary>
        /// 批量设置数据源
        /// </summary>
        void BatchSetDataSource_Executed()
        {
            // Only user-sourced selected goods of loaded units count. The first such unit is the
            // template, and its user-sourced goods settings are applied to the units ticked in the
            // dialog.
            var selectgoodsInfos = ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.TradeUnit.Loaded).ToList();
            if (selectgoodsInfos.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            //先排序,以和下面一致
            var firstUnit = selectgoodsInfos.First();
            // Sorts the template's selected goods IDs in place.
            firstUnit.SelectedGoodsIDList.Sort();

            // Every other loaded unit is offered, not just the selected ones.
            var lsOtherTradeUnits = TradeUnits.Where(c => c.DataObject.Loaded && c.DataObject.ID != firstUnit.TradeUnit.ID).Select(c => c.DataObject).ToList();
            if (lsOtherTradeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可批量操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var lsTradeUnitItems = new List<TradeUnitIDNamePair>(lsOtherTradeUnits.Count);
            // Each row shows the unit's ShowName and its goods-and-term list joined by commas,
            // unticked.
            lsTradeUnitItems.AddRange(lsOtherTradeUnits.Select(tradeunit => new TradeUnitIDNamePair(tradeunit.ID, tradeunit.ShowName, string.Join(",", tradeunit.GetGoodsAndTerms()), false)));

            var _ApplyToTradeUnitsUC = new ApplyToTradeUnitsUC();
            var _ApplyToTradeUnitsVM = _ApplyToTradeUnitsUC.ViewModel;
            // false is passed to Reset as is.
            _ApplyToTradeUnitsVM.Reset(lsTradeUnitItems, false);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(_ApplyToTradeUnitsUC, new FormOptions("批量应用", _ApplyToTradeUnitsUC.Size)) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // Units ticked in the dialog, looked up by ID.
            var lsTradeUnits = new List<TradeUnitModel>();
            foreach (var tradeunit in _ApplyToTradeUnitsVM.TradeUnits)
            {
                if (!tradeunit.bSelected) continue;
                var findNode = TradeUnits.FirstOrDefault(c => c.ID == tradeunit.nID);
                if (findNode != null) lsTradeUnits.Add(findNode.DataObject);
            }

            // Nothing ticked.
            if (lsTradeUnits.Count < 1) return;
            WorkspaceIsChanged = true;

            //根据选择的商品进行设置
            var lsgoods = firstUnit.ReadAllGoodsSettings().Where(c => c.Source == eTradeGoodsSource.User).ToList();
            // Applies the template's user goods by the chosen mode.
            switch (_ApplyToTradeUnitsVM.AddType)
            {
                case EAddType.Cover://覆盖
                    CoverTradeGoods(lsTradeUnits, lsgoods);
                    break;
                case EAddType.Add://追加
                    AppendTradeGoods(lsTradeUnits, lsgoods);
                    break;
                case EAddType.Delete://删除
                    RemoveTradeGoods(lsTradeUnits, lsgoods);
                    break;
            }
        }

        /// <summary>
        /// 根据主合约的数据范围同步子合约
        /// </summary>
        void SyncByMainRange_Executed()
        {
            // All selected goods rows of loaded units, of any source.
            var selectgoodsInfos = ReadTradeUnitSelectedGoods(false, false, false).Where(c => c.TradeUnit.Loaded).ToList();
            if (selectgoodsInfos.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Asks before changing any range.
            if (MessageBoxService.ShowMessage("确定要将选中子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }

            // The service does the syncing for every selected row.
            m_ProgramTradeService.SyncByMainRange(selectgoodsInfos);
            WorkspaceIsChanged = true;
        }

        /// <summary>
        /// 切换商品
        /// </summary>
        void SwitchGoods_Executed()
        {
            //获取操作的数据源节点
            var selectgoodsInfos = ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.TradeUnit.Loaded).ToList();
            // Only user-sourced rows can be switched.
            if (selectgoodsInfos.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源(公式产生的数据源不可修改)！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The picker calls back with its selection, and the callback uses the rows captured
            // when the command ran.
            Action<object, InsertedEventArgs> func = (obj, e) =>
            {
                if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
                {
                    // Only the first picked item is used.
                    m_ProgramTradeService.SwitchGoods(selectgoodsInfos, e.InsertGoodsItems[0].CodeID);
                }
             
            };
            // Goods and categories can be picked.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods | ESearchType.Category, func);
        }

        /// <summary>
        /// 删除数据源
        /// </summary>
        void DeleteDataSource_Executed()
        {
            // Collects goods rows of loaded units that were not produced by a formula.
            var lsAllTradeUnitGoods = new List<KeyValuePair<TradeUnitModel, int>>();
            foreach (var node in SelectedTradeUnits)
            {
                // Header rows (GoodsID below zero) and formula rows are skipped.
                if (node.GoodsID >= 0 && node.DataObject.Loaded && node.Source != eTradeGoodsSource.Formular)
                {
                    lsAllTradeUnitGoods.Add(new KeyValuePair<TradeUnitModel, int>(node.DataObject, node.GoodsID));
                }
            }

            // Nothing removable was selected.
            if (lsAllTradeUnitGoods.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择有效的数据源删除(公式产生的数据源不能删除)");
                return;
            }

            // One confirmation for all rows.
            if (MessageBoxService.ShowMessage("确定要删除选中的数据源？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
            {
                foreach (var tradeUnitgoods in lsAllTradeUnitGoods)
                {
                    // Each (unit, goods ID) pair is removed separately; the service's result is
                    // not checked here.
                    m_ProgramTradeService.RemoveTradeGoods(tradeUnitgoods.Key, tradeUnitgoods.Value);
                }
                WorkspaceIsChanged = true;
            }

        }


        /// <summary>
        /// 一键策略
        /// </summary>
        void BatchNewTradeUnit_Executed()
        {
            // Opens the create dialog and passes the result to BatchNewUnits.
            var lsAllFileNames = m_ProgramTradeService.GetAllTradeUnitFileNames();
            // The user's last answer to the name-clash prompt, captured by the OK handler.
            var sPrompt = default(EBatchNewUnitPromptResult);

            var uc = new CreateTradeUnitUC();
            var vm = uc.ViewModel;
            // true is passed to Reset as is.
            vm.Reset(true);
            // Validates the group prefix and the formula list. If the planned names clash with
            // existing file names it asks how to handle them, and choosing Change keeps the dialog
            // open.
            vm.OkAction = (x) =>
            {
                if (!string.IsNullOrEmpty(vm.StrPreFix) && !NormalCommon.IsValidCode(vm.StrPreFix))
                {
                    MessageBoxService.ShowMessage("策略单元组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }
                // Adding formulas requires at least one formula.
                if (vm.EnableAddFormula && vm.TacticsOnCreateUnitViewModel.Tactics.Count < 1)
                {
                    MessageBoxService.ShowMessage("选择添加公式后，请最少添加一个公式", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }

                // Reset on every OK press, so a choice from an earlier press does not carry over
                // once names no longer clash.
                sPrompt = default(EBatchNewUnitPromptResult);
                // The names are compared with the file names read before the dialog opened.
                if (vm.IsBatchNewUnitHaveSameName(lsAllFileNames))
                {
                    // The control asks the user and returns the choice.
                    sPrompt = uc.GetPromptResult();
                    if (sPrompt == EBatchNewUnitPromptResult.Change)
                    {
                        x.Cancel = true;
                    }
                }
            };
            var options = new FormOptions("策略交易--新建策略单元")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            // Cancel creates nothing.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, options) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // BatchNewUnits is async and its task is not awaited, so the command returns while
            // units are still being created.
            BatchNewUnits(vm,sPrompt);
        }
        #endregion

        #endregion
    

        /// <summary>
        /// Creates units on a worker thread, by plates or by goods, with or without formulas; with
        /// EnableSplitUnit on, one set per formula. Without plates or goods a single empty unit is
        /// made, or one per formula when split. htAllNameUnits, read before the task, lets the
        /// helpers spot existing names.
        /// </summary>
        public async Task BatchNewUnits(CreateTradeUnitViewModel _ViewModel, EBatchNewUnitPromptResult sPrompt)
        {
            // Set before any unit exists.
            WorkspaceIsChanged = true;
            // A snapshot of open units by file name.
            var htAllNameUnits = ReadAllDtTreeUnits(false);
            // Shared by the branches that make a single unit; the helpers build their own.
            var tradeUnitProgressInfo = new TradeUnitProgressInfo()
            {
                ProcName = "正在创建策略单元",
                Current = 1,
                Total = 1,
            };
            // Shows the text in the status bar before the work starts; does nothing without a
            // view.
            View?.ShowBarStatus(tradeUnitProgressInfo.ProcName);
            // The work runs on the thread pool.
            await Task.Run(() =>
                {
                    // Plate creation.
                    if (_ViewModel.EnablePlateCreate)
                    {
                        // Plates chosen in the dialog.
                        var listNewPlate = _ViewModel.GetPlates();
                        // Without formulas.
                        if (!_ViewModel.EnableAddFormula)
                        {
                            // No plates: one empty unit.
                            if (listNewPlate.Count < 1)
                            {
                                string unit_name = String.Empty;
                                if (String.IsNullOrEmpty(_ViewModel.StrPreFix))
                                {
                                    unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                }
                                else
                                {
                                    unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(_ViewModel.StrPreFix);
                                }

                                // With no prefix the service picks a default name, otherwise a
                                // name within the prefix group; GroupName is set on the returned
                                // unit.
                                this.m_ProgramTradeService.CreateTradeUnit(_ViewModel.StrPreFix, unit_name).GroupName = _ViewModel.StrPreFix;
                                // The single progress object, Current 1 of 1, is pushed once the
                                // unit exists.
                                PushProgressInfo(tradeUnitProgressInfo);
                                return;
                            }

                            // One unit per plate or one merged unit, per NewUnitFlag.
                            BatchNewUnitWithPlate(_ViewModel.StrPreFix, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag);
                        }
                        else
                        {
                            // Formulas chosen in the dialog.
                            var lsNewTactics = _ViewModel.GetTactics();
                            // Not split: all formulas go into each unit.
                            if (!_ViewModel.EnableSplitUnit)
                            {
                                string groupName = _ViewModel.StrPreFix;
                                // An unedited prefix is replaced by a group built from the list of
                                // formula codes.
                                if (!_ViewModel.CustEditedPreFix)
                                {
                                    // Built from every formula code together.
                                    groupName = TradeUnitModel.GetUnitNameByTactics(lsNewTactics.Select(c => c.Master.Code).ToList());
                                }

                                if (listNewPlate.Count < 1)
                                {
                                    string unit_name = String.Empty;
                                    if (String.IsNullOrEmpty(groupName))
                                    {
                                        unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                    }
                                    else
                                    {
                                        unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(groupName);
                                    }

                                    var newUnit = this.m_ProgramTradeService.CreateTradeUnit(groupName, unit_name);
                                    newUnit.GroupName = groupName;
                                    this.m_ProgramTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                                    PushProgressInfo(tradeUnitProgressInfo);
                                    return;
                                }
                                else
                                {
                                    // The plate helper adds the same formula list to each new
                                    // unit.
                                    BatchNewUnitWithPlate(groupName, listNewPlate, htAllNameUnits , sPrompt, _ViewModel.NewUnitFlag, lsNewTactics);
                                }
                            }
                            else
                            {
                                // Split: one pass per formula. Each pass uses the formula's own
                                // code as the group unless the prefix was edited, so with an
                                // edited prefix several formulas share one group.
                                foreach (var tactic in lsNewTactics)
                                {
                                    string groupName = _ViewModel.StrPreFix;
                                    // An unedited prefix is replaced by this formula's code.
                                    if (!_ViewModel.CustEditedPreFix)
                                    {
                                        groupName = tactic.Master.Code;
                                    }
                                    // No plates: one empty unit per formula.
                                    if (listNewPlate.Count < 1)
                                    {
                                        string unit_name = String.Empty;
                                        if (String.IsNullOrEmpty(groupName))
                                        {
                                            unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                        }
                                        else
                                        {
                                            unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(groupName);
                                        }

                                        var newUnit = this.m_ProgramTradeService.CreateTradeUnit(groupName, unit_name);
                                        newUnit.GroupName = groupName;
                                        this.m_ProgramTradeService.AppendTradeFormular(newUnit, tactic);
                                        PushProgressInfo(tradeUnitProgressInfo);
                                    }
                                    else
                                    {
                                        // Plate helper with a one-formula list.
                                        BatchNewUnitWithPlate(groupName, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, new List<CTacticSetting>{tactic});
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Goods branch, mirroring the plate branch.
                        var lsNewGoods = _ViewModel.GetGoods();
                        if (!_ViewModel.EnableAddFormula)
                        {
                            if (lsNewGoods.Count < 1)
                            {
                                string unit_name = String.Empty;
                                if (String.IsNullOrEmpty(_ViewModel.StrPreFix))
                                {
                                    unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                }
                                else
                                {
                                    unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(_ViewModel.StrPreFix);
                                }

                                this.m_ProgramTradeService.CreateTradeUnit(_ViewModel.StrPreFix, unit_name).GroupName = _ViewModel.StrPreFix;
                                PushProgressInfo(tradeUnitProgressInfo);
                                return;
                            }

                            // One unit per goods or one merged unit, per NewUnitFlag.
                            BatchNewUnitGoods(_ViewModel.StrPreFix, lsNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag);
                        }
                        else
                        {
                            // Formulas chosen in the dialog.
                            var lsNewTactics = _ViewModel.GetTactics();
                            if (!_ViewModel.EnableSplitUnit)
                            {
                                string groupName = _ViewModel.StrPreFix;
                                if (!_ViewModel.CustEditedPreFix)
                                {
                                    groupName = TradeUnitModel.GetUnitNameByTactics(lsNewTactics.Select(c=>c.Master.Code).ToList());
                                }

                                if (lsNewGoods.Count < 1)
                                {
                                    string unit_name = String.Empty;
                                    if (String.IsNullOrEmpty(groupName))
                                    {
                                        unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                    }
                                    else
                                    {
                                        unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(groupName);
                                    }

                                    TradeUnitModel temUnit = this.m_ProgramTradeService.CreateTradeUnit(groupName, unit_name);
                                    temUnit.GroupName = groupName;
                                    this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                                    PushProgressInfo(tradeUnitProgressInfo);
                                    return;
                                }
                                else
                                {
                                    // All formulas go into each new unit.
                                    BatchNewUnitGoods(groupName, lsNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, lsNewTactics);
                                }
                            }
                            else
                            {
                                // One pass per formula, as in the plate branch.
                                foreach (var tactic in lsNewTactics)
                                {
                                    string groupName = _ViewModel.StrPreFix;
                                    if (!_ViewModel.CustEditedPreFix)
                                    {
                                        groupName = tactic.Master.Code;
                                    }
                                    if (lsNewGoods.Count < 1)
                                    {
                                        string unit_name = String.Empty;
                                        if (String.IsNullOrEmpty(groupName))
                                        {
                                            unit_name = this.m_ProgramTradeService.NewTradeUnitName();
                                        }
                                        else
                                        {
                                            unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(groupName);
                                        }

                                        var temUnit = this.m_ProgramTradeService.CreateTradeUnit(groupName, unit_name);
                                        temUnit.GroupName = groupName;
                                        this.m_ProgramTradeService.AppendTradeFormular(temUnit, tactic);
                                        PushProgressInfo(tradeUnitProgressInfo);
                                    }
                                    else
                                    {
                                        // Goods helper with a one-formula list.
                                        BatchNewUnitGoods(groupName, lsNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, new List<CTacticSetting>{tactic});
                                    }
                                }
                            }
                        }
                    }
                }
            );
        }
        
        /// <summary>
        /// BatchUnit makes one unit per goods, named from the goods code and its term description
        /// joined with "_"; otherwise one unit holds all goods and takes its name from the first.
        /// Example: goods code rb with term text 1min gives unit name rb_1min in the prefix group.
        /// </summary>
        private void BatchNewUnitGoods(string strPreFix, List<GoodsSettingModel> lsNewGoods, Dictionary<String, TradeTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics = null)
        {
            // One unit per goods.
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                // Its own progress object, counting goods from 0.
                var tradeUnitProgressInfo = new TradeUnitProgressInfo()
                {
                    ProcName = "正在创建策略单元",
                    Current = 0,
                    Total = lsNewGoods.Count,
                };

                foreach (var goods in lsNewGoods)
                {
                    // The intended group and name are built first to check for a clash.
                    UnitNameBaseModel temNameModel =new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", goods.DataRangeSetting.DataRange.GoodsKey.Goods, goods.DataRangeSetting.DataRange.TermDescEx));
                    // On a clash, Ignore skips the goods but still counts progress, and Recover
                    // removes the old unit and forgets its name before creating a new one. Any
                    // other answer goes on and creates a unit beside the old one, with the service
                    // choosing its final name.
                    if (htAllNameUnits.ContainsKey(temNameModel.FileName))
                    {
                        // Skipped goods still step the progress, so Current reaches Total.
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            tradeUnitProgressInfo.Current += 1;
                            PushProgressInfo(tradeUnitProgressInfo);
                            continue;
                        }
                        else if(sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            // The removed unit's name is also dropped from the map so later goods
                            // don't see it.
                            this.m_ProgramTradeService.RemoveTradeUnit(htAllNameUnits[temNameModel.FileName].DataObject);
                            htAllNameUnits.Remove(temNameModel.FileName);
                        }
                    }
                    
                    // The service turns the wanted name into the final one for the group.
                    var unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(temNameModel.GroupName, temNameModel.UnitName);
                   
                    // Created with the final name, then GroupName is set.
                    var temUnit = this.m_ProgramTradeService.CreateTradeUnit(temNameModel.GroupName, unit_name);
                    temUnit.GroupName = temNameModel.GroupName;
                    // Goods are appended before formulas, and a goods error is shown after the
                    // formulas were added, so the unit still exists with its formulas.
                    var nativeError = this.m_ProgramTradeService.AppendTradeGoodsItems(temUnit, new List<GoodsSettingModel>(){goods}, false);
                    // Formulas are added only when some are given.
                    if (lsNewTactics != null && lsNewTactics.Count>0)
                    { 
                        this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                    }
                    
                    // Error text names the unit and the goods code.
                    if (nativeError != null && nativeError.no != NativeErrCode.EN_OK) { 
                        ClientMessage.ShowMessage("提示",
                            ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("在策略单元:{0}上插入合约:{1}失败，原因:{2}", temUnit.ShowName, goods.DataRangeSetting.DataRange.GoodsKey.Goods, nativeError.note));
                    }
                    
                    tradeUnitProgressInfo.Current += 1;
                    PushProgressInfo(tradeUnitProgressInfo);
                }
            }
            else
            {
                //合并到同一个
                var first = lsNewGoods.FirstOrDefault();
                // An empty goods list creates nothing and pushes no progress.
                if (first == null)
                {
                    return ;
                }
                // The merged case reports a single step.
                var tradeUnitProgressInfo = new TradeUnitProgressInfo()
                {
                    ProcName = "正在创建策略单元",
                    Current = 1,
                    Total = 1
                };
                // Named after the first goods only.
                UnitNameBaseModel temNameModel =new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", first.DataRangeSetting.DataRange.GoodsKey.Goods, first.DataRangeSetting.DataRange.TermDescEx));
                if (htAllNameUnits.ContainsKey(temNameModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(tradeUnitProgressInfo);
                        return;
                    }
                    else if(sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        this.m_ProgramTradeService.RemoveTradeUnit(htAllNameUnits[temNameModel.FileName].DataObject);
                        htAllNameUnits.Remove(temNameModel.FileName);
                    }
                }
                var unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(temNameModel.GroupName, temNameModel.UnitName);
                    
                var temUnit = this.m_ProgramTradeService.CreateTradeUnit(temNameModel.GroupName, unit_name);
                temUnit.GroupName = temNameModel.GroupName;
                // A new list of all goods is passed in one call.
                var nativeError = this.m_ProgramTradeService.AppendTradeGoodsItems(temUnit, new List<GoodsSettingModel>(lsNewGoods), false);
                if (lsNewTactics != null && lsNewTactics.Count>0)
                {
                    this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                }
                if (nativeError != null && nativeError.no != NativeErrCode.EN_OK) { 
                    ClientMessage.ShowMessage("提示",
                        ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("在策略单元:{0}上插入合约:{1}失败，原因:{2}", temUnit.ShowName, first.DataRangeSetting.DataRange.GoodsKey.Goods, nativeError.note));
                }
                
                PushProgressInfo(tradeUnitProgressInfo);
            }
        }
        
        /// <summary>
        /// Plate version: a unit is named with the plate's GoodsCode. In merged mode all plates'
        /// goods go into one unit named after the first plate. Clashes are handled as in
        /// BatchNewUnitGoods.
        /// </summary>
        private void BatchNewUnitWithPlate(string strPreFix, List<PlateModel> listNewPlate, Dictionary<String, TradeTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics = null)
        {
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                var tradeUnitProgressInfo = new TradeUnitProgressInfo()
                {
                    ProcName = "正在创建策略单元",
                    Current = 0,
                    Total = listNewPlate.Count,
                };

                foreach (var plateModel in listNewPlate)
                {
                    // The plate's GoodsCode is the unit name within the prefix group.
                    UnitNameBaseModel temNameModel =new UnitNameBaseModel(strPreFix, plateModel.GoodsCode);
                    if (htAllNameUnits.ContainsKey(temNameModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            tradeUnitProgressInfo.Current += 1;
                            PushProgressInfo(tradeUnitProgressInfo);
                            continue;
                        }
                        else if(sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            this.m_ProgramTradeService.RemoveTradeUnit(htAllNameUnits[temNameModel.FileName].DataObject);
                            htAllNameUnits.Remove(temNameModel.FileName);
                        }
                    }
                    
                    var unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(temNameModel.GroupName, temNameModel.UnitName);
                    
                    var temUnit = this.m_ProgramTradeService.CreateTradeUnit(temNameModel.GroupName, unit_name);
                    temUnit.GroupName = temNameModel.GroupName;
                    // The plate's whole goods list in one call.
                    var nativeError = this.m_ProgramTradeService.AppendTradeGoodsItems(temUnit, plateModel.GoodsSettingList, false);
                    if (lsNewTactics != null && lsNewTactics.Count>0)
                    {
                        this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                    }
                    if (nativeError != null && nativeError.no != NativeErrCode.EN_OK) { 
                        ClientMessage.ShowMessage("提示",
                            ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("在策略单元:{0}上插入板块合约:{1}失败，原因:{2}", temUnit.ShowName, plateModel.ReadGoodsDesc(), nativeError.note));
                    }
                    
                    tradeUnitProgressInfo.Current += 1;
                    PushProgressInfo(tradeUnitProgressInfo);
                }
            }
            else
            {
                //合并到同一个
                var first = listNewPlate.FirstOrDefault();
                if (first == null)
                {
                    return ;
                }
                var tradeUnitProgressInfo = new TradeUnitProgressInfo()
                {
                    ProcName = "正在创建策略单元",
                    Current = 1,
                    Total = 1
                };
                // Named after the first plate.
                UnitNameBaseModel temNameModel =new UnitNameBaseModel(strPreFix, first.GoodsCode);
                if (htAllNameUnits.ContainsKey(temNameModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(tradeUnitProgressInfo);
                        return;
                    }
                    else if(sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        this.m_ProgramTradeService.RemoveTradeUnit(htAllNameUnits[temNameModel.FileName].DataObject);
                        htAllNameUnits.Remove(temNameModel.FileName);
                    }
                }
                var unit_name = this.m_ProgramTradeService.NewTradeUnitNameWithGroup(temNameModel.GroupName, temNameModel.UnitName);
                    
                var temUnit = this.m_ProgramTradeService.CreateTradeUnit(temNameModel.GroupName, unit_name);
                temUnit.GroupName = temNameModel.GroupName;

                // The capacity of 50 per plate is only a pre-allocation; larger plates still fit.
                var lsAllGoodsSetting = new List<GoodsSettingModel>(listNewPlate.Count * 50);

                // Every plate's goods, in plate order.
                foreach (var plate in listNewPlate)
                {
                    lsAllGoodsSetting.AddRange(plate.GoodsSettingList);
                }

                // One append for all plates.
                var nativeError = this.m_ProgramTradeService.AppendTradeGoodsItems(temUnit, lsAllGoodsSetting, false);
                //策略数据
                if (lsNewTactics != null && lsNewTactics.Count>0)
                {
                    this.m_ProgramTradeService.AppendTradeFormulaItems(temUnit, lsNewTactics);
                }
                if (nativeError != null && nativeError.no != NativeErrCode.EN_OK) { 
                    ClientMessage.ShowMessage("提示",
                        ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("在策略单元:{0}上叠加插入板块合约:{1}失败，原因:{2}", temUnit.ShowName, first.ReadGoodsDesc(), nativeError.note));
                }
                
                PushProgressInfo(tradeUnitProgressInfo);
            }
        }

        /// <summary>
        ///     克隆策略单元
        /// </summary>
        private void CloneTradeUnit_Executed()
        {
            // Copies every distinct selected loaded unit into the group typed in the dialog,
            // optionally swapping the main goods, and loads the copies with one shared load task.
            var selectUnits = ReadSelectedTradeUnit(false).Where(c => c.Loaded).ToList();

            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示",
                    MessageButton.OK, MessageIcon.Information);

                return;
            }

            // Existing file names, read before the dialog.
            var lsNames = m_ProgramTradeService.GetAllTradeUnitFileNames();
            // A new control each time.
            var uc = new CloneRenameUC();
            var model = uc.ViewModel;

            // The group of the currently focused unit is offered as the default, even if it is not
            // among the selected units; with no unit focused the default is empty.
            model.FixStr = CurrentTradeUnit?.DataObject.GroupName;

            //自定数据检查方法
            uc.CheckFunc = () =>
            {
                // Returning false keeps the dialog open.
                if (string.IsNullOrWhiteSpace(model.FixStr))
                {
                    MessageBoxService.ShowMessage("请输入克隆后的组名！", "提示",
                        MessageButton.OK, MessageIcon.Information);

                    return false;
                }

                if (!NormalCommon.IsValidCode(model.FixStr))
                {
                    MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示",
                        MessageButton.OK, MessageIcon.Information);

                    return false;
                }

                // Swapping the main goods needs a goods chosen and shown.
                if (model.EnableChangeMainGoods)
                {
                    if (model.MainGoods == null || string.IsNullOrEmpty(model.StrMainGoods))
                    {
                        MessageBoxService.ShowMessage("选择了修改主商品，请设置修改后的主商品", "提示",
                            MessageButton.OK, MessageIcon.Information);

                        return false;
                    }
                }

                // A copy of the names, so planned names can be added without changing lsNames.
                var lsTem = new List<string>(lsNames);

                // Simulates all clones. Each new file name must be unique among existing and
                // already planned names, so two selected units with the same unit name in
                // different groups clash in the target group.
                foreach (var unit in selectUnits)
                {
                    // The file name the clone would get in the new group.
                    var name = unit.GetFileNameWithNewGroup(model.FixStr);

                    // A clash with an existing or planned name.
                    if (lsTem.Contains(name))
                    {
                        MessageBoxService.ShowMessage(
                            string.Format("克隆单元名称{0}重复，请修改组名后再试", name), "提示", MessageButton.OK,
                            MessageIcon.Information);

                        return false;
                    }

                    // Later clones are checked against this one.
                    lsTem.Add(name);
                }

                return true;
            };

            // The dialog runs the check before closing with OK.
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            var dr = moduleService.DialogUserControl(uc,
                new FormOptions("克隆策略单元", uc.Size, true));

            if (dr != DialogResult.OK)
            {
                return;
            }

            // Stays null unless the main goods is swapped.
            GoodsSettingModel mainGoodsSetting = null;
            // The replacement setting is built once from defaults, named from the code lookup, and
            // used as a template for every clone.
            if (model.EnableChangeMainGoods)
            {
                //根据主合约，构建一个主合约的GoodsSettingModel
                mainGoodsSetting =
                    Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>()
                        .GetGoodsSettingModelFromDefault(model.MainGoods);
                // Receives the code description from the lookup by ref.
                string str_des = String.Empty;
                mainGoodsSetting.GoodsName =
                    GoodsPropertyService.Instance.GetCodeNameByCodeID(model.MainGoods, ref str_des);
            }

            // One task for every clone.
            var loadTask = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();

            foreach (var unit in selectUnits)
            {
                // The copy is made by the TradeUnitModel constructor with false as its second
                // argument.
                var newModel = new TradeUnitModel(unit, false);

                // Every clone goes into the typed group.
                newModel.GroupName = model.FixStr;
                //如果修改主合约的话，那么先检查
                if (model.EnableChangeMainGoods)
                {
                    // A clone without goods gets the new main goods added. One whose first goods
                    // differs gets a new setting whose data range is the old one with the key
                    // swapped, so terms and range carry over. A clone whose first goods already is
                    // the new main is unchanged.
                    var firstGoods = newModel.Goods.FirstOrDefault();
                    //第一个不存在
                    if (firstGoods == null)
                    {
                        // Added as a new TradeGoodsModel built from the template.
                        newModel.Goods.Add(new TradeGoodsModel(mainGoodsSetting));
                    }
                    else if (!firstGoods.GoodsSetting.GoodsKey.Equals(model.MainGoods))
                    {
                        //不相等的时候
                        var mainRangeSetting = mainGoodsSetting.DataRangeSetting;
                        // The clone's own range setting is edited here.
                        var firstRangeSetting = firstGoods.GoodsSetting.DataRangeSetting;

                        // Only the key in the range changes.
                        firstRangeSetting.DataRange.GoodsKey = new GoodsKey(model.MainGoods);
                        // The template's range is swapped for the edited range to build the new
                        // setting.
                        mainGoodsSetting.DataRangeSetting = firstRangeSetting;
                        // The new setting is built from the template while it holds the clone's
                        // range.
                        firstGoods.GoodsSetting = new GoodsSettingModel(mainGoodsSetting);
                        // Put back, so the template is unchanged for the next clone.
                        mainGoodsSetting.DataRangeSetting = mainRangeSetting;
                    }
                }

                // true is passed as the third argument only here, for clones.
                m_ProgramTradeService.LoadTradeUnit(newModel, loadTask, true);
                WorkspaceIsChanged = true;
            }

            // All clones load together after the loop.
            loadTask.Run();
        }

        /// <summary>
        ///     删除策略单元
        /// </summary>
        private void CloseTradeUnit_Executed()
        {
            // Distinct selected loaded units.
            var selectUnits =ReadSelectedTradeUnit(false).Where(c=>c.Loaded).ToList();

            // One confirmation; nothing is asked when no loaded unit is selected.
            if (selectUnits.Count > 0 && (MessageBoxService.ShowMessage("确定要删除选中的策略单元？", "确认删除",
                MessageButton.OKCancel, MessageIcon.Question)) == MessageResult.OK)
            {
                foreach (var unit in selectUnits)
                {
                    // Each unit is removed through the service.
                    this.m_ProgramTradeService.RemoveTradeUnit(unit);
                }

                WorkspaceIsChanged = true;
                // The remaining units' order is renumbered after the removals.
                m_ProgramTradeService.ResetSeq();
            }
        }

        /// <summary>
        ///     导出策略单元
        /// </summary>
        private void ExportTradeUnit_Executed()
        {
            // ExportUnits keeps only loaded units and does nothing if none remain.
            ExportUnits(ReadSelectedTradeUnit(false),"导出策略单元");
        }

        /// <summary>
        ///     导入策略单元: 读入所选文件, 可统一改组名; 与已有单元重名时经确认后覆盖.
        /// </summary>
        private void ImportTradeUnit_Executed()
        {
            // The dialog reads each chosen XML file through the callback below.
            var uc = new ImportRenameUC();
            var viewModel = uc.ViewModel;
            // Renames old-format units from OldName as LoadTradeUnits does.
            viewModel.Init(path =>
            {
                // The null check covers a file from which no unit was read.
                var unit = BriviVik.Common.XmlSerialize.Deserialize<TradeUnitModel>(path, "TradeUnit", true);
                // Units with an OldName but no UnitName get their names rebuilt.
                if (unit != null && String.IsNullOrEmpty(unit.UnitName) && !String.IsNullOrEmpty(unit.OldName))
                {
                    unit.ResetNamesWithFileNameAndOldGroup(unit.OldName);
                }
                return unit;
            }, "策略单元文件(*.xml)|*.xml");
            // Read once before the dialog, so units opened meanwhile are not seen by the name
            // checks.
            var htAllNameUnits = ReadAllDtTreeUnits();
            // Rekeys the chosen units by final file name, asks before overwriting open units with
            // the same name, and replaces the dialog's list with the rekeyed one.
            uc.CheckOkFunc = () =>
            {
                // No file chosen.
                if (viewModel.DtUnits.Count < 1)
                {
                    MessageBoxService.ShowMessage("请选择要导入的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                // The group name is checked only when EnableFix is on.
                if (viewModel.EnableFix && !NormalCommon.IsValidCode(viewModel.FixStr, false))
                {
                    MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                // Keyed by the final file names; of two files with the same new name the later one wins.
                var htNewUnits = new Dictionary<string, object>();
                foreach (var item in viewModel.DtUnits)
                {
                    // Values are the units the callback read.
                    var unit = (TradeUnitModel)item.Value;
                    // The key is the file name with the new group when EnableFix is on, otherwise
                    // the dialog's original key.
                    htNewUnits[viewModel.EnableFix ? unit.GetFileNameWithNewGroup(viewModel.FixStr) : item.Key] = unit;
                }
                // Names matching an open unit are listed in one confirmation; Cancel returns to
                // the dialog to choose other names.
                var lsExitKeys = htNewUnits.Keys.Where(htAllNameUnits.ContainsKey).ToList();
                // Confirming means those open units are replaced below.
                if (lsExitKeys.Count > 0 && MessageBoxService.ShowMessage($"存在重名单元:{string.Join(",", lsExitKeys)}, [确认] 则覆盖这些单元, [取消] 可重新选择命名方式",
                    "确认覆盖", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                {
                    return false;
                }
                // The dialog's list is replaced by the rekeyed map.
                viewModel.DtUnits = htNewUnits;
                return true;
            };
            // Cancel imports nothing.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("批量导入命名", uc.Size, true)) != DialogResult.OK)
            {
                return;
            }
            // One task for all imports.
            var loadTask = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            // Keys are the final file names after CheckOkFunc.
            foreach (var item in viewModel.DtUnits)
            {
                var unit = (TradeUnitModel)item.Value;
                // With EnableFix only GroupName is set; otherwise the names are rebuilt from the
                // key.
                if (viewModel.EnableFix)
                {
                    unit.GroupName = viewModel.FixStr;
                }
                else
                {
                    // The key is the file name, and the unit's group and name are rebuilt from it.
                    unit.ResetNamesWithFileNameAndOldGroup(item.Key);
                }
                // An open unit with the same file name is removed before the import is loaded.
                if (htAllNameUnits.TryGetValue(item.Key, out TradeTreeUnitModel oldUnit))
                {
                    m_ProgramTradeService.RemoveTradeUnit(oldUnit.DataObject);
                }
                // Queued on the shared task.
                m_ProgramTradeService.LoadTradeUnit(unit, loadTask);
                WorkspaceIsChanged = true;
            }
            // All imports load together.
            loadTask.Run();
        }
    

        #region 菜单命令

        /// <summary>
        /// 导出所有策略单元
        /// </summary>
        private void ExportAllTradeUnit_Executed()
        {
            // Every top-level unit; ExportUnits then drops those not loaded.
            var units = this.TradeUnits.Select(c => c.DataObject).ToList();
            ExportUnits(units, "导出所有策略单元");
        }

        /// <summary>
        /// 上移下移策略单元
        /// </summary>
        private void AdjustTradeUnit_Executed()
        {
            // NeedClearSorting is false while the reorder dialog is open and then holds the
            // dialog's ResultOK.
            NeedClearSorting = false;
            // The reorder view model comes from the service locator.
            var viewModel = ServiceLocator.Current.GetInstance<AdjustTradeUnitSeqViewModel>();
            // Initialised with the live TradeUnits collection.
            viewModel.Init(this.TradeUnits);

            var control = new Views.SettingSubItems.AdjustTradeUnitSeqUC { ViewModel = viewModel };
            var dialogOptions = new FormOptions("策略单元---上移下移", control.Size);

            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(control, dialogOptions);

            // True only when the dialog ended with ResultOK.
            NeedClearSorting = viewModel.ResultOK;
        }

        /// <summary>
        /// 批量设置
        /// </summary>
        private void BatchSetting_Executed()
        {
            // Selected goods rows of loaded units, grouped by unit.
            var selUnits = ReadTradeUnitSelectedGoods(false).Where(c => c.TradeUnit.Loaded).ToList();
            if (selUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The dialog starts from the first selected unit's first goods setting and its program
            // trade setting.
            var unitSetting = selUnits[0].ReadFirstGoodsSetting();
            var control = new BatchSettingUC();
            var viewModel = control.ViewModel;
            // Only the first unit's settings seed the dialog.
            viewModel.Init(unitSetting, selUnits[0].TradeUnit.ProgramTradeSetting);
            // Applies an algo template to every selected row while the dialog is open.
            viewModel.AlgoSettingAction = () =>
            {
                WorkspaceIsChanged = true;
                m_ProgramTradeService.SetAlgoTemplateSetting(selUnits, viewModel.AlgoSetting.Template);
            };
            var option = new FormOptions("策略交易--策略单元设置")
            {
                Owner = null,
                FormSize = control.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            // Cancel leaves the rows as they are, except for algo templates already applied.
            var dlgResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(control, option);
            if (dlgResult != DialogResult.OK)
                return;

            // Set once OK was pressed.
            WorkspaceIsChanged = true;

            // Runs only when the term part is enabled for batch change.
            if (viewModel.EnableBatchSettingModel.EnableTerm)
                viewModel.DataRangeSetting.DataRange.CheckResetNValue();

            // Runs only when the range part is enabled.
            if (viewModel.EnableBatchSettingModel.EnableRange)
            {
                // Converts the sample settings into the dialog's shared data range.
                viewModel.DataRangeSetting.SampleSettingToDataRange();  //样本区间转数据区间
            }

            // Selected sources are split by origin. User sources go to tradeSetting and all
            // others (formula sources) go to notTradeSetting, because each group is applied with a different
            // OnlyTrade flag. A unit whose goods are all of one kind adds no empty entry to the
            // other list.
            List<CTradeUnitSelectedGoods> tradeSetting = new List<CTradeUnitSelectedGoods>();
            // Rows of formula sources.
            List<CTradeUnitSelectedGoods> notTradeSetting = new List<CTradeUnitSelectedGoods>();
            //循环查找对应的数据源对象
            foreach (var sel in selUnits)
            {
                // Turns the selected IDs back into goods rows.
                var goods = sel.TradeUnit.ReadSelectedGoodsList(sel.SelectedGoodsIDList);
                CTradeUnitSelectedGoods tradeItem = new CTradeUnitSelectedGoods(sel.TradeUnit);
                CTradeUnitSelectedGoods noTradeItem = new CTradeUnitSelectedGoods(sel.TradeUnit);
                foreach (var quote in goods)
                {
                    if (quote.Source == eTradeGoodsSource.User)
                    {
                        tradeItem.SelectedGoodsIDList.Add(quote.ID);
                        continue;
                    }
                    noTradeItem.SelectedGoodsIDList.Add(quote.ID);
                }
                // A unit adds an entry only for a group it has rows in.
                if (tradeItem.SelectedGoodsIDList.Count > 0)
                    tradeSetting.Add(tradeItem);
                if (noTradeItem.SelectedGoodsIDList.Count > 0)
                    notTradeSetting.Add(noTradeItem);
            }
            // err starts null. Formula-source rows are sent first with OnlyTrade true, then user
            // rows with OnlyTrade false; the same EnableBatchSettingModel object is reused with
            // its flag flipped between the calls.
            NativeError err = null;
            // One settings object is built from the dialog and used for both calls.
            var setting = viewModel.GetGoodsSettingModel();
            // Formula sources first.
            if (notTradeSetting.Count > 0)
            {
                // OnlyTrade true limits formula sources to trade items.
                viewModel.EnableBatchSettingModel.OnlyTrade = true;
                err = m_ProgramTradeService.BatchSetting(notTradeSetting, viewModel.EnableBatchSettingModel, setting, viewModel.ProgramTradeSetting);
            }
            // User sources second.
            if (tradeSetting.Count > 0)
            {
                // Flipped back so the user group gets every enabled item.
                viewModel.EnableBatchSettingModel.OnlyTrade = false;
                // When both groups exist, a failure of the first call is kept, so it is reported
                // below even when this call succeeds.
                var tradeErr = m_ProgramTradeService.BatchSetting(tradeSetting, viewModel.EnableBatchSettingModel, setting, viewModel.ProgramTradeSetting);
                // The first call's result wins if it failed.
                if (err == null || err.no == NativeErrCode.EN_OK)
                    err = tradeErr;
            }

            //策略单元设置
            if (err != null && err.no != NativeErrCode.EN_OK)
            {
                // One message with the note of the error kept.
                MessageBoxService.ShowMessage(String.Format("策略单元设置失败，原因:{0}", err.note), "提示", MessageButton.OK, MessageIcon.Information);
            }

            // The warning appears whenever formula sources were in the selection and
            // SelectNotTrade is set, whatever the error result.
            if (notTradeSetting.Count > 0 && viewModel.EnableBatchSettingModel.SelectNotTrade)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("批量设置", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("部分批量设置项失败，公式产生的数据源仅能设置以下项:{0}", viewModel.EnableBatchSettingModel.CanSetTradeDesc));
            }


        }
        #endregion

        /// <summary>
        /// 导出策略单元
        /// </summary>
        /// <param name="_OpList"></param>
        /// <param name="exportTitle"></param>
        private void ExportUnits(List<TradeUnitModel> _OpList, string exportTitle)
        {
            // Unloaded units are dropped first, and with none left nothing happens.
            _OpList = _OpList.Where(c => c.Loaded).ToList();
            if (_OpList.Count < 1)
            {
                return;
            }

            // Several units go to one folder through the rename dialog with per-file overwrite
            // prompts; one unit goes through a save dialog instead.
            if (_OpList.Count > 1)//批量导出
            {
                var ctrl = new ExportRenameUC();
                var vm = ctrl.ViewModel;
                // The first unit fills the dialog's defaults.
                vm.Init(_OpList[0], "*.xml", "策略单元文件(*.xml)|*.xml");
                // Returning false keeps the dialog open.
                ctrl.CheckOkFunc = () =>
                {
                    if (string.IsNullOrEmpty(vm.PathStr))
                    {
                        MessageBoxService.ShowMessage("请设置导出目录！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }

                    if (vm.EnableFix)
                    {
                        if (string.IsNullOrEmpty(vm.FixStr))
                        {
                            MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                            return false;
                        }
                        if (!NormalCommon.IsValidCode(vm.FixStr))
                        {
                            MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                            return false;
                        }
                    }

                    return true;
                };

                var dlgResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ctrl, new FormOptions("批量导出命名", ctrl.Size));
                if (dlgResult != DialogResult.OK)
                    return;

                // The folder chosen in the dialog.
                string path = vm.PathStr;
                try
                {
                    // Any exception from creating the folder is ignored here.
                    Directory.CreateDirectory(path);//创建文件夹
                }
                catch { }

                // promptResult carries the last answer across files. AllYes overwrites later
                // existing files without asking, AllNo skips them and Cancel stops the export,
                // while Yes and No apply to the current file only. It starts as Cancel, which is
                // not AllYes, so the first existing file is always asked about.
                var promptResult = ECoverPromptResult.Cancel;
                string exportFileName = string.Empty;
                string originalGroupName = string.Empty;
                // The try covers the whole loop, so an exception on one file stops the remaining
                // files and is only logged.
                try
                {
                    // Units are exported in list order.
                    foreach (var op in _OpList)
                    {
                        //先获取导出文件名
                        if (vm.EnableFix)
                        {
                            exportFileName = op.GetFileNameWithNewGroup(vm.FixStr);
                        }
                        else
                        {
                            exportFileName = op.FileName;
                        }

                        // 文件是否已经存在
                        var exportFileFullName = Path.Combine(path, String.Format("{0}.xml", exportFileName));

                        // Files that don't exist are written without asking.
                        if (File.Exists(exportFileFullName) && promptResult != ECoverPromptResult.AllYes)
                        {
                            //是否已经取消
                            if (promptResult == ECoverPromptResult.AllNo)
                            {
                                continue;
                            }

                            var covInfo = new CoverPromptUC();
                            var covViewModel = covInfo.ViewModel;
                            covViewModel.Init("覆盖策略单元", String.Format("策略单元文件[{0}]已经存在, 是否覆盖同名文件?", exportFileName), true);
                            // The dialog sets covViewModel.Result.
                            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(covInfo, new FormOptions(covViewModel.FixStr, covInfo.Size));
                            // Read after the dialog closes.
                            promptResult = covViewModel.Result;
                            if (promptResult == ECoverPromptResult.Cancel)
                                return;

                            if (promptResult == ECoverPromptResult.No ||
                                 promptResult == ECoverPromptResult.AllNo)
                            {
                                continue;
                            }
                        }

                        // The new group name is set on the live unit only for the save, so the
                        // exported file carries it. The original name is put back right after,
                        // even when the save fails, so the workspace unit keeps its group.
                        if (vm.EnableFix)
                        {
                            // The original group name is saved here for the finally block below.
                            originalGroupName = op.GroupName;
                            op.GroupName = vm.FixStr;
                            try { m_ProgramTradeService.SaveTradeUnit(op, exportFileFullName); }
                            finally { op.GroupName = originalGroupName; }
                        }
                        else
                        {
                            // Without EnableFix the unit is saved with its own names.
                            m_ProgramTradeService.SaveTradeUnit(op, exportFileFullName);
                        }
                    }
                }
                catch (Exception ex)
                {

                    Logger.Error("导出策略单元出错", ex);
                }

            }
            else
            {
                // A single unit.
                var op = _OpList.First();
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // Its own file name is proposed.
                saveFileDialog.FileName = op.FileName;
                saveFileDialog.Filter = "策略单元文件(*.xml)|*.xml";
                saveFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
                saveFileDialog.Title = exportTitle;
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                // The chosen folder is remembered for the next dialog.
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);
                try
                {
                    m_ProgramTradeService.SaveTradeUnit(op, saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    Logger.Error("导出策略单元出错", ex);
                }

            }
        }

        #region 处理数据修改

        /// <summary>
        /// 策略单元导入时重名单元处理
        /// </summary>
        /// <param name="importRenameViewModel"></param>
        /// <param name="htAllNameUnits"></param>
        /// <returns></returns>
        private Task<bool> GetNameSameUnits(ImportRenameViewModel importRenameViewModel, Dictionary<string, TradeTreeUnitModel> htAllNameUnits)
        {
            // Import check that returns its result as a task. Yes overwrites open units with the
            // same name, No drops every clashing unit, Cancel goes back. Two chosen files that end
            // up with the same final name also count as a clash.
            return Task.Run(() =>
            {
                // No file chosen.
                if (importRenameViewModel.DtUnits.Count < 1)
                {
                    MessageBoxService.ShowMessage("请选择要导入的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }

                if (importRenameViewModel.EnableFix)
                {
                    if (string.IsNullOrEmpty(importRenameViewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    if (!NormalCommon.IsValidCode(importRenameViewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                }

                // Names that clash, with open units or between imported files.
                List<string> scName = new List<string>();
                Dictionary<string, object> htTotolUnits = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> toolunit in importRenameViewModel.DtUnits)
                {
                    TradeUnitModel tUnit = toolunit.Value as TradeUnitModel;

                    // The final file name, as in CheckOkFunc.
                    string fileName = importRenameViewModel.EnableFix ? tUnit.GetFileNameWithNewGroup(importRenameViewModel.FixStr) : toolunit.Key;
                    // A second file with the same final name.
                    if (htTotolUnits.ContainsKey(fileName))
                    {
                        // The later file replaces the earlier one under that name, and the name is
                        // listed as a clash.
                        htTotolUnits[fileName] = tUnit;     //重新导入
                        scName.Add(fileName);
                        continue;
                    }
                    htTotolUnits.Add(fileName, tUnit);
                    // A clash with an open unit.
                    if (htAllNameUnits.ContainsKey(fileName))
                    {
                        scName.Add(fileName);
                    }
                }
                // One prompt for all clashes.
                if (scName.Count > 0)   //存在重名单元
                {
                    var rs = MessageBoxService.ShowMessage(String.Format("存在重名单元:{0}, [是] 则覆盖这些单元, [否] 则忽略这些单元, [取消] 可重新选择命名方式", string.Join(",", scName)), "确认覆盖", MessageButton.YesNoCancel, MessageIcon.Question);
                    switch (rs)
                    {
                        case MessageResult.Cancel:
                            return false;
                        case MessageResult.No:
                            // No removes every listed name, including names that clashed only
                            // between imported files, so both of those files are dropped.
                            foreach (var unitName in scName)
                            {
                                htTotolUnits.Remove(unitName);
                            }
                            break;
                        default:
                            break;
                    }

                }
                //最后覆盖原有DT
                importRenameViewModel.DtUnits = htTotolUnits;
                return true;
            });
        }

        #endregion

        #region 策略单元列设置

        /// <summary>
        /// 当前生效的元数据集
        /// </summary>
        public IEnumerable<TreeListColumnMetadata> TreeListColumnMetadatas
        {
            // Null until a config has been set.
            get { return TreeListColumnConfig?.Metadatas; }
        }
        /// <summary>
        /// 当前生效的列设置
        /// </summary>
        public TreeListColumnConfig TreeListColumnConfig { get; private set; }

        /// <summary>
        /// 当列设置更新之后触发。
        /// </summary>
        public event EventHandler ColumnConfigLoaded;
        /// <summary>
        /// 提交元数据。
        /// </summary>
        /// <param name="config"></param>
        public void LoadMetadataConfig(TreeListColumnConfig config)
        {
            // A null config keeps the current columns and only marks the workspace changed.
            if (config == null)
            {
                MarkConfigCanSave();
                return;
            }

            // A real config replaces the current one.
            SetConfig(config);
            // Raised with null args after the new config is in place.
            ColumnConfigLoaded?.Invoke(this, null);
        }
        /// <summary>
        /// 设置列设置信息
        /// </summary>
        /// <param name="config"></param>
        private void SetConfig(TreeListColumnConfig config)
        {
            // Normalize runs before the lookup is built and changes the metadata objects in place.
            // Visible columns are renumbered 0, 1, 2… in their existing VisibleIndex order, and
            // hidden ones get -1.
            Normalize(config.Metadatas);
            // ToDictionary throws if two columns share a key, before TreeListColumnConfig is
            // replaced.
            metadataLocator = config.Metadatas.ToDictionary(x => x.GetKey());

            void Normalize(IEnumerable<TreeListColumnMetadata> data)
            {
                // Example: visible indices 3, 7 and 5 become 0, 2 and 1. OrderBy is stable, so
                // columns with equal indices keep their input order.
                var visible = data.Where(x => x.Visible)
                    .OrderBy(x => x.VisibleIndex).ToArray();
                for (int i = 0; i < visible.Length; i++)
                {
                    visible[i].VisibleIndex = i;
                }

                // Hidden columns all get -1, whatever index they had.
                foreach (var x in data.Where(x => !x.Visible))
                    x.VisibleIndex = -1;
            }

            // Set last, so a failure above leaves the old config active.
            TreeListColumnConfig = config;
        }
        /// <summary>
        /// 初始化默认设置
        /// </summary>
        /// <param name="defaultGetter"></param>
        public void InitDefaultConfig(Func<IEnumerable<TreeListColumnMetadata>> defaultGetter)
        {
            // Stores the factory, then applies its output as the active config. The active
            // config's objects are edited in place, so a factory that returns the same objects
            // each time would hand the edited ones back as defaults.
            this.defaultGetter = defaultGetter;
            // The factory's output is copied into a new list.
            SetConfig(new TreeListColumnConfig
            {
                Metadatas = defaultGetter().ToList(),
            });
        }
        /// <summary>
        /// 修改列宽
        /// </summary>
        /// <param name="key"></param>
        /// <param name="newWidth"></param>
        public void ChangeColumnWidth(string key, int newWidth)
        {
            // Throws KeyNotFoundException for an unknown key. Only a real change marks the
            // workspace, so setting the same width again does nothing.
            if (newWidth != metadataLocator[key].Width)
            {
                metadataLocator[key].Width = newWidth;
                MarkConfigCanSave();
            }
        }
        /// <summary>
        /// 创建列设置编辑器
        /// </summary>
        /// <returns></returns>
        public ColumnEditorViewModel CreateEditorViewModel()
        {
            // The current columns as editor rows, plus a reset callback that rebuilds the rows
            // from the default factory each time it runs.
            return new ColumnEditorViewModel(
                Transform(TreeListColumnMetadatas),
                () => Transform(defaultGetter()));
        }
        /// <summary>
        /// 根据列设置编辑器的数据对列设置进行更新。
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public IEnumerable<TreeListColumnMetadata> RefreshMetadata(IEnumerable<ColumnInfoViewModel> infos)
        {
            // Rows whose key is unknown are ignored. The matching metadata objects are changed in
            // place, so the active config changes too, and they are returned in the editor's
            // order. No renumbering happens here, so VisibleIndex keeps the editor's SortIndex as
            // is.
            var targets = infos.Where(x => metadataLocator.ContainsKey(x.Key));
            // ToArray makes the updates happen during this call, not on a later enumeration.
            return targets.Select(x =>
            {
                var item = metadataLocator[x.Key];
                item.Caption = x.Title;
                item.Visible = x.Visible;
                item.VisibleIndex = x.SortIndex;
                item.Width = x.Width;
                return item;
            })
            .ToArray();
        }
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="metadatas"></param>
        /// <returns></returns>
        internal static IEnumerable<ColumnInfoViewModel> Transform(IEnumerable<TreeListColumnMetadata> metadatas)
        {
            // Locked columns become locked rows through CreateLockOne, which takes no Visible
            // flag; the other columns keep their Visible flag.
            return metadatas.Select(x =>
            {
                // Locked columns are built with key, caption, index and width only.
                if (x.Lock)
                    return ColumnInfoViewModel.CreateLockOne(
                    x.GetKey(), x.Caption, x.VisibleIndex, x.Width);

                return new ColumnInfoViewModel(
                    x.GetKey(), x.Caption, x.VisibleIndex, x.Width, x.Visible);
            }).ToArray();
        }

        /// <summary>
        /// Column changes are flagged through the same WorkspaceIsChanged flag as unit edits.
        /// </summary>
        public void MarkConfigCanSave()
        {
            WorkspaceIsChanged = true;
        }

        private void SyncFormulaCopy(TacticAryCopyViewModel vm)
        {
            // With no parameters chosen nothing changes.
            var tacticParams = vm.GetTacticParams();
            if (tacticParams.Count == 0)
                return;

            // With no target unit chosen nothing changes.
            var selectUnits = vm.GetUnitsSelects();
            if (selectUnits.Count == 0)
                return;

            // Set before any unit is edited.
            WorkspaceIsChanged = true;

            foreach (var unit in selectUnits)
            {
                foreach (var form in unit.Formulars)
                {
                    // Writes the dialog's chosen parameter values into a copy of each formula's
                    // setting on every chosen unit.
                    var newSetting = new CTacticSetting(form.TacticSetting);
                    // The service is called only if the copy changed; failures are shown as
                    // warnings and the loop goes on.
                    if (CopyTacticParameters(newSetting, tacticParams, vm.AllowDifferent))
                    {
                        // The copy is sent; the unit's own setting is left to the service.
                        var err = m_ProgramTradeService.SetFormularParameterSetting(unit, newSetting);
                        if (err != null && err.no != NativeErrCode.EN_OK)
                            CyvaNix.Common.ClientMessage.ShowMessage("策略交易参数复制", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                $"在策略单元:{unit.ShowName}上修改策略:{form.Code}参数失败，原因:{err.note}");
                    }
                }
            }
        }

        private bool CopyTacticParameters(CTacticSetting tactic, List<CTacticsParameterSelect> parameters, bool allowDiff)
        {
            var hasModify = false;
            // Only entries with bSelected set are used.
            foreach (var item in parameters.Where(p => p.bSelected))
            {
                // Without allowDiff an entry applies only to formulas whose master code matches;
                // with it, to any formula with a parameter of the same unique name.
                if (allowDiff ||
                    tactic.Master.Code.NameEuqals(item.strTacticCode))
                {
                    // The first parameter with a matching unique name and a different value is
                    // overwritten. Example: entry P=10 with allowDiff on a formula whose P is 8
                    // sets 10 and returns true; if P is already 10 nothing changes and the result
                    // stays false.
                    var target = tactic.Parameters.FirstOrDefault(x => 
                    x.GetUniqueName().ParameterNameEquals(item.Parameter.GetUniqueName()) && x.Value!=item.Parameter.Value);
                    if (target != null)
                    {
                        target.Value = item.Parameter.Value;
                        hasModify = true;
                    }
                }
            }

            // True if any parameter was changed.
            return hasModify;
        }
        #endregion
    
    }

/// <summary>
/// Pairs a node type with a collection-change event so both travel together.
/// </summary>
internal class TradeUnitChangeInfo
    {
        public eNodeType NodeType { get; set; }
        public NotifyCollectionChangedEventArgs EventData { get; set; }

    }

    /// <summary>
    /// Pairs a sender with a property-change event so both travel together.
    /// </summary>
    internal class TradeUnitPropertyChangeInfo
    {
        public Object Sender { get; set; }
        public PropertyChangedEventArgs EventData { get; set; }
    }

    /// <summary>
    /// 策略单元进度
    /// </summary>
    public class TradeUnitProgressInfo
    {
        /// <summary>
        /// Text shown for the running operation.
        /// </summary>
        public string ProcName { get; set; }

        /// <summary>
        /// Backing field, so Step can increase it atomically with Interlocked; plain sets through
        /// Current are not atomic with respect to Step.
        /// </summary>
        private int current;
        public int Current
        {
            get
            {
                return current;
            }
            set
            {
                current = value;
            }
        }

        /// <summary>
        /// Atomic increment, used from the parallel loop in ReloadTactic where several threads step
        /// the same object.
        /// </summary>
        public void Step()
        {
            Interlocked.Increment(ref current);
        }

        /// <summary>
        /// Finished when Current times Times reaches Total. Example: Total 10 and Times 1 finish at
        /// Current 10, and Total 0 counts as finished at once.
        /// </summary>
        public bool IsFinish
        {
            get { return current * Times >= Total; }
        }

        /// <summary>
        /// Defaults to 1. The start path sets 2, and the empty start-all case sets 0.
        /// </summary>
        public int Times { get; set; } = 1;


        /// <summary>
        /// Number of items the operation expects to go through.
        /// </summary>
        public int Total { get; set; }
    }

}
