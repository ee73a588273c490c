using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torsafen;
using BriviVik.Common;
using ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 待释放的优化对象
    /// </summary>
    public class UnitArgOptimizeInfo
    {
        public UnitArgOptimizeInfo(ResearchUnitModel unitModel)
        {
            UnitModel = unitModel;
        }

        public ResearchUnitModel UnitModel { get; private set; }

        public string UnitName { get; set; }

        public CNativeArgOptimize ArgOptimize { get; set; }
    }

    /// <summary>
    /// 策略研究 动作管理器
    /// Requests and engine notices are queued from any thread and handled on the service loop (Do).
    /// Runs asked for through SyncData go one at a time; runs asked for through ParallelExec start
    /// at once.
    /// </summary>
    public class StrategyResearchActionManager
    {
        private class ResearchActionItem
        {
            public eResearchActionType ActionType { get; set; }
            public object Data { get; set; }
        }

        private ConcurrentQueue<ResearchActionItem> ActionQueue { get; set; } = new ConcurrentQueue<ResearchActionItem>();
        private Queue<ResearchUnitTaskEventArgs> ExecQueue { get; set; } = new Queue<ResearchUnitTaskEventArgs>();
        private Dictionary<ResearchUnitModel, ResearchUnitTaskInfo> dicResearchUnitTask = new Dictionary<ResearchUnitModel, ResearchUnitTaskInfo>();
        private List<IResearchUnitAction> RunningActions { get; set; } = new List<IResearchUnitAction>();

        /// <summary>
        /// 串行执行中的动作
        /// </summary>
        private IResearchUnitAction ExecAction { get; set; }

        #region 路径

        public static string ReadWorkSpaceName(StrategyResearchModel researchModel)
        {
            return researchModel.WorkSpaceName ?? string.Empty;
        }

        public static string ReadSummaryPath(StrategyResearchModel researchModel, string taskID)
        {
            return ReadSummaryPath(ReadWorkSpaceName(researchModel), taskID);
        }

        /// <summary>
        /// 优化报告文件:用户缓存目录下的 工作空间名_任务ID.summary
        /// </summary>
        public static string ReadSummaryPath(string workSpaceName, string taskID)
        {
            Directory.CreateDirectory(AppConfig.Instance.CurrentUserCachePath);
            return Path.Combine(AppConfig.Instance.CurrentUserCachePath, $"{workSpaceName}_{taskID}.summary");
        }

        #endregion

        #region 请求

        /// <summary>
        /// 排队优化(一次一个)
        /// </summary>
        public void SyncData(StrategyResearchModel researchModel, ResearchUnitModel unitModel)
        {
            ActionQueue.Enqueue(new ResearchActionItem { ActionType = eResearchActionType.SyncData, Data = NewTask(researchModel, unitModel) });
        }

        /// <summary>
        /// 并发优化(立即启动)
        /// </summary>
        public void ParallelExec(StrategyResearchModel researchModel, ResearchUnitModel unitModel)
        {
            ActionQueue.Enqueue(new ResearchActionItem { ActionType = eResearchActionType.ParallelExec, Data = NewTask(researchModel, unitModel) });
        }

        public void DisposeNativeArgOptimize(UnitArgOptimizeInfo argOptimizeInfo)
        {
            ActionQueue.Enqueue(new ResearchActionItem { ActionType = eResearchActionType.DisposeNativeArgOptimize, Data = argOptimizeInfo });
        }

        /// <summary>
        /// 停止并移除单元的排队与运行中的优化
        /// </summary>
        public void Remove(List<ResearchUnitModel> units)
        {
            lock (dicResearchUnitTask)
            {
                foreach (ResearchUnitModel unit in units)
                {
                    ResearchUnitTaskInfo taskInfo;
                    if (dicResearchUnitTask.TryGetValue(unit, out taskInfo))
                    {
                        taskInfo.ExecTaskEventArgs.Cancel = true;
                        dicResearchUnitTask.Remove(unit);
                    }
                }
            }
            lock (RunningActions)
            {
                foreach (IResearchUnitAction action in RunningActions.Where(c => units.Any(u => c.IsSame(u))).ToList())
                {
                    action.Cancel();
                }
            }
        }

        /// <summary>
        /// 退出时取消全部运行中的优化
        /// </summary>
        public void Cancel()
        {
            lock (RunningActions)
            {
                foreach (IResearchUnitAction action in RunningActions)
                {
                    action.Cancel();
                    action.DoFinish();
                }
                RunningActions.Clear();
            }
        }

        private ResearchUnitTaskEventArgs NewTask(StrategyResearchModel researchModel, ResearchUnitModel unitModel)
        {
            ResearchUnitTaskEventArgs task = new ResearchUnitTaskEventArgs(researchModel, unitModel) { CanCancel = true };
            lock (dicResearchUnitTask)
            {
                ResearchUnitTaskInfo taskInfo;
                if (dicResearchUnitTask.TryGetValue(unitModel, out taskInfo))
                {
                    // 同一单元只保留最新的请求
                    taskInfo.ExecTaskEventArgs.Cancel = true;
                }
                else
                {
                    taskInfo = new ResearchUnitTaskInfo();
                    dicResearchUnitTask[unitModel] = taskInfo;
                }
                taskInfo.ExecTaskEventArgs = task;
            }
            return task;
        }

        #endregion

        #region 执行

        public void Do()
        {
            ResearchActionItem item;
            while (ActionQueue.TryDequeue(out item))
            {
                switch (item.ActionType)
                {
                    case eResearchActionType.SyncData:
                        ExecQueue.Enqueue((ResearchUnitTaskEventArgs)item.Data);
                        break;
                    case eResearchActionType.ParallelExec:
                        Start((ResearchUnitTaskEventArgs)item.Data);
                        break;
                    case eResearchActionType.DisposeNativeArgOptimize:
                        {
                            UnitArgOptimizeInfo info = (UnitArgOptimizeInfo)item.Data;
                            CyvaNix.Log.Logger.Info($"策略单元:{info.UnitName}, 释放优化对象");
                            info.ArgOptimize.Dispose();
                            break;
                        }
                    case eResearchActionType.ProgressNotify:
                        OnProgress((ResearchUnitProgressEventArgs)item.Data);
                        break;
                    case eResearchActionType.DataLayerNotify:
                        {
                            ResearchUnitDataLayerNotifyEventArgs e = (ResearchUnitDataLayerNotifyEventArgs)item.Data;
                            e.ResearchUnit.OnDataLayerNotifyAction?.Invoke(new ResearchUnitActionDataRange { DataLayerInfoList = e.DataLayerInfoList });
                            break;
                        }
                    case eResearchActionType.LayerProgressNotify:
                        {
                            ResearchUnitLayerProgressNotifyEventArgs e = (ResearchUnitLayerProgressNotifyEventArgs)item.Data;
                            e.ResearchUnit.OnLayerProgressNotifyAction?.Invoke(e.LayerProgressNotifyEventArgs);
                            break;
                        }
                    case eResearchActionType.LayerSettingNotify:
                        {
                            ResearchUnitLayerSettingNotifyEventArgs e = (ResearchUnitLayerSettingNotifyEventArgs)item.Data;
                            e.ResearchUnit.OnLayerSettingNotifyAction?.Invoke(new ResearchUnitActionLayerSetting { LayerSettingList = e.LayerSettingInfoList, StrategyTradeSetting = e.StrategyTradeSetting });
                            break;
                        }
                    case eResearchActionType.MsgNotify:
                        {
                            ResearchUnitMsgNotifyEventArgs e = (ResearchUnitMsgNotifyEventArgs)item.Data;
                            e.ResearchUnit.OnMsgNotifyAction?.Invoke(e.MsgEventArgs);
                            break;
                        }
                }
            }

            // 启动失败或取消后不再有通知的动作,在这里收尾
            List<IResearchUnitAction> ended;
            lock (RunningActions)
            {
                ended = RunningActions.Where(c => c.IsCancel || c.IsFinished).ToList();
            }
            foreach (IResearchUnitAction action in ended)
            {
                Finish(action);
            }

            if (ExecAction == null || ExecAction.IsFinished || ExecAction.IsCancel)
            {
                ExecAction = null;
                while (ExecQueue.Count > 0)
                {
                    ResearchUnitTaskEventArgs task = ExecQueue.Dequeue();
                    if (!task.Cancel)
                    {
                        ExecAction = Start(task);
                        break;
                    }
                }
            }
        }

        private IResearchUnitAction Start(ResearchUnitTaskEventArgs task)
        {
            if (task.Cancel)
            {
                return null;
            }
            ResearchUnitExecOptAction action = new ResearchUnitExecOptAction(task, true);
            action.RegistorProgress(e => Push(eResearchActionType.ProgressNotify, e));
            action.RegistorDataLayerNotify(e => Push(eResearchActionType.DataLayerNotify, e));
            action.RegistorLayerProgressNotify(e => Push(eResearchActionType.LayerProgressNotify, e));
            action.RegistorLayerSettingNotify(e => Push(eResearchActionType.LayerSettingNotify, e));
            action.RegistorMsgNotify(e => Push(eResearchActionType.MsgNotify, e));
            lock (RunningActions)
            {
                RunningActions.Add(action);
            }
            action.Do(0);
            return action;
        }

        private void Push(eResearchActionType actionType, object data)
        {
            ActionQueue.Enqueue(new ResearchActionItem { ActionType = actionType, Data = data });
        }

        /// <summary>
        /// 动作收尾(只做一次):保存报告并释放回调
        /// </summary>
        private void Finish(IResearchUnitAction action)
        {
            bool running;
            lock (RunningActions)
            {
                running = RunningActions.Remove(action);
            }
            if (running)
            {
                action.DoFinish();
            }
        }

        private void OnProgress(ResearchUnitProgressEventArgs e)
        {
            EResearchUnitStatus status = e.ActionGoodsItem.TaskStatus;
            bool ended = status == EResearchUnitStatus.Finished || status == EResearchUnitStatus.Cancel
                || status == EResearchUnitStatus.DataError || status == EResearchUnitStatus.RunError;
            if (e.ResearchUnitAction != null && e.ResearchUnitAction.IsCancel && !ended)
            {
                return;
            }
            if (ended && e.ResearchUnitAction != null)
            {
                Finish(e.ResearchUnitAction);
            }
            ResearchUnitModel unit = e.ResearchUnit;
            if (unit.UnitStatus != status)
            {
                unit.UnitStatus = status;
                unit.CallStatuChanged();
            }
            unit.OptimizeViewInfo.QueuePos = e.ActionGoodsItem.QueuePos;
            unit.CallProgressChanged();
            if (status == EResearchUnitStatus.Finished)
            {
                unit.CallDataReset();
            }
        }

        #endregion
    }
}
