/*
 * Runs one quantitative screening pass on a background task and reports progress, per-unit
 * completions and the final result set to callbacks. Do starts FilterTask through
 * CreateServiceTask. FilterTask has StockUnitService build the filter units, then drains the
 * service's completion queue, moving each unit on to its next logical group until all are done or
 * an error or cancel stops it. On success, HandleExecResult sends the combined goods to a custom
 * quote group, to code marks, or back through the model's screen-result callback. Cancel sets the
 * shared flags, waits for the task to end and disposes the service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Quote;
using BriviVik.Entities;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using cyvanix = CyvaNix.Common;
using CyvaNix.Log;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.GoodsProperty;

namespace BriviVik.Common.StockUnit
{
    using ZenleTec.Modules.Entities.Rpt;

    internal class StockUnitExecuteCompleteEventArgs : EventArgs
    {
        public StockUnitExecuteCompleteEventArgs(StockUnitActionItem stockUnitActionItem)
        {
            ActionItem = stockUnitActionItem;
        }

        public StockUnitActionItem ActionItem { get; set; }
        public bool IsError { get; set; }
    }

    public class StockUnitActionItemQuoteUpdatetEventArgs : EventArgs
    {
        public StockUnitActionItemQuoteUpdatetEventArgs(int instrumentSeq, torsafen.NativeTradeUnitSourceData quote)
        {
            InstrumentSeq = instrumentSeq;
            BeginBarTime = quote.beginTime;
            EndBarTime = quote.endTime;
            // BarCount goes through an int cast; the bar times stay long and Progress is copied
            // from klineReqProgress.
            BarCount = (int)quote.barCount;
            Progress = quote.klineReqProgress;
        }

        public long BeginBarTime { get; set; }
        public long EndBarTime { get; set; }
        public int BarCount { get; set; }
        public double Progress { get; set; }
        public int InstrumentSeq { get; set; }
    }

    public class StockUnitDataEventArgs : EventArgs
    {
        public StockUnitDataEventArgs()
        {
        }

        public int ID { get; set; }
        public bool IsCancel { get; set; }
        /// <summary>
        /// -1 stays as the value when no plate index is assigned.
        /// </summary>
        public int PlateIndex { get; set; } = -1;
        public torsafen.NativeTradeUnitData Data { get; set; }
        public StockUnitGoodsModel DataObject { get; set; }
        public StockGoodsModel RefObject { get; set; }
    }

    public class StockUnitStatusEventArgs : EventArgs
    {
        public StockUnitStatusEventArgs()
        {
        }
        public int ID { get; set; }
        public bool IsCancel { get; set; }
        public torsafen.NativeAutoTradeStatus Data { get; set; }
        public StockUnitGoodsModel DataObject { get; set; }
        public StockGoodsModel RefObject { get; set; }
        public int TacticsGroupSeq { get; set; }
    }

    public class StockUnitCompleteEventArgs : EventArgs
    {
        public StockUnitCompleteEventArgs(StockUnitMapping mapping, StockUnitActionItem actionItem, bool islast, bool iserror)
        {
            Mapping = mapping;
            ActionItem = actionItem;
            IsLast = islast;
            IsError = iserror;
        }
        public bool IsLast { get; private set; }
        public bool IsError { get; set; }
        public StockUnitMapping Mapping { get; private set; }
        public StockUnitActionItem ActionItem { get; private set; }
        public string Msg { get; set; } = string.Empty;
    }

    public class StockUnitProgressEventArgs : EventArgs
    {
        public StockUnitProgressEventArgs(StockUnitModel stockunitmodel)
        {
            DataObject = stockunitmodel;
        }
        public StockUnitModel DataObject { get; private set; }
        public int Total { get; set; }
        public int Current { get; set; }
        public string Msg { get; set; } = string.Empty;
    }

    /// <summary>
    /// Total is the number of unit executions from CreateFilterStockUnitSet, and Step adds one per
    /// completed unit.
    /// </summary>
    class StockUnitProgressInfo
    {
        public string Caption { get; set; }
        public int Current { get; set; }
        public int Total { get; set; }

        public void Step()
        {
            ++Current;
        }

        /// <summary>
        /// Below Total, the text gives the caption, a two-decimal percentage and the count, so 3 of
        /// 8 shows 37.50% and (3/8). At or past Total, including Total 0, only the completion text
        /// is built, so no division by zero happens.
        /// </summary>
        public string ReadDesc()
        {
            if (Current < Total)
            {
                return string.Format("{0} 当前进度:{1:P2}({2}/{3})", Caption, (double)Current / Total, Current, Total);
            }
            else
            {
                return string.Format("{0} 完成", Caption);
            }
        }

        public string ErrMsg()
        {
            return string.Format("{0} 出错", Caption);
        }
    }

    public class StockUnitAction : IStockUnitAction
    {
        /// <summary>
        /// Set only when CreateServiceTask starts the background run; Cancel waits on it.
        /// </summary>
        Task serviceTask;
        StockUnitService stockUnitService = new StockUnitService();
        /// <summary>
        /// Passed to CreateFilterStockUnitSet; Cancel sets its Cancel flag so the set-up can see
        /// the request.
        /// </summary>
        CancelEventArgs cancelEventArgs = new CancelEventArgs();
        public StockUnitAction(StockUnitTaskEventArgs stockUnitTaskEventArgs)
        {
            TaskEventArgs = stockUnitTaskEventArgs;

            IsCancel = false;
        }

        private Action<StockUnitProgressEventArgs> ActionProgressNotify { get; set; }
        /// <summary>
        /// Each Registor method keeps one callback and replaces any earlier one. The layer, data
        /// and status callbacks are handed to the service after CreateFilterStockUnitSet returns,
        /// so they must be registered before that point to take effect.
        /// </summary>
        public void RegistorProgressNotify(Action<StockUnitProgressEventArgs> actionProgressNotify)
        {
            ActionProgressNotify = actionProgressNotify;
        }

        private Action<StockUnitDataEventArgs> ActionDataUpdateNotify { get; set; }
        public void RegistorDataUpdateNotify(Action<StockUnitDataEventArgs> actionDataUpdateNotify)
        {
            ActionDataUpdateNotify = actionDataUpdateNotify;
        }

        private Action<StockUnitStatusEventArgs> ActionStatusUpdateNotify { get; set; }
        public void RegistorStatusUpdateNotify(Action<StockUnitStatusEventArgs> actionStatusUpdateNotify)
        {
            ActionStatusUpdateNotify = actionStatusUpdateNotify;
        }

        private Action<StockUnitCompleteEventArgs> ActionCompleteNotify { get; set; }
        public void RegistorCompleteNotify(Action<StockUnitCompleteEventArgs> actionCompleteNotify)
        {
            ActionCompleteNotify = actionCompleteNotify;
        }

        private Action<TradeUnitRecreateTradeGoodsInfo> ActionDataLayerNotify { get; set; }
        public void RegistorLayerUpdateNotify(Action<TradeUnitRecreateTradeGoodsInfo> actionLayerUpdateNotify)
        {
            ActionDataLayerNotify = actionLayerUpdateNotify;
        }

        public StockUnitTaskEventArgs TaskEventArgs { get; private set; }

        /// <summary>
        /// With no goods that have a formula set, the task is never started and serviceTask stays
        /// null. Cancel then has no task to wait for.
        /// </summary>
        void CreateServiceTask()
        {
            // Only the TaskEventArgs flags are set on this path; IsFinished stays false because
            // FilterTask never runs.
            if (TaskEventArgs.DataObject.ReadSettedStockUnitGoodsList().Count == 0)
            {
                Logger.Info($"选股时，没有已设定好选股的商品及公式组, 量化选股-{DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}无法进行, 任务取消。");
                TaskEventArgs.Cancel = true;
                TaskEventArgs.Finished = true;
                return;
            }
            serviceTask = Task.Run(() =>
            {
                FilterTask();
            });
        }

        void FilterTask()
        {
            // ActionDateTime names the log title and later becomes the default remark text in
            // HandleExecResult.
            stockUnitService.ActionDateTime = DateTime.Now;
            stockUnitService.TacticsDesc = TaskEventArgs.SyncInfo.ReadTacticsDesc();
            string tip = $"量化选股-{stockUnitService.ActionDateTime:yyyy/MM/dd HH:mm:ss.fff}";
            Title = tip;

            Logger.Info($"{tip}开始");
            try
            {
                if (TaskEventArgs.DataObject.ScreenResultAction != null)
                {
                    // An empty Append update goes out before any work; the final list is sent
                    // later in Over mode.
                    TaskEventArgs.DataObject.ScreenResultAction?.Invoke(new UpdateScreenGoodsEventArgs(new List<ScreenGoodsResultModel>(), EUpdateScreenGoodsMode.Append));
                }
                // Cancel is checked before and after building the unit set, so a request that
                // lands during set-up stops the run before any completions are read.
                if (IsCancel)
                {
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    Logger.Info($"{tip} 被取消");
                    return;
                }
                // The count is the number of completions the loop expects and becomes
                // progressInfo.Total. Zero means no formula group takes part in a logical
                // combination, and the run ends as cancelled.
                int executeCount = stockUnitService.CreateFilterStockUnitSet(TaskEventArgs.SyncInfo, TaskEventArgs.DataObject, TaskEventArgs.ExecResultManager, cancelEventArgs);
                if (executeCount == 0)
                {
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    Logger.Info($"选股时，没有参与逻辑组合的公式组, 量化选股-{DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}无法进行, 任务取消。");
                    return;
                }
                if (IsCancel)
                {
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    Logger.Info($"{tip} 被取消");
                    return;
                }

                StockUnitProgressInfo progressInfo = new StockUnitProgressInfo()
                {
                    Caption = tip,
                    Current = 0,
                    Total = executeCount
                };

                stockUnitService.RegistorLayerUpdateNotify(ActionDataLayerNotify);
                stockUnitService.RegistorDataUpdateNotify(ActionDataUpdateNotify);
                stockUnitService.RegistorStatusUpdateNotify(ActionStatusUpdateNotify);
                ActionProgressNotify?.Invoke(new StockUnitProgressEventArgs(TaskEventArgs.DataObject) { Msg = progressInfo.ReadDesc(), Current = 0, Total = executeCount });

                // Each pass handles one queued completion. A service error sends one completion
                // carrying the error text and leaves the loop. Otherwise progress steps, marked
                // symbols and plot results are attached, and the callback fires before the unit is
                // moved on.
                while (!IsCancel)
                {
                    if (stockUnitService.TaskCompleteQueue.TryDequeue(out StockUnitCompleteEventArgs completeArgs))
                    {
                        Logger.Info($"{tip},完成选股单元:{completeArgs.Mapping.UnitName}({completeArgs.Mapping.ID}), 公式组:{completeArgs.Mapping.CurrentLogicalFormular.ExecTacticsGroup.TacticsGroup.Seq}, 是否出错:{stockUnitService.IsHaveError}.");
                        if (stockUnitService.IsHaveError)
                        {
                            completeArgs.Msg = progressInfo.ErrMsg();
                            ActionCompleteNotify?.Invoke(completeArgs);
                            IsFinished = true;
                            break;
                        }
                        progressInfo.Step();
                        completeArgs.Msg = progressInfo.ReadDesc();

                        // Marked symbols are looked up by the mapping ID, and only their codeId
                        // values are passed on.
                        var listMarkSymbolInfo = stockUnitService.GetMarkSymbols(completeArgs.Mapping.ID);
                        if (listMarkSymbolInfo.Count > 0)
                        {
                            List<torsafen.NativeCodeID> listCodeID = new List<torsafen.NativeCodeID>();
                            listMarkSymbolInfo.ForEach(c => { listCodeID.Add(c.codeId); });
                            completeArgs.Mapping.UpdateMarkedSymbol(listCodeID);
                        }

                        if (completeArgs.Mapping.IsHaveConditionsOnTacticsGroup)
                        {
                            completeArgs.Mapping.UpdaeTacticPlotResult(stockUnitService);
                        }

                        ActionCompleteNotify?.Invoke(completeArgs);

                        // If the unit has another logical group to run, its completion arrives
                        // later in the queue, so the all-complete check is skipped for now.
                        if (stockUnitService.CheckAndRunNextLogicalGroup(completeArgs.Mapping))
                            continue;
                        if (stockUnitService.CheckIsAllComplete())
                        {
                            IsFinished = true;
                            break;
                        }
                    }
                    else
                    {
                        // SpinUntil has no timeout here, so the loop resumes only once the service
                        // queues a completion or Cancel sets IsCancel.
                        SpinWait.SpinUntil(() =>
                        {
                            return !stockUnitService.TaskCompleteQueue.IsEmpty || IsCancel;
                        });
                    }
                }

                TaskEventArgs.IsError = stockUnitService.IsHaveError;
                // Set on every path that reaches here, including error and cancel.
                TaskEventArgs.DataObject.WorkspaceIsChanged = true;

                if (TaskEventArgs.IsError)
                {
                    // On error, status updates for cancelled units and complete events for failed
                    // units are sent, then all units are stopped and deleted. The run ends as
                    // cancelled, and HandleExecResult is skipped.
                    List<StockUnitStatusEventArgs> statusArgsList = stockUnitService.ReadUserCancelUnitStatusList();
                    if (ActionStatusUpdateNotify != null)
                    {
                        foreach (StockUnitStatusEventArgs statusArgs in statusArgsList)
                        {
                            ActionStatusUpdateNotify(statusArgs);
                        }
                    }
                    if (ActionCompleteNotify != null)
                    {
                        foreach (StockUnitCompleteEventArgs errorComplete in stockUnitService.ReadUnitCompleteWithErrorList())
                        {
                            ActionCompleteNotify(errorComplete);
                        }
                    }
                    stockUnitService.StopAndDeleteAllUnit();
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    Logger.Info($"{tip} 出错");
                    return;
                }
                // A cancel seen after the loop also skips HandleExecResult, so no marks, quote
                // groups or result list are written.
                if (IsCancel)
                {
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    Logger.Info($"{tip} 被取消");
                    return;
                }
                HandleExecResult();
                TaskEventArgs.Finished = true;
                Logger.Info($"{tip} 结束");
            }
            catch (Exception ex)
            {
                // Any exception in the run is logged and ends it as cancelled; it is not rethrown.
                TaskEventArgs.Cancel = true;
                TaskEventArgs.Finished = true;
                Logger.Info($"{tip} 发生异常:{ex.ToString()}");
            }
            finally
            {
                // IsFinished is set on every exit from FilterTask, early returns included.
                IsFinished = true;
            }
        }

        void HandleExecResult()
        {
            // Results come from the ExecResultManager, combined under the logical operation
            // setting. codeIDs and screenGoodsResults get one entry per result, in the same order.
            List<ScreenExecResult> screenResults = TaskEventArgs.ExecResultManager.ReadScreenExecResultList(TaskEventArgs.SyncInfo.LogicalOptertionSetting);
            List<torsafen.NativeCodeID> codeIDs = new List<torsafen.NativeCodeID>(screenResults.Count);
            List<ScreenGoodsResultModel> screenGoodsResults = new List<ScreenGoodsResultModel>();
            foreach (ScreenExecResult screenExecResult in screenResults)
            {
                codeIDs.Add(screenExecResult.CodeID);
                ScreenGoodsResultModel screenGoodsResult = new ScreenGoodsResultModel();
                screenGoodsResult.DataRange.GoodsKey = new GoodsKey(screenExecResult.CodeID);
                string errmsg0 = string.Empty;
                string abbr = GoodsPropertyService.Instance.GetCodeNameByCodeID(screenGoodsResult.DataRange.GoodsKey, ref errmsg0);
                // If the name lookup reports error text, the abbreviation falls back to the
                // model's GoodsCode.
                if (!string.IsNullOrEmpty(errmsg0))
                {
                    abbr = screenGoodsResult.GoodsCode;
                }
                screenGoodsResult.GoodsAbbr = abbr;
                screenGoodsResult.TacticDesc = $"公式组:{screenExecResult.TacticsGroup.Seq}({screenExecResult.TacticsGroup.Desc})";
                screenGoodsResults.Add(screenGoodsResult);
            }

            // With a mark setting, results go to a custom quote group or to code marks, and the
            // screen-result callback is not used. Without one, they replace the screen result list
            // through Over mode.
            if (TaskEventArgs.DataObject.QuoteMarkSetting != null)
            {
                if (TaskEventArgs.DataObject.QuoteMarkSetting.ScreenResultOutMode == ScreenResultOutMode.CustomQuote)
                {
                    bool isReplace = false;
                    // Cover mode replaces the group's contents; any other add mode leaves
                    // isReplace false.
                    if (TaskEventArgs.DataObject.QuoteMarkSetting.CustQuoteDataAddMode == ScreenResultCustQuoteDataAddMode.Cover)
                    {
                        isReplace = true;
                    }
                    // With no selected custom quote type, nothing is added.
                    if (TaskEventArgs.DataObject.QuoteMarkSetting.SelectedCustQuoteType != null)
                    {
                        CustomQuoteHelper.AddToCustomQuoteGroup(TaskEventArgs.DataObject.QuoteMarkSetting.SelectedCustQuoteType.CustomQuotesID, codeIDs, isReplace);
                    }
                }
                else
                {
                    string remarkDesc = TaskEventArgs.DataObject.QuoteMarkSetting.RemarkDesc;
                    // An empty remark falls back to the run's start time, in the same format as
                    // the log title.
                    if (string.IsNullOrEmpty(remarkDesc))
                    {
                        remarkDesc = $"{stockUnitService.ActionDateTime:yyyy/MM/dd HH:mm:ss.fff}";
                    }
                    CodeMarkHelper.SetCodeMark(codeIDs, (int)TaskEventArgs.DataObject.QuoteMarkSetting.RemarkID, remarkDesc);
                }
                // Pushing to mobile can happen only when a mark setting exists.
                if (TaskEventArgs.DataObject.QuoteMarkSetting.IsPushMobile)
                {
                    StockUnitService.PushMobile(screenGoodsResults);
                }
            }
            else
            {
                TaskEventArgs.DataObject.ScreenResultAction?.Invoke(new UpdateScreenGoodsEventArgs(screenGoodsResults, EUpdateScreenGoodsMode.Over));
            }
        }

        /// <summary>
        /// Returns right after starting the task; completion is seen through IsFinished,
        /// TaskEventArgs.Finished or the callbacks.
        /// </summary>
        public void Do()
        {
            CreateServiceTask();
        }

        public void Cancel()
        {
            // Repeated calls return at once, which also keeps later calls away from
            // stockUnitService after it is set to null.
            if (IsCancel) return;
            IsCancel = true;
            cancelEventArgs.Cancel = true;
            // Blocks the caller in 300 ms waits until FilterTask ends; the loop wakes from
            // SpinUntil because it checks IsCancel.
            while (serviceTask != null && !serviceTask.IsCompleted)
            {
                serviceTask.Wait(300);
            }
            List<StockUnitStatusEventArgs> statusArgsList;
            if (stockUnitService != null)
            {
                // The cancelled-unit status list is read before Dispose, then sent to the status
                // callback.
                statusArgsList = stockUnitService.ReadUserCancelUnitStatusList();
                stockUnitService.Dispose();
            }
            else
            {
                statusArgsList = new List<StockUnitStatusEventArgs>();
            }
            // If Cancel runs before FilterTask sets Title, this text starts with an empty title.
            string tip = $"{Title} 取消已完成";
            Logger.Info(tip);
            if (ActionStatusUpdateNotify != null)
            {
                foreach (StockUnitStatusEventArgs statusArgs in statusArgsList)
                {
                    ActionStatusUpdateNotify(statusArgs);
                }
            }
            ActionProgressNotify?.Invoke(new StockUnitProgressEventArgs(TaskEventArgs.DataObject) { Msg = tip });
            stockUnitService = null;
        }

        public bool IsCancel { get; private set; }
        public bool IsFinished { get; private set; }
        public bool IsSame(StockUnitModel stockUnitModel)
        {
            // Compares by reference, so a different model object with the same content does not
            // match.
            return object.ReferenceEquals(TaskEventArgs.DataObject, stockUnitModel);
        }

        public string Title { get; set; }
    }
}
