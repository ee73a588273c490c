// Stand-in for the native engine behind CNativeMultiArgOptimize (the C++ half of torsafen is not here): the
// members the batch optimisation service calls (BriviVik.Modules.Rpt/src/ZenleTec/Modules/Rpt/Services/BatchOptimizeService.cs).
// It keeps the queue of tasks it was given, in order, with their settings and their solution's instruments, and
// counts each task's runs from its parameter ranges (OptSize). The stand-in has no optimiser: a started task is
// reported finished (ARG_OPT_OVER, its run count, nothing tested) to the registered status callback, and it has
// no summary reports. Task lists are saved to and read from a file as XML, its own in opttasks.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace torsafen
{
    partial class CNativeMultiArgOptimize
    {
        private readonly List<NativeOptTaskProfile> m_tasks = new List<NativeOptTaskProfile>();
        private CNativeMultiArgOptimizeSpi m_spi;
        private int m_nextId;

        private NativeOptTaskProfile Find(string taskId)
        {
            return m_tasks.FirstOrDefault(t => t.basic_profile?.task_info?.task_id == taskId);
        }

        private string Insert(NativeOptTaskProfile task)
        {
            if (task.basic_profile == null)
                task.basic_profile = new NativeOptTaskBasicProfile();
            if (task.basic_profile.task_info == null)
                task.basic_profile.task_info = new NativeArgOptTaskInfo();
            if (task.basic_profile.opt_status == null)
                task.basic_profile.opt_status = new NativeMultiOptStatus();
            string id = task.basic_profile.task_info.task_id;
            if (string.IsNullOrEmpty(id) || Find(id) != null)
                task.basic_profile.task_info.task_id = id = "task" + (++m_nextId);
            m_tasks.Add(task);
            return id;
        }

        public void registerStatusSpi(CNativeMultiArgOptimizeSpi spi)
        {
            m_spi = spi;
        }

        public string insertOptimizeTask(NativeOptTaskBasicProfile profile, NativeArgOptProfile argProfile, CNativeTradeSolution tradeSolution)
        {
            return Insert(new NativeOptTaskProfile { basic_profile = profile, opt_profile = argProfile, sln_profile = tradeSolution.Profile() });
        }

        // goodsIds are the layers of the data ranges and instrument settings at the same index.
        public string insertOptimizeTask(NativeOptTaskBasicProfile profile, NativeArgOptProfile argProfile, int[] goodsIds, NativeDataRange[] dataRanges,
            NativeInstrumentTradeSetting[] instrumentSettings, NativeStrategyTradeSetting strategySetting)
        {
            var instruments = goodsIds.Select((layer, i) => new NativeInstrumentInfo { layerFlag = layer, dataRange = dataRanges[i], instrumentTradeSetting = instrumentSettings[i] }).ToArray();
            return Insert(new NativeOptTaskProfile { basic_profile = profile, opt_profile = argProfile, sln_profile = new NativeTradeSlnProfile { stratTradeSetting = strategySetting, instrumentInfos = instruments } });
        }

        public string insertOptimizeTask(NativeOptTaskProfile task, string filePath)
        {
            return Insert(task);
        }

        // The runs of each layer, from the parameter ranges the client gave the task.
        public NativeOptTaskParamSize getTaskParamSize(string taskId)
        {
            var task = Find(taskId);
            return task == null ? new NativeOptTaskParamSize { layerSize = new long[0] } : OptSize.Of(task.opt_profile);
        }

        public bool setArgOptProfile(string taskId, NativeArgOptProfile argProfile)
        {
            var task = Find(taskId);
            if (task == null)
                return false;
            task.opt_profile = argProfile;
            return true;
        }

        public bool setDataRange(string taskId, NativeInstrumentInfo[] instrumentInfos)
        {
            return Find(taskId) != null;
        }

        public bool setInstrumentInfoSettings(NativeTaskLayers[] taskLayers, NativeInstrumentInfoSetting setting)
        {
            return taskLayers.All(l => Find(l.task_id) != null);
        }

        public void setGroupName(string[] taskIds, string groupName) { }

        public void setGroupUnitName(NativeGroupKeyModify[] modifies) { }

        public bool resetFilterSetting(string[] taskIds, NativeFilterSetting setting)
        {
            return taskIds.All(id => Find(id) != null);
        }

        public bool move(string taskId, int offset)
        {
            var task = Find(taskId);
            if (task == null)
                return false;
            int index = m_tasks.IndexOf(task) + offset;
            if (index < 0 || index >= m_tasks.Count)
                return false;
            m_tasks.Remove(task);
            m_tasks.Insert(index, task);
            return true;
        }

        public void startOptimize()
        {
            foreach (var task in m_tasks.Where(t => t.basic_profile.opt_status.status == NativeOptimizeStatus.ARG_OPT_WAIT).ToList())
            {
                var status = task.basic_profile.opt_status;
                status.total_count = OptSize.Of(task.opt_profile).total_count;
                status.status = NativeOptimizeStatus.ARG_OPT_OVER;
                status.progress = 1;
                m_spi?.onStatus(task.basic_profile.task_info.task_id, status);
            }
        }

        public void pauseOptimize() { }

        public void stopOptimize() { }

        public void Stop(int actId) { }

        public bool ReOptimize(string taskId, string time)
        {
            var task = Find(taskId);
            if (task == null)
                return false;
            task.basic_profile.opt_status.status = NativeOptimizeStatus.ARG_OPT_WAIT;
            return true;
        }

        public void removeOptimizeTask(string taskId)
        {
            m_tasks.Remove(Find(taskId));
        }

        public void removeCompleteTask(string taskId)
        {
            m_tasks.Remove(Find(taskId));
        }

        public void clearCompleteTask()
        {
            m_tasks.RemoveAll(t => t.basic_profile.opt_status.status == NativeOptimizeStatus.ARG_OPT_OVER);
        }

        public void clearData(string[] taskIds) { }

        public NativeSummaryReport[] getSummaryReport(string taskId, NativeReportSetting setting, ref long beginTime, ref long endTime, int actId)
        {
            return new NativeSummaryReport[0];
        }

        public bool saveSummaryReport(string taskId, CNativeArgOptimize argOptimize)
        {
            return Find(taskId) != null;
        }

        // The engine's own task list, beside the stand-in's data.
        private static readonly string OwnTaskFile = Path.Combine(StandInEngine.DataDir, "opttasks.xml");

        public void saveTaskProfile()
        {
            saveTaskProfile(OwnTaskFile, m_tasks.Select(t => t.basic_profile.task_info.task_id).ToArray());
        }

        public bool saveTaskProfile(string filePath, string[] taskIds)
        {
            using (var stream = File.Create(filePath))
                new XmlSerializer(typeof(NativeOptTaskProfile[])).Serialize(stream, m_tasks.Where(t => taskIds.Contains(t.basic_profile.task_info.task_id)).ToArray());
            return true;
        }

        // A null path reads the engine's own task list: none before the first save.
        public NativeOptTaskProfile[] getTaskProfile(string filePath)
        {
            if (filePath == null && !File.Exists(OwnTaskFile))
                return new NativeOptTaskProfile[0];
            using (var stream = File.OpenRead(filePath ?? OwnTaskFile))
                return (NativeOptTaskProfile[])new XmlSerializer(typeof(NativeOptTaskProfile[])).Deserialize(stream);
        }
    }
}
