using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Modules.Services;
using BriviVik.Modules.Interfaces;
using System.Collections.Concurrent;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common;
using System.Collections.Generic;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.GoodsProperty;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Log;


namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(PatternTradeViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {
        internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();

        internal void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
        {
            // At most two progress entries are normally kept pending. Later pushes are dropped
            // until PopProgressInfo drains the queue. Count and Enqueue are separate calls, so two
            // threads pushing at once can both pass the check.
            if (UnitsProgressQueue.Count < 2)
            {
                UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
            }
        }

        /// <summary>
        /// Returns null when nothing is queued, so callers must treat null as "no progress to
        /// show".
        /// </summary>
        internal TradeUnitProgressInfo PopProgressInfo()
        {
            TradeUnitProgressInfo ret;
            if (this.UnitsProgressQueue.TryDequeue(out ret))
            {
                return ret;
            }
            return null;
        }

        [ImportingConstructor]
        public PatternTradeViewModel(IPatternTradeService service)
        {
            this.PatternTradeService = service;

            SetExpandImage(false);
            this.WorkspaceIsChanged = false;
            ((IDelegateCommand)this.CancelAllGroupCmd).Execute(null);

            this.BatchNewTradeUnitCommand = new DelegateCommand(
                            () => { BatchNewTradeUnit_Executed(); });
            this.CloneTradeUnitCommand = new DelegateCommand(
                            () => { CloneTradeUnit_Executed(); });
            this.ImportTradeUnitCommand = new DelegateCommand(
                             () => { ImportTradeUnit_Executed(); });
            this.ExportTradeUnitCommand = new DelegateCommand(
                            () => { ExportTradeUnit_Executed(); });
            this.ExportAllTradeUnitCommand = new DelegateCommand(
                          () => { ExportAllTradeUnit_Executed(); });
            this.CloseTradeUnitCommand = new DelegateCommand(
                            () => { CloseTradeUnit_Executed(); });
            this.StartTradeUnitCommand = new DelegateCommand(
                              () => { StartTradeUnit_Executed(); });
            this.StartAllTradeUnitCommand = new DelegateCommand(
                            () => { StartAllTradeUnit_Executed(); });
            this.StopTradeUnitCommand = new DelegateCommand(
                             () => { StopTradeUnit_Executed(); });
            this.StopAllTradeUnitCommand = new DelegateCommand(
                          () => { StopAllTradeUnit_Executed(); });
            this.AppendSubGoodsCommand = new DelegateCommand(
                            () => { AppendSubGoods_Executed(); });
            this.SetDataSourceCommand = new DelegateCommand(
                          () => { SetDataSource_Executed(); });
            this.BatchSetDataSourceCommand = new DelegateCommand(
                           () => { BatchSetDataSource_Executed(); });
            this.BatchSettingCommand = new DelegateCommand(
                            () => { BatchSetting_Executed(); });
            this.SyncByMainRangeCommand = new DelegateCommand(
                           () => { SyncByMainRange_Executed(); });
            this.SwitchGoodsCommand = new DelegateCommand(
                          () => { SwitchGoods_Executed(); });
            this.DeleteDataSourceCommand = new DelegateCommand(
                          () => { DeleteDataSource_Executed(); });
            this.EditorTacticsCommand = new DelegateCommand(
                       () => { EditorTactics_Executed(); });
            this.ParamSettingCommand = new DelegateCommand(
                             () => { ParamSetting_Executed(); });
            this.PatternSettingCommand = new DelegateCommand(
                   () => { PatternSetting_Executed(); });
            this.TacticsAryCopyCommand = new DelegateCommand(
                              () => { TacticsAryCopy_Executed(); });
            this.ReloadTacticsCommand = new DelegateCommand(
                              () => { ReloadTactics_Executed(); });
            // Batch create and batch insert share one can-execute check, so they are always
            // enabled together.
            this.BatchCreateOptimizeTaskCommand = new DelegateCommand(
                 () => { BatchCreateOptimizeTask_Executed(); }, () => { return BatchInsertOptimizeTask_CanExecuted(); });
            this.BatchInsertOptimizeTaskCommand = new DelegateCommand(
                  () => { BatchInsertOptimizeTask_Executed(); }, () => { return BatchInsertOptimizeTask_CanExecuted(); });
            this.ProfitTestCommand = new DelegateCommand(
                          () => { ProfitTest_Executed(); }, () => { return ProfitTest_CanExecuted(); });
            this.SelectUnitCommand = new DelegateCommand(
                       () => { SelectUnit_Excecuted(); });
            this.CopyAccountRatesCommand = new DelegateCommand(
                        () => { CopyAccountRates_Executed(); });
            this.SelectAllUnitCommand = new DelegateCommand(
                      () => { SelectAllUnit_Executed(); });
            this.StartAutoTradeCommand = new DelegateCommand(
                       () => { StartAutoTrade_Executed(); });
            this.StopAutoTradeCommand = new DelegateCommand(
                       () => { StopAutoTrade_Executed(); });
            this.AutoTradeTradeUnitCommand = new DelegateCommand<object>(
                      p => { AutoTradeTradeUnit_Executed(p); });
            this.AlgorithmTradeUnitCommand = new DelegateCommand<object>(
                    p => { AlgorithmTradeUnit_Executed(p); });
            this.ShowAssitCurveCommand = new DelegateCommand(
                              () => { ShowAssitCurve_Executed(); });
            this.ShowKChartCommand = new DelegateCommand(
                                () => { ShowKChart_Executed(); });
            this.ShowOrderHistoryCommand = new DelegateCommand(
                          () => { ShowOrderHistory_Executed(); });
            this.PatternCreatorCommand = new DelegateCommand(
                        () => { PatternCreator_Executed(); });
            this.LayerDetailDataCommand = new DelegateCommand(
                        () => { LayerDetailData_Executed(); });
            this.CloseWinCommand = new DelegateCommand(
                      () => { CloseWin_Executed(); });
            this.ChangeRemarkCommand = new DelegateCommand(
                       () => { ChangeRemark_Executed(); });
            this.GroupRenameCommand = new DelegateCommand(
                       () => { GroupRename_Executed(); });
            this.UnitRenameCommand = new DelegateCommand(
                         () => { UnitRename_Executed(); });
            this.QuickOrderCommand = new DelegateCommand(
                              () => { QuickOrder_Executed(); });
            this.TraderCommand = new DelegateCommand(
                              () => { Trader_Executed(); });
            this.MulOrderCommand = new DelegateCommand(
                                 () => { MulOrder_Executed(); });
            this.ExpandAllTradeUnitCommand = new DelegateCommand(
                           () => { ExpandAllTradeUnit_Executed(); });
            this.StartAllAutoTradeCommand = new DelegateCommand(
                         () => { StartAllAutoTrade_Executed(); });
            this.StopAllAutoTradeCommand = new DelegateCommand(
                    () => { StopAllAutoTrade_Executed(); });
            this.LockTradeCommand = new DelegateCommand(
                              () => { LockTrade_Executed(); });
            this.LockRunCommand = new DelegateCommand(
                        () => { LockRun_Executed(); });
            this.UnLockCommand = new DelegateCommand(
                        () => { UnLock_Executed(); });
            this.AppendToCustomQuoteCommand = new DelegateCommand<object>(
                        p => { AppendToCustomQuote_Executed(p); });
            this.MaxWindowCommand = new DelegateCommand(
                        () => { MaxWindow_Executed(); });
            this.OpenSummaryRptCommand = new DelegateCommand(
                             () => { OpenSummaryRpt_Executed(); });
            this.TimerOptimizeTaskSettingCommand = new DelegateCommand(
                 () => { TimerOptimizeTaskSetting_Executed(); });
            this.AppendTimerOptimizeTaskCommand = new DelegateCommand(
                    () => { AppendTimerOptimizeTask_Executed(); });
           
            // TradeUnits and SummaryData come from the shared service, so every view model built
            // from it sees the same unit list and summary.
            this.TradeUnits = PatternTradeService.TradeUnits;
            // The selection collection is owned by this view model and starts empty.
            SelectedTradeUnits = new ObservableCollection<PatternBaseModel>();
            this.SummaryData = PatternTradeService.SummaryData;

            // Order confirmations from the service are routed to this view model's handler. The
            // handler is attached for the lifetime of the service subscription.
            this.PatternTradeService.OrderConfirm += ProgramTradeService_OrderConfirm;

            // Both order lists are created last and hold references taken from
            // OrderManager.GetOrders, which is what the reference comparison in UpdataOrderData
            // relies on.
            InventOrders = new BindingList<CPatternOrder>();
            ActualOrders = new BindingList<CPatternOrder>();
        }

        public ObservableCollection<PatternTreeUnitModel> TradeUnits { get; private set; }
        public BindingList<CPatternOrder> InventOrders { get; private set; }
        public BindingList<CPatternOrder> ActualOrders { get; private set; }

        public PatternBaseModel CurrentTradeUnit
        {
            get { return this.GetProperty(() => CurrentTradeUnit); }
            set
            {
                this.SetProperty(() => CurrentTradeUnit, value);
                // Each selection change pushes the unit's goods code to linked views through
                // SendCodeId.
                SendCodeId();
            }
        }

        public ObservableCollection<PatternBaseModel> SelectedTradeUnits
        { get; private set; }

        public PatternUnitSummaryModel SummaryData { get; private set; }

        public ETradeUnitSortColumn SortColumn
        {
            get { return this.PatternTradeService.SortColumn; }
            set
            {
                this.PatternTradeService.SortColumn = value;
            }
        }

        public bool SortFirst
        {
            get { return this.PatternTradeService.SortFirst; }
            set
            {
                this.PatternTradeService.SortFirst = value;
            }
        }

        public bool EnableAssitCurve
        {
            get { return this.GetProperty(() => EnableAssitCurve); }
            set { this.SetProperty(() => EnableAssitCurve, value); }
        }

        public bool EnableQuoteEx
        {
            get { return this.GetProperty(() => EnableQuoteEx); }
            set { this.SetProperty(() => EnableQuoteEx, value); }
        }
        public bool WorkspaceIsChanged { get; set; }

        public string ExpandImage
        {
            get { return this.GetProperty(() => ExpandImage); }
            set { this.SetProperty(() => ExpandImage, value); }
        }

        /// <summary>
        /// Refreshes the units, then the order grids of the selected unit. The order refresh
        /// happens only when the selected unit's orders have changed.
        /// </summary>
        public void RefreshData(bool withquote)
        {
            this.PatternTradeService.Refresh(withquote);
            CheckRefreshOrderInfo();//刷新委托单统计
        }


        public void CheckRefreshOrderInfo(bool bCheckChanged = true)
        {
            PatternTreeUnitModel unit = CurrentTradeUnit as PatternTreeUnitModel;
            // With no selected unit, or a unit whose DataObject is null, both order grids are
            // emptied so they do not keep showing orders from an earlier unit.
            if (unit == null || unit.DataObject == null )
            {
                //当前没有选择节点，更新冲空数据
                if (InventOrders.Count > 0)
                    InventOrders.Clear();

                if (ActualOrders.Count > 0)
                    ActualOrders.Clear();
                return  ;
            }

            // With bCheckChanged set, the lists are only rebuilt when the unit's OrderManager
            // reports a change. Pass false to force a refresh, for example right after the
            // selection changes.
            if (bCheckChanged==true && !unit.DataObject.OrderManager.IsChanged)
            {
                //交易单元的委托单工具有变化的时候才更新数据
                return  ;
            }
            
            List<CPatternOrder> invents, actuals;
            unit.DataObject.OrderManager.GetOrders(out  invents, out  actuals) ;

            UpdataOrderData(invents, actuals) ;
            
            return ;
        }

        /// <summary>
        /// 读取交易单元列表中所有符号
        /// </summary>
        public MoblilePatternMonitorSearchOrderSymblesResponse ReadSymblesOfPatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            MoblilePatternMonitorSearchOrderSymblesResponse ret = new MoblilePatternMonitorSearchOrderSymblesResponse() ;
            foreach (PatternUnitModel unit in listPatternUnit)
            {
                MobilePatternMonitorSymbleItemOfPatternOrder item = new MobilePatternMonitorSymbleItemOfPatternOrder()
                {
                    PatternOrder = new MobilePatternMonitorReqOrderItem() { Code = unit.UnitName, Pattern = unit.GroupName },
                };
                ret.Data.Add(item) ;

                List<CPatternOrder> invents;
                List<CPatternOrder> actuals;
                unit.OrderManager.GetOrders(out  invents, out  actuals);

                foreach (CPatternOrder order in invents)
                {
                    // Null entries in the order list are skipped.
                    if (order == null)
                        continue;
                    string strCodeName = string.Empty;
                    string codename = GoodsPropertyService.Instance.GetCodeNameByCodeID(order.GoodsKey, ref strCodeName);
                    if (!string.IsNullOrEmpty(strCodeName))
                    {
                        codename = order.GoodsCode;
                    }
                    item.Data.Add(
                        new MobilePatternMonitorSymbleItem()
                        {
                            Account=order.Account,
					        CreateDateTimett=CyvaNix.Common.NormalCommon.DateTimeToTimett(CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(order.Time)),
					        Direct=order.StrSide,
					        Flag=order.StrClose,
					        Goods=new MobilePatternMonitorGoodsItem(){ Code=order.GoodsCode, Name=codename },
					        Price=order.Price,
					        Quantity=order.Volume,
					        Remark=order.Details
                        }
                    );
                }
            }
            return ret ;
        }

        /// <summary>
        /// Same shape as ReadSymblesOfPatternUnit, but it lists actual orders and adds trade
        /// status, fill volume, average fill price and last trade time.
        /// </summary>
        public MoblilePatternMonitorSearchOrderEntrustResponse ReadTradesOfPatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            MoblilePatternMonitorSearchOrderEntrustResponse ret = new MoblilePatternMonitorSearchOrderEntrustResponse();
            foreach (PatternUnitModel unit in listPatternUnit)
            {
                MobilePatternMonitorTradeOrderItemOfPatternOrder item = new MobilePatternMonitorTradeOrderItemOfPatternOrder()
                {
                    PatternOrder = new MobilePatternMonitorReqOrderItem() { Code = unit.UnitName, Pattern = unit.GroupName },
                };
                ret.Data.Add(item);

                List<CPatternOrder> invents;
                List<CPatternOrder> actuals;
                unit.OrderManager.GetOrders(out  invents, out  actuals);

                foreach (CPatternOrder order in actuals)
                {
                    if (order == null)
                        continue;
                    string strCodeName = string.Empty;
                    string codename = GoodsPropertyService.Instance.GetCodeNameByCodeID(order.GoodsKey, ref strCodeName);
                    if (!string.IsNullOrEmpty(strCodeName))
                    {
                        codename = order.GoodsCode;
                    }
                    item.Data.Add(
                        new MobilePatternMonitorTradeOrderItem()
                        {
                            Account = order.Account,
                            CreateDateTimett = CyvaNix.Common.NormalCommon.DateTimeToTimett(CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(order.Time)),
                            Direct = order.StrSide,
                            Flag = order.StrClose,
                            Goods = new MobilePatternMonitorGoodsItem() { Code = order.GoodsCode, Name = codename },
                            Price = order.Price,
                            Quantity = order.Volume,
                            Remark = order.Details,
                            Code = order.ExchID,
                            LastSuccessDateTimett = CyvaNix.Common.NormalCommon.DateTimeToTimett(CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(order.LastTradeTime)),
                            Status = order.StrStatus,
                            SuccessAvgPrice = order.TradeAvgPrice,
                            SuccessQuantity = order.TradeVolume
                        }
                    );
                }
            }
            return ret;
        }

        public bool IsRecreateTradeGoods()
        {
            return this.PatternTradeService.IsRecreateTradeGoods();
        }

        public void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic)
        {
            this.PatternTradeService.SetRefreshTradeUnitList(tradeUnitDic);
        }

        public void ClearOrderData()
        {
            InventOrders.Clear();
            ActualOrders.Clear();
        }
        public void UpdataOrderData(List<CPatternOrder> lsInvents, List<CPatternOrder> lsActuals)
        {
            UpdataOrderData(lsInvents, InventOrders);
            UpdataOrderData(lsActuals, ActualOrders);    
        }

        /// <summary>
        /// Makes Orders match lsDatas with the fewest BindingList events. Entries up to the first
        /// mismatch stay, everything after it is removed, and the rest of lsDatas is appended. For
        /// example, old [A,B,C] and new [A,B,D,E] keep A and B, remove C, then add D and E. Rows
        /// the UI already shows are not rebuilt.
        /// </summary>
        private void UpdataOrderData(List<CPatternOrder> lsDatas, BindingList<CPatternOrder> Orders)
        {
            //1 删除两边不相等的节点
            Int32 i = 0;
            int nLength = Math.Min(lsDatas.Count, Orders.Count);
            if (nLength > 0)
            {
                for (; i < nLength; ++i)
                {
                    CPatternOrder newValue = lsDatas[i];
                    CPatternOrder oldValue = Orders[i];
                    // An entry counts as unchanged when both lists hold the same reference, or
                    // when the new entry is null and the old order's Time is not positive.
                    // Anything else ends the shared prefix.
                    if (!object.ReferenceEquals(newValue, oldValue) && (newValue != null || oldValue.Time>0))//没有相等对象，删除多余的节点
                    {
                        // Removing from the end keeps index i valid and avoids shifting items that
                        // are about to be removed anyway.
                        for (int j = Orders.Count - 1; j >= i; --j)
                        {
                            Orders.RemoveAt(j);
                        }

                        // Only the first mismatch matters, because everything from i onward is
                        // already gone.
                        break;
                    }
                }
            }
          
            //删除余下节点
            if (Orders.Count > i)
            {
                for (int j = Orders.Count - 1; j >= i; --j)
                {
                    Orders.RemoveAt(j);
                }
            }
            //3 追加节点到后面
            int nDiv = lsDatas.Count - i;
            if (nDiv > 0)
            {
                foreach (CPatternOrder strValue in lsDatas.GetRange(i, nDiv))
                {
                    Orders.Add(strValue);
                }
            }
        }


        public bool HaveRefreshData()
        {
            return this.PatternTradeService.HaveRefreshData();
        }

        /// <summary>
        /// Every unit counts as either started or stopped, so StartCount plus StopCount equals the
        /// number of units. The list is copied first, so a change to TradeUnits during the loop
        /// does not break enumeration.
        /// </summary>
        public CTradeUnitAutoStatuSummary GetAutoStatuSummary()
        {
            CTradeUnitAutoStatuSummary ret = new CTradeUnitAutoStatuSummary();
            foreach (var unit in (from p in this.TradeUnits select p).ToList())
            {
                if (unit.AutoStarting)
                {
                    ret.StartCount += 1;
                }
                else
                {
                    ret.StopCount += 1;
                }
            }
            return ret;
        }
        public void SendCodeId()
        {
            try
            {
                GoodsKey gKey = null;
                // A code is only sent when the unit's data is loaded and GoodsID is non-negative.
                // Otherwise gKey stays null and nothing is sent.
                if ((this.CurrentTradeUnit != null) && this.CurrentTradeUnit.DataObject.Loaded && (this.CurrentTradeUnit.GoodsID >= 0))
                {
                    TradeGoodsModel goodsModel = this.CurrentTradeUnit.DataObject.Goods.Find(delegate(TradeGoodsModel f)
                    {
                        return f.ID == this.CurrentTradeUnit.GoodsID;
                    });
                    // A GoodsID that matches no goods in the unit sends nothing rather than
                    // sending a wrong code.
                    if (goodsModel == null)
                    {
                        return;
                    }
                    gKey = goodsModel.GoodsSetting.GoodsKey;
                }
                if (gKey == null)
                {
                    return;
                }

                base.SendCodeId(gKey.ConvertToCodeID(), false, null);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("模式运行发生异常", ex);
            }
        }
        public IPatternTradeService PatternTradeService { get; private set; }

        private IInstanceService instanceService = ServiceLocator.Current.GetInstance<IInstanceService>();
        /// <summary>
        /// These are the default split settings, with Period 12 and Repeat 3.
        /// </summary>
        private TradeUnitSplitInfo tradeUnitSplitInfo = new TradeUnitSplitInfo
        {
            Period = 12,
            Repeat = 3
        };
        private AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();

        #region Commands
        public DelegateCommand BatchNewTradeUnitCommand { get; set; }
        public DelegateCommand CloneTradeUnitCommand { get; set; }
        public DelegateCommand ImportTradeUnitCommand { get; set; }
        public DelegateCommand ExportTradeUnitCommand { get; set; }
        public DelegateCommand ExportAllTradeUnitCommand { get; set; }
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
        public DelegateCommand ParamSettingCommand { get; set; }
        public DelegateCommand PatternSettingCommand { get; set; }
        public DelegateCommand TacticsAryCopyCommand { get; set; }
        public DelegateCommand ReloadTacticsCommand { get; set; }
        public DelegateCommand CopyAccountRatesCommand { get; set; }
        public DelegateCommand SelectAllUnitCommand { get; set; }
        public DelegateCommand StartAutoTradeCommand { get; set; }
        public DelegateCommand StopAutoTradeCommand { get; set; }
        public DelegateCommand<object> AutoTradeTradeUnitCommand { get; set; }
        public DelegateCommand<object> AlgorithmTradeUnitCommand { get; set; }
        public DelegateCommand ShowAssitCurveCommand { get; set; }
        public DelegateCommand ShowKChartCommand { get; set; }
        public DelegateCommand ShowOrderHistoryCommand { get; set; }
        public DelegateCommand PatternCreatorCommand { get; set; }
        public DelegateCommand LayerDetailDataCommand { get; set; }
        public DelegateCommand CloseWinCommand { get; set; }
        /// <summary>打开本视图模型的界面(由界面设置与清除)</summary>
        public PatternUnitView View { get; set; }
        public DelegateCommand BatchCreateOptimizeTaskCommand { get; set; }
        public DelegateCommand BatchInsertOptimizeTaskCommand { get; set; }
        public DelegateCommand ProfitTestCommand { get; set; }
        public DelegateCommand SelectUnitCommand { get; set; }
        public DelegateCommand ChangeRemarkCommand { get; set; }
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
        #endregion
    }
}
