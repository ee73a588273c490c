/*
 * Runs stock-unit actions one at a time for many models. A manual run and a timer run each fill
 * their own slot, and a new action starts only when neither slot holds a live one. Public calls
 * record each model's current requests in dicStockUnitTask, and a queued request runs only if its
 * model is still a key there. Actions report back through callbacks that coalesce per unit ID into
 * UIActionQueue. Do must be called over and over. Each call delivers queued notifications, queues
 * ticked timer tasks, then tries to start a timer run and then a manual run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics;
using ZenleTec.Modules.Entities.StockUnit;
using System.Collections.Concurrent;
using CyvaNix;
using BriviVik.Common.StockUnit;

namespace BriviVik.Common.StockUnit
{
    /// <summary>
    /// Public methods and Do lock dicStockUnitTask. The action callbacks lock
    /// dicStockUnitUIActionInfo, so they can fire on another thread while Do is draining.
    /// </summary>
    public class StockUnitActionManager
    {
        /// <summary>
        /// Raised from HandleProgressNotify on the thread the action reports on. Also raised from
        /// the Complete branch of InvokeDataLayerNotify on the thread calling Do.
        /// </summary>
        public event EventHandler<StockDataGroupProgressEventArgs> StockRunProgress;
        /// <summary>
        /// Filled by Exec and drained one live entry at a time by InvokeExecute. A replaced request
        /// stays queued with Cancel set and is thrown away when it is dequeued.
        /// </summary>
        private ConcurrentQueue<StockUnitTaskEventArgs> ExecQueue { get; set; } = new ConcurrentQueue<StockUnitTaskEventArgs>();
        /// <summary>
        /// Only Do adds to this queue, and only for timer tasks whose Ticked flag is set.
        /// </summary>
        private ConcurrentQueue<StockUnitTimerTaskInfo> TimerQueue { get; set; } = new ConcurrentQueue<StockUnitTimerTaskInfo>();
        /// <summary>
        /// Each entry carries a Flag and only the args for that flag. It shares those args objects
        /// with dicStockUnitUIActionInfo, so cancelling one there makes the queued entry skip.
        /// </summary>
        private ConcurrentQueue<StockUnitUIActionInfo> UIActionQueue { get; set; } = new ConcurrentQueue<StockUnitUIActionInfo>();
        /// <summary>
        /// Maps each model to its current ExecTask and TimerTask. Removing a model makes every
        /// request of it still queued get skipped.
        /// </summary>
        private Dictionary<StockUnitModel, StockUnitTaskInfo> dicStockUnitTask = new Dictionary<StockUnitModel, StockUnitTaskInfo>();
        /// <summary>
        /// Keyed by unit ID, it keeps the newest args of each kind so the next callback of that
        /// kind can mark the older one cancelled.
        /// </summary>
        private Dictionary<int, StockUnitUIActionInfo> dicStockUnitUIActionInfo = new Dictionary<int, StockUnitUIActionInfo>();
        /// <summary>
        /// The timer task most recently queued by Do, across all models.
        /// </summary>
        private StockUnitTimerTaskInfo stockUnitTimerTaskInfo;

        /// <summary>
        /// Holds the action started from ExecQueue. It is cleared by Cancel, or by InvokeExecute
        /// once it is finished or cancelled.
        /// </summary>
        public IStockUnitAction ExecAction { get; set; }
        public IStockUnitAction TimerAction { get; set; }

        /// <summary>
        /// An unfinished earlier request for the model is flagged Cancel so InvokeExecute drops it.
        /// A new request then becomes the model's ExecTask and is queued. An unknown model gets a
        /// fresh entry first.
        /// </summary>
        public void Exec(StockUnitModel stockUnitModel)
        {
            StockUnitTaskInfo stockUnitTaskInfo = null;

            lock (dicStockUnitTask)
            {
                if (dicStockUnitTask.ContainsKey(stockUnitModel))
                {
                    stockUnitTaskInfo = dicStockUnitTask[stockUnitModel];
                    if (stockUnitTaskInfo.ExecTask != null && !stockUnitTaskInfo.ExecTask.Finished)
                    {
                        stockUnitTaskInfo.ExecTask.Cancel = true;
                    }
                }
                else
                {
                    stockUnitTaskInfo = new StockUnitTaskInfo();
                    dicStockUnitTask[stockUnitModel] = stockUnitTaskInfo;
                }
            }

            // Storing the new request as ExecTask lets a later Exec, Stop or Remove flag exactly
            // this queued object.
            stockUnitTaskInfo.ExecTask = new StockUnitTaskEventArgs(stockUnitModel);
            ExecQueue.Enqueue(stockUnitTaskInfo.ExecTask);
        }

        /// <summary>
        /// Flags both of the model's tasks Cancel but keeps its entry, so a later Exec or
        /// SetTimeExec reuses it. The running actions are cancelled only if IsSame matches this
        /// model.
        /// </summary>
        public void Stop(StockUnitModel stockUnitModel)
        {
            StockUnitTaskInfo stockUnitTaskInfo = null;
            lock (dicStockUnitTask)
            {
                if (dicStockUnitTask.ContainsKey(stockUnitModel))
                {
                    stockUnitTaskInfo = dicStockUnitTask[stockUnitModel];

                    if (stockUnitTaskInfo.ExecTask != null)
                    {
                        stockUnitTaskInfo.ExecTask.Cancel = true;
                    }
                    if (stockUnitTaskInfo.TimerTask != null)
                    {
                        stockUnitTaskInfo.TimerTask.Cancel = true;
                    }
                }
            }

            // The running actions are cancelled on a pool thread, so Stop returns without waiting
            // for their Cancel calls.
            Task.Run(() =>
            {
                CancelTimer(stockUnitModel);
                CancelExecuter(stockUnitModel);
            });
        }

        /// <summary>
        /// Returns true while either task exists and is neither Finished nor Cancel. A model never
        /// passed to Exec or SetTimeExec, or one that was removed, gives false.
        /// </summary>
        public bool IsExecting(StockUnitModel stockUnitModel)
        {
            StockUnitTaskInfo stockUnitTaskInfo = null;
            lock (dicStockUnitTask)
            {
                if (dicStockUnitTask.ContainsKey(stockUnitModel))
                {
                    stockUnitTaskInfo = dicStockUnitTask[stockUnitModel];
                    if (stockUnitTaskInfo.ExecTask != null && !stockUnitTaskInfo.ExecTask.Finished && !stockUnitTaskInfo.ExecTask.Cancel)
                    {
                        return true;
                    }
                    if (stockUnitTaskInfo.TimerTask != null && !stockUnitTaskInfo.TimerTask.Finished && !stockUnitTaskInfo.TimerTask.Cancel)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Installs a new timer task for the model but queues nothing. Do queues it only after its
        /// Ticked flag is set. An unfinished earlier timer task is flagged Cancel first.
        /// </summary>
        public void SetTimeExec(StockUnitModel stockUnitModel)
        {
            StockUnitTaskInfo stockUnitTaskInfo = null;

            lock (dicStockUnitTask)
            {
                if (dicStockUnitTask.ContainsKey(stockUnitModel))
                {
                    stockUnitTaskInfo = dicStockUnitTask[stockUnitModel];
                    if (stockUnitTaskInfo.TimerTask != null && !stockUnitTaskInfo.TimerTask.Finished)
                    {
                        stockUnitTaskInfo.TimerTask.Cancel = true;
                    }
                }
                else
                {
                    stockUnitTaskInfo = new StockUnitTaskInfo();
                    dicStockUnitTask[stockUnitModel] = stockUnitTaskInfo;
                }
            }

            stockUnitTaskInfo.TimerTask = new StockUnitTimerTaskInfo(stockUnitModel);
        }

        /// <summary>
        /// Unlike Stop, this drops the model's entry and cancels the running actions on the calling
        /// thread. The model's requests still queued are skipped later, because the dictionary
        /// lookup fails.
        /// </summary>
        public void Remove(StockUnitModel stockUnitModel)
        {
            lock (dicStockUnitTask)
            {
                if (dicStockUnitTask.ContainsKey(stockUnitModel))
                {
                    StockUnitTaskInfo stockUnitTaskInfo = dicStockUnitTask[stockUnitModel];
                    if (stockUnitTaskInfo.ExecTask != null)
                    {
                        stockUnitTaskInfo.ExecTask.Cancel = true;
                    }

                    if (stockUnitTaskInfo.TimerTask != null)
                    {
                        stockUnitTaskInfo.TimerTask.Cancel = true;
                    }
                    dicStockUnitTask.Remove(stockUnitModel);
                }
            }
            CancelTimer(stockUnitModel);
            CancelExecuter(stockUnitModel);
        }

        /// <summary>
        /// Acts only when the live action belongs to this model, so stopping one model never
        /// interrupts another model's run.
        /// </summary>
        private void CancelExecuter(StockUnitModel stockUnitModel)
        {
            if (ExecAction != null
                && !ExecAction.IsCancel
                && !ExecAction.IsFinished
                && ExecAction.IsSame(stockUnitModel))
            {
                ExecAction.Cancel();
            }
        }
        private void CancelTimer(StockUnitModel stockUnitModel)
        {
            if (TimerAction != null
                && !TimerAction.IsCancel
                && !TimerAction.IsFinished
                && TimerAction.IsSame(stockUnitModel))
            {
                TimerAction.Cancel();
            }
        }

        /// <summary>
        /// Notifications go out first, then ticked timers are queued. InvokeTimer runs before
        /// InvokeExecute, so a waiting timer run takes the free slot ahead of a manual request in
        /// the same call.
        /// </summary>
        public void Do()
        {
            InvokeDataLayerNotify();
            lock (dicStockUnitTask)
            {
                foreach (StockUnitTaskInfo stockUnitTaskInfo in dicStockUnitTask.Values)
                {
                    // While a timer action is live, ticked tasks are left untouched and looked at
                    // again on a later Do.
                    if (stockUnitTaskInfo.TimerTask != null && stockUnitTaskInfo.TimerTask.Ticked)
                    {
                        if (TimerAction == null || TimerAction.IsFinished || TimerAction.IsCancel)
                        {
                            // The model's own earlier timer task is tracked here. If that task is
                            // still waiting when a new tick is queued, it is flagged Cancel so
                            // that InvokeTimer skips it.
                            if (TimerQueue.Count > 0 && stockUnitTimerTaskInfo != null)
                            {
                                stockUnitTaskInfo.TimerTask.Cancel = true;
                            }
                            // The replacement, built from the same DataObject, is both the model's
                            // TimerTask and the queued item. A later SetTimeExec, Stop or Remove
                            // therefore flags the queued copy.
                            stockUnitTimerTaskInfo = new StockUnitTimerTaskInfo(stockUnitTaskInfo.TimerTask.DataObject);
                            stockUnitTaskInfo.TimerTask = stockUnitTimerTaskInfo;
                            TimerQueue.Enqueue(stockUnitTimerTaskInfo);
                        }
                    }
                }
            }

            InvokeTimer();
            InvokeExecute();
        }

        /// <summary>
        /// Cancels whatever is in both slots, whatever its model, and clears them. Queued requests
        /// are untouched and can start on the next Do.
        /// </summary>
        public void Cancel()
        {
            if (ExecAction != null)
            {
                ExecAction.Cancel();
                ExecAction = null;
            }
            if (TimerAction != null)
            {
                TimerAction.Cancel();
                TimerAction = null;
            }
        }

        /// <summary>
        /// Returns early while either slot holds a live action, which keeps runs one at a time.
        /// </summary>
        private void InvokeExecute()
        {
            if (TimerAction != null && !TimerAction.IsFinished && !TimerAction.IsCancel)
            {
                return;
            }

            if (ExecAction != null && !ExecAction.IsFinished && !ExecAction.IsCancel)
            {
                return;
            }

            // Reached only when ExecAction is null, finished or cancelled, so clearing it loses no
            // running work.
            ExecAction = null;

            StockUnitTaskEventArgs stockUnitTaskEventArgs = null;
            bool found = false;

            // Skips cancelled requests and requests for models no longer in dicStockUnitTask. The
            // first live one ends the loop. An empty queue leaves found false and nothing starts.
            while (ExecQueue.TryDequeue(out stockUnitTaskEventArgs))
            {
                if (stockUnitTaskEventArgs.Cancel)
                {
                    CyvaNix.Log.Logger.Info($"取消手动选股操作!");
                    continue;
                }
                if (dicStockUnitTask.ContainsKey(stockUnitTaskEventArgs.DataObject))
                {
                    found = true;
                    break;
                }
                else
                {
                    CyvaNix.Log.Logger.Info($"所在工作区:{stockUnitTaskEventArgs.DataObject.WorkSpaceName}已关闭,取消手动选股操作!");
                    continue;
                }
            }

            // The handlers are registered before Do, so callbacks raised while the action starts
            // already reach them.
            if (found)
            {
                ExecAction = new StockUnitAction(stockUnitTaskEventArgs);
                ExecAction.RegistorLayerUpdateNotify(HandleDataLayerNotify);
                ExecAction.RegistorCompleteNotify(HandleCompleteNotify);
                ExecAction.RegistorProgressNotify(HandleProgressNotify);
                ExecAction.RegistorDataUpdateNotify(HandleDataUpdateNotify);
                ExecAction.RegistorStatusUpdateNotify(HandleStatusUpdateNotify);
                ExecAction.Do();
            }
        }

        /// <summary>
        /// Keeps the waiting message to one log line for each stretch of waiting.
        /// </summary>
        private bool isTimerRunningLog = false;
        /// <summary>
        /// Uses the same two-slot guard as InvokeExecute, so a timer run never starts beside a live
        /// manual run.
        /// </summary>
        private void InvokeTimer()
        {
            if (ExecAction != null && !ExecAction.IsFinished && !ExecAction.IsCancel)
            {
                return;
            }

            if (TimerAction != null && !TimerAction.IsFinished && !TimerAction.IsCancel)
            {
                return;
            }

            TimerAction = null;

            if (TimerQueue.Count > 0)
            {
                if (ExecAction != null && !ExecAction.IsFinished && !ExecAction.IsCancel)
                {
                    if (!isTimerRunningLog)
                    {
                        isTimerRunningLog = true;
                        CyvaNix.Log.Logger.Info($"手动选股操作正在进行,定时选股在手动选股操作完成后再进行!");
                    }
                    return;
                }
                else
                {
                    // Resetting lets the waiting message be logged again the next time a timer run
                    // has to wait.
                    isTimerRunningLog = false;
                }
            }
            StockUnitTimerTaskInfo stockUnitTaskEventArgs = null;
            bool found = false;

            // Skips cancelled entries and entries whose model has left dicStockUnitTask, as the
            // ExecQueue loop does.
            while (TimerQueue.TryDequeue(out stockUnitTaskEventArgs))
            {
                if (stockUnitTaskEventArgs.Cancel)
                {
                    CyvaNix.Log.Logger.Info($"取消定时选股操作!");
                    continue;
                }
                if (dicStockUnitTask.ContainsKey(stockUnitTaskEventArgs.DataObject))
                {
                    found = true;
                    break;
                }
                else
                {
                    CyvaNix.Log.Logger.Info($"所在工作区:{stockUnitTaskEventArgs.DataObject.WorkSpaceName}已关闭,取消定时选股操作!");
                    continue;
                }
            }

            if (found)
            {
                // Timer runs use StockTimerExecAction and manual runs use StockUnitAction, with
                // the same five handlers.
                TimerAction = new StockTimerExecAction(stockUnitTaskEventArgs);
                TimerAction.RegistorLayerUpdateNotify(HandleDataLayerNotify);
                TimerAction.RegistorCompleteNotify(HandleCompleteNotify);
                TimerAction.RegistorProgressNotify(HandleProgressNotify);
                TimerAction.RegistorDataUpdateNotify(HandleDataUpdateNotify);
                TimerAction.RegistorStatusUpdateNotify(HandleStatusUpdateNotify);
                TimerAction.Do();
            }
        }
        /// <summary>
        /// Only the newest recreate args for a unit ID stays uncancelled, though every call still
        /// queues an entry. For example, two recreates for ID 7 before Do are both queued, but the
        /// first has Cancel set, so only the second reaches OnLayerSettingNotifyAction.
        /// </summary>
        private void HandleDataLayerNotify(TradeUnitRecreateTradeGoodsInfo dataLayerNotifyEventArgs)
        {
            StockUnitUIActionInfo stockUnitUIActionInfo = null;
            lock (dicStockUnitUIActionInfo)
            {
                if (dicStockUnitUIActionInfo.ContainsKey(dataLayerNotifyEventArgs.ID))
                {
                    stockUnitUIActionInfo = dicStockUnitUIActionInfo[dataLayerNotifyEventArgs.ID];
                    if (stockUnitUIActionInfo != null && stockUnitUIActionInfo.RecreateEventArgs != null)
                    {
                        stockUnitUIActionInfo.RecreateEventArgs.Cancel = true;
                    }
                    stockUnitUIActionInfo.RecreateEventArgs = dataLayerNotifyEventArgs;
                }
                else
                {
                    dicStockUnitUIActionInfo.Add(dataLayerNotifyEventArgs.ID, new StockUnitUIActionInfo { RecreateEventArgs = dataLayerNotifyEventArgs });
                }
            }
            UIActionQueue.Enqueue(new StockUnitUIActionInfo { Flag = StockUnitUIActionFlag.Recreate, RecreateEventArgs = dataLayerNotifyEventArgs });
            CyvaNix.Log.Logger.Info($"策略单元:{dataLayerNotifyEventArgs.ID}, Push In DataLayerNotifyQueue");
        }

        /// <summary>
        /// Called after a unit's completion is delivered, so that unit ID's next run starts with no
        /// leftover args.
        /// </summary>
        private void RemoveUIActionInfo(int unitid)
        {
            lock (dicStockUnitUIActionInfo)
            {
                dicStockUnitUIActionInfo.Remove(unitid);
            }
        }
        /// <summary>
        /// Bypasses UIActionQueue: the event fires and RunStatusInfo is set at once, on the thread
        /// that reports progress.
        /// </summary>
        private void HandleProgressNotify(StockUnitProgressEventArgs progressEventArgs)
        {
            StockDataGroupProgressEventArgs eventArgs = new StockDataGroupProgressEventArgs
            {
                Unit = progressEventArgs.DataObject,
                Total = progressEventArgs.Total,
                Current = progressEventArgs.Current
            };
            if (StockRunProgress != null)
            {
                StockRunProgress(this, eventArgs);
            }
            progressEventArgs.DataObject.RunStatusInfo = progressEventArgs.Msg;
        }
        /// <summary>
        /// Completions are not coalesced and nothing is flagged cancelled, so every completion
        /// queued is delivered.
        /// </summary>
        private void HandleCompleteNotify(StockUnitCompleteEventArgs completeEventArgs)
        {
            lock (dicStockUnitUIActionInfo)
            {
                if (dicStockUnitUIActionInfo.ContainsKey(completeEventArgs.Mapping.ID))
                {
                    dicStockUnitUIActionInfo[completeEventArgs.Mapping.ID].CompleteEventArgs = completeEventArgs;
                }
                else
                {
                    dicStockUnitUIActionInfo.Add(completeEventArgs.Mapping.ID, new StockUnitUIActionInfo { CompleteEventArgs = completeEventArgs });
                }
            }
            UIActionQueue.Enqueue(new StockUnitUIActionInfo { Flag = StockUnitUIActionFlag.Complete, CompleteEventArgs = completeEventArgs });
            CyvaNix.Log.Logger.Info($"策略单元:{completeEventArgs.Mapping.ID}, Push In ExecNotifyQueue");
        }
        /// <summary>
        /// Coalesces data updates per unit ID through IsCancel, the same way recreates are
        /// coalesced.
        /// </summary>
        private void HandleDataUpdateNotify(StockUnitDataEventArgs dataEventArgs)
        {
            StockUnitUIActionInfo stockUnitUIActionInfo = null;
            lock (dicStockUnitUIActionInfo)
            {
                if (dicStockUnitUIActionInfo.ContainsKey(dataEventArgs.ID))
                {
                    stockUnitUIActionInfo = dicStockUnitUIActionInfo[dataEventArgs.ID];
                    if (stockUnitUIActionInfo != null && stockUnitUIActionInfo.DataEventArgs != null)
                    {
                        stockUnitUIActionInfo.DataEventArgs.IsCancel = true;
                    }
                    stockUnitUIActionInfo.DataEventArgs = dataEventArgs;
                }
                else
                {
                    dicStockUnitUIActionInfo.Add(dataEventArgs.ID, new StockUnitUIActionInfo { DataEventArgs = dataEventArgs });
                }
            }
            UIActionQueue.Enqueue(new StockUnitUIActionInfo { Flag = StockUnitUIActionFlag.Data, DataEventArgs = dataEventArgs });
        }
        /// <summary>
        /// Coalesces status updates per unit ID through IsCancel, the same way recreates are
        /// coalesced.
        /// </summary>
        private void HandleStatusUpdateNotify(StockUnitStatusEventArgs statusEventArgs)
        {
            StockUnitUIActionInfo stockUnitUIActionInfo = null;
            lock (dicStockUnitUIActionInfo)
            {
                if (dicStockUnitUIActionInfo.ContainsKey(statusEventArgs.ID))
                {
                    stockUnitUIActionInfo = dicStockUnitUIActionInfo[statusEventArgs.ID];
                    if (stockUnitUIActionInfo != null && stockUnitUIActionInfo.StatusEventArgs != null)
                    {
                        stockUnitUIActionInfo.StatusEventArgs.IsCancel = true;
                    }
                    stockUnitUIActionInfo.StatusEventArgs = statusEventArgs;
                }
                else
                {
                    dicStockUnitUIActionInfo.Add(statusEventArgs.ID, new StockUnitUIActionInfo { StatusEventArgs = statusEventArgs });
                }
            }
            UIActionQueue.Enqueue(new StockUnitUIActionInfo { Flag = StockUnitUIActionFlag.Status, StatusEventArgs = statusEventArgs });
        }

        /// <summary>
        /// Times a single drain of UIActionQueue.
        /// </summary>
        Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Runs on the thread calling Do and dispatches each queued entry by its Flag.
        /// </summary>
        private void InvokeDataLayerNotify()
        {
            StockUnitUIActionInfo stockUnitUIActionInfo = null;
            stopwatch.Restart();
            while (UIActionQueue.TryDequeue(out stockUnitUIActionInfo))
            {
                switch (stockUnitUIActionInfo.Flag)
                {
                    case StockUnitUIActionFlag.Recreate:
                        {
                            // A recreate superseded by a newer one for the same unit has Cancel
                            // set and is skipped.
                            if (!stockUnitUIActionInfo.RecreateEventArgs.Cancel && stockUnitUIActionInfo.RecreateEventArgs.RefObject.OnLayerSettingNotifyAction != null)
                            {
                                stockUnitUIActionInfo.RecreateEventArgs.RefObject.OnLayerSettingNotifyAction(stockUnitUIActionInfo.RecreateEventArgs.ReadInfo(), stockUnitUIActionInfo.RecreateEventArgs.NativeStrategyTradeSetting);
                                stockUnitUIActionInfo.RecreateEventArgs = null;
                            }
                            break;
                        }
                    case StockUnitUIActionFlag.Complete:
                        {
                            if (stockUnitUIActionInfo.CompleteEventArgs != null)
                            {
                                // Each completion adds one to the parent's count, and progress
                                // reports it against RunTradeUnitCount. For example, the third
                                // completion with RunTradeUnitCount 4 gives Current 3 and Total 4.
                                stockUnitUIActionInfo.CompleteEventArgs.Mapping.RefParentObject.CompleteTradeUnitCount++;
                                StockDataGroupProgressEventArgs completeEventArgs = new StockDataGroupProgressEventArgs
                                {
                                    Unit = stockUnitUIActionInfo.CompleteEventArgs.Mapping.OwnerStockUnit,
                                    Total = stockUnitUIActionInfo.CompleteEventArgs.Mapping.RefParentObject.RunTradeUnitCount,
                                    Current = stockUnitUIActionInfo.CompleteEventArgs.Mapping.RefParentObject.CompleteTradeUnitCount,
                                    IsError = stockUnitUIActionInfo.CompleteEventArgs.IsError
                                };
                                stockUnitUIActionInfo.CompleteEventArgs.Mapping.RefParentObject.OnDataGroupProgressNotifyAction?.Invoke(completeEventArgs);
                                if (StockRunProgress != null)
                                {
                                    StockRunProgress(this, completeEventArgs);
                                }
                                if (!string.IsNullOrEmpty(stockUnitUIActionInfo.CompleteEventArgs.Msg))
                                {
                                    stockUnitUIActionInfo.CompleteEventArgs.Mapping.OwnerStockUnit.RunStatusInfo = $"{stockUnitUIActionInfo.CompleteEventArgs.Msg}";
                                }
                                // Clears the unit's record so the next notifications for this ID
                                // are not compared with args from the finished run.
                                RemoveUIActionInfo(stockUnitUIActionInfo.CompleteEventArgs.Mapping.ID);
                                stockUnitUIActionInfo.CompleteEventArgs = null;
                            }
                            break;
                        }
                    case StockUnitUIActionFlag.Data:
                        {
                            if (stockUnitUIActionInfo.DataEventArgs != null && !stockUnitUIActionInfo.DataEventArgs.IsCancel)
                            {
                                // Looks up goods by codeSeq in the dictionary for PlateIndex. Rows
                                // with no matching goods, or with no OnDataProgressAction, are
                                // skipped.
                                Dictionary<int, StockGoodsModel> dicStock = stockUnitUIActionInfo.DataEventArgs.RefObject.ReadGoodsDic(stockUnitUIActionInfo.DataEventArgs.PlateIndex);
                                foreach (torsafen.NativeTradeUnitSourceData nativeData in stockUnitUIActionInfo.DataEventArgs.Data.sourceData)
                                {
                                    if (dicStock.ContainsKey(nativeData.codeSeq)
                                        && dicStock[nativeData.codeSeq].OnDataProgressAction != null)
                                    {
                                        dicStock[nativeData.codeSeq].OnDataProgressAction.Invoke(nativeData);
                                    }
                                }
                                stockUnitUIActionInfo.DataEventArgs = null;
                            }
                            break;
                        }
                    case StockUnitUIActionFlag.Status:
                        {
                            // A status update superseded by a newer one for the same unit is
                            // skipped.
                            if (!stockUnitUIActionInfo.StatusEventArgs.IsCancel && stockUnitUIActionInfo.StatusEventArgs.RefObject.OnStatusUpdateNotifyAction != null)
                            {
                                stockUnitUIActionInfo.StatusEventArgs.RefObject.OnStatusUpdateNotifyAction(stockUnitUIActionInfo.StatusEventArgs.TacticsGroupSeq, stockUnitUIActionInfo.StatusEventArgs.Data);
                                stockUnitUIActionInfo.StatusEventArgs = null;
                            }
                            break;
                        }
                }
                // The clock is paused and checked after each entry, so at least one entry is
                // always handled. For example, with entries of 80 ms each, the check after the
                // third sees 240 ms and stops, and the rest wait for the next Do.
                stopwatch.Stop();
                if (stopwatch.ElapsedMilliseconds > 200)
                {
                    break;
                }
                stopwatch.Start();
            }
        }
    }

    /// <summary>
    /// Serves as a UIActionQueue entry, with Flag and one args field set, and as the per-unit
    /// record in dicStockUnitUIActionInfo. The shown code never sets Flag on those records.
    /// </summary>
    internal class StockUnitUIActionInfo
    {
        public TradeUnitRecreateTradeGoodsInfo RecreateEventArgs { get; set; }
        public StockUnitCompleteEventArgs CompleteEventArgs { get; set; }
        public StockUnitDataEventArgs DataEventArgs { get; set; }
        public StockUnitStatusEventArgs StatusEventArgs { get; set; }

        /// <summary>
        /// Selects which args field InvokeDataLayerNotify reads from a queued entry.
        /// </summary>
        public StockUnitUIActionFlag Flag { get; set; }
    }
}
