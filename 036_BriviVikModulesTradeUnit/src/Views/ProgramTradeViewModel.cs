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
namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(ProgramTradeViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        private string m_ProgramTradeServiceID;
        private Dictionary<string, TreeListColumnMetadata> metadataLocator;
        private Func<IEnumerable<TreeListColumnMetadata>> defaultGetter;

        internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();
        /// <summary>
        /// Keeps at most two progress items waiting. When two are already queued, the new item is
        /// dropped and a later push carries the newer progress.
        /// </summary>
        public void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
        {
            ///如果进度未刷新到列表，舍弃，等待下一次
            if (UnitsProgressQueue.Count < 2)
            {
                UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
            }
        }

        /// <summary>
        /// Returns null when nothing is queued, so callers must treat null as "no progress to
        /// show".
        /// </summary>
        public TradeUnitProgressInfo PopProgressInfo()
        {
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
        IProgramTradeService m_ProgramTradeService = new ProgramTradeService();
        private AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();

        /// <summary>
        /// The commands are created before the service is wired. The command properties are
        /// therefore never null once construction finishes, even if wiring later throws.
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
            this.AppendToCustomQuoteCommand = new DelegateCommand<object>(this.AppendToCustomQuote_Executed);
            this.MaxWindowCommand = new DelegateCommand(MaxWindow_Executed);
            this.TimerOptimizeTaskSettingCommand= new DelegateCommand(this.TimerOptimizeTaskSetting_Executed);
            this.AppendTimerOptimizeTaskCommand = new DelegateCommand(this.AppendTimerOptimizeTask_Executed);
            #region 策略交易
            m_TimeOptimizeService = timeOptimizeService;
            // TradeUnits and SummaryData point at the service's own objects and are not copies.
            // Changes made by the service show up directly in bindings.
            TradeUnits = m_ProgramTradeService.TradeUnits;
            SummaryData = m_ProgramTradeService.SummaryData;
            SelectedTradeUnits = new ObservableCollection<TradeBaseModel>();
            // Each instance takes its own ID from the manager, so several trading windows can be
            // registered side by side. Other code finds this service through the ID exposed by
            // ProgramTradeServiceID.
            m_ProgramTradeServiceID = ProgramServiceManager.ProgramTradeServiceID.ToString();
            ProgramServiceManager.Instance.RegisterService(m_ProgramTradeServiceID, m_ProgramTradeService);
            ITacticManagerService manager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            // Subscribes to the shared tactic manager. Without a matching unsubscribe, the manager
            // keeps this view model alive after the window closes.
            manager.ReLoadTactics += HandleReLoadTactics;
            m_ProgramTradeService.OrderConfirm += ProgramTradeService_OrderConfirm;
            TimeOptimizeModel = new TradeUnitTimeModel();
            // The timed-optimize service gets the same model instance that the TimeOptimizeModel
            // property exposes. Edits in the timed-optimize window therefore reach the service
            // without copying.
            m_TimeOptimizeService.AddTradeService(m_ProgramTradeService, TimeOptimizeModel);
            #endregion
        }
        #endregion

        #region View/ViewModel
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
            get { return GetProperty(() => CurrentTradeUnit); }
            set
            {
                // The property must be stored before SendCodeId runs, because SendCodeId reads
                // CurrentTradeUnit back.
                SetProperty(() => CurrentTradeUnit, value);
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
            // Sorting state lives in the service, so every view of this service shares the same
            // sort column.
            get { return m_ProgramTradeService.SortColumn; }
            set { m_ProgramTradeService.SortColumn = value; }
        }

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
            get { return GetProperty(() => ExpandImage); }
            set { SetProperty(() => ExpandImage, value); }
        }
        /// <summary>
        /// 刷新交易数据
        /// </summary>
        public void RefreshData(bool withquote)
        {
            m_ProgramTradeService.Refresh(withquote);
        }

        public bool IsRecreateTradeGoods()
        {
            // Pass-through to the service; this class keeps no state for it.
            return m_ProgramTradeService.IsRecreateTradeGoods();

        }

        /// <summary>
        /// 显示交易统计日选项
        /// </summary>
        public void ShowTradingDayOptionDialog()
        {
            TradingDayOptionUC uc = new TradingDayOptionUC();
            TradingDayOption param = GetTradingDayOption();
            // The dialog edits this copy directly. GetTradingDayOption builds a new object, so
            // cancelling leaves the service's option unchanged.
            uc.Option = param;
            System.Windows.Forms.DialogResult res = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc,
                new FormOptions("交易日统计选项", uc.Size));
            if (res != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // Applied only on OK, using the values the dialog wrote into the copy.
            SetTradingDayOption(param.SummaryType, param.PointedValue);
        }
        /// <summary>
        /// 设置交易日统计选项
        /// </summary>
        /// <param name="summaryType"></param>
        /// <param name="pointedValue"></param>
        public void SetTradingDayOption(EDaySummaryType summaryType, int pointedValue)
        {
            m_ProgramTradeService.SetTradingDayOption(summaryType, pointedValue);
        }

        /// <summary>
        /// 获取交易日统计选项
        /// </summary>
        public TradingDayOption GetTradingDayOption()
        {
            var param = m_ProgramTradeService.GetTradingDayOption();
            return new TradingDayOption
            {
                SummaryType = param.SummaryType
                ,
                PointedValue = param.PointedValue
            };
        }

        public HashSet<int> ReadTradingDaySet()
        {
            return m_ProgramTradeService.ReadTradingDaySet();
        }


        /// <summary>
        /// The dictionary is handed to the service as is. Its keys and lists keep the service's
        /// meaning.
        /// </summary>
        public void SetRefreshTradeUnitList(Dictionary<int,List<int>> tradeUnitDic)
        {
            m_ProgramTradeService.SetRefreshTradeUnitList(tradeUnitDic);
        }

        /// <summary>
        /// Re-reads the service's summary object after the service has replaced it. This setter
        /// raises no change notification, so bindings keep the old object until the view is
        /// rebound.
        /// </summary>
        public void ResetSummaryData()
        {
            SummaryData = m_ProgramTradeService.SummaryData;
        }

        public bool HaveRefreshData()
        {
            return m_ProgramTradeService.HaveRefreshData();
        }


        /// <summary>
        /// Counts only the top-level entries in TradeUnits; units nested deeper in the tree are not
        /// counted. For example, five entries with three auto-starting give StartCount 3 and
        /// StopCount 2. An empty list gives 0 and 0.
        /// </summary>
        public CTradeUnitAutoStatuSummary GetAutoStatuSummary()
        {
            var r = new CTradeUnitAutoStatuSummary();
            // ToList takes a snapshot, so a change to TradeUnits during the loop cannot throw a
            // collection-modified exception here.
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
            if (realSelecteds.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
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
            // The loaded and status-loaded checks apply only to the current unit. Other selected
            // units are filtered further down by Loaded alone.
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false || CurrentTradeUnit.DataObject.IsStatuLoaded==false)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The tactic and formula checks use only the current unit's formulas, not those of
            // every selected unit.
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

            // This is a deferred query. It is enumerated again by the conflict loop, by Count()
            // and by the argument loop, so the Loaded filter is evaluated each time.
            var tradeTreeUnits = this.ReadSelectedTradeTreeUnits(false, true).Where(c => c.DataObject.Loaded);
            // Maps each formula code to the set of authors seen across the selected units. Two
            // authors under one code, such as code X from author A in one unit and from author B
            // in another, are rejected. The report cannot tell same-named formulas apart.
            var tacticsDictionary = new Dictionary<string, HashSet<string>>();
            bool findSame = false;
            foreach (var unit in tradeTreeUnits)
            {
                //策略来源检查
                foreach (var item in unit.DataObject.Formulars)
                {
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
                    if (HashSet.Count > 1)
                    {
                        findSame = true;
                        // The first conflict found is enough, so both loops stop early.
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
            // The empty check runs after the conflict check. An empty selection passes the
            // conflict loop with nothing found and is reported here.
            if (tradeTreeUnits.Count()<1)
            {
                this.MessageBoxService.ShowMessage("未选择有效单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<CAddDataSrcArg> list = new List<CAddDataSrcArg>();
            foreach (var unit in tradeTreeUnits)
            {
                var data = unit.DataObject;
                // Every argument carries the same workspace name as the report arguments below,
                // together with the unit's trade solution and goods.
                list.Add(new CAddDataSrcArg(this.ProgramTradeService.WorkSpaceName, data
                    , m_ProgramTradeService.ReadTradeSolution(data)
                    , data.Goods
                    ));
            }
            CombiRptLoadDataArgs addArg = new CombiRptLoadDataArgs()
            {
                ReportSource = EReportSource.PortfolioReport,
                LayerFlag=batchLayerFlag,
                WorkSpace = ProgramTradeService.WorkSpaceName,
                ExInfos = list
            };
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPortfolioReportSelect(addArg);
        }
        public void AddDataSrcToCapitalCurve()
        {
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false || CurrentTradeUnit.DataObject.IsStatuLoaded==false)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Unlike the portfolio report, this path has no formula or author checks. Any loaded
            // selected unit is accepted.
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
                dataSources.Add(new CapitalCurveDataSourceItem()
                {
                    RefID = data.RefUnitID,
                    ID = data.ID,
                    ShowName = data.ReadSolumnName(),
                    GoodsDesc = string.Join(",", data.GetGoodsAndTerms()),
                    Status = EDataSourceStatus.Break
                });
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowCapitalCurveSelectDlg(dataSources);
        }


        /// <summary>
        /// Called from the CurrentTradeUnit setter, so it must never throw. Errors are logged
        /// instead of being rethrown.
        /// </summary>
        public void SendCodeId()
        {
            try
            {
                GoodsKey gk = null;
                // A negative GoodsID means no goods are selected. In that case, and for units not
                // yet loaded, nothing is sent.
                if (this.CurrentTradeUnit != null && this.CurrentTradeUnit.DataObject.Loaded && this.CurrentTradeUnit.GoodsID >= 0)
                {
                    //返回当前商品
                    var goods = this.CurrentTradeUnit.DataObject.Goods.Find(c => c.ID == this.CurrentTradeUnit.GoodsID);
                    // If the ID does not match any loaded goods, nothing is sent and no message is
                    // shown.
                    if (goods == null)
                    {
                        return;
                    }
                    gk = goods.GoodsSetting.GoodsKey;
                }
                if (gk == null)
                {
                    return;
                }
                base.SendCodeId(gk.ConvertToCodeID());
            }
            catch (Exception exception)
            {
                Logger.Error("策略交易发生异常", exception);
            }
        }

        public IProgramTradeService ProgramTradeService
        {
            get { return m_ProgramTradeService; }
        }

        public string ProgramTradeServiceID
        {
            get { return m_ProgramTradeServiceID; }
        }
        #endregion

        #region 命令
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
    }
}
