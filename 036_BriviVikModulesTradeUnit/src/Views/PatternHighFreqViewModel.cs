using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.TradeUnit.Properties;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Trade;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export(typeof (PatternHighFreqViewModel))]
  public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
  {
    /// <summary>
    /// Shared between threads, so it uses a concurrent queue; see PushProgressInfo for its size
    /// limit.
    /// </summary>
    internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();
    private readonly IInstanceService instanceService = ServiceLocator.Current.GetInstance<IInstanceService>();
    private readonly TradeUnitSplitInfo tradeUnitSplitInfo = new TradeUnitSplitInfo()
    {
      Period = 12,
      Repeat = 3
    };
    private readonly AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();

    [ImportingConstructor]
    public PatternHighFreqViewModel(IPatternHighFreqService service)
    {
      this.PatternHighFreqService = service;
      this.PatternLogService = ServiceLocator.Current.GetInstance<IPatternLogService>();
      this.SetExpandImage(false);
      this.WorkspaceIsChanged = false;
      // Cancels any grouping left over before the unit lists are bound below.
      this.CancelAllGroupCmd.Execute((object) null);
      this.BatchNewTradeUnitCommand = new DelegateCommand(new Action(this.BatchNewTradeUnit_Executed));
      this.CloneTradeUnitCommand = new DelegateCommand(new Action(this.CloneTradeUnit_Executed));
      this.ImportTradeUnitCommand = new DelegateCommand(new Action(this.ImportTradeUnit_Executed));
      this.ExportTradeUnitCommand = new DelegateCommand(new Action(this.ExportTradeUnit_Executed));
      this.ExportAllTradeUnitCommand = new DelegateCommand(new Action(this.ExportAllTradeUnit_Executed));
      this.CreateTradeUnitCommand = new DelegateCommand<object>(new Action<object>(this.CreateTradeUnit_Executed));
      this.CloseTradeUnitCommand = new DelegateCommand(new Action(this.CloseTradeUnit_Executed));
      this.StartTradeUnitCommand = new DelegateCommand(new Action(this.StartTradeUnit_Executed));
      this.StartAllTradeUnitCommand = new DelegateCommand(new Action(this.StartAllTradeUnit_Executed));
      this.StopTradeUnitCommand = new DelegateCommand(new Action(this.StopTradeUnit_Executed));
      this.StopAllTradeUnitCommand = new DelegateCommand(new Action(this.StopAllTradeUnit_Executed));
      this.AppendSubGoodsCommand = new DelegateCommand(new Action(this.AppendSubGoods_Executed));
      this.SetDataSourceCommand = new DelegateCommand(new Action(this.SetDataSource_Executed));
      this.BatchSetDataSourceCommand = new DelegateCommand(new Action(this.BatchSetDataSource_Executed));
      this.BatchSettingCommand = new DelegateCommand(new Action(this.BatchSetting_Executed));
      this.SyncByMainRangeCommand = new DelegateCommand(new Action(this.SyncByMainRange_Executed));
      this.SwitchGoodsCommand = new DelegateCommand(new Action(this.SwitchGoods_Executed));
      this.DeleteDataSourceCommand = new DelegateCommand(new Action(this.DeleteDataSource_Executed));
      this.EditorTacticsCommand = new DelegateCommand(new Action(this.EditorTactics_Executed));
      this.ParamSettingCommand = new DelegateCommand(new Action(this.ParamSetting_Executed));
      this.PatternSettingCommand = new DelegateCommand(new Action(this.PatternSetting_Executed));
      this.TacticsAryCopyCommand = new DelegateCommand(new Action(this.TacticsAryCopy_Executed));
      this.ReloadTacticsCommand = new DelegateCommand(new Action(this.ReloadTactics_Executed));
      // Both optimize-task commands share the same CanExecute check.
      this.BatchCreateOptimizeTaskCommand = new DelegateCommand(new Action(this.BatchCreateOptimizeTask_Executed), new Func<bool>(this.BatchInsertOptimizeTask_CanExecuted));
      this.BatchInsertOptimizeTaskCommand = new DelegateCommand(new Action(this.BatchInsertOptimizeTask_Executed), new Func<bool>(this.BatchInsertOptimizeTask_CanExecuted));
      this.ProfitTestCommand = new DelegateCommand(new Action(this.ProfitTest_Executed), new Func<bool>(this.ProfitTest_CanExecuted));
      this.SelectUnitCommand = new DelegateCommand(new Action(this.SelectUnit_Excecuted));
      this.CopyAccountRatesCommand = new DelegateCommand(new Action(this.CopyAccountRates_Executed));
      this.SelectAllUnitCommand = new DelegateCommand(new Action(this.SelectAllUnit_Executed));
      this.StartAutoTradeCommand = new DelegateCommand(new Action(this.StartAutoTrade_Executed));
      this.StopAutoTradeCommand = new DelegateCommand(new Action(this.StopAutoTrade_Executed));
      this.AutoTradeTradeUnitCommand = new DelegateCommand<object>(new Action<object>(this.AutoTradeTradeUnit_Executed));
      this.AlgorithmTradeUnitCommand = new DelegateCommand<object>(new Action<object>(this.AlgorithmTradeUnit_Executed));
      this.ShowAssitCurveCommand = new DelegateCommand(new Action(this.ShowAssitCurve_Executed));
      this.ShowKChartCommand = new DelegateCommand(new Action(this.ShowKChart_Executed));
      this.ShowOrderHistoryCommand = new DelegateCommand(new Action(this.ShowOrderHistory_Executed));
      this.PatternCreatorCommand = new DelegateCommand(new Action(this.PatternCreator_Executed));
      this.LayerDetailDataCommand = new DelegateCommand(new Action(this.LayerDetailData_Executed));
      this.CloseWinCommand = new DelegateCommand(new Action(this.CloseWin_Executed));
      this.ChangeRemarkCommand = new DelegateCommand(new Action(this.ChangeRemark_Executed));
      this.GroupRenameCommand = new DelegateCommand(new Action(this.GroupRename_Executed));
      this.UnitRenameCommand = new DelegateCommand(new Action(this.UnitRename_Executed));
      this.QuickOrderCommand = new DelegateCommand(new Action(this.QuickOrder_Executed));
      this.TraderCommand = new DelegateCommand(new Action(this.Trader_Executed));
      this.MulOrderCommand = new DelegateCommand(new Action(this.MulOrder_Executed));
      this.ExpandAllTradeUnitCommand = new DelegateCommand(new Action(this.ExpandAllTradeUnit_Executed));
      this.StartAllAutoTradeCommand = new DelegateCommand(new Action(this.StartAllAutoTrade_Executed));
      this.StopAllAutoTradeCommand = new DelegateCommand(new Action(this.StopAllAutoTrade_Executed));
      this.LockTradeCommand = new DelegateCommand(new Action(this.LockTrade_Executed));
      this.LockRunCommand = new DelegateCommand(new Action(this.LockRun_Executed));
      this.UnLockCommand = new DelegateCommand(new Action(this.UnLock_Executed));
      this.AppendToCustomQuoteCommand = new DelegateCommand<object>(new Action<object>(this.AppendToCustomQuote_Executed));
      this.MaxWindowCommand = new DelegateCommand(new Action(this.MaxWindow_Executed));
      this.OpenSummaryRptCommand = new DelegateCommand(new Action(this.OpenSummaryRpt_Executed));
      this.TimerOptimizeTaskSettingCommand = new DelegateCommand(new Action(this.TimerOptimizeTaskSetting_Executed));
      this.AppendTimerOptimizeTaskCommand = new DelegateCommand(new Action(this.AppendTimerOptimizeTask_Executed));
      // The unit list and summary are the service's own instances, so changes made by the service
      // show up in the bound views without copying.
      this.TradeUnits = this.PatternHighFreqService.TradeUnits;
      this.SummaryData = this.PatternHighFreqService.SummaryData;
      this.SelectedTradeUnits = new ObservableCollection<PatternBaseModel>();
      // The service raises OrderConfirm; this view model subscribes for its whole life and never
      // unsubscribes here.
      this.PatternHighFreqService.OrderConfirm += new EventHandler<EventArgs>(this.ProgramTradeService_OrderConfirm);
      this.HighFreqInfos = new BindingList<CPatternHighFreqInfo>();
      this.PatternLogItems = new List<PatternLogItem>();
    }

    internal void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
    {
      // Keeps at most two pending progress entries; a push that arrives while two are waiting is
      // dropped, not queued. The Count check and the Enqueue are separate steps, so two threads
      // pushing together can both pass the check and leave three entries.
      if (this.UnitsProgressQueue.Count >= 2)
        return;
      this.UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
    }

    internal TradeUnitProgressInfo PopProgressInfo()
    {
      TradeUnitProgressInfo result;
      return this.UnitsProgressQueue.TryDequeue(out result) ? result : (TradeUnitProgressInfo) null;
    }

    /// <summary>
    /// 代理单元列表
    /// </summary>
    public ObservableCollection<PatternTreeUnitModel> TradeUnits { get; private set; }

    /// <summary>
    /// 代理高频信息列表
    /// </summary>
    public BindingList<CPatternHighFreqInfo> HighFreqInfos { get; private set; }

    /// <summary>
    /// 代理日志
    /// </summary>
    public List<PatternLogItem> PatternLogItems { get; set; }

    /// <summary>
    /// 当前代理单元
    /// </summary>
    public PatternBaseModel CurrentTradeUnit
    {
      get
      {
        return this.GetProperty<PatternBaseModel>((Expression<Func<PatternBaseModel>>) (() => this.CurrentTradeUnit));
      }
      set
      {
        this.SetProperty<PatternBaseModel>((Expression<Func<PatternBaseModel>>) (() => this.CurrentTradeUnit), value);
        // Every assignment, including one that sets the same unit again, pushes that unit's
        // contract to linked views.
        this.SendCodeId();
      }
    }

    /// <summary>
    /// 多选器单元集
    /// </summary>
    public ObservableCollection<PatternBaseModel> SelectedTradeUnits { get; private set; }

    /// <summary>
    /// 汇总信息
    /// </summary>
    public PatternUnitSummaryModel SummaryData { get; private set; }

    /// <summary>
    /// 排序列
    /// </summary>
    public ETradeUnitSortColumn SortColumn
    {
      get
      {
        return this.PatternHighFreqService.SortColumn;
      }
      set
      {
        this.PatternHighFreqService.SortColumn = value;
      }
    }

    /// <summary>
    /// 首选排序分组
    /// </summary>
    public bool SortFirst
    {
      get
      {
        return this.PatternHighFreqService.SortFirst;
      }
      set
      {
        this.PatternHighFreqService.SortFirst = value;
      }
    }

    /// <summary>
    /// 代理辅图开关
    /// </summary>
    public bool EnableAssitCurve
    {
      get
      {
        return this.GetProperty<bool>((Expression<Func<bool>>) (() => this.EnableAssitCurve));
      }
      set
      {
        this.SetProperty<bool>((Expression<Func<bool>>) (() => this.EnableAssitCurve), value);
      }
    }

    /// <summary>
    /// 代理行情接收开关
    /// </summary>
    public bool EnableQuoteEx
    {
      get
      {
        return this.GetProperty<bool>((Expression<Func<bool>>) (() => this.EnableQuoteEx));
      }
      set
      {
        this.SetProperty<bool>((Expression<Func<bool>>) (() => this.EnableQuoteEx), value);
      }
    }

    /// <summary>
    /// 代理工作区是否发生了变化
    /// </summary>
    public bool WorkspaceIsChanged { get; set; }

    /// <summary>
    /// 展开/折叠图片
    /// </summary>
    public string ExpandImage
    {
      get
      {
        return this.GetProperty<string>((Expression<Func<string>>) (() => this.ExpandImage));
      }
      set
      {
        this.SetProperty<string>((Expression<Func<string>>) (() => this.ExpandImage), value);
      }
    }

    /// <summary>
    /// 刷新代理数据
    /// </summary>
    /// <param name="withquote">是否传递行情</param>
    public void RefreshData(bool withquote)
    {
      this.PatternHighFreqService.Refresh(withquote);
      // Passes false so every entry of the current unit is loaded again after a service refresh,
      // even when no new keys were reported.
      this.CheckRefreshHighFreqInfos(false);
    }

    public void CheckRefreshHighFreqInfos(bool bCheckChanged = true)
    {
      PatternTreeUnitModel patternTreeUnitModel = this.CurrentTradeUnit as PatternTreeUnitModel;
      if (patternTreeUnitModel == null || patternTreeUnitModel.DataObject == null)
      {
        // With no current unit, or a unit without data, the list is emptied; the early return
        // avoids a Clear and its reset notification when it is already empty.
        if (this.HighFreqInfos.Count <= 0)
          return;
        this.HighFreqInfos.Clear();
      }
      else
      {
        // A cleared manager means the list shown here is stale, so the flag is reset and a full
        // reload from DtInfos is forced in place of the usual incremental append.
        if (patternTreeUnitModel.DataObject.HighFreqManager.IsDataCleared)
        {
          patternTreeUnitModel.DataObject.HighFreqManager.IsDataCleared = false;
          bCheckChanged = false;
        }
        // In incremental mode nothing changed since the last pass, so the bound list is left
        // untouched and no change notifications are raised.
        if (bCheckChanged && patternTreeUnitModel.DataObject.HighFreqManager.NewInfoKeys.Count == 0)
          return;
        // Incremental mode adds only the keys reported as new; full mode walks every key in
        // DtInfos. The keys are copied before NewInfoKeys is cleared below, so clearing it cannot
        // empty the list being walked.
        List<string> stringList = bCheckChanged ? patternTreeUnitModel.DataObject.HighFreqManager.NewInfoKeys.ToList<string>() : patternTreeUnitModel.DataObject.HighFreqManager.DtInfos.Keys.ToList<string>();
        // Cleared in both modes, so a full reload also absorbs pending new keys and they are not
        // appended a second time on the next incremental pass.
        patternTreeUnitModel.DataObject.HighFreqManager.NewInfoKeys.Clear();
        CPatternHighFreqInfo patternHighFreqInfo = (CPatternHighFreqInfo) null;
        // The batch update is opened with true only in full mode, when the whole list is being
        // rebuilt. Per-item Add notifications are grouped for the duration of the using block.
        using (this.HighFreqInfos.BatchUpdate<CPatternHighFreqInfo>(!bCheckChanged))
        {
          foreach (string key in stringList)
          {
            // A key with no matching entry in DtInfos is skipped silently instead of adding a null
            // row.
            if (patternTreeUnitModel.DataObject.HighFreqManager.DtInfos.TryGetValue(key, out patternHighFreqInfo))
              this.HighFreqInfos.Add(patternHighFreqInfo);
          }
        }
      }
    }

    /// <summary>
    /// Builds one response group per unit, keyed by unit name and group name, holding that unit's
    /// working orders. A unit with no orders still gets an empty group.
    /// </summary>
    public MoblilePatternMonitorSearchOrderSymblesResponse ReadSymblesOfPatternUnit(
      List<PatternUnitModel> listPatternUnit)
    {
      MoblilePatternMonitorSearchOrderSymblesResponse monitorSearchOrderSymblesResponse = new MoblilePatternMonitorSearchOrderSymblesResponse();
      foreach (PatternUnitModel patternUnit in listPatternUnit)
      {
        MobilePatternMonitorSymbleItemOfPatternOrder ofPatternOrder = new MobilePatternMonitorSymbleItemOfPatternOrder()
        {
          PatternOrder = new MobilePatternMonitorReqOrderItem()
          {
            Code = patternUnit.UnitName,
            Pattern = patternUnit.GroupName
          }
        };
        monitorSearchOrderSymblesResponse.Data.Add(ofPatternOrder);
        List<CPatternOrder> outOrderList;
        List<CPatternOrder> outTradeList;
        // GetOrders fills both lists; only the order list is used here, and the trade list is read
        // in ReadTradesOfPatternUnit.
        patternUnit.OrderManager.GetOrders(out outOrderList, out outTradeList);
        foreach (CPatternOrder cpatternOrder in outOrderList)
        {
          if (cpatternOrder != null)
          {
            string bymarketcode = string.Empty;
            string codeNameByCodeId = GoodsPropertyService.Instance.GetCodeNameByCodeID(cpatternOrder.GoodsKey, ref bymarketcode);
            // When the lookup reports a non-empty market code, the plain goods code is shown in
            // place of the looked-up name.
            if (!string.IsNullOrEmpty(bymarketcode))
              codeNameByCodeId = cpatternOrder.GoodsCode;
            ofPatternOrder.Data.Add(new MobilePatternMonitorSymbleItem()
            {
              Account = cpatternOrder.Account,
              CreateDateTimett = NormalCommon.DateTimeToTimett(NormalCommon.UnixMillTimeToDateTime(cpatternOrder.Time)),
              Direct = cpatternOrder.StrSide,
              Flag = cpatternOrder.StrClose,
              Goods = new MobilePatternMonitorGoodsItem()
              {
                Code = cpatternOrder.GoodsCode,
                Name = codeNameByCodeId
              },
              Price = cpatternOrder.Price,
              Quantity = cpatternOrder.Volume,
              Remark = cpatternOrder.Details
            });
          }
        }
      }
      return monitorSearchOrderSymblesResponse;
    }

    /// <summary>
    /// Same layout as ReadSymblesOfPatternUnit but built from the trade list, and it adds exchange
    /// ID, status, last-trade time and filled volume and average price.
    /// </summary>
    public MoblilePatternMonitorSearchOrderEntrustResponse ReadTradesOfPatternUnit(
      List<PatternUnitModel> listPatternUnit)
    {
      MoblilePatternMonitorSearchOrderEntrustResponse entrustResponse = new MoblilePatternMonitorSearchOrderEntrustResponse();
      foreach (PatternUnitModel patternUnit in listPatternUnit)
      {
        MobilePatternMonitorTradeOrderItemOfPatternOrder ofPatternOrder = new MobilePatternMonitorTradeOrderItemOfPatternOrder()
        {
          PatternOrder = new MobilePatternMonitorReqOrderItem()
          {
            Code = patternUnit.UnitName,
            Pattern = patternUnit.GroupName
          }
        };
        entrustResponse.Data.Add(ofPatternOrder);
        List<CPatternOrder> outOrderList;
        List<CPatternOrder> outTradeList;
        patternUnit.OrderManager.GetOrders(out outOrderList, out outTradeList);
        foreach (CPatternOrder cpatternOrder in outTradeList)
        {
          if (cpatternOrder != null)
          {
            string bymarketcode = string.Empty;
            string codeNameByCodeId = GoodsPropertyService.Instance.GetCodeNameByCodeID(cpatternOrder.GoodsKey, ref bymarketcode);
            // Same rule as for orders: a non-empty market code shows the goods code as the name.
            if (!string.IsNullOrEmpty(bymarketcode))
              codeNameByCodeId = cpatternOrder.GoodsCode;
            ofPatternOrder.Data.Add(new MobilePatternMonitorTradeOrderItem()
            {
              Account = cpatternOrder.Account,
              CreateDateTimett = NormalCommon.DateTimeToTimett(NormalCommon.UnixMillTimeToDateTime(cpatternOrder.Time)),
              Direct = cpatternOrder.StrSide,
              Flag = cpatternOrder.StrClose,
              Goods = new MobilePatternMonitorGoodsItem()
              {
                Code = cpatternOrder.GoodsCode,
                Name = codeNameByCodeId
              },
              Price = cpatternOrder.Price,
              Quantity = cpatternOrder.Volume,
              Remark = cpatternOrder.Details,
              Code = cpatternOrder.ExchID,
              LastSuccessDateTimett = NormalCommon.DateTimeToTimett(NormalCommon.UnixMillTimeToDateTime(cpatternOrder.LastTradeTime)),
              Status = cpatternOrder.StrStatus,
              SuccessAvgPrice = cpatternOrder.TradeAvgPrice,
              SuccessQuantity = cpatternOrder.TradeVolume
            });
          }
        }
      }
      return entrustResponse;
    }

    /// <summary>
    /// 合约表是否重新生成交易合约
    /// </summary>
    public bool IsRecreateTradeGoods()
    {
      return this.PatternHighFreqService.IsRecreateTradeGoods();
    }

    /// <summary>
    /// 设置代理单元刷新成交合约
    /// </summary>
    /// <param name="tradeUnitDic"></param>
    public void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic)
    {
      this.PatternHighFreqService.SetRefreshTradeUnitList(tradeUnitDic);
    }

    /// <summary>
    /// 发送当前代理单元的合约
    /// </summary>
    public void SendCodeId()
    {
      try
      {
        GoodsKey goodsKey = (GoodsKey) null;
        // DataObject is dereferenced without a null check, so a current unit is expected to always
        // carry one. A negative GoodsID means no contract is chosen and nothing is sent.
        if (this.CurrentTradeUnit != null && this.CurrentTradeUnit.DataObject.Loaded && this.CurrentTradeUnit.GoodsID >= 0)
        {
          // The contract is looked up by ID in the unit's own goods list; if the ID is not in that
          // list, nothing is sent.
          TradeGoodsModel tradeGoodsModel = this.CurrentTradeUnit.DataObject.Goods.Find((Predicate<TradeGoodsModel>) (c => c.ID == this.CurrentTradeUnit.GoodsID));
          if (tradeGoodsModel == null)
            return;
          goodsKey = tradeGoodsModel.GoodsSetting.GoodsKey;
        }
        if (goodsKey == null)
          return;
        // false and null are passed through unchanged to the base-class overload that broadcasts
        // the code ID to linked views.
        this.SendCodeId(goodsKey.ConvertToCodeID(), false, (object) null);
      }
      catch (Exception ex)
      {
        Logger.Error("代理运行发生异常", ex);
      }
    }

    /// <summary>
    /// 代理服务
    /// </summary>
    public IPatternHighFreqService PatternHighFreqService { get; private set; }

    public IPatternLogService PatternLogService { get; private set; }

    /// <summary>
    /// 批量建立代理单元
    /// </summary>
    public DelegateCommand BatchNewTradeUnitCommand { get; set; }

    /// <summary>
    /// 克隆代理单元
    /// </summary>
    public DelegateCommand CloneTradeUnitCommand { get; set; }

    /// <summary>
    /// 导入代理单元
    /// </summary>
    public DelegateCommand ImportTradeUnitCommand { get; set; }

    /// <summary>
    /// 导出代理单元
    /// </summary>
    public DelegateCommand ExportTradeUnitCommand { get; set; }

    /// <summary>
    /// 导出所有代理单元
    /// </summary>
    public DelegateCommand ExportAllTradeUnitCommand { get; set; }

    /// <summary>
    /// 启动单个代理单元
    /// </summary>
    public DelegateCommand StartTradeUnitCommand { get; set; }

    /// <summary>
    /// 全部启动代理单元
    /// </summary>
    public DelegateCommand StartAllTradeUnitCommand { get; set; }

    /// <summary>
    /// 停止单个代理单元
    /// </summary>
    public DelegateCommand StopTradeUnitCommand { get; set; }

    /// <summary>
    /// 停止全部代理单元
    /// </summary>
    public DelegateCommand StopAllTradeUnitCommand { get; set; }

    /// <summary>
    /// 建立代理单元
    /// </summary>
    public DelegateCommand<object> CreateTradeUnitCommand { get; set; }

    /// <summary>
    /// 关闭代理单元
    /// </summary>
    public DelegateCommand CloseTradeUnitCommand { get; set; }

    /// <summary>
    /// 即时交易关联合约
    /// </summary>
    public DelegateCommand AppendSubGoodsCommand { get; set; }

    /// <summary>
    /// 设置数据源
    /// </summary>
    public DelegateCommand SetDataSourceCommand { get; set; }

    /// <summary>
    /// 批量设置数据源
    /// </summary>
    public DelegateCommand BatchSetDataSourceCommand { get; set; }

    /// <summary>
    /// 批量设置
    /// </summary>
    public DelegateCommand BatchSettingCommand { get; set; }

    /// <summary>
    /// 按主图范围同步
    /// </summary>
    public DelegateCommand SyncByMainRangeCommand { get; set; }

    public DelegateCommand SwitchGoodsCommand { get; set; }

    /// <summary>
    /// 删除数据源
    /// </summary>
    public DelegateCommand DeleteDataSourceCommand { get; set; }

    /// <summary>
    /// 公式管理
    /// </summary>
    public DelegateCommand EditorTacticsCommand { get; set; }

    /// <summary>
    /// 参数优化
    /// </summary>
    public DelegateCommand ParamSettingCommand { get; set; }

    /// <summary>
    /// 组合设置
    /// </summary>
    public DelegateCommand PatternSettingCommand { get; set; }

    /// <summary>
    /// 复制组公式
    /// </summary>
    public DelegateCommand TacticsAryCopyCommand { get; set; }

    /// <summary>
    /// 重载公式
    /// </summary>
    public DelegateCommand ReloadTacticsCommand { get; set; }

    /// <summary>
    /// 复制账户权限
    /// </summary>
    public DelegateCommand CopyAccountRatesCommand { get; set; }

    /// <summary>
    /// 多选列表
    /// </summary>
    public DelegateCommand SelectAllUnitCommand { get; set; }

    /// <summary>
    /// 开启自动交易
    /// </summary>
    public DelegateCommand StartAutoTradeCommand { get; set; }

    /// <summary>
    /// 关闭自动交易
    /// </summary>
    public DelegateCommand StopAutoTradeCommand { get; set; }

    /// <summary>
    /// 启动自动交易
    /// </summary>
    public DelegateCommand<object> AutoTradeTradeUnitCommand { get; set; }

    /// <summary>
    /// 启动/停止算法交易
    /// </summary>
    public DelegateCommand<object> AlgorithmTradeUnitCommand { get; set; }

    /// <summary>
    /// 查看辅助曲线
    /// </summary>
    public DelegateCommand ShowAssitCurveCommand { get; set; }

    /// <summary>
    /// 查看K线
    /// </summary>
    public DelegateCommand ShowKChartCommand { get; set; }

    /// <summary>
    /// 代理交易明细
    /// </summary>
    public DelegateCommand ShowOrderHistoryCommand { get; set; }

    /// <summary>
    /// 代理组合向导
    /// </summary>
    public DelegateCommand PatternCreatorCommand { get; set; }

    /// <summary>
    /// 查看分层详情
    /// </summary>
    public DelegateCommand LayerDetailDataCommand { get; set; }

    /// <summary>
    /// 代理关闭前最后一次收尾
    /// </summary>
    public DelegateCommand CloseWinCommand { get; set; }

    /// <summary>
    /// 创建持续优化
    /// </summary>
    public DelegateCommand BatchCreateOptimizeTaskCommand { get; set; }

    /// <summary>
    /// 批量开启/关闭持续优化
    /// </summary>
    public DelegateCommand BatchInsertOptimizeTaskCommand { get; set; }

    /// <summary>
    /// 设置代理单元备注
    /// </summary>
    public DelegateCommand ChangeRemarkCommand { get; set; }

    public DelegateCommand ProfitTestCommand { get; set; }

    public DelegateCommand SelectUnitCommand { get; set; }

    public DelegateCommand GroupRenameCommand { get; set; }

    public DelegateCommand UnitRenameCommand { get; set; }

    public DelegateCommand QuickOrderCommand { get; set; }

    public DelegateCommand TraderCommand { get; set; }

    public DelegateCommand MulOrderCommand { get; set; }

    public DelegateCommand ExpandAllTradeUnitCommand { get; set; }

    public DelegateCommand StartAllAutoTradeCommand { get; set; }

    public DelegateCommand StopAllAutoTradeCommand { get; set; }

    public DelegateCommand LockTradeCommand { get; set; }

    public DelegateCommand LockRunCommand { get; set; }

    public DelegateCommand UnLockCommand { get; set; }

    public DelegateCommand<object> AppendToCustomQuoteCommand { get; set; }

    public DelegateCommand MaxWindowCommand { get; set; }

    public DelegateCommand OpenSummaryRptCommand { get; set; }

    public DelegateCommand TimerOptimizeTaskSettingCommand { get; set; }

    public DelegateCommand AppendTimerOptimizeTaskCommand { get; set; }

    #region 建立代理单元

    private void BatchNewTradeUnit_Executed()
    {
      // Existing unit file names are read once, before the dialog opens, and are used to detect
      // name clashes with the units about to be created.
      List<string> lsAllFileNames = this.PatternHighFreqService.GetAllTradeUnitFileNames();
      EBatchNewUnitPromptResult sPrompt = EBatchNewUnitPromptResult.AutoRename;
      CreateTradeUnitUC _UC = new CreateTradeUnitUC();
      CreateTradeUnitViewModel _ViewModel = _UC.ViewModel;
      _ViewModel.Reset(true, false);
      _ViewModel.OkAction = (Action<CancelEventArgs>) (x =>
      {
        // The group-name prefix is only validated when formulas are not being added and a prefix
        // was entered; an empty prefix is accepted.
        if (!_ViewModel.EnableAddFormula && !string.IsNullOrEmpty(_ViewModel.StrPreFix) && !NormalCommon.IsValidCode(_ViewModel.StrPreFix, false))
        {
          this.MessageBoxService.ShowMessage("代理单元组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
          x.Cancel = true;
        }
        else
        {
          // Setting Cancel here does not stop the checks that follow, so the duplicate-name prompt
          // can still appear after this message.
          if (_ViewModel.EnableAddFormula && _ViewModel.TacticsOnCreateUnitViewModel.Tactics.Count < 1)
          {
            this.MessageBoxService.ShowMessage("选择添加公式后，请最少添加一个公式", "提示", MessageButton.OK, MessageIcon.Information);
            x.Cancel = true;
          }
          // Reset on every OK press so an earlier answer never carries over into a later attempt.
          sPrompt = EBatchNewUnitPromptResult.AutoRename;
          if (!_ViewModel.IsBatchNewUnitHaveSameName(lsAllFileNames))
            return;
          // The user is asked how to handle duplicate names; only a Cancel answer keeps the dialog
          // open, and any other answer lets creation go ahead.
          sPrompt = _UC.GetPromptResult();
          if (sPrompt != EBatchNewUnitPromptResult.Change)
            return;
          x.Cancel = true;
        }
      });
      BriviVik.Common.Interface.FormOptions options = new BriviVik.Common.Interface.FormOptions("代理运行--新建代理单元")
      {
        Owner = (Form) null,
        FormSize = ((Control) _UC).Size,
        ShowDialog = true,
        ShowMaximizeBox = false,
        ShowMinimizeBox = false,
        ShowInTaskbar = false,
        NoResize = true,
        PressEscKeyToClose = true
      };
      // Everything after this runs only when the dialog closes with OK.
      if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl((UserControl) _UC, options) != DialogResult.OK)
        return;
      // Marks the workspace as changed and reloads every unit tree so the newly created units
      // appear in the list.
      this.WorkspaceIsChanged = true;
      this.ReadAllDtTreeUnits(false, false);
      // The progress info is filled in with a single step, but it is not pushed onto the progress
      // queue.
      TradeUnitProgressInfo progressInfo = new TradeUnitProgressInfo();
      progressInfo.ProcName = "正在创建代理单元";
      progressInfo.Current = 1;
      progressInfo.Total = 1;
    }

    #endregion
  }
}
