/*
 * Runs one native parameter optimization for a research unit model and passes its native callbacks
 * on to the delegates that callers register. A constructor builds the report arguments and
 * trade-goods list from the unit model, reuses or creates the CNativeArgOptimize cached on that
 * model, and registers an ArgOptimizeSpi whose delegates and events point back at this object. Do
 * resets the native trade-solution setting and starts the run. The native callbacks then update
 * the view info and report arguments and forward wrapped event arguments to the Registor
 * delegates. The result callback applies the best parameters unless cancelled and sends a Finished
 * progress event. DoFinish stamps the final state, saves a summary report under a new task ID when
 * the run ended normally, and unhooks every callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.NativeSpi;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// The unit model in TaskEventArgs.DataObject is shared state: its optimize setting, view info,
    /// trade settings, tactics and cached native optimizer are all read and written in place by
    /// this class.
    /// </summary>
    public class ResearchUnitExecOptAction : IResearchUnitAction
    {
        #region field

        /// <summary>
        /// Report arguments built in the constructor; bar count, trade setting, finish flag, task
        /// state and task ID are written into it while the run proceeds and in DoFinish.
        /// </summary>
        private COptimizeRptArgs m_OptimizeRptArgs;
        /// <summary>
        /// Callback sink handed to the native optimizer; ReleaseArgOptimizeSpi detaches its
        /// handlers and sets it to null, so after DoFinish no native callback reaches this
        /// instance.
        /// </summary>
        private ArgOptimizeSpi argOptimizeSpi = new ArgOptimizeSpi();
        /// <summary>
        /// The same object as DataObject.OptimizeViewInfo, so status and result updates made here
        /// are visible through the unit model.
        /// </summary>
        private COptimizeRptViewInfo m_OptimizeRptViewInfo;
        /// <summary>
        /// Taken from DataObject.NativeArgOptimize when one is cached there, so several actions on
        /// the same unit model work on one native optimizer.
        /// </summary>
        private CNativeArgOptimize m_NativeArgOptimize;
        /// <summary>
        /// The same object as DataObject.OptimizeSetting; the constructor overwrites its Code, and
        /// the result callback writes the optimal parameters into its layers.
        /// </summary>
        private COptimizeSetting m_optimizeSetting;

        #endregion

        #region property

        /// <summary>
        /// Null when the action runs standalone; Do starts the calc timer only in that case, and
        /// the Finished event reports this owner unless NotifySelf is set.
        /// </summary>
        public IResearchUnitAction OwnerAction { get; private set; }
        /// <summary>
        /// Set only by the boolean constructor; when true the Finished event names this action
        /// instead of OwnerAction.
        /// </summary>
        private bool NotifySelf { get; set; }

        public string OptimizeTaskName { get; private set; }

        #endregion

        #region Ctor

        private string ReadOptimizeTaskName(ResearchUnitModel researchUnitModel)
        {
            return researchUnitModel.ShowName;
        }

        /// <summary>
        /// Fills the list with null placeholders first so Parallel.For can assign each slot by
        /// index without resizing the list from several threads. The main goods, if any, are
        /// inserted at index 0 afterwards. Example: three children plus a Main give four entries,
        /// Main first and then the children in their original order.
        /// </summary>
        private List<TradeGoodsModel> ReadOptimizeTradeGoodList(ResearchUnitModel researchUnitModel)
        {
            var listTradeGoods = new List<TradeGoodsModel>();
            foreach (var researchGoodsModel in researchUnitModel.Childs)
            {
                listTradeGoods.Add(null);
            }
            Parallel.For(0, researchUnitModel.Childs.Count, (index) =>
            {
                var researchGoodsModel = researchUnitModel.Childs[index];
                listTradeGoods[index] = new TradeGoodsModel(researchGoodsModel.GoodsSetting);
            });
            if (researchUnitModel.Main != null)
            {
                listTradeGoods.Insert(0, new TradeGoodsModel(researchUnitModel.Main.GoodsSetting));
            }
            return listTradeGoods;
        }

        /// <summary>
        /// Builds the native optimizer from the unit's profile and converted optimize settings when
        /// none is cached, and passes no trade solution to the report arguments.
        /// </summary>
        public ResearchUnitExecOptAction(ResearchUnitTaskEventArgs researchUnitTaskEventArgs, IResearchUnitAction ownerAction)
        {
            OwnerAction = ownerAction;
            TaskEventArgs = researchUnitTaskEventArgs;

            // The two status delegates are assigned, replacing any earlier value, while the four
            // notifications are added as event handlers; ReleaseArgOptimizeSpi undoes both kinds.
            argOptimizeSpi.ArgOptimizeStatusDelegate = OnCurrentOptimizeStatus;
            argOptimizeSpi.OptimizedResultDelegate = OnOptimizedResultDelegate;
            argOptimizeSpi.OptimizeDataLayerNotify += OnOptimizeDataLayerNotify;
            argOptimizeSpi.OptimizeLayerProgressgNotify += OnOptimizeLayerProgressgNotify;
            argOptimizeSpi.OptimizeLayerSettingNotify += OnOptimizeLayerSettingNotify;
            argOptimizeSpi.OptimizeMsgNotify += OnOptimizeMsgNotify;

            m_optimizeSetting = researchUnitTaskEventArgs.DataObject.OptimizeSetting;
            m_OptimizeRptViewInfo = researchUnitTaskEventArgs.DataObject.OptimizeViewInfo;
            // Writes the view-info task name into the shared optimize setting, so the unit model's
            // setting changes too.
            m_optimizeSetting.Code = m_OptimizeRptViewInfo.TaskName;
            OptimizeTaskName = ReadOptimizeTaskName(researchUnitTaskEventArgs.DataObject);
            m_OptimizeRptArgs = new COptimizeRptArgs(researchUnitTaskEventArgs.DataObject.GroupName, researchUnitTaskEventArgs.DataObject.UnitName,
                                ReadOptimizeTradeGoodList(researchUnitTaskEventArgs.DataObject),
                                null,
                                researchUnitTaskEventArgs.DataObject.OptimizeSetting,
                                researchUnitTaskEventArgs.DataObject.ReportCalcSetting,
                                researchUnitTaskEventArgs.DataObject.TacticTradeSetting)
            {
                Target = m_OptimizeRptViewInfo.nTarget,
                TargetDesc = m_OptimizeRptViewInfo.TargetDesc,
                TaskStateDesc = m_OptimizeRptViewInfo.TaskStateDesc
            };
            // A native optimizer already cached on the model is reused as is, and the data-layer
            // snapshot is left untouched.
            if (researchUnitTaskEventArgs.DataObject.NativeArgOptimize != null)
            {
                m_NativeArgOptimize = researchUnitTaskEventArgs.DataObject.NativeArgOptimize;
            }
            else
            {
                m_NativeArgOptimize = new CNativeArgOptimize(torsafen.NativeTradeSolutionType.TS_TYPE_STRATEGYSTUDY,
                                                                 researchUnitTaskEventArgs.DataObject.ConvertToProfile(),
                                                                 researchUnitTaskEventArgs.DataObject.OptimizeSetting.ConvertToNativeArgOptimize(researchUnitTaskEventArgs.Owner.WorkSpaceName,
                                                                                                                                                     researchUnitTaskEventArgs.DataObject.ReportCalcSetting,
                                                                                                                                                     researchUnitTaskEventArgs.DataObject.TacticTradeSetting));
                // The new optimizer is cached on the model together with a copy of the current
                // data-layer info, so later actions for the same unit reuse it.
                researchUnitTaskEventArgs.DataObject.NativeArgOptimize = m_NativeArgOptimize;
                researchUnitTaskEventArgs.DataObject.MemmoryDataLayerInfo = researchUnitTaskEventArgs.DataObject.DataLayerInfo;
            }
            // Registering the sink must follow the choice of m_NativeArgOptimize, because it
            // routes the native callbacks into this instance.
            m_NativeArgOptimize.registerStatusSpi(argOptimizeSpi);
        }

        /// <summary>
        /// Chains to the owner constructor with a null owner, then records NotifySelf after that
        /// constructor finishes.
        /// </summary>
        public ResearchUnitExecOptAction(ResearchUnitTaskEventArgs researchUnitTaskEventArgs, Boolean notifySelf)
            : this(researchUnitTaskEventArgs, null as IResearchUnitAction)
        {
            NotifySelf = notifySelf;
        }

        /// <summary>
        /// Same setup as the owner constructor, except that the given trade solution goes into the
        /// report arguments and, when nothing is cached, the native optimizer is built from it
        /// instead of from the unit's profile.
        /// </summary>
        public ResearchUnitExecOptAction(ResearchUnitTaskEventArgs researchUnitTaskEventArgs, torsafen.CNativeTradeSolution tradeSolution, IResearchUnitAction ownerAction)
        {
            OwnerAction = ownerAction;
            TaskEventArgs = researchUnitTaskEventArgs;

            argOptimizeSpi.ArgOptimizeStatusDelegate = OnCurrentOptimizeStatus;
            argOptimizeSpi.OptimizedResultDelegate = OnOptimizedResultDelegate;
            argOptimizeSpi.OptimizeDataLayerNotify += OnOptimizeDataLayerNotify;
            argOptimizeSpi.OptimizeLayerProgressgNotify += OnOptimizeLayerProgressgNotify;
            argOptimizeSpi.OptimizeLayerSettingNotify += OnOptimizeLayerSettingNotify;
            argOptimizeSpi.OptimizeMsgNotify += OnOptimizeMsgNotify;

            m_optimizeSetting = researchUnitTaskEventArgs.DataObject.OptimizeSetting;
            m_OptimizeRptViewInfo = researchUnitTaskEventArgs.DataObject.OptimizeViewInfo;
            m_optimizeSetting.Code = m_OptimizeRptViewInfo.TaskName;
            OptimizeTaskName = ReadOptimizeTaskName(researchUnitTaskEventArgs.DataObject);
            m_OptimizeRptArgs = new COptimizeRptArgs(researchUnitTaskEventArgs.DataObject.GroupName, researchUnitTaskEventArgs.DataObject.UnitName,
                                ReadOptimizeTradeGoodList(researchUnitTaskEventArgs.DataObject),
                                tradeSolution,
                                researchUnitTaskEventArgs.DataObject.OptimizeSetting,
                                researchUnitTaskEventArgs.DataObject.ReportCalcSetting,
                                researchUnitTaskEventArgs.DataObject.TacticTradeSetting)
            {
                Target = m_OptimizeRptViewInfo.nTarget,
                TargetDesc = m_OptimizeRptViewInfo.TargetDesc,
                TaskStateDesc = m_OptimizeRptViewInfo.TaskStateDesc
            };
            m_optimizeSetting = researchUnitTaskEventArgs.DataObject.OptimizeSetting;
            m_OptimizeRptViewInfo = researchUnitTaskEventArgs.DataObject.OptimizeViewInfo;

            if (researchUnitTaskEventArgs.DataObject.NativeArgOptimize != null)
            {
                m_NativeArgOptimize = researchUnitTaskEventArgs.DataObject.NativeArgOptimize;
            }
            else
            {
                m_NativeArgOptimize = new CNativeArgOptimize(torsafen.NativeTradeSolutionType.TS_TYPE_STRATEGYSTUDY, tradeSolution);
                researchUnitTaskEventArgs.DataObject.NativeArgOptimize = m_NativeArgOptimize;
                researchUnitTaskEventArgs.DataObject.MemmoryDataLayerInfo = researchUnitTaskEventArgs.DataObject.DataLayerInfo;
            }
            m_NativeArgOptimize.registerStatusSpi(argOptimizeSpi);
        }
        #endregion

        #region 事件注册

        public ResearchUnitTaskEventArgs TaskEventArgs { get; private set; }

        #region Progress

        /// <summary>
        /// Only one delegate is kept per notification kind; each Registor call replaces the
        /// previous one.
        /// </summary>
        private Action<ResearchUnitProgressEventArgs> ActionProgress { get; set; }
        /// <summary>
        /// 注册进度通知
        /// </summary>
        /// <param name="actionProgress">进度通知委托</param>
        public void RegistorProgress(Action<ResearchUnitProgressEventArgs> actionProgress)
        {
            ActionProgress = actionProgress;
        }

        private Action<ResearchUnitDataLayerNotifyEventArgs> ActionDataLayerNotify { get; set; }
        /// <summary>
        /// 数据层通知
        /// 要计算的数据层通知
        /// </summary>
        /// <param name="actionDataLayerNotify">数据层信息回调委托</param>
        #endregion

        #region 更新数据层通知
        public void RegistorDataLayerNotify(Action<ResearchUnitDataLayerNotifyEventArgs> actionDataLayerNotify)
        {
            ActionDataLayerNotify = actionDataLayerNotify;
        }

        private Action<ResearchUnitLayerProgressNotifyEventArgs> ActionLayerProgressNotify { get; set; }
        /// <summary>
        /// 各个参数层进度改变通知
        /// </summary>
        /// <param name="actionLayerProgressNotify"></param>
        public void RegistorLayerProgressNotify(Action<ResearchUnitLayerProgressNotifyEventArgs> actionLayerProgressNotify)
        {
            ActionLayerProgressNotify = actionLayerProgressNotify;
        }

        private Action<ResearchUnitLayerSettingNotifyEventArgs> ActionLayerSettingNotify { get; set; }
        /// <summary>
        /// 参数层发生改变，或者推荐参数发生改变，发生通知
        /// </summary>
        /// <param name="actionLayerSettingNotify"></param>
        public void RegistorLayerSettingNotify(Action<ResearchUnitLayerSettingNotifyEventArgs> actionLayerSettingNotify)
        {
            ActionLayerSettingNotify = actionLayerSettingNotify;
        }

        private Action<ResearchUnitMsgNotifyEventArgs> ActionMsgNotify { get; set; }

        /// <summary>
        /// 注册消息改变通知
        /// </summary>
        /// <param name="actionMsgNotify">优化消息通知</param>
        public void RegistorMsgNotify(Action<ResearchUnitMsgNotifyEventArgs> actionMsgNotify)
        {
            ActionMsgNotify = actionMsgNotify;
        }
        /// <summary>
        /// 优化过程中数据层发生通知改变
        /// </summary>
        /// <param name="sender">通知者</param>
        /// <param name="e">数据层信息层</param>
        private void OnOptimizeDataLayerNotify(Object sender, OptimizeDataLayerNotifyEventArgs e)
        {
            // Nothing is updated unless a data-layer listener is registered.
            if (ActionDataLayerNotify != null)
            {
                // The bar count comes from the first data layer in the list and is copied into the
                // model's view info, the report arguments and the report arguments' own view info.
                TaskEventArgs.DataObject.OptimizeViewInfo.BarCount = e.DataLayerInfoList[0].barCount;
                m_OptimizeRptArgs.BarCount = TaskEventArgs.DataObject.OptimizeViewInfo.BarCount;
                m_OptimizeRptArgs.ViewInfo.BarCount = m_OptimizeRptArgs.BarCount;
                ActionDataLayerNotify(new ResearchUnitDataLayerNotifyEventArgs(TaskEventArgs.DataObject, e.DataLayerInfoList));
            }
        }

        /// <summary>
        /// 优化过程中层进度改变，某一层进度更新了
        /// </summary>
        /// <param name="sender">通知者</param>
        /// <param name="e">层进度信息通知</param>
        private void OnOptimizeLayerProgressgNotify(Object sender, OptimizeLayerProgressNotifyEventArgs e)
        {
            if (ActionLayerProgressNotify != null)
            {
                // Only layer 0 updates the bar count, using its total bar number.
                if (e.LayerIndex == 0)
                {
                    TaskEventArgs.DataObject.OptimizeViewInfo.BarCount = (int)e.KLineDataInfo.nTotalBar;
                    m_OptimizeRptArgs.BarCount = TaskEventArgs.DataObject.OptimizeViewInfo.BarCount;
                    m_OptimizeRptArgs.ViewInfo.BarCount = m_OptimizeRptArgs.BarCount;
                }
                ActionLayerProgressNotify(new ResearchUnitLayerProgressNotifyEventArgs(TaskEventArgs.DataObject, e));
            }
        }

        /// <summary>
        /// 优化过程中推荐参数改变，某一层推荐改变，包括是固定还是非固定，或者改变推荐
        /// </summary>
        /// <param name="sender">通知者</param>
        /// <param name="e">层设置信息</param>
        private void OnOptimizeLayerSettingNotify(Object sender, OptimizeLayerSettingNotifyEventArgs e)
        {
            // The trade setting is applied whether or not a layer-setting listener is registered.
            Logger.Info($"OnOptimizeLayerSettingNotify:{OptimizeTaskName}, LayerSetting Count:{e.LayerSettingInfoList.Count}");
            OnStrategyTradeSetting(e.StrategyTradeSetting);
            if (ActionLayerSettingNotify != null)
            {
                ActionLayerSettingNotify(new ResearchUnitLayerSettingNotifyEventArgs(TaskEventArgs.DataObject, e.LayerSettingInfoList, e.StrategyTradeSetting));
            }
        }

        /// <summary>
        /// 优化过程中，某些消息层发生推送，优化各个层消息，优化进度消息，优化信息消息，优化错误消息
        /// </summary>
        /// <param name="sender">通知者</param>
        /// <param name="e">优化消息层通知参数</param>
        private void OnOptimizeMsgNotify(Object sender, OptimizeMsgEventArgs e)
        {
            ActionMsgNotify?.Invoke(new ResearchUnitMsgNotifyEventArgs(TaskEventArgs.DataObject, e));
        }
        #endregion
        #endregion

        #region native 回调

        /// <summary>
        /// The view info is updated on every status callback, even with no progress listener. The
        /// native status then maps to a unit status: anything not listed stays Running, and the
        /// queue position is passed on only for ARG_OPT_WAIT, otherwise it is 0.
        /// </summary>
        private void OnCurrentOptimizeStatus(torsafen.NativeCurrentOptInfo optInfo)
        {
            m_OptimizeRptViewInfo.Updata(optInfo);
            if (ActionProgress != null)
            {
                var taskStatus = EResearchUnitStatus.Running;
                var queuePos = 0;
                if (optInfo.opt_status == torsafen.NativeOptimizeStatus.ARG_OPT_CANCEL)
                {
                    taskStatus = EResearchUnitStatus.Cancel;
                    Logger.Info($"OnCurrentOptimizeStatus:{OptimizeTaskName}, TaskState:Cancel");
                }
                else if (optInfo.opt_status == torsafen.NativeOptimizeStatus.ARG_OPT_DATAERROR)
                {
                    taskStatus = EResearchUnitStatus.DataError;
                    Logger.Info($"OnCurrentOptimizeStatus:{OptimizeTaskName}, TaskState:DataError");
                }
                else if (optInfo.opt_status == torsafen.NativeOptimizeStatus.ARG_OPT_RUNERROR)
                {
                    taskStatus = EResearchUnitStatus.RunError;
                    Logger.Info($"OnCurrentOptimizeStatus:{OptimizeTaskName}, TaskState:RunError");
                }
                else if (optInfo.opt_status == torsafen.NativeOptimizeStatus.ARG_OPT_WAIT)
                {
                    taskStatus = EResearchUnitStatus.Wait;
                    queuePos = optInfo.queuePos;
                }
                else if (optInfo.opt_status == torsafen.NativeOptimizeStatus.ARG_OPT_WAIT)
                {
                    taskStatus = EResearchUnitStatus.Wait;
                    queuePos = optInfo.queuePos;
                }
                var taskEventArgs = new ResearchUnitProgressEventArgs(TaskEventArgs.DataObject,
                    new ResearchUnitActionGoodsItem
                    {
                        TaskStatus = taskStatus,
                        QueuePos = queuePos,
                    });
                // Progress events name this action, while the Finished event from the result
                // callback names OwnerAction unless NotifySelf is set.
                taskEventArgs.ResearchUnitAction = this;
                ActionProgress(taskEventArgs);
            }
        }

        /// <summary>
        /// The best parameters are applied only when the run was not cancelled. The result's note,
        /// data range, finish time and filter count are always stored, IsFinish is set for
        /// DoFinish, and ActionProgress is cleared after the final event so nothing more is
        /// reported.
        /// </summary>
        private void OnOptimizedResultDelegate(torsafen.NativeOptimalResult optimalResult)
        {
            Logger.Info($"OnOptimizedResultDelegate:{OptimizeTaskName}, IsCancel:{IsCancel}");
            var taskEventArgs = new ResearchUnitProgressEventArgs(TaskEventArgs.DataObject,
                new ResearchUnitActionGoodsItem
                {
                    TaskStatus = EResearchUnitStatus.Finished,
                })
            {
                ResearchUnitAction = OwnerAction
            };
            if (NotifySelf)
            {
                taskEventArgs.ResearchUnitAction = this;
            }
            if (IsCancel)
            {
                // A cancelled run still ends with one progress event, but with status Cancel
                // instead of Finished.
                taskEventArgs.ActionGoodsItem.TaskStatus = EResearchUnitStatus.Cancel;
            }
            else
            {
                // The optimal parameters are written into the setting's layers, and the last
                // layer, if any, is then applied to the unit's tactics.
                ClientHelper.UpdateOptimizeParameters(optimalResult.@params, m_optimizeSetting.OptimizeLayers);
                ClientHelper.ApplyLayerToTactics(m_optimizeSetting.OptimizeLayers.LastOrDefault(), TaskEventArgs.DataObject.Tactics);
            }
            m_OptimizeRptViewInfo.OptimitalTemplateDesc = optimalResult.note;
            m_OptimizeRptViewInfo.SetDataRangeBeginEnd(optimalResult.beginBarTime, optimalResult.endBarTime);
            m_OptimizeRptViewInfo.FinishedTime = optimalResult.finishTime;
            m_OptimizeRptViewInfo.ResultCount = optimalResult.filterCount;
            m_OptimizeRptArgs.IsFinish = true;
            IsFinished = true;
            if (ActionProgress != null)
            {
                ActionProgress(taskEventArgs);
            }
            ActionProgress = null;
        }

        /// <summary>
        /// Order matters here: the tactic trade setting is updated before the report calc setting
        /// is refreshed from it.
        /// </summary>
        private void OnStrategyTradeSetting(torsafen.NativeStrategyTradeSetting tradeSetting)
        {
            m_OptimizeRptArgs.UpdateTradeSetting(tradeSetting);
            TaskEventArgs.DataObject.TacticTradeSetting.Update(tradeSetting);
            TaskEventArgs.DataObject.ReportCalcSetting.Update(TaskEventArgs.DataObject.TacticTradeSetting);
        }
        #endregion

        #region 操作

        #region Do

        /// <summary>
        /// A threadnum of 0 or less falls back to the configured thread count; for example, Do(0)
        /// with thread_num 8 starts 8 threads, and Do(4) starts 4. A Wait progress event goes out
        /// before anything native is called.
        /// </summary>
        public void Do(int threadnum)
        {
            // Only a standalone action starts and resets the calc timer.
            if (OwnerAction == null)
            {
                m_OptimizeRptViewInfo.BeginCalcTime();
                m_OptimizeRptViewInfo.ResetElapsed();
            }
            m_OptimizeRptArgs.IsFinish = false;
            if (ActionProgress != null)
            {
                var taskEventArgs = new ResearchUnitProgressEventArgs(TaskEventArgs.DataObject,
                    new ResearchUnitActionGoodsItem
                    {
                        TaskStatus = EResearchUnitStatus.Wait,
                    });
                ActionProgress(taskEventArgs);
            }
            // The native arguments are rebuilt on each call from the current optimize setting, the
            // report calc setting and the unit's trade setting.
            var cNativeArgOptimize = m_optimizeSetting.ConvertToNativeArgOptimize(
                TaskEventArgs.Owner.WorkSpaceName,
                m_OptimizeRptArgs.ReportCalcSetting,
                TaskEventArgs.DataObject.TacticTradeSetting);
            var threadNums = threadnum > 0 ? threadnum : cNativeArgOptimize.thread_num;
            Logger.Info($"研究单元:{TaskEventArgs.DataObject.ShowName}, 开始重设优化设定....");
            // If resetting the trade-solution setting fails, the action is marked finished and the
            // optimization is never started.
            if (!m_NativeArgOptimize.SetTradeSlnSetting(TaskEventArgs.DataObject.ConvertToSnSetting()))
            {
                IsFinished = true;
                Logger.Info($"研究单元重设优化设定失败!");
                return;
            }
            Logger.Info($"研究单元:{TaskEventArgs.DataObject.ShowName}, 开始启动优化....");
            // A failed start also marks the action finished; no result callback is expected then.
            if (!m_NativeArgOptimize.BeginOptimize(cNativeArgOptimize, threadNums))
            {
                IsFinished = true;
                Logger.Info($"研究单元启动优化失败");
            }
        }
        #endregion

        #region Cancel

        /// <summary>
        /// Repeated calls do nothing. Setting IsDisposed also stops DoFinish from saving a summary
        /// report for this run.
        /// </summary>
        public void Cancel()
        {
            if (IsCancel)
            {
                return;
            }
            IsCancel = true;
            IsDisposed = true;
            // The native cancel call runs between two log lines, so the log shows when the cancel
            // was asked for and when it returned.
            var cNativeArgOptimize = m_NativeArgOptimize;
            if (cNativeArgOptimize != null)
            {
                Logger.Info($"策略单元:{OptimizeTaskName} 取消优化开始");
                cNativeArgOptimize.CancelOptimize();
                Logger.Info($"策略单元:{OptimizeTaskName} 取消优化结束");
            }
        }
        #endregion

        #region Dispose

        public Boolean IsDisposed { get; set; }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
        }

        #endregion

        #region ReleaseArgOptimizeSpi

        /// <summary>
        /// StackFrame(1) logs the name of the calling method. The native sink is unregistered only
        /// while the model still holds a native optimizer and is not disposed, and any exception
        /// from that call is logged rather than thrown. The sink's handlers are then detached and
        /// the field set to null, so a second call skips that block.
        /// </summary>
        private void ReleaseArgOptimizeSpi()
        {
            StackFrame stackFrame = new StackFrame(1);
            Logger.Info($"策略单元:{OptimizeTaskName}, ResearchUnitExecOptAction---ReleaseArgOptimizeSpi({TaskEventArgs.DataObject.NativeArgOptimize != null}), " +
                                  $"Come From:{stackFrame.GetMethod().Name}, UnitModel IsDesposed:{TaskEventArgs.DataObject.IsDesposed}");

            if (TaskEventArgs.DataObject.NativeArgOptimize != null && !TaskEventArgs.DataObject.IsDesposed)
            {
                try
                {
                    m_NativeArgOptimize.registerStatusSpi(null);
                }
                catch (Exception ex)
                {
                    Logger.Info($"策略单元:{OptimizeTaskName}, ResearchUnitExecOptAction---DoFinish 发生异常:{ex.Message}");
                }
            }
            if (argOptimizeSpi != null)
            {
                argOptimizeSpi.ArgOptimizeStatusDelegate = null;
                argOptimizeSpi.OptimizedResultDelegate = null;
                argOptimizeSpi.OptimizedReFilterResultDelegate = null;
                argOptimizeSpi.OptimizeDataLayerNotify -= OnOptimizeDataLayerNotify;
                argOptimizeSpi.OptimizeLayerProgressgNotify -= OnOptimizeLayerProgressgNotify;
                argOptimizeSpi.OptimizeLayerSettingNotify -= OnOptimizeLayerSettingNotify;
                argOptimizeSpi.OptimizeMsgNotify -= OnOptimizeMsgNotify;
                argOptimizeSpi = null;
            }
            ActionProgress = null;
            ActionDataLayerNotify = null;
        }
        #endregion
        #endregion

        #region 功能
        /// <summary>
        /// 该优化任务是否已经取消
        /// </summary>
        public Boolean IsCancel { get; private set; }

        /// <summary>
        /// Set by the result callback, by a failed Do and by DoFinish.
        /// </summary>
        public Boolean IsFinished { get; private set; }

        /// <summary>
        /// Compares by reference, so an equal but separate model instance does not match.
        /// </summary>
        public Boolean IsSame(ResearchUnitModel researchUnitModel)
        {
            return ReferenceEquals(TaskEventArgs.DataObject, researchUnitModel);
        }

        /// <summary>
        /// Meant to run after the result callback. The final state is ARG_OPT_CANCEL if the view
        /// info reports a cancel, otherwise ARG_OPT_OVER, and it is copied into the report
        /// arguments before the save check.
        /// </summary>
        public void DoFinish()
        {
            StackFrame stackFrame = new StackFrame(1);
            Logger.Info($"策略单元:{OptimizeTaskName}, ResearchUnitExecOptAction---DoFinish Come From:{stackFrame.GetMethod().Name}" +
                $"---TaskStatus:{TaskEventArgs.DataObject.UnitStatus}, IsDisposed:{IsDisposed}, UnitModel IsDesposed:{TaskEventArgs.DataObject.IsDesposed}");
            IsFinished = true;
            m_OptimizeRptArgs.TaskState = m_OptimizeRptViewInfo.TaskState = m_OptimizeRptViewInfo.bIsCancel ?
                torsafen.NativeOptimizeStatus.ARG_OPT_CANCEL : torsafen.NativeOptimizeStatus.ARG_OPT_OVER;
            m_OptimizeRptArgs.ViewInfo.CopySubInfo(m_OptimizeRptViewInfo);
            m_OptimizeRptArgs.GetAllPropertyFromViewInfo();
            // A report is saved only when the run was not cancelled, the result callback set
            // IsFinish, and Cancel has not set IsDisposed.
            if (!m_OptimizeRptViewInfo.bIsCancel && m_OptimizeRptArgs.IsFinish && !IsDisposed)
            {
                // Each saved run gets a fresh GUID task ID, which is copied to the child reports,
                // stored on the model and recorded with its workspace name in OptTask.
                m_OptimizeRptArgs.TaskID = Guid.NewGuid().ToString();

                m_OptimizeRptArgs.CopyTaskIdToChilds();
                TaskEventArgs.DataObject.OptimizeTaskID = m_OptimizeRptArgs.TaskID;
                TaskEventArgs.DataObject.IsSaveOptimizeTaskID = false;
                TaskEventArgs.DataObject.OptimizeSpaceNameModel = new UnitNameBaseModel(m_OptimizeRptArgs.OptimizeSetting);
                var workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(TaskEventArgs.Owner);
                TaskEventArgs.DataObject.OptTask.Add(m_OptimizeRptArgs.TaskID, workSpaceName);
                try
                {
                    // The summary file path is built from the workspace name and task ID;
                    // persisted reports are cleared only after the save, and both steps are
                    // skipped once the model is disposed.
                    if (!TaskEventArgs.DataObject.IsDesposed)
                    {
                        m_NativeArgOptimize.saveSummaryReport(StrategyResearchActionManager.ReadSummaryPath(workSpaceName, m_OptimizeRptArgs.TaskID));
                        m_NativeArgOptimize.clearPersistReports();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Info($"策略单元:{OptimizeTaskName}, ResearchUnitExecOptAction---DoFinish 发生异常:{ex.Message}");
                }
            }
            m_OptimizeRptViewInfo.EndCalcTime();
            // The end time is recorded before the callbacks are released.
            ReleaseArgOptimizeSpi();
        }

        public Boolean CanCancel()
        {
            return TaskEventArgs.CanCancel;
        }
        #endregion
    }
}
