/*
 * Backs the pattern-unit page: commands from the view run private handlers that read the current
 * selection, show dialogs through IModuleService, and then call IPatternTradeService to create,
 * clone, import, export, delete, start, stop, rename and reconfigure units. TradeUnits and
 * SummaryData are the service's own collections handed to the view, while SelectedTradeUnits and
 * CurrentTradeUnit hold what the view has selected or focused. Most handlers turn that selection
 * into a deduplicated list of units or selected sources with the ReadSelected… helpers before
 * acting. Order lists for the focused unit are copied into InventOrders and ActualOrders when
 * RefreshData or CheckRefreshOrderInfo is called. Batch work reports progress through a small
 * concurrent queue that PushProgressInfo fills and PopProgressInfo drains, and the service's
 * OrderConfirm event is subscribed in the constructor and removed by CloseWin_Executed.
 */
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
using System.Windows.Forms;
using System.Xml.Serialization;
using CyvaNix.Common;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using System.Threading.Tasks;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using Task = System.Threading.Tasks.Task;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Trade;
using DevExpress.Mvvm.Native;
using System.IO;
using ZenleTec.Services.Tactic;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Modules.Entities.StrategyCreator;
using BriviVik.Modules.TradeUnit.Views;
using System.Drawing;
using System.Security.Principal;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Entities;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraTreeList;
using System.Data;
using BriviVik.Modules.Model;
using ZenleTec.Services.Trade;
using DalnoTia.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;
using BriviVik.Modules.TradeUnit.Services;
using BriviVik.Modules.Common.ViewModel.Common;
using LanroVik;


namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(PatternTradeViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// Progress snapshots passed from loading, creating and starting code to whoever polls
        /// PopProgressInfo. Starting runs inside Task.Run, so pushes can come from a worker thread
        /// while the reader runs elsewhere, which is why a ConcurrentQueue is used. The loops in
        /// this class push the same TradeUnitProgressInfo object again and again after changing its
        /// counters, so queued entries can be one shared instance whose values are those at read
        /// time.
        /// </summary>
        internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();

        /// <summary>
        /// Bounded push: a snapshot is queued only while fewer than two are waiting, so a reader
        /// that falls behind finds at most two entries and later pushes are dropped instead of
        /// piling up. A dropped push loses nothing lasting when the same object is already queued,
        /// since the queued reference shows its newest counters.
        /// </summary>
        internal void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
        {
            if (UnitsProgressQueue.Count < 2)
            {
                UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
            }
        }

        /// <summary>
        /// Non-blocking read of the next snapshot; returns null when the queue is empty, so a
        /// poller must treat null as "nothing new" rather than as an error.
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

        /// <summary>
        /// Created by MEF with a new instance per import (NonShared). The service is stored first
        /// because the lines near the end read TradeUnits and SummaryData from it and subscribe to
        /// its event.
        /// </summary>
        [ImportingConstructor]
        public PatternTradeViewModel(IPatternTradeService service)
        {
            this.PatternTradeService = service;

            // Initial state for the expand/collapse image and the dirty flag; executing
            // CancelAllGroupCmd through its IDelegateCommand interface runs the base class command
            // once at construction.
            SetExpandImage(false);
            this.WorkspaceIsChanged = false;
            ((IDelegateCommand)this.CancelAllGroupCmd).Execute(null);

            // Each command wraps one private handler of this class; only the optimize-task and
            // profit-test commands also get a can-execute predicate.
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
            // This command uses the same can-execute predicate as BatchInsertOptimizeTaskCommand,
            // so the two are enabled and disabled together.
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
            // The generic commands pass the view's command parameter through unchanged to their
            // handlers as an object.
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
           
            // The reference to the service's collection is kept, not a copy, so units the service
            // adds or removes show up in the bound view without any extra step here.
            this.TradeUnits = PatternTradeService.TradeUnits;
            // Filled and emptied by the view as the user selects rows; it may hold unit rows and
            // goods rows that point to the same DataObject, which the ReadSelected… helpers
            // deduplicate.
            SelectedTradeUnits = new ObservableCollection<PatternBaseModel>();
            this.SummaryData = PatternTradeService.SummaryData;

            // Order confirmations from the service are routed to this view model's handler until
            // the page closes (CloseWin_Executed).
            this.PatternTradeService.OrderConfirm += ProgramTradeService_OrderConfirm;

            // Start empty; as BindingLists they raise list-change events, so a bound grid follows
            // the edits made by UpdataOrderData.
            InventOrders = new BindingList<CPatternOrder>();
            ActualOrders = new BindingList<CPatternOrder>();
        }

        public ObservableCollection<PatternTreeUnitModel> TradeUnits { get; private set; }
        public BindingList<CPatternOrder> InventOrders { get; private set; }
        public BindingList<CPatternOrder> ActualOrders { get; private set; }

        /// <summary>
        /// Every set, including setting null, pushes the focused unit's goods code to the base
        /// class through SendCodeId, so linked views follow the focused row.
        /// </summary>
        public PatternBaseModel CurrentTradeUnit
        {
            get { return this.GetProperty(() => CurrentTradeUnit); }
            set
            {
                this.SetProperty(() => CurrentTradeUnit, value);
                SendCodeId();
            }
        }

        public ObservableCollection<PatternBaseModel> SelectedTradeUnits
        { get; private set; }

        public PatternUnitSummaryModel SummaryData { get; private set; }

        /// <summary>
        /// SortColumn and SortFirst store nothing here and raise no change notification; reads and
        /// writes go straight to the service.
        /// </summary>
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
        /// <summary>
        /// Plain dirty flag: the edit handlers below set it to true after a change is applied; only
        /// the constructor sets it to false.
        /// </summary>
        public bool WorkspaceIsChanged { get; set; }

        public string ExpandImage
        {
            get { return this.GetProperty(() => ExpandImage); }
            set { this.SetProperty(() => ExpandImage, value); }
        }

        /// <summary>
        /// The service refresh runs first so the order check that follows sees the state the
        /// refresh produced.
        /// </summary>
        public void RefreshData(bool withquote)
        {
            this.PatternTradeService.Refresh(withquote);
            CheckRefreshOrderInfo();//刷新委托单统计
        }


        /// <summary>
        /// Mirrors the focused unit's order lists into InventOrders and ActualOrders. With
        /// bCheckChanged true (the default) nothing happens unless the unit's OrderManager reports
        /// IsChanged; passing false forces a copy. This method does not reset IsChanged.
        /// </summary>
        public void CheckRefreshOrderInfo(bool bCheckChanged = true)
        {
            PatternTreeUnitModel unit = CurrentTradeUnit as PatternTreeUnitModel;
            // A focused row that is not a PatternTreeUnitModel, such as a goods row, also lands
            // here, so both lists are emptied whenever no unit row with data is focused.
            if (unit == null || unit.DataObject == null )
            {
                //当前没有选择节点，更新冲空数据
                if (InventOrders.Count > 0)
                    InventOrders.Clear();

                // The Count checks skip Clear on lists that are already empty, which avoids a
                // reset notification to the bound grid when there is nothing to remove.
                if (ActualOrders.Count > 0)
                    ActualOrders.Clear();
                return  ;
            }

            if (bCheckChanged==true && !unit.DataObject.OrderManager.IsChanged)
            {
                //交易单元的委托单工具有变化的时候才更新数据
                return  ;
            }
            
            List<CPatternOrder> invents, actuals;
            // GetOrders fills both lists in one call: pending orders into invents and traded
            // orders into actuals.
            unit.DataObject.OrderManager.GetOrders(out  invents, out  actuals) ;

            // Applied as an incremental diff rather than a clear-and-refill, so rows that did not
            // change keep their place in the grid.
            UpdataOrderData(invents, actuals) ;
            
            return ;
        }

        /// <summary>
        /// 读取交易单元列表中所有符号
        /// </summary>
        public MoblilePatternMonitorSearchOrderSymblesResponse ReadSymblesOfPatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            // Builds a response with one entry per unit in the given order, keyed by the unit name
            // as Code and the group name as Pattern, each holding that unit's pending (invent)
            // orders as symbol items.
            MoblilePatternMonitorSearchOrderSymblesResponse ret = new MoblilePatternMonitorSearchOrderSymblesResponse() ;
            foreach (PatternUnitModel unit in listPatternUnit)
            {
                MobilePatternMonitorSymbleItemOfPatternOrder item = new MobilePatternMonitorSymbleItemOfPatternOrder()
                {
                    PatternOrder = new MobilePatternMonitorReqOrderItem() { Code = unit.UnitName, Pattern = unit.GroupName },
                };
                // The entry is added before its orders are filled, so a unit without orders still
                // shows up with an empty Data list.
                ret.Data.Add(item) ;

                List<CPatternOrder> invents;
                List<CPatternOrder> actuals;
                unit.OrderManager.GetOrders(out  invents, out  actuals);

                foreach (CPatternOrder order in invents)
                {
                    // Null entries in the order list are skipped instead of producing empty items.
                    if (order == null)
                        continue;
                    string strCodeName = string.Empty;
                    // The name lookup returns a display name and may also fill strCodeName through
                    // the ref argument; when strCodeName comes back non-empty the raw GoodsCode is
                    // used as the name, otherwise the returned name is kept.
                    string codename = GoodsPropertyService.Instance.GetCodeNameByCodeID(order.GoodsKey, ref strCodeName);
                    if (!string.IsNullOrEmpty(strCodeName))
                    {
                        codename = order.GoodsCode;
                    }
                    // Order times are Unix milliseconds; they are turned into a DateTime and then
                    // into the timett form the response carries.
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

        public MoblilePatternMonitorSearchOrderEntrustResponse ReadTradesOfPatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            // Same shape as ReadSymblesOfPatternUnit but built from the traded (actual) orders,
            // and each item also carries the exchange order id, last trade time, status text,
            // average traded price and traded volume.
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

        /// <summary>
        /// Empties both bound order lists without asking the focused unit for data.
        /// </summary>
        public void ClearOrderData()
        {
            InventOrders.Clear();
            ActualOrders.Clear();
        }
        /// <summary>
        /// Both bound lists are brought in line with the fresh data by the same diff, one after the
        /// other.
        /// </summary>
        public void UpdataOrderData(List<CPatternOrder> lsInvents, List<CPatternOrder> lsActuals)
        {
            UpdataOrderData(lsInvents, InventOrders);
            UpdataOrderData(lsActuals, ActualOrders);    
        }

        /// <summary>
        /// Turns Orders into a copy of lsDatas while touching as few rows as it can: it keeps the
        /// longest common prefix, compared by object reference, removes everything after the first
        /// mismatch and appends the rest of lsDatas. Example: Orders [A,B,C] and lsDatas [A,B,D,E]
        /// give a mismatch at i=2, C is removed and D,E appended, so A and B are never touched.
        /// With lsDatas [A] and Orders [A,B] the loop ends with i=1 and B is removed.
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
                    // A position counts as unchanged when both hold the same object, or when the
                    // new entry is null and the old order's Time is not positive; the old entry
                    // then stays in place. When the old entry is null and the new one is not, the
                    // check on newValue stops evaluation before oldValue.Time is read.
                    if (!object.ReferenceEquals(newValue, oldValue) && (newValue != null || oldValue.Time>0))//没有相等对象，删除多余的节点
                    {
                        for (int j = Orders.Count - 1; j >= i; --j)
                        {
                            // Removal runs from the end down to i so each RemoveAt leaves the
                            // indexes still to be removed unchanged.
                            Orders.RemoveAt(j);
                        }

                        // After a mismatch i is left at the mismatch index, so the append step
                        // below starts copying from there.
                        break;
                    }
                }
            }
          
            //删除余下节点
            if (Orders.Count > i)
            {
                // Covers the case with no mismatch where Orders was longer than lsDatas: its tail
                // beyond the common length is dropped here.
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
        /// Counts every unit in exactly one bucket: auto-start on counts as started, everything
        /// else as stopped. The query is copied to a list first, so the loop walks a fixed
        /// snapshot.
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
        /// <summary>
        /// Sends the code of the focused goods row only: the unit must be loaded and GoodsID must
        /// be zero or more, and the goods is found by ID in the unit's Goods list. A unit row
        /// (negative GoodsID), an unloaded unit or a goods ID not found returns without sending
        /// anything. Any exception is logged and not rethrown.
        /// </summary>
        public void SendCodeId()
        {
            try
            {
                GoodsKey gKey = null;
                if ((this.CurrentTradeUnit != null) && this.CurrentTradeUnit.DataObject.Loaded && (this.CurrentTradeUnit.GoodsID >= 0))
                {
                    TradeGoodsModel goodsModel = this.CurrentTradeUnit.DataObject.Goods.Find(delegate(TradeGoodsModel f)
                    {
                        return f.ID == this.CurrentTradeUnit.GoodsID;
                    });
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

                // The goods key is turned into a code ID and given to the base class method, which
                // takes the other two arguments as false and null.
                base.SendCodeId(gKey.ConvertToCodeID(), false, null);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("模式运行发生异常", ex);
            }
        }
        public IPatternTradeService PatternTradeService { get; private set; }

        /// <summary>
        /// Field initializers run before the constructor body, so ServiceLocator.Current must
        /// already be set up when this view model is created.
        /// </summary>
        private IInstanceService instanceService = ServiceLocator.Current.GetInstance<IInstanceService>();
        /// <summary>
        /// Split settings created with fixed values for each instance of the view model.
        /// </summary>
        private TradeUnitSplitInfo tradeUnitSplitInfo = new TradeUnitSplitInfo
        {
            Period = 12,
            Repeat = 3
        };
        private AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();

        #region Commands
        /// <summary>
        /// Bound by the view; each one is assigned once in the constructor.
        /// </summary>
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

        #region 组/单元 "修改/设置" 处理
        /// <summary>
        /// 批量新建
        /// </summary>
        private void BatchNewTradeUnit_Executed()
        {
            // The list of existing file names is read before the dialog opens, so the duplicate
            // check inside OkAction compares against the units that were open at that moment.
            var lsAllFileNames = PatternTradeService.GetAllTradeUnitFileNames();
            var sPrompt = EBatchNewUnitPromptResult.AutoRename;

            var uc = new CreateTradeUnitUC();
            var _ViewModel = uc.ViewModel;
            // Puts the creation dialog into its starting state before the OK handler is attached.
            _ViewModel.Reset(true, false);

            // Runs when the user presses OK; setting x.Cancel keeps the dialog open so the input
            // can be corrected.
            _ViewModel.OkAction = new Action<System.ComponentModel.CancelEventArgs>(x =>
            {
                // The group-name prefix is checked only when formulas are not being added and a
                // prefix was typed; an empty prefix passes.
                if (!_ViewModel.EnableAddFormula && !string.IsNullOrEmpty(_ViewModel.StrPreFix))
                {
                    if (!_ViewModel.StrPreFix.IsValidCode())
                    {
                        MessageBoxService.ShowMessage("模式单元组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                if (_ViewModel.EnableAddFormula && _ViewModel.TacticsOnCreateUnitViewModel.Tactics.Count < 1)
                {
                    MessageBoxService.ShowMessage("选择添加公式后，请最少添加一个公式", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }

                // The prompt choice is reset on every OK press, so a choice made on an earlier
                // attempt does not carry over; it is asked for only when the new names clash with
                // existing ones, and the answer Change keeps the dialog open for renaming.
                sPrompt = EBatchNewUnitPromptResult.AutoRename;
                if (_ViewModel.IsBatchNewUnitHaveSameName(lsAllFileNames))
                {
                    sPrompt = uc.GetPromptResult();
                    if (sPrompt == EBatchNewUnitPromptResult.Change)
                    {
                        x.Cancel = true;
                        return;
                    }
                }
            });

            // Modal fixed-size dialog that Esc closes and that is not shown in the taskbar.
            var formOption = new FormOptions("模式运行--新建模式单元")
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

            // Anything other than OK (cancel, Esc) ends the handler before the workspace is marked
            // changed.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(
                                                 uc, formOption) != DialogResult.OK)
            {
                return;
            }
            WorkspaceIsChanged = true;
            ReadAllDtTreeUnits(false);
            var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 1, Total = 1 };
        }       

        /// <summary>
        /// 合约批量新建单元
        /// </summary>
        private void BatchNewUnitGoods(string strPreFix, List<GoodsSettingModel> lsNewGoods, Dictionary<string,
                                       PatternTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt,
                                       EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics)
        {
            //同时新建模式单元
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                // BatchUnit mode makes one unit per goods setting, named from the prefix and
                // "{goods}_{term}", so goods rb with term text 5m gives rb_5m before
                // UnitNameBaseModel adds the prefix. Progress Total is the number of goods and
                // Current goes up once per goods whether it was created or skipped.
                var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 0, Total = lsNewGoods.Count };
                foreach (var newItem in lsNewGoods)
                {
                    var nameModel = new UnitNameBaseModel(strPreFix, $"{newItem.DataRangeSetting.DataRange.GoodsKey.Goods}_{newItem.DataRangeSetting.DataRange.TermDescEx}");
                    // Name clash with an open unit: Ignore skips this goods, Recover removes the
                    // open unit first, and any other choice falls through to creation using the
                    // name NewTradeUnitNameWithGroup returns.
                    if (htAllNameUnits.ContainsKey(nameModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            sProgress.Current++;
                            PushProgressInfo(sProgress);
                            continue;
                        }
                        if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            PatternTradeService.RemoveTradeUnit(htAllNameUnits[nameModel.FileName].DataObject);
                            // The removed name is also taken out of the lookup, so later items in
                            // the same batch no longer match the unit that was just removed.
                            htAllNameUnits.Remove(nameModel.FileName);
                        }
                    }
                    var showName = PatternTradeService.NewTradeUnitNameWithGroup(nameModel.GroupName, nameModel.UnitName);
                    var newUnit = PatternTradeService.CreateTradeUnit(nameModel.GroupName, showName);
                    newUnit.GroupName = nameModel.GroupName;
                    // Goods are appended before formulas. A failed append only shows a warning:
                    // the unit stays created and the formulas are still added to it.
                    var sAppendError = PatternTradeService.AppendTradeGoodsItems(newUnit, new List<GoodsSettingModel>() { newItem });
                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        PatternTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                    }
                    if (sAppendError != null && sAppendError.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                                  $"在模式单元:{newUnit.ShowName}上插入合约:{newItem.DataRangeSetting.DataRange.GoodsKey.Goods}失败，原因:{sAppendError.note}");
                    }

                    sProgress.Current++;
                    PushProgressInfo(sProgress);
                }
            }
            else//叠加到单元
            {
                // Overlay mode makes a single unit named from the first goods and puts every goods
                // in the list into it; an empty list creates nothing and pushes no progress.
                var firstGoods = lsNewGoods.FirstOrDefault();
                if (firstGoods == null)
                    return; //如果合约列表已为空，那可以直接返回

                // A fixed 1/1 progress is pushed once, either at the end or when Ignore skips the
                // clash.
                var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 1, Total = 1 };
                var nameModel = new UnitNameBaseModel(strPreFix, $"{firstGoods.DataRangeSetting.DataRange.GoodsKey.Goods}_{firstGoods.DataRangeSetting.DataRange.TermDescEx}");
                if (htAllNameUnits.ContainsKey(nameModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(sProgress);
                        return;
                    }
                    if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        PatternTradeService.RemoveTradeUnit(htAllNameUnits[nameModel.FileName].DataObject);
                        htAllNameUnits.Remove(nameModel.FileName);
                    }
                }

                var showName = PatternTradeService.NewTradeUnitNameWithGroup(nameModel.GroupName, nameModel.UnitName);
                var newUnit = PatternTradeService.CreateTradeUnit(nameModel.GroupName, showName);

                newUnit.GroupName = nameModel.GroupName;
                // The service is given a new list with the same settings rather than the caller's
                // list object.
                var sAppendError = PatternTradeService.AppendTradeGoodsItems(newUnit, new List<GoodsSettingModel>(lsNewGoods));
                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    PatternTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                }
                if (sAppendError != null && sAppendError.no != NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                              $"在模式单元:{newUnit.ShowName}上插入合约:{firstGoods.DataRangeSetting.DataRange.GoodsKey.Goods}失败，原因:{sAppendError.note}");
                }

                PushProgressInfo(sProgress);
            }
        }

        /// <summary>
        /// 板块批量新建单元
        /// </summary>
        private void BatchNewUnitWithPlate(string strPreFix, List<PlateModel> listNewPlate, Dictionary<string, PatternTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt, EBatchNewUnitFlag newUnitFlag, List<CTacticSetting> lsNewTactics)
        {
            //同时新建模式单元
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                // Same flow as BatchNewUnitGoods, but each plate becomes a unit named from the
                // plate's GoodsCode and gets all settings in the plate's GoodsSettingList.
                var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 0, Total = listNewPlate.Count };
                foreach (var newItem in listNewPlate)
                {
                    var nameModel = new UnitNameBaseModel(strPreFix, newItem.GoodsCode);
                    if (htAllNameUnits.ContainsKey(nameModel.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            sProgress.Current++;
                            PushProgressInfo(sProgress);
                            continue;
                        }
                        if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            PatternTradeService.RemoveTradeUnit(htAllNameUnits[nameModel.FileName].DataObject);
                            htAllNameUnits.Remove(nameModel.FileName);
                        }
                    }
                    var showName = PatternTradeService.NewTradeUnitNameWithGroup(nameModel.GroupName, nameModel.UnitName);
                    var newUnit = PatternTradeService.CreateTradeUnit(nameModel.GroupName, showName);
                    newUnit.GroupName = nameModel.GroupName;

                    var sAppendError = PatternTradeService.AppendTradeGoodsItems(newUnit, newItem.GoodsSettingList);
                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        PatternTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                    }
                    if (sAppendError != null && sAppendError.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                                  $"在模式单元:{newUnit.ShowName}上插入板块合约:{newItem.ReadGoodsDesc()}失败，原因:{sAppendError.note}");
                    }

                    sProgress.Current++;
                    PushProgressInfo(sProgress);
                }
            }
            else//叠加到单元
            {
                var firstModel = listNewPlate.FirstOrDefault();
                if (firstModel == null)
                    return; //如果合约列表已为空，那可以直接返回
                // Overlay mode for plates: one unit named from the first plate, holding the goods
                // of every plate.
                var sProgress = new TradeUnitProgressInfo { ProcName = "正在创建模式单元", Current = 1, Total = 1 };
                var nameModel = new UnitNameBaseModel(strPreFix, firstModel.GoodsCode);
                if (htAllNameUnits.ContainsKey(nameModel.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        PushProgressInfo(sProgress);
                        return;
                    }

                    if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        PatternTradeService.RemoveTradeUnit(htAllNameUnits[nameModel.FileName].DataObject);
                        htAllNameUnits.Remove(nameModel.FileName);
                    }
                }
                var showName = PatternTradeService.NewTradeUnitNameWithGroup(nameModel.GroupName, nameModel.UnitName);
                var newUnit = PatternTradeService.CreateTradeUnit(nameModel.GroupName, showName);

                newUnit.GroupName = nameModel.GroupName;
                // The capacity of 50 per plate only sets the list's starting size; AddRange still
                // grows it when a plate holds more.
                var sGoodsSettingList = new List<GoodsSettingModel>(listNewPlate.Count * 50);
                foreach (var pModel in listNewPlate)
                {
                    sGoodsSettingList.AddRange(pModel.GoodsSettingList);
                }
                var sAppendError = PatternTradeService.AppendTradeGoodsItems(newUnit, sGoodsSettingList);
                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    PatternTradeService.AppendTradeFormulaItems(newUnit, lsNewTactics);
                }
                if (sAppendError != null && sAppendError.no != NativeErrCode.EN_OK)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                              $"在模式单元:{newUnit.ShowName}上叠加插入板块合约:{firstModel.ReadGoodsDesc()}失败，原因:{sAppendError.note}");
                }
                PushProgressInfo(sProgress);
            }
        }

        /// <summary>
        /// 批量克隆模式单元
        /// </summary>
        private void CloneTradeUnit_Executed()
        {
            //获取所有 树节点 单元
            var selectUnits = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            // Only loaded units in the selection can be cloned; unloaded ones are dropped before
            // the count check.
            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var allNames = PatternTradeService.GetAllTradeUnitFileNames();
            var uc = new CloneRenameUC();
            var viewModel = uc.ViewModel;

            // The group name of CurrentTradeUnit is the default prefix shown in the dialog; with no
            // unit focused the prefix starts empty.
            viewModel.FixStr = CurrentTradeUnit?.DataObject.GroupName;
            // Validates on OK: a group name is required and must pass IsValidCode, and a new main
            // goods must be chosen when changing it is enabled. Each new file name is then checked
            // against a working copy of the existing names that also grows with the names this
            // batch will make, so two selected units that would map to the same new name are
            // rejected as well.
            uc.CheckFunc = () =>
            {
                if (string.IsNullOrWhiteSpace(viewModel.FixStr))
                {
                    MessageBoxService.ShowMessage("请输入克隆后的组名！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
                if (!viewModel.FixStr.IsValidCode())
                {
                    MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;                    
                }

                if (viewModel.EnableChangeMainGoods)
                {
                    if (viewModel.MainGoods == null || string.IsNullOrEmpty(viewModel.StrMainGoods))
                    {
                        MessageBoxService.ShowMessage("选择了修改主商品，请设置修改后的主商品", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                }
                var lsTempAllNames = new List<string>(allNames);
                foreach (var newUnit in selectUnits)
                {
                    var newName = newUnit.GetFileNameWithNewGroup(viewModel.FixStr);
                    if (lsTempAllNames.Contains(newName))
                    {
                        MessageBoxService.ShowMessage($"克隆单元名称{newName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    lsTempAllNames.Add(newName);
                }

                return true;
            };

            // Clones are made only when the dialog returns OK.
            var formOption = new FormOptions("克隆模式单元", uc.Size, true);
            if (ServiceLocator.Current.GetInstance<IModuleService>().
                DialogUserControl(uc, formOption) != DialogResult.OK)
            {
                return;
            }

            // One default goods setting for the new main goods is built here and shared by every
            // clone in the loop below.
            GoodsSettingModel mainGoodsSetting = null;
            if (viewModel.EnableChangeMainGoods)
            {
                mainGoodsSetting = ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(viewModel.MainGoods, false);
                string sTermStr = string.Empty;
                mainGoodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(viewModel.MainGoods, ref sTermStr);
            }

            var taskObj = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            //重新读取数据并保存
            foreach (var unit in selectUnits)
            {
                // Each clone is a new PatternUnitModel built from the source unit and moved into
                // the new group; the source unit itself is not loaded again.
                var newUnit = new PatternUnitModel(unit, false);
                newUnit.GroupName = viewModel.FixStr;
                if (viewModel.EnableChangeMainGoods)
                {
                    // A clone without goods gets the new main goods added; a clone whose first
                    // goods already uses the chosen key keeps it as it is.
                    var oldGoods = newUnit.Goods.FirstOrDefault();
                    if (oldGoods == null)
                    {
                        newUnit.Goods.Add(new TradeGoodsModel(mainGoodsSetting));
                    }
                    else
                    {
                        if (!oldGoods.GoodsSetting.GoodsKey.Equals(viewModel.MainGoods))
                        {
                            // The shared mainGoodsSetting briefly takes the old goods' data range,
                            // with its goods key set to the new main goods, is copied into a new
                            // GoodsSettingModel, and then gets its own range back, so the next
                            // clone starts from the same default. The clone keeps the old term and
                            // range with the new key; note that newDataRangeSetting is the old
                            // goods' own object, so its key is changed in place.
                            var tempDataRangeSetting = mainGoodsSetting.DataRangeSetting;
                            var newDataRangeSetting = oldGoods.GoodsSetting.DataRangeSetting;
                            newDataRangeSetting.DataRange.GoodsKey = new GoodsKey(viewModel.MainGoods);
                            mainGoodsSetting.DataRangeSetting = newDataRangeSetting;
                            oldGoods.GoodsSetting = new GoodsSettingModel(mainGoodsSetting);
                            //把原数值还回去，这个变量是共享的
                            mainGoodsSetting.DataRangeSetting = tempDataRangeSetting;
                        }
                    }
                }

                // Every clone is registered with the same load task object; Run is called once
                // after the loop so the whole batch is handed over together.
                PatternTradeService.LoadTradeUnit(newUnit, taskObj, true);
                WorkspaceIsChanged = true;
            }
            //加载"未加载"的模式单元
            taskObj.Run();
        }

        /// <summary>
        /// 获取导入的模式单元对象
        /// </summary>
        /// <param name="path">文件路径</param>
        private object GetImportPathObject(string path)
        { 
            // Reads a unit file with root element PatternUnit. A file that has no UnitName but
            // does have OldName gets its names rebuilt from OldName, the same rule LoadTradeUnits
            // applies. The result is returned as object because that is what the import dialog's
            // loader delegate takes.
            var pUnit = XmlSerialize.Deserialize<PatternUnitModel>(path, "PatternUnit", true);
            if (pUnit != null && string.IsNullOrEmpty(pUnit.UnitName) && !string.IsNullOrEmpty(pUnit.OldName))
            {
                pUnit.ResetNamesWithFileNameAndOldGroup(pUnit.OldName);
            }
            return pUnit;
        }

        /// <summary>
        /// 导入模式单元
        /// </summary>
        private void ImportTradeUnit_Executed()
        {
            // The dialog gets this file loader and an XML file filter; the open units are captured
            // by file name once, before the dialog opens, and reused when the dialog closes.
            var uc = new ImportRenameUC();
            var viewModel = uc.ViewModel;
            viewModel.Init(GetImportPathObject, "模式单元文件(*.xml)|*.xml");
            var htAllNameUnits = ReadAllDtTreeUnits();
            // Validates on OK and works out the final file name of each imported unit: the new
            // group name when EnableFix is set, otherwise the key the dialog produced. Two imports
            // that resolve to the same name overwrite each other in htTemp, so only the later one
            // survives, and that name is listed as a clash, just like a name already open. The
            // user must confirm before clashes are overwritten.
            uc.CheckOkFunc = () =>
            {
                if (viewModel.DtUnits.Count < 1)
                {
                    MessageBoxService.ShowMessage("请选择要导入的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }

                if (viewModel.EnableFix)
                {
                    if (string.IsNullOrEmpty(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    if (!viewModel.FixStr.IsValidCode())
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;                        
                    }
                }

                List<string> lsExitKeys = new List<string>();
                Dictionary<string, object> htTemp = new Dictionary<string, object>();
                foreach (var item in viewModel.DtUnits)
                {
                    var tempPUnit = item.Value as PatternUnitModel;
                    //获取重命名后的文件名
                    string sTempNewKey = viewModel.EnableFix ? tempPUnit.GetFileNameWithNewGroup(viewModel.FixStr) : item.Key;
                    if (htTemp.ContainsKey(sTempNewKey))
                    {
                        htTemp[sTempNewKey] = tempPUnit;
                        lsExitKeys.Add(sTempNewKey);

                    }
                    else
                    {
                        htTemp.Add(sTempNewKey, tempPUnit);
                        if (htAllNameUnits.ContainsKey(sTempNewKey))
                        {
                            lsExitKeys.Add(sTempNewKey);
                        }
                    }
                }
                if (lsExitKeys.Count > 0)
                {
                    if (MessageBoxService.ShowMessage(
                        $"存在重名单元:{string.Join(",", lsExitKeys)}, [确认] 则覆盖这些单元, [取消] 可重新选择命名方式",
                        "确认覆盖", MessageButton.OKCancel,
                        MessageIcon.Question) != MessageResult.OK)
                    {
                        return false;
                    }
                }

                // On success the dialog's map is replaced by the resolved names, so the loading
                // loop below and its clash check work on the final names.
                viewModel.DtUnits = htTemp;
                return true;
            };
            var formOption = new FormOptions("批量导入命名", uc.Size, true);
            if (ServiceLocator.Current.GetInstance<IModuleService>().
                DialogUserControl(uc, formOption) != DialogResult.OK)
            {
                return;
            }
            var taskObj = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            //重新读取数据并保存
            foreach (var item in viewModel.DtUnits)
            {
                var tempPUnit = item.Value as PatternUnitModel;
                // With a group prefix only the group changes; otherwise the unit's names are
                // rebuilt from its key through ResetNamesWithFileNameAndOldGroup.
                if (viewModel.EnableFix)
                {
                    tempPUnit.GroupName = viewModel.FixStr;
                }
                else
                {
                    tempPUnit.ResetNamesWithFileNameAndOldGroup(item.Key);
                }

                var tempNewFileName = item.Key;
                // An open unit with the same file name is removed before loading, which is the
                // overwrite the user confirmed in the dialog.
                PatternTreeUnitModel tempModel = htAllNameUnits.ContainsKey(tempNewFileName) ? htAllNameUnits[tempNewFileName] : null;
                if (tempModel != null)
                {
                    //存在同名单元
                    PatternTradeService.RemoveTradeUnit(tempModel.DataObject);
                    htAllNameUnits.Remove(tempNewFileName);
                    
                }
                PatternTradeService.LoadTradeUnit(tempPUnit, taskObj);

                WorkspaceIsChanged = true;
            }
            //加载"未加载"的模式单元
            taskObj.Run();
        }
        #endregion

        #region 加载
        /// <summary>
        /// 批量加载模式单元
        /// </summary>
        /// <param name="lsUnits"></param>
        public void LoadTradeUnits(List<PatternUnitModel> lsUnits)
        {
            // For each unit: legacy names are rebuilt from OldName, units without a file name are
            // skipped, and units whose file name is already open are skipped and listed in a
            // single message at the end. The rest are registered with one load task. Progress goes
            // up once per unit in every case.
            CyvaNix.Log.Logger.Info($"LoadTradeUnits:{lsUnits.Count} Start.");
            var taskObj = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            var lsExitNames = new List<string>();
            var sProgress = new TradeUnitProgressInfo { ProcName = "正在加载模式单元", Current = 0, Total = lsUnits.Count };
            foreach (var pUnit in lsUnits)
            {
                if (string.IsNullOrEmpty(pUnit.UnitName) && !string.IsNullOrEmpty(pUnit.OldName))
                {
                    pUnit.ResetNamesWithFileNameAndOldGroup(pUnit.OldName);
                }
                if (string.IsNullOrEmpty(pUnit.FileName))
                {
                    sProgress.Current++;
                    PushProgressInfo(sProgress);
                    continue;
                }
                if (PatternTradeService.CheckSameFileName(pUnit.FileName))
                {
                    lsExitNames.Add(pUnit.FileName);
                    sProgress.Current++;
                    PushProgressInfo(sProgress);
                    continue;
                }
                PatternTradeService.LoadTradeUnit(pUnit, taskObj);
                sProgress.Current++;
                PushProgressInfo(sProgress);
            }
            // With an empty list the loop pushes nothing, so one 0/0 progress is pushed to let the
            // poller see that loading is over.
            if (lsUnits.Count == 0)
                PushProgressInfo(sProgress);
            taskObj.Run();

            if (lsExitNames.Count > 0)
            {
                MessageBoxService.ShowMessage($"以下模式单元已打开，被跳过：{string.Join(",", lsExitNames)}", "提示", MessageButton.OK, MessageIcon.Information);
            }
            // Run is called before SendCodeId, after all units have been handed to the load task.
            SendCodeId();
            CyvaNix.Log.Logger.Info($"LoadTradeUnits:{lsUnits.Count} End.");
        }

        #endregion

        #region 模式单元加载时间优化

        /// <summary>
        /// 加载模式单元时间
        /// </summary>
        public void LoadTradeUnitTimeOptimize(TradeUnitTimeModel model)
        {
        }

        #endregion

        #region 转移、导入、导出

        /// <summary>
        /// 导出模式单元
        /// </summary>
        private void ExportTradeUnit_Executed()
        {
            // Exports only the selected units; the title is used for the save dialog when a single
            // unit is exported.
            ExportUnits(ReadSelectedTradeUnit(), "导出模式单元");
        }
        #endregion
    

        #region  导出文件
        private void ExportAllTradeUnit_Executed()
        {
            // Exports every unit in the list; unloaded ones are dropped inside ExportUnits.
            ExportUnits(TradeUnits.Select(c => c.DataObject).ToList(), "导出所有模式单元");
        }
        /// <summary>
        /// Only loaded units are exported and an empty result returns without a message. Several
        /// units go to a chosen folder, one {fileName}.xml each, with an optional new group name; a
        /// single unit goes through a standard save dialog.
        /// </summary>
        private void ExportUnits(List<PatternUnitModel> _OpList, string exportTitle)
        {
            _OpList = _OpList.Where(c => c.Loaded).ToList();
            if (_OpList.Count < 1) return;
            if (_OpList.Count > 1)
            {              
                ExportRenameUC uc = new ExportRenameUC();
                ExportRenameViewModel vm = uc.ViewModel;
                // The rename dialog is set up with the first unit and an XML file filter.
                vm.Init(_OpList[0], "*.xml", "模式单元文件(*.xml)|*.xml");
                uc.CheckOkFunc = () =>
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
                            if (!CyvaNix.Common.NormalCommon.IsValidCode(vm.FixStr, false))
                            {
                                MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                                return false;
                            }
                        }
                        return true;
                    };

                if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc,
                    new FormOptions("批量导出命名", uc.Size)) != System.Windows.Forms.DialogResult.OK) return;

                // Errors from creating the folder are swallowed, and the loop below still tries to
                // save into it.
                string _Path = vm.PathStr;
                try { Directory.CreateDirectory(_Path); }
                catch { }

                // Overwrite state for the whole batch. It starts as Cancel, which counts as "not
                // asked yet" because it is only tested after a prompt. AllYes then overwrites
                // every later file without asking, AllNo skips every later existing file, No skips
                // only this file and Cancel stops the export. Example: with three units of which
                // only the second file exists, choosing AllNo skips the second and the third is
                // still written.
                ECoverPromptResult compareResult = ECoverPromptResult.Cancel;
                string fileName = string.Empty, groupName = string.Empty;
                try
                {
                    foreach (PatternUnitModel mItem in _OpList)
                    {
                        if (vm.EnableFix)
                            fileName = mItem.GetFileNameWithNewGroup(vm.FixStr);
                        else fileName = mItem.FileName;
                        // The file name comes from the renamed group when EnableFix is set,
                        // otherwise from the unit's own FileName.
                        string _SaveFile = Path.Combine(_Path, string.Format("{0}.xml", fileName));
                        if (File.Exists(_SaveFile) && (compareResult != ECoverPromptResult.AllYes))
                        {
                            if (compareResult == ECoverPromptResult.AllNo) continue;
                            CoverPromptUC promptUC = new CoverPromptUC();
                            CoverPromptViewModel promptVM = promptUC.ViewModel;
                            promptVM.Init("覆盖模式单元", string.Format("模式单元文件[{0}]已经存在, 是否覆盖同名文件?", fileName), true);
                            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(promptUC,
                                new FormOptions(promptVM.FixStr, promptUC.Size));
                            compareResult = promptVM.Result;
                            if (compareResult == ECoverPromptResult.Cancel) return;
                            if (compareResult == ECoverPromptResult.No || compareResult == ECoverPromptResult.AllNo) continue;
                        }
 
                        if (vm.EnableFix)
                        {
                            groupName = mItem.GroupName;
                            // The group name is swapped in only for the save so the file carries
                            // the new group, then restored at once, even when the save fails, so
                            // the unit in the list keeps its own group.
                            mItem.GroupName = vm.FixStr;
                            try { PatternTradeService.SaveTradeUnit(mItem, _SaveFile); }
                            finally { mItem.GroupName = groupName; }
                        }
                        else
                        {
                            PatternTradeService.SaveTradeUnit(mItem, _SaveFile);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("导出模式单元出错", ex);
                }

            }
            else
            {
                PatternUnitModel mItem = _OpList.First();
                // The dialog opens in the last workspace folder, and the chosen folder is stored
                // back before saving, even if the save then fails.
                SaveFileDialog sd = new SaveFileDialog();
                sd.FileName = mItem.FileName;
                sd.Filter = "模式单元文件(*.xml)|*.xml";
                sd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
                sd.Title = exportTitle;
                if (sd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(sd.FileName);
                try
                {
                    PatternTradeService.SaveTradeUnit(mItem, sd.FileName);
                }
                catch (Exception ex)
                {
                    Logger.Error("导出模式单元出错", ex);
                }
            }
        }
        #endregion

        #region 批量删除
        private void CloseTradeUnit_Executed()
        {

            // Only loaded selected units are removed, and only after the user confirms. Authors of
            // temporary patterns are collected while removing, then a temporary database is
            // deleted only when no unit left in TradeUnits still uses that author. Example: two
            // temporary units by the same author, one deleted, so the other remains and the
            // database is kept.
            List<PatternUnitModel> opList = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (opList.Count > 0 && MessageBoxService.ShowMessage("确定要删除选中的模式单元？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
            {
                HashSet<string> removeCreatorList = new HashSet<string>();
                foreach (PatternUnitModel mItem in opList)
                {
                    if (mItem.IsTempPattern && !string.IsNullOrEmpty(mItem.PatternAuthor) && !removeCreatorList.Contains(mItem.PatternAuthor))
                    {
                        removeCreatorList.Add(mItem.PatternAuthor);
                    }
                    PatternTradeService.RemoveTradeUnit(mItem);
                    PatternTradeService.RemoveItem(mItem);
                }
                WorkspaceIsChanged = true;
                // ResetSeq runs once after all removals instead of once per unit.
                PatternTradeService.ResetSeq();
                #region 删除无用的临时指标库
                if (removeCreatorList.Count > 0)
                {
                    List<PatternUnitModel> tradeUnit = TradeUnits.Select(c => c.DataObject).ToList();
                    foreach (string strTmp in removeCreatorList)
                    {
                        if (tradeUnit.FindIndex(c => c.IsTempPattern && string.Compare(c.PatternAuthor, strTmp) == 0) < 0)
                        {
                            TacticService.Instance.DeleteTempDB(strTmp);
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Removes the given loaded units without asking and without the temporary-database cleanup
        /// done by CloseTradeUnit_Executed.
        /// </summary>
        public void DeletePatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            foreach (PatternUnitModel mItem in listPatternUnit.Where(c => c.Loaded).ToList())
            {
                PatternTradeService.RemoveTradeUnit(mItem);
                PatternTradeService.RemoveItem(mItem);
            }
            WorkspaceIsChanged = true;
            PatternTradeService.ResetSeq();
        }
        #endregion

        #region 启动模式交易
        /// <summary>
        /// Checks run in order: something selected, at least one selected unit in wait status, at
        /// least one not run-locked. The start itself runs on a worker thread through Task.Run, so
        /// the handler returns at once and progress and messages arrive later.
        /// </summary>
        private void StartTradeUnit_Executed()
        {
            if (SelectedTradeUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<PatternUnitModel> opList = ReadSelectedTradeUnit(true, false);
            if (opList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的模式单元！正在启动的或已经启动的，需要重新启动，请先停止，再启动！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<PatternUnitModel> canStartUnitList = opList.Where(c => !c.RunLock).ToList();
            if (canStartUnitList.Count == 0)
            {
                // When every candidate is run-locked, an empty 0/0 progress is pushed so a
                // progress display can close before the message box shows.
                TradeUnitProgressInfo progress = new TradeUnitProgressInfo { ProcName = "正在启动模式单元", Current = 0, Times = 1, Total = 0 };
                PushProgressInfo(progress);
                MessageBoxService.ShowMessage("请选择要启动的模式单元！锁定运行的模式单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else
            {
                Task.Run(() =>
                {
                    // AsParallel makes the GetAutoTradeStart checks run in parallel, and without
                    // AsOrdered the order of lockAuto is not guaranteed. Units with auto-trade on
                    // and no trade lock get auto-trade started first (false flag), then all
                    // candidates go through StartTradeUnits.
                    List<PatternUnitModel> lockAuto = canStartUnitList.AsParallel().Where(c => !c.TradeLock && PatternTradeService.GetAutoTradeStart(c)).ToList();
                    if (lockAuto.Count > 0)
                    {
                        PatternTradeService.StartAutoTrade(lockAuto, false);
                    }

                    StartTradeUnits(canStartUnitList, true);
                });
            }
        }
        private void StartAllTradeUnit_Executed()
        {
            // Starts every unit in wait status that is not run-locked, in the same two steps as
            // StartTradeUnit_Executed but with a sequential filter.
            List<PatternUnitModel> canStartUnitList = TradeUnits.Where(c => c.IsStatuWait && !c.DataObject.RunLock).Select(c => c.DataObject).ToList();
            if (canStartUnitList.Count == 0)
            {
                MessageBoxService.ShowMessage("没有需要启动的模式单元！锁定运行的模式单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else
            {
                Task.Run(() =>
                {
                    List<PatternUnitModel> lockAuto = canStartUnitList.Where(c => !c.TradeLock && PatternTradeService.GetAutoTradeStart(c)).ToList();
                    if (lockAuto.Count > 0)
                    {
                        PatternTradeService.StartAutoTrade(lockAuto, false);
                    }

                    StartTradeUnits(canStartUnitList, true);
                });
            }
        }

        /// <summary>
        /// Only units whose run status allows a start and that are not run-locked go on.
        /// ReloadTactic then drops every unit whose pattern or formulas fail the checks, and the
        /// rest get auto-trade started (true flag) before each one is started one by one. Progress
        /// starts at Current=Count with Times=2 and Step() is called once per started unit.
        /// </summary>
        private void StartTradeUnits(List<PatternUnitModel> units, bool bManual)
        {
            List<PatternUnitModel> opList = units.Where(c => c.RunStatuCanStart && !c.RunLock).ToList();
            if (opList.Count < 1) return;
            opList = ReloadTactic(opList);
            if (opList.Count < 1) return;
            PatternTradeService.StartAutoTrade(opList, true);
            TradeUnitProgressInfo progress = new TradeUnitProgressInfo { ProcName = "正在启动模式单元", Current = opList.Count, Times = 2, Total = opList.Count };
            foreach (PatternUnitModel mItem in opList)
            {
                string strMsg = PatternTradeService.StartTradeUnit(mItem, bManual);
                progress.Step();
                PushProgressInfo(progress);
                if (!string.IsNullOrEmpty(strMsg))
                {
                    //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMsg);
                }
            }
        }
        /// <summary>
        /// Checks each unit and rewrites its formulas before start, returning only the units that
        /// pass, in their input order. Checks in order: the rule property exists, it has not
        /// expired, every selected account is allowed, a creator item exists, the tactic settings
        /// are valid, and all formulas exist and are compiled. A failed unit is marked through
        /// UpdateStatusAction when it has one, otherwise a message is shown, and it is left out of
        /// the result.
        /// </summary>
        private List<PatternUnitModel> ReloadTactic(List<PatternUnitModel> units)
        {
            List<PatternUnitModel> opList = new List<PatternUnitModel>();
            IPatternCreatorService patternCreatorService = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            foreach (PatternUnitModel mItem in units)
            {
                CNativeTradeRuleProperty property = TacticService.Instance.GetTradeRuleProerty(mItem.PatternCode, true, mItem.PatternAuthor);

                if (property == null)
                { 
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已失效或不存在"); //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 模式已失效或不存在", mItem.ShowName));
                    }
                    continue;
                }
                if (property.isExpired())
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已过期");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 模式已过期", mItem.ShowName));
                    }
                    continue;
                }
                // Without ExtProperty the account check runs with flag 0 and no account list; one
                // selected account that fails is enough to reject the unit.
                if (mItem.StrategyTradeSetting.AccountBindingList.Exists(c => c.Selected && !CPatternItem.CheckTradeAccountEnable(property.ExtProperty == null ? 0 : property.ExtProperty.Flag, property.ExtProperty?.AccountList, c.AccountID.Code, c.AccountID.BrokeID.ID)))
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式账户限制");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 模式账户限制", mItem.ShowName));
                    }
                    continue;
                }
                // Trade and report flags are set from the rule's style type; without ExtProperty
                // both become false.
                mItem.EnablePatternTrade = property.ExtProperty != null && CPatternItem.IsStyleTrade(property.ExtProperty.styleType);
                mItem.EnablePatternReport = property.ExtProperty != null && property.ExtProperty.styleType == NativeRuleStyleType.ERuleStyle_Report;
                CPatternCreatorItem patternCreatorItem = patternCreatorService.GetStrategyItem(new CPatternItem(property), mItem.PatternCode, mItem.PatternAuthor);
                if (patternCreatorItem == null)
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已失效或不存在"); //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 模式已失效或不存在", mItem.ShowName));
                    }
                    continue;
                }
                string strRetMsg = patternCreatorService.GetValidTacticSettings(patternCreatorItem,
                    out List<CTacticSetting> AllPatternList,
                    out bool hasUnsetMarketAlgo, out bool hasUnsetDefaultKLine);
                if (!String.IsNullOrEmpty(strRetMsg))
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, strRetMsg); //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, {1}", mItem.ShowName, strRetMsg));
                    }
                    continue;
                }

                //拷贝模式公式
                List<CTacticSetting> formularList = patternCreatorService.GetTacticSettings(mItem.PatternCode, 
                    mItem.PatternAuthor, patternCreatorItem, mItem.Formulars.Select(c => c.TacticSetting).ToList());
                // GetNewTacticSettings collects into errorList the formulas it cannot use, and any
                // entry there rejects the unit, with the list shown in the status text.
                StrategyKeyCollection errorList = new StrategyKeyCollection();
                formularList = CKChartCopyHelper.Instance.GetNewTacticSettings(formularList, errorList, true);
                if (errorList.Count > 0)
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, String.Format("不存在或未编译的公式[{0}]", errorList.ToString())); //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 不存在或未编译的公式[{1}]", mItem.ShowName, errorList.ToString()));
                    }
                    continue;
                }
                // Volume parameters are overwritten only for non-temporary patterns. For
                // single-data patterns, parameters the rule treats as the user-defined default
                // volume get the unit's Volume; then, when the order rule type is not
                // UserDefVolume, parameters matching that rule type get PlaceOrderRuleValue.
                // Example: Volume 3 with another rule type of value 10 gives "3" to the first
                // group and "10" to the second; values are stored as strings.
                if (!mItem.IsTempPattern) 
                {
                    string strLocalVolume = mItem.Volume.ToString();
                    if (mItem.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                    {
                        foreach (CTacticSetting tacticSettingItem in formularList)
                        {
                            foreach (CTacticsParameter tacticParameter in tacticSettingItem.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(tacticParameter.DataType, tacticParameter.Name, ETraderVolumeRule.UserDefVolume))
                                {
                                    tacticParameter.Value = strLocalVolume;
                                }
                            }
                        }
                    }
                    if (mItem.PlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
                    {
                        strLocalVolume = mItem.PlaceOrderRuleValue.ToString();
                        foreach (CTacticSetting tacticSettingItem in formularList)
                        {
                            foreach (CTacticsParameter tacticParameter in tacticSettingItem.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(tacticParameter.DataType, tacticParameter.Name, mItem.PlaceOrderRuleType))
                                {
                                    tacticParameter.Value = strLocalVolume;
                                }
                            }
                        }
                    }
                }
                // For single-data patterns, price parameters are reset from the code ID of the
                // unit's first goods; a unit without goods keeps them as they are.
                if (mItem.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    TradeGoodsModel atom = mItem.Goods.FirstOrDefault();
                    if (atom != null)
                    {
                        PatternTradeService.ResetPriceParamValue(atom.GoodsSetting.GoodsKey.nCodeID, formularList);
                    }
                }
                // The rewritten formula list replaces the unit's formulas before the unit is added
                // to the result.
                PatternTradeService.CoverTradeFormular(mItem, formularList);
                opList.Add(mItem);
            }
            return opList;
        }
        #endregion

        #region 停止模式交易
        /// <summary>
        /// Stops the selected units that are not in wait status on a worker thread and shows each
        /// failure message.
        /// </summary>
        private void StopTradeUnit_Executed()
        {
            var opList = ReadSelectedTradeUnit(false, false).Where(c => !c.IsStatuWait);
            Task.Run(() =>
            {
                foreach (PatternUnitModel mItem in opList)
                {
                    string strMsg = PatternTradeService.StopTradeUnit(mItem, false);
                    if (!string.IsNullOrEmpty(strMsg))
                    {
                        //停止失败的通知消息加提示，避开客户端概览界面在停止中和停止失败状态时的消息通知重复
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMsg);

                    }
                }
            });

        }
        /// <summary>
        /// Unlike the single-unit stop, this runs on the calling thread and goes through the units
        /// one by one.
        /// </summary>
        private void StopAllTradeUnit_Executed()
        {
            //不能直接遍历TradeUnits，有可能会发生“已经添加了具有键‘E42B16F7’的项目”
            var listOriginalUnit = TradeUnits.Where(c => !c.IsStatuWait).Select(d => d.DataObject).ToList();
            foreach (PatternUnitModel mItem in listOriginalUnit) 
            {
                string strMsg = PatternTradeService.StopTradeUnit(mItem, false);
                if (!string.IsNullOrEmpty(strMsg))
                {
                    //停止失败的通知消息加提示，避开客户端概览界面在停止中和停止失败状态时的消息通知重复
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMsg);
                }
            }
        }
        #endregion
    

        /// <summary>
        /// One entry per distinct selected unit, in selection order.
        /// </summary>
        public List<string> GetSelectedRefIDs()
        {
            //This routine used to get the ref ID of the ref-unit in the selected list.
            return (from c in this.ReadSelectedTradeUnit()
                    select(c.RefUnitID)
                   ).ToList();
        }

        /// <summary>
        /// The selection may hold a unit row and several of its goods rows, all pointing to one
        /// DataObject; the dictionary keeps only the first, so selecting unit U and two of its
        /// goods rows gives U once. The optional flags keep only units in wait status or in loaded
        /// status.
        /// </summary>
        private List<PatternUnitModel> ReadSelectedTradeUnit(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<PatternUnitModel, bool> _IDCheckList = new Dictionary<PatternUnitModel, bool>();
            List<PatternUnitModel> _OpList = new List<PatternUnitModel>();

            foreach (PatternBaseModel _TradeUnit in this.SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;

				if (checkStatusLoaded && _TradeUnit.DataObject.IsStatuLoaded == false)
					continue;

                if (_IDCheckList.ContainsKey(_TradeUnit.DataObject))
                    continue;
                _IDCheckList.Add(_TradeUnit.DataObject, true);

                _OpList.Add(_TradeUnit.DataObject);
            }

            return _OpList;
        }
        /// <summary>
        /// Same filtering as ReadSelectedTradeUnit, but returns tree rows: a goods row is mapped to
        /// its unit's row in TradeUnits, and rows whose unit is not found there are dropped. The
        /// result is sorted by Seq, so callers that take First() get the lowest sequence number,
        /// not the first one clicked.
        /// </summary>
        public List<PatternTreeUnitModel> ReadSelectedTradeTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<PatternUnitModel, bool> _IDCheckList = new Dictionary<PatternUnitModel, bool>();
            List<PatternTreeUnitModel> _OpList = new List<PatternTreeUnitModel>();

            foreach (PatternBaseModel _TradeUnit in this.SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;

				if (checkStatusLoaded && _TradeUnit.DataObject.IsStatuLoaded == false)
					continue;

				if (_IDCheckList.ContainsKey(_TradeUnit.DataObject))
                    continue;

                if (_TradeUnit is PatternTreeUnitModel)
                {
                    _IDCheckList.Add(_TradeUnit.DataObject, true);
                    _OpList.Add(_TradeUnit as PatternTreeUnitModel);
                }
                else
                {
                    var _TreeUnit = this.TradeUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.DataObject);
                    if (_TreeUnit != null)
                    {
                        _IDCheckList.Add(_TradeUnit.DataObject, true);
                        _OpList.Add(_TreeUnit);
                    }
                }
            }

            //排序
            _OpList.Sort(delegate (PatternTreeUnitModel a, PatternTreeUnitModel b)
            { return a.Seq.CompareTo(b.Seq); });

            return _OpList;
        }

        /// <summary>
        /// Keyed by FileName; when two rows share a file name the first one wins.
        /// </summary>
        private Dictionary<string, PatternTreeUnitModel> ReadAllDtTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<string, PatternTreeUnitModel> _DicList = new Dictionary<string, PatternTreeUnitModel>();

            foreach (PatternTreeUnitModel _TradeUnit in this.TradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.IsStatuWait)
                    continue;

                if (checkStatusLoaded && _TradeUnit.IsStatuLoaded == false)
                    continue;

                string _Key = _TradeUnit.DataObject.FileName;

                //增加判断，获取KEY原始数据来获取内存对象
                if (!_DicList.ContainsKey(_Key))
                {
                    _DicList.Add(_Key, _TradeUnit);
                } //增加判断
            }

            return _DicList;
        }

        /// <summary>
        /// Groups selected goods rows by unit ID into one entry per unit with the chosen goods IDs.
        /// Unit rows (GoodsID below 0) add nothing, and bOnlyUser keeps only user-source rows.
        /// Example: rows U1/g2, U1/g5 and U2/g1 give [U1:{2,5}] and [U2:{1}], in the order each
        /// unit was first seen.
        /// </summary>
        private List<CTradeUnitSelectedGoods> ReadTradeUnitSelectedGoods(
            bool checkStatusWait = false,
            bool checkStatusLoaded = false, bool bOnlyUser = false)
        {
            Dictionary<int, CTradeUnitSelectedGoods> _TradeUnitList = new Dictionary<int, CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> _ListOp = new List<CTradeUnitSelectedGoods>();
            CTradeUnitSelectedGoods _TradeUnitSelectedGoods;

            foreach (PatternBaseModel _TradeUnit in this.SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;

				if (checkStatusLoaded && _TradeUnit.DataObject.IsStatuLoaded == false)
					continue;

				if (bOnlyUser && _TradeUnit.Source != eTradeGoodsSource.User)
                    continue;

                if (_TradeUnit.GoodsID < 0)
                    continue;

                if (_TradeUnitList.ContainsKey(_TradeUnit.DataObject.ID))
                {
                    _TradeUnitSelectedGoods = _TradeUnitList[_TradeUnit.DataObject.ID];
                }
                else
                {

                    _TradeUnitSelectedGoods = new CTradeUnitSelectedGoods(_TradeUnit.DataObject);
                    _TradeUnitList.Add(_TradeUnit.DataObject.ID, _TradeUnitSelectedGoods);
                    _ListOp.Add(_TradeUnitSelectedGoods);
                }

                _TradeUnitSelectedGoods.SelectedGoodsIDListCheckAdd(_TradeUnit.GoodsID);
            }

            return _ListOp;
        }

        /// <summary>
        /// Uses the first selected unit's first goods setting and its trade setting as the template
        /// for the dialog, whatever source is selected.
        /// </summary>
        private void BatchSetting_Executed()
        {
            List<CTradeUnitSelectedGoods> _OpList =
                        this.ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded == true).ToList();

            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }

            //这里拿参考数据或者第一个检验单元的商品设置来作为公式入参的模板
            //不管当前设置的是那个数据源。
            GoodsSettingModel _GoodsSetting = _OpList[0].ReadFirstGoodsSetting();
            //window
            BatchSettingUC _batchSettingStepUC = new BatchSettingUC();
            BatchSettingViewModel _batchSettingViewModel = _batchSettingStepUC.ViewModel;
            _batchSettingViewModel.Init(_GoodsSetting, _OpList[0].PatternUnit.ProgramTradeSetting);
            //因为界面换顾问的时机是拿不到，所以要临时拿
            _batchSettingViewModel.AlgoSettingAction = new System.Action(() =>
                {
                //替换批量设置的公式参数面板
                WorkspaceIsChanged = true;
                    this.PatternTradeService.SetAlgoTemplateSetting(_OpList, _batchSettingViewModel.AlgoSetting.Template);
                });


            FormOptions _FormOptions = new FormOptions("模式运行--模式单元设置")
            {
                Owner = null,
                FormSize = _batchSettingStepUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(_batchSettingStepUC, _FormOptions) != System.Windows.Forms.DialogResult.OK)
                return;

            // After OK the term and the range are normalised (sample settings become a data range)
            // before being applied.
            WorkspaceIsChanged = true;
            //止损、止赢、时间周期、滑点的合法性检测
            if (_batchSettingViewModel.EnableBatchSettingModel.EnableTerm)
                _batchSettingViewModel.DataRangeSetting.DataRange.CheckResetNValue();

            //抽样也转成统一的数据范围
            if (_batchSettingViewModel.EnableBatchSettingModel.EnableRange)
                _batchSettingViewModel.DataRangeSetting.SampleSettingToDataRange(true);

            List<CTradeUnitSelectedGoods> _ListGoods = new List<CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> _ListSpecGoods = new List<CTradeUnitSelectedGoods>();
            // Each unit's selected goods are split by source: user sources go to _ListGoods and
            // the rest, the formula-produced ones, to _ListSpecGoods, because the service is
            // called separately for each kind.
            foreach (var _CTradeUnitSelectedGoods in _OpList)
            {
                //把每个单元设置的商品集也分开，因为他们是两种数据源
                List<TradeGoodsModel> _Goods = _CTradeUnitSelectedGoods.PatternUnit.ReadSelectedGoodsList(_CTradeUnitSelectedGoods.SelectedGoodsIDList);
                var _dictU = new CTradeUnitSelectedGoods(_CTradeUnitSelectedGoods.PatternUnit);
                var _dictS = new CTradeUnitSelectedGoods(_CTradeUnitSelectedGoods.PatternUnit);
                foreach (var _TradeGoodsModel in _Goods)
                {
                    if (_TradeGoodsModel.Source == eTradeGoodsSource.User)
                        _dictU.SelectedGoodsIDList.Add(_TradeGoodsModel.ID);
                    else
                        _dictS.SelectedGoodsIDList.Add(_TradeGoodsModel.ID);
                }
                if (_dictU.SelectedGoodsIDList.Count > 0)
                    _ListGoods.Add(_dictU);
                if (_dictS.SelectedGoodsIDList.Count > 0)
                    _ListSpecGoods.Add(_dictS);
            }
            //只批量规定的数据源
            NativeError _NativeError = null;
            var _GoodsSettingModel = _batchSettingViewModel.GetGoodsSettingModel();
            if (_ListSpecGoods.Count > 0)
            {
                //设置时暗示下，否则会有个别策略（如：走势强弱）的描述合法性校验有问题
                _batchSettingViewModel.EnableBatchSettingModel.OnlyTrade = true;

                // Formula-produced sources are set first with OnlyTrade true, then user sources
                // with OnlyTrade false; both calls share the same EnableBatchSettingModel object,
                // which is changed between them.
                _NativeError = PatternTradeService.BatchSetting(_ListSpecGoods, _batchSettingViewModel.EnableBatchSettingModel
                    , _GoodsSettingModel, _batchSettingViewModel.ProgramTradeSetting);
            }

            //只批量用户数据源的模式单元
            if (_ListGoods.Count > 0)
            {
                _batchSettingViewModel.EnableBatchSettingModel.OnlyTrade = false;

                NativeError _UserError = this.
                    PatternTradeService.BatchSetting(_ListGoods, _batchSettingViewModel.EnableBatchSettingModel
                    , _GoodsSettingModel, _batchSettingViewModel.ProgramTradeSetting);
                if (_NativeError == null || _NativeError.no == NativeErrCode.EN_OK)
                    _NativeError = _UserError;
            }

            // When both lists are non-empty, a failure of the formula-source call is kept, so it
            // is reported even when the user-source call succeeds.
            if (_NativeError != null && _NativeError.no != NativeErrCode.EN_OK)
                this.MessageBoxService.ShowMessage(
                    string.Format("模式单元设置失败，原因:{0}", _NativeError.note), "提示",
                    MessageButton.OK, MessageIcon.Information);

            // When formula-produced sources were included and the dialog reports settings they
            // cannot take, a warning lists what can be set for them.
            if (_ListSpecGoods.Count > 0 && _batchSettingViewModel.EnableBatchSettingModel.SelectNotTrade)
                ClientMessage.ShowMessage("批量设置",
                                  ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                 string.Format("部分批量设置项失败，公式产生的数据源仅能设置以下项:{0}", _batchSettingViewModel.EnableBatchSettingModel.CanSetTradeDesc));
        }

        /// <summary>
        /// Asks for confirmation and then has the service set each selected sub-goods data range to
        /// that of its main goods.
        /// </summary>
        private void SyncByMainRange_Executed()
        {
            List<CTradeUnitSelectedGoods> _OpList =
                        this.ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded == true).ToList();

            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }

            MessageResult _MessageResult = this.MessageBoxService.ShowMessage("确定要将选中子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认",
                MessageButton.OKCancel, MessageIcon.Question);
            if (_MessageResult != MessageResult.OK)
                return;

            this.PatternTradeService.SyncByMainRange(_OpList);

            WorkspaceIsChanged = true;
        }

        /// <summary>
        /// Only user-source goods rows qualify, and the service gets the code ID of the first goods
        /// picked in the insert dialog; an empty pick does nothing.
        /// </summary>
        private void SwitchGoods_Executed()
        {
            List<CTradeUnitSelectedGoods> _OpList =
                this.ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.PatternUnit.Loaded == true).ToList();

            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源(公式产生的数据源不可修改)！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }

            Action<Object, InsertedEventArgs> _CallBack = (obj, e) =>
                {
                    if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
                        this.PatternTradeService.SwitchGoods(_OpList, e.InsertGoodsItems[0].CodeID);
                };

            {
                ClientHelper.ShowInsertGoodsTactic(ESearchType.ValidGoods, _CallBack, true, true, true);
            }
        }

        /// <summary>
        /// The append dialog returns null on cancel. For DesignGoods and DesignPlate one goods list
        /// is built once and used for every unit, while the main-goods types build a single setting
        /// per unit from that unit's first goods.
        /// </summary>
        private void AppendSubGoods_Executed()
        {
            List<PatternTreeUnitModel> _OpList =
                this.ReadSelectedTradeTreeUnits().Where(c => (c.DataObject.Loaded == true)).ToList();
            if (_OpList.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }

            //窗口
            IModuleService _CModuleService = ServiceLocator.Current.GetInstance<IModuleService>();

            ScreenGoodsAppendSubModel _Model = _CModuleService.ShowGoodsAppendSubView();
            if (_Model == null)
                return;

            var _ListGoods = new List<GoodsKey>();
            switch (_Model.AppendSubType)
            {
                case EScreenGoodsAppendSubType.DesignGoods:
                    _ListGoods.AddRange(_Model.DesignGoods);
                    break;
                case EScreenGoodsAppendSubType.DesignPlate:
                    _ListGoods.AddRange(_Model.DesignPlateGoods);
                    break;
            }
            List<GoodsSettingModel> _GoodsKeyList = new List<GoodsSettingModel>();

			var _strMainName = string.Empty;
			var _strSubName = string.Empty;
			var _GoodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            foreach(var _GoodsKey in _ListGoods)
            {
                // A goods key is kept only when the lookup leaves the ref name empty; its display
                // name is the name the lookup returns.
                _strSubName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_GoodsKey, ref _strMainName);
                if (string.IsNullOrEmpty(_strMainName))
                {
                    var _GoodsSetting = _GoodsSettingService.GetGoodsSettingModelFromDefault(_GoodsKey, false);
                    _GoodsSetting.GoodsName = _strSubName;
                    _GoodsKeyList.Add(_GoodsSetting);
                }
            }
            
            //用来保存每个模型单元的增量字典
            var _TradeGoodsDict = new Dictionary<PatternUnitModel, List<GoodsSettingModel>>();
            foreach (PatternTreeUnitModel _TradeUnit in _OpList)
            {
                List<GoodsSettingModel> _GoodsList;
                // MainGoods reuses the unit's first goods key with its short name, while
                // Main000Goods and Main999Goods derive a related key from it through
                // GoodsPropertyService. Units without goods are skipped in these three modes.
                if (_Model.AppendSubType == EScreenGoodsAppendSubType.MainGoods)
                {
                    if (_TradeUnit.DataObject.Goods.Count < 1)
                        continue;
                    var _TradeGoods = _TradeUnit.DataObject.Goods[0];

                    //从服务端获取默认的商品设置
                    var _GoodsSetting = _GoodsSettingService.GetGoodsSettingModelFromDefault(_TradeGoods.GoodsSetting.GoodsKey, false);
                    _GoodsSetting.GoodsName = _TradeGoods.Abbr;
                    _GoodsKeyList = new List<GoodsSettingModel>() { _GoodsSetting };
                }
                else if (_Model.AppendSubType == EScreenGoodsAppendSubType.Main000Goods)
                {
                    if (_TradeUnit.DataObject.Goods.Count < 1)
                        continue;
                    TradeGoodsModel _OldTradeGoods = _TradeUnit.DataObject.Goods[0];
                    GoodsKey _newGoodsKey = new GoodsKey(_OldTradeGoods.GoodsSetting.GoodsKey);
                    GoodsPropertyService.Instance.GetMain000Or888CodeID(_OldTradeGoods.GoodsSetting.GoodsKey, true, _newGoodsKey);
                    //从服务端获取默认的商品设置
					var _GoodsSetting = _GoodsSettingService.GetGoodsSettingModelFromDefault(_newGoodsKey, false);
					_GoodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_newGoodsKey,ref _strMainName);
					_GoodsKeyList = new List<GoodsSettingModel>() { _GoodsSetting };
                }
                else if (_Model.AppendSubType == EScreenGoodsAppendSubType.Main999Goods)
                {

                    if (_TradeUnit.DataObject.Goods.Count < 1)
                        continue;
                    TradeGoodsModel _OldTradeGoods = _TradeUnit.DataObject.Goods[0];
                    GoodsKey _newGoodsKey = new GoodsKey(_OldTradeGoods.GoodsSetting.GoodsKey);
                    GoodsPropertyService.Instance.GetMain999CodeID(_OldTradeGoods.GoodsSetting.GoodsKey, _newGoodsKey);

                    //从服务端获取默认的商品设置
					var _GoodsSetting = _GoodsSettingService.GetGoodsSettingModelFromDefault(_newGoodsKey, false);
					_GoodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_newGoodsKey, ref  _strMainName);
					_GoodsKeyList = new List<GoodsSettingModel>() { _GoodsSetting };

                }

                // The module service expands the goods list over the terms chosen in the dialog;
                // units that end up with no settings are left out of the dictionary.
                _GoodsList = _CModuleService.GetAppendSubGoodsSettingModel(_Model.SelectTerms, _GoodsKeyList);

                if (_GoodsList.Count > 0)
                //把增量商品添加到字典中去
                    _TradeGoodsDict.Add(_TradeUnit.DataObject, _GoodsList);
            }

            if(_TradeGoodsDict.Count<1)
                return;
            

            this.WorkspaceIsChanged = true;

            //根据自动匹配和指定商品方式决定替换追加还是去掉
            switch (_Model.AddType)
            {
                case EAddType.Cover:
                    {
                        foreach (var _add in _TradeGoodsDict)
                        {
                            CoverTradeGoods(new List<PatternUnitModel> { _add.Key }, _add.Value, _Model.IgnoreSameMain);
                        }
                    }
                    break;
                case EAddType.Add:
                    {
                        foreach (var _add in _TradeGoodsDict)
                        {
                            AppendTradeGoods(new List<PatternUnitModel> { _add.Key }, _add.Value, _Model.IgnoreSameMain);
                        }
                    }
                    break;
                case EAddType.Delete:
                    {
                        foreach (var _add in _TradeGoodsDict)
                        {
                            RemoveTradeGoods(new List<PatternUnitModel> { _add.Key }, _add.Value);
                        }
                    }
                    break;
            }
        }

        private void SetDataSource_Executed()
   {
   }
    

        #region 批量操作

        /// <summary>
        /// 批量设置数据源
        /// </summary>
        private void BatchSetDataSource_Executed()
        {
            // The source is the first selected unit with user-source goods. Targets are every
            // other loaded unit, listed in the dialog with their goods and terms; the user ticks
            // which ones receive the source's goods.
            var tradeunitlist = ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.PatternUnit.Loaded).ToList();
            if (tradeunitlist.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var firstUnit = tradeunitlist.First();
            firstUnit.SelectedGoodsIDList.Sort();

            var alltradeunitlist = TradeUnits.Where(c => c.DataObject.Loaded && c.DataObject.ID != firstUnit.PatternUnit.ID).ToList();
            if (alltradeunitlist.Count < 1)
            {
                this.MessageBoxService.ShowMessage("没有可批量操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            //模式单元展示
            var modePlaceList = new List<TradeUnitIDNamePair>( alltradeunitlist.Count);
            foreach (var itemTradeUnit in alltradeunitlist)
            {                
                modePlaceList.Add(new TradeUnitIDNamePair(itemTradeUnit.DataObject.ID, itemTradeUnit.DataObject.ShowName, String.Join(",", itemTradeUnit.DataObject.GetGoodsAndTerms()), false, null));

            }

            var batchSetDataSource = new ApplyToTradeUnitsUC();
            var viewModel = batchSetDataSource.ViewModel;
            viewModel.Reset(modePlaceList, false, EAddType.Add, true);

            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            if (module.DialogUserControl(batchSetDataSource, new FormOptions("批量应用", batchSetDataSource.Size, true, null)) != System.Windows.Forms.DialogResult.OK) return;

            var selTradeUnitList = new List<PatternUnitModel>();
            foreach (var itemTradeUnit in viewModel.TradeUnits)
            {
                if (itemTradeUnit.bSelected == true)
                {
                    // Ticked rows are matched back to TradeUnits by ID; a unit closed while the
                    // dialog was open is skipped.
                    var item = TradeUnits.FirstOrDefault(c => c.ID == itemTradeUnit.nID);
                    if (item != null)
                    {
                        selTradeUnitList.Add(item.DataObject);
                    }
                }
            }
            if (selTradeUnitList.Count < 1) return;
            this.WorkspaceIsChanged = true;
            // All user-source goods of the source unit are applied, not only its selected ones.
            var tradedatasettinglist = tradeunitlist.First().ReadAllGoodsSettings().Where(c => c.Source == eTradeGoodsSource.User).ToList();
            switch (viewModel.AddType)
            {
                case EAddType.Cover://覆盖
                    CoverTradeGoods(selTradeUnitList, tradedatasettinglist);
                    break;
                case EAddType.Add://追加
                    AppendTradeGoods(selTradeUnitList, tradedatasettinglist);
                    break;
                case EAddType.Delete://移除
                    RemoveTradeGoods(selTradeUnitList, tradedatasettinglist);
                    break;

            }
        }

        /// <summary>
        /// 覆盖批量交易合约集合 
        /// </summary>
        /// <param name="tradeunitlist">模式单元列表</param>
        /// <param name="lsGoods">合约列表</param>
        /// <param name="ignoreMainSame">忽略主合约一样的合约</param>
        private void CoverTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods,bool ignoreMainSame=false)
        {
            // All units are cleared first; a failed clear shows a message and the loop goes on.
            // When there are goods, they are then appended and each unit is adjusted. With an
            // empty list the units are left empty and only the code sync runs, because
            // AppendTradeGoods would return before reaching its own sync.
            foreach (var item in tradeunitlist)
            {
                NativeError error = PatternTradeService.ClearTradeGoods(item);
                if (error != null && error.no != NativeErrCode.EN_OK)
                {
                    this.MessageBoxService.ShowMessage(string.Format("在模式单元:{0}上清空商品合约链失败，原因:{1}", item.ShowName, error.note), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
            if (lsGoods.Count > 0)
            {
                AppendTradeGoods(tradeunitlist, lsGoods, ignoreMainSame);
                foreach (var item in tradeunitlist)
                {
                    PatternTradeService.AdjustTradeGoods(item);
                }
            }
            else
            {
                //数据同步
                SendCodeId();
            }
        }

        /// <summary>
        /// 追加交易合约
        /// </summary>
        /// <param name="tradeunitlist">模式单元列表</param>
        /// <param name="lsGoods">合约列表</param>
        /// <param name="ignoreMainSame">忽略主合约一样的合约</param>
        private void AppendTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // With ignoreMainSame, the main reference is the unit's first user goods setting, or
            // the first in the list when the unit has none. Only settings that are that same
            // object, or for which CheckChange against the main range returns true when comparing
            // term and range, are kept. Units that end up with nothing are skipped; algorithm
            // settings are reset per unit and then set once for the whole list.
            if (lsGoods.Count == 0) return;
            foreach (var item in tradeunitlist)
            {
                var addtsetting = lsGoods;
                if (ignoreMainSame)
                {
                    var idx = item.Goods.FindIndex(c => c.Source == eTradeGoodsSource.User);
                    var mainGoods = idx >= 0 ? item.Goods[idx].GoodsSetting : lsGoods.First();
                    addtsetting = lsGoods.Where(c => c == mainGoods || c.DataRangeSetting.DataRange.CheckChange(mainGoods.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range)).ToList();                   
                }
                if (addtsetting.Count <1) continue;

                var error = PatternTradeService.AppendTradeGoodsItems(item, addtsetting);
                if (error != null && error.no != NativeErrCode.EN_OK)
                {
                    this.MessageBoxService.ShowMessage(string.Format("在模式单元:{0}上插入合约失败，原因:{1}", item.ShowName, error.note), "提示", MessageButton.OK, MessageIcon.Information);
                }                
                PatternTradeService.CheckResetAlgoEnable(item);
            }
            PatternTradeService.SetAlgoSetting(tradeunitlist);            
            //数据同步
            SendCodeId();
        }

        /// <summary>
        /// 移除交易合约
        /// </summary>
        /// <param name="tradeunitlist">模式单元列表</param>
        /// <param name="lsGoods">合约列表</param>
        private void RemoveTradeGoods(List<PatternUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods)
        {
            // Every goods in the list is removed from every unit in turn, then one code sync runs.
            foreach (var itemUnit in tradeunitlist)
            {
                //遍历合约
                foreach (var itemGoodsSetting in lsGoods)
                {
                    RemoveTradeGoods(itemUnit, itemGoodsSetting);
                }
            }
            //数据同步
            SendCodeId();
        }

        /// <summary>
        /// 移除指定模式单元上的数据源
        /// </summary>
        /// <param name="tradeunit">模式</param>
        /// <param name="setting">合约设置</param>
        private void RemoveTradeGoods(PatternUnitModel tradeunit, GoodsSettingModel setting)
        {
            // Removes from the unit every goods that FindGoods matches to the setting, skipping
            // formula-produced goods; each failure shows a message with the goods code.
            var tmps = tradeunit.FindGoods(setting);
            foreach (var item in tmps)
            {
                if (item.Source == eTradeGoodsSource.Formular) continue;
                //删除合约
                var result = PatternTradeService.RemoveTradeGoods(tradeunit, item.ID);
                if (result != null && result.no != NativeErrCode.EN_OK)
                {
                    this.MessageBoxService.ShowMessage(string.Format("在模式单元:{0}上删除合约:{1}失败，原因:{2}", tradeunit.ShowName, item.Code, result.note), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
        }
        #endregion

        #region 数据源
        private void DeleteDataSource_Executed()
        {

            //获取选中的数据源列表
            var selectgoodslist = new List<KeyValuePair<PatternUnitModel, int>>();
            // One (unit, goods ID) pair per selected user goods row of a loaded unit; unit rows
            // and formula sources are left out.
            foreach (var item in SelectedTradeUnits)
            {
                if (item.GoodsID >= 0 && item.DataObject.Loaded && item.Source != eTradeGoodsSource.Formular)
                {
                    selectgoodslist.Add(new KeyValuePair<PatternUnitModel, int>(item.DataObject, item.GoodsID));
                }
            }
            if (selectgoodslist.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择有效的数据源删除(公式产生的数据源不能删除)");
                return;
            }
            if (this.MessageBoxService.ShowMessage("确定要删除选中的数据源？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
            {
                foreach (var item in selectgoodslist)
                {
                    // Service results are not checked here; the workspace is marked changed once
                    // after the loop.
                    PatternTradeService.RemoveTradeGoods(item.Key, item.Value);
                }
                this.WorkspaceIsChanged = true;
            }

        }
        #endregion

        #region 交易策略

        /// <summary>
        /// 编辑策略逻辑
        /// </summary>
        private void EditorTactics_Executed()
        {
            //读取选中的模式单元
            var selectItems = this.ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            // Formulas are deduplicated across the selected units by code and author through
            // StrategyCodeKey as the dictionary key, and one editor is opened for each distinct
            // pair.
            if (selectItems.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            //获取策略代码列表
            var tacticCodes = new Dictionary<StrategyCodeKey, Boolean>();
            foreach (var item in selectItems)
            {
                foreach (var itemFormular in item.DataObject.Formulars)
                {
                    var sCodeKey = new StrategyCodeKey
                    {
                        Code = itemFormular.Code,
                        Author = itemFormular.Author
                    };
                    if (tacticCodes.ContainsKey(sCodeKey)) continue;
                    tacticCodes.Add(sCodeKey, true);
                }
            }
            if (tacticCodes.Count < 1)
            {
                this.MessageBoxService.ShowMessage("没有可以操作的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            //是否要弹出策略
            foreach (var item in tacticCodes)
            {
                module.ShowTacticEditor(item.Key.Code, item.Key.Author, false);
            }
        }
        #endregion

        #region 参数设置
        private void ParamSetting_Executed()
        {
            var selectItems = this.ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            // Only the first selected unit by Seq is edited; the sort repeats the order
            // ReadSelectedTradeTreeUnits already returns.
            if (selectItems.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            selectItems.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });

            var firstItem = selectItems.First();

            var enumItem = TacticService.Instance.GetTradeRuleProerty(firstItem.DataObject.PatternCode, true, firstItem.DataObject.PatternAuthor);
            if (enumItem == null)
            {
                this.MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information); return;
            }
            var patternDlg = new PatternParamSettingUC();
            var tacticsSettings = firstItem.DataObject.Formulars.Select(c => c.TacticSetting).ToList();
            // The dialog works directly on the list of the unit's tactic settings, which is the
            // list read again below to publish parameter changes.
            patternDlg.Init(new CPatternItem(enumItem), tacticsSettings, false, firstItem.RunStatuComplete, true, firstItem.RunStatuRunning, true, null, false);

            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            var deOpt = new FormOptions(firstItem.DataObject.PatternCode + " 参数设置", patternDlg.Size, true, null) { NoResize = false };

            if (module.DialogUserControl(patternDlg, deOpt) == DialogResult.OK)
            {
                //模式实时,动态修改参数发送参数修改事件
                if (firstItem.RunStatuRunning && patternDlg.IsDynamicModify)
                {
                    try
                    {
                        var brivivik = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                        foreach (var item in tacticsSettings)
                        {
                            if (item.Parameters.Count < 1) continue;
                            var crtSrc = PatternTradeService.GetCreateSource(firstItem.DataObject.ID, item.StrategyCode);
                            if (string.IsNullOrEmpty(crtSrc)) continue;

                            brivivik.publishParamChangeEvent(crtSrc, item.Parameters.ToDictionary(c => c.Name, d => d.Value));
                        }
                    }
                    catch { }
                }
                //调用保存模式单元,发布者定时获取的设置生效
                PatternTradeService.SaveItem(firstItem.DataObject);
            }
        }
        #endregion

        #region 模式设置

        /// <summary>
        /// 打开模式设置（二次开发模式设定）
        /// </summary>
        private void PatternSetting_Executed()
        {
            ///读取选中的模式单元，
            var selectItems = this.ReadSelectedTradeTreeUnits(false, false)
                .Where(c => c.DataObject.Loaded && c.DataObject.EnablePatternDataSource && c.DataObject.Goods.Count > 0).ToList();
            // Only loaded units with the pattern data source enabled and at least one goods
            // qualify; the first by Seq is used.
            if (selectItems.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            selectItems.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });
            var firstItem = selectItems.First();

            /// 获取可以操作的模式名称
            var enumItem = TacticService.Instance.GetTradeRuleProerty(firstItem.DataObject.PatternCode, true, firstItem.DataObject.PatternAuthor);
            if (enumItem == null)
            {
                this.MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information); return;
            }
            // The pattern set copies the first goods' data range, then forces it to sample-size
            // mode with the unit's PatternSample and turns that into a data range.
            var pset = new CPatternSet()

            {

                DataRangeSetting = new DataRangeSetting(firstItem.DataObject.Goods[0].GoodsSetting.DataRangeSetting),
                BeginBar = (int)firstItem.DataObject.StrategyTradeSetting.TradeSetting.SignalBeginBar,
                MaxTradeCount = (int)firstItem.DataObject.StrategyTradeSetting.TradeSetting.MaxTradeCount
            };
            pset.DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
            pset.DataRangeSetting.SampleValue = firstItem.DataObject.PatternSample;
            pset.DataRangeSetting.SampleSettingToDataRange(true);

            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            module.ShowPatternSettingUC(new CPatternItem(enumItem),pset, true);

        }
        #endregion

        #region 模式跟单开单
        /// <summary>
        /// Opens the clone-order dialog for the first selected loaded unit by Seq, once its rule
        /// property is found.
        /// </summary>
        public void ClonePatternUnitRun()
        {
            //读取选中的模式单元，
            var selectItems = this.ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (selectItems.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            selectItems.Sort(delegate(PatternTreeUnitModel a, PatternTreeUnitModel b) { return a.Seq.CompareTo(b.Seq); });
            var firstItem = selectItems.First();
            /// 获取可以操作的模式名称
            var enumItem = TacticService.Instance.GetTradeRuleProerty(firstItem.DataObject.PatternCode, true, firstItem.DataObject.PatternAuthor);
            if (enumItem == null)
            {
                this.MessageBoxService.ShowMessage("模式已失效或不存在！", "提示", MessageButton.OK, MessageIcon.Information); return;
            }

            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            module.ShowCloneModePlaceOrder(firstItem.DataObject,new CPatternItem(enumItem));
        }

        #endregion

        #region 策略拷贝

        private void TacticsAryCopy_Executed()
        {
        }
        #endregion
    

        /// <summary>
        /// In order-history mode the strategy named orderReview must exist and be compiled, or
        /// nothing opens. The selected goods are marked on the service, then one chart per selected
        /// loaded unit is opened, up to the module's limit.
        /// </summary>
        private void ShowKCharts(bool bOrderHistory)
        {
            CFuncModel tacticModel = null;
            if (bOrderHistory)
            {
                var tacticManager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                tacticModel = tacticManager.GetStrategy("orderReview", true);
                if (tacticModel == null)
                {
                    MessageBoxService.ShowMessage("公式获取失败", "提示", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                if (!tacticModel.IsCompile)
                {
                    MessageBoxService.ShowMessage("公式orderReview未编译！", "提示", MessageButton.OK, MessageIcon.Error);
                    return;
                }
            }

            var selectedTradeUnits = ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded).ToList();
            PatternTradeService.SetTradeGoodsSelected(selectedTradeUnits);
            var selectedUnits = ReadSelectedTradeTreeUnits().Where(c=>c.DataObject.Loaded).ToList();

            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            int showCount = 0;
            List<string> errorNames = new List<string>();
            foreach (var unit in selectedUnits)
            {
                // The limit is checked before each opening, so with a limit of 3 three charts open
                // and the fourth selected unit gets the message; units skipped for lack of history
                // do not count.
                if (showCount >= moduleService.OneTimeOpenKChartLimit)
                {
                    MessageBoxService.ShowMessage($"一次性只能同时打开{moduleService.OneTimeOpenKChartLimit}个K线!", "提示", MessageButton.OK, MessageIcon.Error);
                    break;
                }
                // The chart gets a new TradeUnitModel built from the unit rather than the unit
                // itself, so the changes below go to that model.
                var newTradeUnit = new TradeUnitModel(unit.DataObject, false);
                if (bOrderHistory)
                {
                    var historyId = PatternTradeService.GetOrderHistory(unit.DataObject.ID);
                    if (historyId == null || historyId.Count < 1)
                    {
                        errorNames.Add(unit.DataObject.ShowName);
                        continue;
                    }
                    // Order-history mode replaces the chart's formulas with orderReview and puts
                    // the history IDs into its first parameter as a bracketed list, e.g. IDs 11
                    // and 12 give "[11,12]".
                    var tactic = new CTacticSetting(tacticModel, true);
                    newTradeUnit.Formulars.Clear();
                    newTradeUnit.Formulars.Add(new TradeFormularModel(tactic));
                    var param = tactic.Parameters.FirstOrDefault();
                    if (param != null)
                    {
                        param.Value = string.Format("[{0}]", string.Join(",", historyId));
                    }
                }
                // For units already loaded, goods not in sample-size mode are switched to sample
                // size starting at the loaded data's first bar time, with no end date; goods with
                // no bars or no start time keep their range.
                if (unit.IsStatuLoaded)
                {
                    if (newTradeUnit.Goods.Exists(c => c.GoodsSetting.DataRangeSetting.DataRange.RangeType != torsafen.NativeDataRangeType.SAMPLESIZE))
                    {
                        foreach (var good in newTradeUnit.Goods)
                        {
                            if (good.GoodsSetting.DataRangeSetting.DataRange.RangeType != torsafen.NativeDataRangeType.SAMPLESIZE)
                            {
                                var dataObj = unit.ReadGoods(good.ID);
                                if (dataObj != null && dataObj.BarCount != 0 && dataObj.BeginTime != 0)
                                {
                                    good.GoodsSetting.DataRangeSetting.RangeType = torsafen.NativeDataRangeType.SAMPLESIZE;
                                    good.GoodsSetting.DataRangeSetting.EnableSampleEndDate = false;
                                    good.GoodsSetting.DataRangeSetting.SampleStartDate = NormalCommon.UnixMillTimeToDateTime(dataObj.BeginTime);
                                    good.GoodsSetting.DataRangeSetting.SampleSettingToDataRange();
                                }
                            }
                        }
                    }
                }

                showCount++;
                moduleService.ShowKChartUserControl(newTradeUnit);
            }
            if (errorNames.Count > 0)
            {
                MessageBoxService.ShowMessage($"因获取不到数据，以下单元打开失败:{string.Join(", ", errorNames)}", "提示", MessageButton.OK, MessageIcon.Error);
            }
        }

         private void PatternCreator_Executed()
        {
            // Uses the first loaded selected unit; with none, the creator opens with a null code
            // and author.
            var selectedUnit = ReadSelectedTradeUnit().FirstOrDefault(c => c.Loaded);
            
            string sCode = selectedUnit?.PatternCode;
            string sAuthor = selectedUnit?.PatternAuthor;
            var module = ServiceLocator.Current.GetInstance<IModuleService>();
            module.ShowPatternCreator(sCode, sAuthor);
        }

        private void LayerDetailData_Executed()
        {
            
            // Only selected sources of units in loaded status count; the window opens only when
            // the service returns data.
            var selectedUnits = ReadTradeUnitSelectedGoods(false,true)
                .Where(c => c.PatternUnit.Loaded).ToList();
            if (selectedUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择加载完成的数据源！", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            var unitDatas = PatternTradeService.GetLayerDetailDatas(selectedUnits);
            if (unitDatas == null || unitDatas.Count < 1)
            {
                MessageBoxService.ShowMessage("获取数据失败！", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            var layerDetailUC = new TradeUnitLayerDataUC();
            layerDetailUC.ViewModel.Init(unitDatas);

            // Non-modal, resizable window centred on screen; the 872 by 590 base size is
            // multiplied by the DPI factors, so ScaleX 1.5 gives a width of 1308.
            var options = new FormOptions(layerDetailUC.ViewModel.Title as string)
            {
                ShowMinimizeBox = true,
                ShowMaximizeBox = true,
                ShowInTaskbar = true,
                NoResize = false,
                ShowDialog = false,
                FormSize = new System.Drawing.Size((int)(872 * Win32Helper.ScaleX), (int)(590 * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen,
            };
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            moduleService.ShowUserControl(layerDetailUC, options);
        }

        private void CloseWin_Executed()
        {
            // Removes the handler added in the constructor; after this the service's order
            // confirmations no longer open the view.
            this.PatternTradeService.OrderConfirm -= ProgramTradeService_OrderConfirm;
        }

        /// <summary>
        /// 修改 模式单元 备注
        /// </summary>
        private void ChangeRemark_Executed()
        {
            // Works on CurrentTradeUnit, not on the selection, and requires it to be loaded.
            if (CurrentTradeUnit == null || !CurrentTradeUnit.DataObject.Loaded)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            var currentSample = CurrentTradeUnit.DataObject;
            var changeRemarkUC = new ChangeRemarkUC();
            var viewModel = changeRemarkUC.ViewModel;
            viewModel.TradeUnitName = currentSample.ShowName;
            viewModel.TradeUnitRemark = currentSample.Remark;
            var result = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(changeRemarkUC, new FormOptions("修改模式单元备注",changeRemarkUC.Size,true));
            if (result != DialogResult.OK)
                return;
            PatternTradeService.UpdateTradeUnitRemark(currentSample, viewModel.TradeUnitRemark);
        }

        /// <summary>
        /// 批量重命名 模式单元分组
        /// </summary>
        private void GroupRename_Executed()
        {
            // Only loaded selected units are renamed. The dialog's default text comes from
            // CurrentTradeUnit rather than from this selection, and is empty when no unit has the
            // focus.
            var selectUnits = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            // The dialog edits FixStr in place, and its OK command sets x.Cancel to keep the
            // dialog open while a name is invalid or clashes.
            var uc = new UnitsRenameFixUC(false);
            var viewModel = uc.ControlModel;
            var unitNames = PatternTradeService.GetAllTradeUnitFileNames();
            viewModel.FixStr = CurrentTradeUnit?.DataObject.GroupName;
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入模式单元组名！", "提示", MessageButton.OK, MessageIcon.Error);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Error);
                        x.Cancel = true;
                        return;
                    }

                    // Clash check against a working copy of all names: a unit whose file name
                    // would change frees its old name and takes the new one, so a name freed by an
                    // earlier unit in the batch can be reused. Example: names {a,b}; a unit named
                    // a mapping to b is rejected, while mapping to c leaves {b,c}.
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newFileName =unit.GetFileNameWithNewGroup(viewModel.FixStr);
                        if (string.Compare(unit.FileName,newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Tactics)
                {
                    // The other modes run the same clash check, with the new group taken from the
                    // unit's tactics, goods code and term, goods name and term, or category.
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newUnitName = unit.GetNewUnitNameByTactics();
                        var newFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName, newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.GoodsAndTerm)
                {
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newUnitName = unit.GetNewGroupNameByGoodsCode();
                        var newFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName, newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.GoodsNameAndTerm)
                {
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newUnitName = unit.GetNewGroupNameByGoodsName();
                        var newFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName, newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Category)
                {
                    var newFileNames = new List<string>(unitNames);
                    foreach (var unit in selectUnits)
                    {
                        var newUnitName = unit.GetNewGroupNameByCategory();
                        var newFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName, newFileName) != 0)
                        {
                            if (newFileNames.Contains(newFileName))
                            {
                                MessageBoxService.ShowMessage($"模式单元名称{newFileName}重复，请修改组名后再试", "提示", MessageButton.OK, MessageIcon.Error);
                                x.Cancel = true;
                                return;
                            }
                            newFileNames.Remove(unit.FileName);
                            newFileNames.Add(newFileName);
                        }
                    }
                }
            });
           var options = new FormOptions("模式运行--分组重命名")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, options) != DialogResult.OK)
                return;

            // Only units whose file name actually changes are renamed, and the workspace is marked
            // changed only then.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var unit in selectUnits)
                    {
                        string sNewFileName = unit.GetFileNameWithNewGroup(viewModel.FixStr);
                        if (string.Compare(unit.FileName,sNewFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            // The service gets the new group and the current unit name while the
                            // model's GroupName still holds the old value; the model is updated
                            // right after.
                            PatternTradeService.UpdateTradeUnitName(unit, viewModel.FixStr,unit.UnitName);
                            unit.GroupName = viewModel.FixStr;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (var unit in selectUnits)
                    {
                        string newUnitName = unit.GetNewGroupNameByGoodsCode();
                        string sNewFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName,sNewFileName)!=0)
                        {
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, newUnitName,unit.UnitName);
                            unit.GroupName = newUnitName;
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (var unit in selectUnits)
                    {
                        string newUnitName = unit.GetNewUnitNameByTactics();
                        string sNewFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName,sNewFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit,newUnitName,unit.UnitName);
                            unit.GroupName = newUnitName;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (var unit in selectUnits)
                    {
                        string newUnitName = unit.GetNewGroupNameByGoodsName();
                        string sNewFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName,sNewFileName)!=0)
                        {
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, newUnitName, unit.UnitName);
                            unit.GroupName = newUnitName;
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (var unit in selectUnits)
                    {
                        string newUnitName = unit.GetNewGroupNameByCategory();
                        string sNewFileName = unit.GetFileNameWithNewGroup(newUnitName);
                        if (string.Compare(unit.FileName,sNewFileName)!=0)
                        {
                            WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, newUnitName, unit.UnitName);
                            unit.GroupName = newUnitName;
                        }
                    }
                    break;
            }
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

        /// <summary>
        /// Unloaded units never match; formulas are compared by code alone, so the same code from
        /// another author also counts.
        /// </summary>
        private bool CheckExistsTacticInTradeUnit(PatternUnitModel item, List<string> tacticCodes)
        {
            if (!item.Loaded) return false;
            //检查是否含有策略
            foreach (TradeFormularModel formularModelItem in item.Formulars)
            {
                if (tacticCodes.Exists(c => c.Equals(formularModelItem.Code)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Answers whether any loaded unit uses one of the asked codes; an answer that is already
        /// true or an empty code list leaves the event as it is.
        /// </summary>
        private void HandleAskLoadedTactics(object sender, AskLoadedTacticEventArgs arg)
        {
            if (arg.bLoaded || arg.TacticCodes == null || arg.TacticCodes.Count < 1) return;

            foreach (var item in TradeUnits)
            {
                if (item.DataObject.Loaded)
                {
                    //检查是否含有策略
                    if (CheckExistsTacticInTradeUnit(item.DataObject, arg.TacticCodes))
                    {
                        arg.bLoaded = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// For each unit using a changed code, its auto-start state is noted, then the formulas
        /// with those codes are either removed or rebuilt from the new definitions. Parameter
        /// values are carried over by name: old N=20 against a new definition with N and M keeps
        /// N=20 and gives M its new default. Noted units get auto-trade started again once all
        /// units are done.
        /// </summary>
        private void HandleReLoadTactics(object sender, ReLoadTacticEventArgs arg)
        {
            if (arg.Tactics == null || arg.Tactics.Count < 1) return;

            // AllUnits is used only when it is a List<PatternTreeUnitModel>; anything else falls
            // back to every loaded unit.
            List<PatternTreeUnitModel> allUnits = arg.AllUnits as List<PatternTreeUnitModel>;
            if (allUnits == null)
            {
                allUnits = TradeUnits.Where(c => c.DataObject.Loaded).ToList();
            }
            if (allUnits.Count < 1) return;
            List<string> tacticCodes = arg.Tactics.Select(c => c.Code).ToList();

            List<PatternUnitModel> autoStartingItem = new List<PatternUnitModel>();
            List<CTacticSetting> settings = new List<CTacticSetting>();

            foreach (var item in allUnits)
            {
                //检查是否含有策略
                if (CheckExistsTacticInTradeUnit(item.DataObject, tacticCodes))
                {
                    if (item.AutoStarting)
                    {
                        //记录需要重新自动运行的组合
                        autoStartingItem.Add(item.DataObject);
                    }

                    if (arg.IsRemove)
                    {
                        //删除策略运算公式
                        foreach (var code in tacticCodes)
                        {
                            PatternTradeService.RemoveTradeFormular(item.DataObject, code);
                        }
                    }
                    else
                    {
                        // One settings list is reused for every unit, cleared before each rebuild;
                        // formulas not being reloaded keep their current settings.
                        settings.Clear();
                        foreach (var tacticItem in item.DataObject.Formulars)
                        {
                            CFuncModel newTactic = arg.Tactics.Find(c => String.Compare(c.Code, tacticItem.Code) == 0);
                            if (newTactic == null)
                            {
                                settings.Add(tacticItem.TacticSetting);
                                continue;
                            }

                            CTacticSetting newTacticSetting = new CTacticSetting(newTactic, true);

                            //比较参数，保存原有的参数
                            foreach (var param in newTacticSetting.Parameters)
                            {
                                var curItem = tacticItem.TacticSetting.Parameters.Find(c => String.Compare(c.Name, param.Name) == 0);
                                if (curItem != null)
                                {
                                    param.Value = curItem.Value;
                                }
                            }
                            settings.Add(newTacticSetting);
                        }

                        //更新策略
                        PatternTradeService.CoverTradeFormular(item.DataObject, settings);
                    }
                }
            }

            //重新运行下运行完成的组合
            if (autoStartingItem.Count > 0)
            {
                PatternTradeService.StartAutoTrade(autoStartingItem, true);
            }
        }

        /// <summary>
        /// 订单确认完成事件
        /// </summary>
        private void ProgramTradeService_OrderConfirm(object sender, System.EventArgs e)
        {
            // Registered on the service in the constructor; each order confirmation opens the
            // auto-trade order confirmation view through the module service.
            ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowAutoTradeOrderConfirmView();
        }
    
    }
}
