/*
 * Keeps a queue of batch parameter-optimization tasks in step with a native optimizer engine. Each
 * engine task is mirrored by a COptimizeRptArgs that sits in one of two UI lists, running or
 * finished, and in a task collection looked up by task ID and by group, unit and task name. The
 * engine reports back through the overridden on* methods, which find the task by ID and update its
 * status, layer data and best parameters; result callbacks are posted to the main form with
 * BeginInvoke. Public methods call the engine first and then change the local lists, which are
 * renumbered afterwards. SaveTaskProfile only sets a flag, and CheckSaveTaskProfile, hooked to
 * AppConfig.Instance.ThreadWork by Init, writes the profile on a later tick.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using torsafen;
using Microsoft.Practices.ServiceLocation;


namespace ZenleTec.Modules.Rpt.Services
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// 批量优化服务
    /// </summary>
    [Export(typeof(IBatchOptimizeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]

    public class BatchOptimizeService: CNativeMultiArgOptimizeSpi, IBatchOptimizeService
    {
        //-----------------------------------------------------------------------------
        #region 回调接口实现

        /// <summary>
        /// 运行状态改变时的回调
        /// @param task_id - 任务ID
        /// @param status - 任务状态
        /// </summary>
        public override void onStatus(string task_id, NativeMultiOptStatus status)
        {
            // Callbacks are matched to local tasks by engine task ID. An ID that taskCollection
            // does not hold is ignored, and so is a null or empty ID, because Read returns null
            // for it. This covers tasks already deleted from the lists.
            var task = taskCollection.Read(task_id);
            if (task == null)
            {
                return;
            }

            // The view info takes in the whole status first, so the IsStateError check below sees
            // this status and not the previous one.
            task.ViewInfo.Updata(status);

            // The comparison uses the enum's order, so total_count is copied only for statuses at
            // or before ARG_OPT_OVER. Later statuses leave TotalNum as it was.
            if (status.status <= NativeOptimizeStatus.ARG_OPT_OVER)
            {
                task.TotalNum = task.ViewInfo.TotalNum = status.total_count;
            }

            if (task.ViewInfo.IsStateError)
            {
                //出错了，就以当前时间作为完成时间
                task.ViewInfo.UpdateFinishTimeWithNow();
            }
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 优化任务中品种一级数据更新时的回调
        /// @param task_id - 任务ID
        /// @param info - 品种数据列表
        /// </summary>
        public override void onDataLayerInfo(string task_id, NativeDataLayerInfo[] info)
        {
            // Same ID guard as onStatus. The whole per-layer array goes to the array overload of
            // UpdataDataLayerInfo, which treats element 0 as the master layer.
            var task = taskCollection.Read(task_id);
            if (task == null)
            {
                return;
            }

            UpdataDataLayerInfo(task, info);
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 初始K线读取的读K线进度更新，进度更新后，回调此接口，在此接口界面查询此次读取的K线数量、时间区间。
        /// </summary>
        /// <param name="task_id">任务ID</param>
        /// <param name="layerIndex">层的索引</param>
        /// <param name="nativeCodeID">合约代码</param>
        /// <param name="nativeKlineDataInfo">已读K线的数量及时间区间</param>
        public override void onKlineProgressUpdate(string task_id, ulong layerIndex, NativeCodeID nativeCodeID, NativeKlineDataInfo nativeKlineDataInfo)
        {
            // Progress for one layer. The ulong layer index is narrowed to int; index 0 updates
            // the task itself, and any other index updates the goods at that position.
            var task = taskCollection.Read(task_id);
            if (task == null)
            {
                return;
            }

            UpdataDataLayerInfo(task, (int)layerIndex, nativeKlineDataInfo);
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 参数优化结果创建回调
        /// @param task_id - 任务ID
        /// @param result - 参数优化结果
        /// </summary>
        public override void onFilterData(string task_id, NativeOptimalResult result)
        {
            // The task is found on the callback's thread, but the update below is posted to the
            // main form's thread with BeginInvoke. The callback returns without waiting, and the
            // UI-bound objects and ApplyParamtersToChart run on the UI thread.
            var task = taskCollection.Read(task_id);
            if (task == null)
            {
                return;
            }

            AppHelper.MainForm.BeginInvoke((Action)(() =>
            {
                UpdateOptimalParams(task, result);
            }));
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 重新过滤后的参数优化结果回调
        /// @param task_id - 任务ID
        /// @param result - 参数组合
        /// @param filterCount - 过滤后的结果数量
        /// </summary>
        public override void onReFilterData(string task_id, NativeOptimalParams result, long filterCount)
        {
            var task = taskCollection.Read(task_id);
            if (task == null)
            {
                return;
            }

            // Same marshalling as onFilterData. filterCount is passed through and becomes
            // ViewInfo.ResultCount even if result turns out to be null.
            AppHelper.MainForm.BeginInvoke((Action)(() =>
            {
                UpdateOptimalParams(task, result, filterCount);
            }));
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 层设置更新时的回调
        /// @param task_id - 任务ID
        /// @param settings - 层设置
        /// @param tradeSetting - 策略交易设置
        /// </summary>
        public override void onLayerSetting(string task_id, List<NativeLayerSetting> settings, NativeStrategyTradeSetting tradeSetting)
        {
            var task = taskCollection.Read(task_id);
            if (task == null)
            {
                return;
            }

            // The layer list and the strategy trade setting are optional and applied
            // independently, so a callback may carry either one, both or neither.
            if (settings != null)
            {
                UpdateLayerSettings(task, settings);
            }
            if (tradeSetting != null)
            {
                task.UpdateTradeSetting(tradeSetting);
            }
        }

        //-----------------------------------------------------------------------------
        #endregion


        #region 字段和属性定义


        /// <summary>
        /// 一级数据加载
        /// </summary>
        public void UpdataDataLayerInfo(COptimizeRptArgs firstTask, NativeDataLayerInfo[] info)
        {
            // A null or empty array changes nothing. The task keeps its previous range and bar
            // counts.
            if (info == null || info.Length < 1)
                return;

            // Element 0 describes the master layer. Its range and bar count go to the task, to its
            // view info and to the first goods entry, so all three stay equal.
            var master = info[0];
            firstTask.SetDataRangeBeginEnd(master.beginBarTime, master.endBarTime);
            firstTask.BarCount = firstTask.ViewInfo.BarCount = master.barCount;
            var masterLayer = firstTask.TradeUnitConfig.Goods.FirstOrDefault();
            if (masterLayer != null)
            {
                masterLayer.BarCount = master.barCount;
            }
            // The remaining elements are matched to Goods by position, and extra elements are
            // dropped. For example, 4 info entries and 3 goods update goods 1 and 2: i = 3 reaches
            // the Count check and breaks.
            var lsGoods = firstTask.TradeUnitConfig.Goods;
            for (int i = 1; i < info.Length; i++)
            {
                if (i >= lsGoods.Count)
                {
                    break;
                }
                var other = info[i];
                var goods = lsGoods[i];
                goods.SetDataRangeBeginEnd(other.beginBarTime, other.endBarTime);
                goods.BarCount = other.barCount;
            }

        }


        /// <summary>
        /// 一级数据加载
        /// </summary>
        public void UpdataDataLayerInfo(COptimizeRptArgs firstTask, int layerIndex, NativeKlineDataInfo nativeKlineDataInfo)
        {

            // nTotalBar is cast to int once and used for every target below.
            var barCount = (int)nativeKlineDataInfo.nTotalBar;

            // Layer 0 gets the same treatment as element 0 in the array overload: the task, its
            // view info and the first goods get the range and bar count.
            if (layerIndex == 0)
            {
                firstTask.SetDataRangeBeginEnd(nativeKlineDataInfo.nKlineBeginTime, nativeKlineDataInfo.nKlineEndTime);
                firstTask.BarCount = firstTask.ViewInfo.BarCount = barCount;
                var masterLayer = firstTask.TradeUnitConfig.Goods.FirstOrDefault();
                if (masterLayer != null)
                {
                    masterLayer.BarCount = barCount;
                }
            }
            else
            {
                TradeGoodsModel item = null;
                // If the indexer throws, for example for an index past the end of Goods, item
                // stays null and this progress report changes nothing.
                try
                {
                    item = firstTask.TradeUnitConfig.Goods[layerIndex];
                }
                catch
                {

                }
                if (item != null)
                {
                    item.SetDataRangeBeginEnd(nativeKlineDataInfo.nKlineBeginTime, nativeKlineDataInfo.nKlineEndTime);
                    item.BarCount = barCount;
                }
            }

        }

        private class OptimizeTaskKey
        {
            private int hascode;
            public OptimizeTaskKey(string group, string unit, string task)
            {
                this.Group = group;
                this.Unit = unit;
                this.Task = task;
                this.hascode = (this.Group + "_" + this.Unit + "_" + this.Task).GetHashCode();
            }

            public string Group { get; private set; }
            public string Unit { get; private set; }
            public string Task { get; private set; }
            public override bool Equals(object obj)
            {
                if (obj is OptimizeTaskKey)
                {
                    var item = obj as OptimizeTaskKey;
                    return string.Compare(this.Group, item.Group) == 0 && string.Compare(this.Unit, item.Unit) == 0 && string.Compare(this.Task, item.Task) == 0;
                }
                return false;
            }

            public override int GetHashCode()
            {
                return hascode;
            }
        }

        /// <summary>
        /// Three-level name index: group name, then unit name, then task name, down to the task
        /// object. Every method turns a null or empty group into string.Empty, so tasks without a
        /// group share one bucket.
        /// </summary>
        private class OptimizeTaskIndex
        {
            Dictionary<string, OptimizeTaskByUnit> htOptimizeTask = new Dictionary<string, OptimizeTaskByUnit>();
            /// <summary>
            /// The unit name is first made unique within the group, so a new entry never joins an
            /// existing unit. The final name is also written into
            /// optimizeRpt.OptimizeSetting.UnitName by AdjustUnitName.
            /// </summary>
            public void AdjustAndAdd(string group, string unit, string task, COptimizeRptArgs optimizeRpt)
            {
                if (string.IsNullOrEmpty(group))
                {
                    group = string.Empty;
                }
                // AdjustUnitName runs against the index before this insert, so the task being
                // added cannot collide with itself.
                unit = AdjustUnitName(group, unit, optimizeRpt);

                if (htOptimizeTask.ContainsKey(group))
                {
                    htOptimizeTask[group].Add(unit, task, optimizeRpt);
                }
                else
                {
                    var tp = new OptimizeTaskByUnit();
                    htOptimizeTask.Add(group, tp);
                    tp.Add(unit, task, optimizeRpt);
                }
            }

            /// <summary>
            /// Returns a unit name not yet used in the group. If the group is unknown or the name
            /// is free, the name comes back unchanged. Otherwise a "-n" suffix is counted up from
            /// 1.
            /// </summary>
            public string AdjustUnitName(string group, string unit, COptimizeRptArgs optimizeRpt)
            {
                if (string.IsNullOrEmpty(group))
                {
                    group = string.Empty;
                }
                // The requested name is written first so the object matches the returned name on
                // the no-suffix paths. The suffix branch overwrites it at the end.
                optimizeRpt.OptimizeSetting.UnitName = unit;
                if (!htOptimizeTask.ContainsKey(group))
                {
                    return unit;
                }
                var tp = htOptimizeTask[group];
                if (!tp.Contain(unit))
                {
                    return unit;
                }
                // Suffix search, for example with unit "U" where "U" and "U-1" exist: seq 1 gives
                // "U-1", which is taken, and seq 2 gives "U-2", which is free and is returned.
                int seq = 0;
                string result = string.Empty;
                do
                {
                    result = string.Format("{0}-{1}", unit, ++seq);
                } while (tp.Contain(result));
                optimizeRpt.OptimizeSetting.UnitName = result;
                return result;
            }

            /// <summary>
            /// Returns null when the group, unit or task name is not indexed. It does not throw.
            /// </summary>
            public COptimizeRptArgs Get(string group, string unit, string task)
            {
                if (string.IsNullOrEmpty(group))
                {
                    group = string.Empty;
                }
                if (htOptimizeTask.ContainsKey(group))
                {
                    return htOptimizeTask[group].Get(unit, task);
                }
                return null;
            }

            public bool Contain(string group, string unit, string task)
            {
                if (string.IsNullOrEmpty(group))
                {
                    group = string.Empty;
                }
                return htOptimizeTask.ContainsKey(group) && htOptimizeTask[group].Contain(unit, task);
            }

            /// <summary>
            /// Removing a task prunes empty levels: a unit with no tasks left is dropped, and then
            /// a group with no units left. This frees the bare unit name for AdjustUnitName to
            /// reuse.
            /// </summary>
            public void Remove(string group, string unit, string task)
            {
                if (string.IsNullOrEmpty(group))
                {
                    group = string.Empty;
                }
                if (htOptimizeTask.ContainsKey(group))
                {
                    var tp = htOptimizeTask[group];
                    tp.Remove(unit, task);
                    if (tp.Count == 0)
                    {
                        htOptimizeTask.Remove(group);
                    }
                }
            }

            /// <summary>
            /// Counts groups, not tasks. Nothing here totals the tasks.
            /// </summary>
            public int Count
            {
                get { return htOptimizeTask.Count; }
            }
        }

        /// <summary>
        /// Middle level of the index, unit name to a per-task map. Keys use the dictionary's
        /// default ordinal, case-sensitive string comparison.
        /// </summary>
        private class OptimizeTaskByUnit
        {
            Dictionary<string, OptimizeTaskByTask> htOptimizeTask = new Dictionary<string, OptimizeTaskByTask>();
            public void Add(string unit, string task, COptimizeRptArgs optimizeRpt)
            {
                if (htOptimizeTask.ContainsKey(unit))
                {
                    htOptimizeTask[unit].Add(task, optimizeRpt);
                }
                else
                {
                    var tp = new OptimizeTaskByTask();
                    htOptimizeTask.Add(unit, tp);
                    tp.Add(task, optimizeRpt);
                }
            }

            public COptimizeRptArgs Get(string unit, string task)
            {
                if (htOptimizeTask.ContainsKey(unit))
                {
                    return htOptimizeTask[unit].Get(task);
                }
                return null;
            }

            public bool Contain(string unit, string task)
            {
                return htOptimizeTask.ContainsKey(unit) && htOptimizeTask[unit].Contain(task);
            }

            /// <summary>
            /// The unit-only overload is what AdjustUnitName uses. A unit counts as taken as soon
            /// as it holds any task name.
            /// </summary>
            public bool Contain(string unit)
            {
                return htOptimizeTask.ContainsKey(unit);
            }

            /// <summary>
            /// Same pruning rule as the group level: an emptied task map removes its unit key.
            /// </summary>
            public void Remove(string unit, string task)
            {
                if (htOptimizeTask.ContainsKey(unit))
                {
                    var tp = htOptimizeTask[unit];
                    tp.Remove(task);
                    if (tp.Count == 0)
                    {
                        htOptimizeTask.Remove(unit);
                    }
                }
            }

            public int Count
            {
                get { return htOptimizeTask.Count; }
            }
        }

        /// <summary>
        /// Bottom level of the index, task name to task object. Add overwrites an existing name
        /// instead of throwing, so of two tasks with identical group, unit and task names, only the
        /// later one can be found by name.
        /// </summary>
        private class OptimizeTaskByTask
        {
            Dictionary<string, COptimizeRptArgs> htOptimizeTask = new Dictionary<string, COptimizeRptArgs>();
            public void Add(string task, COptimizeRptArgs optimizeRpt)
            {
                if (htOptimizeTask.ContainsKey(task))
                {
                    htOptimizeTask[task] = optimizeRpt;
                }
                else
                {

                    htOptimizeTask.Add(task, optimizeRpt);
                }
            }

            public COptimizeRptArgs Get(string task)
            {
                if (htOptimizeTask.ContainsKey(task))
                {
                    return htOptimizeTask[task];
                }
                return null;
            }

            public bool Contain(string task)
            {
                return htOptimizeTask.ContainsKey(task);
            }

            public void Remove(string task)
            {
                if (htOptimizeTask.ContainsKey(task))
                {
                    htOptimizeTask.Remove(task);
                }
            }

            /// <summary>
            /// Parent levels compare this count with zero to decide whether to prune.
            /// </summary>
            public int Count
            {
                get { return htOptimizeTask.Count; }
            }
        }

        /// <summary>
        /// Holds the tasks by engine TaskID in m_AllTasks and by name in optimizeTaskIndex.
        /// m_AllTasks is also the lock object for the methods that change both maps and for Read by
        /// ID.
        /// </summary>
        private class OptimizeTaskCollection
        {
            Dictionary<string, COptimizeRptArgs> m_AllTasks = new Dictionary<string, COptimizeRptArgs>();
            OptimizeTaskIndex optimizeTaskIndex = new OptimizeTaskIndex();

            /// <summary>
            /// For each entry, the task is removed under its current group and unit, re-added under
            /// the new group and requested unit (possibly suffixed into UnitName), and only then
            /// given the new GroupName. Remove must run before AdjustAndAdd overwrites UnitName, or
            /// the old entry could not be found.
            /// </summary>
            public void SetUnitName(List<UpdateOptimizeRptUnitNameInfo> listUpdateOptimizeRptUnitNames)
            {
                lock (m_AllTasks)
                {
                    foreach (var updateTask in listUpdateOptimizeRptUnitNames)
                    {
                        optimizeTaskIndex.Remove(updateTask.OptimizeRptArgs.OptimizeSetting.GroupName, updateTask.OptimizeRptArgs.OptimizeSetting.UnitName, updateTask.OptimizeRptArgs.ViewInfo.TaskName);
                        optimizeTaskIndex.AdjustAndAdd(updateTask.NewGroup, updateTask.NewUnitName, updateTask.OptimizeRptArgs.ViewInfo.TaskName, updateTask.OptimizeRptArgs);
                        updateTask.OptimizeRptArgs.OptimizeSetting.GroupName = updateTask.NewGroup;
                    }
                }
            }

            /// <summary>
            /// Moves tasks to another group while keeping their unit names. A name already used in
            /// the target group gets a "-n" suffix through AdjustAndAdd. GroupName is set last for
            /// the same reason as in SetUnitName.
            /// </summary>
            public void SetGroupName(string groupname, List<COptimizeRptArgs> listOptimizeRptArgs)
            {
                lock (m_AllTasks)
                {
                    foreach (var optimizeRtp in listOptimizeRptArgs)
                    {
                        optimizeTaskIndex.Remove(optimizeRtp.OptimizeSetting.GroupName, optimizeRtp.OptimizeSetting.UnitName, optimizeRtp.ViewInfo.TaskName);
                        optimizeTaskIndex.AdjustAndAdd(groupname, optimizeRtp.OptimizeSetting.UnitName, optimizeRtp.ViewInfo.TaskName, optimizeRtp);
                        optimizeRtp.OptimizeSetting.GroupName = groupname;
                    }
                }
            }

            /// <summary>
            /// 推送任务前，确认策略组名称在同一分组中不重复
            /// </summary>
            public void CheckResetNameBeforePushTask(COptimizeRptArgs task)
            {
                // Only adjusts OptimizeSetting.UnitName against the current index and inserts
                // nothing. The task enters the index later through Add, after the engine has given
                // it an ID.
                optimizeTaskIndex.AdjustUnitName(task.OptimizeSetting.GroupName, task.OptimizeSetting.UnitName, task);
            }

            /// <summary>
            /// Adds or replaces a task by TaskID and keeps the name index in step with it.
            /// </summary>
            public void Add(COptimizeRptArgs optimizeRpt)
            {
                lock (m_AllTasks)
                {
                    // A known ID replaces the stored object. Its old index entry is removed using
                    // the stored object's group and unit, and the new object is indexed under its
                    // own names.
                    if (m_AllTasks.ContainsKey(optimizeRpt.TaskID))
                    {
                        var oldrpt = m_AllTasks[optimizeRpt.TaskID];
                        optimizeTaskIndex.Remove(oldrpt.OptimizeSetting.GroupName, oldrpt.OptimizeSetting.UnitName, optimizeRpt.ViewInfo.TaskName);
                        m_AllTasks[optimizeRpt.TaskID] = optimizeRpt;
                        optimizeTaskIndex.AdjustAndAdd(optimizeRpt.OptimizeSetting.GroupName, optimizeRpt.OptimizeSetting.UnitName, optimizeRpt.ViewInfo.TaskName, optimizeRpt);
                    }
                    else
                    {
                        // For a new ID, any index entry with the same three names is cleared
                        // before AdjustAndAdd. Because the unit was usually already made unique by
                        // CheckResetNameBeforePushTask, the insert normally keeps the name it has.
                        m_AllTasks.Add(optimizeRpt.TaskID, optimizeRpt);
                        optimizeTaskIndex.Remove(optimizeRpt.OptimizeSetting.GroupName, optimizeRpt.OptimizeSetting.UnitName, optimizeRpt.ViewInfo.TaskName);
                        optimizeTaskIndex.AdjustAndAdd(optimizeRpt.OptimizeSetting.GroupName, optimizeRpt.OptimizeSetting.UnitName, optimizeRpt.ViewInfo.TaskName, optimizeRpt);
                    }
                }
            }

            /// <summary>
            /// Works from the stored object, so a caller may pass another instance with the same
            /// TaskID and the right index entry is still removed. An unknown ID does nothing.
            /// </summary>
            public void Remove(COptimizeRptArgs optimizeRpt)
            {
                lock (m_AllTasks)
                {
                    if (m_AllTasks.ContainsKey(optimizeRpt.TaskID))
                    {
                        var oldrpt = m_AllTasks[optimizeRpt.TaskID];
                        optimizeTaskIndex.Remove(oldrpt.OptimizeSetting.GroupName, oldrpt.OptimizeSetting.UnitName, oldrpt.ViewInfo.TaskName);
                        m_AllTasks.Remove(optimizeRpt.TaskID);
                    }
                }
            }

            /// <summary>
            /// Batch form of Remove under one lock. IDs that are not present are skipped.
            /// </summary>
            public void Remove(List<COptimizeRptArgs> listOptimizeRpt)
            {
                lock (m_AllTasks)
                {

                    foreach (var optimizeRpt in listOptimizeRpt)
                    {
                        if (m_AllTasks.ContainsKey(optimizeRpt.TaskID))
                        {
                            var oldrpt = m_AllTasks[optimizeRpt.TaskID];
                            optimizeTaskIndex.Remove(oldrpt.OptimizeSetting.GroupName, oldrpt.OptimizeSetting.UnitName, oldrpt.ViewInfo.TaskName);
                            m_AllTasks.Remove(optimizeRpt.TaskID);
                        }
                    }
                }
            }

            /// <summary>
            /// A null or empty ID returns null at once without taking the lock. Otherwise the
            /// lookup runs under the lock and returns null for an unknown ID.
            /// </summary>
            public COptimizeRptArgs Read(string taskID)
            {
                if (string.IsNullOrEmpty(taskID))
                {
                    return null;
                }
                COptimizeRptArgs item = null;
                lock (m_AllTasks)
                {
                    if (m_AllTasks.ContainsKey(taskID))
                    {
                        item = m_AllTasks[taskID];
                    }
                }

                return item;
            }

            /// <summary>
            /// Name lookup through the index. The group follows the same null-to-empty rule as the
            /// index.
            /// </summary>
            public COptimizeRptArgs Read(string group, string unit, string task)
            {
                return optimizeTaskIndex.Get(group, unit, task);
            }

            public bool Contain(string group, string unit, string task)
            {
                return optimizeTaskIndex.Contain(group, unit, task);
            }

        }

        /// <summary>
        /// 任务队列
        /// </summary>
        private OptimizeTaskCollection taskCollection = new OptimizeTaskCollection();

        /// <summary>
        /// Tasks whose group or unit name changed wait here until Refresh copies the new names into
        /// their display fields. ConcurrentQueue allows it to be filled and drained from different
        /// threads.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentQueue<COptimizeRptArgs> UIRefreshQueue { get; set; } = new ConcurrentQueue<COptimizeRptArgs>();

        /// <summary>
        /// Resolved from the service locator when this service object is created.
        /// ReloadOptimizeSettings uses it to look up strategies and their formula DLL paths.
        /// </summary>
        private ITacticManagerService tacticManagerServiece = ServiceLocator.Current.GetInstance<ITacticManagerService>();

        /// <summary>
        /// 优化服务对象
        /// </summary>        
        private CNativeMultiArgOptimize m_NativeMultiArgOptimize;

        /// <summary>
        /// Dirty flag for the engine's task profile. SaveTaskProfile sets it; CheckSaveTaskProfile
        /// clears it and writes the profile.
        /// </summary>
        private bool m_bNeedSaveTaskProfile;

        public BatchOptimizeService()
        {
            // The engine is built from AppConfig.Instance.CurrentOptimizeRptArgs and given this
            // object through registerStatusSpi. This object derives from the Spi base class whose
            // on* methods are overridden above.
            m_NativeMultiArgOptimize = new CNativeMultiArgOptimize(AppConfig.Instance.CurrentOptimizeRptArgs);
            m_NativeMultiArgOptimize.registerStatusSpi(this);

            BatchOptimizeModel = new BatchOptimizeModel();

            #region 运行中数据字段定义

            RunningGridIndicatorModel = new GridIndicatorModel();
            // The running and finished lists are separate observable collections, each with its
            // own indicator model whose width RefreshDataNums keeps in line with the row count.
            RunningDatas = new ObservableCollection<COptimizeRptArgs>();
            #endregion

            #region  已完成数据字段定义
            FinishedGridIndicatorModel = new GridIndicatorModel();
            FinishedDatas = new ObservableCollection<COptimizeRptArgs>();

            #endregion

            OptimizeRptFilterHelper.Instance.Start();
        }

        /// <summary>
        /// 对象模型内核
        /// </summary>
        public CNativeMultiArgOptimize NativeMultiArgOptimize
        {
            get
            {
                return m_NativeMultiArgOptimize;
            }
        }

        /// <summary>
        /// 批量优化服务模型
        /// </summary>
        public BatchOptimizeModel BatchOptimizeModel { get; set; }

        #region 运行中数据属性

        /// <summary>
        /// 指标对象对象模型
        /// </summary>
        public GridIndicatorModel RunningGridIndicatorModel { get; set; }

        /// <summary>
        /// 任务集合对象模型
        /// </summary>
        public ObservableCollection<COptimizeRptArgs> RunningDatas { get; set; }

        #endregion

        #region 已完成数据属性

        /// <summary>
        /// 指标对象对象模型
        /// </summary>
        public GridIndicatorModel FinishedGridIndicatorModel { get; set; }
        /// <summary>
        /// 任务集合对象模型
        /// </summary>
        public ObservableCollection<COptimizeRptArgs> FinishedDatas { get; set; }

        #endregion

        /// <summary>
        /// The view supplies these delegates. The Move*, DeleteCheckes and similar methods call
        /// them with false through ?.Invoke, so an unset delegate gives null and the operation does
        /// nothing.
        /// </summary>
        public Func<bool, COptimizeTaskSelect> GetCurrentRunningTaskFunc { get; set; }

        public Func<bool, List<COptimizeTaskSelect>> GetSelectRunningTasksFunc { get; set; }

        public Func<bool, COptimizeTaskSelect> GetCurrentFinishedTaskFunc { get; set; }

        public Func<bool, List<COptimizeTaskSelect>> GetSelectFinishedTasksFunc { get; set; }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void RefreshDataNums()
        {
            //给出指示器的宽度
            var tmpWidth = (int)(Win32Helper.ScaleX * (NormalCommon.GetGridIndicatorWidthByRowCount(BatchOptimizeModel.RunningNum = RunningDatas.Count, 8)));
            // RunningNum is assigned inside the argument, so the model count and the width are
            // updated together. The width comes from the row count scaled by Win32Helper.ScaleX
            // and is written only when it differs from the current value.
            if (RunningGridIndicatorModel.IndicatorWidth != tmpWidth)
            {
                RunningGridIndicatorModel.IndicatorWidth = tmpWidth;
            }

            // Same calculation for the finished list, which also refreshes FinishedNum.
            tmpWidth = (int)(Win32Helper.ScaleX * (NormalCommon.GetGridIndicatorWidthByRowCount(BatchOptimizeModel.FinishedNum = FinishedDatas.Count, 8)));
            if (FinishedGridIndicatorModel.IndicatorWidth != tmpWidth)
            {
                FinishedGridIndicatorModel.IndicatorWidth = tmpWidth;
            }
        }

        /// <summary>
        /// Asks the engine how many parameter combinations the task has. TotalNum gets the total,
        /// and LayerRunNum gets one "Layer[n]:count" line per layer.
        /// </summary>
        private void UpdateOptimalTimes(COptimizeRptArgs task)
        {
            var size = this.m_NativeMultiArgOptimize.getTaskParamSize(task.TaskID);
            // Cleared to null first. C# concatenation treats null as empty, so the first += yields
            // just its text, and an engine answer with no layers leaves LayerRunNum null.
            task.ViewInfo.LayerRunNum = null;
            task.ViewInfo.TotalNum = size.total_count;
            // Layers are numbered from 1, and a newline goes only between entries. For example,
            // layerSize {12, 5} gives "Layer[1]:12\nLayer[2]:5".
            int pos = 1;
            for (int i = 0; i < size.layerSize.Length; i++)
            {
                task.ViewInfo.LayerRunNum += string.Format("Layer[{0}]:{1}", pos++, size.layerSize[i]);
                if (i != size.layerSize.Length - 1)
                {
                    task.ViewInfo.LayerRunNum += "\n";
                }
            }
        }

        /// <summary>
        /// 初始化时，从配置文件中(优化历史记录)读取此前运行的记录
        /// </summary>
        public void Init()
        {
            try
            {
                // A null path asks the engine for its default profile. num -1 tells PushTasks this
                // is the start-up load, so saved create times are kept and tasks are sorted by
                // their saved state.
                var profiles = this.ImportTaskProfile(null);
                PushTasks(profiles, -1, null);
            }
            catch (Exception ex)
            {
                // Import errors are logged and not rethrown, so start-up continues with whatever
                // was pushed before the failure.
                CyvaNix.Log.Logger.Error("BatchOptimizeService.Init Failure", ex);
            }
            // The save hook is attached even if the import failed. Because PushTasks marks the
            // profile dirty, the first ThreadWork tick after a successful import writes it.
            AppConfig.Instance.ThreadWork += CheckSaveTaskProfile;

        }

        /// <summary>
        /// 系统退出时的处理
        /// </summary>
        public void deInit()
        {
            // The model is set to Stop before the engine call, so a running batch is shown as
            // stopped. A batch already in Stop is not stopped again.
            if (BatchOptimizeModel.BatchOptimizeState != EBatchOptimizeState.Stop)
            {
                BatchOptimizeModel.BatchOptimizeState = EBatchOptimizeState.Stop;
                m_NativeMultiArgOptimize.stopOptimize();
            }

            // This raises the dirty flag and performs the pending save at once, before the
            // engine is disposed.
            SaveTaskProfile();
            CheckSaveTaskProfile(this, EventArgs.Empty);
            // Disposal comes last, after the final profile write, so nothing here calls the engine
            // after it is released.
            m_NativeMultiArgOptimize.Dispose();
        }

        /// <summary>
        /// 刷新序号
        /// </summary>
        public void RefreshSeqs(ObservableCollection<COptimizeRptArgs> lsTasks)
        {
            // Renumbers from 1 in list order and writes Seq only where it changed. For example,
            // rows with Seq 1, 3, 4 become 1, 2, 3 and only the last two are written.
            int seq = 1;
            foreach (var task in lsTasks)
            {
                if (task.Seq != seq)
                {
                    task.Seq = seq;
                }
                seq++;
            }
        }

        /// <summary>
        /// 添加批量优化的任务,添加成功后，进入ui的运行中任务列表。界面呈"已申请"状态
        /// </summary>
        /// <param name="lsTasks">任务列表</param>
        public bool PushTasks(COptimizeRptArgs lsTasks, bool isBatchInsert)
        {
            // Pushes one new task as waiting. Returns false on null input or when the engine gives
            // no task ID; in both cases the lists and taskCollection are left as they were.
            if (lsTasks == null)
            {
                return false;
            }

            //添加时先标记为申请状态
            lsTasks.TaskState = lsTasks.ViewInfo.TaskState = NativeOptimizeStatus.ARG_OPT_WAIT;
            lsTasks.TaskStateDesc = lsTasks.ViewInfo.TaskStateDesc;
            // The unit name is made unique before the native profile is built, so the engine
            // receives the final name.
            this.taskCollection.CheckResetNameBeforePushTask(lsTasks);
            var profile = new NativeOptTaskBasicProfile()
            {
                task_info = lsTasks.ConvertToNativeArgOptTaskInfo(null),
                opt_status = lsTasks.ViewInfo.ConvertToNativeStatus()
            };

            // insertOptimizeTask returns the engine ID, and an empty or null ID means the engine
            // did not take the task. This overload sends the task's TradeSolution as a whole.
            lsTasks.TaskID = m_NativeMultiArgOptimize.insertOptimizeTask(profile, lsTasks.OptimizeSetting.ConvertToNativeArgOptimize(ModuleItemConstant.BatchOptimizeView.ModuleTitle, lsTasks.ReportCalcSetting,null), lsTasks.TradeSolution);

            //更新运行次数
            UpdateOptimalTimes(lsTasks);
            if (string.IsNullOrEmpty(lsTasks.TaskID))
            {
                return false;
            }

            // Runs only after a non-empty TaskID has been assigned.
            lsTasks.CopyTaskIdToChilds();

            // Seq is set to Count + 1 before Add, so it equals the row's 1-based position once the
            // row is appended.
            lsTasks.Seq = RunningDatas.Count + 1;
            RunningDatas.Add(lsTasks);
            this.taskCollection.Add(lsTasks);
            RefreshDataNums();
            // Batch callers pass true to skip the dirty flag on every insert. They must call
            // SaveTaskProfile once the batch is done, or nothing marks the new tasks for saving.
            if (!isBatchInsert)
            {
                SaveTaskProfile();
            }

            return true;
        }

        /// <summary>
        /// 添加批量优化的任务,添加成功后，进入ui的运行中任务列表。界面呈"已申请"状态
        /// </summary>
        /// <param name="lsTasks">任务列表</param>
        public bool PushTasksFast(COptimizeRptArgs lsTasks, bool isBatchInsert)
        {
            // Same flow and results as PushTasks. This engine overload takes the per-layer flags,
            // data ranges, instrument trade settings and the strategy trade setting as separate
            // arguments instead of TradeSolution.
            if (lsTasks == null)
            {
                return false;
            }

            //添加时先标记为申请状态
            lsTasks.TaskState = lsTasks.ViewInfo.TaskState = NativeOptimizeStatus.ARG_OPT_WAIT;
            lsTasks.TaskStateDesc = lsTasks.ViewInfo.TaskStateDesc;
            this.taskCollection.CheckResetNameBeforePushTask(lsTasks);
            var profile = new NativeOptTaskBasicProfile()
            {
                task_info = lsTasks.ConvertToNativeArgOptTaskInfo(null),
                opt_status = lsTasks.ViewInfo.ConvertToNativeStatus()
            };

            lsTasks.TaskID = m_NativeMultiArgOptimize.insertOptimizeTask(profile, lsTasks.OptimizeSetting.ConvertToNativeArgOptimize(ModuleItemConstant.BatchOptimizeView.ModuleTitle, lsTasks.ReportCalcSetting,null), lsTasks.ReadLayerFlagList(), lsTasks.ReadDataRangeList(), lsTasks.ReadInstrumentTradeSettingList(), lsTasks.TradeUnitConfig.StrategyTradeSetting.TradeSetting.ConvertToNativeStrategyTradeSetting(null));

            //更新运行次数
            UpdateOptimalTimes(lsTasks);
            if (string.IsNullOrEmpty(lsTasks.TaskID))
            {
                return false;
            }

            lsTasks.CopyTaskIdToChilds();

            lsTasks.Seq = RunningDatas.Count + 1;
            RunningDatas.Add(lsTasks);

            this.taskCollection.Add(lsTasks);
            RefreshDataNums();
            if (!isBatchInsert)
            {
                SaveTaskProfile();
            }

            return true;
        }


        /// <summary>
        /// 添加已完成的批量优化任务，并保存其汇总报告
        /// </summary>
        /// <param name="lsTasks">任务</param>
        public bool PushFinishedTask(COptimizeRptArgs lsTasks, CNativeArgOptimize argOptimize)
        {
            // Registers a task that has already finished. Only the view state is set to
            // ARG_OPT_OVER, and the task is neither added to FinishedDatas nor given a Seq here.
            lsTasks.ViewInfo.TaskState = NativeOptimizeStatus.ARG_OPT_OVER;
            this.taskCollection.CheckResetNameBeforePushTask(lsTasks);
            var profile = new NativeOptTaskBasicProfile()
            {
                task_info = lsTasks.ConvertToNativeArgOptTaskInfo(argOptimize),
                opt_status = lsTasks.ViewInfo.ConvertToNativeStatus()
            };

            lsTasks.TaskID = m_NativeMultiArgOptimize.insertOptimizeTask(profile, lsTasks.OptimizeSetting.ConvertToNativeArgOptimize(ModuleItemConstant.BatchOptimizeView.ModuleTitle, lsTasks.ReportCalcSetting, null), lsTasks.TradeSolution);
            if (string.IsNullOrEmpty(lsTasks.TaskID))
            {
                return false;
            }

            lsTasks.CopyTaskIdToChilds();
            // The persist path takes the new TaskID, so it can only be set once the engine has
            // returned one. The summary report is then saved under that ID.
            argOptimize.SetPersistPath(AppConfig.Instance.CurrentOptimizeRptArgs, lsTasks.TaskID);
            this.taskCollection.Add(lsTasks);
            // The method's result is the result of saving the summary report. The task is already
            // in taskCollection even if this save returns false.
            return m_NativeMultiArgOptimize.saveSummaryReport(lsTasks.TaskID, argOptimize);
        }

        /// <summary>
        /// 已运行完成的任务
        /// </summary>
        /// <param name="taskID">任务ID</param>
        public void RunningTaskFinished(string taskID)
        {
            // Moves a finished task's display fields out of its view info and appends it to
            // FinishedDatas. RunningDatas is left as it is here.
            if (string.IsNullOrEmpty(taskID))
            {
                return;
            }
            var task = taskCollection.Read(taskID);
            if (task == null)
            {
                return;
            }
            task.DataRangeDesc = task.ViewInfo.DataRangeDesc;
            task.Code = task.ViewInfo.Code;
            task.FinishedTime = task.ViewInfo.FinishedTime;
            // Names are copied from OptimizeSetting before the row is shown, so the finished list
            // shows the current group and unit names.
            task.CopyNameFrom(task.OptimizeSetting);
            task.Seq = FinishedDatas.Count + 1;
            FinishedDatas.Add(task);
            // FinishedNum is assigned here and again inside RefreshDataNums below. Both give the
            // same count.
            BatchOptimizeModel.FinishedNum = FinishedDatas.Count;
            task.IsFinish = false;
            RefreshDataNums();
            SaveTaskProfile();
        }

        /// <summary>
        /// Runs on each AppConfig ThreadWork tick, and once directly from deInit. It writes only
        /// when SaveTaskProfile has marked the profile dirty since the last write.
        /// </summary>
        private void CheckSaveTaskProfile(object sender, EventArgs arg)
        {
            if (!m_bNeedSaveTaskProfile)
            {
                return;
            }
            try
            {
                // The flag is cleared before the write. A SaveTaskProfile call during the write
                // sets it again and causes another write on the next tick. If the write throws,
                // the error is logged and the flag stays cleared until the next SaveTaskProfile.
                m_bNeedSaveTaskProfile = false;
                m_NativeMultiArgOptimize.saveTaskProfile();
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Only marks the profile dirty. The engine write happens later in CheckSaveTaskProfile, so
        /// many changes in a row lead to one write.
        /// </summary>
        public void SaveTaskProfile()
        {
            m_bNeedSaveTaskProfile = true;
        }

        /// <summary>
        /// 内核初始化之后，从内核读取此前做元的批优化。加在到界面。
        /// </summary>
        /// <param name="num">
        /// 0-全部作为运行中任务导入
        /// -1-初始化读取
        /// 其它-按任务状态导入
        /// </param>
        public void PushTasks(List<NativeOptTaskProfile> taskProfiles, int num, string filePath)
        {
            if (taskProfiles.Count < 1)
            {
                return;
            }
            List<COptimizeRptArgs> lsRunningDatas = new List<COptimizeRptArgs>();
            List<COptimizeRptArgs> lsWaitData = new List<COptimizeRptArgs>();

            ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var profile in taskProfiles)
            {
                // Each profile is wrapped in a task object, and its settings are reloaded against
                // the current strategy library before the engine sees it. A profile whose reload
                // returns null is skipped.
                var rptItem = new COptimizeRptArgs(profile);
                var setting = ReloadOptimizeSettings(rptItem.OptimizeSetting);
                if (setting != null)
                {
                    rptItem.OptimizeSetting = setting;
                    // The profile's opt_profile is replaced, so the engine is handed the refreshed
                    // strategy paths and parameters, not the saved ones.
                    profile.opt_profile = setting.ConvertToNativeArgOptimize(ModuleItemConstant.BatchOptimizeView.ModuleTitle, rptItem.ReportCalcSetting, null);
                    // Outside start-up, imported tasks that will run get the current time as
                    // create time. It is written to the view, its description and the native task
                    // info so all three agree.
                    if (num != -1)
                    {
                        if (num == 0 || rptItem.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT)
                        {
                            rptItem.ViewInfo.CreateTime = System.DateTime.Now;
                            rptItem.ResetCreateTimeDesc();
                            profile.basic_profile.task_info.create_time = rptItem.CreateTimeDesc;
                        }
                    }
                    // The unit name is made unique before group_key is built from it, so the
                    // engine stores the adjusted name.
                    this.taskCollection.CheckResetNameBeforePushTask(rptItem);
                    profile.opt_profile.group_key = rptItem.OptimizeSetting.ConvertToNativeName(ModuleItemConstant.BatchOptimizeView.ModuleTitle);
                    rptItem.TaskID = m_NativeMultiArgOptimize.insertOptimizeTask(profile, filePath);
                    if (!string.IsNullOrEmpty(rptItem.TaskID))
                    {
                        rptItem.CopyTaskIdToChilds();
                        UpdateOptimalTimes(rptItem);
                        // Running or finished is decided again after insertion: num 0 sends every
                        // task to running, and otherwise only ARG_OPT_WAIT tasks run. With num -1
                        // the rule is the same as for other non-zero values.
                        if (num == 0 || rptItem.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT)
                        {
                            rptItem.ViewInfo.ResetElapsed();
                            lsRunningDatas.Add(rptItem);
                        }
                        else
                        {
                            // Tasks headed for FinishedDatas (collected in lsWaitData) take their
                            // range and bar counts from the saved task_info.infos through the
                            // array overload of UpdataDataLayerInfo.
                            UpdataDataLayerInfo(rptItem, profile.basic_profile.task_info.infos);
                            lsWaitData.Add(rptItem);
                        }

                        // Only tasks the engine accepted reach taskCollection. A rejected profile
                        // is left out of both lists as well.
                        this.taskCollection.Add(rptItem);
                    }

                    rptItem.GetAllPropertyFromViewInfo();
                }
            }

            if (num == -1)
            {
                ImportTaskDatas(lsRunningDatas, lsWaitData);
            }
            else
            {
                ImportTaskDatas(lsRunningDatas, lsWaitData);
            }
            // Marks the profile dirty so the engine writes the result of the import, including
            // renamed units and new create times.
            SaveTaskProfile();
        }

        /// <summary>
        /// 从文件中导入任务
        /// <param name="runningDatas">运行中的数据集</param>
        /// <param name="finishedDatas">已完成的数据集</param>
        /// </summary>
        private void ImportTaskDatas(List<COptimizeRptArgs> runningDatas, List<COptimizeRptArgs> finishedDatas)
        {
            // Appends rows after the current ones, continuing Seq from Count + 1, so imported rows
            // number on from the existing list.
            foreach (var item in runningDatas)
            {
                item.Seq = RunningDatas.Count + 1;
                RunningDatas.Add(item);
            }
            // Finished rows copy their display fields from view info, as RunningTaskFinished does,
            // plus TargetDesc and TaskStateDesc.
            foreach (var item in finishedDatas)
            {
                item.Code = item.ViewInfo.Code;
                item.DataRangeDesc = item.ViewInfo.DataRangeDesc;
                item.FinishedTime = item.ViewInfo.FinishedTime;
                item.TargetDesc = item.ViewInfo.TargetDesc;
                item.TaskStateDesc = item.ViewInfo.TaskStateDesc;
                item.CopyNameFrom(item.OptimizeSetting);
                item.Seq = FinishedDatas.Count + 1;
                FinishedDatas.Add(item);
            }
            RefreshDataNums();
        }

        /// <summary>
        /// Uses the group and unit names stored in the task's optimize settings.
        /// </summary>
        public TradeUnitModel GetNewTradeUnit(COptimizeRptArgs task)
        {
            return GetNewTradeUnit(task, task.OptimizeSetting.GroupName, task.OptimizeSetting.UnitName);
        }
        /// <summary>
        /// The file-name overload takes group and unit from
        /// UnitNameBaseModel.GetBaseNamesWithFileName instead of the task's settings.
        /// </summary>
        public TradeUnitModel GetNewTradeUnit(COptimizeRptArgs task, string fileName)
        {
            var item = UnitNameBaseModel.GetBaseNamesWithFileName(fileName);
            return GetNewTradeUnit(task, item.GroupName, item.UnitName);
        }

        /// <summary>
        /// Builds a new trade unit from a task. It takes the system program trade settings and base
        /// account, the task's strategy trade setting, account bindings from system settings, one
        /// goods entry per task goods, and formulas from the last optimize layer.
        /// </summary>
        public TradeUnitModel GetNewTradeUnit(COptimizeRptArgs task, string groupName, string unitName)
        {
            TradeUnitModel solution = new TradeUnitModel()
            {
                GroupName = groupName,
                UnitName = unitName
            };

            //设置交易系统的系统设置。
            solution.ProgramTradeSetting.CopyFrom(
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());

            solution.StrategyTradeSetting.BaseAccountSetting = new CTradeUnitBaseAccountSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.BaseAccountSetting);
            //1.设置交易模型
            solution.StrategyTradeSetting.TradeSetting.CopyFrom(task.TradeUnitConfig.StrategyTradeSetting.TradeSetting, null);

            solution.StrategyTradeSetting.AccountBindingList.Clear();
            foreach (var bindingEqualAccount in SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.AccountTradeUnitRateSettings)
            {
                // Each binding takes the first rate setting of the account, or 1.0 when the
                // account has none.
                var equalAccountRate = bindingEqualAccount.RateSettings.FirstOrDefault();
                var item = new CTradeUnitAccountBinding(bindingEqualAccount.AccountID)
                {
                    Selected = bindingEqualAccount.Selected,
                    Rate = equalAccountRate == null ? 1.0 : equalAccountRate.Rate
                };
                solution.StrategyTradeSetting.AccountBindingList.Add(item);
            }

            // One category ID struct is refilled by ref for every goods entry before it selects
            // that goods' default delegate setting. The lookup passes false as its last argument.
            NativeCategoryID nativeCategoryID = new NativeCategoryID();
            foreach (var goods in task.TradeUnitConfig.Goods)
            {
                GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goods.GoodsSetting.GoodsKey, ref nativeCategoryID, false);
                var model = new GoodsSettingModel()
                {
                    DataRangeSetting = new DataRangeSetting(goods.GoodsSetting.DataRangeSetting),
                    KChartGoodsDataSetting = new KChartGoodsDataSetting(goods.GoodsSetting.KChartGoodsDataSetting),
                    TradeSetting = new GoodsTradeSetting(goods.GoodsSetting.TradeSetting),
                    GoodsName = goods.GoodsSetting.GoodsName,
                    Display = EDataSourceDisplayMode.On,
                    DelegateSetting = new GoodsDelegateSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(nativeCategoryID).DefaultDelegateSetting),
                    MappingSetting = new GoodsMappingSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.MappingSetting),
                    AimSetting = new GoodsTradeAimSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.AimSetting),
                    GoodsLineSetting = new GoodsLineSetting(),
                    Source = goods.Source
                };
                // Every copied goods entry is marked Selected and shown (Display On), with new
                // line settings.
                solution.Goods.Add(new TradeGoodsModel(model) { Selected = true });
            }

            //设置公共图表参数
            var optimizeLayer = task.OptimizeSetting.OptimizeLayers.LastOrDefault();
            if (optimizeLayer != null)
            {
                var TacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                foreach (var strategy in optimizeLayer.StrategyArgSettings)
                {
                    CTacticSetting tactic = null;

                    // A strategy found in the library gives a full tactic setting. If it is not
                    // found, an empty one is made with Master.Code set to the strategy name, so
                    // the formula keeps the name it was optimized under.
                    var md = TacticManagerService.GetStrategy(strategy.StrategyName, true,strategy.StrategyAuthor);
                    if (md != null)
                    {
                        tactic = new CTacticSetting(md, false);
                    }
                    else
                    {
                        tactic = new CTacticSetting();
                        tactic.Master.Code = strategy.StrategyName;
                    }

                    // Every optimize parameter becomes a plain parameter carrying its string
                    // value. Only numeric ones are also added to OriginalParamters as optimize
                    // parameters.
                    foreach (var parameter in strategy.OptimizeParameters)
                    {
                        tactic.Parameters.Add(new CTacticsParameter()
                        {
                            Name = parameter.Name,
                            DataType = parameter.DataType,
                            Value = parameter.StrValue
                        });
                        if (parameter.IsNumric)
                        {
                            tactic.OriginalParamters.Add(new COptimizeParameter(parameter));
                        }
                    }
                    solution.Formulars.Add(new TradeFormularModel(tactic));
                }
            }
            return solution;
        }



        /// <summary>
        /// 将交易单元转换为优化设定
        /// </summary>
        public NativeOptTaskProfile ConvertTUToTaskProfile(TradeUnitModel tradeUnitModel)
        {
            // Turns a trade unit into a native task profile. It returns null when
            // GetOptimizeSetting fails, which happens if any shown formula's strategy is missing
            // from the library.
            var settings = new NativeOptTaskProfile();
            var optimizeSetting = GetOptimizeSetting(tradeUnitModel);
            if (optimizeSetting == null)
            {
                return null;
            }

            // Unlike most calls here, this conversion passes the system ReportCalcSetting and the
            // unit's own trade setting as arguments.
            settings.opt_profile = optimizeSetting.ConvertToNativeArgOptimize(ModuleItemConstant.BatchOptimizeView.ModuleTitle, SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, tradeUnitModel.StrategyTradeSetting.TradeSetting);
            settings.basic_profile = new NativeOptTaskBasicProfile();
            settings.basic_profile.task_info = new NativeArgOptTaskInfo();
            settings.basic_profile.task_info.task_name = optimizeSetting.Code;
            // The profile starts as waiting, with no layer info, total_count 1, nothing tested and
            // progress 0.
            settings.basic_profile.task_info.infos = new NativeDataLayerInfo[0];

            settings.basic_profile.opt_status = new NativeMultiOptStatus();
            settings.basic_profile.opt_status.status = NativeOptimizeStatus.ARG_OPT_WAIT;
            settings.basic_profile.opt_status.total_count = 1;
            settings.basic_profile.opt_status.tested_count = 0;
            settings.basic_profile.opt_status.progress = 0;

            settings.sln_profile = new NativeTradeSlnProfile();
            var infoList = new List<NativeInstrumentInfo>();
            // One instrument info per goods, in Goods order, with its layer flag, native data
            // range and instrument trade setting. Borrowed goods are not filtered out here.
            foreach (var item in tradeUnitModel.Goods)
            {
                var info = new NativeInstrumentInfo();
                info.layerFlag = item.GoodsSetting.KChartGoodsDataSetting.GetLayerFlag();
                info.dataRange = item.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(item.GoodsSetting.KChartGoodsDataSetting, true, true);
                info.instrumentTradeSetting = item.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
                infoList.Add(info);
            }
            settings.sln_profile.instrumentInfos = infoList.ToArray();

            settings.sln_profile.stratTradeSetting = tradeUnitModel.StrategyTradeSetting.TradeSetting.ConvertToNativeStrategyTradeSetting(null);

            return settings;
        }



        /// <summary>
        /// 查询匹配的交易模型
        /// </summary>
        public List<TradeTreeUnitModelMapper> SelectedMatchedTradeUnits(COptimizeRptArgs finishedTask, HashSet<string> hsWorkspaces)
        {
            // Finds program trade units that match a finished task. It returns an empty list if
            // the task has no first layer or that layer has no strategy.
            var lastLayer = finishedTask.OptimizeSetting.OptimizeLayers.FirstOrDefault();                 //优化设置中的当前层
            var lastStrategys = lastLayer == null ? null : lastLayer.StrategyArgSettings.FirstOrDefault(); //优化设置中的当前层策略集合
            if (lastStrategys == null)
            {
                return new List<TradeTreeUnitModelMapper>();
            }
            // A null or empty workspace set means every workspace counts.
            bool bSelectAll = hsWorkspaces == null || hsWorkspaces.Count == 0;
            List<TradeTreeUnitModelMapper> solutions = new List<TradeTreeUnitModelMapper>();

            //从程序交易解决方案管理器取出所有的解决方案            
            foreach (var item in ProgramServiceManager.Instance.ProgramTradeServiceDic)
            {
                if (!bSelectAll && !hsWorkspaces.Contains(item.Value.WorkSpaceName))
                {
                    continue;
                }
                foreach (var unit in item.Value.TradeUnits)
                {
                    solutions.Add(new TradeTreeUnitModelMapper(item.Key, unit));
                }
            }

            // With no candidate units the empty list is returned before any matching.
            if (solutions.Count == 0)
            {
                return solutions;
            }



            // A candidate matches when all of these hold: the same goods count; the same number of
            // formulas with AvailabOptimizing set; equal GoodsKey and EqualTerm data range at each
            // goods position; and formula codes equal to the first layer's strategy names in
            // order.
            List<TradeTreeUnitModelMapper> result = new List<TradeTreeUnitModelMapper>();
            int goodsCount = finishedTask.TradeUnitConfig.Goods.Count;
            var layer = finishedTask.OptimizeSetting.OptimizeLayers.FirstOrDefault();
            // layer is the same first layer checked above, so strategyCount is at least 1 here.
            var strategyCount = layer.StrategyArgSettings.Count();

            int solutionIndex = -1;
            bool needBreak = false;

            foreach (var itemMapper in solutions)
            {
                //比较品种的数目
                if (itemMapper.TradeTreeUM.DataObject.Goods.Count != goodsCount)
                {
                    continue;
                }
                //比较公式（可优化的公式）的个数
                var strategies = itemMapper.TradeTreeUM.DataObject.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
                if (strategies.Count != strategyCount)
                {
                    continue;
                }
                //继续比较，交易品种的信息是否一致
                solutionIndex = -1;
                needBreak = false;
                // Goods counts were checked to be equal, so indexing the task's Goods by position
                // stays in range.
                foreach (var goodsItem in itemMapper.TradeTreeUM.DataObject.Goods)
                {
                    solutionIndex++;
                    var goodsItemA = finishedTask.TradeUnitConfig.Goods[solutionIndex];
                    // The first goods pair that differs in key or data-range term rejects the
                    // candidate.
                    if (!goodsItem.GoodsSetting.GoodsKey.Equals(goodsItemA.GoodsSetting.GoodsKey)
                        || !goodsItem.GoodsSetting.DataRangeSetting.DataRange.EqualTerm(goodsItemA.GoodsSetting.DataRangeSetting.DataRange)
                        )
                    {
                        needBreak = true;
                        break;
                    }
                }

                if (needBreak)
                {
                    continue;
                }
                //继续比较，策略的信息是否一致
                solutionIndex = -1;
                // Formulas and strategies are compared in order with string.Compare, which is
                // culture-aware and case-sensitive. One mismatch rejects the candidate.
                foreach (var formularItem in strategies)
                {
                    solutionIndex++;
                    var formularItemA = layer.StrategyArgSettings[solutionIndex];
                    if (string.Compare(formularItem.Code, formularItemA.StrategyName) != 0)
                    {
                        needBreak = true;
                        break;
                    }
                }
                if (!needBreak)
                {
                    result.Add(itemMapper);
                }
            }

            return result;
        }

        /// <summary>
        /// 查询匹配的图表解决方案
        /// </summary>
        public List<IKChartGraphInstance> SelectedMatchedKLineInstance(COptimizeRptArgs finishedTask, HashSet<string> hsWorkspaces)
        {
            // Same matching rules as SelectedMatchedTradeUnits, but for chart instances. Formulas
            // come from ReadAvailabTradingFormular filtered to Enabled ones and are compared by
            // Master.Code.
            bool bSelectAll = hsWorkspaces == null || hsWorkspaces.Count == 0;

            //从图表数据管理器取出所有解决方案
            List<IKChartGraphInstance> solutions = KLineInstanceManager.Instance.KLineInstanceDic.Values.ToList();
            List<IKChartGraphInstance> result = new List<IKChartGraphInstance>();
            if (solutions.Count == 0)
            {
                return result;
            }
            var lastLayer = finishedTask.OptimizeSetting.OptimizeLayers.FirstOrDefault();                 //优化设置中的当前层
            var lastStrategys = lastLayer == null ? null : lastLayer.StrategyArgSettings.FirstOrDefault(); //优化设置中的当前层策略集合
            // No first layer or no strategy means no chart can match, so the list stays empty.
            if (lastStrategys == null)
            {
                return result;
            }
            int goodsCount = finishedTask.TradeUnitConfig.Goods.Count;
            var layer = finishedTask.OptimizeSetting.OptimizeLayers.FirstOrDefault();
            var strategyCount = layer.StrategyArgSettings.Count();

            int solutionIndex = -1;
            bool needBreak = false;
            List<TradeGoodsModel> lsItemGoods;
            List<CTacticSetting> tactics;
            foreach (var item in solutions)
            {
                // The workspace filter is applied per chart inside the loop, after all instances
                // have been read.
                if (!bSelectAll && !hsWorkspaces.Contains(item.WorkSpaceName))
                {
                    continue;
                }
                // Goods come from the chart's trade model and are compared by position against the
                // task's goods, with the same key and data-range-term test.
                lsItemGoods = item.TradeModel.ReadAllTradeGoods();
                //比较品种的数目
                if (lsItemGoods.Count != goodsCount)
                {
                    continue;
                }
                //比较公式（可优化的公式）的个数
                tactics = item.TradeModel.ReadAvailabTradingFormular().Where(x => x.Enabled).ToList();
                if (tactics.Count != strategyCount)
                {
                    continue;
                }
                //继续比较，交易品种的信息是否一致
                solutionIndex = -1;
                needBreak = false;
                foreach (var goodsItem in lsItemGoods)
                {
                    solutionIndex++;
                    var goodsItemA = finishedTask.TradeUnitConfig.Goods[solutionIndex];
                    if (!goodsItem.GoodsSetting.GoodsKey.Equals(goodsItemA.GoodsSetting.GoodsKey)
                        || !goodsItem.GoodsSetting.DataRangeSetting.DataRange.EqualTerm(goodsItemA.GoodsSetting.DataRangeSetting.DataRange)
                        )
                    {
                        needBreak = true;
                        break;
                    }
                }

                if (needBreak)
                {
                    continue;
                }
                //继续比较，策略的信息是否一致

                solutionIndex = -1;
                foreach (var formularItem in tactics)
                {
                    solutionIndex++;
                    var formularItemA = layer.StrategyArgSettings[solutionIndex];
                    if (string.Compare(formularItem.Master.Code, formularItemA.StrategyName) != 0)
                    {
                        needBreak = true;
                        break;
                    }
                }
                if (!needBreak)
                {
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// 将参数设置应用到图表中
        /// </summary>
        public void ApplyParamtersToChart(COptimizeRptArgs finishedTask, HashSet<string> hsWorkspaces)
        {
            // Applies a finished task's optimized parameters to matching trade units and charts.
            // It does nothing unless the last optimize layer has at least one strategy.
            var layer = finishedTask.OptimizeSetting.OptimizeLayers.LastOrDefault();
            var strategy = layer == null ? null : layer.StrategyArgSettings.FirstOrDefault();
            if (strategy == null)
            {
                return;
            }

            //从指定的工作区符合的交易模型查询器
            var curUMs = SelectedMatchedTradeUnits(finishedTask, hsWorkspaces);
            bool tempLoadStatu = false;
            bool tempAutoStarting = false;
            IProgramTradeService serviceObject;
            foreach (var mapper in curUMs)
            {
                // Trade units whose solution ID no longer maps to a program trade service are
                // skipped.
                serviceObject = GetProgramTradeService(mapper.ProgramTradeSolutionID);
                if (serviceObject != null)
                {
                    // Load and auto-start flags are read before the parameters change, because
                    // they decide how the unit is restarted afterwards.
                    tempLoadStatu = mapper.TradeTreeUM.IsStatuLoaded;
                    tempAutoStarting = mapper.TradeTreeUM.AutoStarting;
                    //更新参数
                    foreach (var curlayer in finishedTask.OptimizeSetting.OptimizeLayers)
                    {
                        foreach (var strategy1 in curlayer.StrategyArgSettings)
                        {
                            // Formulas are matched by strategy code and by layer number, so the
                            // same strategy in two layers gets each layer's own parameters.
                            var formular = mapper.TradeTreeUM.DataObject.Formulars.Find(x => string.Compare(x.TacticSetting.Master.Code, strategy1.StrategyName) == 0 && x.Layer == curlayer.Layer);
                            if (formular != null)
                            {
                                ClientHelper.ApplyLayerToParams(strategy1.OptimizeParameters, formular.TacticSetting);
                                serviceObject.SetFormularParameterSetting(mapper.TradeTreeUM.DataObject, formular.TacticSetting);
                            }
                        }
                    }
                    //满足的前提下，以原来负载状态或者运行状态去启动
                    if (tempAutoStarting && SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.EnableOptimizeRestoreAuto)
                    {
                        serviceObject.StartAutoTrade(new List<TradeUnitModel>() { mapper.TradeTreeUM.DataObject }, false);
                    }
                    if (tempLoadStatu)
                    {
                        serviceObject.StartTradeUnit(mapper.TradeTreeUM.DataObject);
                    }
                }
            }

            //按照好图表的工作区取出解决方案
            var curInsList = SelectedMatchedKLineInstance(finishedTask, hsWorkspaces);
            foreach (var kInstance in curInsList)
            {
                // Charts only have their auto status restored; there is no load flag. The status
                // is read before the parameters change.
                tempAutoStarting = kInstance.TradeModel.IsStatuAuto;

                //更新参数
                foreach (var curlayer in finishedTask.OptimizeSetting.OptimizeLayers)
                {
                    foreach (var strategy1 in curlayer.StrategyArgSettings)
                    {
                        var formular = kInstance.TradeModel.ReadAllFormular().Find(x => string.Compare(x.TacticSetting.Master.Code, strategy1.StrategyName) == 0 && x.Layer == curlayer.Layer);
                        if (formular != null)
                        {
                            ClientHelper.ApplyLayerToParams(strategy1.OptimizeParameters, formular.TacticSetting);
                            // After the parameters are copied, the tactic refreshes its values and
                            // the layer service reloads its formulas, once for each matched
                            // formula.
                            formular.TacticSetting.UpdateValueByParameter();
                            kInstance.TradeLayerService.UpdateLayerFormulars();
                        }
                    }
                }
                //满足的前提下，以原来负载状态或者运行状态去启动
                if (tempAutoStarting && SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.EnableOptimizeRestoreAuto)
                {
                    kInstance.TradeSolutionService.SetAutoStatu(true, false);
                }
            }

        }

        /// <summary>
        /// 获取所有图表的工作区名字，如果图表数据是加载的
        /// </summary>
        public HashSet<string> GetAllUnitChartWorkspaceNames()
        {
            // Collects the workspace names of program services that hold at least one trade unit,
            // plus those of every chart instance. The HashSet keeps each name once.
            HashSet<string> hsWorkspaceNames = new HashSet<string>();
            var programServices = ProgramServiceManager.Instance.ProgramTradeServiceDic.Values.ToList();
            foreach (var item in programServices)
            {
                if (item.TradeUnits.Count <= 0)
                {
                    continue;
                }
                if (!hsWorkspaceNames.Contains(item.WorkSpaceName))
                {
                    hsWorkspaceNames.Add(item.WorkSpaceName);
                }
            }
            var charServices = KLineInstanceManager.Instance.KLineInstanceDic.Values.ToList();
            foreach (var item in charServices)
            {
                if (!hsWorkspaceNames.Contains(item.WorkSpaceName))
                {
                    hsWorkspaceNames.Add(item.WorkSpaceName);
                }
            }
            return hsWorkspaceNames;
        }

        /// <summary>
        /// 获取交易解决方案服务类接口
        /// </summary>
        /// <param name="tradeUnitUmID"></param>
        /// <returns></returns>
        public IProgramTradeService GetProgramTradeService(string tradeUnitUmID)
        {
            // Returns null when the ID is not registered, so callers must check for null.
            if (ProgramServiceManager.Instance.ProgramTradeServiceDic.ContainsKey(tradeUnitUmID))
            {
                return ProgramServiceManager.Instance.ProgramTradeServiceDic[tradeUnitUmID];
            }
            return null;
        }

        /// <summary>
        /// 加载交易单元
        /// </summary>
        public TradeUnitModel LoadTradeUnit(string _File)
        {
            // Reads a trade unit from an XML file whose root element is "TradeUnit".
            var tradeunit = XmlSerialize.Deserialize<TradeUnitModel>(_File, "TradeUnit", true);

            return tradeunit;
        }
        /// <summary>
        /// 保存交易单元
        /// </summary>
        /// <param name="tradeunit"></param>
        public bool SaveTradeUnit(TradeUnitModel tradeunit, string filename)
        {
            // Saving is delegated to the goods setting service, and this method returns true
            // without looking at any result.
            ServiceLocator.Current.GetInstance<IGoodsSettingService>().SaveTradeUnit(tradeunit, filename);//保存到单独的文件
            return true;
        }

        /// <summary>
        /// 导出任务列表
        /// </summary>        
        public bool ExportTaskProfile(string filePath, List<string> taskID)
        {
            // The engine writes the profiles of the given task IDs to filePath.
            return m_NativeMultiArgOptimize.saveTaskProfile(filePath, taskID.ToArray());
        }

        /// <summary>
        /// 导入任务列表
        /// </summary>        
        public List<NativeOptTaskProfile> ImportTaskProfile(string filePath)
        {
            // Init passes null here to read the engine's default profile.
            return m_NativeMultiArgOptimize.getTaskProfile(filePath).ToList();
        }

        /// <summary>
        /// 策略对比报减-重新优化之-清除数据
        /// </summary>
        /// <param name="tasks">已选择的任务 (由调用者确保tasks中的所有满足重优化的条件)</param>
        public bool ClearTaskDatas(List<COptimizeRptArgs> tasks)
        {

            //将内核中的结果删除
            m_NativeMultiArgOptimize.clearData(tasks.Select(c => c.TaskID).ToArray());
            foreach (var task in tasks)
            {
                // Only tasks still waiting have their data ranges refreshed. The method returns
                // true whatever the engine did.
                if (task.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT)
                {
                    task.RefreshDataRanges();
                }
            }

            return true;
        }

        /// <summary>
        /// 策略对比报减-重新优化之-重新运行
        /// 1.将原来的数据清理，
        /// 2.创建次数和截至时间修改为当前
        /// 3.状态更新为”已申请"
        /// 4.将以前的恢复时间置空
        /// 5.运行中的数量数据量
        /// </summary>        
        public bool ReOptimize(COptimizeRptArgs task)
        {
            // The strategy library is reloaded first, and a null result aborts before the engine
            // is touched.
            var setting = ReloadOptimizeSettings(task.OptimizeSetting);
            if (setting == null)
            {
                return false;
            }
            task.OptimizeSetting = setting;
            // The same timestamp, formatted as "yyyy/MM/dd HH:mm:ss", goes to the engine and to
            // CreateTime, so both show one create time.
            var nowTime = System.DateTime.Now;
            if (!m_NativeMultiArgOptimize.ReOptimize(task.TaskID, nowTime.ToString("yyyy/MM/dd HH:mm:ss")))
            {
                // If the engine refuses the re-run, the task stays in FinishedDatas. Only
                // OptimizeSetting has already been replaced.
                return false;
            }
            task.ViewInfo.Reset();
            task.ViewInfo.CreateTime = nowTime;
            task.ResetCreateTimeDesc();
            // The refreshed settings go to the engine after its reset, and then the task moves
            // from FinishedDatas to the end of RunningDatas.
            m_NativeMultiArgOptimize.setArgOptProfile(task.TaskID, setting.ConvertToNativeArgOptimize(ModuleItemConstant.BatchOptimizeView.ModuleTitle, task.ReportCalcSetting, null));
            // Removing a task that is not in FinishedDatas has no effect. The finished rows are
            // renumbered either way.
            FinishedDatas.Remove(task);
            RefreshSeqs(FinishedDatas);
            task.Seq = RunningDatas.Count + 1;
            RunningDatas.Add(task);
            UpdateOptimalTimes(task);
            RefreshDataNums();
            return true;

        }

        public bool ReLoadTacticsWithWaitTask(COptimizeRptArgs task)
        {
            // Only tasks still waiting may pick up reloaded strategies. A started or finished task
            // returns false with nothing changed.
            if (task.TaskState != NativeOptimizeStatus.ARG_OPT_WAIT)
            {
                return false;
            }
            var setting = ReloadOptimizeSettings(task.OptimizeSetting);
            if (setting == null)
            {
                return false;
            }
            task.OptimizeSetting = setting;
            m_NativeMultiArgOptimize.setArgOptProfile(task.TaskID, setting.ConvertToNativeArgOptimize(ModuleItemConstant.BatchOptimizeView.ModuleTitle, task.ReportCalcSetting, null));
            UpdateOptimalTimes(task);
            return true;
        }

        /// <summary>
        /// 重新加载资源库
        /// </summary>
        public COptimizeSetting ReloadOptimizeSettings(COptimizeSetting srcSetting)
        {
            // Works on a copy of srcSetting. Strategies are looked up once, by name, from the
            // first layer only, so a strategy in a later layer resolves only if the same name
            // appears in the first layer.
            var taskSetting = new COptimizeSetting(srcSetting);
            // main is true for the first layer only and is cleared at the end of each layer pass.
            var main = true;
            Dictionary<string, CFuncModel> dicTactic = new Dictionary<string, CFuncModel>();
            var mainLayer = taskSetting.OptimizeLayers.FirstOrDefault();
            if (mainLayer != null)
            {
                foreach (var item in mainLayer.StrategyArgSettings)
                {
                    // The lookup is keyed by strategy name. A name repeated in the first layer
                    // keeps the last result, and a null result is stored too.
                    dicTactic[item.StrategyName] = tacticManagerServiece.GetStrategy(item.StrategyName, true, item.StrategyAuthor);
                }
            }

            foreach (var layer in taskSetting.OptimizeLayers)
            {
                foreach (var strategy in layer.StrategyArgSettings)
                {
                    CFuncModel md;
                    // A strategy that is missing or not compiled gets an empty StrategyPath and
                    // keeps its old parameter list unchanged.
                    if (!dicTactic.TryGetValue(strategy.StrategyName, out md) || md == null)
                    {
                        strategy.StrategyPath = String.Empty;
                        continue;
                    }

                    if (!md.IsCompile)
                    {
                        strategy.StrategyPath = String.Empty;
                        continue;
                    }

                    // Compiled strategies get their current DLL path and MaxBarBack from the
                    // library.
                    string temsPath = tacticManagerServiece.GetFormulaDllPath(md);
                    strategy.StrategyPath = temsPath;
                    strategy.MaxBarBack = md.MaxBarBack;

                    //重新填充参数
                    var oldParameters = new List<COptimizeParameter>(strategy.OptimizeParameters);
                    strategy.OptimizeParameters.Clear();
                    var masterOptimizeParams = md.NativeStrategy.GetStrategyParamOptimize();
                    NativeStrategyParam[] masterParams = md.NativeStrategy.GetStrategyParam();

                    for (int i = 0; i < masterParams.Length; i++)
                    {
                        var item = masterParams[i];
                        var findOldParameter = oldParameters.FirstOrDefault(x => x.Name == item.strName);
                        if (findOldParameter != null)
                        {
                            findOldParameter.Notes = item.strNotes;
                            strategy.OptimizeParameters.Add(findOldParameter);
                        }
                        else
                        {
                            // A new parameter takes its range from the strategy's optimize
                            // definition if there is one; otherwise it is built from the plain
                            // default value, data type, notes and enum list.
                            var findMasterOptimizeParam = masterOptimizeParams.FirstOrDefault(x => x.param.strName == item.strName);
                            if (findMasterOptimizeParam != null)
                            {
                                strategy.OptimizeParameters.Add(GetOptimizeParameters(findMasterOptimizeParam, md.Code, md.Author, main));
                            }
                            else
                            {
                                strategy.OptimizeParameters.Add(new COptimizeParameter(md.Code, md.Author, item.strName, item.defaultValue, item.dataType, item.strNotes, item.enumList.ToList()));
                            }
                        }
                    }
                }
                main = false;
            }
            srcSetting.GetUserOptimizeTargets(taskSetting.OptimizeLayers.FirstOrDefault());
            return taskSetting;
        }

        /// <summary>
        /// Builds an optimize parameter from an engine definition. A default that does not parse as
        /// a double gives a fixed parameter holding the raw string; a numeric default such as "10"
        /// gives a ranged one with dMin, dMax and dStep.
        /// </summary>
        private COptimizeParameter GetOptimizeParameters(NativeStrategyParamOptimize item, string strategyName, string strategyAuthor, bool usingEnable)
        {
            double dDefaultValue = 0;
            // double.TryParse uses the current culture, so the decimal separator expected in
            // defaultValue follows the system locale.
            if (!double.TryParse(item.param.defaultValue, out dDefaultValue))
            {
                return new COptimizeParameter()
                {
                    StrategyName = strategyName,
                    Name = item.param.strName,
                    StrValue = item.param.defaultValue,
                    DataType = item.param.dataType,
                    Notes = item.param.strNotes
                };
            }

            return new COptimizeParameter(strategyName, strategyAuthor,
                                          item.param.strName, dDefaultValue, item.param.strNotes, item.param.enumList.ToList(),
                                          item.dMin, item.dMax, item.dStep, false, item.param.dataType);

        }

        #endregion

        #region 设置运行状态(具体方法)


        /// <summary>
        /// 设置运行状态
        /// </summary>
        public void SetBatchOptimizeState(EBatchOptimizeState state)
        {
            // Asking for the state already set does nothing. Start is also ignored when the
            // running list is empty.
            if (state == this.BatchOptimizeModel.BatchOptimizeState)
            {
                return;
            }
            if (state == EBatchOptimizeState.Start && RunningDatas.Count < 1)
            {
                return;
            }
            // The engine call runs on a new background Task, and the model state and counts change
            // at once without waiting for it. For Start, the task returns without starting if no
            // row is waiting, loading or running, though the model still shows Start.
            var task = new System.Threading.Tasks.Task(() =>
            {
                switch (state)
                {
                    case EBatchOptimizeState.Start:
                        if (RunningDatas.FindIndex(c => c.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT || c.ViewInfo.IsLoadingOrRunning) < 0)
                        {
                            //没有待优化的任务
                            return;
                        }
                        m_NativeMultiArgOptimize.startOptimize();
                        break;
                    case EBatchOptimizeState.Pause:
                        m_NativeMultiArgOptimize.pauseOptimize();
                        break;
                    case EBatchOptimizeState.Stop:
                    default:
                        m_NativeMultiArgOptimize.stopOptimize();
                        break;
                }
            });
            task.Start();
            BatchOptimizeModel.BatchOptimizeState = state;
            RefreshDataNums();
        }

        #endregion

        #region 删除具体方法

        //删除勾选
        public void DeleteCheckes(int num)
        {
            // num 0 works on the running list, and only its waiting tasks can be deleted. Any
            // other value deletes every selected finished task.
            List<COptimizeRptArgs> removeTasks = new List<COptimizeRptArgs>();
            if (num == 0)
            {
                var lsTask_run = this.GetSelectRunningTasksFunc?.Invoke(false);
                if (lsTask_run != null)
                {
                    foreach (var item in lsTask_run)
                    {
                        if (item.Unit.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT)
                        {
                            removeTasks.Add(item.Unit);
                        }
                    }
                }

                // Each task is removed from the engine first and then from the list. The list is
                // renumbered and taskCollection cleaned only after the loop.
                foreach (var task in removeTasks)
                {
                    this.m_NativeMultiArgOptimize.removeOptimizeTask(task.TaskID);
                    RunningDatas.Remove(task);
                }
                RefreshSeqs(RunningDatas);
                this.taskCollection.Remove(removeTasks);
            }
            else
            {
                // Finished tasks leave the engine through removeCompleteTask.
                var lsTask_complete = this.GetSelectFinishedTasksFunc?.Invoke(false);
                if (lsTask_complete != null)
                {
                    foreach (var item in lsTask_complete)
                    {
                        removeTasks.Add(item.Unit);
                    }
                }

                foreach (var task in removeTasks)
                {
                    this.m_NativeMultiArgOptimize.removeCompleteTask(task.TaskID);
                    FinishedDatas.Remove(task);
                }
                RefreshSeqs(FinishedDatas);
                this.taskCollection.Remove(removeTasks);
            }

            // Counts and indicator widths are refreshed and a profile save is scheduled on both
            // branches.
            RefreshDataNums();
            SaveTaskProfile();
        }

        /// <summary>
        /// 删除覆盖的任务
        /// </summary>        
        public void DeleteCoveredTask(int num, List<COptimizeRptArgs> coveredTasks)
        {
            // Among running tasks, only UN_REQUEST ones leave the engine, the list and
            // taskCollection.
            if (num == 0)
            {
                {
                    foreach (var task in coveredTasks)
                    {
                        if (task.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT)
                        {
                            m_NativeMultiArgOptimize.removeOptimizeTask(task.TaskID);
                            RunningDatas.Remove(task);
                        }
                    }
                    RefreshSeqs(RunningDatas);
                }
                // Tasks still in RunningDatas stay in taskCollection. This removes the waiting
                // tasks just dropped from the list and any covered task that was never in it.
                this.taskCollection.Remove(coveredTasks.Where(c => !RunningDatas.Contains(c)).ToList());
            }
            else
            {
                // Every covered task is removed from the engine and FinishedDatas without a state
                // check. Nothing here marks the profile dirty.
                foreach (var task in coveredTasks)
                {
                    this.m_NativeMultiArgOptimize.removeOptimizeTask(task.TaskID);
                    FinishedDatas.Remove(task);
                }
                RefreshSeqs(FinishedDatas);
                this.taskCollection.Remove(coveredTasks);
            }
        }

        //清除所有
        public void ClearAll(int num)
        {
            // num 0 removes every waiting task from the running list and the engine. Any other
            // value clears all finished tasks.
            List<COptimizeRptArgs> removeTasks = new List<COptimizeRptArgs>();
            if (num == 0)
            {
                foreach (var item in RunningDatas)
                {
                    if (item.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT)
                    {
                        removeTasks.Add(item);
                    }
                }
                foreach (var task in removeTasks)
                {
                    this.m_NativeMultiArgOptimize.removeOptimizeTask(task.TaskID);
                    RunningDatas.Remove(task);
                }
                RefreshSeqs(RunningDatas);

                this.taskCollection.Remove(removeTasks);

                // When no running rows remain, the model is set to Stop directly, without an
                // engine stop call.
                if (RunningDatas.Count < 1)
                {
                    this.BatchOptimizeModel.BatchOptimizeState = EBatchOptimizeState.Stop;
                }
            }
            else
            {
                // The finished branch clears the engine in one call, then removes the rows through
                // a copy so FinishedDatas is not changed while it is being enumerated.
                this.m_NativeMultiArgOptimize.clearCompleteTask();
                removeTasks.AddRange(FinishedDatas);
                foreach (var task in removeTasks)
                {
                    FinishedDatas.Remove(task);
                }
                RefreshSeqs(FinishedDatas);

                this.taskCollection.Remove(removeTasks);
            }

            RefreshDataNums();
            SaveTaskProfile();
        }

        #endregion

        #region 选择具体方法

        /// <summary>
        /// 查询已选中的数据集的位置下标
        /// </summary>
        /// <param name="tatolTasks">已有的总集合</param>
        /// <param name="selectTasks">已选择的库存</param>
        /// <param name="bReverse">位置下标集合是否需要反正。如下移动时，需要反转的</param>
        private List<int> GetSelectIndexList(ObservableCollection<COptimizeRptArgs> tatolTasks, IEnumerable<COptimizeRptArgs> selectTasks, bool bReverse = false)
        {
            // Maps the selected tasks to their row indices and skips tasks not in the list. The
            // indices are sorted ascending, or descending when bReverse is set, so moves start
            // from the edge the rows travel toward.
            List<int> result = new List<int>(selectTasks.Count());
            foreach (var task in selectTasks)
            {
                int index = tatolTasks.IndexOf(task);
                if (index >= 0)
                {
                    result.Add(index);
                }
            }
            result.Sort();
            if (bReverse)
            {
                result.Reverse();
            }
            return result;
        }

        /// <summary>
        /// 移动任务
        /// <param name="num">0-运行中任务 1-已完成任务</param>
        /// </summary>
        public void MoveUp(int num)
        {
            // num 0 moves waiting rows of the running list; any other value moves finished-state
            // rows of the finished list. With no selection, or with every row selected, nothing
            // moves.
            if (num == 0)
            {
                var lsTask = this.GetSelectRunningTasksFunc?.Invoke(false);
                if (lsTask == null || lsTask.Count == 0)
                {
                    return;
                }
                List<COptimizeRptArgs> selectTask = lsTask.Select(c => c.Unit).ToList();
                if (selectTask.Count < 1 || selectTask.Count == this.RunningDatas.Count)
                {
                    return;
                }
                //获取选中的数据集的位置下标
                var selectIndexs = GetSelectIndexList(RunningDatas, selectTask.Where(c => c.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT), false);
                var topTask = RunningDatas.FirstOrDefault();
                if (selectIndexs.Count < 1 || topTask == null)
                {
                    return;
                }
                // nextIndex is the row just filled or blocked by a selected item, so the next item
                // cannot move into it. A selected block already at the top stays in place: for
                // selection {0, 1, 3}, rows 0 and 1 stay and row 3 moves to 2.
                int nextIndex = -1;
                foreach (var index in selectIndexs)
                {
                    if (index == 0)
                    {
                        nextIndex = 0;
                        continue;
                    }
                    int newIndex = index - 1;

                    //第二行都向上不了，说明被状态阻塞了
                    if (newIndex == 0 && topTask.ViewInfo.TaskState != NativeOptimizeStatus.ARG_OPT_WAIT||newIndex==nextIndex)
                    {
                        nextIndex = index;
                        continue;
                    }
                    try
                    {
                        // The engine is told the offset (always -1 here) first, and the observable
                        // list moves only if the engine agreed, so the two orders stay the same.
                        if (m_NativeMultiArgOptimize.move(RunningDatas[index].TaskID, newIndex-index))
                        {
                            RunningDatas.Move(index, newIndex);
                            nextIndex = newIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                RefreshSeqs(this.RunningDatas);
            }
            else
            {
                var lsTask = this.GetSelectFinishedTasksFunc?.Invoke(false);
                if (lsTask == null || lsTask.Count == 0)
                {
                    return;
                }
                List<COptimizeRptArgs> selectTask = lsTask.Select(c => c.Unit).ToList();
                if (selectTask.Count < 1 || selectTask.Count == this.FinishedDatas.Count)
                {
                    return;
                }
                //获取选中的数据集的位置下标
                var selectIndexs = GetSelectIndexList(FinishedDatas, selectTask.Where(c => c.ViewInfo.IsStateFinished), false);
                var topTask = FinishedDatas.FirstOrDefault();
                if (selectIndexs.Count < 1 || topTask == null)
                {
                    return;
                }
                int nextIndex = -1;
                foreach (var index in selectIndexs)
                {
                    if (index == 0)
                    {
                        nextIndex = 0;
                        continue;
                    }
                    int newIndex = index - 1;

                    //第二行都向上不了，说明被状态阻塞了
                    if (newIndex == 0 && !topTask.ViewInfo.IsStateFinished || newIndex == nextIndex)
                    {
                        nextIndex = index;
                        continue;
                    }
                    try
                    {
                        if (m_NativeMultiArgOptimize.move(FinishedDatas[index].TaskID, newIndex - index))
                        {
                            FinishedDatas.Move(index, newIndex);
                            nextIndex = newIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                RefreshSeqs(this.FinishedDatas);
            }
        }

        /// <summary>
        /// Moves selected rows down one place, starting with the lowest row. nextIndex starts at
        /// Count, so a selected last row stays put and blocks the row directly above it.
        /// </summary>
        public void MoveDown(int num)
        {
            if (num == 0)
            {
                var lsTask = this.GetSelectRunningTasksFunc?.Invoke(false);
                if (lsTask == null || lsTask.Count == 0)
                {
                    return;
                }
                List<COptimizeRptArgs> selectTask = lsTask.Select(c => c.Unit).ToList();
                if (selectTask.Count < 1 || selectTask.Count == this.RunningDatas.Count)
                {
                    return;
                }
                //获取选中的数据集的位置下标
                var selectIndexs = GetSelectIndexList(RunningDatas, selectTask.Where(c => c.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT), true);
                if (selectIndexs.Count < 1)
                {
                    return;
                }
                // For example, with 5 rows and selection {2, 4}: row 4 wants 5, which equals
                // nextIndex, so it stays and nextIndex becomes 4; row 2 moves to 3.
                int nextIndex = this.RunningDatas.Count;
                foreach (var index in selectIndexs)
                {
                    int newIndex = index + 1;
                    if (newIndex == nextIndex)
                    {
                        nextIndex = index;
                        continue;
                    }
                    try
                    {
                        // Offset +1, sent to the engine before the list moves, as in MoveUp.
                        if (m_NativeMultiArgOptimize.move(RunningDatas[index].TaskID, newIndex - index))
                        {
                            RunningDatas.Move(index, newIndex);
                            nextIndex = newIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                RefreshSeqs(this.RunningDatas);
            }
            else
            {
                var lsTask = this.GetSelectFinishedTasksFunc?.Invoke(false);
                if (lsTask == null || lsTask.Count == 0)
                {
                    return;
                }
                List<COptimizeRptArgs> selectTask = lsTask.Select(c => c.Unit).ToList();
                if (selectTask.Count < 1 || selectTask.Count == this.FinishedDatas.Count)
                {
                    return;
                }
                //获取选中的数据集的位置下标
                var selectIndexs = GetSelectIndexList(FinishedDatas, selectTask.Where(c => c.ViewInfo.IsStateFinished), true);
                if (selectIndexs.Count < 1)
                {
                    return;
                }
                // Same walk for finished rows, limited to those in finished state.
                int nextIndex = this.FinishedDatas.Count;
                foreach (var index in selectIndexs)
                {
                    int newIndex = index + 1;
                    if (newIndex == nextIndex)
                    {
                        nextIndex = index;
                        continue;
                    }
                    try
                    {
                        if (m_NativeMultiArgOptimize.move(FinishedDatas[index].TaskID, newIndex - index))
                        {
                            FinishedDatas.Move(index, newIndex);
                            nextIndex = newIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                RefreshSeqs(this.FinishedDatas);
            }
        }

        /// <summary>
        /// Packs the selected rows at the top in their current order. Each target row is one below
        /// the previous item's final row, and the first target is 0.
        /// </summary>
        public void MoveTop(int num)
        {
            if (num == 0)
            {
                var lsTask = this.GetSelectRunningTasksFunc?.Invoke(false);
                if (lsTask == null || lsTask.Count == 0)
                {
                    return;
                }
                List<COptimizeRptArgs> selectTask = lsTask.Select(c => c.Unit).ToList();
                if (selectTask.Count < 1 || selectTask.Count == this.RunningDatas.Count)
                {
                    return;
                }
                //获取选中的数据集的位置下标
                var selectIndexs = GetSelectIndexList(RunningDatas, selectTask.Where(c => c.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT), false);
                var topTask = RunningDatas.FirstOrDefault();
                if (selectIndexs.Count < 1 || topTask == null)
                {
                    return;
                }
                int nextIndex = -1;
                foreach (var index in selectIndexs)
                {
                    // The ascending order matters: moving an item up shifts only rows above the
                    // later indices, so those indices stay valid.
                    int newIndex = nextIndex + 1;
                    //第二行都向上不了，说明被状态阻塞了
                    if (newIndex == 0 && topTask.ViewInfo.TaskState != NativeOptimizeStatus.ARG_OPT_WAIT)
                    {
                        // A top row that is not waiting keeps its place, so packing starts at row
                        // 1. For example, selection {2, 4} moves row 2 to row 1 (offset -1) and
                        // row 4 to row 2 (offset -2).
                        newIndex = 1;
                    }
                    // An item already at its target row is skipped and becomes the new anchor for
                    // the next one.
                    if (newIndex == index)
                    {
                        nextIndex = index;
                        continue;
                    }
                    try
                    {
                        if (m_NativeMultiArgOptimize.move(RunningDatas[index].TaskID, newIndex - index))
                        {
                            RunningDatas.Move(index, newIndex);
                            nextIndex = newIndex;

                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                RefreshSeqs(this.RunningDatas);
            }
            else
            {
                var lsTask = this.GetSelectFinishedTasksFunc?.Invoke(false);
                if (lsTask == null || lsTask.Count == 0)
                {
                    return;
                }
                List<COptimizeRptArgs> selectTask = lsTask.Select(c => c.Unit).ToList();
                if (selectTask.Count < 1 || selectTask.Count == this.FinishedDatas.Count)
                {
                    return;
                }
                //获取选中的数据集的位置下标
                var selectIndexs = GetSelectIndexList(FinishedDatas, selectTask.Where(c => c.ViewInfo.IsStateFinished), false);
                var topTask = FinishedDatas.FirstOrDefault();
                if (selectIndexs.Count < 1 || topTask == null)
                {
                    return;
                }
                int nextIndex = -1;
                foreach (var index in selectIndexs)
                {
                    // The finished list packs from row 0, or from row 1 when the top row is not in
                    // finished state.
                    int newIndex = nextIndex + 1;
                    //第二行都向上不了，说明被状态阻塞了
                    if (newIndex == 0 && !topTask.ViewInfo.IsStateFinished)
                    {
                        newIndex = 1;
                    }
                    if (newIndex == index)
                    {
                        nextIndex = index;
                        continue;
                    }
                    try
                    {
                        if (m_NativeMultiArgOptimize.move(FinishedDatas[index].TaskID, newIndex - index))
                        {
                            FinishedDatas.Move(index, newIndex);
                            nextIndex = newIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                RefreshSeqs(this.FinishedDatas);
            }
        }

        /// <summary>
        /// Packs the selected rows at the bottom, starting with the lowest. Each moves to the row
        /// just above the previous item's final row. For example, with 5 rows and selection {1, 3}:
        /// row 3 moves to 4 and row 1 moves to 3.
        /// </summary>
        public void MoveBottom(int num)
        {
            if (num == 0)
            {
                var lsTask = this.GetSelectRunningTasksFunc?.Invoke(false);
                if (lsTask == null || lsTask.Count == 0)
                {
                    return;
                }
                List<COptimizeRptArgs> selectTask = lsTask.Select(c => c.Unit).ToList();
                if (selectTask.Count < 1 || selectTask.Count == this.RunningDatas.Count)
                {
                    return;
                }
                //获取选中的数据集的位置下标
                var selectIndexs = GetSelectIndexList(RunningDatas, selectTask.Where(c => c.ViewInfo.TaskState == NativeOptimizeStatus.ARG_OPT_WAIT), true);
                if (selectIndexs.Count < 1)
                {
                    return;
                }
                int nextIndex = this.RunningDatas.Count;
                foreach (var index in selectIndexs)
                {
                    // Moves happen below the remaining, smaller indices, so those indices stay
                    // valid. There is no state check for the bottom row.
                    int newIndex = nextIndex - 1;

                    if (newIndex == index)
                    {
                        nextIndex = index;
                        continue;
                    }
                    try
                    {
                        if (m_NativeMultiArgOptimize.move(RunningDatas[index].TaskID, newIndex - index))
                        {
                            RunningDatas.Move(index, newIndex);
                            nextIndex = newIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                RefreshSeqs(this.RunningDatas);
            }
            else
            {
                var lsTask = this.GetSelectFinishedTasksFunc?.Invoke(false);
                if (lsTask == null || lsTask.Count == 0)
                {
                    return;
                }
                List<COptimizeRptArgs> selectTask = lsTask.Select(c => c.Unit).ToList();
                if (selectTask.Count < 1 || selectTask.Count == this.FinishedDatas.Count)
                {
                    return;
                }
                //获取选中的数据集的位置下标
                var selectIndexs = GetSelectIndexList(FinishedDatas, selectTask.Where(c => c.ViewInfo.IsStateFinished), true);
                if (selectIndexs.Count < 1)
                {
                    return;
                }
                // Same bottom packing for finished rows.
                int nextIndex = this.FinishedDatas.Count;
                foreach (var index in selectIndexs)
                {
                    int newIndex = nextIndex - 1;

                    if (newIndex == index)
                    {
                        nextIndex = index;
                        continue;
                    }
                    try
                    {
                        if (m_NativeMultiArgOptimize.move(FinishedDatas[index].TaskID, newIndex - index))
                        {
                            FinishedDatas.Move(index, newIndex);
                            nextIndex = newIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                RefreshSeqs(this.FinishedDatas);
            }
        }

        #endregion


        /// <summary>
        /// Builds optimize settings from a trade unit's shown formulas. It returns null as soon as
        /// one strategy is missing from the library; formulas already reached have had their Master
        /// replaced by then.
        /// </summary>
        public COptimizeSetting GetOptimizeSetting(TradeUnitModel tradeUnit)
        {
            var result = new COptimizeSetting();
            var goodsList = new List<CTacticSetting>();
            var tacticService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var formular in tradeUnit.Formulars.Where(c => c.TacticSetting.bShow).ToList())
            {
                var item = tacticService.GetStrategy(formular.Code, true, formular.TacticSetting.Master.Author);
                if (item == null)
                {
                    return null;
                }
                formular.TacticSetting.Master = item;
                // Only formulas with AvailabOptimizing set enter the new layer.
                if (formular.TacticSetting.AvailabOptimizing)
                {
                    goodsList.Add(formular.TacticSetting);
                }
            }
            if (goodsList.Count != 0)
            {
                var codes = from x in goodsList select x.Master.Code;
                // The setting's Code joins the strategy codes with "_". For example, strategies A
                // and B give "A_B". With no optimizable formula, Code is left unset.
                result.Code = string.Join("_", codes);//名称写死了
            }
            ClientHelper.AddNewOptimizeLayer(result.OptimizeLayers, goodsList);
            result.CopyNameFrom(tradeUnit);
            // Names come from the trade unit, and then the system's default optimize setting is
            // copied onto the result last.
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.DefaultOptimizeSetting.CopyTo(result);
            return result;
        }
        /// <summary>
        /// 恢复品种细节设置    
        /// </summary>
        public void RestoreCategorySettings(List<COptimizeTaskSelect> lsTasks)
        {
            // Resets each selected layer's trade setting to the default for its category and sends
            // the new layer info to the engine. Engine ranges for a task are sent only if every
            // layer is a TradeGoodsModel.
            bool dataRangeChange = false;
            foreach (var unit in lsTasks)
            {
                List<NativeInstrumentInfo> listSettingInstrumentInfos_MainFull = new List<NativeInstrumentInfo>();
                foreach (var item in unit.Layers)
                {
                    var goods = item as TradeGoodsModel;
                    if (goods == null)
                    {
                        // One non-goods layer empties the list and ends that task's loop. Layers
                        // before it have already been changed in memory but are not sent.
                        listSettingInstrumentInfos_MainFull.Clear();
                        break;
                    }
                    var terSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetGoodsDefaultTradeSetting(goods.GoodsSetting.GoodsKey);
                    goods.GoodsSetting.TradeSetting.CopyFrom(terSetting.DefaultTradeSetting, true, true, true);
                    // The trade percentage comes from the global category default, not from the
                    // per-goods default copied above.
                    goods.GoodsSetting.TradeSetting.CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;
                    listSettingInstrumentInfos_MainFull.Add(new NativeInstrumentInfo()
                    {
                        layerFlag = goods.GoodsSetting.KChartGoodsDataSetting.GetLayerFlag(),
                        dataRange = goods.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(goods.GoodsSetting.KChartGoodsDataSetting, true, true),
                        instrumentTradeSetting = goods.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting()
                    });
                }

                if (listSettingInstrumentInfos_MainFull.Count > 0)
                {
                    // Any task whose engine update returns true makes the method schedule one
                    // profile save at the end.
                    dataRangeChange |= m_NativeMultiArgOptimize.setDataRange(unit.Unit.TaskID, listSettingInstrumentInfos_MainFull.ToArray());
                }
            }
            if (dataRangeChange)
            {
                SaveTaskProfile();
            }
        }


        /// <summary>
        /// 用主图的数据区间同步其它层的数据区间，有变化时保存任务配置
        /// </summary>
        public void SyncByMainRange(List<COptimizeTaskSelect> lsTasks)
        {
            bool dataRangeChange = false;
            foreach (var task in lsTasks)
            {
                // Tasks without goods are skipped. Otherwise the first goods entry supplies the
                // range and display values for the other layers.
                var firstUnit = task.Unit.TradeUnitConfig.Goods.FirstOrDefault();
                if (firstUnit == null)
                {
                    continue;
                }
                var changeLayer = false;
                var firstRange = firstUnit.GoodsSetting.DataRangeSetting.DataRange;
                // The show value is taken once per task, so every changed layer gets the same
                // display range text and bar count.
                var firstShowValue = firstUnit.GoodsSetting.DataRangeSetting.GetShowValue(false, 0);
                //校验时间范围是否改变
                foreach (var layer in task.Layers)
                {
                    //跳过主图，跳过借用品种
                    if (layer == task.Unit || layer.Source == eTradeGoodsSource.Borrow)
                    {
                        continue;
                    }
                    //比较并复制参数
                    var goodsItem = layer as TradeGoodsModel;
                    // Only layers whose range differs are copied and resampled. Borrowed layers
                    // and the task's own main entry are skipped by the check above.
                    if (goodsItem.GoodsSetting.DataRangeSetting.DataRange.CheckChange(firstRange, EDataRangeCopyFlag.Range))
                    {
                        goodsItem.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(firstRange, EDataRangeCopyFlag.Range);
                        goodsItem.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
                        goodsItem.UpdateDataRange(firstShowValue.StrDateRange, firstShowValue.BarCount);
                        changeLayer = true;
                    }
                }
                if (changeLayer)
                {
                    // The full goods list, with borrowed entries filtered out by SetDataRange, is
                    // sent once per changed task, and a save is scheduled whenever a layer
                    // changed.
                    SetDataRange(task.Unit.TaskID, task.Unit.TradeUnitConfig.Goods.Select(c => c.GoodsSetting).ToList());
                    dataRangeChange = true;
                }
            }
            if (dataRangeChange)
            {
                SaveTaskProfile();
            }

        }

        /// <summary>
        /// Sends new optimize settings to the engine first and returns false, with nothing local
        /// changed, if it refuses. With OnlySetToCore the method stops after the engine call.
        /// </summary>
        public bool SetArgOptSettings(COptimizeRptArgs task, COptimizeSetting optimizeSetting, ReportCalcSetting reportCalcSetting, bool OnlySetToCore)
        {
            if (m_NativeMultiArgOptimize.setArgOptProfile(task.TaskID, optimizeSetting.ConvertToNativeArgOptimize(ModuleItemConstant.BatchOptimizeView.ModuleTitle, reportCalcSetting, null)))
            {
                if (OnlySetToCore)
                {
                    return true;
                }
                // When the report's initial capital differs from the unit's IniMargin, the capital
                // alone goes to the engine. The range and trade parts are default objects, and
                // isSettingInitCapital is the only flag set in the strategy part.
                if (!NormalCommon.IsZero(reportCalcSetting.dInitCapital - task.TradeUnitConfig.ProgramTradeSetting.UnitSetting.IniMargin))
                {
                    var tempTask = new COptimizeTaskSelect(task);
                    tempTask.AddLayerData(task);
                    var selectList = new List<COptimizeTaskSelect>() { tempTask };
                    m_NativeMultiArgOptimize.setInstrumentInfoSettings(selectList.Select(c => c.ConvertToNativeLayer()).ToArray(),
                                       new NativeInstrumentInfoSetting()
                                       {
                                           dataRange = ConvertToNativeDataRange(new DataRange().ConverToNative(new KChartGoodsDataSetting(), true, true)),
                                           tradeSetting = new GoodsTradeSetting().ConvertToNativeInstrumentTradeSetting(),

                                           strategyTradeSetting = new NativeStrategyTradeSetting()
                                           {
                                               isSettingInitCapital = true,
                                               dInitCapital = reportCalcSetting.dInitCapital
                                           }
                                       });
                }
                // The local copies follow the engine: settings, report settings, the capital in
                // the strategy trade setting and the target are updated, and then the combination
                // counts are fetched again.
                task.OptimizeSetting.CopyFrom(optimizeSetting);
                task.ReportCalcSetting.CopyFrom(reportCalcSetting, false, false);
                task.UpdateTradeSetting(new NativeStrategyTradeSetting()
                {
                    dInitCapital = reportCalcSetting.dInitCapital
                });
                task.ViewInfo.nTarget = optimizeSetting.nTarget;

                UpdateOptimalTimes(task);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置内核的过滤
        /// </summary>
        /// <param name="lsID"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool ResetFilterSetting(List<string> lsID, NativeFilterSetting setting)
        {
            // The filter is reset in the engine for the listed task IDs in one call.
            return m_NativeMultiArgOptimize.resetFilterSetting(lsID.ToArray(), setting);
        }

        /// <summary>
        /// 查询汇总性报告
        /// </summary>
        public List<NativeSummaryReport> GetSummaryReports(string taskID, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID)
        {
            var result = new List<NativeSummaryReport>();
            // The engine fills nBeginTime and nEndTime through ref. A null or empty result gives
            // an empty list, not null.
            var summaries = m_NativeMultiArgOptimize.getSummaryReport(taskID, reportSetting, ref nBeginTime, ref nEndTime, actID);
            if (summaries == null || summaries.Length < 1)
            {
                return result;
            }
            result.AddRange(summaries);
            return result;
        }

        public void StopSummary(int actID)
        {
            // actID is the same query ID that was passed to getSummaryReport.
            m_NativeMultiArgOptimize.Stop(actID);
        }

        /// <summary>
        /// 查询某个参数组合下的详细报告
        /// </summary>
        /// <param name="task_id">任务ID</param>
        /// <param name="file_path">指定要生成的文件名，如果不为空则使用指定的路径生成文件</param>
        /// <param name="lsParams">参数组合</param>
        /// <param name="reportSetting">算法回归结果设置</param>
        /// <param name="nBeginTime">返回结果信息起始时间</param>
        /// <param name="nEndTime">返回结果信息结束时间</param>
        /// <returns></returns>
        public bool GetDetailReport(string task_id, string file_path, List<NativeStrategyArgParam> lsParams, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID)
        {
            return false;
        }

        public bool GetDetailReport(string task_id, string file_path, int key, int index, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID)
        {
            return false;
        }

        /// <summary>
        /// 设置内核的参数
        /// </summary>        
        public bool SetDataRange(string taskId, List<GoodsSettingModel> settings)
        {
            // Borrowed goods are skipped, and the rest are sent in order as native instrument
            // infos, one per layer.
            var list = new List<NativeInstrumentInfo>();
            foreach (var goods in settings)
            {
                if (goods.Source == eTradeGoodsSource.Borrow)
                {
                    continue;
                }
                list.Add(new NativeInstrumentInfo()
                {
                    layerFlag = goods.KChartGoodsDataSetting.GetLayerFlag(),
                    dataRange = goods.DataRangeSetting.DataRange.ConverToNative(goods.KChartGoodsDataSetting, true, true),
                    instrumentTradeSetting = goods.TradeSetting.ConvertToNativeInstrumentTradeSetting()
                });
            }
            return m_NativeMultiArgOptimize.setDataRange(taskId, list.ToArray());
        }

        public bool BatchSetting(List<COptimizeTaskSelect> lsTasks, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting unittradesetting)
        {
            // An empty selection counts as success with nothing sent.
            if (lsTasks.Count < 1)
            {
                return true;
            }
            // One native setting is built for all selected layers. The isSetting* flags copied
            // from the enable model choose which parts the engine applies.
            var setting = new NativeInstrumentInfoSetting();
            setting.dataRange = ConvertToNativeDataRange(goodssetting.DataRangeSetting.DataRange.ConverToNative(goodssetting.KChartGoodsDataSetting, true, true));
            setting.tradeSetting = goodssetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
            setting.isSettingPeriod = enablesetting.EnableTerm;
            setting.isSettingRange = enablesetting.EnableRange;
            setting.isSettingRollover = enablesetting.EnableFormerRights;
            setting.isSettingDayOrNight = enablesetting.EnableKChartData;
            setting.isSettingCCData = enablesetting.EnableCCSetting;
            setting.isSettingKCut = enablesetting.EnableKCutSetting;
            setting.isTradeRate = enablesetting.EnablePercent;
            setting.isTradeCommission = enablesetting.EnableService;
            setting.isTradeSlipPoint = enablesetting.EnableSlipPoint;
            //策略设置
            setting.strategyTradeSetting = new NativeStrategyTradeSetting()
            {
                isSettingInitCapital = enablesetting.EnableInitCapital,
                dInitCapital = unittradesetting.UnitSetting.IniMargin
            };
            // If the engine refuses, the method returns false before any local model is changed.
            if (!m_NativeMultiArgOptimize.setInstrumentInfoSettings(lsTasks.Select(c => c.ConvertToNativeLayer()).ToArray(), setting))
            {
                return false;
            }

            string dataRange = enablesetting.EnableTerm ? goodssetting.DataRangeSetting.DataRange.TermDesc : string.Empty;
            DataRangeShowValue showValue = null;
            string strRange = string.Empty;
            // Display values are computed only when the range is applied. showValue stays null
            // otherwise, and it is used only inside EnableRange branches.
            if (enablesetting.EnableRange)
            {
                //周期改变了才更新显示区间
                goodssetting.DataRangeSetting.SampleSettingFromDataRange();
                showValue = goodssetting.DataRangeSetting.GetShowValue(false, 0);
                strRange = showValue.StrDateRange;
            }
            foreach (var item in lsTasks)
            {
                var itemGoods = item.GetSelectGoods();
                var unitModel = item.Unit.TradeUnitConfig.Goods.FirstOrDefault();
                foreach (var goodsItem in itemGoods)
                {
                    if (goodsItem.Source == eTradeGoodsSource.Borrow)
                    {
                        continue;
                    }
                    if (enablesetting.EnableTerm)
                    {
                        goodsItem.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
                    }
                    if (enablesetting.EnableRange)
                    {
                        goodsItem.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
                        // The task's master goods updates the task row's range display. Other
                        // goods update their own.
                        if (unitModel == goodsItem)
                        {
                            item.Unit.UpdateDataRange(strRange, showValue.BarCount);
                        }
                        else
                        {
                            goodsItem.UpdateDataRange(strRange, showValue.BarCount);
                        }
                    }
                    // The trade setting is copied on every pass. The three enable flags choose
                    // which of rate, commission and slippage are taken.
                    goodsItem.GoodsSetting.TradeSetting.CopyFrom(goodssetting.TradeSetting, enablesetting.EnablePercent, enablesetting.EnableService, enablesetting.EnableSlipPoint);

                    if (enablesetting.EnableFormerRights)
                    {
                        goodsItem.GoodsSetting.KChartGoodsDataSetting.FormerRights = goodssetting.KChartGoodsDataSetting.FormerRights;
                    }
                    if (enablesetting.EnableKChartData)
                    {
                        goodsItem.GoodsSetting.KChartGoodsDataSetting.eKChartDataRange = goodssetting.KChartGoodsDataSetting.eKChartDataRange;
                    }
                    if (enablesetting.EnableCCSetting)
                    {
                        goodsItem.GoodsSetting.KChartGoodsDataSetting.EnableCC = goodssetting.KChartGoodsDataSetting.EnableCC;
                    }
                    if (enablesetting.EnableKCutSetting)
                    {
                        goodsItem.GoodsSetting.KChartGoodsDataSetting.CopyKCutSetting(goodssetting.KChartGoodsDataSetting);
                    }
                    if (enablesetting.EnableTerm)
                    {
                        goodsItem.TermDesc = dataRange;
                    }
                }
                if (enablesetting.EnableRange)
                {
                    // The task row's DataRangeDesc is refreshed from goods 0 only when the task's
                    // main entry was among the selected layers.
                    if (item.Layers.Exists(c => c == item.Unit))
                    {
                        item.Unit.DataRangeDesc = item.Unit.TradeUnitConfig.Goods[0].DataRangeDesc;
                    }
                }
            }
            if (enablesetting.EnableInitCapital)
            {
                foreach (var task in lsTasks)
                {
                    // The capital is updated locally and the task's settings are sent to the
                    // engine again through SetArgOptSettings with OnlySetToCore true, so no local
                    // copy is repeated.
                    task.Unit.UpdateTradeSetting(new NativeStrategyTradeSetting()
                    {
                        dInitCapital = unittradesetting.UnitSetting.IniMargin
                    });
                    SetArgOptSettings(task.Unit, task.Unit.OptimizeSetting, task.Unit.ReportCalcSetting, true);
                }
            }
            return true;
        }

        /// <summary>
        /// 更新层的设置
        /// </summary>
        public void UpdateLayerSettings(COptimizeRptArgs firstTask, List<NativeLayerSetting> settings)
        {
            // Rebuilds the goods list from the engine's layer settings by position. A null list
            // changes nothing.
            if (settings == null)
            {
                return;
            }
            var lsGoodsList = firstTask.TradeUnitConfig.Goods;
            var lastCodeLayer = settings.Count;
            var lastGoodsLayer = lsGoodsList.Count;
            // Matching positions update existing goods in place. Goods beyond the settings count
            // are dropped: for example, 3 goods and 2 settings leave 2 goods.
            var minRange = Math.Min(lastCodeLayer, lastGoodsLayer);
            var goods = new List<TradeGoodsModel>(lastCodeLayer);
            for (int k = 0; k < minRange; k++)
            {
                var tempGoods = lsGoodsList[k];
                tempGoods.UpdateLayerSetting(settings[k]);
                goods.Add(tempGoods);

            }
            // Extra settings create new goods entries. For example, 2 goods and 4 settings keep
            // the 2 updated goods and add 2 new ones, with LayerIndex taken from codeSeq.
            if (lastCodeLayer > minRange)
            {
                eTradeGoodsSource source;
                for (int k = minRange; k < lastCodeLayer; k++)
                {
                    var codeLayer = settings[k];
                    source = eTradeGoodsSource.User;
                    // A layer whose flag is not the LAYERFLAG_NONE single-quote type is marked as
                    // Borrow; the rest count as user goods.
                    if (!NativeTypeExtension.IsSingleQuoteFlagType(codeLayer.layerFlag, NativeLayerFlagType.LAYERFLAG_NONE))
                    {
                        source = eTradeGoodsSource.Borrow;
                    }
                    var temp = new TradeGoodsModel(new GoodsSettingModel(codeLayer.dataRange, codeLayer.instrumentTradeSetting, codeLayer.deviation_mapping, codeLayer.priceOffset, new GoodsAlgorithmTradeSetting(), source, codeLayer.layerFlag));
                    temp.LayerIndex = codeLayer.codeSeq;
                    goods.Add(temp);
                }
            }
            firstTask.TradeUnitConfig.Goods = goods;
            // Set so the view knows to rebuild its layer display from the new list.
            firstTask.IsNeedRefreshLayers = true;
        }

        /// <summary>
        /// 实时更新优化结果
        /// </summary>
        /// <param name="firstTask"></param>
        /// <param name="result"></param>
        public void UpdateOptimalParams(COptimizeRptArgs firstTask, NativeOptimalResult result)
        {
            // Applies a final optimization result. A null result changes nothing; otherwise the
            // count, finish time, note, data range and best parameters for all layers are copied,
            // and the task is marked finished.
            if (result == null)
            {
                return;
            }
            firstTask.ViewInfo.ResultCount = result.filterCount;
            firstTask.FinishedTime = firstTask.ViewInfo.FinishedTime = result.finishTime;
            firstTask.ViewInfo.OptimitalTemplateDesc = result.note;
            firstTask.ViewInfo.SetDataRangeBeginEnd(result.beginBarTime, result.endBarTime);
            ClientHelper.UpdateOptimizeParameters(result.@params, firstTask.OptimizeSetting.OptimizeLayers);
            firstTask.IsFinish = true;
            // With the system option IsOptimizeApplyAll on, the parameters are also pushed to
            // matching units and charts in every workspace, because null means no workspace
            // filter.
            if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsOptimizeApplyAll)
            {
                ApplyParamtersToChart(firstTask, null);
            }
        }

        public void UpdateOptimalParams(COptimizeRptArgs firstTask, NativeOptimalParams result, long filterCount)
        {
            // The count is updated even when result is null. The parameters, though, reach only
            // the last optimize layer.
            firstTask.ViewInfo.ResultCount = filterCount;
            if (result == null)
            {
                return;
            }
            var lastLayer = firstTask.OptimizeSetting.OptimizeLayers.LastOrDefault();            
            if (lastLayer == null)
            {
                return;
            }

            ClientHelper.UpdateLayerParameters(result.@params, lastLayer);
            // Clears the target-resetting flag and refreshes the state text after a re-filter.
            firstTask.ViewInfo.IsTargetReseting = false;
            firstTask.TaskStateDesc = firstTask.ViewInfo.TaskStateDesc;
            if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsOptimizeApplyAll)
            {
                ApplyParamtersToChart(firstTask, null);
            }
        }

        public ImportOptTaskInfo CheckOptimizeKeys(string groupname, List<NativeOptTaskProfile> listNativeOptTaskProfile)
        {

            // Sorts imported profiles into new and duplicate. An empty groupname means each
            // profile keeps its own group, and a missing group becomes string.Empty.
            ImportOptTaskInfo result = new ImportOptTaskInfo() { GroupName = groupname };
            for (int i = 0; i < listNativeOptTaskProfile.Count; i++)
            {
                var profile = listNativeOptTaskProfile[i];
                string targetGroupName = groupname;
                if (string.IsNullOrEmpty(groupname))
                {
                    targetGroupName = profile.opt_profile.group_key.group_name;
                }
                if (string.IsNullOrEmpty(targetGroupName))
                {
                    targetGroupName = string.Empty;
                }
                // A profile counts as a duplicate when the same group, unit and task name are
                // already indexed. It is added with that existing task through AddRepeat.
                var rptItem = taskCollection.Read(targetGroupName, profile.opt_profile.group_key.unit_name, profile.basic_profile.task_info.task_name);
                if (rptItem == null)
                {
                    result.Add(profile);
                    continue;
                }
                result.AddRepeat(profile, rptItem);
            }
            return result;
        }

        /// <summary>
        /// 校验分组、策略组、任务名是否全局唯一
        /// </summary>
        public CheckOptimizeRptInfo CheckOptimizeKeys(string groupname, List<COptimizeRptArgs> listOptimizeRptArgs)
        {
            CheckOptimizeRptInfo result = new CheckOptimizeRptInfo() { GroupName = groupname };
            for (int i = 0; i < listOptimizeRptArgs.Count; i++)
            {
                var master = listOptimizeRptArgs[i];
                // Finding the very same instance does not count as a conflict, so checking tasks
                // against their own entries reports them as free.
                var findItem = taskCollection.Read(groupname, master.OptimizeSetting.UnitName, master.ViewInfo.TaskName);
                if (findItem == null || findItem == master)
                {
                    result.Add(master);
                    continue;
                }
                result.AddRepeat(master, findItem);
            }
            return result;
        }

        public void SetGroupName(string groupname, List<COptimizeRptArgs> listOptimizeRptArgs)
        {
            // An empty list returns before any engine call, list change or save.
            if (listOptimizeRptArgs.Count == 0)
            {
                return;
            }
            var lsOptimizeID = new List<string>();
            foreach (var item in listOptimizeRptArgs)
            {
                lsOptimizeID.Add(item.TaskID);
            }
            // The engine is updated first, then the local index, which may add a "-n" suffix to
            // the unit name. The resulting unit names are then sent to the engine as well.
            m_NativeMultiArgOptimize.setGroupName(lsOptimizeID.ToArray(), groupname);
            taskCollection.SetGroupName(groupname, listOptimizeRptArgs);
            m_NativeMultiArgOptimize.setGroupUnitName(listOptimizeRptArgs.Select(c => new NativeGroupKeyModify() { task_id = c.TaskID, group_name = groupname, unit_name = c.OptimizeSetting.UnitName }).ToArray());
            foreach (var item in listOptimizeRptArgs)
            {
                // Changed tasks are queued so Refresh can update their display names later.
                UIRefreshQueue.Enqueue(item);
            }
            SaveTaskProfile();
        }


        /// <summary>
        /// 刷新名称
        /// </summary>
        public void Refresh()
        {
            COptimizeRptArgs task = null;
            int count = 0;
            // Handles at most 29 tasks per call, because ++count reaches 30 on the 30th check.
            // Tasks still queued wait for the next call.
            while (++count<30)
            {                
                if (!UIRefreshQueue.TryDequeue(out task))
                {
                    return;
                }
                // Display names are copied from OptimizeSetting, which already holds any "-n"
                // suffix added by the index.
                task.CopyNameFrom(task.OptimizeSetting);
            }
        }
        

        public void SetUnitName(List<UpdateOptimizeRptUnitNameInfo> listUpdateOptimizeRptUnitNames)
        {
            if (listUpdateOptimizeRptUnitNames.Count == 0)
            {
                return;
            }
            // Here the local index is updated first, possibly suffixing names, and the engine then
            // receives the final group and unit names.
            taskCollection.SetUnitName(listUpdateOptimizeRptUnitNames);

            var nativeGroupKeyModifys = new List<NativeGroupKeyModify>();
            foreach (var item in listUpdateOptimizeRptUnitNames)
            {
                nativeGroupKeyModifys.Add(new NativeGroupKeyModify() { task_id = item.OptimizeRptArgs.TaskID, group_name = item.NewGroup, unit_name = item.OptimizeRptArgs.OptimizeSetting.UnitName });
            }
            m_NativeMultiArgOptimize.setGroupUnitName(nativeGroupKeyModifys.ToArray());

            foreach (var item in listUpdateOptimizeRptUnitNames)
            {
                UIRefreshQueue.Enqueue(item.OptimizeRptArgs);
            }
            SaveTaskProfile();
        }

        public bool ContainOptimizeKey(string group, string unit, string task)
        {
            return taskCollection.Contain(group, unit, task);
        }

        /// <summary>
        /// True exactly when Read by ID finds the task, so null or empty IDs give false.
        /// </summary>
        public bool ContainOptimizeTaskID(string taskid)
        {
            return taskCollection.Read(taskid) != null;
        }

        /// <summary>
        /// 根据策略名称分组
        /// </summary>        
        public Dictionary<string, List<COptimizeRptArgs>> GroupByTactic(List<COptimizeRptArgs> listOptimizeRptArgs)
        {
            // Groups tasks by OptimizeSetting.Code and keeps input order within each group. A null
            // Code throws, because Dictionary keys cannot be null.
            var dicGtoup = new Dictionary<string, List<COptimizeRptArgs>>();
            foreach (var item in listOptimizeRptArgs)
            {
                if (!dicGtoup.ContainsKey(item.OptimizeSetting.Code))
                {
                    dicGtoup.Add(item.OptimizeSetting.Code, new List<COptimizeRptArgs>());
                }
                dicGtoup[item.OptimizeSetting.Code].Add(item);
            }

            return dicGtoup;
        }

        private NativePeriodSetting ConvertToNativeDataRange(NativeDataRange dataRange)
        {
            // Copies term, range type, range value, range unit and flag from a native data range
            // into the period setting that the engine's instrument settings use.
            return new NativePeriodSetting() { nTerm = dataRange.Term, eRangeType = dataRange.RangeType, nRangeValue = dataRange.RangeValue, nRangeUnit = dataRange.RangeUnit, flag = dataRange.flag };
        }
    }
}
