/*
 * Builds a strategy summary report on a BackgroundWorker. BeginCalculate cancels any earlier run
 * and starts a worker with a BackGroundWorkerModel. The model holds either one service and its
 * units or, when no service is given, every service from IModuleService grouped by workspace key.
 * Worker_DoWork collects the loaded units that have at least one goods layer, asks each unit's
 * service for summary items in the date range, and reports progress weighted by layer count.
 * Worker_RunWorkerCompleted passes results and any error to CompleteAction only for the run still
 * held in m_worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit
{
    [Export(typeof(ITacticSummaryRptService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TacticSummaryRptService : ITacticSummaryRptService
    {
        /// <summary>
        /// Marks the run whose results are wanted; a worker that completes after being replaced is
        /// treated as canceled.
        /// </summary>
        private BackgroundWorker m_worker = null;

        public TacticSummaryRptService()
        {
        }

        public Action<List<TacticSummaryItemModel>, string> CompleteAction { get; set; }

        public void BeginCalculate(TacticSummaryModel model, IProgramTradeService iService, List<TradeTreeUnitModel> lsUnits)
        {
            // Cancelling first and replacing m_worker means the old worker's completion fails the
            // worker != m_worker check and is ignored.
            EndCalculate();

            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            m_worker = worker;
            model.LoadStatusDesc = "开始查询...";

            // The module services are looked up only in all-services mode, when no single service
            // is passed.
            BackGroundWorkerModel data = new BackGroundWorkerModel(
                model,
                iService,
                lsUnits,
                (iService != null) ? null : (Dictionary<string, List<object>>)ServiceLocator.Current.GetInstance<IModuleService>().GetDTTradeUnitServices());
            worker.RunWorkerAsync(data);
        }

        public void EndCalculate()
        {
            BackgroundWorker worker = m_worker;
            if (worker != null)
            {
                // CancelAsync only sets CancellationPending; DoWork stops at its next check, which
                // comes between units.
                worker.CancelAsync();
            }
            m_worker = null;
        }

        void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            BackGroundWorkerModel data = e.Result as BackGroundWorkerModel;

            // A superseded or canceled run only updates its own status text, and its results are
            // dropped.
            if (worker != m_worker || worker.CancellationPending)
            {
                data.SummaryModel.LoadStatusDesc = "已取消";
                return;
            }

            // Clearing m_worker before CompleteAction means a later EndCalculate has no finished
            // worker to cancel.
            m_worker = null;

            if (CompleteAction != null)
            {
                CompleteAction(data.ResultItems, data.StrError);
            }

            data.SummaryModel.LoadStatusDesc = "已完成";
        }

        void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            BackGroundWorkerModel data = e.UserState as BackGroundWorkerModel;
            data.SummaryModel.LoadStatusDesc = string.Format("进度:{0}%", e.ProgressPercentage);
        }

        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            BackGroundWorkerModel data = e.Argument as BackGroundWorkerModel;
            e.Result = data;

            long tmBeginTime = NormalCommon.DateTimeToUnixMillTime(data.SummaryModel.StartDate.Date);
            // The range runs from midnight of StartDate to 50 ms before the midnight after
            // EndDate. For an EndDate at 15:30, this gives 23:59:59.950 of that day.
            long tmEndTime = NormalCommon.DateTimeToUnixMillTime(data.SummaryModel.EndDate.Date.AddDays(1).AddMilliseconds(-50));

            Dictionary<TradeTreeUnitModel, CalLayerModel> htUnits = new Dictionary<TradeTreeUnitModel, CalLayerModel>();

            int totalLayer = 0;
            int curLayer = 0;

            if (data.CurrentService == null)
            {
                foreach (var item in data.DtModules)
                {
                    foreach (var service in item.Value)
                    {
                        IProgramTradeService iService = service as IProgramTradeService;
                        if (iService == null)
                            continue;

                        foreach (var unit in iService.TradeUnits.ToList())
                        {
                            if (unit.DataObject == null || !unit.DataObject.Loaded || !unit.IsStatuLoaded)
                                continue;

                            // A unit's weight is its number of goods layers; units with none are
                            // left out of both the work and the progress total.
                            curLayer = unit.DataObject.Goods.Count;
                            if (curLayer < 1)
                                continue;
                            totalLayer += curLayer;

                            // The unit itself is the key, and the workspace key is carried along
                            // so each returned item can be tagged with it.
                            htUnits.Add(unit, new CalLayerModel(iService, curLayer, item.Key));
                        }
                    }
                }
            }
            else
            {
                foreach (var unit in data.CurrentUnits)
                {
                    if (unit.DataObject == null || !unit.DataObject.Loaded || !unit.IsStatuLoaded)
                        continue;

                    curLayer = unit.DataObject.Goods.Count;
                    if (curLayer < 1)
                        continue;
                    totalLayer += curLayer;

                    htUnits.Add(unit, new CalLayerModel(data.CurrentService, curLayer, string.Empty));
                }
            }

            // This check lets a cancel that arrives during unit collection skip every service
            // query.
            if (worker.CancellationPending)
            {
                return;
            }

            int calLayer = 0;

            foreach (var item in htUnits)
            {
                try
                {
                    // The first failing unit ends the run. Its message goes to StrError, the items
                    // gathered so far stay, and the completion handler still hands both to
                    // CompleteAction.
                    foreach (var it in item.Value.iService.GetUnitSummaryItems(item.Key, tmBeginTime, tmEndTime))
                    {
                        it.WorkSpace = item.Value.WorkSpace;
                        data.ResultItems.Add(it);
                    }
                }
                catch (Exception ex)
                {
                    data.StrError = ex.Message;
                    return;
                }

                if (worker.CancellationPending)
                    return;

                calLayer += item.Value.LayerCount;
                // Progress is the share of layers done. With 8 layers in total, a first unit of 3
                // layers gives 3 * 100 / 8 = 37. The value is capped at 99, and the completion
                // handler then sets the finished text.
                curLayer = calLayer * 100 / totalLayer;
                if (curLayer > 99)
                    curLayer = 99;

                worker.ReportProgress(curLayer, data);
            }
        }
    }

    /// <summary>
    /// Carries the inputs and results of one run. The same instance is the worker argument, the
    /// progress state and e.Result, so the UI-thread handlers see what DoWork filled in.
    /// </summary>
    internal class BackGroundWorkerModel
    {
        public BackGroundWorkerModel(
            TacticSummaryModel model,
            IProgramTradeService iService,
            List<TradeTreeUnitModel> lsUnits,
            Dictionary<string, List<object>> dtModules)
        {
            SummaryModel = model;
            StrError = string.Empty;
            ResultItems = new List<TacticSummaryItemModel>();

            CurrentService = iService;
            CurrentUnits = lsUnits;
            DtModules = dtModules;
        }

        public TacticSummaryModel SummaryModel { get; set; }
        public string StrError { get; set; }
        public List<TacticSummaryItemModel> ResultItems { get; set; }

        public Dictionary<string, List<object>> DtModules { get; set; }
        public IProgramTradeService CurrentService { get; set; }
        public List<TradeTreeUnitModel> CurrentUnits { get; set; }
    }

    /// <summary>
    /// Records the service, layer count and workspace key for one unit, as gathered before the
    /// summary queries run.
    /// </summary>
    internal class CalLayerModel
    {
        public CalLayerModel(IProgramTradeService service, int count, string workSpace)
        {
            iService = service;
            LayerCount = count;
            WorkSpace = workSpace;
        }

        public IProgramTradeService iService { get; set; }
        public int LayerCount { get; set; }
        public string WorkSpace { get; set; }
    }
}
