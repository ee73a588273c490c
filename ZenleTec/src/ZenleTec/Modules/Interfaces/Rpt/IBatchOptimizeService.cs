/*
 * Defines the service behind batch parameter optimization. It keeps running and finished tasks in
 * separate observable collections, each paired with a grid indicator model. Func properties set
 * from outside give it the current or selected tasks. Tasks are queued, reordered, reconfigured in
 * bulk and converted to and from trade units and task profiles. Finished results are applied to
 * charts that match a set of workspace names, and summary and detail reports are read for a task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces.Rpt
{
    public interface IBatchOptimizeService
    {
        /// <summary>
        /// The native optimizer object this service exposes.
        /// </summary>
        CNativeMultiArgOptimize NativeMultiArgOptimize { get; }

        BatchOptimizeModel BatchOptimizeModel { get; set; }

        #region  Vm资源
        GridIndicatorModel RunningGridIndicatorModel { get; set; }

        /// <summary>
        /// Running and finished tasks are held in separate ObservableCollection instances, which
        /// raise change notifications when items are added or removed.
        /// </summary>
        ObservableCollection<COptimizeRptArgs> RunningDatas { get; set; }

        GridIndicatorModel FinishedGridIndicatorModel { get; set; }

        ObservableCollection<COptimizeRptArgs> FinishedDatas { get; set; }

        /// <summary>
        /// Each selector takes a bool and returns the current task or the selected tasks; the
        /// service calls them instead of holding its own selection.
        /// </summary>
        Func<bool, COptimizeTaskSelect> GetCurrentRunningTaskFunc { get; set; }

        Func<bool, List<COptimizeTaskSelect>> GetSelectRunningTasksFunc { get; set; }

        Func<bool, COptimizeTaskSelect> GetCurrentFinishedTaskFunc { get; set; }

        Func<bool, List<COptimizeTaskSelect>> GetSelectFinishedTasksFunc { get; set; }
        #endregion

        #region 与服务器相关通用函数
        /// <summary>
        /// Paired with deInit.
        /// </summary>
        void Init();

        void deInit();
        void RefreshSeqs(ObservableCollection<COptimizeRptArgs> lsTasks);

        /// <summary>
        /// PushTasks and PushTasksFast share one signature and both return a bool.
        /// </summary>
        bool PushTasks(COptimizeRptArgs lsTasks, bool isBatchInsert);

        bool PushTasksFast(COptimizeRptArgs lsTasks,bool isBatchInsert);

        /// <summary>
        /// An overload that takes a list of native profiles, a count and a file path, and returns
        /// nothing.
        /// </summary>
        void PushTasks(List<NativeOptTaskProfile> taskProfiles, int num, string filePath);

        bool PushFinishedTask(COptimizeRptArgs task, CNativeArgOptimize argOptimize);

        /// <summary>
        /// Takes the finished task's id as a string.
        /// </summary>
        void RunningTaskFinished(string taskID);

        void SetBatchOptimizeState(EBatchOptimizeState state);

        void SaveTaskProfile();
        #endregion

        #region 优化任务界面操作

        /// <summary>
        /// Every reordering and deletion call takes an int num.
        /// </summary>
        void DeleteCheckes(int num);

        void DeleteCoveredTask(int num, List<COptimizeRptArgs> coveredTasks);

        void ClearAll(int num);

        void MoveUp(int num);

        void MoveDown(int num);

        void MoveTop(int num);

        void MoveBottom(int num);

        /// <summary>
        /// Matching is limited to the workspace names in hsWorkspaces, a set of the type
        /// GetAllUnitChartWorkspaceNames returns.
        /// </summary>
        List<TradeTreeUnitModelMapper> SelectedMatchedTradeUnits(COptimizeRptArgs finishedTask, HashSet<string> hsWorkspaces);

        List<IKChartGraphInstance> SelectedMatchedKLineInstance(COptimizeRptArgs finishedTask, HashSet<string> hsWorkspaces);

        /// <summary>
        /// Uses the same workspace filter as the two matching calls above.
        /// </summary>
        void ApplyParamtersToChart(COptimizeRptArgs finishedTask, HashSet<string> hsWorkspaces);
        #endregion
        #region 图表操作相关函数
        HashSet<string> GetAllUnitChartWorkspaceNames();

        /// <summary>
        /// Looked up by trade unit id string.
        /// </summary>
        IProgramTradeService GetProgramTradeService(string tradeUnitUmID);

        #endregion
        

        bool ClearTaskDatas(List<COptimizeRptArgs> tasks);

        bool ReOptimize(COptimizeRptArgs task);

        bool ReLoadTacticsWithWaitTask(COptimizeRptArgs task);

        #region 优化界面任务操作

        COptimizeSetting ReloadOptimizeSettings(COptimizeSetting srcSetting);
        #endregion
        #region 任务新建
        /// <summary>
        /// Loading and saving use a file name; the GetNewTradeUnit overloads build a unit from a
        /// task alone, from a task and a file name, or from a task, group name and unit name.
        /// </summary>
        TradeUnitModel LoadTradeUnit(string filename);

        bool SaveTradeUnit(TradeUnitModel tradeunit, string filename);

        TradeUnitModel GetNewTradeUnit(COptimizeRptArgs task);

        TradeUnitModel GetNewTradeUnit(COptimizeRptArgs task, string fileName);

        TradeUnitModel GetNewTradeUnit(COptimizeRptArgs task, string groupName, string unitName);
        #endregion
        /// <summary>
        /// Produces a NativeOptTaskProfile, the type that ImportTaskProfile returns and the list
        /// overload of PushTasks takes.
        /// </summary>
        NativeOptTaskProfile ConvertTUToTaskProfile(TradeUnitModel tradeUnitModel);

        COptimizeSetting GetOptimizeSetting(TradeUnitModel tradeUnit);

        List<NativeOptTaskProfile> ImportTaskProfile(string filePath);

        /// <summary>
        /// Exports the tasks whose ids are listed to a file path.
        /// </summary>
        bool ExportTaskProfile(string filePath, List<string> taskID);

        #region 任务批量设置

        bool SetDataRange(string taskId, List<GoodsSettingModel> settings);

        /// <summary>
        /// Applies one goods setting and one unit trade setting to every listed task;
        /// EnableBatchSettingModel is passed alongside them.
        /// </summary>
        bool BatchSetting(List<COptimizeTaskSelect> lsTasks, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting unittradesetting);

        void RestoreCategorySettings(List<COptimizeTaskSelect> lsTasks);

        void SyncByMainRange(List<COptimizeTaskSelect> lsTasks);

        /// <summary>
        /// OnlySetToCore is passed through as a flag alongside the optimize and report settings.
        /// </summary>
        bool SetArgOptSettings(COptimizeRptArgs task, COptimizeSetting optimizeSetting, ReportCalcSetting reportCalcSetting, bool OnlySetToCore);

        bool ResetFilterSetting(List<string> lsID, NativeFilterSetting setting);
        #endregion

        #region 回测验证

        void UpdateLayerSettings(COptimizeRptArgs firstTask, List<NativeLayerSetting> settings);
        #endregion

        #region 报告获取

        /// <summary>
        /// nBeginTime and nEndTime are passed by ref, so the call can write back into the caller's
        /// variables; actID is the same int that StopSummary takes.
        /// </summary>
        List<NativeSummaryReport> GetSummaryReports(string taskID, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID);

        void StopSummary(int actID);

        /// <summary>
        /// This overload selects the result by a list of argument values; the next one selects it
        /// by an int key and an int index.
        /// </summary>
        bool GetDetailReport(string task_id, string file_path, List<NativeStrategyArgParam> lsParams, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID);

        bool GetDetailReport(string task_id, string file_path, int key, int index, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID);
        #endregion
        #region 导入导出分组相关
        
        /// <summary>
        /// 检测Key是否重复，如果重复，生成标题
        /// </summary>
        ImportOptTaskInfo CheckOptimizeKeys(string groupname, List<NativeOptTaskProfile> listNativeOptTaskProfile);

        /// <summary>
        /// An overload for already-built tasks; it returns CheckOptimizeRptInfo instead of
        /// ImportOptTaskInfo.
        /// </summary>
        CheckOptimizeRptInfo CheckOptimizeKeys(string groupname, List<COptimizeRptArgs> listOptimizeRptArgs);

        void SetGroupName(string groupname, List<COptimizeRptArgs> listOptimizeRptArgs);

        void Refresh();

        void SetUnitName(List<UpdateOptimizeRptUnitNameInfo> listUpdateOptimizeRptUnitNames);

        /// <summary>
        /// Looks a task up by the group, unit and task triple, while ContainOptimizeTaskID looks it
        /// up by id alone.
        /// </summary>
        bool ContainOptimizeKey(string group, string unit, string task);

        bool ContainOptimizeTaskID(string taskid);

        /// <summary>
        /// Returns the given tasks as lists keyed by a string.
        /// </summary>
        Dictionary<string,List<COptimizeRptArgs>> GroupByTactic(List<COptimizeRptArgs> listOptimizeRptArgs);
        #endregion


    }
}
