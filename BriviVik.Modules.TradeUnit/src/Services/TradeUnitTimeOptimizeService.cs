/*
 * Runs timed re-optimization of trade units, grouped by trade service, on a background loop that
 * the constructor starts and that calls CheckDoAll about every 200 ms until Close sets Cancel.
 * Each pass first starts queued tasks while the number of running tasks is below
 * TimeOptimizeMaxRunTasks. Only when the queue is empty does it scan every registered service
 * whose model is enabled and due, and build a task for each loaded unit whose latest source-data
 * update time has changed. Running tasks are keyed by tree unit in m_OptimizeTasks and are removed
 * through OnTaskFinished or on cancel. Per-unit info objects are kept by RefUnitID, while the
 * model's data list is rebuilt and replaced whenever entries are added or removed.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Modules.Common;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 组合单元定时再优化服务
    /// </summary>
    [Export(typeof(ITradeUnitTimeOptimizeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TradeUnitTimeOptimizeService : ITradeUnitTimeOptimizeService
    {
        #region 全局
        /// <summary>
        /// 最大优化任务数
        /// </summary>
        private int m_TimeOptimizeMaxRunTasks;
        /// <summary>
        /// 设置服务
        /// </summary>
        private ISysSettingService m_sysSettingService;
        /// <summary>
        /// 最大优化任务数
        /// </summary>
        public int TimeOptimizeMaxRunTasks
        {
            // The getter reads the setting only on first use, while m_sysSettingService is still
            // null, and afterwards returns the cached field. A configured value below 1 falls back
            // to half the logical processor count (8 processors gives 4), and if that is still
            // below 1 (1 processor gives 0 by integer division) it becomes 1.
            get
            {
                if (m_sysSettingService == null)
                {
                    m_sysSettingService = ServiceLocator.Current.GetInstance<ISysSettingService>();
                    if (m_sysSettingService.SystemSetting.TimeOptimizeMaxRunTasks < 1)
                    {
                        m_sysSettingService.SystemSetting.TimeOptimizeMaxRunTasks = AppConfig.Instance.LogicalProcessorsCount / 2;
                    }
                    if (m_sysSettingService.SystemSetting.TimeOptimizeMaxRunTasks < 1)
                    {
                        m_sysSettingService.SystemSetting.TimeOptimizeMaxRunTasks = 1;
                    }
                    m_TimeOptimizeMaxRunTasks = m_sysSettingService.SystemSetting.TimeOptimizeMaxRunTasks;
                }
                return m_TimeOptimizeMaxRunTasks;
            }
            // Updates both the cached limit and the shared system setting, then writes the
            // settings out on a background task so the caller does not wait for serialization.
            set
            {
                m_TimeOptimizeMaxRunTasks = value;
                m_sysSettingService.SystemSetting.TimeOptimizeMaxRunTasks = value;
                Task.Run(() =>
                {
                    m_sysSettingService.SerializerSysSettings();
                });
            }
        }
        #endregion
        #region 服务
        /// <summary>
        /// 时间优化数据，RefID-TradeUnitTimeOptimizeInfo
        /// </summary>
        private ConcurrentDictionary<string, TradeUnitTimeOptimizeInfo> m_DtTimeInfos = new ConcurrentDictionary<string, TradeUnitTimeOptimizeInfo>();
        /// <summary>
        /// 交易服务与定时设置
        /// </summary>
        private ConcurrentDictionary<IProgramTradeService, TradeUnitTimeModel> m_DtTradeServiceModels = new ConcurrentDictionary<IProgramTradeService, TradeUnitTimeModel>();
        /// <summary>
        /// 组合优化任务
        /// </summary>
        private ConcurrentDictionary<TradeTreeUnitModel, TradeUnitTimeOptimizeTask> m_OptimizeTasks = new ConcurrentDictionary<TradeTreeUnitModel, TradeUnitTimeOptimizeTask>();
        /// <summary>
        /// 未处理任务
        /// </summary>
        private ConcurrentQueue<KeyValuePair<TradeTreeUnitModel, TradeUnitTimeOptimizeTask>> m_waitTasks = new ConcurrentQueue<KeyValuePair<TradeTreeUnitModel, TradeUnitTimeOptimizeTask>>();
        /// <summary>
        /// 检查运行服务任务
        /// </summary>
        Task serviceTask;
        /// <summary>
        /// 取消
        /// </summary>
        bool Cancel = false;
        /// <summary>
        /// The scan loop starts as soon as the instance is constructed, so services and models can
        /// be registered at any time afterwards and are picked up on a later pass.
        /// </summary>
        public TradeUnitTimeOptimizeService()
        {
            CreateServiceTask();
        }
        /// <summary>
        /// 创建任务
        /// </summary>
        private void CreateServiceTask()
        {
            // Exceptions from a pass are swallowed so the loop keeps running, and the 200 ms sleep
            // limits it to roughly five passes per second.
            serviceTask = Task.Run(() =>
            {
                while (!Cancel)
                {
                    try
                    {
                        CheckDoAll();
                    }
                    catch { }
                    System.Threading.Thread.Sleep(200);
                }
            });
        }
        /// <summary>
        /// 关闭服务
        /// </summary>
        public void Close()
        {
            // Cancel is set first so that the loop and any pass in progress stop at their next
            // check, then running tasks are cancelled, and Close waits at most two seconds for the
            // loop to end.
            Cancel = true;
            CancelAllTasks();
            if (serviceTask != null && !serviceTask.IsCompleted)
            {
                serviceTask.Wait(2000);
                serviceTask = null;
            }
        }
        #endregion
        #region 设置/统计数据管理

        /// <summary>
        /// 读取定时优化设置
        /// </summary>
        /// <param name="tradeService">交易服务对象</param>
        /// <param name="model">定时优化设置</param>
        /// <returns>定时优化数据</returns>
        public List<TradeUnitTimeData> GetTimeDatas(IProgramTradeService tradeService, TradeUnitTimeModel model)
        {
            // Each saved entry is matched to a unit of the service by RefUnitID. Entries with no
            // matching unit are left out of the result but stay in the model. Matched entries are
            // refreshed in place from the unit, given the shared info and have their settings
            // reset.
            List<TradeUnitTimeData> result = new List<TradeUnitTimeData>(model.TradeUnitTimeDatas.Count);
            foreach (TradeUnitTimeData unitData in model.TradeUnitTimeDatas)
            {
                TradeTreeUnitModel unit = tradeService.TradeUnits.FirstOrDefault(c => c.DataObject.RefUnitID.Equals(unitData.RefUnitID));
                if (unit != null)
                {
                    unitData.CopyData(unit.DataObject);
                    unitData.Info = GetOrAddInfo(unitData.RefUnitID);
                    CheckResetSettings(unit.DataObject, unitData);
                    result.Add(unitData);
                }
            }
            return result;
        }
        /// <summary>
        /// 添加交易单元优化数据
        /// </summary>
        /// <param name="model">定时优化设置</param>
        /// <param name="units">单元数据</param>
        public List<TradeUnitTimeData> AppendTimeDatas(TradeUnitTimeModel model, List<TradeUnitModel> units)
        {
            // Units whose RefUnitID is already in the model are skipped. Because new entries are
            // also added to all, a RefUnitID repeated within units is added only once. Each new
            // entry starts from the system's default optimize and report calculation settings.
            List<TradeUnitTimeData> result = new List<TradeUnitTimeData>(units.Count);
            List<TradeUnitTimeData> all = new List<TradeUnitTimeData>(model.TradeUnitTimeDatas);
            foreach (TradeUnitModel unit in units)
            {
                if (!all.Exists(c => c.RefUnitID.Equals(unit.RefUnitID)))
                {
                    TradeUnitTimeData data = new TradeUnitTimeData(unit.RefUnitID);
                    //默认定时优化设置
                    SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.DefaultOptimizeSetting.CopyTo(data.OptimizeSetting);
                    data.ReportCalcSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, true, false);
                    //更新行内容
                    data.CopyData(unit);
                    data.Info = GetOrAddInfo(data.RefUnitID);
                    CheckResetSettings(unit, data);
                    all.Add(data);
                    result.Add(data);
                }
            }
            // The model gets a new list rather than having its old list changed, so code still
            // holding the previous list keeps seeing the old contents.
            model.TradeUnitTimeDatas = all;
            return result;
        }
        /// <summary>
        /// 移除定时优化数据
        /// </summary>
        /// <param name="model">定时优化设置</param>
        /// <param name="datas">优化数据</param>
        public void RemoveTimeData(TradeUnitTimeModel model, List<TradeUnitTimeData> datas)
        {
            // List.Remove takes out the first entry equal to each given item, and items not in the
            // list are ignored.
            List<TradeUnitTimeData> all = new List<TradeUnitTimeData>(model.TradeUnitTimeDatas);
            foreach (TradeUnitTimeData data in datas)
            {
                all.Remove(data);
            }
            model.TradeUnitTimeDatas = all;
        }
        /// <summary>
        /// 移除定时优化数据
        /// </summary>
        /// <param name="model">定时优化设置</param>
        /// <param name="strRefID">优化数据RefID</param>
        public void RemoveTimeData(TradeUnitTimeModel model, string strRefID)
        {
            // Nothing happens when no entry has that RefUnitID.
            TradeUnitTimeData data = model.TradeUnitTimeDatas.FirstOrDefault(c => c.RefUnitID == strRefID);
            if (data == null) return;

            RemoveTimeData(model, new List<TradeUnitTimeData>() { data });
        }
        /// <summary>
        /// 移除定时优化数据
        /// </summary>
        /// <param name="iService">交易服务对象</param>
        /// <param name="strRefID">优化数据RefID</param>
        public void RemoveTimeData(IProgramTradeService iService, string strRefID)
        {
            // Nothing happens when the service was never registered or has already been removed.
            TradeUnitTimeModel model = null;
            m_DtTradeServiceModels.TryGetValue(iService, out model);
            if (model == null) return;
            RemoveTimeData(model, strRefID);
        }
        /// <summary>
        /// 在交易单元删除时删除定时优化任务
        /// </summary>
        /// <param name="model">定时优化设置</param>
        /// <param name="datas">优化数据</param>
        public void DeleteTaskOnUnitRemoved(TradeUnitTimeModel model, List<TradeUnitTimeData> datas)
        {
            // Works on a snapshot of the running tasks. A task matches only if it belongs to this
            // exact model and its unit has the entry's RefUnitID, and it is then removed through
            // its tree unit.
            List<TradeUnitTimeOptimizeTask> tasks = m_OptimizeTasks.Values.ToList();
            foreach (TradeUnitTimeData data in datas)
            {
                TradeUnitTimeOptimizeTask task = tasks.FirstOrDefault(c => c.TimeModel == model && data.RefUnitID.Equals(c.TreeUnit.DataObject.RefUnitID));
                if (task != null)
                {
                    DeleteTaskOnUnitRemoved(task.TreeUnit);
                }
            }
        }
        /// <summary>
        /// 在交易单元删除时删除定时优化任务
        /// </summary>
        /// <param name="unit">交易单元</param>
        public void DeleteTaskOnUnitRemoved(TradeTreeUnitModel unit)
        {
            // Dropping the info means a later GetOrAddInfo for this RefUnitID creates a fresh info
            // object. The running task, if any, is taken out of the map before it is cancelled.
            TradeUnitTimeOptimizeInfo info;
            m_DtTimeInfos.TryRemove(unit.DataObject.RefUnitID, out info);
            TradeUnitTimeOptimizeTask task = null;
            m_OptimizeTasks.TryRemove(unit, out task);
            if (task != null)
            {
                task.Cancel();
            }
        }
        /// <summary>
        /// 停用定时优化服务
        /// </summary>
        /// <param name="model">定时优化设置</param>
        public void UnEnableTimeOptimize(TradeUnitTimeModel model)
        {
            //已停用时，获取优化任务，关闭
            if (model.EnableTime) return;

            // Every running task that belongs to this model is taken out of m_OptimizeTasks and
            // cancelled, using a snapshot so the map can change during the loop.
            List<TradeUnitTimeOptimizeTask> tasks = m_OptimizeTasks.Values.ToList();
            TradeUnitTimeOptimizeTask task = null;
            foreach (TradeUnitTimeOptimizeTask t in tasks)
            {
                if (t.TimeModel == model)
                {
                    m_OptimizeTasks.TryRemove(t.TreeUnit, out task);
                    t.Cancel();
                }
            }
        }
        /// <summary>
        /// 设置优化参数
        /// </summary>
        /// <param name="data">对象</param>
        /// <param name="optimizeSetting">优化设置</param>
        /// <param name="calcSetting">报告计算设置</param>
        /// <returns></returns>
        public bool SetArgOptSettings(TradeUnitTimeData data, COptimizeSetting optimizeSetting, ReportCalcSetting calcSetting)
        {
            // Replaces the references on the entry without copying them, and always returns true.
            data.OptimizeSetting = optimizeSetting;
            data.ReportCalcSetting = calcSetting;
            return true;
        }
        /// <summary>
        /// Copies the unit name into the optimize setting, then passes the unit's formula tactic
        /// settings to ClientHelper, which checks and resets the argument settings; its result is
        /// returned.
        /// </summary>
        private bool CheckResetSettings(TradeUnitModel unitModel, TradeUnitTimeData data)
        {
            //单元名称
            data.OptimizeSetting.CopyNameFrom(unitModel);
            return ClientHelper.CheckResetArgOptSettings(unitModel.Formulars.Select(c => c.TacticSetting).ToList(), data.OptimizeSetting);
        }
        #endregion
        #region 定时服务流程

        /// <summary>
        /// 添加交易服务
        /// </summary>
        /// <param name="iService">交易服务对象</param>
        /// <param name="model">定时优化设置</param>
        public void AddTradeService(IProgramTradeService iService, TradeUnitTimeModel model)
        {
            // TryAdd keeps the first model registered for a service, so a later call for the same
            // service with another model does nothing.
            m_DtTradeServiceModels.TryAdd(iService, model);
        }
        /// <summary>
        /// 移除交易服务
        /// </summary>
        /// <param name="iService">交易服务对象</param>
        public void RemoveTradeService(IProgramTradeService iService)
        {
            TradeUnitTimeModel model = null;
            m_DtTradeServiceModels.TryRemove(iService, out model);
        }
        /// <summary>
        /// 检查未处理任务，准备优化
        /// </summary>
        private void CheckDoAll()
        {
            // First phase: queued tasks are started only while there is a free slot. Tasks whose
            // model has been disabled are dequeued and dropped without a status, and tasks whose
            // unit is gone or not running are dropped with a status.
            while (m_OptimizeTasks.Count < TimeOptimizeMaxRunTasks)
            {
                KeyValuePair<TradeTreeUnitModel, TradeUnitTimeOptimizeTask> kv;
                if (Cancel || !m_waitTasks.TryDequeue(out kv))
                    break;

                TradeUnitTimeOptimizeTask task = kv.Value;
                //优化任务未关闭
                if (task.TimeModel.EnableTime)
                {
                    TradeTreeUnitModel unit = kv.Key;
                    //检查单元的有效性
                    if (unit == null || unit.DataObject == null)
                    {
                        task.TimeData.LastStatuDesc = "无单元数据";
                        Logger.Info(string.Format("定时优化: 单元 {0}, 单元移除，跳过优化", unit == null ? string.Empty : unit.UnitName));
                    }
                    else if (!unit.DataObject.Loaded || unit.DataObject.Removed || !unit.DataObject.IsStatuLoaded)   //单元没有运行
                    {
                        task.TimeData.LastStatuDesc = "未运行单元";
                        Logger.Info(string.Format("定时优化: 单元 {0}, 无数据，跳过优化", unit.DataObject.ShowName));
                    }
                    else
                    {
                        // A valid unit clears any earlier status before the running check, so a
                        // unit skipped as still running also ends up with an empty status.
                        task.TimeData.LastStatuDesc = string.Empty;//成功清空
                        //检查优化任务队列是否存在
                        if (m_OptimizeTasks.ContainsKey(unit))
                        {
                            Logger.Info(string.Format("定时优化: 单元 {0}, 优化中，跳过优化", unit.DataObject.ShowName));
                        }
                        else
                        {
                            // OnFinishedAction is set before Begin so that the unit's slot in
                            // m_OptimizeTasks can be freed when the task finishes.
                            task.OnFinishedAction = OnTaskFinished;
                            m_OptimizeTasks.TryAdd(unit, task);
                            task.Begin();
                        }
                    }
                }
            }
            //取消或者存在未处理任务取消检查
            if (Cancel || !m_waitTasks.IsEmpty)
                return;
            //获取定时优化Model
            List<IProgramTradeService> tradeservices = m_DtTradeServiceModels.Keys.ToList();
            // A scan happens only once the queue is empty. A single timestamp is used for every
            // model, so all of them are checked against the same moment and store the same
            // last-run time.
            DateTime dtScan = DateTime.Now;
            TradeUnitTimeModel model = null;
            foreach (IProgramTradeService service in tradeservices)
            {
                if (Cancel) return;
                // TryGetValue also covers a service removed after the key snapshot was taken.
                if (m_DtTradeServiceModels.TryGetValue(service, out model))
                {
                    //检查任务有效性
                    if (model == null || !model.EnableTime)
                    {
                        continue;
                    }
                    //检查是否到执行时间
                    if (!model.CheckDoTime(dtScan))
                    {
                        continue;
                    }
                    //保存本次扫描时间
                    model.StrLastDoTime = NormalCommon.DateTimeToTimeFormatString(dtScan);
                    //获取交易服务单元
                    List<TradeTreeUnitModel> units = service.TradeUnits.ToList();
                    //根据定时优化设置获取TradeTreeUnitModel
                    foreach (TradeUnitTimeData data in model.TradeUnitTimeDatas)
                    {
                        // The last-run time was stored before any unit is checked, so a due model
                        // counts as run for this time even if every unit below is skipped.
                        if (Cancel) break;
                        // A saved entry whose unit no longer exists in the service is skipped
                        // without setting a status.
                        TradeTreeUnitModel unit = units.FirstOrDefault(c => c.DataObject.RefUnitID.Equals(data.RefUnitID));
                        //检查单元的有效性
                        if (unit == null || unit.DataObject == null)
                        {
                            continue;
                        }
                        else if (!unit.DataObject.Loaded || unit.DataObject.Removed || !unit.DataObject.IsStatuLoaded)//未运行
                        {
                            data.LastStatuDesc = "未运行单元";
                            Logger.Info(string.Format("定时优化: 单元 {0}, 无数据，跳过优化", unit.DataObject.ShowName));
                            continue;
                        }
                        //读取交易单元数据
                        ProgramUnitData unitdata = service.ReadTradeUnitLastData(unit.DataObject.ID);
                        //检查未更新
                        IList<NativeTradeUnitSourceData> lsdata = unitdata == null ? null : unitdata.sourceData;
                        if (unitdata == null || lsdata == null || lsdata.Count < 1)
                        {
                            data.LastStatuDesc = "无更新数据";
                            Logger.Info(string.Format("定时优化: 单元 {0}, 无更新数据，跳过优化", unit.DataObject.ShowName));
                            continue;
                        }
                        // Takes the newest update time across the source records (for example 100,
                        // 250 and 180 give 250). If the unit's info already holds that value,
                        // nothing has changed since it was recorded and the unit is skipped.
                        long lastUpdateTime = lsdata.Max(c => c.updateTime);
                        TradeUnitTimeOptimizeInfo info = GetOrAddInfo(data.RefUnitID);

                        if (info.UnitLastUpdateTime == lastUpdateTime)
                        {
                            data.LastStatuDesc = "未更新数据";
                            Logger.Info(string.Format("定时优化: 单元 {0}, 未更新数据，跳过优化", unit.DataObject.ShowName));
                            continue;
                        }
                        // A unit still being optimized is skipped, as in CheckDoAll, before a task that
                        // would hold a native optimizer is built for it.
                        if (m_OptimizeTasks.ContainsKey(unit))
                        {
                            Logger.Info(string.Format("定时优化: 单元 {0}, 优化中，跳过优化", unit.DataObject.ShowName));
                            continue;
                        }
                        // The entry is refreshed and its settings reset before the layer check, so
                        // that the check sees the settings the task will use.
                        data.CopyData(unit.DataObject);
                        //检查自动更新
                        CheckResetSettings(unit.DataObject, data);
                        //检查参数优化
                        //创建报告文件
                        if (data.OptimizeSetting.OptimizeLayers.Count < 1 || data.OptimizeSetting.OptimizeLayers[0].StrategyArgSettings.Count < 1)
                        {
                            data.LastStatuDesc = "未配置优化";
                            Logger.Info(string.Format("定时优化: 单元 {0}, 无优化图层或有效公式，跳过优化", unit.DataObject.ShowName));
                            continue;
                        }
                        // The report arguments collect the unit's group and name, its goods, the
                        // trade solution read from the service, and this entry's optimize and
                        // report settings.
                        COptimizeRptArgs rptArgs = new COptimizeRptArgs(unit.GroupName, unit.UnitName, unit.DataObject.Goods, service.ReadTradeSolution(unit.DataObject), data.OptimizeSetting, data.ReportCalcSetting, unit.DataObject.StrategyTradeSetting.TradeSetting);
                        // The report calculation settings are first built from this unit's timed
                        // optimize settings, then updated with this unit's own trade setting.
                        rptArgs.ReportCalcSetting.Update(unit.DataObject.StrategyTradeSetting.TradeSetting);
                        // The task receives the shared info object, so it works on the same
                        // per-unit record that the update-time check reads.
                        TradeUnitTimeOptimizeTask newTask = new TradeUnitTimeOptimizeTask(rptArgs, unit, service, data, model, info);
                        // With every slot taken (for example a limit of 2 and 2 running), the task
                        // is queued and started by the first phase of a later pass once a slot is
                        // free.
                        if (m_OptimizeTasks.Count >= TimeOptimizeMaxRunTasks)
                        {
                            m_waitTasks.Enqueue(new KeyValuePair<TradeTreeUnitModel, TradeUnitTimeOptimizeTask>(unit, newTask));
                        }
                        else
                        {
                            newTask.OnFinishedAction = OnTaskFinished;
                            // The task is started only if this call actually added it, so two
                            // tasks for one unit cannot both begin from here.
                            if (m_OptimizeTasks.TryAdd(unit, newTask))
                                newTask.Begin();
                        }
                    }
                }
            }
        }
        #endregion
        #region 辅助函数
        /// <summary>
        /// 获取或有添加TradeUnitTimeOptimizeInfo
        /// </summary>
        /// <param name="refID">refID</param>
        /// <returns></returns>
        TradeUnitTimeOptimizeInfo GetOrAddInfo(string refID)
        {
            // An empty or null refID gets a new info that is not stored, so it is not shared with
            // any other caller.
            if (string.IsNullOrEmpty(refID))
            {
                return new TradeUnitTimeOptimizeInfo();
            }
            TradeUnitTimeOptimizeInfo info;
            // When no entry exists for the refID, a new info is created and stored, so later calls
            // for the same RefUnitID return the same object.
            if (!m_DtTimeInfos.TryGetValue(refID, out info) || info == null)
            {
                info = new TradeUnitTimeOptimizeInfo();
                m_DtTimeInfos.TryAdd(refID, info);
            }
            return info;
        }
        /// <summary>
        /// 当前时刻是否有品种开市
        /// </summary>
        /// <param name="lsGoods">品种列表</param>
        /// <returns>True or False</returns>
        public static bool HaveGoodsInTradingTime(List<GoodsKey> lsGoods)
        {
            //当前时间
            long lCurTime = NormalCommon.DateTimeToUnixMillTime(DateTime.Now);
            // Returns true as soon as any goods item is inside its trading time at the current
            // Unix-millisecond time, and false for an empty list. CheckRefreshId runs before
            // nCodeID is read.
            foreach (GoodsKey goods in lsGoods)
            {
                goods.CheckRefreshId();
                if (CNativeTradeTime.IsInTradeTime(goods.nCodeID, lCurTime))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 取消所有任务
        /// </summary>
        void CancelAllTasks()
        {
            // The map is snapshotted and cleared before any task is cancelled, so an
            // OnTaskFinished call from a cancelled task finds nothing left to remove.
            List<TradeUnitTimeOptimizeTask> tasks = m_OptimizeTasks.Values.ToList();
            m_OptimizeTasks.Clear();
            foreach (TradeUnitTimeOptimizeTask task in tasks)
            {
                task.Cancel();
            }
        }
        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="unit">交易单元</param>
        void OnTaskFinished(TradeTreeUnitModel unit)
        {
            // Removing the unit frees its slot, which lets the next pass dequeue a waiting task or
            // build a new one for this unit.
            TradeUnitTimeOptimizeTask task = null;
            m_OptimizeTasks.TryRemove(unit, out task);
        }
        #endregion
    }
}
