/*
 * Wraps one native trade solution object and serializes changes to it. Most public methods build
 * an action bound to that solution and push it onto a concurrent queue. A single background task,
 * created on demand, dequeues and runs those actions in order, then ends after about a second with
 * no work. Some query and insert methods call the native solution directly on the caller's thread
 * instead, so they are not ordered with the queued actions. Status events and layer K-line pushes
 * go through the Spi object, which the constructor registers as the solution's observer, and
 * Dispose stops the worker before disposing both.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.KChart.Services
{
    [System.ComponentModel.Composition.Export(typeof(ITradeSolutionService))]
    [System.ComponentModel.Composition.PartCreationPolicy(
        System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class CTradeSolutionService : ITradeSolutionService, IDisposable
    {
        /// <summary>
        /// Set by Dispose. Every worker loop checks it before dequeuing, so an action already
        /// running finishes but no further one is taken.
        /// </summary>
        bool cancel = false;
        /// <summary>
        /// Observer registered with TradeSolution; event subscriptions, RefID and layer K-line
        /// pushes are forwarded to it.
        /// </summary>
        readonly CTradeSolutionSpi m_Spi;
        /// <summary>
        /// The current worker task; each CreateServiceTask call replaces it, and Dispose waits on
        /// it.
        /// </summary>
        Task serviceTask;
        /// <summary>
        /// Last values given to the two setters below; both setters call SetModuleMode, so the
        /// native mode reflects whichever one was set last.
        /// </summary>
        private NativeImportSetting moduleImportSetting;
        private int moduleMode;
        private bool disposedValue;
        /// <summary>
        /// Guards workerRunning and the decision to start a worker, so Push and TryFinishWorker
        /// cannot both conclude that no worker is needed.
        /// </summary>
        private readonly object pushLock = new object();
        /// <summary>
        /// True from the moment Push starts a worker until that worker finds the queue empty inside
        /// TryFinishWorker.
        /// </summary>
        private bool workerRunning;


        /// <summary>
        /// Subscriptions go straight to the Spi's event, so handlers are raised by the Spi, not by
        /// this class.
        /// </summary>
        public event EventHandler<NativeAutoTradeStatus> AutoStrategyTradeStatusOccured
        {
            add
            {
                m_Spi.AutoStrategyTradeStatusOccured += value;

            }
            remove
            {
                m_Spi.AutoStrategyTradeStatusOccured -= value;
            }
        }


        /// <summary>
        /// Taken from the native solution's ID in the constructor; -1 only before that assignment.
        /// </summary>
        public int SolutionID { get; private set; }= -1;


        /// <summary>
        /// Pending actions in FIFO order; Dispose sets this to null.
        /// </summary>
        ConcurrentQueue<BriviVik.Modules.KChart.Services.ITradeSolutionAction> actionQueue 
            = new ConcurrentQueue<BriviVik.Modules.KChart.Services.ITradeSolutionAction>();

        /// <summary>
        /// The Spi needs the solution, and registering it as observer lets native callbacks reach
        /// event subscribers. The layer display delegate starts out returning true for every layer.
        /// </summary>
        public CTradeSolutionService()
        {
            TradeSolution = new CNativeTradeSolution();
            SolutionID = TradeSolution.ID();
            m_Spi = new CTradeSolutionSpi(TradeSolution);
            TradeSolution.RegObserver(m_Spi);
            FuncReadLayerDisplayMode = (layerid) => { return true; };
        }




        /// <summary>
        /// The action is enqueued before the lock is taken. If a worker is deciding to stop in
        /// TryFinishWorker, either it sees this item and keeps running, or it has already cleared
        /// workerRunning and a new task starts here. The IsCompleted test also starts new work when
        /// a previous task ended without clearing workerRunning, for example after an action threw.
        /// </summary>
        private void Push(ITradeSolutionAction tradeSolutionAction)
        {
            actionQueue.Enqueue(tradeSolutionAction);
            lock (pushLock)
            {
                if (!workerRunning || serviceTask == null || serviceTask.IsCompleted)
                {
                    workerRunning = true;
                    CreateServiceTask();
                }
            }
        }

        /// <summary>
        /// Called by the worker after three idle rounds. Returns false to keep it alive while items
        /// remain; otherwise it marks the worker stopped under the same lock Push uses.
        /// </summary>
        private bool TryFinishWorker()
        {
            lock (pushLock)
            {
                // Copied to a local because Dispose may set the field to null; a null queue counts
                // as empty and lets the worker stop.
                var queue = actionQueue;
                if (queue != null && !queue.IsEmpty) return false;
                workerRunning = false;
                return true;
            }
        }

        private void CreateServiceTask()
        {
            serviceTask = Task.Run(() =>
            {
                // Counts consecutive rounds in which no action ran; every executed action resets
                // it to 0.
                int timeOut = 0;
                // TryFinishWorker is consulted only once timeOut reaches 3. With an empty queue,
                // rounds one, two and three end with timeOut at 1, 2 and 3, each after a 300 ms
                // sleep. The check then passes and the task ends after about 0.9 s idle.
                while (!cancel && (timeOut < 3 || !TryFinishWorker()))
                {
                    while (!cancel)
                    {
                        ITradeSolutionAction tradeSolutionAction;
                        if (!actionQueue.TryDequeue(out tradeSolutionAction))
                        {
                            break;
                        }
                        tradeSolutionAction.Do();
                        timeOut = 0;
                    }
                    timeOut++;
                    // Wait 0.3s
                    Thread.Sleep(300);

                    // Actions that arrived during the sleep run here and reset timeOut before the
                    // loop condition is evaluated, so work queued during the third idle round
                    // still keeps the worker alive.
                    while (!cancel)
                    {
                        ITradeSolutionAction tradeSolutionAction;
                        if (!actionQueue.TryDequeue(out tradeSolutionAction))
                        {
                            break;
                        }
                        tradeSolutionAction.Do();
                        timeOut = 0;
                    }
                }

            });
        }

        #region 公共接口



        public ITradeSolutionSpi Spi
        {
            get
            {
                return m_Spi;
            }
        }

        /// <summary>
        /// Created once in the constructor; every queued action and direct call below operates on
        /// this instance.
        /// </summary>
        public CNativeTradeSolution TradeSolution { get; }

        /// <summary>
        /// 编码服务导入模式（用于导入加密等级控制）
        /// </summary>
        public NativeImportSetting ModuleImportSetting
        {
            get => moduleImportSetting;
            set
            {
                moduleImportSetting = value;
                // Maps the import setting to a module mode through GetSuperModuleMode and applies
                // it, replacing any mode set through ModuleMode.
                TradeSolution.SetModuleMode(Model.ModuleItem.GetSuperModuleMode(value));
            }
        }
        /// <summary>
        /// 多个服务模式的或运算
        /// </summary>
        public int ModuleMode
        {
            get => moduleMode;
            set
            {
                moduleMode = value;
                // The combined int is cast straight to the native enum; the getter returns the
                // stored int, not a value read back from native.
                TradeSolution.SetModuleMode((torsafen.NativeModuleMode)moduleMode);
            }
        }

        public string RefID
        {
            // Held by the Spi rather than by this class.
            get { return m_Spi.RefID; }
            set { m_Spi.RefID = value; }
        }


        /// <summary>
        /// Like the other Push-based methods, this returns immediately; the callbacks are handed to
        /// the action, which runs later on the worker task.
        /// </summary>
        public void ChangeInstrument(int layerid, DataRangeSetting goods, KChartGoodsDataSetting dataSetting, 
            Action actionAfterSuceessful, Action actionAfterFailure)
        {
            ChangeInstrumentAction tradeSolutionAction =
                new ChangeInstrumentAction(TradeSolution, layerid, goods, dataSetting, actionAfterSuceessful, actionAfterFailure);
            Push(tradeSolutionAction);
        }

        public void ChangeFormerRights(List<TradeGoodsModel> listTradeGoods)
        {
            ChangeFormerRightsAction tradeSolutionAction = 
                new ChangeFormerRightsAction(TradeSolution, listTradeGoods);
            Push(tradeSolutionAction);
        }

        public void SetAlgoSetting(List<TradeGoodsModel> lsGoodsModels)
        {
            SetAlgoSettingAction tradeSolutionAction = new SetAlgoSettingAction(TradeSolution, lsGoodsModels);
            Push(tradeSolutionAction);
        }

        public void SetAutoStatu(bool bAuto, bool bManual)
        {
            SetAutoStatuAction tradeSolutionAction = new SetAutoStatuAction(TradeSolution, bAuto, bManual);
            Push(tradeSolutionAction);
        }

        public void SetIgnoreSingle(CProgramTradeIgnoreSetting setting)
        {
            SetIgnoreSingleAction tradeSolutionAction = new SetIgnoreSingleAction(TradeSolution, setting);
            Push(tradeSolutionAction);
        }

        public void SetLayerMapping(List<TradeGoodsModel> lsGoodsModels)
        {
            SetLayerMappingAction tradeSolutionAction = new SetLayerMappingAction(TradeSolution, lsGoodsModels);
            Push(tradeSolutionAction);
        }

        public void SetDelegateSetting(List<TradeGoodsModel> lsGoodsModels)
        {
            SetDelegateAction tradeSolutionAction =
                new SetDelegateAction(TradeSolution, lsGoodsModels);
            Push(tradeSolutionAction);
        }

        public void SetOrderConfirm(bool bShouldConfirm)
        {
            SetOrderConfirmAction tradeSolutionAction = new SetOrderConfirmAction(TradeSolution, bShouldConfirm);
            Push(tradeSolutionAction);
        }

        public void SetStrategyShowDialog(bool bShowDialog)
        {
            SetStrategyShowDialogAction tradeSolutionAction
                = new SetStrategyShowDialogAction(TradeSolution, bShowDialog);
            Push(tradeSolutionAction);
        }

        public void SetTradeAccountBinding(List<CTradeUnitAccountBinding> lsGoodsModels)
        {
            SetTradeAccountBindingAction tradeSolutionAction = new SetTradeAccountBindingAction(TradeSolution, lsGoodsModels);
            Push(tradeSolutionAction);
        }

        public void DeleteInstrument(int layerId, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            // Layer 0 is ignored and nothing is queued, so neither callback is invoked.
            if (layerId == 0) return;
            DeleteInstrumentAction tradeSolutionAction =
                new DeleteInstrumentAction(TradeSolution, layerId, actionAfterSuceessful, actionAfterFailure);
            Push(tradeSolutionAction);


        }

        public void ClearInstrument(Action actionAfterSuceessful, Action actionAfterFailure)
        {
            ClearInstrumentListAction tradeSolutionAction =
                new ClearInstrumentListAction(TradeSolution, actionAfterSuceessful, actionAfterFailure);
            Push(tradeSolutionAction);
        }

        public void ClearChildInstrument(List<int> listLayerId, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            DeleteInstrumentListAction tradeSolutionAction =
                new DeleteInstrumentListAction(TradeSolution, listLayerId, actionAfterSuceessful, actionAfterFailure);
            Push(tradeSolutionAction);
        }
        public void ChangeInstrumentTradeSetting(int layerid,    GoodsTradeSetting tradeSetting,
                                                 Action actionAfterSuceessful, Action actionAfterFailure)
        {
            ChangeInstrumentTradeSettingAction tradeSolutionAction =
                new ChangeInstrumentTradeSettingAction(TradeSolution, layerid, tradeSetting, actionAfterSuceessful, actionAfterFailure);
            Push(tradeSolutionAction);
        }

        public void DeleteStrategy(string name, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            DeleteStrategyListAction tradeSolutionAction = 
                new DeleteStrategyListAction(TradeSolution, name, actionAfterSuceessful, actionAfterFailure);
            Push(tradeSolutionAction);
        }

        public void ClearStrategyes(Action actionAfterSuceessful, Action actionAfterFailure)
        {
            ClearStrategyListAction tradeSolutionAction = 
                new ClearStrategyListAction(TradeSolution, actionAfterSuceessful, actionAfterFailure);
            Push(tradeSolutionAction);
        }

        /// <summary>
        /// Synchronous: asks the native solution to assign one sequence code into the list and
        /// returns it, or -1 when the list comes back null or empty.
        /// </summary>
        public int GetNewLayerIndex()
        {
            List<int> indexList = new List<int>(1);
            TradeSolution.AssignmentCodeSeq(1, ref indexList);
            int layerIndex = -1;
            if (indexList != null && indexList.Count > 0)
            {
                layerIndex = indexList[0];
            }
            return layerIndex;
        }


        public Dictionary<string, Dictionary<string, List<string>>> GetEventSub()
        {
            // Synchronous. Returns null when no status has been received yet or the last load
            // status is finish, destroy or error; only otherwise is the native subscription map
            // fetched.
            NativeAutoTradeStatus nativeAutoTradeStatus = this.m_Spi.GetLastTradeStatus();
            if(nativeAutoTradeStatus == null || nativeAutoTradeStatus.loadStatus == NativeLoadStatus.LS_FLAG_FINISH
                || nativeAutoTradeStatus.loadStatus == NativeLoadStatus.LS_FLAG_DESTORY || nativeAutoTradeStatus.loadStatus == NativeLoadStatus.LS_FLAG_ERROR)
            {
                return null;
            }

            return TradeSolution.GetEventSub();
        }

        public List<string> GetCreateSources()
        {
            string[] createSource = null;
            TradeSolution.getCreateSource(ref createSource);
            // A null array from native yields an empty list, so callers never receive null.
            if (createSource != null)
                return createSource.ToList();
            else
                return new List<string>();
        }

        public void InsertChildInstrument(TradeGoodsModel tradeGoodsModel, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            // Wraps the single model in a one-item list and queues the same batch insert as the
            // list overload.
            InsertChildInstrument(new List<TradeGoodsModel>() { tradeGoodsModel });
        }

        public void InsertChildInstrument(List<TradeGoodsModel> listTradeGoodsModel)
        {
            BatchInsertInstrumentAction batchInsertInstrumentAction =
                new BatchInsertInstrumentAction(TradeSolution, listTradeGoodsModel);
            Push(batchInsertInstrumentAction);
        }

        public NativeError InsertMasterInstrument(DataRangeSetting goods, KChartGoodsDataSetting dataSetting, GoodsTradeSetting goodstradesetting, int nLayerIndex)
        {
            // Runs on the caller's thread, bypassing the queue, and returns the native error
            // result. The data range is converted with dataSetting before insertion at
            // nLayerIndex.
            CyvaNix.Log.Logger.Info(string.Format("InsertMasterInstrument:{0}({1})", nLayerIndex, goods.DataRange.GoodsKey.Desc));

            return TradeSolution.InsertInstrument(goods.DataRange.ConverToNative(dataSetting, false, true), goodstradesetting.ConvertToNativeInstrumentTradeSetting(), nLayerIndex);
        }

        public void SwitchInstrument(int layerId, DataRangeSetting datarange, KChartGoodsDataSetting dataSetting,
                                 GoodsTradeSetting goodstradesetting, GoodsDelegateSetting goodsDelegateSetting,
                                 Action actionAfterSuceessful, Action actionAfterFailure)
        {
            SwitchInstrumentAction tradeSolutionAction 
                = new SwitchInstrumentAction(TradeSolution, layerId, datarange, dataSetting, goodstradesetting, 
                goodsDelegateSetting, actionAfterSuceessful, actionAfterFailure);           
            Push(tradeSolutionAction);
        }

        public void InsertStrategyes(List<CTacticSetting> lsTactics, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            // An empty list queues nothing, so neither callback runs.
            if (lsTactics.Count == 0) return;
            InsertStrategyListAction tradeSolutionAction = 
                new InsertStrategyListAction(TradeSolution, lsTactics, actionAfterSuceessful, actionAfterFailure);
            Push(tradeSolutionAction);
        }
        

        public bool SetStrategyParams(CTacticSetting tacticsetting)
        {
            // Synchronous: converts each parameter to its native form and applies them to the
            // strategy identified by the master code, returning the native result.
            List<NativeStrategyParam> nativeStrategyParams = new List<NativeStrategyParam>();
            foreach (CTacticsParameter tacticsParameter in tacticsetting.Parameters)
            {
                nativeStrategyParams.Add(tacticsParameter.ConvertToDPR());
            }
            return TradeSolution.SetStrategyParams(tacticsetting.Master.Code, nativeStrategyParams);

        }

        public void RefreshChart(int layerId, NativeRefreshRange range)
        {
            RefreshChartAction tradeSolutionAction = new RefreshChartAction(TradeSolution, layerId, range);
            Push(tradeSolutionAction);
        }

        public void ReRunStrategy()
        {
            ReRunStrategyAction tradeSolutionAction =
                new ReRunStrategyAction(TradeSolution);
            Push(tradeSolutionAction);
        }

        /// <summary>
        /// 副图K线数据刷新接口
        /// </summary>
        /// <param name="layerid"></param>
        public void RefreshLayerKLineData(int layerid)
        {
            List<NativeKLineData> layerData = new List<NativeKLineData>();
            // If the native read fails nothing is pushed; on success the data goes to the Spi,
            // keyed by the layer id cast to ulong.
            if (!TradeSolution.GetLayerData(layerid, ref layerData))
            {
                return;
            }
            Spi.PushLayerKlineData((ulong)layerid, layerData);
        }

        /// <summary>
        /// 读取副图K线数据
        /// </summary>
        /// <param name="layerid"></param>
        /// <returns></returns>
        public List<NativeKLineData> ReadLayerKLineData(int layerid)
        {
            List<NativeKLineData> layerData = new List<NativeKLineData>();
            // The success flag is ignored; the list handed in starts empty.
            TradeSolution.GetLayerData(layerid, ref layerData);
            return layerData;
        }

        public NativeStrategyPrintData ReadStrategyPrintData(int layerId)
        {
            NativeStrategyPrintData strategyPrintData = new NativeStrategyPrintData();
            // Same pattern: the native call fills a new instance and its result flag is discarded.
            TradeSolution.GetStrategyPrintData(layerId, ref strategyPrintData);
            return strategyPrintData;
        }

        public void SetChartTradeSetting(CTacticTradeSetting tactictradesetting)
        {
            SetChartTradeSettingAction tradeSolutionAction = new SetChartTradeSettingAction(TradeSolution, tactictradesetting);
            Push(tradeSolutionAction);
        }

        public void PauseStrategy()
        {
            PauseStrategyAction tradeSolutionAction = new PauseStrategyAction(TradeSolution);
            Push(tradeSolutionAction);
        }

        public void StartStrategy()
        {
            // Logs when the action is queued, not when it runs.
            CyvaNix.Log.Logger.Info($"CTradeSolutionService.{nameof(StartStrategy)}  Push....SolutionID:{SolutionID}");
            StartStrategyAction tradeSolutionAction = new StartStrategyAction(TradeSolution);
            Push(tradeSolutionAction);
        }

        #endregion

        #region 实现接口所需实现的方法

        /// <summary>
        /// Starts as a delegate returning true for any layer; Dispose clears it.
        /// </summary>
        public Func<int, bool> FuncReadLayerDisplayMode
        {
            get;
            set;
        }

        public void RemoveAllIntrument()
        {
            // Synchronous; a false result is only logged.
            if (!TradeSolution.RemoveAllInstrument())
                CyvaNix.Log.Logger.Info($"CTradeSolutionService.RemoveAllIntrument Is Error");
        }
        #endregion

                #region IDispose

        /// <summary>
        /// Every first call sets cancel, and a second call does nothing. On an explicit Dispose the
        /// queue is dropped and the worker is waited on. That wait lasts at most for an action
        /// already in flight plus one 300 ms sleep. Then the native solution is disposed before the
        /// Spi. A finalizer call only sets cancel.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                cancel = true;
                if (disposing)
                {
                    this.actionQueue = null;
                    if (serviceTask != null && !serviceTask.IsCompleted)
                    {
                        serviceTask.Wait();
                    }
                    serviceTask = null;
                    TradeSolution?.Dispose();
                    m_Spi?.Dispose();

                    FuncReadLayerDisplayMode = null;
                }


                disposedValue = true;
            }
        }

        ~CTradeSolutionService()
        {
            // 不要更改此代码。将清理代码放入上面的 Dispose(bool disposing)中。
            Dispose(false);
        }

        // 添加此代码以正确实现可处置模式。
        public void Dispose()
        {
            // 不要更改此代码。将清理代码放入上面的 Dispose(bool disposing)中。
            Dispose(true);
            // Dispose(true) has already done the cleanup, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
