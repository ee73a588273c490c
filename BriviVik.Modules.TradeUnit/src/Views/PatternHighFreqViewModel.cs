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
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;
using System.IO;
using System.Threading.Tasks;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Services.Tactic;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using DevExpress.XtraGrid.Columns;
using DalnoTia.Modules.Interfaces.TradeUnit;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraEditors;
using SELREREX.TradeChart;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Model;
using ZenleTec.Modules.Interfaces.Rpt;
using BriviVik.Modules.Common.ViewModel.Common;
using DevExpress.Utils;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using BriviVik.Modules.TradeUnit.Resources;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Quote;
using BriviVik.Common.Services;

namespace BriviVik.Modules.TradeUnit.Views
{
    using DevExpress.XtraTab;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Layout;
    using BriviVik.Entities;
    using GoodsProperty = ZenleTec.Services.Model.GoodsProperty;
    using BriviVik.Modules.Common.View;
    using BriviVik.Modules.Common.ViewModel;
    using LanroVik;
    using DevExpress.Data;
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export(typeof (PatternHighFreqViewModel))]
  /// <summary>
  /// ViewModel
  /// </summary>
  /// 组合代理列表ViewModel
  /// 代理运行(高频模式)界面--视图模型
  ///     股指期货日内设置Model
  public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
  {
    /// <summary>
    /// Hand-off queue for progress of long-running unit operations: producers enqueue through
    /// PushProgressInfo and a reader takes items through PopProgressInfo. ConcurrentQueue makes
    /// each single enqueue and dequeue thread-safe, which matters because the start commands push
    /// from Task.Run threads while the reader runs elsewhere.
    /// </summary>
    internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();
    private readonly IInstanceService instanceService = ServiceLocator.Current.GetInstance<IInstanceService>();
    private readonly TradeUnitSplitInfo tradeUnitSplitInfo = new TradeUnitSplitInfo()
    {
      Period = 12,
      Repeat = 3
    };
    /// <summary>
    /// Remembers the last choices made in the add-to-custom-quote dialog.
    /// AppendToCustomQuote_Executed seeds each new dialog from this object and copies the confirmed
    /// choices back into it after OK, so the choices carry over between calls on the same view
    /// model instance.
    /// </summary>
    private readonly AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();

    /// <summary>
    /// MEF builds this view model with the service injected, and NonShared gives each import its
    /// own instance. The log service is taken from the service locator instead of being injected.
    /// </summary>
    [ImportingConstructor]
    public PatternHighFreqViewModel(IPatternHighFreqService service)
    {
      this.PatternHighFreqService = service;
      this.PatternLogService = ServiceLocator.Current.GetInstance<IPatternLogService>();
      // Starts collapsed: ExpandImage gets the collapse image while IsExpand is still false, so
      // the first expand-all command switches every unit to expanded.
      this.SetExpandImage(false);
      this.WorkspaceIsChanged = false;
      // Runs the base class's CancelAllGroupCmd once during construction, before any command of
      // this class is created.
      this.CancelAllGroupCmd.Execute(null);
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
      // Both optimize-task commands share BatchInsertOptimizeTask_CanExecuted as their can-execute
      // check, and that check returns true, so neither command is disabled by it.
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
      // The service's TradeUnits collection object is exposed as is, so units the service adds or
      // removes show up in the grid without any copying here.
      this.TradeUnits = this.PatternHighFreqService.TradeUnits;
      this.SummaryData = this.PatternHighFreqService.SummaryData;
      this.SelectedTradeUnits = new ObservableCollection<PatternBaseModel>();
      // Each OrderConfirm event raised by the service opens the order confirmation view through
      // ProgramTradeService_OrderConfirm.
      this.PatternHighFreqService.OrderConfirm += new EventHandler<EventArgs>(this.ProgramTradeService_OrderConfirm);
      this.HighFreqInfos = new BindingList<CPatternHighFreqInfo>();
      this.PatternLogItems = new List<PatternLogItem>();
    }

    /// <summary>
    /// Caps the queue at two pending items: when two are already waiting, the new item is dropped,
    /// so a fast producer cannot flood a slow reader. Callers reuse one TradeUnitProgressInfo per
    /// operation and raise its Current before each push, so a queued entry is a reference to that
    /// live object and shows its latest values when it is dequeued.
    /// </summary>
    internal void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
    {
      if (this.UnitsProgressQueue.Count >= 2)
        return;
      this.UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
    }

    /// <summary>
    /// Non-blocking read: returns the oldest pending item, or null when the queue is empty.
    /// </summary>
    internal TradeUnitProgressInfo PopProgressInfo()
    {
      TradeUnitProgressInfo result;
      return this.UnitsProgressQueue.TryDequeue(out result) ? result : null;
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
        return this.GetProperty<PatternBaseModel>(() => this.CurrentTradeUnit);
      }
      set
      {
        this.SetProperty<PatternBaseModel>(() => this.CurrentTradeUnit, value);
        // The new value is stored first, so SendCodeId reads the newly focused row when it
        // republishes the goods code.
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
      // The sort settings live on the service; this property only forwards them and raises no
      // change notification of its own.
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
        return this.GetProperty<bool>(() => this.EnableAssitCurve);
      }
      set
      {
        this.SetProperty<bool>(() => this.EnableAssitCurve, value);
      }
    }

    /// <summary>
    /// 代理行情接收开关
    /// </summary>
    public bool EnableQuoteEx
    {
      get
      {
        return this.GetProperty<bool>(() => this.EnableQuoteEx);
      }
      set
      {
        this.SetProperty<bool>(() => this.EnableQuoteEx, value);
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
        return this.GetProperty<string>(() => this.ExpandImage);
      }
      set
      {
        this.SetProperty<string>(() => this.ExpandImage, value);
      }
    }

    /// <summary>
    /// 刷新代理数据
    /// </summary>
    /// <param name="withquote">是否传递行情</param>
    public void RefreshData(bool withquote)
    {
      // After the service refresh, HighFreqInfos is rebuilt from every key, because false turns
      // off the changed-keys shortcut.
      this.PatternHighFreqService.Refresh(withquote);
      this.CheckRefreshHighFreqInfos(false);
    }

    /// <summary>
    /// Mirrors the focused unit's HighFreqManager into HighFreqInfos. With bCheckChanged true, only
    /// the keys listed in NewInfoKeys are added; with false, every key in DtInfos is taken.
    /// NewInfoKeys is emptied on every pass that reaches a unit, so each new key is handed over
    /// once.
    /// </summary>
    public void CheckRefreshHighFreqInfos(bool bCheckChanged = true)
    {
      PatternTreeUnitModel patternTreeUnitModel = this.CurrentTradeUnit as PatternTreeUnitModel;
      // No focused row, or a focused goods row, which fails the cast to PatternTreeUnitModel: the
      // list is emptied. Clear is skipped when the list is already empty, so no needless reset
      // notification fires.
      if (patternTreeUnitModel == null || patternTreeUnitModel.DataObject == null)
      {
        if (this.HighFreqInfos.Count <= 0)
          return;
        this.HighFreqInfos.Clear();
      }
      else
      {
        // A pending data-cleared flag forces one full rebuild and is reset here, so the next call
        // goes back to incremental mode.
        if (patternTreeUnitModel.DataObject.HighFreqManager.IsDataCleared)
        {
          patternTreeUnitModel.DataObject.HighFreqManager.IsDataCleared = false;
          bCheckChanged = false;
        }
        // Incremental call with nothing new: the list is left untouched.
        if (bCheckChanged && patternTreeUnitModel.DataObject.HighFreqManager.NewInfoKeys.Count == 0)
          return;
        // Example: in incremental mode with NewInfoKeys holding k1 and k2 and DtInfos holding only
        // k1, one item is added and k2 is skipped by TryGetValue. In full mode the key list is
        // every key in DtInfos.
        List<string> stringList = bCheckChanged ? patternTreeUnitModel.DataObject.HighFreqManager.NewInfoKeys.ToList<string>() : patternTreeUnitModel.DataObject.HighFreqManager.DtInfos.Keys.ToList<string>();
        patternTreeUnitModel.DataObject.HighFreqManager.NewInfoKeys.Clear();
        CPatternHighFreqInfo patternHighFreqInfo = null;
        // The flag passed to BatchUpdate is true exactly when bCheckChanged is false, that is on a
        // full rebuild. This method itself does not call Clear on HighFreqInfos on that path.
        using (this.HighFreqInfos.BatchUpdate<CPatternHighFreqInfo>(!bCheckChanged))
        {
          foreach (string key in stringList)
          {
            if (patternTreeUnitModel.DataObject.HighFreqManager.DtInfos.TryGetValue(key, out patternHighFreqInfo))
              this.HighFreqInfos.Add(patternHighFreqInfo);
          }
        }
      }
    }

    /// <summary>
    /// Builds the order-list response for the given units. Each unit gets one entry keyed by its
    /// unit name and group name, holding one item per non-null order from its order list; the trade
    /// list returned by GetOrders is not read here. A unit with no orders still gets an entry with
    /// no items.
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
        patternUnit.OrderManager.GetOrders(out outOrderList, out outTradeList);
        foreach (CPatternOrder cpatternOrder in outOrderList)
        {
          if (cpatternOrder != null)
          {
            string bymarketcode = string.Empty;
            // GetCodeNameByCodeID returns a display name and may fill bymarketcode through ref;
            // when bymarketcode comes back non-empty, the raw goods code replaces the display
            // name.
            string codeNameByCodeId = GoodsPropertyService.Instance.GetCodeNameByCodeID(cpatternOrder.GoodsKey, ref bymarketcode);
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
    /// Same shape as ReadSymblesOfPatternUnit, but it reads the trade list from GetOrders and adds
    /// the exchange ID, last trade time, status, average traded price and traded volume to each
    /// item.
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
      // Publishes the goods code of the focused row. Only a goods row qualifies: the unit must be
      // loaded, GoodsID must be non-negative and must match one of the unit's goods; otherwise
      // nothing is sent. Exceptions are logged and not rethrown, because this method runs from the
      // CurrentTradeUnit setter and after goods edits.
      try
      {
        GoodsKey goodsKey = null;
        if (this.CurrentTradeUnit != null && this.CurrentTradeUnit.DataObject.Loaded && this.CurrentTradeUnit.GoodsID >= 0)
        {
          TradeGoodsModel tradeGoodsModel = this.CurrentTradeUnit.DataObject.Goods.Find(c => c.ID == this.CurrentTradeUnit.GoodsID);
          if (tradeGoodsModel == null)
            return;
          goodsKey = tradeGoodsModel.GoodsSetting.GoodsKey;
        }
        if (goodsKey == null)
          return;
        // The code ID goes to the base class overload, with false and null for its other two
        // arguments.
        this.SendCodeId(goodsKey.ConvertToCodeID(), false, null);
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
      // The file names of all open units are read before the dialog opens, so the OK handler can
      // check the batch names against them.
      List<string> lsAllFileNames = this.PatternHighFreqService.GetAllTradeUnitFileNames();
      EBatchNewUnitPromptResult sPrompt = EBatchNewUnitPromptResult.AutoRename;
      CreateTradeUnitUC _UC = new CreateTradeUnitUC();
      CreateTradeUnitViewModel _ViewModel = _UC.ViewModel;
      _ViewModel.Reset(true, false);
      // OK handler; setting x.Cancel keeps the dialog open. The checks run in this order: prefix
      // validity when formulas are off, at least one formula when formulas are on, then the
      // duplicate-name prompt.
      _ViewModel.OkAction = (Action<CancelEventArgs>) (x =>
      {
        if (!_ViewModel.EnableAddFormula && !string.IsNullOrEmpty(_ViewModel.StrPreFix) && !NormalCommon.IsValidCode(_ViewModel.StrPreFix, false))
        {
          this.MessageBoxService.ShowMessage("代理单元组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
          x.Cancel = true;
        }
        else
        {
          // Unlike the prefix check, this check does not return, so the duplicate-name check below
          // still runs and may prompt. x.Cancel stays true whatever that prompt returns, since
          // nothing resets it.
          if (_ViewModel.EnableAddFormula && _ViewModel.TacticsOnCreateUnitViewModel.Tactics.Count < 1)
          {
            this.MessageBoxService.ShowMessage("选择添加公式后，请最少添加一个公式", "提示", MessageButton.OK, MessageIcon.Information);
            x.Cancel = true;
          }
          sPrompt = EBatchNewUnitPromptResult.AutoRename;
          // No clash with the names of open units: the dialog closes with AutoRename.
          if (!_ViewModel.IsBatchNewUnitHaveSameName(lsAllFileNames))
            return;
          // The names clash, so the prompt decides. Only Change keeps the dialog open so the
          // prefix can be edited; any other answer lets it close with that choice.
          sPrompt = _UC.GetPromptResult();
          if (sPrompt != EBatchNewUnitPromptResult.Change)
            return;
          x.Cancel = true;
        }
      });
      BriviVik.Common.Interface.FormOptions options = new BriviVik.Common.Interface.FormOptions("代理运行--新建代理单元")
      {
        Owner = null,
        FormSize = ((Control) _UC).Size,
        ShowDialog = true,
        ShowMaximizeBox = false,
        ShowMinimizeBox = false,
        ShowInTaskbar = false,
        NoResize = true,
        PressEscKeyToClose = true
      };
      // Any result other than OK leaves the workspace untouched.
      if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl((UserControl) _UC, options) != DialogResult.OK)
        return;
      // OK marks the workspace as changed.
      this.WorkspaceIsChanged = true;
      this.ReadAllDtTreeUnits(false, false);
      TradeUnitProgressInfo progressInfo = new TradeUnitProgressInfo();
      progressInfo.ProcName = "正在创建代理单元";
      progressInfo.Current = 1;
      progressInfo.Total = 1;
    }

    #endregion

        #region BatchNewUnit

        /// <summary>
        /// Creates units from goods settings. In BatchUnit mode each goods setting gets its own
        /// unit; otherwise one unit receives every goods setting and is named after the first.
        /// Names are the prefix plus Goods_TermDescEx. sPrompt settles clashes with htAllNameUnits:
        /// Ignore skips the goods, Recover removes the open unit first, and any other value creates
        /// the unit beside it under the name the service returns.
        /// </summary>
        private void BatchNewUnitGoods(string strPreFix, List<GoodsSettingModel> lsNewGoods, Dictionary<string, PatternTreeUnitModel> htAllNameUnits,
            EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics)
        {
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                // Total is the goods count and Current rises by one per goods, whether skipped or
                // created. With 3 goods the pushes carry Current 1, 2 and 3, subject to the
                // two-item cap in PushProgressInfo.
                var procInfo = new TradeUnitProgressInfo() { ProcName = "正在创建代理单元", Current = 0, Total = lsNewGoods.Count };
                foreach (var goodsSetting in lsNewGoods)
                {
                    var uniNameBaseModel = new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", goodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, goodsSetting.DataRangeSetting.DataRange.TermDescEx));
                    if (htAllNameUnits.ContainsKey(uniNameBaseModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            procInfo.Current++;
                            PushProgressInfo(procInfo);
                            continue;
                        }
                        else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            // Recover removes the open unit from the service and from the name
                            // map, so the map keeps matching what is open for the rest of the
                            // batch.
                            PatternHighFreqService.RemoveTradeUnit(htAllNameUnits[uniNameBaseModel.FileName].DataObject);
                            htAllNameUnits.Remove(uniNameBaseModel.FileName);
                        }
                    }

                    // The service is asked for the final file name within the group before the
                    // unit is created; GroupName is then set on the model from the computed group.
                    string strNewTradeUnitFileName = PatternHighFreqService.NewTradeUnitNameWithGroup(uniNameBaseModel.GroupName, uniNameBaseModel.UnitName);
                    PatternUnitModel tradeUnitModel = PatternHighFreqService.CreateTradeUnit(uniNameBaseModel.GroupName, strNewTradeUnitFileName);
                    tradeUnitModel.GroupName = uniNameBaseModel.GroupName;
                    // Goods are appended before tactics. A goods failure is only reported: the
                    // unit stays created and still receives the tactics.
                    var nativeErr = PatternHighFreqService.AppendTradeGoodsItems(tradeUnitModel, new List<GoodsSettingModel>(){goodsSetting});
                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        PatternHighFreqService.AppendTradeFormulaItems(tradeUnitModel, lsNewTactics);
                    }
                    if (nativeErr != null && nativeErr.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("在代理单元:{0}上插入合约:{1}失败，原因:{2}", tradeUnitModel.ShowName,
                                                                                                                 goodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, nativeErr.note));
                    }

                    procInfo.Current++;
                    PushProgressInfo(procInfo);
                }
            }
            else
            {
                // Single-unit mode: an empty list creates nothing and pushes no progress.
                var goodsSetting = lsNewGoods.FirstOrDefault();
                if (goodsSetting == null)
                {
                    return;
                }
                // Progress is 1 of 1 from the start and is pushed once, either at the end or on an
                // Ignore skip.
                var procInfo = new TradeUnitProgressInfo() { ProcName = "正在创建代理单元", Current = 1, Total = 1 };
                var uniNameBaseModel = new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", goodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, goodsSetting.DataRangeSetting.DataRange.TermDescEx));
                if (htAllNameUnits.ContainsKey(uniNameBaseModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(procInfo);
                        return;
                    }
                    else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        PatternHighFreqService.RemoveTradeUnit(htAllNameUnits[uniNameBaseModel.FileName].DataObject);
                        htAllNameUnits.Remove(uniNameBaseModel.FileName);
                    }
                }

                string strNewTradeUnitFileName = PatternHighFreqService.NewTradeUnitNameWithGroup(uniNameBaseModel.GroupName, uniNameBaseModel.UnitName);
                PatternUnitModel tradeUnitModel = PatternHighFreqService.CreateTradeUnit(uniNameBaseModel.GroupName, strNewTradeUnitFileName);
                tradeUnitModel.GroupName = uniNameBaseModel.GroupName;
                // Every goods setting goes into this one unit; a new List built from lsNewGoods is
                // passed, so the service does not receive the caller's list object.
                var nativeErr = PatternHighFreqService.AppendTradeGoodsItems(tradeUnitModel, new List<GoodsSettingModel>(lsNewGoods));
                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    PatternHighFreqService.AppendTradeFormulaItems(tradeUnitModel, lsNewTactics);
                }
                if (nativeErr != null && nativeErr.no != NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, 
                        string.Format("在代理单元:{0}上插入合约:{1}失败，原因:{2}", tradeUnitModel.ShowName, goodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, nativeErr.note));
                }
                PushProgressInfo(procInfo);
            }
        }

        /// <summary>
        /// Same flow as BatchNewUnitGoods, but for plates: names are the prefix plus each plate's
        /// GoodsCode, and a plate contributes its whole GoodsSettingList.
        /// </summary>
        private void BatchNewUnitWithPlate(string strPreFix, List<PlateModel> listNewPlate, Dictionary<string, PatternTreeUnitModel> htAllNameUnits,
            EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics)
        {
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                var procInfo = new TradeUnitProgressInfo() { ProcName = "正在创建代理单元", Current = 0, Total = listNewPlate.Count };
                foreach (var plateModel in listNewPlate)
                {
                    var uniNameBaseModel = new UnitNameBaseModel(strPreFix, plateModel.GoodsCode);
                    if (htAllNameUnits.ContainsKey(uniNameBaseModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            procInfo.Current++;
                            PushProgressInfo(procInfo);
                            continue;
                        }
                        else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            PatternHighFreqService.RemoveTradeUnit(htAllNameUnits[uniNameBaseModel.FileName].DataObject);
                            htAllNameUnits.Remove(uniNameBaseModel.FileName);
                        }
                    }

                    string strNewTradeUnitFileName = PatternHighFreqService.NewTradeUnitNameWithGroup(uniNameBaseModel.GroupName, uniNameBaseModel.UnitName);
                    PatternUnitModel tradeUnitModel = PatternHighFreqService.CreateTradeUnit(uniNameBaseModel.GroupName, strNewTradeUnitFileName);
                    tradeUnitModel.GroupName = uniNameBaseModel.GroupName;
                    // In BatchUnit mode each unit receives the goods of one plate.
                    var nativeErr = PatternHighFreqService.AppendTradeGoodsItems(tradeUnitModel, plateModel.GoodsSettingList);
                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        PatternHighFreqService.AppendTradeFormulaItems(tradeUnitModel, lsNewTactics);
                    }
                    if (nativeErr != null && nativeErr.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("在代理单元:{0}上插入板块合约:{1}失败，原因:{2}", tradeUnitModel.ShowName,
                                                                                                                 plateModel.ReadGoodsDesc(), nativeErr.note));
                    }

                    procInfo.Current++;
                    PushProgressInfo(procInfo);
                }
            }
            else
            {
                var plateModel = listNewPlate.FirstOrDefault();
                if (plateModel == null)
                {
                    return;
                }
                var procInfo = new TradeUnitProgressInfo() { ProcName = "正在创建代理单元", Current = 1, Total = 1 };
                var uniNameBaseModel = new UnitNameBaseModel(strPreFix, plateModel.GoodsCode);
                if (htAllNameUnits.ContainsKey(uniNameBaseModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(procInfo);
                        return;
                    }
                    else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        PatternHighFreqService.RemoveTradeUnit(htAllNameUnits[uniNameBaseModel.FileName].DataObject);
                        htAllNameUnits.Remove(uniNameBaseModel.FileName);
                    }
                }

                string strNewTradeUnitFileName = PatternHighFreqService.NewTradeUnitNameWithGroup(uniNameBaseModel.GroupName, uniNameBaseModel.UnitName);
                PatternUnitModel tradeUnitModel = PatternHighFreqService.CreateTradeUnit(uniNameBaseModel.GroupName, strNewTradeUnitFileName);
                tradeUnitModel.GroupName = uniNameBaseModel.GroupName;
                // Merged mode: the goods of all plates go into one unit named after the first
                // plate; the capacity of 50 per plate only presizes the list. The failure message
                // names only the first plate.
                List<GoodsSettingModel> lsNewGoods = new List<GoodsSettingModel>(listNewPlate.Count * 50);
                foreach (var item in listNewPlate)
                {
                    lsNewGoods.AddRange(item.GoodsSettingList);
                }
                var nativeErr = PatternHighFreqService.AppendTradeGoodsItems(tradeUnitModel, lsNewGoods);
                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    PatternHighFreqService.AppendTradeFormulaItems(tradeUnitModel, lsNewTactics);
                }
                if (nativeErr != null && nativeErr.no != NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                        string.Format("在代理单元:{0}上叠加插入板块合约:{1}失败，原因:{2}", tradeUnitModel.ShowName, plateModel.ReadGoodsDesc(), nativeErr.note));
                }
                PushProgressInfo(procInfo);
            }
        }

        #endregion

        /// <summary>
        /// Clones the selected loaded units into a new group. Each clone is a new PatternUnitModel
        /// built from its source unit, moved to the new group, optionally given a new main goods,
        /// and queued on one load task that runs after the loop.
        /// </summary>
        private void CloneTradeUnit_Executed()
        {
            var selectUnits = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var allNames = PatternHighFreqService.GetAllTradeUnitFileNames();

            var view = new CloneRenameUC();
            var viewModel = view.ViewModel;
            // The group box is prefilled from the focused unit, which may differ from the
            // selection; with no focused unit it starts as null.
            viewModel.FixStr = CurrentTradeUnit?.DataObject.GroupName;

            //检查
            view.CheckFunc = () =>
            {
                if (string.IsNullOrWhiteSpace(viewModel.FixStr))
                {
                    DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请输入克隆后的组名！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (!NormalCommon.IsValidCode(viewModel.FixStr, false))
                {
                    DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (viewModel.EnableChangeMainGoods)
                {
                    if (viewModel.MainGoods == null || string.IsNullOrEmpty(viewModel.StrMainGoods))
                    {
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "选择了修改主商品，请设置修改后的主商品", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                }

                // Clone names are checked against all open names and against each other. Each
                // accepted name joins the working list, so when two selected units would get the
                // same name in the new group, the second one fails.
                var cloneGroupAllNames = new List<string>(allNames);
                foreach (var item in selectUnits)
                {
                    string fileName = item.GetFileNameWithNewGroup(viewModel.FixStr);
                    if (cloneGroupAllNames.Contains(fileName))
                    {
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, string.Format("克隆单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    cloneGroupAllNames.Add(fileName);
                }
                return true;
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, new FormOptions("克隆代理单元", view.Size, true, null)) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            GoodsSettingModel mainGoodsSetting = null;
            if (viewModel.EnableChangeMainGoods)
            {
                // The replacement main goods setting is built once from defaults for the chosen
                // key, named from the code name lookup, and shared by every clone below.
                mainGoodsSetting = ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(viewModel.MainGoods, false);
                string groupdesc = string.Empty;
                mainGoodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(viewModel.MainGoods, ref groupdesc);
            }

            ITradeUnitLoadTask task = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            foreach (var item in selectUnits)
            {
                PatternUnitModel sourceUnitModel = new PatternUnitModel(item, false);
                sourceUnitModel.GroupName = viewModel.FixStr;
                if (viewModel.EnableChangeMainGoods)
                {
                    var mainTradeGoodsModel = sourceUnitModel.Goods.FirstOrDefault();
                    // A clone without goods gets the shared main setting as its first goods.
                    if (mainTradeGoodsModel == null)
                    {
                        sourceUnitModel.Goods.Add(new TradeGoodsModel(mainGoodsSetting));
                    }
                    else if (!mainTradeGoodsModel.GoodsSetting.GoodsKey.Equals(viewModel.MainGoods))
                    {
                        // First goods with a different key: the range setting read from the
                        // clone's first goods takes the new key and is lent to the shared main
                        // setting only long enough to build a new GoodsSettingModel from it. The
                        // shared setting's own range is put back afterwards, so the next clone
                        // starts from the same state. A first goods already on the chosen key is
                        // left as is.
                        var oldGoodKey = mainGoodsSetting.DataRangeSetting;
                        var newDataRangeSetting = mainTradeGoodsModel.GoodsSetting.DataRangeSetting;
                        newDataRangeSetting.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(viewModel.MainGoods);
                        mainGoodsSetting.DataRangeSetting = newDataRangeSetting;
                        mainTradeGoodsModel.GoodsSetting = new GoodsSettingModel(mainGoodsSetting);
                        mainGoodsSetting.DataRangeSetting = oldGoodKey;
                    }
                }
                // Loads are only queued on the task here.
                PatternHighFreqService.LoadTradeUnit(sourceUnitModel, task, true);
                WorkspaceIsChanged = true;
            }
            // One Run starts every queued clone load, after all of them are queued.
            task.Run();
        }

        /// <summary>
        /// Import callback: reads one unit XML file whose root element is PatternUnit. Files that
        /// carry OldName but no UnitName get their names rebuilt from OldName. The null check shows
        /// that Deserialize may return null, and that null is passed on as is.
        /// </summary>
        private object GetImportPathObject(string path)
        {
            PatternUnitModel patternUnitModel = XmlSerialize.Deserialize<PatternUnitModel>(path, "PatternUnit", true);
            if (patternUnitModel != null
                && string.IsNullOrEmpty(patternUnitModel.UnitName)
                && !string.IsNullOrEmpty(patternUnitModel.OldName))
            {
                patternUnitModel.ResetNamesWithFileNameAndOldGroup(patternUnitModel.OldName);
            }
            return patternUnitModel;
        }

        /// <summary>
        /// Imports unit files chosen in the rename dialog. The OK check resolves name clashes and
        /// replaces the dialog's unit map with a deduplicated one. Each unit is then renamed,
        /// replaces any open unit with the same file name, and is queued on one load task.
        /// </summary>
        private void ImportTradeUnit_Executed()
        {
            var view = new ImportRenameUC();
            var viewModel = view.ViewModel;

            viewModel.Init(GetImportPathObject, "代理单元文件(*.xml)|*.xml");

            // Snapshot of the open units by file name, taken before the dialog; it is used both
            // for clash detection and for removal after OK.
            var htAllNameUnits = ReadAllDtTreeUnits(false, false);

            //检查
            view.CheckOkFunc = () =>
            {
                if (viewModel.DtUnits.Count < 1)
                {
                    DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请选择要导入的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (viewModel.EnableFix)
                {
                    if (string.IsNullOrEmpty(viewModel.FixStr))
                    {
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.FixStr, false))
                    {
                        DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, "组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                }

                // Deduplication key: the file name the unit will have, using the new group when
                // EnableFix is on. A key seen twice keeps the later unit and is listed as a clash,
                // and a key that is already open is listed too. Example: two files that map to one
                // key under the new group leave one entry, and that key appears in the overwrite
                // prompt.
                var sameNames = new List<string>();
                Dictionary<string, object> noSameNameUnits = new Dictionary<string, object>(viewModel.DtUnits.Count);
                foreach (var item in viewModel.DtUnits)
                {
                    var value = item.Value as PatternUnitModel;
                    var key = viewModel.EnableFix ? value.GetFileNameWithNewGroup(viewModel.FixStr) : item.Key;
                    if (noSameNameUnits.ContainsKey(key))
                    {
                        noSameNameUnits[key] = value;
                        sameNames.Add(key);
                    }
                    else
                    {
                        noSameNameUnits.Add(key, value);
                        if (htAllNameUnits.ContainsKey(key))
                        {
                            sameNames.Add(key);
                        }
                    }
                }
                if (sameNames.Count > 0)
                {
                    // Cancel returns to the dialog so the naming can be changed; OK accepts
                    // overwriting the listed units.
                    if (DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, string.Format("存在重名单元:{0}, [确认] 则覆盖这些单元, [取消] 可重新选择命名方式", string.Join(",", sameNames))
                        , "确认覆盖", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                    {
                        return false;
                    }
                }
                // The dialog map is replaced only when the check passes, so after OK DtUnits holds
                // one unit per final file name.
                viewModel.DtUnits = noSameNameUnits;
                return true;
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, new FormOptions("批量导入命名", view.Size, true, null)) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            var task = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            foreach (var item in viewModel.DtUnits)
            {
                var value = item.Value as PatternUnitModel;

                // With EnableFix only the group changes. Otherwise the names are rebuilt from the
                // map key, which is the file name chosen in the dialog.
                if (viewModel.EnableFix)
                {
                    value.GroupName = viewModel.FixStr;
                }
                else
                {
                    value.ResetNamesWithFileNameAndOldGroup(item.Key);
                }
                string strName = item.Key;
                // An open unit with the same file name is removed first, and dropped from the
                // snapshot, before the imported unit is queued.
                var oldUnitModel = htAllNameUnits.ContainsKey(strName) ? htAllNameUnits[strName] : null;
                if (oldUnitModel != null)
                {
                    PatternHighFreqService.RemoveTradeUnit(oldUnitModel.DataObject);
                    htAllNameUnits.Remove(strName);
                }
                PatternHighFreqService.LoadTradeUnit(value, task, true);
                WorkspaceIsChanged = true;
            }
            // All imports start together once every unit is queued.
            task.Run();
        }

        /// <summary>
        /// Loads units handed in from outside. Every input advances progress by one, whether it is
        /// loaded or skipped. Units without a file name are skipped without a message; units the
        /// service reports as already open are skipped and named in one message after the task
        /// starts.
        /// </summary>
        public void LoadTradeUnits(List<PatternUnitModel> lsUnits)
        {
            Logger.Info(string.Format("LoadTradeUnits:{0} Start.", lsUnits.Count));
            ITradeUnitLoadTask task = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            List<string> lsExist = new List<string>();
            TradeUnitProgressInfo process = new TradeUnitProgressInfo() { ProcName = "正在加载代理单元", Current = 0, Total = lsUnits.Count };
            foreach (var item in lsUnits)
            {
                // Older models carry only OldName; the names are rebuilt from it before the file
                // name is read.
                if (string.IsNullOrEmpty(item.UnitName)
                    && !string.IsNullOrEmpty(item.OldName))
                {
                    item.ResetNamesWithFileNameAndOldGroup(item.OldName);
                }
                if (string.IsNullOrEmpty(item.FileName))
                {
                    process.Current++;
                    PushProgressInfo(process);
                }
                else
                {
                    // CheckSameFileName asks the service whether a unit with this file name is
                    // already open.
                    if (PatternHighFreqService.CheckSameFileName(item.FileName))
                    {
                        lsExist.Add(item.FileName);
                        process.Current++;
                        PushProgressInfo(process);
                    }
                    else
                    {
                        PatternHighFreqService.LoadTradeUnit(item, task, true);
                        process.Current++;
                        PushProgressInfo(process);
                    }
                }
            }
            // An empty input still posts one progress item, with Current 0 and Total 0.
            if (lsUnits.Count == 0)
            {
                PushProgressInfo(process);
            }
            // All queued loads start here, before the skipped units are reported.
            task.Run();
            if (lsExist.Count > 0)
            {
                DevExpress.Mvvm.MessageBoxServiceExtensions.ShowMessage(MessageBoxService, string.Format("以下代理单元已打开，被跳过：{0}", string.Join(",", lsExist)), "提示", MessageButton.OK, MessageIcon.Asterisk);
            }
            // The focused goods code is published again once the loads have started.
            SendCodeId();
            Logger.Info(string.Format("LoadTradeUnits:{0} End.", lsUnits.Count));
        }

        public void LoadTradeUnitTimeOptimize(TradeUnitTimeModel model)
        {
            return;
        }

        private void ExportTradeUnit_Executed()
        {
            ExportUnits(ReadSelectedTradeUnit(false, false), "导出代理单元");
        }

        private void ExportAllTradeUnit_Executed()
        {
            // Exports every open unit rather than the selection; ExportUnits then drops units that
            // are not loaded.
            ExportUnits(TradeUnits.Select(c => c.DataObject).ToList(), "导出所有代理单元");
        }
    

        #region private
        /// <summary>
        /// Writes units to XML files. Units that are not loaded are dropped, and an empty result
        /// does nothing. Several units go to a folder chosen in the batch rename dialog, with an
        /// overwrite prompt per existing file; a single unit goes through a save-file dialog.
        /// </summary>
        private void ExportUnits(List<PatternUnitModel> _OpList, string exportTitle)
        {
            _OpList = _OpList.Where(c => c.Loaded).ToList();
            if (_OpList.Count < 1)
                return;
            // The batch dialog is used only for two or more units and is seeded with the first
            // unit.
            if (_OpList.Count > 1)
            {
                ExportRenameUC exportRenameUC = new ExportRenameUC();
                ExportRenameViewModel vm = (ExportRenameViewModel)exportRenameUC.ViewModel;
                vm.Init(_OpList[0], "*.xml", "代理单元文件(*.xml)|*.xml");
                exportRenameUC.CheckOkFunc = () =>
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
                        if (!NormalCommon.IsValidCode(vm.FixStr, false))
                        {
                            MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                            return false;
                        }
                    }
                    return true;
                };
                if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(exportRenameUC, new FormOptions("批量导出命名", exportRenameUC.Size)) != DialogResult.OK)
                    return;

                string exportDir = vm.PathStr;
                // Errors from creating the folder are swallowed. A folder that still cannot be
                // written makes the first save throw, and the outer catch logs that error and ends
                // the batch.
                try
                {
                    Directory.CreateDirectory(exportDir);
                }
                catch
                {
                }
                // Overwrite state across the batch: AllYes overwrites the rest without asking,
                // AllNo skips every later existing file without asking, Cancel stops the batch,
                // and No skips only this file. The initial Cancel only means no answer yet, since
                // the value is read only after a file is found to exist. Example: file 1 exists
                // and the answer is AllNo, so file 1 and every later existing file are skipped
                // while new files are still written.
                ECoverPromptResult cover_result = ECoverPromptResult.Cancel;
                string exportFileName = string.Empty;
                string _OldGroupName = string.Empty;
                try
                {
                    foreach (PatternUnitModel unitModel in _OpList)
                    {
                        if (vm.EnableFix)
                        {
                            exportFileName = unitModel.GetFileNameWithNewGroup(vm.FixStr);
                        }
                        else
                        {
                            exportFileName = unitModel.FileName;
                        }
                        // The file name is the unit's file name, or the one it would have in the
                        // new group, plus .xml.
                        string savepath = Path.Combine(exportDir, string.Format("{0}.xml", exportFileName));
                        if (File.Exists(savepath) && cover_result != ECoverPromptResult.AllYes)
                        {
                            if (cover_result == ECoverPromptResult.AllNo)
                                continue;
                            CoverPromptUC cDlg = new CoverPromptUC();
                            CoverPromptViewModel cModel = (CoverPromptViewModel)cDlg.ViewModel;
                            cModel.Init("覆盖代理单元", string.Format("代理单元文件[{0}]已经存在, 是否覆盖同名文件?", exportFileName), true);
                            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(cDlg, new FormOptions(cModel.FixStr, cDlg.Size));
                            cover_result = cModel.Result;

                            // Cancel stops the remaining files; files already written stay on
                            // disk.
                            if (cover_result == ECoverPromptResult.Cancel)
                                return;
                            if (cover_result == ECoverPromptResult.No || cover_result == ECoverPromptResult.AllNo)
                                continue;
                        }
                        if (vm.EnableFix)
                        {
                            // The group name is swapped only for the save and then restored, even
                            // when SaveTradeUnit throws, so the in-memory unit keeps its own group.
                            // The outer catch ends the whole batch at that point.
                            _OldGroupName = unitModel.GroupName;
                            unitModel.GroupName = vm.FixStr;
                            try { PatternHighFreqService.SaveTradeUnit(unitModel, savepath); }
                            finally { unitModel.GroupName = _OldGroupName; }
                        }
                        else
                        {
                            PatternHighFreqService.SaveTradeUnit(unitModel, savepath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("导出代理单元出错", ex);
                }
            }
            else
            {
                PatternUnitModel unitModel = _OpList.First();
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = unitModel.FileName;
                dlg.Filter = "代理单元文件(*.xml)|*.xml";
                // The last workspace folder is the start folder and is updated after OK, even if
                // the save below then fails.
                dlg.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
                dlg.Title = exportTitle;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dlg.FileName);

                try
                {
                    PatternHighFreqService.SaveTradeUnit(unitModel, dlg.FileName);
                }
                catch (Exception ex)
                {
                    Logger.Error("导出代理单元出错", ex);
                }
            }
        }
        #endregion

        /// <summary>
        /// Asks for a trade-visual pattern item and, when one is chosen, opens the place-order
        /// window for it with the command parameter and an empty code list.
        /// </summary>
        private void CreateTradeUnit_Executed(object obj)
        {
            IModuleService ms = ServiceLocator.Current.GetInstance<IModuleService>();
            CPatternItem patternItem = ms.ShowPatternItemsSelectUC(null, true, NativeRuleVisualType.ERuleVisual_Trade);
            if (patternItem != null)
            {
                ms.ShowModePlaceOrderWindow(obj, new List<NativeCodeID>(), null, patternItem, true);
            }
        }

        /// <summary>
        /// Removes the selected loaded units after confirmation, from both the run list and the
        /// item store. Authors of removed temporary-pattern units are collected, and an author's
        /// temporary database is deleted only when no remaining open unit is a temporary pattern by
        /// the same author.
        /// </summary>
        private void CloseTradeUnit_Executed()
        {
            List<PatternUnitModel> units = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (units.Count > 0 && MessageBoxService.ShowMessage("确定要删除选中的代理单元？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
            {
                HashSet<string> hsAuthor = new HashSet<string>();
                foreach (var unit in units)
                {
                    if (unit.IsTempPattern && !string.IsNullOrEmpty(unit.PatternAuthor) && !hsAuthor.Contains(unit.PatternAuthor))
                        hsAuthor.Add(unit.PatternAuthor);
                    PatternHighFreqService.RemoveTradeUnit(unit);
                    PatternHighFreqService.RemoveItem(unit);
                }
                WorkspaceIsChanged = true;
                // ResetSeq runs once after all removals, so sequence numbers are redone over the
                // remaining units.
                PatternHighFreqService.ResetSeq();
                if (hsAuthor.Count > 0)
                {
                    List<PatternUnitModel> ops = TradeUnits.Select(c => c.DataObject).ToList();
                    foreach (var author in hsAuthor)
                    {
                        // string.Compare here is culture-sensitive and case-sensitive; a result of
                        // zero means the same author.
                        if (ops.FindIndex(c => c.IsTempPattern && string.Compare(c.PatternAuthor, author) == 0) < 0)
                            TacticService.Instance.DeleteTempDB(author);
                    }
                }
            }
        }

        /// <summary>
        /// 删除指定的代理列表
        /// </summary>
        /// <param name="listPatternUnit"></param>
        public void DeletePatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            // Programmatic close: the same removal and ResetSeq as CloseTradeUnit_Executed, but
            // without confirmation and without the temporary database cleanup. WorkspaceIsChanged
            // is set even when nothing was removed.
            List<PatternUnitModel> models = listPatternUnit.Where(c => c.Loaded).ToList();
            foreach (var unit in models)
            {
                PatternHighFreqService.RemoveTradeUnit(unit);
                PatternHighFreqService.RemoveItem(unit);
            }
            WorkspaceIsChanged = true;
            PatternHighFreqService.ResetSeq();
        }

        /// <summary>
        /// Two empty checks give different messages: nothing selected at all, or nothing selected
        /// in waiting status. Run-locked units are removed next; if that leaves none, a progress
        /// item with Total 0 is pushed before the message.
        /// </summary>
        private void StartTradeUnit_Executed()
        {
            if (SelectedTradeUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // true limits the read to units in waiting status, so a running or starting unit needs
            // a stop before it can be started again, as the message says.
            List<PatternUnitModel> units = ReadSelectedTradeUnit(true, false);
            if (units.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的代理单元！正在启动的或已经启动的，需要重新启动，请先停止，再启动！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<PatternUnitModel> opList = units.Where(c => !c.RunLock).ToList();
            if (opList.Count == 0)
            {
                TradeUnitProgressInfo progInfo = new TradeUnitProgressInfo
                {
                    ProcName = "正在启动代理单元",
                    Current = 0,
                    Times = 1,
                    Total = 0,
                };
                PushProgressInfo(progInfo);
                MessageBoxService.ShowMessage("请选择要启动的代理单元！锁定运行的代理单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The work runs on a pool thread. Units that are not trade-locked and whose auto-trade
            // flag the service reports as on get auto trade started first, with false; then every
            // remaining unit goes through StartTradeUnits.
            Task.Run(() =>
            {
                // AsParallel evaluates the filter in parallel and, without AsOrdered, gives no
                // guarantee that lsTradeRun keeps the order of opList.
                List<PatternUnitModel> lsTradeRun = opList.AsParallel().Where(c => !c.TradeLock && PatternHighFreqService.GetAutoTradeStart(c)).ToList();
                if (lsTradeRun.Count > 0)
                    PatternHighFreqService.StartAutoTrade(lsTradeRun, false);
                StartTradeUnits(opList, true);
            });
        }

        private void StartAllTradeUnit_Executed()
        {
            // Same sequence as StartTradeUnit_Executed, over every unit in waiting status that is
            // not run-locked, with the filter run sequentially.
            List<PatternUnitModel> opList = TradeUnits.Where(c => c.IsStatuWait && !c.DataObject.RunLock).Select(c => c.DataObject).ToList();
            if (opList.Count == 0)
            {
                MessageBoxService.ShowMessage("没有需要启动的代理单元！锁定运行的代理单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            Task.Run(() =>
            {
                List<PatternUnitModel> lsTradeRun = opList.Where(c => !c.TradeLock && PatternHighFreqService.GetAutoTradeStart(c)).ToList();
                if (lsTradeRun.Count > 0)
                    PatternHighFreqService.StartAutoTrade(lsTradeRun, false);
                StartTradeUnits(opList, true);
            });
        }
        /// <summary>
        /// Common start path. It keeps the units that can start and are not run-locked, rebuilds
        /// their formulas with ReloadTactic (which drops units that fail its checks), starts auto
        /// trade for the rest with true, then starts each unit and shows its message. It runs on
        /// the caller's thread: a pool thread from the start commands, the command's own thread
        /// from the auto-trade commands.
        /// </summary>
        private void StartTradeUnits(List<PatternUnitModel> units, bool bManual)
        {
            List<PatternUnitModel> opList = units.Where(c => c.RunStatuCanStart && !c.RunLock).ToList();
            if (opList.Count < 1)
                return;
            opList = ReloadTactic(PatternHighFreqService, opList);
            if (opList.Count < 1)
                return;

            PatternHighFreqService.StartAutoTrade(opList, true);

            // Current begins at the unit count, Times is 2, and Step is called after each unit.
            // The same object is pushed each time, so the reader sees the latest state after Step.
            TradeUnitProgressInfo progInfo = new TradeUnitProgressInfo
            {
                ProcName = "正在启动代理单元",
                Current = opList.Count,
                Times = 2,
                Total = opList.Count,
            };
            foreach (var patternUnit in opList)
            {
                // bManual is passed to the service for every unit; a non-empty return is a message
                // to show.
                string strMessage = PatternHighFreqService.StartTradeUnit(patternUnit, bManual);
                progInfo.Step();
                PushProgressInfo(progInfo);
                if (!string.IsNullOrEmpty(strMessage))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMessage);
                }
            }
        }

        /// <summary>
        /// 重新获取交易公式
        /// </summary>
        /// <param name="highFreqService"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static List<PatternUnitModel> ReloadTactic(IPatternHighFreqService highFreqService, List<PatternUnitModel> units)
        {
            // Rebuilds each unit's formula settings from its pattern definition before a start and
            // returns only the units that pass. The checks run in order: definition present, not
            // expired, every selected bound account allowed, creator item present, tactic settings
            // valid, all formulas found and compiled. A failure goes to the unit's
            // UpdateStatusAction when it has one, otherwise to a message box, and the unit is left
            // out of the result.
            List<PatternUnitModel> lsRetUnits = new List<PatternUnitModel>();

            IPatternCreatorService patternCreatorService = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            foreach (var patternUnit in units)
            {
                // 代理定义
                CNativeTradeRuleProperty ruleProperty = TacticService.Instance.GetTradeRuleProerty(patternUnit.PatternCode, true, patternUnit.PatternAuthor);
                if (ruleProperty == null)
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已失效或不存在");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 代理已失效或不存在", patternUnit.ShowName));
                    }
                    continue;
                }
                if (ruleProperty.isExpired())
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已过期");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 代理已过期", patternUnit.ShowName));
                    }
                    continue;
                }

                // Account rule: with no ExtProperty the flag is 0 and the account list is null. A
                // single selected account that CheckTradeAccountEnable rejects fails the whole
                // unit.
                if (patternUnit.StrategyTradeSetting.AccountBindingList.Exists(c => c.Selected && !CPatternItem.CheckTradeAccountEnable(ruleProperty.ExtProperty != null ? ruleProperty.ExtProperty.Flag : 0, ruleProperty.ExtProperty?.AccountList, c.AccountID.Code, c.AccountID.BrokeID.ID)))
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理账户限制");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 代理账户限制", patternUnit.ShowName));
                    }
                    continue;
                }

                // Set on every unit that passes the earlier checks, so the report switch follows
                // the current definition.
                patternUnit.EnablePatternReport = ruleProperty.ExtProperty != null && ruleProperty.ExtProperty.styleType == NativeRuleStyleType.ERuleStyle_Report;

                // 代理项定义
                CPatternCreatorItem selItem = patternCreatorService.GetStrategyItem(new CPatternItem(ruleProperty), patternUnit.PatternCode, patternUnit.PatternAuthor);
                if (selItem == null)
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "代理已失效或不存在");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 代理已失效或不存在", patternUnit.ShowName));
                    }
                    continue;
                }
                string patternErrorStr = patternCreatorService.GetValidTacticSettings(selItem, out _, out _, out _);
                if (!string.IsNullOrEmpty(patternErrorStr))
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, patternErrorStr);
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, {1}", patternUnit.ShowName, patternErrorStr));
                    }
                    continue;
                }
                // The new settings come from the creator item merged with the unit's current
                // formula settings.
                List<CTacticSetting> lsNewSetting = patternCreatorService.GetTacticSettings(patternUnit.PatternCode, patternUnit.PatternAuthor, selItem, patternUnit.Formulars.Select(c => c.TacticSetting).ToList());

                StrategyKeyCollection invalidKeys = new StrategyKeyCollection();
                // Formulas that cannot be resolved are collected into invalidKeys; any entry there
                // fails the unit.
                lsNewSetting = CKChartCopyHelper.Instance.GetNewTacticSettings(lsNewSetting, invalidKeys, true);
                if (invalidKeys.Count > 0)
                {
                    if (patternUnit.UpdateStatusAction != null)
                    {
                        patternUnit.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, string.Format("不存在或未编译的公式[{0}]", invalidKeys.ToString()));
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("代理单元 {0} 启动失败, 不存在或未编译的公式[{1}]", patternUnit.ShowName, invalidKeys.ToString()));
                    }
                    continue;
                }

                // Temporary patterns keep their parameter values. For other units the volume
                // parameters get the unit's values: single-data patterns get Volume in the
                // parameters recognised for UserDefVolume, and when PlaceOrderRuleType is another
                // rule, the parameters recognised for that rule get PlaceOrderRuleValue. Example:
                // Volume 5 and a non-user rule with value 2 on a single-data unit write 5 into the
                // user-volume parameters and 2 into that rule's parameters.
                if (!patternUnit.IsTempPattern)
                {
                    string defaultVolumeStr = patternUnit.Volume.ToString();
                    if (patternUnit.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                    {
                        foreach (var tacticSetting in lsNewSetting)
                        {
                            foreach (var p in tacticSetting.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(p.DataType, p.Name, ETraderVolumeRule.UserDefVolume))
                                {
                                    p.Value = defaultVolumeStr;
                                }
                            }
                        }
                    }
                    // 如果自动反手，则必须同时设置报单手数
                    if (patternUnit.PlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
                    {
                        defaultVolumeStr = patternUnit.PlaceOrderRuleValue.ToString();
                        foreach (var tacticSetting in lsNewSetting)
                        {
                            foreach (var p in tacticSetting.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(p.DataType, p.Name, patternUnit.PlaceOrderRuleType))
                                {
                                    p.Value = defaultVolumeStr;
                                }
                            }
                        }
                    }
                }
                // Single-data patterns also reset their price parameters from the code ID of the
                // first goods; a unit without goods skips this step.
                if (patternUnit.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    // 懒加载是可以直接返回TradeGoodsModel的
                    TradeGoodsModel goodsModel = patternUnit.Goods.FirstOrDefault();
                    if (goodsModel != null)
                    {
                        highFreqService.ResetPriceParamValue(goodsModel.GoodsSetting.GoodsKey.nCodeID, lsNewSetting);
                    }
                }
                // The rebuilt settings replace the unit's formulas before the unit joins the
                // result.
                highFreqService.CoverTradeFormular(patternUnit, lsNewSetting);
                lsRetUnits.Add(patternUnit);
            }

            return lsRetUnits;
        }

        /// <summary>
        /// Stops the selected units that are not in waiting status, on a pool thread; each
        /// non-empty service message is shown.
        /// </summary>
        private void StopTradeUnit_Executed()
        {
            // The query is not materialised with ToList, so SelectedTradeUnits is read when the
            // task enumerates it, not when the command runs.
            var opList = ReadSelectedTradeUnit(false, false).Where(c => !c.IsStatuWait);
            Task.Run(() =>
            {
                foreach (var patternUnit in opList)
                {
                    string strMessage = PatternHighFreqService.StopTradeUnit(patternUnit, false);
                    if (!string.IsNullOrEmpty(strMessage))
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMessage);
                    }
                }
            });
        }

        /// <summary>
        /// Stops every unit not in waiting status on the calling thread; ToList takes a snapshot
        /// before the loop.
        /// </summary>
        private void StopAllTradeUnit_Executed()
        {
            foreach (var patternUnit in TradeUnits.Where(c => !c.IsStatuWait).Select(d => d.DataObject).ToList())
            {
                string strMessage = PatternHighFreqService.StopTradeUnit(patternUnit, false);
                if (!string.IsNullOrEmpty(strMessage))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMessage);
                }
            }
        }
    

        #region 批量代理单元的操作和查询

        /// <summary>
        /// 获取当前选中的代码ID列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetSelectedRefIDs()
        {
            // One RefUnitID per distinct selected unit, in selection order.
            return ReadSelectedTradeUnit().Select(c => c.RefUnitID).ToList();
        }

        /// <summary>
        /// 读取代理当前选中的代理单元列表
        /// </summary>
        /// <param name="checkStatusWait">检测是否待定</param>
        /// <returns>符合条件的代理单元</returns>
        private List<PatternUnitModel> ReadSelectedTradeUnit(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            // Collapses the grid selection to distinct units. A unit can be selected through its
            // own row and through its goods rows, all sharing one DataObject; the dictionary keeps
            // only the first, so the output is in order of first appearance. checkStatusWait and
            // checkStatusLoaded filter on the unit's status before deduplication.
            var dtUnits = new Dictionary<PatternUnitModel, bool>();
            var _output = new List<PatternUnitModel>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded)
                    continue;
                if (!dtUnits.ContainsKey(_TradeUnit.DataObject))
                {
                    dtUnits.Add(_TradeUnit.DataObject, true);
                    _output.Add(_TradeUnit.DataObject);
                }
            }
            return _output;
        }

        /// <summary>
        /// 读取代理当前选中的代理单元树结构列表
        /// </summary>
        /// <param name="checkStatusWait">检测是否待定</param>
        /// <param name="checkStatusLoaded">检测是否已加载</param>
        /// <returns>符合条件的代理单元列表</returns>
        public List<PatternTreeUnitModel> ReadSelectedTradeTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            // Like ReadSelectedTradeUnit, but returns tree rows sorted by Seq. A selected goods
            // row is replaced by its unit's tree row, found in TradeUnits by DataObject; a goods
            // row whose unit is not in TradeUnits is dropped.
            var dtUnits = new Dictionary<PatternUnitModel, bool>();
            var _output = new List<PatternTreeUnitModel>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded)
                    continue;
                if (dtUnits.ContainsKey(_TradeUnit.DataObject))
                    continue;

                if (_TradeUnit is PatternTreeUnitModel)
                {
                    dtUnits.Add(_TradeUnit.DataObject, true);
                    _output.Add(_TradeUnit as PatternTreeUnitModel);
                }
                else
                {
                    var cc = TradeUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.DataObject);
                    if (cc != null)
                    {
                        dtUnits.Add(_TradeUnit.DataObject, true);
                        _output.Add(cc);
                    }
                }
            }
            // List.Sort is not stable, so units with equal Seq have no fixed order.
            _output.Sort((a,b)=>
                a.Seq.CompareTo(b.Seq));
            return _output;
        }

        /// <summary>
        /// 读取所有动态代理单元列表
        /// </summary>
        /// <param name="checkStatusWait">检测是否待定</param>
        /// <param name="checkStatusLoaded">检测是否已加载</param>
        /// <returns>符合条件的代理单元列表</returns>
        private Dictionary<string, PatternTreeUnitModel> ReadAllDtTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            // Maps file name to tree row for all open units; for a repeated file name the first
            // row wins.
            var dtUnits = new Dictionary<string, PatternTreeUnitModel>();
            foreach (var _TradeUnit in TradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.IsStatuWait)
                    continue;
                if (checkStatusLoaded && !_TradeUnit.IsStatuLoaded)
                    continue;

                var key = _TradeUnit.DataObject.FileName;
                if (!dtUnits.ContainsKey(key))
                    dtUnits.Add(key, _TradeUnit);
            }
            return dtUnits;
        }

        /// <summary>
        /// 读取代理当前选中的代理单元选中的商品设置
        /// </summary>
        /// <param name="checkStatusWait">检测状态待定</param>
        /// <param name="checkStatusLoaded">检测状态已加载</param>
        /// <param name="onlyUser">只获取用户自定义源(用于编辑)</param>
        /// <returns>符合条件的代理单元选中商品设置</returns>
        private List<CTradeUnitSelectedGoods> ReadTradeUnitSelectedGoods(bool checkStatusWait = false, bool checkStatusLoaded = false, bool onlyUser = false)
        {
            // Groups selected goods rows by unit ID. Rows with GoodsID below 0, which are unit
            // rows, are skipped, and with onlyUser only rows whose Source is User count. Example:
            // rows (unit 7, goods 0), (unit 7, goods 2) and (unit 9, goods 1) give two entries,
            // unit 7 with IDs 0 and 2 and unit 9 with ID 1, in first-seen order.
            var dtUnits = new Dictionary<int, CTradeUnitSelectedGoods>();
            var _output = new List<CTradeUnitSelectedGoods>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded)
                    continue;
                if (onlyUser && _TradeUnit.Source != eTradeGoodsSource.User)
                    continue;
                if (_TradeUnit.GoodsID < 0)
                    continue;

                CTradeUnitSelectedGoods un;
                if (dtUnits.ContainsKey(_TradeUnit.DataObject.ID))
                    un = dtUnits[_TradeUnit.DataObject.ID];
                else
                {
                    un = new CTradeUnitSelectedGoods(_TradeUnit.DataObject);
                    dtUnits.Add(_TradeUnit.DataObject.ID, un);
                    _output.Add(un);
                }
                //确保该代理单元的该传代码未添加
                un.SelectedGoodsIDListCheckAdd(_TradeUnit.GoodsID);
            }
            return _output;
        }

        /// <summary>
        /// 商品设置
        /// </summary>
        private void BatchSetting_Executed()
        {
            // Applies batch goods settings to the selected goods rows of loaded units. The dialog
            // is seeded from the first selected goods setting and from the first unit's
            // ProgramTradeSetting.
            var _OpList =
                ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded == true).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var item = _OpList[0].ReadFirstGoodsSetting();

            var batchSettingUC = new BatchSettingUC();
            var vm = batchSettingUC.ViewModel;
            vm.Init(item, _OpList[0].PatternUnit.ProgramTradeSetting);

            // Runs when the dialog calls it and applies the algorithm template to every selected
            // unit, independent of the final OK.
            vm.AlgoSettingAction = () =>
            {
                WorkspaceIsChanged = true;
                PatternHighFreqService.SetAlgoTemplateSetting(_OpList, vm.AlgoSetting.Template);
            };
            FormOptions options = new FormOptions("代理运行--代理单元设置")
            {
                Owner = null,
                FormSize = batchSettingUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(batchSettingUC, options) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            WorkspaceIsChanged = true;
            // The edited range is adjusted before it is handed out: term values are re-checked,
            // and sample settings are converted into the data range.
            if (vm.EnableBatchSettingModel.EnableTerm)
            {
                vm.DataRangeSetting.DataRange.CheckResetNValue();
            }
            if (vm.EnableBatchSettingModel.EnableRange)
            {
                vm.DataRangeSetting.SampleSettingToDataRange(true);
            }

            // Each unit's selected goods are split by Source, User goods into one list and all
            // others into the trade list; a unit appears in a list only if it has goods there.
            List<CTradeUnitSelectedGoods> opListUser = new List<CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> opListTrade = new List<CTradeUnitSelectedGoods>();
            foreach (var v in _OpList)
            {
                List<TradeGoodsModel> _Goods = v.PatternUnit.ReadSelectedGoodsList(v.SelectedGoodsIDList);

                CTradeUnitSelectedGoods op = new CTradeUnitSelectedGoods(v.PatternUnit);
                CTradeUnitSelectedGoods opTrade = new CTradeUnitSelectedGoods(v.PatternUnit);
                foreach (TradeGoodsModel tg in _Goods)
                {
                    if (tg.Source == eTradeGoodsSource.User)
                    {
                        op.SelectedGoodsIDList.Add(tg.ID);
                    }
                    else
                    {
                        opTrade.SelectedGoodsIDList.Add(tg.ID);
                    }
                }
                if (op.SelectedGoodsIDList.Count > 0)
                {
                    opListUser.Add(op);
                }
                if (opTrade.SelectedGoodsIDList.Count > 0)
                {
                    opListTrade.Add(opTrade);
                }
            }

            NativeError _NativeError = null;
            var goodsSetting = vm.GetGoodsSettingModel();
            // Non-User goods get only the trade subset (OnlyTrade true) and are sent first; User
            // goods then get every setting. OnlyTrade is a field on the shared dialog model, so
            // the order of these two calls and the reset to false both matter.
            if (opListTrade.Count > 0)
            {
                //公式产生代码时，仅能设置计划手数+入场价格规则+加仓价格规则
                vm.EnableBatchSettingModel.OnlyTrade = true;
                _NativeError = PatternHighFreqService.BatchSetting(opListTrade, vm.EnableBatchSettingModel, goodsSetting,
                     vm.ProgramTradeSetting);
            }

            if (opListUser.Count > 0)
            {
                vm.EnableBatchSettingModel.OnlyTrade = false;
                // When both batches run, a failure of the trade batch is kept, so it is reported
                // below even when this call succeeds.
                NativeError _UserError = PatternHighFreqService.BatchSetting(opListUser, vm.EnableBatchSettingModel, goodsSetting,
                    vm.ProgramTradeSetting);
                if (_NativeError == null || _NativeError.no == NativeErrCode.EN_OK)
                    _NativeError = _UserError;
            }

            if (_NativeError != null && _NativeError.no != NativeErrCode.EN_OK)
            {
                MessageBoxService.ShowMessage(string.Format("代理单元设置失败，原因:{0}", _NativeError.note), "提示", MessageButton.OK, MessageIcon.Information);
            }
            // Warns that part of the settings did not apply when non-User goods were included and
            // SelectNotTrade is set.
            if (opListTrade.Count > 0 && vm.EnableBatchSettingModel.SelectNotTrade)
            {
                ClientMessage.ShowMessage("批量设置", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, string.Format("部分批量设置项失败，公式产生的数据源仅能设置以下项:{0}", vm.EnableBatchSettingModel.CanSetTradeDesc));
            }
        }

        /// <summary>
        /// 数据范围同步(主根之后的历史数据范围对齐)
        /// </summary>
        private void SyncByMainRange_Executed()
        {
            // After confirmation the service aligns the ranges of the selected sub-goods with
            // their main goods.
            var _OpList =
                ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded == true).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (MessageBoxService.ShowMessage("确定要将选中子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                return;

            PatternHighFreqService.SyncByMainRange(_OpList);
            WorkspaceIsChanged = true;
        }
       
        /// <summary>
        /// 换合约/换品种
        /// </summary>
        private void SwitchGoods_Executed()
        {
            // Only selected goods rows whose Source is User count here.
            var _OpList =
                ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.PatternUnit.Loaded == true).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源(公式产生的数据源不可修改)！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The insert-goods dialog calls this back; only the first inserted goods is used, and
            // it is applied to every selected unit.
            Action<object, InsertedEventArgs> cb = (obj, e) =>
            {
                if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
                {
                    var _Goods = e.InsertGoodsItems[0];
                    PatternHighFreqService.SwitchGoods(_OpList, _Goods.CodeID);
                }
            };
            ClientHelper.ShowInsertGoodsTactic(
                (ESearchType.Goods | ESearchType.TradeGoods), cb, true, true, true);
        }

        /// <summary>
        /// 关联下属商品(同步设置)
        /// </summary>
        private void AppendSubGoods_Executed()
        {
            // Attaches sub-goods to each selected loaded unit. The dialog picks where the goods
            // come from and whether they cover, are added to, or are removed from the unit's
            // goods. Design modes share one list across units; main-goods modes build a list per
            // unit from its first goods.
            var _OpList = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded == true).ToList();
            if (_OpList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var mService = ServiceLocator.Current.GetInstance<IModuleService>();

            var addTypeInfo = mService.ShowGoodsAppendSubView();
            if (addTypeInfo == null)
                return;

            //确定真实要关联的商品列表
            List<GoodsKey> design = new List<GoodsKey>();
            switch (addTypeInfo.AppendSubType)
            {
                case EScreenGoodsAppendSubType.DesignGoods:
                    design.AddRange(addTypeInfo.DesignGoods);
                    break;
                case EScreenGoodsAppendSubType.DesignPlate:
                    design.AddRange(addTypeInfo.DesignPlateGoods);
                    break;
            }

            // 确定真实的配置数据
            var arrs = new List<GoodsSettingModel>();

            var _CodeName = string.Empty;
            var _GoodsKey = string.Empty;

            var _GSrv = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            // 1. 设置商品
            foreach (GoodsKey tg in design)
            {
                // GetCodeNameByCodeID returns into _GoodsKey, which is used as the goods name, and
                // writes _CodeName through ref; only keys for which _CodeName comes back empty are
                // kept.
                _GoodsKey = GoodsPropertyService.Instance.GetCodeNameByCodeID(tg, ref _CodeName);
                if (string.IsNullOrEmpty(_CodeName))
                {
                    var _GSetting = _GSrv.GetGoodsSettingModelFromDefault(tg);
                    _GSetting.GoodsName = _GoodsKey;
                    arrs.Add(_GSetting);
                }
            }

            // 修改的数据字典 
            var dict = new Dictionary<PatternUnitModel, List<GoodsSettingModel>>();
   
            foreach (var vv in _OpList)
            {
                // 关联商品配置
                switch (addTypeInfo.AppendSubType)
                {
                    // MainGoods mode uses the unit's first goods again, rebuilt from defaults and
                    // named with its abbreviation. Units without goods are skipped in all three
                    // main modes.
                    case EScreenGoodsAppendSubType.MainGoods:
                        if (vv.DataObject.Goods.Count < 1)
                            continue;
                        var _gs = vv.DataObject.Goods[0];
                        var _GSetting = _GSrv.GetGoodsSettingModelFromDefault(_gs.GoodsSetting.GoodsKey);
                        _GSetting.GoodsName = _gs.Abbr;
                        arrs = new List<GoodsSettingModel> {_GSetting};
                        break;
                    // Main000Goods mode: GetMain000Or888CodeID derives a key from the first goods
                    // and writes it into a new key built from that goods key.
                    case EScreenGoodsAppendSubType.Main000Goods:
                        if (vv.DataObject.Goods.Count < 1)
                            continue;
                        var _gs2 = vv.DataObject.Goods[0];
                        var _GoodsKey2 = new GoodsKey(_gs2.GoodsSetting.GoodsKey);
                        GoodsPropertyService.Instance.GetMain000Or888CodeID(_gs2.GoodsSetting.GoodsKey, true, _GoodsKey2);
                        var _GSetting2 = _GSrv.GetGoodsSettingModelFromDefault(_GoodsKey2);
                        _GSetting2.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_GoodsKey2, ref _CodeName);
                        arrs = new List<GoodsSettingModel> { _GSetting2 };
                        break;
                    // Main999Goods mode: the same as above, with GetMain999CodeID.
                    case EScreenGoodsAppendSubType.Main999Goods:
                        if (vv.DataObject.Goods.Count < 1)
                            continue;
                        var _gs3 = vv.DataObject.Goods[0];
                        var _GoodsKey3 = new GoodsKey(_gs3.GoodsSetting.GoodsKey);
                        GoodsPropertyService.Instance.GetMain999CodeID(_gs3.GoodsSetting.GoodsKey, _GoodsKey3);
                        var _GSetting3 = _GSrv.GetGoodsSettingModelFromDefault(_GoodsKey3);
                        _GSetting3.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_GoodsKey3, ref _CodeName);
                        arrs = new List<GoodsSettingModel> { _GSetting3 };
                        break;
                }
                // The terms chosen in the dialog expand the base list; a unit is recorded only
                // when this gives at least one setting. ReadSelectedTradeTreeUnits yields each
                // unit once, so dict.Add never meets a repeated key.
                var _gsArr = mService.GetAppendSubGoodsSettingModel(addTypeInfo.SelectTerms, arrs);
                if (_gsArr.Count > 0)
                {
                    dict.Add(vv.DataObject, _gsArr);
                }            
            }
            if (dict.Count < 1)
                return;

            // Each unit is applied separately with its own list; Cover and Add also pass
            // IgnoreSameMain.
            WorkspaceIsChanged = true;
            //遍历要操作的代理单元
            switch (addTypeInfo.AddType)
            {
                case EAddType.Cover:
                    foreach (var kv in dict)
                    {
                        CoverTradeGoods(new List<PatternUnitModel> { kv.Key }, kv.Value, addTypeInfo.IgnoreSameMain);
                    }
                    break;
                case EAddType.Add:
                    foreach (var kv in dict)
                    {
                        AppendTradeGoods(new List<PatternUnitModel> { kv.Key }, kv.Value, addTypeInfo.IgnoreSameMain);
                    }
                    break;
                case EAddType.Delete:
                    foreach (var kv in dict)
                    {
                        RemoveTradeGoods(new List<PatternUnitModel> { kv.Key }, kv.Value);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 设置数据源
        /// </summary>
        private void SetDataSource_Executed()
        {
        }
        #endregion
    

        #region 数据源的增删改查

        /// <summary>
        /// Copies data sources from the first selected unit, counting only its User-source goods
        /// rows, to other loaded units picked in a dialog.
        /// </summary>
        private void BatchSetDataSource_Executed()
        {
            var lsUnits =
                ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.PatternUnit.Loaded).ToList();
            if (lsUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var firstUnit = lsUnits.First();
            // Sorts the first unit's selected goods IDs in place.
            firstUnit.SelectedGoodsIDList.Sort();

            // The candidates are all loaded units other than the source; the dialog lists each one
            // by ID, name and its joined goods and terms.
            var tradeUnitsCanOp =
                TradeUnits.Where(c => c.DataObject.Loaded && c.DataObject.ID != firstUnit.PatternUnit.ID).ToList();
            if (tradeUnitsCanOp.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可批量操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var applyUnits = new List<TradeUnitIDNamePair>(tradeUnitsCanOp.Count);
            foreach (var tu in tradeUnitsCanOp)
            {
                applyUnits.Add(
                    new TradeUnitIDNamePair(tu.DataObject.ID, tu.DataObject.ShowName, string.Join(",", tu.DataObject.GetGoodsAndTerms())));
            }
            var applyUC = new ApplyToTradeUnitsUC();
            var vm = applyUC.ViewModel;
            vm.Reset(applyUnits, false, EAddType.Add, true);
            var serviceModule = ServiceLocator.Current.GetInstance<IModuleService>();
            if (serviceModule.DialogUserControl(applyUC, new FormOptions("批量应用", applyUC.Size)) != DialogResult.OK)
            {
                return;
            }

            var lsApplyUnits = new List<PatternUnitModel>();
            foreach (var tradeunit in vm.TradeUnits)
            {
                if (tradeunit.bSelected)
                {
                    // Picked rows map back to units by ID; an ID no longer present is skipped.
                    var tu = TradeUnits.FirstOrDefault(c => c.ID == tradeunit.nID);
                    if (tu != null)
                    {
                        lsApplyUnits.Add(tu.DataObject);
                    }
                }
            }
            if (lsApplyUnits.Count < 1)
            {
                return;
            }

            WorkspaceIsChanged = true;

            // Only the source unit's settings whose Source is Formular are applied.
            var equalGoods =
                firstUnit.ReadAllGoodsSettings().Where(c => c.Source == eTradeGoodsSource.Formular).ToList();

            // An AddType other than Cover, Add or Delete returns here, after WorkspaceIsChanged
            // has already been set.
            switch (vm.AddType)
            {
                default:
                    return;
                case EAddType.Cover:
                    CoverTradeGoods(lsApplyUnits, equalGoods);
                    break;
                case EAddType.Add:
                    AppendTradeGoods(lsApplyUnits, equalGoods);
                    break;
                case EAddType.Delete:
                    RemoveTradeGoods(lsApplyUnits, equalGoods);
                    break;
            }
        }

        /// <summary>
        /// Replaces goods: each unit is cleared first, and a failure is reported before the loop
        /// goes on. Then lsGoods is appended and the service adjusts each unit. With an empty
        /// lsGoods the units are left empty and only SendCodeId runs, since AppendTradeGoods would
        /// return early without calling it.
        /// </summary>
        private void CoverTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods,
            bool ignoreMainSame = false)
        {
            foreach (PatternUnitModel operateUnit in tradeunitlist)
            {
                NativeError retErr = PatternHighFreqService.ClearTradeGoods(operateUnit);
                if (retErr != null && retErr.no != NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(
                        string.Format("在代理单元:{0}上清空商品合约链失败，原因:{1}",
                            operateUnit.ShowName, retErr.note),
                        "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
            if (lsGoods.Count > 0)
            {
                AppendTradeGoods(tradeunitlist, lsGoods, ignoreMainSame);
                foreach (var item in tradeunitlist)
                {
                    PatternHighFreqService.AdjustTradeGoods(item);
                }
            }
            else
            {
                SendCodeId();
            }
        }

        /// <summary>
        /// Appends goods settings to each unit, then applies the algorithm setting to all units and
        /// republishes the focused code. An empty lsGoods returns at once and skips both steps.
        /// </summary>
        private void AppendTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods,
            bool ignoreMainSame = false)
        {
            if (lsGoods.Count == 0)
            {
                return;
            }
            foreach (PatternUnitModel operateUnit in tradeunitlist)
            {
                List<GoodsSettingModel> lsDefaultGoods = lsGoods;
                //若主力合约相同，则设置对象为主力合约
                if (ignoreMainSame)
                {
                    // With ignoreMainSame the reference is the unit's first Formular-source goods,
                    // or the first of lsGoods when the unit has none. A setting is kept when it
                    // equals the reference under ==, or when CheckChange with the Range flag
                    // against the reference's range returns true.
                    int nMainIdx = operateUnit.Goods.FindIndex(delegate(TradeGoodsModel c) { return c.Source == eTradeGoodsSource.Formular; });
                    GoodsSettingModel mainGoods = nMainIdx >= 0
                        ? operateUnit.Goods[nMainIdx].GoodsSetting
                        : lsGoods.First();
                    lsDefaultGoods = lsGoods.Where(c => (c == mainGoods) ||
                                                 (c.DataRangeSetting.DataRange.CheckChange(
                                                     mainGoods.DataRangeSetting.DataRange,
                                                     EDataRangeCopyFlag.Range)))
                        .ToList();
                }

                //批量应用,默认加载已存在的设置
                if (lsDefaultGoods.Count >= 1)
                {
                    // A failure is reported per unit and the loop goes on; CheckResetAlgoEnable
                    // runs even after a failure.
                    NativeError retErr = PatternHighFreqService.AppendTradeGoodsItems(operateUnit, lsDefaultGoods);
                    if (retErr != null && retErr.no != NativeErrCode.EN_OK)
                    {
                        MessageBoxService.ShowMessage(
                            string.Format("在代理单元:{0}上插入合约失败，原因:{1}",
                                operateUnit.ShowName, retErr.note),
                            "提示", MessageButton.OK, MessageIcon.Information);
                    }

                    //检查是否需要设置时间参数
                    PatternHighFreqService.CheckResetAlgoEnable(operateUnit);
                }
            }
            // SetAlgoSetting covers every unit passed in, including units that received no goods.
            PatternHighFreqService.SetAlgoSetting(tradeunitlist);
            SendCodeId();
        }

        private void RemoveTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods)
        {
            foreach (var operateUnit in tradeunitlist)
            {
                foreach (var gs in lsGoods)
                {
                    RemoveTradeGoods(operateUnit, gs);
                }
            }
            SendCodeId();
        }

        //删除算法生成的交易品种
        private void RemoveTradeGoods(PatternUnitModel tradeunit, GoodsSettingModel setting)
        {
            // Only goods matched by FindGoods whose Source is not User are removed, with one
            // service call per goods ID and a message for each failure.
            List<TradeGoodsModel> lsMatched = tradeunit.FindGoods(setting);
            foreach (TradeGoodsModel goodsModel in lsMatched)
            {
                if (goodsModel.Source != eTradeGoodsSource.User)
                {
                    NativeError retErr = PatternHighFreqService.RemoveTradeGoods(tradeunit, goodsModel.ID);
                    if (retErr != null && retErr.no != NativeErrCode.EN_OK)
                    {
                        MessageBoxService.ShowMessage(
                            string.Format("在代理单元:{0}上删除合约:{1}失败，原因:{2}",
                                tradeunit.ShowName, goodsModel.Code, retErr.note),
                            "提示", MessageButton.OK, MessageIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        ///     删除数据源
        /// </summary>
        private void DeleteDataSource_Executed()
        {
            // Collects the selected goods rows of loaded units whose Source is not User as unit
            // and goods ID pairs, then removes all of them after one confirmation.
            var lsList = new List<KeyValuePair<PatternUnitModel, int>>();
            foreach (var goodsModel in SelectedTradeUnits)
            {
                //排除公式数据源
                if (goodsModel.GoodsID >= 0 && goodsModel.DataObject.Loaded &&
                    goodsModel.Source != eTradeGoodsSource.User)
                {
                    lsList.Add(new KeyValuePair<PatternUnitModel, int>(goodsModel.DataObject, goodsModel.GoodsID));
                }
            }
            if (lsList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择有效的数据源删除(公式产生的数据源不能删除)");
                return;
            }

            var ret = MessageBoxService.ShowMessage("确定要删除选中的数据源？",
                "确认删除", MessageButton.OKCancel, MessageIcon.Question);
            if (ret == MessageResult.OK)
            {
                foreach (var unitGoods in lsList)
                {
                    PatternHighFreqService.RemoveTradeGoods(unitGoods.Key, unitGoods.Value);
                }

                WorkspaceIsChanged = true;
            }
        }

        #endregion

        #region 策略属性

        private void EditorTactics_Executed()
        {
            List<PatternTreeUnitModel> tradeUnits =
                ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (tradeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // One tactic editor opens per distinct Code and Author among the formulas of the
            // selected loaded units; repeats are removed through StrategyCodeKey equality in the
            // dictionary.
            var lsCodes = new Dictionary<StrategyCodeKey, bool>();
            foreach (var operateUnit in tradeUnits)
            {
                foreach (TradeFormularModel formula in operateUnit.DataObject.Formulars)
                {
                    var key = new StrategyCodeKey {Code = formula.Code, Author = formula.Author};
                    if (!lsCodes.ContainsKey(key))
                    {
                        lsCodes.Add(key, true);
                    }
                }
            }
            if (lsCodes.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可以操作的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var serviceModule = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (var key in lsCodes)
            {
                serviceModule.ShowTacticEditor(key.Key.Code, key.Key.Author);
            }
        }

        /// <summary>
        ///     所有代理共有参数
        /// </summary>
        private void ParamSetting_Executed()
        {
            // Edits the parameters of the first selected loaded unit by Seq. The dialog works on
            // the list of that unit's formula TacticSetting objects. After OK the unit is saved,
            // and a running unit whose change is marked dynamic also gets its new values
            // published.
            var tradeUnits =
                ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (tradeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            tradeUnits.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });

            var operateUnit = tradeUnits.First();

            // The definition is looked up here; a missing one stops with a message before the
            // dialog opens.
            CNativeTradeRuleProperty ruleProperty =
                TacticService.Instance.GetTradeRuleProerty(operateUnit.DataObject.PatternCode, true,
                    operateUnit.DataObject.PatternAuthor);
            if (ruleProperty == null)
            {
                MessageBoxService.ShowMessage("代理已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var uc = new PatternParamSettingUC();
            List<CTacticSetting> tacticSettings =
                operateUnit.DataObject.Formulars.Select(c => c.TacticSetting)
                    .ToList();

            uc.Init(new CPatternItem(ruleProperty), tacticSettings, false, operateUnit.RunStatuRunning,
                true, false, true);

            if (
                ServiceLocator.Current.GetInstance<IModuleService>()
                    .DialogUserControl(uc,
                        new FormOptions(operateUnit.DataObject.PatternCode + " 参数设置", uc.Size) {NoResize = false}) ==
                DialogResult.OK)
            {
                //动态修改算法参数
                if (operateUnit.RunStatuRunning &&
                    uc.IsDynamicModify)
                {
                    try
                    {
                        var TradeUnitVars =
                            ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                        if (TradeUnitVars != null)
                        {
                            // Each setting with parameters is published as name-to-value pairs to
                            // the source the service maps from the unit ID and strategy code; a
                            // setting without a source name is skipped. ToDictionary throws on a
                            // repeated parameter name, and like any other exception here that ends
                            // publishing for the remaining settings without a message.
                            foreach (var setting in tacticSettings)
                            {
                                if (setting.Parameters.Count>=1)
                                {
                                    string SourceName = PatternHighFreqService.GetCreateSource(operateUnit.DataObject.ID,
                                        setting.StrategyCode);
                                    if (!string.IsNullOrEmpty(SourceName))
                                    {
                                        TradeUnitVars.publishParamChangeEvent(SourceName,
                                            setting.Parameters.ToDictionary(c => c.Name, d => d.Value));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
                // The unit is saved on OK whether or not anything was published.
                PatternHighFreqService.SaveItem(operateUnit.DataObject);
            }
        }

        #endregion

        /// <summary>
        ///     代理模板设置
        /// </summary>
        private void PatternSetting_Executed()
        {
            // Opens the pattern setting view for the first selected unit by Seq that is loaded,
            // has a pattern data source enabled, and has at least one goods.
            var tradeUnits = ReadSelectedTradeTreeUnits(false, false)
                .Where(
                    c => c.DataObject.Loaded && c.DataObject.EnablePatternDataSource && c.DataObject.Goods.Count > 0)
                .ToList();
            if (tradeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            tradeUnits.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });

            var operateUnit = tradeUnits.First();
            CNativeTradeRuleProperty ruleProperty =
                TacticService.Instance.GetTradeRuleProerty(operateUnit.DataObject.PatternCode, true,
                    operateUnit.DataObject.PatternAuthor);
            if (ruleProperty == null)
            {
                MessageBoxService.ShowMessage("代理已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The range is a new DataRangeSetting built from the first goods' setting, so the
            // switch to sample size with PatternSample below is made on that new object;
            // SignalBeginBar and MaxTradeCount are cast to int.
            var symbolSetting = new CPatternSet
            {
                DataRangeSetting =
                    new DataRangeSetting(operateUnit.DataObject.Goods[0].GoodsSetting.DataRangeSetting),
                    BeginBar = (int)operateUnit.DataObject.StrategyTradeSetting.TradeSetting.SignalBeginBar,
                    MaxTradeCount = (int)operateUnit.DataObject.StrategyTradeSetting.TradeSetting.MaxTradeCount,
            };
            symbolSetting.DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
            symbolSetting.DataRangeSetting.SampleValue = operateUnit.DataObject.PatternSample;
            symbolSetting.DataRangeSetting.SampleSettingToDataRange(true);

            ServiceLocator.Current.GetInstance<IModuleService>()
                .ShowPatternSettingUC(new CPatternItem(ruleProperty), symbolSetting, true);
        }

        /// <summary>
        ///     基础合约事件发布
        /// </summary>
        public void SendEventItem(List<UnitNameItem> items)
        {
            //创建发送源
            var tradeUnitVars =
                ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
            // Needs a focused unit row; a goods row or no focus sends nothing. The source is the
            // unit's UnitName, and each item publishes to its WorkSpaceName a single GroupName to
            // UnitName pair. The same dictionary is cleared and refilled for every item.
            var tu = (CurrentTradeUnit as PatternTreeUnitModel)?.DataObject;
            if (tu == null)
            {
                return;
            }
            var source = new List<string> {tu.UnitName};
            var dict = new Dictionary<string, string>();

            //发布事件趋势颜色指标.UnitName
            foreach (var item in items)
            {
                dict.Clear();
                dict.Add(item.GroupName, item.UnitName);
                tradeUnitVars.publishEvent(item.WorkSpaceName, dict, source);
            }
        }

        /// <summary>
        ///     已分配资金管理设置
        /// </summary>
        public void SendParamEvent(List<CPatternHighFreqInfo> lsInfos, CPatternHighFreqParamSetting setting)
        {
            // Publishes money-allocation parameters. Parameters are grouped by EventName; then,
            // for every info and every group, one event goes out carrying the account, goods code
            // and source plus that group's EventKey to Value pairs. Example: 2 infos and
            // parameters in events E1, E1 and E2 give 4 publishes. A parameter whose EventKey
            // equals one of the three fixed keys overwrites that key.
            var source = new List<string>
                {
                    setting.PatternUnit.UnitName
                };

            //创建发送源
            var tradeUnitVars =
                ServiceLocator.Current.GetInstance<ISysGeneralEventService>();

            //趋势颜色指标参数整理
            var dictSetting = new Dictionary<string, List<CTacticsParameter>>();
            List<CTacticsParameter> lsParams = null;
            foreach (var param in setting.Parameters)
            {
                // A group is created the first time its event name is seen, and the parameters
                // keep their order within the group.
                if (!dictSetting.TryGetValue(param.EventName, out lsParams))
                {
                    dictSetting.Add(param.EventName, lsParams = new List<CTacticsParameter>());
                }
                lsParams.Add(param);
            }

            //发布事件
            foreach (var info in lsInfos)
            {
                foreach (var kv in dictSetting)
                {
                    var dict = new Dictionary<string, string>();
                    dict["资金账户"] = info.Account;
                    dict["合约代码"] = info.GoodsCode;
                    dict["操作源"] = info.Source;
                    foreach (var param in kv.Value)
                    {
                        dict[param.EventKey] = param.Value;
                    }
                    tradeUnitVars.publishEvent(kv.Key, dict, source);
                }
            }
        }
    

        #region 代码库克隆交易

        /// <summary>
        /// 代码库克隆交易
        /// </summary>
        public void ClonePatternUnitRun()
        {
            // Opens the clone place-order view for the first selected loaded unit by Seq, after
            // checking that its pattern definition still exists.
            List<PatternTreeUnitModel> selectTreeUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (selectTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            selectTreeUnits.Sort((PatternTreeUnitModel a, PatternTreeUnitModel b) =>
            {
                return a.Seq.CompareTo(b.Seq);
            });

            //标记克伶策略 则启动克伶交易
            PatternTreeUnitModel patternUnit = selectTreeUnits.First();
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
            // Only loaded units with at least one user-type master formula qualify. The reload set
            // is every compiled user-type formula, and HandleReLoadTactics runs on a started Task
            // with these units passed as AllUnits.
            List<PatternTreeUnitModel> selectTreeUnits = ReadSelectedTradeTreeUnits().
                Where(c => c.DataObject.Loaded && c.DataObject.Formulars.FindIndex(d => d.TacticSetting.Master.IsUserType) >= 0).ToList();
            if (selectTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择加载了用户公式的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService tacticMngService = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();

            List<ZenleTec.Modules.Entities.Tactic.CFuncModel> lsTactics = tacticMngService.ReadFilterFormulars(c => c.IsCompile && c.IsUserType);
            if (lsTactics.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可供重新加载的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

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
            // Takes the selected loaded units that are not trade-locked and can start.
            // StartAutoTrade filters them down to algorithm units, and StartTradeUnits starts
            // those on the calling thread.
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
            // Same as StartAutoTrade_Executed, but over all units. bMsgPropt turns off the prompts
            // and is also passed as bManual to StartTradeUnits.
            List<PatternUnitModel> opList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel unit in TradeUnits)
            {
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
            // External start: no warning prompt, and bManual is false. An empty filtered list
            // still goes through StartAutoTrade, which returns an empty list.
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
            // Filters the units down to those that may run algorithm trading and returns them;
            // nothing is started here.
            List<PatternUnitModel> _TradingList = new List<PatternUnitModel>();  //有策略代理列表

            List<CTradeUnitStrategyTradeSetting> listPatternAcctSetting = new List<CTradeUnitStrategyTradeSetting>();
            bool bModified = false;
            // A unit's bound account list is cleared when it has entries, and the changed settings
            // go to the service in one call. This happens before the warning prompt, so declining
            // the prompt still leaves the accounts cleared.
            foreach (PatternUnitModel unit in _OpList)
            {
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
            if (listPatternAcctSetting.Count > 0)
            {
                PatternHighFreqService.SetAccountSetting(listPatternAcctSetting);
            }

            // Filter 1 drops units whose definition enables a data source but which have no goods;
            // units without a definition pass this filter.
            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> baseUnitProp = _OpList.Select(c => new KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>(c, TacticService.Instance.GetTradeRuleProerty(c.PatternCode, true, c.PatternAuthor))).ToList().
                Where(c => c.Value == null || c.Value.ExtProperty == null || !c.Value.ExtProperty.EnableDataSource || c.Key.Goods.Count > 0).ToList();
            //筛选振有交易公式
            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> tactUnitProp = baseUnitProp.
                Where(c => c.Key.Formulars.Exists(d => d.TacticSetting.AvailabTrading)).ToList();


            // Filter 2 keeps units with a formula available for trading; filter 3 keeps those
            // whose definition style is Freq, which also drops units without a definition.
            List<KeyValuePair<PatternUnitModel, CNativeTradeRuleProperty>> highFreqUnitProp = tactUnitProp.Where(c => c.Value != null && c.Value.ExtProperty != null && c.Value.ExtProperty.styleType == NativeRuleStyleType.ERuleStyle_Freq).ToList();
            // With bMsgPropt a warning is shown first, and declining it returns an empty list.
            if (highFreqUnitProp.Count > 0)
            {
                //自动交易将中断合约已经加载的公式进行重载逻辑
                if (bMsgPropt && !ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("自动交易"))
                {
                    return _TradingList;
                }
                WorkspaceIsChanged = true;

                //这里是筛选出来的 代理列表
                _TradingList = highFreqUnitProp.Select(c => c.Key).ToList();
            }
            // When any unit was dropped, the reasons are worked out from which filter shrank the
            // list. Example: 5 units, of which 1 has no goods, 1 has no trading formula and 1 is
            // not Freq, give counts 4, 3 and 2, so all three reasons are shown with the partial
            // wording and 2 units are returned. This message appears even when bMsgPropt is false.
            if (highFreqUnitProp.Count < _OpList.Count)
            {

                List<string> lsErrorMsgs = new List<string>();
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
            // Takes the selected loaded units whose auto trade the service reports as on.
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
            // External stop: every unit in the list that is not in waiting status is stopped
            // through StopTradeUnit, and its messages go out as trade notices instead of message
            // boxes.
            List<PatternUnitModel> opList = listPatternUnit.Where(c => c.Loaded && PatternHighFreqService.GetAutoTradeStart(c)).ToList();

            #region 停止流程
            foreach (PatternUnitModel unit in listPatternUnit.Where(c => !c.IsStatuWait).ToList())
            {
                string errMsg = PatternHighFreqService.StopTradeUnit(unit, false);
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
            // Takes all loaded units with auto trade on. bMsgPropt controls the empty-list message
            // and is passed on to the service.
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
            // Validates every selected loaded unit. A unit fails on the first unmet condition in
            // this order: has goods, first goods uses a BEGINEND range, has trade formulas, every
            // formula's strategy exists. The flags collect the reasons across units.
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
    

        private void ProfitTest_Executed()
        {
            // Needs the performance-test permission. Validation looks only at the focused unit,
            // which must be loaded, in loaded status, and have at least one optimizable formula
            // whose strategy still exists; the report then covers every selected unit in loaded
            // status.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_PERFORMTEST, true).Enable)
            {
                return;
            }
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false || CurrentTradeUnit.DataObject.IsStatuLoaded == false)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            List<TradeFormularModel> formuls = CurrentTradeUnit.DataObject.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
            if (formuls.Count == 0)
            {
                this.MessageBoxService.ShowMessage("不存在有效的交易策略性能测试报告，请检查公式应用！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var tacticMgr = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var f in formuls)
            {
                if (tacticMgr.GetStrategy(f.Code, true, f.TacticSetting.Master.Author) == null)
                {
                    this.MessageBoxService.ShowMessage(string.Format("{0}已从公式列表中删除，不允许性能测试报告！", f.Code), "提示", MessageButton.OK, MessageIcon.Warning);
                    return;
                }
            }

            List<PatternTreeUnitModel> patternUnits = ReadSelectedTradeTreeUnits(false, true).Where(c => c.DataObject.Loaded).ToList();
            // Each unit becomes a data source argument with the workspace name, the unit, its
            // trade solution and its goods.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowOnlyPortfolioReport(new CombiRptLoadDataArgs() { ReportSource = EReportSource.PortfolioReport, WorkSpace = PatternHighFreqService.WorkSpaceName, ExInfos = patternUnits.Select(c => new CAddDataSrcArg(PatternHighFreqService.WorkSpaceName, c.DataObject, PatternHighFreqService.ReadTradeSolution(c.DataObject), c.DataObject.Goods)).ToList() });
        }

        private void SelectUnit_Excecuted()
        {
            // Selecting a row republishes its goods code.
            SendCodeId();
        }

        /// <summary>启动单元交易</summary>
        private void AutoTradeTradeUnit_Executed(object obj)
        {

        }

        /// <summary>
        /// 算法交易
        /// </summary>
        /// <param name="obj"></param>
        private void AlgorithmTradeUnit_Executed(object obj)
        {

        }

        /// <summary>显示辅助曲线</summary>
        private void ShowAssitCurve_Executed()
        {
            EnableAssitCurve = !EnableAssitCurve;
        }

        /// <summary>查看k线</summary>
        private void ShowKChart_Executed()
        {
            ShowKCharts(false);
        }

        /// <summary>
        /// 查看下单历史
        /// </summary>
        private void ShowOrderHistory_Executed()
        {
            ShowKCharts(true);
        }



        /// <summary>
        /// Opens one K chart per selected loaded unit, up to the module's per-call limit. In
        /// order-history mode the orderReview formula must exist and be compiled, and each unit's
        /// formulas are replaced by it, with the unit's order history as its first parameter.
        /// </summary>
        private void ShowKCharts(bool bOrderHistory)
        {

            CFuncModel func = null;
            if (bOrderHistory == true)
            {
                func = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("orderReview", true);
                if (func == null)
                {
                    this.MessageBoxService.ShowMessage("公式获取失败", "提示", MessageButton.OK, MessageIcon.Warning);
                    return;
                }
                else
                {
                    if (func.IsCompile == false)
                    {
                        this.MessageBoxService.ShowMessage("公式orderReview未编译！", "提示", MessageButton.OK, MessageIcon.Warning);
                        return;
                    }
                }
            }

            // The selected goods rows are marked as selected in the service before the charts
            // open.
            var selectedGoods = ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded).ToList();
            PatternHighFreqService.SetTradeGoodsSelected(selectedGoods);

            var codeList = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded == true).ToList();
            var modServ = ServiceLocator.Current.GetInstance<IModuleService>();
            var kchartCount = 0;
            List<string> emptyUnits = new List<string>();
            foreach (var unit in codeList)
            {
                // When the limit is reached, a message is shown and the remaining units are
                // skipped. Units skipped for an empty history do not count toward the limit.
                if (kchartCount >= modServ.OneTimeOpenKChartLimit)
                {
                    this.MessageBoxService.ShowMessage(string.Format("一次性只能同时打开{0}个K线!", modServ.OneTimeOpenKChartLimit), "提示", MessageButton.OK, MessageIcon.Warning);
                    break;
                }

                // Each chart gets a new TradeUnitModel built from the unit, and the edits below
                // are made on that model.
                TradeUnitModel tunNew = new TradeUnitModel(unit.DataObject, false);

                if (bOrderHistory == true)
                {
                    var historys = PatternHighFreqService.GetOrderHistory(unit.DataObject.ID);
                    if (historys == null || historys.Count < 1)
                    {
                        emptyUnits.Add(unit.DataObject.ShowName);
                        continue;
                    }

                    var tactic = new CTacticSetting(func, true);
                    tunNew.Formulars.Clear();
                    tunNew.Formulars.Add(new TradeFormularModel(tactic));
                    var param = tactic.Parameters.FirstOrDefault();
                    // The history is written as a bracketed comma list; for example, IDs 101 and
                    // 205 give [101,205].
                    if (param != null)
                        param.Value = string.Format("[{0}]", string.Join(",", historys));
                }

                // For a unit in loaded status, each goods not in sample-size mode whose loaded
                // bars are known (BarCount and BeginTime non-zero) is switched to sample size. It
                // starts at the first loaded bar and has no end date, so the chart covers the bars
                // already loaded.
                if (unit.IsStatuLoaded)
                {
                    if (tunNew.Goods.Exists(c => c.GoodsSetting.DataRangeSetting.DataRange.RangeType != NativeDataRangeType.SAMPLESIZE))
                    {
                        foreach (var goods in tunNew.Goods)
                        {
                            if (goods.GoodsSetting.DataRangeSetting.DataRange.RangeType != NativeDataRangeType.SAMPLESIZE)
                            {
                                var kunit = unit.ReadGoods(goods.ID);
                                if (kunit != null && kunit.BarCount != 0 && kunit.BeginTime != 0)
                                {
                                    goods.GoodsSetting.DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
                                    goods.GoodsSetting.DataRangeSetting.EnableSampleEndDate = false;
                                    goods.GoodsSetting.DataRangeSetting.SampleStartDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(kunit.BeginTime);
                                    goods.GoodsSetting.DataRangeSetting.SampleSettingToDataRange();
                                }
                            }
                        }
                    }
                }
                kchartCount++;
                modServ.ShowKChartUserControl(tunNew);
            }
            if (emptyUnits.Count > 0)
            {
                this.MessageBoxService.ShowMessage(string.Format("因获取不到数据，以下单元打开失败:{0}", string.Join(", ", emptyUnits)), "提示", MessageButton.OK, MessageIcon.Warning);
            }
        }

        private void PatternCreator_Executed()
        {
            // Opens the creator for the pattern of the first selected loaded unit, or with null
            // code and author when no such unit is selected.
            var unit = ReadSelectedTradeUnit().FirstOrDefault(c => c.Loaded == true);
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternCreator(unit?.PatternCode, unit?.PatternAuthor);
        }

        private void LayerDetailData_Executed()
        {
            // Takes goods rows of units in loaded status. The window is modeless and centred,
            // sized 872 by 590 scaled by the screen scale factors.
            var loaddeds = ReadTradeUnitSelectedGoods(false, true).Where(c => c.PatternUnit.Loaded).ToList();
            if (loaddeds.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的数据源！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var list = PatternHighFreqService.GetLayerDetailDatas(loaddeds);
            if (list == null || list.Count < 1)
            {
                this.MessageBoxService.ShowMessage("获取数据失败！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var uc = new TradeUnitLayerDataUC();
            uc.ViewModel.Init(list);
            var options = new FormOptions(uc.ViewModel.Title as string)
            {
                ShowMinimizeBox = true,
                ShowMaximizeBox = true,
                ShowInTaskbar = true,
                NoResize = false,
                ShowDialog = false,
                FormSize = new System.Drawing.Size((int)(872 * (Win32Helper.ScaleX)), (int)(590 * Win32Helper.ScaleY)),
                StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen
            };

            ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(uc, options);
        }

        private void CloseWin_Executed()
        {
        }

        void ChangeRemark_Executed()
        {
            // Works on the focused unit only, not on the selection.
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false)
            {
                this.MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            PatternUnitModel patternUnit = CurrentTradeUnit.DataObject;
            var uc = new ChangeRemarkUC();
            var Model = uc.ViewModel;
            Model.TradeUnitName = patternUnit.ShowName;
            Model.TradeUnitRemark = patternUnit.Remark;

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("修改代理单元备注", uc.Size, true)) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // The service applies the remark only after OK.
            PatternHighFreqService.UpdateTradeUnitRemark(patternUnit, Model.TradeUnitRemark);
        }

        void GroupRename_Executed()
        {
            // Changes the group of every selected loaded unit. The rename mode picks the new
            // group: the typed text, or a name each unit derives from its tactics, goods code,
            // goods name or category. The OK check simulates all renames before any is applied.
            List<PatternUnitModel> selectUnits = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var ucTradeRename = new UnitsRenameFixUC(false);
            var viewModel = ucTradeRename.ControlModel;

            var allNames = PatternHighFreqService.GetAllTradeUnitFileNames();
            // The box is prefilled from the current unit, not from the selection, and starts empty
            // when no unit is focused.
            viewModel.FixStr = CurrentTradeUnit?.DataObject.GroupName;

            // Only Custom checks the typed text. Every mode then runs the same simulation on a
            // copy of all file names: a unit whose file name changes must not hit a name already
            // in the list, and its old name is removed and the new one added, so a later unit may
            // take a name an earlier one gave up. A unit whose name stays the same is not checked.
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>((x) =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.FixStr))
                    {
                        this.MessageBoxService.ShowMessage("请输入代理单元组名！", "提示", MessageButton.OK, MessageIcon.Warning);
                        x.Cancel = true;
                        return;
                    }
                    else if (!CyvaNix.Common.NormalCommon.IsValidCode(viewModel.FixStr, false))
                    {
                        this.MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Warning);
                        x.Cancel = true;
                        return;
                    }
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var fileName = item.GetFileNameWithNewGroup(viewModel.FixStr);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);

                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Tactics)
                {
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var tactic = item.GetNewUnitNameByTactics();
                        var fileName = item.GetFileNameWithNewGroup(tactic);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);

                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.GoodsAndTerm)
                {
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var goodsCode = item.GetNewGroupNameByGoodsCode();
                        var fileName = item.GetFileNameWithNewGroup(goodsCode);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.GoodsNameAndTerm)
                {
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var goodsName = item.GetNewGroupNameByGoodsName();
                        var fileName = item.GetFileNameWithNewGroup(goodsName);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Category)
                {
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var goodsCategory = item.GetNewGroupNameByCategory();
                        var fileName = item.GetFileNameWithNewGroup(goodsCategory);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);
                        }
                    }
                }
            });
            var options = new FormOptions("代理运行--分组重命名")
            {
                Owner = null,
                FormSize = ucTradeRename.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucTradeRename, options) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // Applies the renames: the service is told first and GroupName on the model is set
            // after. Units whose file name would not change are left alone, and WorkspaceIsChanged
            // is set only when at least one does.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var item in selectUnits)
                    {
                        var newFileName = item.GetFileNameWithNewGroup(viewModel.FixStr);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, viewModel.FixStr, item.UnitName);
                            item.GroupName = viewModel.FixStr;
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (var item in selectUnits)
                    {
                        var tactic = item.GetNewUnitNameByTactics();
                        var newFileName = item.GetFileNameWithNewGroup(tactic);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, tactic, item.UnitName);
                            item.GroupName = tactic;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (var item in selectUnits)
                    {
                        var goodsName = item.GetNewGroupNameByGoodsName();
                        var newFileName = item.GetFileNameWithNewGroup(goodsName);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, goodsName, item.UnitName);
                            item.GroupName = goodsName;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (var item in selectUnits)
                    {
                        var goodsCode = item.GetNewGroupNameByGoodsCode();
                        var newFileName = item.GetFileNameWithNewGroup(goodsCode);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, goodsCode, item.UnitName);
                            item.GroupName = goodsCode;
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (var item in selectUnits)
                    {
                        var goodsCategory = item.GetNewGroupNameByCategory();
                        var newFileName = item.GetFileNameWithNewGroup(goodsCategory);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, goodsCategory, item.UnitName);
                            item.GroupName = goodsCategory;
                        }
                    }
                    break;

            }
        }

    

        #region UnitRename
        private void UnitRename_Executed()
        {
            // Renames the selected loaded units. A single selection opens in Custom mode with the
            // old name filled in; several selected units open in GoodsAndTerm mode with an empty
            // name.
            var selectUnits = this.ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            List<string> allNames = PatternHighFreqService.GetAllTradeUnitFileNames();
            PatternUnitModel currentUnit = selectUnits.First();
            UnitRenameUC ui = new UnitRenameUC(false);
            UnitRenameViewModel viewModel = ui.ControlModel;
            bool bOnlyFirst = selectUnits.Count == 1;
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
            // Only Custom input is checked, and the duplicate check runs only for a single
            // selection whose name changed; the other modes close without any check.
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag != EUnitRenameFlag.Custom)
                {
                    return;
                }
                if (string.IsNullOrWhiteSpace(viewModel.Name))
                {
                    this.MessageBoxService.ShowMessage("请输入代理单元新名称！", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
                if (!NormalCommon.IsValidCode(viewModel.Name))
                {
                    this.MessageBoxService.ShowMessage("新名称只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
                if (bOnlyFirst && string.Compare(viewModel.Name, viewModel.OldName) != 0 && allNames.Contains(currentUnit.GetFileNameWithNewName(viewModel.Name)))
                {
                    this.MessageBoxService.ShowMessage("代理单元名称重复！请改名后再试", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
            });
            FormOptions fo = new FormOptions("代理运行--单元重命名") { Owner = null, FormSize = ui.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = true, PressEscKeyToClose = true };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ui, fo) != DialogResult.OK)
            {
                return;
            }
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    // Custom applies the typed name to every selected unit; each name first passes
                    // through NewTradeUnitNameWithGroup in that unit's group before the service
                    // renames the unit.
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = viewModel.Name;
                        string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                        if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                        {
                            newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                        }
                    }
                    break;
                // The derived modes use each unit's generated name, skip units for which it is
                // empty, and go through the same NewTradeUnitNameWithGroup step.
                case EUnitRenameFlag.Category:
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = tradeUnit.GetNewUnitNameByCategory();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                            {
                                newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                                WorkspaceIsChanged = true;
                                PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = tradeUnit.GetNewUnitNameByTactics();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                            {
                                newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                                WorkspaceIsChanged = true;
                                PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = tradeUnit.GetNewUnitNameByGoodsAndTerm();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                            {
                                newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                                WorkspaceIsChanged = true;
                                PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = tradeUnit.GetNewUnitNameByGoodsNameAndTerm();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                            {
                                newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                                WorkspaceIsChanged = true;
                                PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
            }
        }

        #endregion

        #region TargetRename

        public void EventTargetRename_Executed()
        {
            // Renames the event target, which is the UnitName, of the first selected loaded unit
            // through a plain input form. CheckError returns an error text, or an empty string
            // when the input is accepted.
            var selectUnits = this.ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            PatternUnitModel currentUnit = selectUnits.First();
            InputText uc = new InputText();
            uc.Description = "目标名称:";
            uc.Input = currentUnit.UnitName;
            using (Form inputTextForm = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, (Form)null))
            {
                inputTextForm.Text = "请输入新的代理事件目标";
                inputTextForm.AcceptButton = uc.btnOk;
                inputTextForm.ShowInTaskbar = false;
                uc.CheckError = () =>
                {
                    if (string.IsNullOrEmpty(uc.Input))
                    {
                        return "请输入代理事件目标！";
                    }
                    else if (!currentUnit.UnitName.Equals(uc.Input))
                    {
                        // The checks run only when the text changed: the text must be a valid
                        // code, and both NewEventName and NewTradeUnitNameWithGroup must hand the
                        // input back unchanged; any other result is reported as a duplicate.
                        if (!NormalCommon.IsValidCode(uc.Input))
                        {
                            return "代理事件目标只能是字母、中文、数字或下划线！";
                        }
                        else if (!PatternHighFreqService.NewEventName(uc.Input).Equals(uc.Input))
                        {
                            return "代理事件目标重复！";
                        }
                        else if (!PatternHighFreqService.NewTradeUnitNameWithGroup(currentUnit.GroupName, uc.Input).Equals(uc.Input))
                        {
                            return "代理事件目标重复！";
                        }
                    }
                    return string.Empty;
                };
                DialogResult dr = inputTextForm.ShowDialog();
                // The accept button and the check callback are detached before the form is
                // disposed.
                inputTextForm.AcceptButton = null;
                uc.CheckError = null;
                // Cancel, or an unchanged name, leaves everything as it is.
                if (dr != DialogResult.OK || currentUnit.UnitName.Equals(uc.Input))
                {
                    return;
                }
                WorkspaceIsChanged = true;
                PatternHighFreqService.UpdateTradeUnitName(currentUnit, currentUnit.GroupName, uc.Input);
            }
        }
        #endregion

        #region Trader
        /// <summary>
        /// 读取当前选择的行情代码
        /// </summary>
        /// <returns></returns>
        private NativeCodeID ReadCurrentCodeID()
        {
            // Code ID of the focused goods row, or of a default GoodsKey when the focus is not a
            // goods row of a loaded unit.
            GoodsProperty.GoodsKey key = new GoodsProperty.GoodsKey();
            if (this.CurrentTradeUnit != null && this.CurrentTradeUnit.DataObject.Loaded && this.CurrentTradeUnit.GoodsID >= 0)
            {
                key = this.CurrentTradeUnit.DataObject.Goods.Find(c => { return c.ID == this.CurrentTradeUnit.GoodsID; }).GoodsSetting.GoodsKey;
            }
            return key.ConvertToCodeID();
        }

        private void QuickOrder_Executed()
        {
        }

        private void Trader_Executed()
        {
        }

        private void MulOrder_Executed()
        {
            List<CTradeUnitSelectedGoods> listSelected = this.ReadTradeUnitSelectedGoods(false).Where(c => c.PatternUnit.Loaded).ToList();

            Dictionary<GoodsProperty.GoodsKey, bool> fastTradeDic = new Dictionary<GoodsProperty.GoodsKey, bool>();
            foreach (var trandUnitSelect in listSelected)
            {
                foreach (var selectedGoodID in trandUnitSelect.SelectedGoodsIDList)
                {
                    GoodsSettingModel settingModel = trandUnitSelect.ReadGoodsSetting(selectedGoodID);
                    if (!fastTradeDic.ContainsKey(settingModel.GoodsKey))
                    {
                        fastTradeDic.Add(settingModel.GoodsKey, false);
                    }
                }
            }
            List<NativeCodeID> torderCodeIDs = new List<NativeCodeID>();
            foreach (var item in fastTradeDic)
            {
                torderCodeIDs.Add(item.Key.ConvertToCodeID());
            }
        }
        #endregion TradeIng

        #region ExpandTradeUnit

        public bool IsExpand { get; set; }

        private void ExpandAllTradeUnit_Executed()
        {
            // Toggles every unit between expanded and collapsed. A unit already at the target is
            // first set to the opposite, so the final assignment always changes the value.
            bool bExpand = !IsExpand;
            foreach (var unit in TradeUnits)
            {
                if (unit.Expand == bExpand)
                {
                    unit.Expand = !bExpand;
                }
                unit.Expand = bExpand;
            }
            // IsExpand and the toolbar image follow the new state.
            IsExpand = bExpand;
            SetExpandImage(bExpand);
        }
        #endregion

        #region LockTrade
        private void LockTrade_Executed()
        {
            // Sets TradeLock on each selected loaded unit and tells the service. The displayed
            // status becomes LS_FLAG_LOCK_TRADE only when it is at or above LS_FLAG_NOT_AUTO_TRADE
            // in the enum's order.
            var allSelectUnits = this.ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (allSelectUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            this.WorkspaceIsChanged = true;
            List<PatternUnitModel> changeList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel selectTreeUnit in allSelectUnits)
            {
                selectTreeUnit.DataObject.TradeLock = true;
                if (selectTreeUnit.AutoTradeStatus >= NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE)
                {
                    selectTreeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_LOCK_TRADE;
                }
                PatternHighFreqService.SetLockTrade(selectTreeUnit.DataObject, true);
            }
        }
        #endregion LockTrade

        #region LockRun
        private void LockRun_Executed()
        {
            // Sets RunLock and the LS_FLAG_LOCK_RUN status on each selected loaded unit, whatever
            // the current status, and tells the service. The start commands filter out run-locked
            // units.
            var allSelectUnits = this.ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (allSelectUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            this.WorkspaceIsChanged = true;
            List<PatternUnitModel> changeList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel selectTreeUnit in allSelectUnits)
            {
                selectTreeUnit.DataObject.RunLock = true;
                selectTreeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_LOCK_RUN;
                PatternHighFreqService.SetLockRun(selectTreeUnit.DataObject, true);
            }
        }
        #endregion LockRun

        #region Unlock
        private void UnLock_Executed()
        {
            // Undoes both locks: LS_FLAG_LOCK_TRADE goes back to LS_FLAG_NOT_AUTO_TRADE and
            // LS_FLAG_LOCK_RUN to LS_FLAG_TO_RUN, while other statuses are kept. Each flag is
            // cleared and sent to the service only when it was set.
            var allSelectUnits = this.ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (allSelectUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要解锁交易的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            this.WorkspaceIsChanged = true;
            List<PatternUnitModel> changeList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel selectTreeUnit in allSelectUnits)
            {
                if (selectTreeUnit.AutoTradeStatus == NativeLoadStatus.LS_FLAG_LOCK_TRADE)
                {
                    selectTreeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE;
                }
                else if (selectTreeUnit.AutoTradeStatus == NativeLoadStatus.LS_FLAG_LOCK_RUN)
                {
                    selectTreeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
                }
                if (selectTreeUnit.DataObject.TradeLock)
                {
                    selectTreeUnit.DataObject.TradeLock = false;
                    PatternHighFreqService.SetLockTrade(selectTreeUnit.DataObject, false);
                }
                if (selectTreeUnit.DataObject.RunLock)
                {
                    selectTreeUnit.DataObject.RunLock = false;
                    PatternHighFreqService.SetLockRun(selectTreeUnit.DataObject, false);
                }
            }
        }
        #endregion Unlock

        #region AppendToCustomQuote

        /// <summary>
        /// 添加至自定义行情页面
        /// </summary>
        /// <param name="obj"></param>
        private void AppendToCustomQuote_Executed(object obj)
        {
            #region Setting up custQuoteViewModel
            // Adds goods of the selected rows that hold a position to a custom quote group chosen
            // in a dialog.
            List<CPatternUnitSelectedGoodsEx> pUnitSelectedGoods = this.ReadSelectedTradeGoodsList();
            if (pUnitSelectedGoods.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择有效的数据源！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            var uc = new AddToCustQuoteUC();
            AddToCustQuoteViewModel custQuoteViewModel = uc.ViewModel;
            // OK requires a custom quote group; without one the dialog stays open.
            custQuoteViewModel.OKAction = (x) =>
            {
                if (string.IsNullOrEmpty(custQuoteViewModel.CustQuoteId))
                {
                    MessageBoxService.ShowMessage("请选择自定义行情板块", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
            };
            // The dialog starts from the remembered settings, and after OK the choices are stored
            // back.
            custQuoteViewModel.Init(this.addToCustQuoteViewModel);
            FormOptions fo = new FormOptions("添加至自定义行情设置") { FormSize = uc.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = true, StartPosition = FormStartPosition.CenterScreen, Owner = ClientHelper.GetOwnerForm(obj) };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, fo) != DialogResult.OK)
            {
                return;
            }
            this.addToCustQuoteViewModel.Init(custQuoteViewModel);

            List<GoodsProperty.GoodsKey> toQuoteKeyList = ReadPositionGoodsList(pUnitSelectedGoods, custQuoteViewModel);
            // When no goods has a matching position, nothing is added and no message is shown.
            if (toQuoteKeyList.Count == 0)
            {
                return;
            }

            AddToCustomQuoteGroup(custQuoteViewModel.CustQuoteId, toQuoteKeyList);
            #endregion
        }

        /// <summary>
        /// 读取树形代理单元选中的品种
        /// </summary>
        /// <returns></returns>
        private List<CPatternUnitSelectedGoodsEx> ReadSelectedTradeGoodsList()
        {
            // Groups the selected goods rows of units in loaded status by unit ID, in first-seen
            // order; unit rows, whose GoodsID is below 0, are skipped.
            Dictionary<int, CPatternUnitSelectedGoodsEx> listDic = new Dictionary<int, CPatternUnitSelectedGoodsEx>();
            List<CPatternUnitSelectedGoodsEx> listSelectedGoods = new List<CPatternUnitSelectedGoodsEx>();
            CPatternUnitSelectedGoodsEx selectedGoods;
            foreach (var item in this.SelectedTradeUnits)
            {
                if (item.DataObject.IsStatuLoaded && item.GoodsID >= 0)
                {
                    if (listDic.ContainsKey(item.DataObject.ID))
                    {
                        selectedGoods = listDic[item.DataObject.ID];
                    }
                    else
                    {
                        selectedGoods = new CPatternUnitSelectedGoodsEx(item.DataObject);
                        listDic.Add(item.DataObject.ID, selectedGoods);
                        listSelectedGoods.Add(selectedGoods);
                    }
                    selectedGoods.AddSelectedGoods(item);
                }
            }
            return listSelectedGoods;
        }

        public List<GoodsProperty.GoodsKey> ReadPositionGoodsList(List<CPatternUnitSelectedGoodsEx> listSelectedGoods, AddToCustQuoteViewModel custQuoteViewModel)
        {
            // Chooses one position side: long when enabled, else short when enabled, else net. It
            // keeps the selected goods whose position on that side is non-zero and whose ID exists
            // in the unit, listing each GoodsKey once in first-seen order. Example: with long
            // enabled, a row with PositionLong 0 and PositionShort 3 is left out.
            Dictionary<GoodsProperty.GoodsKey, bool> goodsKeyDic = new Dictionary<GoodsProperty.GoodsKey, bool>();
            List<GoodsProperty.GoodsKey> listToQuoteKey = new List<GoodsProperty.GoodsKey>();
            if (custQuoteViewModel.EnableLongPosition)
            {
                foreach (var unitSelectGoodsItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsProperty.GoodsKey> goodsDic = ReadGoodsKeyDicOnTradeUnit(unitSelectGoodsItem.PatternUnit);
                    foreach (var traderModel in unitSelectGoodsItem.SelectedGoodsList)
                    {
                        if (traderModel.PositionLong != 0 && goodsDic.ContainsKey(traderModel.GoodsID))
                        {
                            GoodsProperty.GoodsKey goodsKey = goodsDic[traderModel.GoodsID];
                            if (!goodsKeyDic.ContainsKey(goodsKey))
                            {
                                goodsKeyDic.Add(goodsKey, true);
                                listToQuoteKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else if (custQuoteViewModel.EnableShortPosition)
            {
                foreach (var unitSelectGoodsItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsProperty.GoodsKey> goodsDic = ReadGoodsKeyDicOnTradeUnit(unitSelectGoodsItem.PatternUnit);
                    foreach (var traderModel in unitSelectGoodsItem.SelectedGoodsList)
                    {
                        if (traderModel.PositionShort != 0 && goodsDic.ContainsKey(traderModel.GoodsID))
                        {
                            GoodsProperty.GoodsKey goodsKey = goodsDic[traderModel.GoodsID];
                            if (!goodsKeyDic.ContainsKey(goodsKey))
                            {
                                goodsKeyDic.Add(goodsKey, true);
                                listToQuoteKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var unitSelectGoodsItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsProperty.GoodsKey> goodsDic = ReadGoodsKeyDicOnTradeUnit(unitSelectGoodsItem.PatternUnit);
                    foreach (var traderModel in unitSelectGoodsItem.SelectedGoodsList)
                    {
                        if (traderModel.PositionNet != 0 && goodsDic.ContainsKey(traderModel.GoodsID))
                        {
                            GoodsProperty.GoodsKey goodsKey = goodsDic[traderModel.GoodsID];
                            if (!goodsKeyDic.ContainsKey(goodsKey))
                            {
                                goodsKeyDic.Add(goodsKey, true);
                                listToQuoteKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            return listToQuoteKey;
        }

        #endregion

    

        public List<GoodsKey> ReadSelectedGoodsList()
        {
            // Distinct goods keys of the selected goods rows in loaded units. It returns null
            // after a message when nothing is selected, and skips goods IDs missing from the unit.
            List<CTradeUnitSelectedGoods> selectedGoodsList = ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded).ToList<CTradeUnitSelectedGoods>();
            if (selectedGoodsList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return null;
            }
            Dictionary<GoodsKey, bool> allGoodsKeyDic = new Dictionary<GoodsKey, bool>();
            foreach (CTradeUnitSelectedGoods selectedGoods in selectedGoodsList)
            {
                Dictionary<int, GoodsKey> goodsKeyDic = ReadGoodsKeyDicOnTradeUnit(selectedGoods.PatternUnit);
                foreach (int goodsId in selectedGoods.SelectedGoodsIDList)
                {
                    if (!goodsKeyDic.ContainsKey(goodsId))
                    {
                        continue;
                    }
                    GoodsKey key = goodsKeyDic[goodsId];
                    if (!allGoodsKeyDic.ContainsKey(key))
                    {
                        allGoodsKeyDic.Add(key, true);
                    }
                }
            }
            return allGoodsKeyDic.Keys.ToList();
        }

        private Dictionary<int, GoodsKey> ReadGoodsKeyDicOnTradeUnit(PatternUnitModel tradeUnit)
        {
            // Goods ID to key for one unit; for a repeated ID the first goods wins.
            Dictionary<int, GoodsKey> goodsKeyDic = new Dictionary<int, GoodsKey>();
            foreach (TradeGoodsModel goodsModelItem in tradeUnit.Goods)
            {
                if (!goodsKeyDic.ContainsKey(goodsModelItem.ID))
                {
                    goodsKeyDic.Add(goodsModelItem.ID, goodsModelItem.GoodsSetting.GoodsKey);
                }
            }
            return goodsKeyDic;
        }

        public void AddToCustomQuoteGroup(string customQuoteId, List<GoodsKey> listGoods)
        {
            // Adds the goods to the custom quote group, then writes the unit text into mark index
            // 1 of those codes' comments and saves them. dic.Add throws ArgumentException if two
            // keys in listGoods share an nCodeID.
            List<NativeCodeID> listCodeId = new List<NativeCodeID>();
            List<long> listNCodeId = new List<long>();
            Dictionary<long, string> dic = new Dictionary<long, string>();
            foreach (var item in listGoods)
            {
                listCodeId.Add(item.ConvertToCodeID());
                listNCodeId.Add(item.nCodeID);
                dic.Add(item.nCodeID, "交易单元");
            }
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteId, listCodeId);
            List<CodeCommentEntity> lstComment = CodeMarkHelper.GetCodeComments(listNCodeId);
            foreach (CodeCommentEntity item in lstComment)
            {
                if (dic.ContainsKey(item.CodeID))
                    item.SetMark(1, dic[item.CodeID]);
            }
            CodeMarkHelper.SaveCodeComments(lstComment);
        }
        
        #region private method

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
        
        #endregion
        
        #region Command Methods

        private void MaxWindow_Executed()
        {
        }

        private void OpenSummaryRpt_Executed()
        {
        }

        private void TimerOptimizeTaskSetting_Executed()
        {
            ShowTimerOptimizeTaskSetting();
        }

        private void ShowTimerOptimizeTaskSetting()
        {
        }

        private void AppendTimerOptimizeTask_Executed()
        {

        }



        #endregion


        #region use tactic

        private bool CheckExistsTacticInTradeUnit(PatternUnitModel item,List<string> tacticCodes)
        {
            // True when a loaded unit has a formula whose Code equals one of tacticCodes under
            // ordinal string Equals; an unloaded unit never matches.
            if (!item.Loaded)
            {
                return false;
            }
            foreach (TradeFormularModel formularModelItem in item.Formulars)
            {
                if (tacticCodes.Exists(c => { return c.Equals(formularModelItem.Code); }))
                {
                    return true;
                }
            }
            return false;
        }

        private void HandleAskLoadedTactics(object sender, AskLoadedTacticEventArgs arg)
        {
            // Answers whether any loaded unit uses one of the asked codes by setting arg.bLoaded.
            // An answer that is already true, or a missing or empty code list, is left as is.
            if (arg.bLoaded || arg.TacticCodes == null || arg.TacticCodes.Count < 1)
            {
                return;
            }
            foreach (PatternTreeUnitModel item in TradeUnits)
            {
                if (item.DataObject.Loaded && CheckExistsTacticInTradeUnit(item.DataObject, arg.TacticCodes))
                {
                    arg.bLoaded = true;
                    return;
                }
            }
        }

        private void HandleReLoadTactics(object sender, ReLoadTacticEventArgs arg)
        {

            // Swaps the formulas in affected units for fresh definitions. Units come from
            // arg.AllUnits when it is a List of tree rows, otherwise from all loaded units. Units
            // that use none of the codes are skipped. AutoStarting units are noted before the
            // remove check, so they get auto trade started again at the end in both modes.
            if (arg.Tactics == null || arg.Tactics.Count < 1)
            {
                return;
            }
            #region 查找交易单元

            List<PatternTreeUnitModel> allExistsUnits = arg.AllUnits as List<PatternTreeUnitModel>;
            if (allExistsUnits == null)
            {
                allExistsUnits = TradeUnits.Where(c => c.DataObject.Loaded).ToList();
            }
            if (allExistsUnits.Count < 1)
            {
                return;
            }
             

            #endregion

            List<string> existsCodes = arg.Tactics.Select(c => c.Code).ToList();
            List<PatternUnitModel> startingUnitList = new List<PatternUnitModel>();
            List<CTacticSetting> toExchangeTacticFormulars = new List<CTacticSetting>();
            #region 替换交易单元中对应的公式
            foreach (PatternTreeUnitModel patternTreeItem in allExistsUnits)
            {
                if (!CheckExistsTacticInTradeUnit(patternTreeItem.DataObject, existsCodes))
                {
                    continue;
                }
                if (patternTreeItem.AutoStarting)
                {
                    startingUnitList.Add(patternTreeItem.DataObject);
                }

                #region 如果是移除模式
                // Remove mode: the service is asked to remove every code in the set from the unit,
                // whether or not the unit uses that code.
                if (arg.IsRemove)
                {
                    foreach (string code in existsCodes)
                    {
                        PatternHighFreqService.RemoveTradeFormular(patternTreeItem.DataObject, code);
                    }
                    continue;
                }
                #endregion
                #region

                // The formula list is rebuilt in the unit's order. Unmatched formulas keep their
                // settings; matched ones get a default setting from the new definition, with
                // values copied by parameter name. Example: old A=3 and B=7 with new parameters A
                // and C give A=3 and C at its default, and B is dropped.
                toExchangeTacticFormulars.Clear();
                foreach (TradeFormularModel tacticItem in patternTreeItem.DataObject.Formulars)
                {
                    CFuncModel funcModel = arg.Tactics.Find(c => { return string.Compare(c.Code, tacticItem.Code) == 0; });
                    if (funcModel == null)
                    {
                        toExchangeTacticFormulars.Add(tacticItem.TacticSetting);
                        continue;
                    }
                    CTacticSetting defSetting = new CTacticSetting(funcModel, true);
                    foreach (CTacticsParameter param in defSetting.Parameters)
                    {
                        CTacticsParameter findParam = tacticItem.TacticSetting.Parameters.Find(c => { return string.Compare(c.Name, param.Name) == 0; });
                        if (findParam != null)
                        {
                            param.Value = findParam.Value;
                        }
                    }
                    toExchangeTacticFormulars.Add(defSetting);
                }
                // The same list object is passed for every unit and is cleared before the next
                // one.
                PatternHighFreqService.CoverTradeFormular(patternTreeItem.DataObject, toExchangeTacticFormulars);
                #endregion
            }
            #endregion
            if (startingUnitList.Count > 0)
            {
                PatternHighFreqService.StartAutoTrade(startingUnitList,true);
            }

        }

        #endregion

        #region Auto Trade Order Confirm

        private void ProgramTradeService_OrderConfirm(object sender, EventArgs e)
        {
            // Ignores the sender and the event arguments; every confirm request opens the view.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAutoTradeOrderConfirmView();
        }
        #endregion
    
  }
}
