/*
 * Runs one timed stock-screening pass for the StockUnitModel carried by a StockUnitTimerTaskInfo.
 * Do starts FilterTask on the thread pool. FilterTask moves the end date of every goods data range
 * to a boundary derived from the task's creation time, has a new StockUnitService build the filter
 * set, then drains the service's completion queue until every logical group is done, an error
 * shows up, or Cancel is called. On success, HandleEexecResult sends the combined results to the
 * screen, the custom quote group, code marks and optionally mobile push. IsCancel, cancelEventArgs
 * and stockUnitService are shared between the pool thread running FilterTask and the caller of
 * Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Quote;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace BriviVik.Common.StockUnit
{
    public class StockTimerExecAction : IStockUnitAction
    {
        /// <summary>
        /// Only stores the task info; no work starts until Do is called.
        /// </summary>
        public StockTimerExecAction(StockUnitTimerTaskInfo stockUnitTaskEventArgs)
        {
            TaskEventArgs = stockUnitTaskEventArgs;
            IsCancel = false;
        }
        /// <summary>
        /// Each callback slot holds one handler, and registering again replaces the previous one.
        /// Every invocation is null-checked, so leaving a slot unregistered just skips that
        /// notification.
        /// </summary>
        Action<StockUnitProgressEventArgs> ActionProgressNotify { get; set; }
        public void RegistorProgressNotify(Action<StockUnitProgressEventArgs> actionProgressNotify) { ActionProgressNotify = actionProgressNotify; }

        Action<StockUnitDataEventArgs> ActionDataUpdateNotify { get; set; }
        public void RegistorDataUpdateNotify(Action<StockUnitDataEventArgs> actionDataUpdateNotify) { ActionDataUpdateNotify = actionDataUpdateNotify; }

        Action<StockUnitStatusEventArgs> ActionStatusUpdateNotify { get; set; }
        public void RegistorStatusUpdateNotify(Action<StockUnitStatusEventArgs> actionStatusUpdateNotify) { ActionStatusUpdateNotify = actionStatusUpdateNotify; }

        Action<StockUnitCompleteEventArgs> ActionCompleteNotify { get; set; }
        public void RegistorCompleteNotify(Action<StockUnitCompleteEventArgs> actionCompleteNotify) { ActionCompleteNotify = actionCompleteNotify; }

        /// <summary>
        /// This class never invokes the layer callback itself. FilterTask only hands it to
        /// StockUnitService.
        /// </summary>
        Action<TradeUnitRecreateTradeGoodsInfo> ActionDataLayerNotify { get; set; }
        public void RegistorLayerUpdateNotify(Action<TradeUnitRecreateTradeGoodsInfo> actionLayerUpdateNotify) { ActionDataLayerNotify = actionLayerUpdateNotify; }

        public StockUnitTimerTaskInfo TaskEventArgs { get; private set; }

        /// <summary>
        /// The same instance is passed to CreateFilterStockUnitSet, so setting Cancel on it in
        /// Cancel() lets the service notice cancellation while the set is being built.
        /// </summary>
        CancelEventArgs cancelEventArgs = new CancelEventArgs();

        /// <summary>
        /// Truncates the task's creation time to the configured boundary. For a creation time of
        /// 10:47:12, WholeTime gives 10:00 and HalfTime gives 10:30. For 10:12, HalfTime gives
        /// 10:00. Any other end type returns the creation time unchanged.
        /// </summary>
        DateTime ReadEndDate()
        {
            DateTime currentDateTime = TaskEventArgs.CreateDateTime;
            EScreenGoodsTimeEndType eScreenGoodsTimeEndType = TaskEventArgs.DataObject.TimeScreenMode.TimeEndType;
            switch (eScreenGoodsTimeEndType)
            {
                case EScreenGoodsTimeEndType.WholeTime:
                    // Date drops the time part and AddHours adds back only the hour, which
                    // discards minutes, seconds and milliseconds.
                    currentDateTime = currentDateTime.Date.AddHours(TaskEventArgs.CreateDateTime.Hour);
                    break;
                case EScreenGoodsTimeEndType.HalfTime:
                    currentDateTime = currentDateTime.Date.AddHours(TaskEventArgs.CreateDateTime.Hour);
                    if (TaskEventArgs.CreateDateTime.Minute >= 30)
                    {
                        currentDateTime = currentDateTime.AddMinutes(30);
                    }
                    break;
            }
            return currentDateTime;
        }

        /// <summary>
        /// Mutates TaskEventArgs.DataObject in place and returns that same instance. Only two child
        /// levels under each unit goods get the new end date; anything nested deeper keeps its old
        /// end date.
        /// </summary>
        StockUnitModel CreateStockUnitModelOfTimerTask()
        {
            StockUnitModel unitModel = TaskEventArgs.DataObject;
            DateTime endDateTime = ReadEndDate();
            foreach (StockUnitGoodsModel goods in unitModel.Goods)
            {
                foreach (StockGoodsModel goodsParent in goods.Childs)
                {
                    goodsParent.GoodsSetting.DataRangeSetting.ChangeEndDate(endDateTime);
                    foreach (StockGoodsModel goodsSon in goodsParent.Childs)
                    {
                           goodsSon.GoodsSetting.DataRangeSetting.ChangeEndDate(endDateTime);
                    }
                }
            }

            return unitModel;
        }

        /// <summary>
        /// If no goods have a screening setup, the task is flagged cancelled and finished right
        /// here. In that case serviceTask stays null, so Cancel() does not wait on it.
        /// </summary>
        void CreateServiceTask()
        {
            if (TaskEventArgs.DataObject.ReadSettedStockUnitGoodsList().Count == 0)
            {
                CyvaNix.Log.Logger.Info(string.Format("选股时，没有已设定好选股的商品及公式组, 量化选股-{0:yyyy/MM/dd HH:mm:ss.fff}无法进行, 任务取消。", DateTime.Now));
                TaskEventArgs.Cancel = true;
                TaskEventArgs.Finished = true;
                return;
            }

            // Do returns as soon as the task is queued; all of the screening work runs on the pool
            // thread.
            serviceTask = Task.Run(() =>
            {
                FilterTask();
            });
        }

        void FilterTask()
        {
            // A fresh service is created for each run. The field is also read by Cancel() and
            // HandleEexecResult, so it must be assigned before either of them uses it.
            stockUnitService = new StockUnitService();
            stockUnitService.ActionDateTime = DateTime.Now;
            string taskDesc = string.Format("定时选股-{0:yyyy/MM/dd HH:mm:ss.fff}", stockUnitService.ActionDateTime);
            // Title stays null until this line runs, so a Cancel() issued earlier logs an empty
            // title.
            Title = taskDesc;

            CyvaNix.Log.Logger.Info(string.Format("{0} 开始", taskDesc));
            try
            {
                //通知清除原有的结果
                TaskEventArgs.DataObject.ScreenResultAction?.Invoke(new UpdateScreenGoodsEventArgs(new List<ScreenGoodsResultModel>(), EUpdateScreenGoodsMode.Over));

                // An early cancellation check, made before the model is mutated and the filter set
                // is built.
                if (IsCancel)
                {
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    CyvaNix.Log.Logger.Info(string.Format("{0} 被取消", taskDesc));
                    return;
                }

                // filterUnit is the same object as TaskEventArgs.DataObject, so both arguments of
                // CreateFilterStockUnitSet below refer to one model.
                StockUnitModel filterUnit = CreateStockUnitModelOfTimerTask();

                //保存选股信息(时期及公式组描述) 与任务描述
                stockUnitService.TacticsDesc = filterUnit.ReadTacticsDesc();

                // The returned count becomes the progress total. A count of 0 means no formula
                // group takes part in the logical combination, so there is nothing to wait for.
                int totalCountOfFilterStockUnit = stockUnitService.CreateFilterStockUnitSet(filterUnit, TaskEventArgs.DataObject, TaskEventArgs.ExecResultManager ,cancelEventArgs);
                if (totalCountOfFilterStockUnit == 0)
                {
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    CyvaNix.Log.Logger.Info(string.Format("选股时，没有参与逻辑组合的公式组, 量化选股-{0:yyyy/MM/dd HH:mm:ss.fff}无法进行, 任务取消。", DateTime.Now));
                    return;
                }
                if (IsCancel)
                {
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    CyvaNix.Log.Logger.Info(string.Format("{0} 被取消", taskDesc));
                    return;
                }
                StockUnitProgressInfo progressInfo = new StockUnitProgressInfo();
                progressInfo.Caption = taskDesc;
                progressInfo.Current = 0;
                progressInfo.Total = totalCountOfFilterStockUnit;
                // Callbacks are copied to the service at this point. Handlers registered after
                // this line reach only this class, not the service.
                stockUnitService.RegistorLayerUpdateNotify(ActionDataLayerNotify);
                stockUnitService.RegistorDataUpdateNotify(ActionDataUpdateNotify);
                stockUnitService.RegistorStatusUpdateNotify(ActionStatusUpdateNotify);
                ActionProgressNotify?.Invoke(new StockUnitProgressEventArgs(TaskEventArgs.DataObject) { Msg = progressInfo.ReadDesc() });

                // The loop exits in three cases: the first completion event seen after the service
                // reports an error, all units completing, or IsCancel being set.
                while (!IsCancel)
                {
                    StockUnitCompleteEventArgs e;
                    // TryDequeue does not block. An empty queue falls through to the spin wait in
                    // the else branch.
                    if (stockUnitService.TaskCompleteQueue.TryDequeue(out e))
                    {
                        CyvaNix.Log.Logger.Info(string.Format("{0},完成选股单元:{1}({2}), 公式组:{3}， 是否出错:{4}",
                           taskDesc,
                           e.Mapping.UnitName, e.Mapping.ID, e.Mapping.CurrentLogicalFormular.ExecTacticsGroup.TacticsGroup.Seq, stockUnitService.IsHaveError)
                            );

                        // On error, the dequeued event is reported with the error message and no
                        // further events are consumed.
                        if (stockUnitService.IsHaveError)
                        {
                            e.Msg = progressInfo.ErrMsg();
                            ActionCompleteNotify?.Invoke(e);
                            IsFinished = true;
                            break;
                        }
                        else
                        {
                            // Advances the progress count. For example, with a total of 4, the
                            // third successful completion moves the count from 2 to 3 before the
                            // description is read.
                            progressInfo.Step();
                            e.Msg = progressInfo.ReadDesc();

                            //联动(股票池 标记)
                            List<NativeMarkSymbolInfo> listSymbolInfo = stockUnitService.GetMarkSymbols(e.Mapping.ID);
                            if (listSymbolInfo.Count > 0)
                            {
                                List<NativeCodeID> listCodeID = new List<NativeCodeID>();
                                listSymbolInfo.ForEach((c) => { listCodeID.Add(c.codeId); });
                                e.Mapping.UpdateMarkedSymbol(listCodeID);
                            }

                            if (e.Mapping.IsHaveConditionsOnTacticsGroup)
                            {
                                e.Mapping.UpdaeTacticPlotResult(stockUnitService);
                            }

                            ActionCompleteNotify?.Invoke(e);



                            // A false result means no further logical group was started for this
                            // mapping. Only then is overall completion checked; otherwise the loop
                            // keeps waiting for the next group's completion event.
                            if (!stockUnitService.CheckAndRunNextLogicalGroup(e.Mapping))
                            {
                                if (stockUnitService.CheckIsAllComplete())
                                {
                                    IsFinished = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // SpinUntil has no timeout here. It returns once an event is queued or
                        // Cancel() sets IsCancel, which is what lets cancellation break the outer
                        // loop.
                        SpinWait.SpinUntil(() =>
                        {
                            return !stockUnitService.TaskCompleteQueue.IsEmpty || IsCancel;
                        });
                    }
                }
                // The error flag is recorded and the workspace is marked changed on every path out
                // of the loop, before it is known whether results will be published.
                TaskEventArgs.IsError = stockUnitService.IsHaveError;
                TaskEventArgs.DataObject.WorkspaceIsChanged = true;
                //deal post event
                if (TaskEventArgs.IsError)
                {
                    // On error, statuses and error completions collected by the service are
                    // replayed to the callbacks, then all units are stopped and deleted. No
                    // results are published.
                    List<StockUnitStatusEventArgs> listStatus = stockUnitService.ReadUserCancelUnitStatusList();

                    if (ActionStatusUpdateNotify != null)
                    {
                        foreach (StockUnitStatusEventArgs item in listStatus)
                        {
                            ActionStatusUpdateNotify(item);
                        }
                    }
                    if (ActionCompleteNotify != null)
                    {
                        List<StockUnitCompleteEventArgs> listArgs = stockUnitService.ReadUnitCompleteWithErrorList();
                        foreach (var itemArg in listArgs)
                        {
                            ActionCompleteNotify(itemArg);
                        }
                    }
                    stockUnitService.StopAndDeleteAllUnit();
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    CyvaNix.Log.Logger.Info(string.Format("{0} 出错", taskDesc));
                    return;
                }
                else if (IsCancel)
                {
                    // On cancellation no results are published here. Cancel() itself reads the
                    // service's statuses and disposes it.
                    TaskEventArgs.Cancel = true;
                    TaskEventArgs.Finished = true;
                    CyvaNix.Log.Logger.Info(string.Format("{0} 被取消", taskDesc));
                    return;
                }

                // Only the successful path, with no error and no cancellation, reaches result
                // publishing.
                HandleEexecResult();
                TaskEventArgs.Finished = true;

                CyvaNix.Log.Logger.Info(string.Format("{0} 结束", taskDesc));
            }
            catch (Exception btex)
            {
                // Any exception is logged with its full text and the task is flagged cancelled and
                // finished.
                TaskEventArgs.Cancel = true;
                TaskEventArgs.Finished = true;
                CyvaNix.Log.Logger.Info(string.Format("{0} 发生异常:{1}", taskDesc, btex.ToString()));
            }
            finally
            {
                // Runs on every exit, including the early returns. IsFinished therefore means
                // FilterTask has ended, not that it succeeded.
                IsFinished = true;
            }
        }
        StockUnitService stockUnitService;

        Task serviceTask;

        /// <summary>
        /// Reads the results for the synced logical operation setting and builds two lists in step,
        /// one code ID and one display model per result.
        /// </summary>
        void HandleEexecResult()
        {
            List<ScreenExecResult> listExecResultOnLogicalOptertionSetting = TaskEventArgs.ExecResultManager.ReadScreenExecResultList(TaskEventArgs.SyncInfo.LogicalOptertionSetting);

            List<NativeCodeID> listShowIn = new List<NativeCodeID>(listExecResultOnLogicalOptertionSetting.Count);
            List<ScreenGoodsResultModel> listScreenGoods = new List<ScreenGoodsResultModel>();
            foreach (var item in listExecResultOnLogicalOptertionSetting)
            {
                listShowIn.Add(item.CodeID);

                ScreenGoodsResultModel screenGoodsResultModel = new ScreenGoodsResultModel();
                screenGoodsResultModel.DataRange.GoodsKey = new GoodsKey(item.CodeID);
                string tempMarketCode = string.Empty;
                // The lookup fills tempMarketCode by reference. When it comes back non-empty, the
                // abbreviation becomes the model's GoodsCode instead of the returned name.
                string codeName = GoodsPropertyService.Instance.GetCodeNameByCodeID(screenGoodsResultModel.DataRange.GoodsKey, ref tempMarketCode);
                if (!string.IsNullOrEmpty(tempMarketCode))
                {
                    codeName = screenGoodsResultModel.GoodsCode;
                }
                screenGoodsResultModel.GoodsAbbr = codeName;


                screenGoodsResultModel.TacticDesc = string.Format("公式组:{0}({1})", item.TacticsGroup.Seq, item.TacticsGroup.Desc);
                listScreenGoods.Add(screenGoodsResultModel);
            }

            //通知新的选股结果
            TaskEventArgs.DataObject.ScreenResultAction?.Invoke(new UpdateScreenGoodsEventArgs(listScreenGoods, EUpdateScreenGoodsMode.Append));

            bool IsForceAddMode=false;
            // The force flag is true only when the configured add mode is Append.
            if (TaskEventArgs.DataObject.TimeScreenMode.CustQuoteDataAddMode== ScreenResultCustQuoteDataAddMode.Append)
            {
                IsForceAddMode = true;
            }

            // Codes are added to a custom quote group only when one is selected.
            if (TaskEventArgs.DataObject.TimeScreenMode.SelectedCustQuoteType != null)
            {
                CustomQuoteHelper.AddToCustomQuoteGroup(TaskEventArgs.DataObject.TimeScreenMode.SelectedCustQuoteType.CustomQuotesID, listShowIn, IsForceAddMode, false, true);
            }
            string markDesc =TaskEventArgs.DataObject.TimeScreenMode.RemarkDesc;
            // With no remark configured, the mark text falls back to the service's start time,
            // shown with milliseconds.
            if (string.IsNullOrEmpty(markDesc))
            {
                markDesc = string.Format("{0:yyyy/MM/dd HH:mm:ss.fff}", stockUnitService.ActionDateTime);
            }

            CodeMarkHelper.SetCodeMark(listShowIn, (int)TaskEventArgs.DataObject.TimeScreenMode.RemarkID, markDesc);

            if (TaskEventArgs.DataObject.TimeScreenMode.IsPushMobile)
            {
                StockUnitService.PushMobile(listScreenGoods);
            }
        }

        #region IStockUnitAction

        /// <summary>
        /// May flag the task finished and cancelled synchronously if nothing is set up; otherwise
        /// it returns while screening runs in the background.
        /// </summary>
        public void Do()
        {
            CreateServiceTask();
        }

        /// <summary>
        /// Repeated calls return at once. The caller blocks, polling every 300 ms, until the
        /// service task has completed, and only then reads statuses from the service and disposes
        /// it.
        /// </summary>
        public void Cancel()
        {
            if (IsCancel)
                return;

            IsCancel = true;

            // Interrupts the service while the filter set is being built. IsCancel, set just
            // above, is what stops the polling loop.
            cancelEventArgs.Cancel = true;
            while (serviceTask != null && !serviceTask.IsCompleted)
            {
                serviceTask.Wait(300);
            }
            List<StockUnitStatusEventArgs> listStatus =new List<StockUnitStatusEventArgs> ();
            if (stockUnitService != null)

            {
                // The status list is read before Dispose, while the service still holds it.
                listStatus=( stockUnitService.ReadUserCancelUnitStatusList());
                stockUnitService.Dispose();
            }
            string msg = string.Format("{0} 取消已完成", Title);
            CyvaNix.Log.Logger.Info(msg);

            if (ActionStatusUpdateNotify != null)
            {
                foreach (StockUnitStatusEventArgs item in listStatus)
                {
                    ActionStatusUpdateNotify(item);
                }
            }

            ActionProgressNotify?.Invoke(new StockUnitProgressEventArgs(TaskEventArgs.DataObject) { Msg = msg });
        }
        public bool IsCancel { get; private set; }

        public bool IsFinished { get; private set; }

        /// <summary>
        /// Compares by reference, so only the exact model instance this action was created for
        /// matches.
        /// </summary>
        public bool IsSame(StockUnitModel stockUnitModel) { return TaskEventArgs.DataObject == stockUnitModel; }

        public string Title { get; set; }
        #endregion IStockUnitAction
    }
}
