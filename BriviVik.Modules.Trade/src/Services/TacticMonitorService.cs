/*
 * Runs strategy-monitor queries on BackgroundWorker threads in three independent variants:
 * standard, mobile and manage. Each has its own current-worker field and completion callback. Each
 * Begin method cancels the previous worker of its kind, stores a new one and hands it a
 * BackGroundWorkerModel. The DoWork pipeline collects loaded trade units, fetches their layer
 * details in parallel, then builds the query result, adds manual positions, quotes and account
 * balances, and finally calls Recount to build the filtered item lists and summaries. A finished
 * worker's result reaches its callback only if that worker is still the stored one and was not
 * cancelled; stale results are dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Quote;
using ZenleTec.Services.Trade;
using torsafen;
using CyvaNix.Common;
using CyvaNix.Log;

namespace ZenleTec.Modules.Trade.Services
{
    // CTacticMonitorService 策略监控服务
    [Export(typeof(ITacticMonitorService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TacticMonitorService : ITacticMonitorService
    {
        /// <summary>
        /// Key and description of the virtual account entry in DTAccountArgs. InitQueryResult
        /// inserts it, and CalcVirtualPositionss and CalcAccountArgs index it directly. Those two
        /// steps therefore must run after InitQueryResult, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private const string ManualPosAccountName = "虚拟账户";

        /// <summary>
        /// Current mobile worker. The mobile completion handler compares its sender against this
        /// field to tell a live result from a superseded or cancelled one.
        /// </summary>
        private BackgroundWorker m_mobileworker;
        /// <summary>
        /// Current standard worker, used the same way by Worker_RunWorkerCompleted. EndCalculate
        /// clears it, which makes any result still in flight stale.
        /// </summary>
        private BackgroundWorker m_worker;

        public TacticMonitorService()
        {
        }

        /// <summary>
        /// Receives the standard query result and its error string. When DoWork throws, it is
        /// called with a null result and the exception message instead.
        /// </summary>
        public Action<CTacticMonitorQueryResult, string> CompleteAction { get; set; }

        public void BeginCalculate(TacticMonitorModel model)
        {
            // 结束当前
            EndCalculate();

            // 启动
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            // Worker_DoWork is shared with the mobile path. The two paths differ only in their
            // completion handlers and in this worker having a ProgressChanged handler.
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            // Stored before RunWorkerAsync so that the completion handler, which may fire quickly,
            // already sees this worker as current.
            m_worker = worker;

            // This text shows until the first ProgressChanged report replaces it. The completion
            // handler clears it afterwards.
            model.LoadStatusDesc = "开始查询...";

            // 注册交易单元
            worker.RunWorkerAsync(new BackGroundWorkerModel(model, ServiceLocator.Current.GetInstance<IModuleService>().GetDTTradeUnitServices()));
        }

        /// <summary>
        /// Cancellation is cooperative: DoWork only checks CancellationPending between stages.
        /// Nulling the field here makes the completion handler discard the result even when DoWork
        /// had already finished all stages.
        /// </summary>
        public void EndCalculate()
        {
            BackgroundWorker worker = m_worker;
            if (worker != null)
            {
                // CancelAsync is legal because WorkerSupportsCancellation was set when the worker
                // was created.
                worker.CancelAsync();
            }
            m_worker = null;
        }

        /// <summary>
        /// Called with the result, the TaskID of the summary model and the error string. It is
        /// invoked only on success; a failed mobile run is logged and not reported.
        /// </summary>
        public Action<CTacticMonitorQueryResult, string, string> MobileCompleteAction { get; set; }

        /// <summary>
        /// Same pipeline as BeginCalculate, but no ProgressChanged handler is attached.
        /// ReportProgress calls from DoWork therefore reach no handler, and the status text stays
        /// at its start value until completion clears it.
        /// </summary>
        public void BeginMobileCalculate(TacticMonitorModel model)
        {
            // 结束当前
            EndMobileCalculate();

            // 启动
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            worker.DoWork += Worker_DoWork;
            // Uses its own completion handler so the mobile callback and m_mobileworker are
            // managed separately from the standard path.
            worker.RunWorkerCompleted += MobileWorker_RunWorkerCompleted;
            m_mobileworker = worker;

            model.LoadStatusDesc = "开始查询...";

            // 注册交易单元
            worker.RunWorkerAsync(new BackGroundWorkerModel(model, ServiceLocator.Current.GetInstance<IModuleService>().GetDTTradeUnitServices()));
        }

        public void EndMobileCalculate()
        {
            // Copied to a local before the null check, as in EndCalculate, then cleared so a
            // result already in flight is treated as stale.
            BackgroundWorker worker = m_mobileworker;
            if (worker != null)
            {
                worker.CancelAsync();
            }
            m_mobileworker = null;
        }

        /// <summary>
        /// Completion for mobile runs. On error it only logs and frees the field, without calling
        /// MobileCompleteAction. On success it calls back only when the sender is still
        /// m_mobileworker and was not cancelled.
        /// </summary>
        void MobileWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            if (e.Error != null)
            {
                Logger.Info("TacticMonitorService.Worker_DoWork ex:" + e.Error.Message);
                // The field is cleared only if it still refers to this worker, so a newer mobile
                // worker started meanwhile is left in place.
                if (worker == m_mobileworker)
                {
                    m_mobileworker = null;
                }
                return;
            }
            // DoWork assigns e.Result before doing any work, so the model is available here even
            // after an early return on cancellation.
            BackGroundWorkerModel model = e.Result as BackGroundWorkerModel;

            // 如果已经结束，队列删掉就好；
            if (worker != m_mobileworker || worker.CancellationPending)
            {
                return;
            }
            // Cleared before the callback. If the callback starts a new mobile query, this line
            // has already run and cannot wipe out the new worker.
            m_mobileworker = null;

            if (MobileCompleteAction != null)
            {
                MobileCompleteAction(model.QueryResult, model.SummaryModel.TaskID, model.StrError);
            }
            // Resets the status text only after the callback has run.
            model.SummaryModel.LoadStatusDesc = string.Empty;
        }

        /// <summary>
        /// Current manage worker; its completion handler checks staleness against it, like the
        /// other two fields.
        /// </summary>
        private BackgroundWorker m_manageworker;
        /// <summary>
        /// Called with the result, the TaskID of the summary model and the error string after a
        /// manage run that was neither cancelled nor superseded.
        /// </summary>
        public Action<CTacticMonitorQueryResult, string, string> ManageCompleteAction { get; set; }

        /// <summary>
        /// Unlike the other two paths, the caller supplies the exact unit/service pairs to compute
        /// instead of having them looked up through IModuleService. No ProgressChanged handler is
        /// attached.
        /// </summary>
        public void BeginManageCalculate(TacticMonitorModel model, List<Tuple<TradeTreeUnitModel, IProgramTradeService>> calcTradeUnitList)
        {
            // 结束当前
            EndManageCalculate();

            // 启动
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            // ManageWorker_DoWork reads CalcTradeUnitLis from the model instead of DtModules.
            worker.DoWork += ManageWorker_DoWork;
            worker.RunWorkerCompleted += ManageWorker_RunWorkerCompleted;
            m_manageworker = worker;

            model.LoadStatusDesc = "开始查询...";

            // 注册交易单元
            worker.RunWorkerAsync(new BackGroundWorkerModel(model, calcTradeUnitList));
        }

        /// <summary>
        /// Same cancel-and-forget pattern as EndCalculate, applied to the manage worker.
        /// </summary>
        public void EndManageCalculate()
        {
            BackgroundWorker worker = m_manageworker;
            if (worker != null)
            {
                worker.CancelAsync();
            }
            m_manageworker = null;
        }


        /// <summary>
        /// Same stages as Worker_DoWork, except the units come from the caller's list. Each stage
        /// is followed by a CancellationPending check, so cancellation stops the pipeline at the
        /// next stage boundary and leaves the model partly filled.
        /// </summary>
        void ManageWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            BackGroundWorkerModel model = e.Argument as BackGroundWorkerModel;
            // Set first so every early return still hands the model to the completion handler.
            e.Result = model;

            // 需要计算重构的交易单元
            Dictionary<TradeTreeUnitModel, CalLayerModel> dtUnitLayers = new Dictionary<TradeTreeUnitModel, CalLayerModel>();

            QueryLayerModel queryLayerModel = new QueryLayerModel();
            // 在这里遍历所有交易单元
            foreach (var calTradeUnitModel in model.CalcTradeUnitLis)
            {
                TradeTreeUnitModel tradeUnitModel = calTradeUnitModel.Item1;

                // Only units whose data object exists and is loaded, and whose status is loaded,
                // take part; the rest are skipped silently.
                if (tradeUnitModel.DataObject != null && tradeUnitModel.DataObject.Loaded && tradeUnitModel.IsStatuLoaded)
                {
                    // The goods count of a unit is its layer count. It weights that unit's share
                    // of the progress percentage in GetUnitLayerDetailDatas.
                    int nlayer = tradeUnitModel.DataObject.Goods.Count;
                    if (nlayer >= 1)
                    {
                        queryLayerModel.AllLayerCount += nlayer;
                        // Units with no goods are left out entirely. Dictionary.Add throws if the
                        // same unit appears twice in the list; the exception ends DoWork with an
                        // error.
                        dtUnitLayers.Add(tradeUnitModel, new CalLayerModel(calTradeUnitModel.Item2, nlayer));
                    }
                }
            }


            // First cancellation check, after the unit scan and before the account read.
            if (worker.CancellationPending)
            {
                return;
            }

            // 读取登录账户，用于账户过滤。
            Dictionary<string, InvestorAccountID> dtAccounts = TradeService.Instance.ReadDTLoginedInvestorAccounts(); //0.04.18

            // Starts the background progress poller before the long fetch. The poller stops only
            // when GetUnitLayerDetailDatas sets QryFinished.
            ReportQryProgress(worker, model, queryLayerModel);

            // 从交易单元中查询数据
            List<CTacticMonitorSummaryItem> lsItems = GetUnitLayerDetailDatas(worker, model, queryLayerModel, dtUnitLayers, dtAccounts);
            if (worker.CancellationPending)
            {
                return;
            }
            // Final report of the clamped progress value, at most 99, once fetching is done. The
            // manage worker has no ProgressChanged handler, so this report reaches no handler.
            worker.ReportProgress(queryLayerModel.QryProgress, model); //0.15-99% 数据获取完成 

            // 查询结果容器，控制账户过滤
            InitQueryResult(model, lsItems);
            if (worker.CancellationPending)
            {
                return;
            }

            // 配套虚拟持仓 //0.16
            CalcVirtualPositionss(worker, model, dtAccounts);
            if (worker.CancellationPending)
            {
                return;
            }

            // 计算品种属性 //0.17
            CalcGoodsArgs(worker, model);
            if (worker.CancellationPending)
            {
                return;
            }

            // 计算账户权益、盈亏  0.18
            CalcAccountArgs(model, dtAccounts);
            if (worker.CancellationPending)
            {
                return;
            }

            // 重构虚拟手工数据 //0.19
            model.QueryResult.CreateManualItems();
            if (worker.CancellationPending)
            {
                return;
            }

            // 更新重构 // 重构父
            Recount(model.SummaryModel, ECurrentQueryLevel.Group, model.QueryResult); 
        }


        /// <summary>
        /// Manage completion. A stale or cancelled worker is dropped; otherwise the field is
        /// cleared before the callback, then the status text is reset.
        /// </summary>
        void ManageWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            BackGroundWorkerModel model = e.Result as BackGroundWorkerModel;

            // 如果已经结束，队列删掉就好；
            if (worker != m_manageworker || worker.CancellationPending)
            {
                return;
            }
            // Cleared before invoking ManageCompleteAction so a query started from inside the
            // callback keeps its worker reference.
            m_manageworker = null;

            if (ManageCompleteAction != null)
            {
                ManageCompleteAction(model.QueryResult, model.SummaryModel.TaskID, model.StrError);
            }
            model.SummaryModel.LoadStatusDesc = string.Empty;
        }


        /// <summary>
        /// Standard completion. On error, CompleteAction gets a null result and the message, but
        /// only if this worker is still current and not cancelled. On success it follows the same
        /// stale check as the other handlers.
        /// </summary>
        void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            if (e.Error != null)
            {
                Logger.Info("TacticMonitorService.Worker_DoWork ex:" + e.Error.Message);
                // A failed worker that was already replaced or cancelled produces only the log
                // line, with no callback.
                if (worker == m_worker && !worker.CancellationPending)
                {
                    m_worker = null;
                    if (CompleteAction != null)
                    {
                        CompleteAction(null, e.Error.Message);
                    }
                }
                return;
            }
            BackGroundWorkerModel model = e.Result as BackGroundWorkerModel;

            // 如果已经结束，队列删掉就好；
            if (worker != m_worker || worker.CancellationPending)
            {
                return;
            }
            // Cleared before the callback for the same reason as in the other completion handlers.
            m_worker = null;

            if (CompleteAction != null)
            {
                CompleteAction(model.QueryResult, model.StrError);
            }
            model.SummaryModel.LoadStatusDesc = string.Empty;
        }

        /// <summary>
        /// BackgroundWorker raises this through the SynchronizationContext captured by
        /// RunWorkerAsync. The status text is therefore written on the thread that started the
        /// query when such a context exists.
        /// </summary>
        void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var model = (e.UserState as BackGroundWorkerModel);
            model.SummaryModel.LoadStatusDesc = string.Format("进度:{0}%", e.ProgressPercentage);
        }


        /// <summary>
        /// DoWork for both the standard and mobile workers. It gathers units from every module
        /// service registered in DtModules, then runs the shared stages, checking for cancellation
        /// after each.
        /// </summary>
        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            BackGroundWorkerModel model = e.Argument as BackGroundWorkerModel;
            // Assigned before any work so early returns still yield the model in e.Result.
            e.Result = model;

            // 需要计算重构的交易单元
            Dictionary<TradeTreeUnitModel, CalLayerModel> dtUnitLayers = new Dictionary<TradeTreeUnitModel, CalLayerModel>();

            QueryLayerModel queryLayerModel = new QueryLayerModel();
            // 在这里遍历所有交易单元
            foreach (KeyValuePair<string, List<object>> tradeUnits in model.DtModules)
            {
                foreach (object commonObj in tradeUnits.Value)
                {
                    // Module objects that are not IProgramTradeService are ignored.
                    IProgramTradeService tradeService = commonObj as IProgramTradeService;
                    if (tradeService != null)
                    {
                        List<TradeTreeUnitModel> lsUnitModels = tradeService.TradeUnits.ToList(); // 遍历时不允许改变列表，先ToList
                        foreach (TradeTreeUnitModel unit in lsUnitModels)
                        {
                            // Same eligibility rule as the manage path: a loaded data object and a
                            // loaded status.
                            if (unit.DataObject != null && unit.DataObject.Loaded && unit.IsStatuLoaded)
                            {
                                int nlayer = unit.DataObject.Goods.Count;
                                if (nlayer >= 1)
                                {
                                    queryLayerModel.AllLayerCount += nlayer;
                                    // If two services expose the same TradeTreeUnitModel, Add
                                    // throws and the run ends with an error.
                                    dtUnitLayers.Add(unit, new CalLayerModel(tradeService, nlayer));
                                }
                            }
                        }
                    }
                }
            }

            // A cancel issued during the unit scan is noticed here, before any query is sent.
            if (worker.CancellationPending)
            {
                return;
            }

            // 读取登录账户，用于账户过滤。
            Dictionary<string, InvestorAccountID> dtAccounts = TradeService.Instance.ReadDTLoginedInvestorAccounts(); //0.04.18

            // The poller task keeps reporting while GetUnitLayerDetailDatas runs on this thread.
            ReportQryProgress(worker, model, queryLayerModel);

            // 从交易单元中查询数据
            List<CTacticMonitorSummaryItem> lsItems = GetUnitLayerDetailDatas(worker, model, queryLayerModel, dtUnitLayers, dtAccounts);
            if (worker.CancellationPending)
            {
                return;
            }
            // Reports the final fetch percentage, which is capped at 99, before the
            // result-building stages.
            worker.ReportProgress(queryLayerModel.QryProgress, model); //0.15-99% 数据获取完成 

            // 查询结果容器，控制账户过滤
            InitQueryResult(model, lsItems);
            if (worker.CancellationPending)
            {
                return;
            }

            // 配套虚拟持仓 //0.16
            CalcVirtualPositionss(worker, model, dtAccounts);
            if (worker.CancellationPending)
            {
                return;
            }

            // 计算品种属性 //0.17
            CalcGoodsArgs(worker, model);
            if (worker.CancellationPending)
            {
                return;
            }

            // 计算账户权益、盈亏  0.18
            CalcAccountArgs(model, dtAccounts);
            if (worker.CancellationPending)
            {
                return;
            }

            // 重构虚拟手工数据 //0.19
            model.QueryResult.CreateManualItems();
            if (worker.CancellationPending)
            {
                return;
            }

            // 更新重构
            Recount(model.SummaryModel, ECurrentQueryLevel.Group, model.QueryResult); // 重构父
        }

        /// <summary>
        /// Starts a task that polls queryLayerModel every 100 ms and calls ReportProgress only when
        /// QryProgress has grown. For example, a jump from 0 to 37 produces a single report of 37.
        /// The loop has no other exit, so the caller must always set QryFinished.
        /// </summary>
        private void ReportQryProgress(BackgroundWorker worker, BackGroundWorkerModel model, QueryLayerModel queryLayerModel)
        {
            Task t = new Task(() =>
            {
                while (!queryLayerModel.QryFinished)
                {
                    if (queryLayerModel.OldQryProgress < queryLayerModel.QryProgress)
                    {
                        queryLayerModel.OldQryProgress = queryLayerModel.QryProgress;
                        worker.ReportProgress(queryLayerModel.QryProgress, model);
                    }
                    Thread.Sleep(100);
                }
            });
            t.Start();
        }

        /// <summary>
        /// 并行获取交易单元层次信息
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="model"></param>
        /// <param name="queryLayerModel"></param>
        /// <param name="dtUnitLayers"></param>
        /// <param name="dtAccounts"></param>
        /// <returns></returns>
        private List<CTacticMonitorSummaryItem> GetUnitLayerDetailDatas(BackgroundWorker worker, BackGroundWorkerModel model, QueryLayerModel queryLayerModel, Dictionary<TradeTreeUnitModel, CalLayerModel> dtUnitLayers, Dictionary<string, InvestorAccountID> dtAccounts)
        {
            // Also serves as the lock object that serialises the merge and progress updates across
            // the parallel iterations.
            List<CTacticMonitorSummaryItem> lsItems = new List<CTacticMonitorSummaryItem>();

            // Captured by the lambda and only changed inside the lock.
            int nCaledLayers = 0;

            try
            {
                // When only logged-in accounts are wanted, the account map is passed to each
                // service as a filter; otherwise null is passed.
                var qryTradeAccounts = model.SummaryModel.IsOnlyloginAccount ? dtAccounts : null;
                // One iteration per eligible unit. The service calls run concurrently outside the
                // lock; only merging their results is serialised.
                Parallel.ForEach(dtUnitLayers, (item) =>
                {
                    var layerDetails = item.Value.iService.GetUnitLayerDetailDatas(item.Key, qryTradeAccounts);

                    lock (lsItems)
                    {
                        foreach (CTacticMonitorSummaryItem single in layerDetails)
                        {
                            lsItems.Add(single);
                        }

                        // Returning here ends only this iteration. Other iterations keep running,
                        // but skip their progress update once cancellation is pending.
                        if (worker.CancellationPending)
                        {
                            return;
                        }

                        nCaledLayers += item.Value.LayerCount;

                        // Percentage of layers done, using integer maths. Example: units with 3
                        // and 7 layers give AllLayerCount 10, so progress becomes 30 and then 100,
                        // which is clamped to 99. An empty map runs no iterations, so a zero
                        // divisor is never reached.
                        queryLayerModel.QryProgress = nCaledLayers * 100 / queryLayerModel.AllLayerCount;
                        if (queryLayerModel.QryProgress > 99)
                        {
                            queryLayerModel.QryProgress = 99;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Parallel.ForEach gathers iteration exceptions into an AggregateException. Its
                // message is logged, and the items merged before the failure are still returned.
                Logger.Info("IProgramTradeService.GetUnitLayerDetailDatas ex:" + ex.Message);
            }

            // Set on both the success and failure paths so the ReportQryProgress loop always ends.
            queryLayerModel.QryFinished = true;

            return lsItems;
        }

        /// <summary>
        /// 查询结果容器，控制账户过滤
        /// </summary>
        /// <param name="model"></param>
        /// <param name="lsItems"></param>
        private void InitQueryResult(BackGroundWorkerModel model, List<CTacticMonitorSummaryItem> lsItems)
        {
            // Replaces any previous result. The trading-day settings of the summary model are
            // copied into the new result.
            model.QueryResult = new CTacticMonitorQueryResult(lsItems);
            model.QueryResult.TradingSummarySetting.SummaryType = model.SummaryModel.TradingDayOption.SummaryType;
            model.QueryResult.TradingSummarySetting.PointedValue = model.SummaryModel.TradingDayOption.PointedValue;

            // 添加虚拟账号
            if (!model.QueryResult.DTAccountArgs.ContainsKey(ManualPosAccountName))
            {
                // Guarantees the virtual account entry that CalcVirtualPositionss and
                // CalcAccountArgs index without checking.
                model.QueryResult.DTAccountArgs.Add(ManualPosAccountName, new CTacticMonitorAccountArg { Desc = ManualPosAccountName, });
            }
        }

        /// <summary>
        /// 重置账户品种手数系数表
        /// </summary>
        /// <param name="arg"></param>
        private void ResetAccountGoodsMuls(CTacticMonitorAccountArg arg)
        {
        }

        /// <summary>
        /// 配套虚拟持仓
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="model"></param>
        /// <param name="dtAccounts"></param>
        private void CalcVirtualPositionss(BackgroundWorker worker, BackGroundWorkerModel model, Dictionary<string, InvestorAccountID> dtAccounts)
        {
            // True when only logged-in accounts should be counted; decides whether dtAccounts
            // filters manual positions.
            bool fliter = model.SummaryModel.IsOnlyloginAccount;

            // Aggregate entry that holds one merged manual position per goods across all accounts.
            CTacticMonitorAccountArg mannualArg = model.QueryResult.DTAccountArgs[ManualPosAccountName];
            List<NativeManualPosition> lsManualPositions = ServiceLocator.Current.GetInstance<IPositionMonitorService>().GetManualPositions();
            foreach (NativeManualPosition manual in lsManualPositions)
            {
                // Checked once per manual position, so a cancel stops the loop part-way through.
                if (worker.CancellationPending)
                {
                    return;
                }

                // 输入账户
                string accountkey = InvestorAccountID.GetNativeAccountKey(manual.tid);
                // With filtering off, every manual position is used; with it on, only those whose
                // account key is among the logged-in accounts.
                if (!fliter || dtAccounts.ContainsKey(accountkey))
                {
                    GoodsKey gkey = new GoodsKey(manual.codeId);

                    // 添加品种
                    if (!model.QueryResult.DTGoodsArgs.ContainsKey(gkey))
                    {
                        string location = string.Empty;
                        // Only the name is kept; the location filled through ref is discarded.
                        string name = GoodsPropertyService.Instance.GetCodeNameByCodeID(gkey, ref location);
                        model.QueryResult.DTGoodsArgs.Add(gkey, new CTacticMonitorGoodsArg { strName = name, });
                    }

                    // 添加账户
                    if (!model.QueryResult.DTAccountArgs.ContainsKey(accountkey))
                    {
                        // Accounts known only through a manual position get an entry here, so
                        // later lookups by this key succeed.
                        model.QueryResult.DTAccountArgs.Add(accountkey, new CTacticMonitorAccountArg { Desc = InvestorAccountID.GetNativeAccountDesc(manual.tid), });
                    }

                    // 单账单品种手数系数:  其他层次透过手数系数反映成交量
                    CTacticMonitorAccountArg accountArg = model.QueryResult.DTAccountArgs[accountkey];
                    if (!accountArg.DtManualPositons.ContainsKey(gkey))
                    {
                        accountArg.DtManualPositons.Add(gkey, new CTacticMonitorManualPosMul(1));
                    }
                    accountArg.DtManualPositons[gkey].PosInfo = manual.posInfo;

                    // 用手数系数重新计算汇总值，与其他层次关联起来 // 0.3439
                    double baseRateMul = accountArg.DtManualPositons[gkey].BaseRateMul;
                    // Long and short are each scaled by BaseRateMul before GetAccountCorrectedRate
                    // turns them into whole values. For example, long 3 with multiplier 2.0 passes
                    // 6.0. Net is always recomputed as corrected long minus corrected short.
                    long corrctlongPos = NormalCommon.GetAccountCorrectedRate(manual.posInfo.longPos * baseRateMul);
                    long correctshortPos = NormalCommon.GetAccountCorrectedRate(manual.posInfo.shortPos * baseRateMul);
                    var mulInfo = new NativeMonitorPosInfo { longPos = corrctlongPos, shortPos = correctshortPos, netPos = corrctlongPos - correctshortPos, };

                    // 虚拟账户总计
                    CTacticMonitorManualPosMul sumManulPos;
                    // Creates the virtual account's per-goods record on first use.
                    if (!mannualArg.DtManualPositons.TryGetValue(gkey, out sumManulPos))
                    {
                        sumManulPos = new CTacticMonitorManualPosMul(1);
                        mannualArg.DtManualPositons[gkey] = sumManulPos;
                    }

                    if (sumManulPos.PosInfo == null)
                    {
                        sumManulPos.PosInfo = mulInfo; // 策略中相同品种手工持仓是互相覆盖的关系而不是累加，所以取一个最大值，以让所有账户都能找到与其匹配的虚拟持仓
                    }
                    else if (Math.Abs(sumManulPos.PosInfo.netPos) < Math.Abs(mulInfo.netPos))
                    {
                        // The larger absolute net wins, and ties keep the earlier one. Example:
                        // accounts with net +4 and −6 for the same goods leave −6 on the virtual
                        // account.
                        sumManulPos.PosInfo = mulInfo;
                    }
                    
                }
            }
        }

        /// <summary>
        /// 计算品种排序属性
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="model"></param>
        private void CalcGoodsArgs(BackgroundWorker worker, BackGroundWorkerModel model)
        {
            // Both buffers are reused across goods and refilled through ref on each iteration.
            NativeDepthMarketData marketData = new NativeDepthMarketData();
            NativeCodeProperty nativeCodeProperty = new NativeCodeProperty();
            foreach (var kv in model.QueryResult.DTGoodsArgs)
            {
                QuoteService.Instance.GetLastMarketData(kv.Key, ref marketData);
                // The change percent is set only when both prices are non-zero, which avoids
                // dividing by zero; otherwise the stored value is left unchanged. Example: last
                // 105 and previous close 100 give 0.05.
                if (!NormalCommon.IsZero(marketData.last) && !NormalCommon.IsZero(marketData.preClosePrice))
                {
                    kv.Value.ChangePercent_C = (marketData.last - marketData.preClosePrice) / marketData.preClosePrice;
                }

                GoodsPropertyService.Instance.GetCodeProperty(kv.Key, ref nativeCodeProperty);
                // Contract value per unit of price: last × contractUnit × bigPointValue. For
                // example, 3500 × 10 × 1 = 35000. It becomes 0 when no last price is available.
                kv.Value.PriceMulti = marketData.last * nativeCodeProperty.contractUnit * nativeCodeProperty.bigPointValue;

                // Checked after each goods, so a cancel leaves the remaining goods without updated
                // values.
                if (worker.CancellationPending)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 计算账户排序属性
        /// </summary>
        /// <param name="model"></param>
        /// <param name="dtAccounts"></param>
        private void CalcAccountArgs(BackGroundWorkerModel model, Dictionary<string, InvestorAccountID> dtAccounts)
        {
            // Used by reference to recognise the virtual account in the loop below.
            CTacticMonitorAccountArg mannualArg = model.QueryResult.DTAccountArgs[ManualPosAccountName];

            foreach (var kv in model.QueryResult.DTAccountArgs)
            {
                ResetAccountGoodsMuls(kv.Value);

                // 跳过虚拟账户，权益、盈亏无意义; 0.39 跳过非登录账户，未处理过滤
                if (mannualArg != kv.Value && dtAccounts.ContainsKey(kv.Key))
                {
                    // 账户当前金额
                    InvestorAccountID account = dtAccounts[kv.Key];
                    // Both values come from the capital data of the account and fall back to 0
                    // when no capital entity exists. Accounts that are not logged in keep whatever
                    // they already hold.
                    kv.Value.DynamicAmount = GetAccountDynamicAmount(account);
                    kv.Value.WinLose = GetAccountWinLose(account);
                }
            }
        }

        /// <summary>
        /// 处理每层次上各个账户的重构功能
        /// </summary>
        /// <param name="model"></param>
        /// <param name="currentLevel"></param>
        /// <param name="queryResult"></param>
        public void Recount(TacticMonitorModel model, ECurrentQueryLevel currentLevel, CTacticMonitorQueryResult queryResult)
        {
            // Also callable with a coarser level after selections change. Each item list is
            // rebuilt only when currentLevel compares at or below that list's level; other lists
            // keep their items and selection flags. Every list is then cleared and refilled from
            // DTGroups, and the four model summaries are rebuilt from the selected items.
            queryResult.SetTradingDayOption(model.TradingDayOption.SummaryType, model.TradingDayOption.PointedValue);
            // Summary items whose TradingDay falls outside this set are ignored in the totals
            // below.
            HashSet<int> tradingDaySet = queryResult.ReadTradingDaySet();

            // 根据不同级别，生成对应的Items，写数据，行为数据；区分级别，是为了更高效；
            // 级别可不服，因为选项的改变可能带来更粗的级别；
            if (currentLevel <= ECurrentQueryLevel.Group)
            {
                List<CTacticMonitorGroup> lsItem = new List<CTacticMonitorGroup>();
                foreach (var kv in queryResult.DTGroups)
                {
                    // Every group gets an item, selected or not, so unselected groups still appear
                    // in the list.
                    lsItem.Add(new CTacticMonitorGroup { Code = kv.Key, IsSelected = model.IsGroupSelect(kv.Key) });
                }
                queryResult.GroupItems = lsItem;
                // Ordered by code so the displayed order does not depend on dictionary order.
                queryResult.GroupItems.Sort((a, b) => { return a.Code.CompareTo(b.Code); });
            }

            if (currentLevel <= ECurrentQueryLevel.Category)
            {
                // 首先筛选
                Dictionary<string, CTacticMonitorCategory> dtCategotySet = new Dictionary<string, CTacticMonitorCategory>();
                foreach (var group in queryResult.DTGroups)
                {
                    // Categories are taken only from selected groups. A category under several
                    // groups yields one item, because only its first occurrence is added.
                    if (model.IsGroupSelect(group.Key))
                    {
                        foreach (var category in group.Value)
                        {
                            if (!dtCategotySet.ContainsKey(category.Key))
                            {
                                dtCategotySet.Add(category.Key, new CTacticMonitorCategory { Code = category.Key, IsSelected = model.IsCategorySelect(category.Key) });
                            }
                        }
                    }
                }
                queryResult.CategoryItems = dtCategotySet.Values.ToList();
                queryResult.CategoryItems.Sort((a, b) => { return a.Code.CompareTo(b.Code); });
            }

            if (currentLevel <= ECurrentQueryLevel.Goods)
            {
                // 首先筛选
                Dictionary<GoodsKey, CTacticMonitorGoods> dtGoodsSet = new Dictionary<GoodsKey, CTacticMonitorGoods>();
                foreach (var group in queryResult.DTGroups)
                {
                    if (model.IsGroupSelect(group.Key))
                    {
                        foreach (var category in group.Value)
                        {
                            // Goods are listed only under categories that are selected, inside
                            // selected groups.
                            if (model.IsCategorySelect(category.Key))
                            {
                                foreach (var goods in category.Value)
                                {
                                    if (!dtGoodsSet.ContainsKey(goods.Key))
                                    {
                                        // Direct indexing: every goods key in DTGroups must have
                                        // an entry in DTGoodsArgs, or this throws.
                                        CTacticMonitorGoodsArg arg = queryResult.DTGoodsArgs[goods.Key];
                                        dtGoodsSet.Add(goods.Key, new CTacticMonitorGoods { GoodsKey = goods.Key, Category = category.Key, Name = arg.strName, ChangePercent_C = arg.ChangePercent_C, IsSelected = model.IsGoodsSelect(goods.Key) });
                                    }
                                }
                            }
                        }
                    }
                }
                queryResult.GoodsItems = dtGoodsSet.Values.ToList();
                queryResult.GoodsItems.Sort((a, b) => { return a.GoodsKey.CompareTo(b.GoodsKey); });
            }

            if (currentLevel <= ECurrentQueryLevel.Account)
            {
                // 首先筛选
                Dictionary<string, CTacticMonitorAccount> dtAccountSet = new Dictionary<string, CTacticMonitorAccount>();
                foreach (var group in queryResult.DTGroups)
                {
                    if (model.IsGroupSelect(group.Key))
                    {
                        foreach (var category in group.Value)
                        {
                            if (model.IsCategorySelect(category.Key))
                            {
                                foreach (var goods in category.Value)
                                {
                                    // Accounts are listed only under selected goods, within
                                    // selected categories and groups.
                                    if (model.IsGoodsSelect(goods.Key))
                                    {
                                        foreach (var account in goods.Value)
                                        {
                                            if (!dtAccountSet.ContainsKey(account.Key))
                                            {
                                                // Direct indexing: every account key in DTGroups
                                                // must exist in DTAccountArgs. CalcVirtualPositionss
                                                // adds the accounts that come from manual positions.
                                                CTacticMonitorAccountArg arg = queryResult.DTAccountArgs[account.Key];
                                                dtAccountSet.Add(account.Key, new CTacticMonitorAccount { Key = account.Key, Desc = arg.Desc, DynamicAmount = arg.DynamicAmount, WinLose = arg.WinLose, IsSelected = model.IsAccountSelect(account.Key) });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                queryResult.AccountItems = dtAccountSet.Values.ToList();
                // Accounts are ordered by description, unlike the other lists, which are ordered
                // by code or key.
                queryResult.AccountItems.Sort((a, b) => { return a.Desc.CompareTo(b.Desc); });
            }

            // 清空重构数据
            foreach (CTacticMonitorGroup iItem in queryResult.GroupItems)
            {
                // Lists that were not rebuilt are cleared as well, because each is refilled
                // completely below.
                iItem.ClearData();
            }
            foreach (var citem in queryResult.CategoryItems)
            {
                citem.ClearData();
            }
            foreach (var gitem in queryResult.GoodsItems)
            {
                gitem.ClearData();
            }
            foreach (var aitem in queryResult.AccountItems)
            {
                aitem.ClearData();
            }

            // 从其他层次重构当前层次汇总数据
            foreach (CTacticMonitorGroup group in queryResult.GroupItems)
            {
                // Walks every combination of group, category, goods and account item. Combinations
                // absent from DTGroups are skipped by the ContainsKey checks, so the cost grows
                // with the product of the list sizes.
                if (queryResult.DTGroups.ContainsKey(group.Code))
                {
                    var rGroupValue = queryResult.DTGroups[group.Code];

                    foreach (CTacticMonitorCategory category in queryResult.CategoryItems)
                    {
                        if (rGroupValue.ContainsKey(category.Code))
                        {
                            var rCategoryValue = rGroupValue[category.Code];

                            foreach (CTacticMonitorGoods goods in queryResult.GoodsItems)
                            {
                                if (rCategoryValue.ContainsKey(goods.GoodsKey))
                                {
                                    var rGoodValue = rCategoryValue[goods.GoodsKey];

                                    foreach (CTacticMonitorAccount account in queryResult.AccountItems)
                                    {
                                        if (rGoodValue.ContainsKey(account.Key))
                                        {
                                            // The account's dynamic amount is read once per
                                            // account-goods cell and added to the per-account
                                            // totals below, independent of how many summary items
                                            // the cell has.
                                            double dAccountSetDyna = account.DynamicAmount;
                                            //0.28.计算账户总金额
                                            foreach (var summaryItem in rGoodValue[account.Key])
                                            {
                                                // 选择结果过滤比较参数
                                                if (tradingDaySet.Contains(summaryItem.TradingDay))
                                                {
                                                    // 根据主维度重构行为数据;
                                                    if (group.IsSelected && category.IsSelected && goods.IsSelected)
                                                        account.AddData(summaryItem);

                                                    // Each dimension receives an item only when the
                                                    // other three are selected; its own flag is not
                                                    // checked. An unselected goods therefore still shows
                                                    // its figures, but adds nothing to the accounts.
                                                    if (group.IsSelected && category.IsSelected && account.IsSelected)
                                                        goods.AddData(summaryItem);

                                                    // Category totals require the group, goods and
                                                    // account to be selected.
                                                    if (group.IsSelected && goods.IsSelected && account.IsSelected)
                                                        category.AddData(summaryItem);

                                                    // Group totals require the category, goods and
                                                    // account to be selected.
                                                    if (category.IsSelected && goods.IsSelected && account.IsSelected)
                                                        group.AddData(summaryItem);
                                                }
                                            }


                                            //0.28.动态权益绑定到品种和分类上
                                            if (group.IsSelected && category.IsSelected && account.IsSelected)
                                                goods.TotalDynamicAmount.AddAccountDynamicAmount(account.Key, dAccountSetDyna);
                                            // Same rule for dynamic amounts: a category gets an
                                            // account's amount when the other three dimensions are
                                            // selected.
                                            if (group.IsSelected && goods.IsSelected && account.IsSelected)
                                                category.TotalDynamicAmount.AddAccountDynamicAmount(account.Key, dAccountSetDyna);
                                            if (category.IsSelected && goods.IsSelected && account.IsSelected)
                                                group.TotalDynamicAmount.AddAccountDynamicAmount(account.Key, dAccountSetDyna);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // 当前账户汇总值
            CTacticMonitorAccount acctSummary = model.AccountSummary;
            // The model's summary objects are reused, so their data and amounts are reset before
            // being summed again.
            acctSummary.ClearData();
            acctSummary.DynamicAmount = 0;
            acctSummary.WinLose = 0;
            foreach (var subAccount in queryResult.AccountItems)
            {
                // 只汇总选中的账户
                if (subAccount.IsSelected)
                {
                    // Win/loss and dynamic amount are summed only over selected accounts, together
                    // with their accumulated data.
                    acctSummary.WinLose += subAccount.WinLose;
                    acctSummary.DynamicAmount += subAccount.DynamicAmount;

                    // Adds only the data already accumulated on this account item by the loop
                    // above.
                    acctSummary.AddData(subAccount);
                }
            }

            // 当前分组汇总值
            CTacticMonitorGroup groupSummary = model.GroupSummary;
            groupSummary.ClearData();
            foreach (var subGroup in queryResult.GroupItems)
            {
                if (subGroup.IsSelected)
                {
                    // Per-account dynamic amounts of each selected group are merged into the group
                    // summary by account key.
                    foreach (var dynamic in subGroup.TotalDynamicAmount.DtAccountAmounts)
                    {
                        groupSummary.TotalDynamicAmount.AddAccountDynamicAmount(dynamic.Key, dynamic.Value);
                    }
                    groupSummary.AddData(subGroup);
                }
            }

            // 当前品种类别合计
            CTacticMonitorCategory categorySummary = model.CategorySummary;
            categorySummary.ClearData();
            foreach (var subCategory in queryResult.CategoryItems)
            {
                if (subCategory.IsSelected)
                {
                    // Same merge for selected categories into the category summary.
                    foreach (var dynamic in subCategory.TotalDynamicAmount.DtAccountAmounts)
                    {
                        categorySummary.TotalDynamicAmount.AddAccountDynamicAmount(dynamic.Key, dynamic.Value);
                    }
                    categorySummary.AddData(subCategory);
                }
            }

            // 当前品种合计
            CTacticMonitorGoods goodsSummary = model.GoodsSummary;
            goodsSummary.ClearData();
            foreach (var subGoods in queryResult.GoodsItems)
            {
                if (subGoods.IsSelected)
                {
                    // Same merge for selected goods into the goods summary.
                    foreach (var dynamic in subGoods.TotalDynamicAmount.DtAccountAmounts)
                    {
                        goodsSummary.TotalDynamicAmount.AddAccountDynamicAmount(dynamic.Key, dynamic.Value);
                    }
                    goodsSummary.AddData(subGoods);
                }
            }
        }

        /// <summary>
        /// 获取账户持仓盈亏
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        private double GetAccountWinLose(InvestorAccountID account)
        {
            // Looks up the capital entity by the converted native account ID. Returns the position
            // profit, or 0 when no entity exists.
            BriviVik.Modules.Entities.CapitalEntity capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(account.ConverToNativeTradeAccountID());
            if (capitalEntity != null)
            {
                return capitalEntity.PositionProfit;
            }
            return 0;
        }
        /// <summary>
        /// 获取账户当前金额
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        private double GetAccountDynamicAmount(InvestorAccountID account)
        {
            // Same lookup as GetAccountWinLose. Returns the balance, or 0 when the account has no
            // capital entity.
            BriviVik.Modules.Entities.CapitalEntity capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(account.ConverToNativeTradeAccountID());
            if (capitalEntity != null)
            {
                return capitalEntity.Balance;
            }
            return 0;
        }

       
    }
}
