/*
 * Runs a batch of stock-screening jobs on a native trade-unit set. CreateFilterStockUnitSet turns
 * each selected goods entry into one or more native trade units, configures their settings,
 * strategies and layers, and then starts them. Each unit is kept in m_htStockUnit under the ID the
 * native set returned. Callbacks raised through stockUnitSpi are matched back to that mapping by
 * ID, filled in with its UI objects and passed to the callbacks set through the Registor methods.
 * Each finished group is queued on TaskCompleteQueue; CheckAndRunNextLogicalGroup then either
 * restarts the unit with the next group or removes and deletes it, so an empty container means
 * every run is over.
 */
using ZenleTec.Services.Model.SolutionProperty;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.TradeUnit;
using System.ComponentModel;
using CyvaNix.Log;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Common.StockUnit
{
    /// <summary>
    /// 选股雷达 选股管理器
    /// </summary>
    public class StockUnitService : IDisposable
    {
        #region 回调属性

        /// <summary>
        /// 选股雷达 执行任务完成 事件
        /// </summary>
        internal ConcurrentQueue<StockUnitCompleteEventArgs> TaskCompleteQueue { get; private set; } = new ConcurrentQueue<StockUnitCompleteEventArgs>();

        /// <summary>
        /// 刷报价响应回调
        /// </summary>
        private Action<StockUnitActionItemQuoteUpdatetEventArgs> ActionQuoteUpdateNotify { get; set; }

        /// <summary>
        /// 实时图层数据更新回调
        /// </summary>
        private Action<TradeUnitRecreateTradeGoodsInfo> ActionLayerUpdate { get; set; }

        /// <summary>
        /// 刷数据响应回调
        /// </summary>
        private Action<StockUnitDataEventArgs> ActionDataUpdate { get; set; }

        /// <summary>
        /// 刷状态响应回调
        /// </summary>
        private Action<StockUnitStatusEventArgs> ActionStatusUpdate { get; set; }

        #endregion

        #region 私有变量

        /// <summary>
        /// Gets callbacks from m_Native once the constructor registers it. Dispose detaches its
        /// handlers and clears this reference.
        /// </summary>
        private StockUnitSpi stockUnitSpi = new StockUnitSpi();

        /// <summary>
        /// Native set that owns every trade unit; every key in m_htStockUnit is an ID returned by
        /// its AddTradeUnit.
        /// </summary>
        private torsafen.CNativeTradeUnitSet m_Native = new torsafen.CNativeTradeUnitSet();

        /// <summary>
        /// 容器 -- key(策略雷达ID)
        /// </summary>
        private Dictionary<int, StockUnitMapping> m_htStockUnit = new Dictionary<int, StockUnitMapping>();

        /// <summary>
        /// Set once by Dispose(bool), so the teardown body runs only on the first call.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Set at the start of Dispose(bool), even on repeat calls. CheckAndRunNextLogicalGroup
        /// reads it to stop moving on to further groups and to delete the unit instead.
        /// </summary>
        private bool disposingValue;

        #endregion

        #region 属性

        /// <summary>
        /// 请求时间
        /// </summary>
        public DateTime ActionDateTime { get; set; }

        /// <summary>
        /// 选股策略
        /// </summary>
        public String TacticsDesc { get; set; }

        /// <summary>
        /// 响应出错
        /// </summary>
        public bool IsHaveError { get; private set; }

        #endregion

        #region 构造，析构

        /// <summary>
        /// Hooks both events and all three delegate slots of stockUnitSpi to this instance's
        /// handlers. All of them are attached before the object is registered with m_Native.
        /// </summary>
        public StockUnitService()
        {
            stockUnitSpi.ActionItemQuoteUpdate += StockUnitSpi_ActionItemQuoteUpdate;

            stockUnitSpi.ExecuteComplete += StockUnitSpi_ExecuteComplete;

            stockUnitSpi.ActionLayerUpdate = OnLayerUpdate;

            stockUnitSpi.ActionDataUpdate = OnDataUpdate;

            stockUnitSpi.ActionStatusUpdate = OnStatusUpdate;

            m_Native.RegisterSpi(stockUnitSpi);
        }

        /// <summary>
        /// 刷新响应事件
        /// </summary>
        private void StockUnitSpi_ActionItemQuoteUpdate(object sender, StockUnitActionItemQuoteUpdatetEventArgs e)
        {
            // Once any completion has reported an error, quote updates are no longer passed on.
            if (IsHaveError)
                return;

            // Only one listener is held; RegistorQuoteUpdateNotify replaces it, and while it is
            // null updates are dropped.
            if (ActionQuoteUpdateNotify != null)
            {
                ActionQuoteUpdateNotify(e);
            }
        }

        /// <summary>
        /// 响应图层数据更新
        /// </summary>
        private void OnLayerUpdate(TradeUnitRecreateTradeGoodsInfo info)
        {
            // Layer updates are dropped after an error, or when the ID is not or no longer in
            // m_htStockUnit, for example after CheckAndRunNextLogicalGroup or StopAndDeleteAllUnit
            // removed it.
            if (IsHaveError)
                return;

            StockUnitMapping stockUnitMapping;
            // TryGetValue together with the null check covers both an ID that was removed and a
            // key stored with a null mapping.
            if (!m_htStockUnit.TryGetValue(info.ID, out stockUnitMapping) || stockUnitMapping == null)
            {
                return;
            }

            // The mapping refreshes its cached native code IDs from this info before the info is
            // filled in and passed on.
            stockUnitMapping.UpdateCacheNativeCodeID(info);

            // Copies the mapping's owner, parent and reference objects and the tactics group of
            // its current logical formula onto the info before it is passed on.
            info.OwnerStockUnit = stockUnitMapping.OwnerStockUnit;
            info.RefParentObject = stockUnitMapping.RefParentObject;
            info.RefObject = stockUnitMapping.RefObject;
            info.RefTacticsGroup = stockUnitMapping.CurrentLogicalFormular.ExecTacticsGroup.TacticsGroup;

            if (ActionLayerUpdate != null)
            {
                ActionLayerUpdate(info);
            }
        }

        /// <summary>
        /// 响应数据更新
        /// </summary>
        private void OnDataUpdate(StockUnitDataEventArgs args)
        {
            // Same drop rules as OnLayerUpdate: ignored after an error or for an ID with no
            // mapping.
            if (IsHaveError)
                return;

            StockUnitMapping stockUnitMapping;
            if (!m_htStockUnit.TryGetValue(args.ID, out stockUnitMapping) || stockUnitMapping == null)
            {
                return;
            }

            // Adds the mapping's parent object, reference object and plate index. Units made per
            // plate entry carry that entry's index; all others carry -1.
            args.DataObject = stockUnitMapping.RefParentObject;
            args.RefObject = stockUnitMapping.RefObject;
            args.PlateIndex = stockUnitMapping.PlateIndex;

            if (ActionDataUpdate != null)
            {
                ActionDataUpdate(args);
            }
        }

        /// <summary>
        /// 响应状态更新
        /// </summary>
        private void OnStatusUpdate(StockUnitStatusEventArgs args)
        {
            // Dropped after an error or for an unknown ID, like the other callbacks.
            if (IsHaveError)
                return;

            StockUnitMapping stockUnitMapping;
            if (!m_htStockUnit.TryGetValue(args.ID, out stockUnitMapping) || stockUnitMapping == null)
            {
                return;
            }

            args.DataObject = stockUnitMapping.RefParentObject;
            args.RefObject = stockUnitMapping.RefObject;
            // Tags the status with the Seq of the running tactics group, or with -1 when no
            // logical formula is current.
            args.TacticsGroupSeq = stockUnitMapping.CurrentLogicalFormular == null ? -1 : stockUnitMapping.CurrentLogicalFormular.ExecTacticsGroup.TacticsGroup.Seq;

            if (ActionStatusUpdate != null)
            {
                ActionStatusUpdate(args);
            }
        }

        /// <summary>
        /// 推送图层更改通知
        /// </summary>
        /// <param name="listGoodsResult"></param>
        public static void PushMobile(List<ScreenGoodsResultModel> listGoodsResult)
        {
            // Passes the screening results to the mobile message push service; PushMobileOnEvent
            // below sends them through the service's event variant instead.
            BriviVik.Common.Interface.ServiceExtensions.GetMobileMessagePushService().PushStockPick(listGoodsResult);
        }

        public static void PushMobileOnEvent(List<ScreenGoodsResultModel> listGoodsResult)
        {
            BriviVik.Common.Interface.ServiceExtensions.GetMobileMessagePushService().PushStockPickExOnEvent(listGoodsResult);
        }

        /// <summary>
        /// 读取用户停止任务的状态
        /// </summary>
        /// <returns></returns>
        public List<StockUnitStatusEventArgs> ReadUserCancelUnitStatusList()
        {
            // Builds one status for each mapping still in m_htStockUnit. Each is marked
            // load-finished with IsCancel false and carries the mapping's UI objects; an empty
            // container gives an empty list.
            List<StockUnitStatusEventArgs> args = new List<StockUnitStatusEventArgs>();
            foreach (var mapping in m_htStockUnit.Values)
            {
                StockUnitStatusEventArgs arg = new StockUnitStatusEventArgs()
                {
                    ID = mapping.ID,
                    Data = new NativeAutoTradeStatus()
                    {
                        loadStatus = NativeLoadStatus.LS_FLAG_FINISH,
                    },
                    IsCancel = false,

                    DataObject = mapping.RefParentObject,
                    RefObject = mapping.RefObject,
                };
                args.Add(arg);
            }
            return args;
        }

        /// <summary>
        /// 读取已加载完成的报错的选股
        /// </summary>
        /// <returns></returns>
        public List<StockUnitCompleteEventArgs> ReadUnitCompleteWithErrorList()
        {
            // Creates one completion record for each remaining mapping, each flagged as an error
            // and carrying no action item.
            List<StockUnitCompleteEventArgs> listArg = new List<StockUnitCompleteEventArgs>();
            int currentIndex = 0;
            int maxCount = m_htStockUnit.Count;
            foreach (var stockUnitMapping in m_htStockUnit.Values)
            {
                ++currentIndex;
                // Only the last record is flagged all-complete: three mappings give false, false,
                // true, and no mappings give an empty list.
                bool isAllComplete = currentIndex == maxCount;
                StockUnitCompleteEventArgs e = new StockUnitCompleteEventArgs(stockUnitMapping, null, isAllComplete, true);
                listArg.Add(e);
            }
            return listArg;
        }

        #endregion

        #region 获取回调

        /// <summary>
        /// 向 选股管理器 注册刷新报价异步回调
        /// </summary>
        public void RegistorQuoteUpdateNotify(Action<StockUnitActionItemQuoteUpdatetEventArgs> actionQuoteUpdateNotify)
        {
            // Each Registor method overwrites its single stored delegate, so a second registration
            // replaces the first, and passing null stops forwarding.
            ActionQuoteUpdateNotify = actionQuoteUpdateNotify;
        }

        /// <summary>
        /// 向 选股管理器 注册刷新图层异步回调
        /// </summary>
        public void RegistorLayerUpdateNotify(Action<TradeUnitRecreateTradeGoodsInfo> actionLayerUpdateNotify)
        {
            ActionLayerUpdate = actionLayerUpdateNotify;
        }

        /// <summary>
        /// 向 选股管理器 注册刷新数据异步回调
        /// </summary>
        public void RegistorDataUpdateNotify(Action<StockUnitDataEventArgs> actionDataUpdateNotify)
        {
            ActionDataUpdate = actionDataUpdateNotify;
        }

        /// <summary>
        /// 向 选股管理器 注册刷新状态异步回调
        /// </summary>
        public void RegistorStatusUpdateNotify(Action<StockUnitStatusEventArgs> actionStatusUpdateNotify)
        {
            ActionStatusUpdate = actionStatusUpdateNotify;
        }

        #endregion

        #region 选股管理器 方法

        /// <summary>
        /// 读取选股交易系统 -- Mark图
        /// </summary>
        public List<NativeMarkSymbolInfo> GetMarkSymbols(int unitid)
        {
            // Passes straight through to the native set for the given unit ID.
            return m_Native.GetMarkSymbols(unitid);
        }

        /// <summary>
        /// 读取选股交易系统 --  策略图 -- 每个图层的PlotName对应的值
        /// </summary>
        public List<NativePlotValue> ReadTacticsPlotValueList(int unitid, string strategyName, string plotName)
        {
            //策略图 -- 每个图层的PlotName对应的值
            return m_Native.GetPlotNumericValue(unitid, strategyName, plotName);
        }

        /// <summary>
        /// 读取选股交易系统 --  系统图 -- 每个图层的PlotName对应的值
        /// </summary>
        public List<NativePlotValue> ReadSysPlotValueList(int unitid, string plotName)
        {
            //系统图 -- 每个图层的PlotName对应的值
            List<NativePlotValue> plotValueList = new List<torsafen.NativePlotValue>();
            // Reads the last K-line for each layer, keyed by layer ID. The keys are sorted so the
            // result is in ascending layer order; keys 5, 2, 9 give layers 2, 5, 9.
            Dictionary<int, NativeKLineData> ht = m_Native.GetLastkline(unitid);
            List<int> listKey = ht.Keys.ToList();
            listKey.Sort();
            // Picks one K-line field by exact, case-sensitive plot name. Whichever field is
            // picked, each layer produces one NativePlotValue.
            switch (plotName)
            {
                case "Open":
                    foreach (var key in listKey)
                        plotValueList.Add(new NativePlotValue() { layerId = key, value = ht[key].OpenPrice });
                    break;
                case "High":
                    foreach (var key in listKey)
                        plotValueList.Add(new NativePlotValue() { layerId = key, value = ht[key].HighPrice });
                    break;
                case "Low":
                    foreach (var key in listKey)
                        plotValueList.Add(new NativePlotValue() { layerId = key, value = ht[key].LowPrice });
                    break;
                case "Close":
                    foreach (var key in listKey)
                        plotValueList.Add(new NativePlotValue() { layerId = key, value = ht[key].ClosePrice });
                    break;
                case "Vol":
                    foreach (var key in listKey)
                        plotValueList.Add(new NativePlotValue() { layerId = key, value = ht[key].Vol });
                    break;

                // Any name not matched above falls through to OpenInt, so "close" in lower case
                // returns open-interest values rather than an empty list.
                case "OpenInt":
                default:
                    foreach (var key in listKey)
                        plotValueList.Add(new NativePlotValue() { layerId = key, value = ht[key].OpenInt });
                    break;
            }
            return plotValueList;
        }

        /// <summary>
        /// 检测是否有 当前快照的逻辑分组的下一个选股单元任务
        /// </summary>
        /// <param name="stockUnitMapping">选股单元</param>
        public bool CheckAndRunNextLogicalGroup(StockUnitMapping stockUnitMapping)
        {
            // Moves on to the next logical group only while the service is not being disposed and
            // the mapping reports another group. The restart runs on a worker task, so true is
            // returned before it has happened.
            if (!disposingValue && stockUnitMapping.HaveNextLogicalFormular)
            {
                NextLogicalGroup(stockUnitMapping);

                return true;
            }
            else
            {
                // Otherwise the unit is finished. Removing it from the container first makes any
                // late callbacks for this ID drop out; the native unit is deleted after that.
                m_htStockUnit.Remove(stockUnitMapping.ID);

                DeleteStockUnit(stockUnitMapping.ID);

                return false;
            }
        }

        /// <summary>
        /// 检测全部选股任务是否完成
        /// </summary>
        public bool CheckIsAllComplete()
        {
            //生成后就删除容器中Key，故判断容器中是否为空
            return m_htStockUnit.Count == 0;
        }

        /// <summary>
        /// 响应选股单元运行结果
        /// </summary>
        private void StockUnitSpi_ExecuteComplete(object sender, StockUnitExecuteCompleteEventArgs e)
        {
            // Completions are ignored once any unit has reported an error.
            if (IsHaveError)
                return;

            //选股单元后续处理
            StockUnitActionItem actionItem = e.ActionItem;

            //防止前面已经出错， 响应还在，
            if (!m_htStockUnit.ContainsKey(actionItem.ID))
                return;

            // The ContainsKey check above keeps this indexer from failing on IDs already removed,
            // such as units deleted by StopAndDeleteAllUnit while native results were still
            // arriving.
            StockUnitMapping stockUnitMapping = m_htStockUnit[actionItem.ID];

            //UI事件 -- UI打印结果
            if (stockUnitMapping.CurrentLogicalFormular != null)
            {
                // Logging only; the group name is read only when a logical formula is current.
                if (e.IsError)
                    Logger.Info($"StockUnitSpi.选股单元:{stockUnitMapping.UnitName}({stockUnitMapping.ID}).公式分组:{stockUnitMapping.CurrentLogicalFormular.Logical.Name}出错.");
                else
                    Logger.Info($"StockUnitSpi.选股单元:{stockUnitMapping.UnitName}({stockUnitMapping.ID}).公式分组:{stockUnitMapping.CurrentLogicalFormular.Logical.Name}完成.");
            }

            // The mapping is updated with the finished action item before its CacheActionItem is
            // read into the queued args.
            stockUnitMapping.UpdateLogicalGroup(actionItem);

            // One error completion sets IsHaveError for the whole service, and nothing in this
            // class resets it. The completion is still queued, flagged all-complete only if the
            // container is already empty at that moment.
            if (e.IsError)
                IsHaveError = true;

            //生成后就删除容器中Key，故判断容器中是否为空
            TaskCompleteQueue.Enqueue(new StockUnitCompleteEventArgs(stockUnitMapping, stockUnitMapping.CacheActionItem, m_htStockUnit.Count == 0, e.IsError));
        }

        /// <summary>
        /// 创建选股单元集合
        /// </summary>
        /// <param name="uiStockUnitModel"></param>
        /// <param name="cancelEventArgs"></param>
        /// <returns></returns>
        public int CreateFilterStockUnitSet(StockUnitModel taskStockUnitModel, StockUnitModel uiStockUnitModel, ScreenExecResultManager screenExecResultManager, CancelEventArgs cancelEventArgs)
        {
            //1.检测含有逻辑分组的品种， -x=真的话，全部不用创建
            Dictionary<int, bool> htLogicalGroup = ReadLogicalGroup(uiStockUnitModel);
            // With no usable logical group (no groups at all, or an expression that fails the
            // syntax check), nothing is created and 0 is returned.
            if (htLogicalGroup.Count == 0)
                return 0;

            int unitCount = 0;
            List<StockUnitMapping> listMapping = new List<StockUnitMapping>();
            // Walks the task and UI goods lists together by index, only up to the shorter list.
            // The task list supplies the workspace name for non-plate units; the UI list supplies
            // everything else.
            for (int i = 0; i < taskStockUnitModel.Goods.Count && i < uiStockUnitModel.Goods.Count; ++i)
            {
                // Cancellation is checked before each goods entry, each child and each mapping in
                // the two later passes. Units created before it fires stay in m_htStockUnit.
                if (cancelEventArgs.Cancel)
                    break;

                StockUnitGoodsModel uiGoodsModel = uiStockUnitModel.Goods[i];
                // A goods entry whose tactics groups are all outside htLogicalGroup gets no trade
                // unit.
                if (!CheckHaveLogicalGroup(uiGoodsModel, htLogicalGroup))//都没有分组，品种列表创建一个选股单元
                    continue;

                // Adds up what CreateLogicalGroup reports for each mapping, which is not the
                // number of native units. The total becomes the progress total for this goods
                // entry.
                int runTradeUnitCount = 0;
                foreach (StockGoodsModel child in uiGoodsModel.Childs)
                {
                    if (cancelEventArgs.Cancel)
                        break;

                    // A plate child first rebuilds its plate goods list from its quote type, then
                    // gets one or several units from CreateTradeUnitOnPlate; continue skips the
                    // single-unit path below.
                    if (child.GoodsType == eScreenGoodsType.Plate)
                    {
                        CreatePlateGoodsList(child);
                        runTradeUnitCount += CreateTradeUnitOnPlate(uiStockUnitModel, uiGoodsModel, child, screenExecResultManager, htLogicalGroup, listMapping);
                        continue;
                    }
                    //创建交易单元
                    int id = m_Native.AddTradeUnit(new torsafen.NativeGroupKey()
                    {
                        workspace_name = taskStockUnitModel.WorkSpaceName,
                        group_name = "选股",
                        unit_name = child.Code
                    }, torsafen.NativeTradeSolutionType.TS_TYPE_TRADEUNIT);

                    // The module mode comes from the UI model's import setting. It is set right
                    // after the unit is added, before any other configuration.
                    m_Native.SetModuleMode(id, ModuleItem.GetSuperModuleMode(uiStockUnitModel.ModuleImportSetting));

                    // -1 marks a unit that is not tied to one plate entry.
                    StockUnitMapping stockUnitMapping = new StockUnitMapping(EStockUnitTaskMode.Execute, uiStockUnitModel, uiGoodsModel, child, screenExecResultManager, -1);
                    stockUnitMapping.ID = id;
                    runTradeUnitCount += stockUnitMapping.CreateLogicalGroup(htLogicalGroup);

                    // Registered at once so native callbacks for this ID can be matched.
                    // Dictionary.Add throws if the same ID is already present.
                    m_htStockUnit.Add(id, stockUnitMapping);
                    listMapping.Add(stockUnitMapping);
                }
                //这里需要同步进度值， --TBG 品种列表页显示进度
                uiGoodsModel.RunTradeUnitCount = runTradeUnitCount;
                // Resets this goods entry's progress to 0 of RunTradeUnitCount and tells the
                // listener, if there is one.
                uiGoodsModel.CompleteTradeUnitCount = 0;
                uiGoodsModel.OnDataGroupProgressNotifyAction?.Invoke(new StockDataGroupProgressEventArgs() { Current = 0, Total = uiGoodsModel.RunTradeUnitCount });

                unitCount += runTradeUnitCount;
            }

            // This second pass starts only once every unit exists. For each unit it sets the trade
            // and account settings, inserts the strategies of the first logical group through
            // AppendTradeFormulaItems, and then adds the layers.
            foreach (var mapping in listMapping)
            {
                if (cancelEventArgs.Cancel)
                    break;

                SetStrategySetting(mapping);
                SetAccountSetting(mapping);
                AppendTradeFormulaItems(mapping);
                AppendTradeGoodsItems(mapping);
            }

            // The third pass starts units only after every one has been configured.
            foreach (var mapping in listMapping)
            {
                if (cancelEventArgs.Cancel)
                    break;

                //开启选股交易单元
                m_Native.StartTradeUnit(mapping.ID);
            }

            // Sum of the per-entry counts from the first pass, even if cancellation stopped the
            // later passes.
            return unitCount;
        }

        /// <summary>
        /// 按照品种列表中同一个选股类别创建内部多个 交易单元
        /// </summary>
        private int CreateTradeUnitOnPlate(StockUnitModel uiStockUnitModel, StockUnitGoodsModel goods, StockGoodsModel child, ScreenExecResultManager screenExecResultManager, Dictionary<int, bool> htLogicalGroup, List<StockUnitMapping> listMapping)
        {
            // Same steps as in CreateFilterStockUnitSet (create, set the mode, map, register),
            // except that the workspace name comes from the UI model.
            int runTradeUnitCount = 0;
            // Single creates one unit for the whole plate, with plate index -1. Any other flag
            // creates one unit per plate entry, all named after child.Code; a plate of three
            // entries gives three units with indices 0, 1 and 2.
            if (child.Plate.LayerCreateFlag == ELayerCreateFlag.Single)//使用一个交易单元
            {
                int id = m_Native.AddTradeUnit(new torsafen.NativeGroupKey()
                {
                    workspace_name = uiStockUnitModel.WorkSpaceName,
                    group_name = "选股",
                    unit_name = child.Code
                }, torsafen.NativeTradeSolutionType.TS_TYPE_TRADEUNIT);

                m_Native.SetModuleMode(id, ModuleItem.GetSuperModuleMode(uiStockUnitModel.ModuleImportSetting));

                StockUnitMapping stockUnitMapping = new StockUnitMapping(EStockUnitTaskMode.Execute, uiStockUnitModel, goods, child, screenExecResultManager, -1);
                stockUnitMapping.ID = id;
                runTradeUnitCount += stockUnitMapping.CreateLogicalGroup(htLogicalGroup);

                m_htStockUnit.Add(id, stockUnitMapping);
                listMapping.Add(stockUnitMapping);
            }
            else//使用多个交易单元
            {
                for (int j = 0; j < child.Plate.Count; ++j)
                {
                    //创建交易单元
                    int id = m_Native.AddTradeUnit(new torsafen.NativeGroupKey()
                    {
                        workspace_name = uiStockUnitModel.WorkSpaceName,
                        group_name = "选股",
                        unit_name = child.Code
                    }, torsafen.NativeTradeSolutionType.TS_TYPE_TRADEUNIT);

                    m_Native.SetModuleMode(id, ModuleItem.GetSuperModuleMode(uiStockUnitModel.ModuleImportSetting));

                    StockUnitMapping stockUnitMapping = new StockUnitMapping(EStockUnitTaskMode.Execute, uiStockUnitModel, goods, child, screenExecResultManager, j);
                    stockUnitMapping.ID = id;
                    runTradeUnitCount += stockUnitMapping.CreateLogicalGroup(htLogicalGroup);

                    m_htStockUnit.Add(id, stockUnitMapping);
                    listMapping.Add(stockUnitMapping);
                }
            }
            // Sum of the CreateLogicalGroup counts for the units made here.
            return runTradeUnitCount;
        }

        /// <summary>
        /// -- 20180323
        /// 品种列表，根据报价类型，品种列表视图展开需创建多个图层
        /// </summary>
        public static void CreatePlateGoodsList(StockGoodsModel stockGoodsModel)
        {
            // Rebuilds the plate's goods list from the ticks of its quote type, one child per
            // tick. Each child starts from its code's default goods setting.
            IGoodsSettingService goodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            var allticks = QuotesTypeDatas.GetTicksByQuotesType(stockGoodsModel.Plate.QuoteType);


            GoodsSettingModel goodsSettingModel = stockGoodsModel.GoodsSetting;

            // The next sequence number is read before the plate is cleared, and children take
            // consecutive IDs from it: a next value of 10 and three ticks give 10, 11 and 12.
            int nextID = stockGoodsModel.ReadNextSeq();
            stockGoodsModel.Plate.Clear();
            foreach (var ticks in allticks)
            {
                GoodsKey goodsKey = new GoodsKey(ticks.CodeID);
                GoodsSettingModel childGoodsSettingModel = goodsSettingService.GetGoodsSettingModelFromDefault(goodsKey);
                // Each child copies the parent's K-chart data setting and the range and term parts
                // of its data range, so every plate layer uses the parent's period and range.
                childGoodsSettingModel.KChartGoodsDataSetting = new KChartGoodsDataSetting(goodsSettingModel.KChartGoodsDataSetting);
                childGoodsSettingModel.DataRangeSetting.DataRange.CopyFrom(goodsSettingModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Term);
                StockGoodsModel child = new StockGoodsModel(childGoodsSettingModel) { ID = nextID++ };
                stockGoodsModel.Plate.Add(child);
            }

            // Listeners are told once, after the whole list has been rebuilt.
            stockGoodsModel.OnUpdatePlateGoodsListAction?.Invoke();
        }

        /// <summary>
        /// 停止与移除所有交易单元
        /// </summary>
        public void StopAndDeleteAllUnit()
        {
            // The keys are copied to a list first because entries are removed during the loop.
            // Each entry is removed before its native unit is deleted, so callbacks for it are
            // dropped.
            foreach (var ID in m_htStockUnit.Keys.ToList())
            {
                m_htStockUnit.Remove(ID);
                m_Native.DeleteTradeUnit(ID);
            }
        }

        /// <summary>
        /// 读取选股逻辑分组
        /// </summary>
        private Dictionary<int, bool> ReadLogicalGroup(StockUnitModel stockUnitModel)
        {
            //含有分组的品种
            Dictionary<int, bool> htLogicalGroup = new Dictionary<int, bool>();
            // The keys of the returned dictionary are tactics group sequence numbers, and every
            // value is false.
            Dictionary<int, ScreenTacticsGroup> htScreenTacticsGroup = stockUnitModel.ReadTacticsGroupList();

            // Without a logical expression, every tactics group takes part.
            if (String.IsNullOrEmpty(stockUnitModel.LogicalOptertionSetting))
            {
                foreach (var group in htScreenTacticsGroup)
                {
                    htLogicalGroup.Add(group.Key, false);
                }
                return htLogicalGroup;
            }

            //计算分组表达式及校验
            List<List<object>> groupItemList = new List<List<object>>(htScreenTacticsGroup.Count);
            // One empty operand list per tactics group is given to the expression so that its
            // syntax can be checked.
            foreach (int key in htScreenTacticsGroup.Keys.ToList())
            {
                groupItemList.Add(new List<object>());
            }
            CyvaNix.Common.SetExpression setExpression = new CyvaNix.Common.SetExpression();
            setExpression.Reset(groupItemList, stockUnitModel.LogicalOptertionSetting);
            // An expression that fails the check yields an empty dictionary, which makes
            // CreateFilterStockUnitSet return 0.
            if (!setExpression.CheckSyntax())
                return htLogicalGroup;

            //读取确定的操作数
            foreach (int d in setExpression.GetOperands())
            {
                // Operands that name no existing tactics group are skipped, so groups {1,2,3} with
                // an expression over 1, 3 and 7 give keys 1 and 3.
                if (!htScreenTacticsGroup.ContainsKey(d))
                {
                    continue;
                }
                htLogicalGroup.Add(d, false);
            }
            return htLogicalGroup;
        }

        /// <summary>
        /// 是否含有分组
        /// </summary>
        /// <param name="stockUnitGoods"></param>
        /// <param name="htLogicalGroup"></param>
        private bool CheckHaveLogicalGroup(StockUnitGoodsModel stockUnitGoods, Dictionary<int, bool> htLogicalGroup)
        {
            // Returns true as soon as one of the entry's tactics groups has its Seq in
            // htLogicalGroup, and false when the group list is empty.
            foreach (var tacticsGroup in stockUnitGoods.Tactics.GetTacticsGroupList())
            {
                if (htLogicalGroup.ContainsKey(tacticsGroup.Seq))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 删除单元
        /// </summary>
        public NativeError DeleteStockUnit(int id)
        {
            // Deletes only the native unit. The mapping stays in m_htStockUnit unless the caller
            // removes it, as CheckAndRunNextLogicalGroup does beforehand.
            return m_Native.DeleteTradeUnit(id);
        }

        /// <summary>
        /// 查询第一个未完成的分组 -- 存在则执行
        /// </summary>
        private void NextLogicalGroup(StockUnitMapping stockUnitMapping)
        {
            // Runs on a thread-pool task and returns at once. The steps inside must keep their
            // order: remove the old strategies, rebuild the layers, insert the next group's
            // strategies, restart the unit.
            Task.Run(() =>
            {
                // Waits 100 ms on the worker before touching the native unit.
                System.Threading.Thread.Sleep(100);

                Logger.Info($"选股单元:{stockUnitMapping.UnitName}({stockUnitMapping.ID}).分组:({stockUnitMapping.CurrentLogicalFormular.Logical})清空下面归属策略列表,有下一个分组！当前线程ID:{System.Threading.Thread.CurrentThread.ManagedThreadId}");

                //清除之前的分组 -- 下面的策略 
                if (this.m_Native.DeleteAllStrategy(stockUnitMapping.ID).no != NativeErrCode.EN_OK)
                    Logger.Info($"选股单元:{stockUnitMapping.UnitName}({stockUnitMapping.ID}).移除分组:({stockUnitMapping.CurrentLogicalFormular.Logical})策略出错！");

                // A failed strategy deletion is only logged; the layers are replaced through
                // CoverTradeGoodsItems either way.
                CoverTradeGoodsItems(stockUnitMapping);

                //重新创建当前分组 -- 下面的策略
                AppendTradeFormulaItems(stockUnitMapping);

                //运行
                Logger.Info($"选股单元:{stockUnitMapping.UnitName}({stockUnitMapping.ID}).分组:({stockUnitMapping.CurrentLogicalFormular.Logical})在执行！当前线程ID:{System.Threading.Thread.CurrentThread.ManagedThreadId}");

                // Restarts the same unit ID. Its mapping stays in m_htStockUnit, so its callbacks
                // keep being matched.
                this.m_Native.StartTradeUnit(stockUnitMapping.ID);
            });
        }


        /// <summary>
        /// 获取交易系统核心
        /// </summary>
        /// <param name="id">选股单元ID</param>
        public CNativeTradeSolution GetTradeSolution(int id)
        {
            // Returns the native solution object for a unit ID.
            return this.m_Native.GetTradeSolution(id);
        }

        /// <summary>
        /// 设定策略雷达执行交易设定
        /// </summary>
        /// <param name="stockUnitMapping">选股单元</param>
        /// <returns></returns>
        private NativeError SetStrategySetting(StockUnitMapping stockUnitMapping)
        {
            // Builds a strategy trade setting that targets only this unit's ID.
            CTradeUnitBaseAccountSetting baseAccountSetting = stockUnitMapping.ReadBaseAccountSetting();
            NativeStrategySetting nativeStrategySetting = new NativeStrategySetting();
            nativeStrategySetting.tradeUnitIds = new int[] { stockUnitMapping.ID };
            nativeStrategySetting.strategyTradeSetting = stockUnitMapping.ReadNativeStrategyTradeSetting();

            NativeAccountSetting nativeAccountSetting = new NativeAccountSetting();
            nativeAccountSetting.benchAccRate = new NativeBenchMarkAccRate() { rate = baseAccountSetting.Rate, equity = baseAccountSetting.Equity };
            nativeAccountSetting.tradeAccBindingInfos = new List<NativeTradeAccountBindingInfo>();

            // The native result is returned, but CreateFilterStockUnitSet does not check it.
            return m_Native.SetTradeSetting(nativeStrategySetting);
        }

        /// <summary>
        /// 设定策略雷达执行账户设定
        /// </summary>
        /// <param name="stockUnitMapping">选股单元</param>
        /// <returns></returns>
        private NativeError SetAccountSetting(StockUnitMapping stockUnitMapping)
        {
            // Sends a one-entry list for this unit, carrying the benchmark rate and equity from
            // the mapping's base account setting and an empty account-binding list.
            List<NativeStrategyAccountSetting> listAccounntSetting = new List<NativeStrategyAccountSetting>();

            CTradeUnitBaseAccountSetting baseAccountSetting = stockUnitMapping.ReadBaseAccountSetting();
            NativeStrategyAccountSetting setting = new NativeStrategyAccountSetting();
            listAccounntSetting.Add(setting);

            setting.id = stockUnitMapping.ID;

            NativeAccountSetting nativeAccountSetting = new NativeAccountSetting();
            setting.accountSetting = nativeAccountSetting;
            nativeAccountSetting.benchAccRate = new NativeBenchMarkAccRate() { rate = baseAccountSetting.Rate, equity = baseAccountSetting.Equity };
            nativeAccountSetting.tradeAccBindingInfos = new List<NativeTradeAccountBindingInfo>();

            return m_Native.SetAccountSetting(listAccounntSetting);
        }

        /// <summary>
        /// 图层 -- 当前版本
        /// </summary>
        private NativeError AppendTradeGoodsItems(StockUnitMapping stockUnitMapping)
        {
            List<NativeTradeUnitBreedSetting> goodsSettingList = new List<NativeTradeUnitBreedSetting>();

            // Clears the mapping's formula children before the layers are first built;
            // CoverTradeGoodsItems does not.
            stockUnitMapping.ClearFormularChilds();

            // Only goods whose setting source is User become layers, and the order of this list
            // decides which layer ID each entry gets.
            List<StockGoodsModel> listGoodsModel = stockUnitMapping.CreateGoodsSettingList()
                                                    .Where((c) =>
                                                    {
                                                        return c.GoodsSetting.Source == eTradeGoodsSource.User;
                                                    })
                                                    .ToList();

            NativeError nativeError = new NativeError();

            foreach (var child in listGoodsModel)
            {
                GoodsSettingModel goodsSetting = child.GoodsSetting;

                // All seven flags are set on every layer; the matching settings are filled in
                // below.
                NativeTradeUnitBreedSetting nativeSetting = new NativeTradeUnitBreedSetting();
                nativeSetting.isSettingPeriod = true;
                nativeSetting.isSettingRange = true;
                nativeSetting.isDeviation_mapping = true;
                nativeSetting.isEntrustment_deviation = true;
                nativeSetting.isTradeRate = true;
                nativeSetting.isTradeCommission = true;
                nativeSetting.isTradeSlipPoint = true;

                // The data range is converted together with the K-chart data setting.
                nativeSetting.dataRange = goodsSetting.DataRangeSetting.DataRange.ConverToNative(goodsSetting.KChartGoodsDataSetting, true, true);
                nativeSetting.tradeSetting = goodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
                nativeSetting.deviationMapping = goodsSetting.MappingSetting.ConvertToNative();
                nativeSetting.entrustmentDeviation = goodsSetting.DelegateSetting.ConvertToNative();

                goodsSettingList.Add(nativeSetting);
            }

            int count = goodsSettingList.Count;

            Logger.Info($"策略雷达单元:{stockUnitMapping.ID}, 有{count}图层");

            List<int> outLayerIDs = new List<int>(count);
            // Asks the native set for count layer IDs for this unit. They are applied only if the
            // call succeeds and returns at least count IDs; otherwise the LayerIDs stay as they
            // were and the assignment result is returned.
            nativeError = m_Native.AssignmentCodeSeq(stockUnitMapping.ID, count, outLayerIDs);
            if (nativeError.no == NativeErrCode.EN_OK && outLayerIDs.Count >= count)
            {
                int i = 0;
                foreach (var child in listGoodsModel)
                {
                    // Layer IDs are handed out by position: with IDs 7 and 8, the first user goods
                    // entry gets 7 and the second gets 8.
                    child.LayerID = outLayerIDs[i];
                    i++;
                }
                // The same ID list is passed with the settings, so settings[i] is inserted under
                // outLayerIDs[i].
                nativeError = m_Native.InsertInstrument(stockUnitMapping.ID, goodsSettingList, outLayerIDs);
                if (nativeError.no != NativeErrCode.EN_OK)
                {
                    // If insertion fails, every goods entry is set back to LayerID -1, so none
                    // points at a layer that was not created.
                    foreach (var child in listGoodsModel)
                    {
                        child.LayerID = -1;
                    }
                }
            }
            return nativeError;
        }

        /// <summary>
        /// 覆盖（逻辑组切换） -- 图层
        /// </summary>
        private NativeError CoverTradeGoodsItems(StockUnitMapping stockUnitMapping)
        {
            // Used when switching logical groups on a running unit. It builds the layers the same
            // way as AppendTradeGoodsItems, but deletes the existing instruments first and keeps
            // the formula children.
            List<NativeTradeUnitBreedSetting> goodsSettingList = new List<NativeTradeUnitBreedSetting>();

            List<StockGoodsModel> listGoodsModel = stockUnitMapping.CreateGoodsSettingList()
                                                    .Where((c) =>
                                                    {
                                                        return c.GoodsSetting.Source == eTradeGoodsSource.User;
                                                    })
                                                    .ToList();

            NativeError nativeError = new NativeError();

            foreach (var child in listGoodsModel)
            {
                GoodsSettingModel goodsSetting = child.GoodsSetting;

                NativeTradeUnitBreedSetting nativeSetting = new NativeTradeUnitBreedSetting();
                nativeSetting.isSettingPeriod = true;
                nativeSetting.isSettingRange = true;
                nativeSetting.isDeviation_mapping = true;
                nativeSetting.isEntrustment_deviation = true;
                nativeSetting.isTradeRate = true;
                nativeSetting.isTradeCommission = true;
                nativeSetting.isTradeSlipPoint = true;

                nativeSetting.dataRange = goodsSetting.DataRangeSetting.DataRange.ConverToNative(goodsSetting.KChartGoodsDataSetting, true, true);
                nativeSetting.tradeSetting = goodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
                nativeSetting.deviationMapping = goodsSetting.MappingSetting.ConvertToNative();
                nativeSetting.entrustmentDeviation = goodsSetting.DelegateSetting.ConvertToNative();

                goodsSettingList.Add(nativeSetting);
            }

            // All instruments are removed before new layer IDs are requested; the result of this
            // call is not checked.
            m_Native.DeleteAllInstrument(stockUnitMapping.ID);

            int count = goodsSettingList.Count;
            List<int> outLayerIDs = new List<int>(count);
            // Follows the same rules as AppendTradeGoodsItems: IDs are applied by position only on
            // success with enough IDs, and reset to -1 if insertion fails.
            nativeError = m_Native.AssignmentCodeSeq(stockUnitMapping.ID, count, outLayerIDs);
            if (nativeError.no == NativeErrCode.EN_OK && outLayerIDs.Count >= count)
            {
                int i = 0;
                foreach (var child in listGoodsModel)
                {
                    child.LayerID = outLayerIDs[i];
                    i++;
                }
                nativeError = m_Native.InsertInstrument(stockUnitMapping.ID, goodsSettingList, outLayerIDs);
                if (nativeError.no != NativeErrCode.EN_OK)
                {
                    foreach (var child in listGoodsModel)
                    {
                        child.LayerID = -1;
                    }
                }
            }
            return nativeError;
        }

        /// <summary>
        /// 分组
        /// </summary>
        private NativeError AppendTradeFormulaItems(StockUnitMapping stockUnitMapping)
        {
            // Moves the mapping to its next logical formula. Null means no group is left, and
            // EN_NOT_EXIST is returned without touching the native unit.
            StockLogicalFormular logicalformular = stockUnitMapping.NextLogicalFormular();
            if (logicalformular == null)
                return new NativeError() { no = NativeErrCode.EN_NOT_EXIST, note = "没有可执行的策略分组" };

            List<CTacticSetting> tacticsList = logicalformular.listTactics;
            List<NativeStrategyInfo> listInfo = new List<NativeStrategyInfo>();

            //遍历策略列表
            foreach (CTacticSetting tactics in tacticsList)
            {
                // Each tactic becomes one native strategy entry, with its parameters converted one
                // by one in listed order.
                List<NativeStrategyParam> infoItems = new List<torsafen.NativeStrategyParam>();
                //遍历参数列表
                foreach (CTacticsParameter p in tactics.Parameters)
                {
                    infoItems.Add(p.ConvertToDPR());
                }
                // The formula DLL path of each tactic is looked up through the tactic manager
                // service.
                listInfo.Add(new NativeStrategyInfo() { name = tactics.Master.Code, author = tactics.Master.Author, dllPath = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetFormulaDllPath(tactics.Master), @params = infoItems, nMaxBarBack = tactics.Master.MaxBarBack });
            }
            // All of the group's strategies are inserted for this unit in one call.
            return m_Native.InsertStrategy(stockUnitMapping.ID, listInfo);
        }


        #region  释放资源

        protected virtual void Dispose(bool disposing)
        {
            // Set before the disposed check, so CheckAndRunNextLogicalGroup stops moving on to
            // further groups even after a repeat call.
            disposingValue = true;
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The native set is disposed before the handlers are detached from
                    // stockUnitSpi.
                    Logger.Info("ScreenGoodsService.Dispose Start....");

                    m_Native.Dispose();

                    Logger.Info("ScreenGoodsService.Dispose End....");

                    // Afterwards every delegate slot is null and stockUnitSpi is cleared, so the
                    // instance cannot process callbacks again.
                    stockUnitSpi.ActionItemQuoteUpdate -= StockUnitSpi_ActionItemQuoteUpdate;
                    stockUnitSpi.ExecuteComplete -= StockUnitSpi_ExecuteComplete;
                    stockUnitSpi.ActionLayerUpdate = null;
                    stockUnitSpi.ActionDataUpdate = null;
                    stockUnitSpi.ActionStatusUpdate = null;

                    ActionQuoteUpdateNotify = null;
                    stockUnitSpi = null;
                    ActionLayerUpdate = null;
                    ActionDataUpdate = null;
                    ActionStatusUpdate = null;
                }
                disposedValue = true;
            }
        }

        //释放
        public void Dispose()
        {
            // Runs only the managed-disposal path; the class declares no finalizer.
            Dispose(true);
        }

        #endregion


        #endregion
    }
}
