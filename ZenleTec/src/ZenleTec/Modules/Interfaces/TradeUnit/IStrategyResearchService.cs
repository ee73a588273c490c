/*
 * Declares the strategy research contract for managing research units and their backtest
 * optimisation. Most methods take the StrategyResearchModel that owns the units, followed by one
 * unit, a list of units or a list of selected goods. The summary-file methods take workspace names
 * instead, and Close, NewID and GetStrategyResearchActionManager take no arguments. Goods and
 * formula edits report their outcome as a NativeError, while saves and optimisation-setting
 * changes return a bool. Report methods pass begin and end times by ref and take an actID, which
 * StopSummary also takes.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

using torsafen;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 策略研究统一接口
    /// </summary>
    public interface IStrategyResearchService
    {
        /// <summary>
        /// 获取策略研究活动管理器
        /// </summary>
        object GetStrategyResearchActionManager();

        /// <summary>
        /// 创建单位
        /// </summary>
        ResearchUnitModel CreateUnit(StrategyResearchModel researchModel, string group,string name, GoodsSettingModel mainGoods);

        /// <summary>
        /// 删除单位
        /// </summary>
        NativeError RemoveUnits(StrategyResearchModel researchModel, List<ResearchUnitModel> units);

        /// <summary>
        /// 更新单位名称
        /// </summary>
        void UpdateUnitName(StrategyResearchModel researchModel, ResearchUnitModel unitModel, string group, string name);

        /// <summary>
        /// 保存单位
        /// </summary>
        bool SaveUnit(StrategyResearchModel researchModel, ResearchUnitModel unit, string filename);

        /// <summary>
        /// 加载已存在的单位
        /// </summary>
        ResearchUnitModel LoadUnit(StrategyResearchModel researchModel, ResearchUnitModel unit);

        /// <summary>
        /// 另存为单位
        /// </summary>
        bool SaveAsTradeUnit(StrategyResearchModel researchModel, ResearchUnitModel unit, string filename);

        /// <summary>
        /// 通过交易单位设置构造一个研究单位模型
        /// </summary>
        ResearchUnitModel GetUnitByTradeUnit(StrategyResearchModel researchModel, TradeUnitModel unit);

        /// <summary>
        /// 删除主商品
        /// </summary>
        NativeError DeleteMainGoods(StrategyResearchModel researchModel, ResearchUnitModel unit);

        /// <summary>
        /// 更改主力商品
        /// </summary>
        NativeError ChangeMainGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, GoodsSettingModel goods);

        /// <summary>
        /// 切换主商品
        /// </summary>
        NativeError SwitchMainGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, GoodsSettingModel goods);

        /// <summary>
        /// 添加附属品种
        /// </summary>
        NativeError AppendChildGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, GoodsKey goodskey);
        /// <summary>
        /// Batch counterpart of AppendChildGoods that takes full GoodsSettingModel entries instead
        /// of a GoodsKey, plus a separate list of integer indexes. It reports the outcome of the
        /// whole batch as a single NativeError rather than one result per item.
        /// </summary>
        NativeError AppendChildGoodsItems(StrategyResearchModel researchModel, ResearchUnitModel unit, List<GoodsSettingModel> lsGoods, List<int> lsIndex);

        /// <summary>
        /// 删除附属品种
        /// </summary>
        NativeError RemoveChildGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, ResearchGoodsModel removeModel);

        /// <summary>
        /// 批量删除附属品种
        /// </summary>
        NativeError RemoveChildGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, List<ResearchGoodsModel> listRemoveGoods);

        /// <summary>
        /// 清除子品种
        /// </summary>
        NativeError ClearChildGoods(StrategyResearchModel researchModel, ResearchUnitModel unit);

        /// <summary>
        /// 添加交易公式
        /// </summary>
        NativeError AppendTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit, CFuncModel funcmodel);

        /// <summary>
        /// 覆盖交易公式
        /// </summary>
        NativeError CoverTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit, List<CTacticSetting> lsTactics);

        /// <summary>
        /// 添加交易公式（从公式编辑或筛选公式来，带有初始化的参数）
        /// </summary>
        NativeError AppendTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit, CTacticSetting tacticsetting);

        /// <summary>
        /// 批量添加交易公式
        /// </summary>
        NativeError AppendTradeFormulaItems(StrategyResearchModel researchModel, ResearchUnitModel unit, List<CTacticSetting> lsSettings);

        /// <summary>
        /// 设置交易公式的参数
        /// </summary>
        NativeError SetFormularParameterSetting(StrategyResearchModel researchModel, ResearchUnitModel unit, CTacticSetting tacticsetting);

        /// <summary>
        /// 删除公式公式
        /// </summary>
        NativeError RemoveTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit, string tacticcode);

        /// <summary>
        /// 清除交易公式
        /// </summary>
        NativeError ClearTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit);

        /// <summary>
        /// 清除单位数据
        /// </summary>
        void ClearUnitDatas(StrategyResearchModel researchModel, List<ResearchUnitModel> units);

        /// <summary>
        /// 批量设置
        /// </summary>
        NativeError BatchSetting(StrategyResearchModel researchModel, List<ResearchUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting unittradesetting);

        /// <summary>
        /// 批量设置恢复品种设置
        /// </summary>
        void RestoreCategorySettings(StrategyResearchModel researchModel, List<ResearchUnitSelectedGoods> oplist);

        /// <summary>
        /// 按照主品种同步回测周期
        /// </summary>
        void SyncByMainRange(StrategyResearchModel researchModel, List<ResearchUnitSelectedGoods> oplist);


        /// <summary>
        /// 批量设置切换合同
        /// </summary>
        NativeError SwitchGoods(StrategyResearchModel researchModel, List<ResearchUnitSelectedGoods> oplist, GoodsKey goods);

        /// <summary>
        /// 获取策略设置
        /// </summary>
        NativeError TacticSetting(StrategyResearchModel researchModel, List<ResearchUnitModel> units, List<CTacticSetting> tactics);

        /// <summary>
        /// 策略交易设置
        /// </summary>
        NativeError SetTacticTradeSetting(StrategyResearchModel researchModel, List<ResearchUnitModel> units, CTacticTradeSetting tacticTradeSetting);

        /// <summary>
        /// 应用回测任务
        /// </summary>
        NativeError ApplyTasks(StrategyResearchModel researchModel, List<ResearchUnitModel> units);

        /// <summary>
        /// 重新加载回测任务
        /// </summary>
        NativeError ReloadTasks(StrategyResearchModel researchModel, List<ResearchUnitModel> units);

        /// <summary>
        /// 重置公式
        /// </summary>
        NativeError ResetTactics(StrategyResearchModel researchModel, List<ResearchUnitModel> units);

        /// <summary>
        /// 设置循优设置
        /// </summary>
        bool SetArgOptSettings(StrategyResearchModel researchModel, ResearchUnitModel task, COptimizeSetting optimizeSetting, ReportCalcSetting reportCalcSetting, bool checkChangeState = true);

        /// <summary>
        /// 当回测状态等于已完成时，不让继续修改
        /// </summary>
        void CheckFinishToChanged(StrategyResearchModel researchModel, ResearchUnitModel task);
        
        /// <summary>
        /// 重置回测设置
        /// </summary>
        bool CheckResetArgOptSettings(StrategyResearchModel researchModel, ResearchUnitModel task, bool resetStatus = true);

        /// <summary>
        /// Reset单个循优任务的返回
        /// </summary>
        bool ResetFilterSetting(StrategyResearchModel researchModel, ResearchUnitModel task, torsafen.NativeFilterSetting setting);

        /// <summary>
        /// 开始循优
        /// </summary>
        void StartOptimize(StrategyResearchModel researchModel, List<ResearchUnitModel> units);

        /// <summary>
        /// 并行循优
        /// </summary>
        void ParallelOptimize(StrategyResearchModel researchModel, List<ResearchUnitModel> units);
        /// <summary>
        /// 停止循优
        /// </summary>
        void StopOptimize(StrategyResearchModel researchModel, List<ResearchUnitModel> units);

        /// <summary>
        /// 删除摘要文件
        /// </summary>
        void DeleteSummaryFile(String workSpaceName, ResearchUnitModel researchUnit);

        /// <summary>
        /// 更改摘要文件
        /// </summary>
        void ChangeSummaryFileName(String oldWorkSpaceName, String newWorkSpaceName, ResearchUnitModel researchUnit);

        /// <summary>
        /// 复制摘要文件
        /// </summary>
        void CopySummaryFileName(String oldWorkSpaceName, String newWorkSpaceName, ResearchUnitModel researchUnit);

        /// <summary>
        /// 移除循优
        /// </summary>
        void Remove(StrategyResearchModel researchModel);

        /// <summary>
        /// 提取摘要报告
        /// </summary>
        List<NativeSummaryReport> GetSummaryReports(StrategyResearchModel researchModel, ResearchUnitModel task, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime,
            int actID);

        /// <summary>
        /// 获取摘要参数
        /// </summary>
        NativeError GetSummaryParams(StrategyResearchModel researchModel, ResearchUnitModel task, int limitCount, out List<NativeStrategyArgParam[]> lsParams);

        /// <summary>
        /// 停止摘要计算
        /// </summary>
        void StopSummary(StrategyResearchModel researchModel, ResearchUnitModel task, int actID);

        /// <summary>
        /// 提取统计报告
        /// </summary>
        bool GetDetailReport(StrategyResearchModel researchModel, ResearchUnitModel task, string file_path,
            List<NativeStrategyArgParam> lsParams, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID);

        /// <summary>
        /// 提取统计报告
        /// </summary>
        bool GetDetailReport(StrategyResearchModel researchModel, ResearchUnitModel task, string file_path, int key,
            int index, NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID);

        /// <summary>
        /// 获取回测对象
        /// </summary>
        CNativeArgOptimize GetNativeArgOptimize(StrategyResearchModel researchModel, ResearchUnitModel task);

        /// <summary>
        /// 获取回测任务信息
        /// </summary>
        ZenleTec.Modules.Interfaces.Rpt.ArgOptimizeTaskInfo GetArgOptimizeTaskInfo(StrategyResearchModel researchModel, ResearchUnitModel task);

        /// <summary>
        /// 重置排序
        /// </summary>
        void ResetUnitsSort(StrategyResearchModel researchModel, List<ResearchUnitModel> units);

        /// <summary>
        /// 返回新建名称
        /// </summary>
        string NewUnitName(StrategyResearchModel researchModel);

        /// <summary>
        /// 返回组，新建名称
        /// </summary>
        string NewUnitNameWithGroup(StrategyResearchModel researchModel, string strGroup);

        /// <summary>
        /// 返回指定名称的，一个没有用的名称
        /// </summary>
        string NewUnitName(StrategyResearchModel researchModel, string unitname);

        /// <summary>
        /// 返回指定名称的，一个没有用的名称
        /// </summary>
        string NewUnitNameWithGroup(StrategyResearchModel researchModel, string strGroup, string unitName);

        /// <summary>
        /// 检查是否有相同的文件名存在
        /// </summary>
        bool CheckSameFileName(StrategyResearchModel researchModel, string fileName);

        /// <summary>
        /// 获取所有单位的文件名称
        /// </summary>
        List<string> GetAllUnitFileNames(StrategyResearchModel researchModel);

        /// <summary>
        /// 释放资源
        /// </summary>
        void Close();

        //产生ID
        int NewID();

        //取得多品种回测信息
        List<NativeLayerStrategyInfo> GetMultiLayerStrategyInfo(StrategyResearchModel researchModel, ResearchUnitModel task);

    }
}
