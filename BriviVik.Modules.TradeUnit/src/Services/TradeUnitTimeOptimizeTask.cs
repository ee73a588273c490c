/*
 * Runs one timed parameter optimization for a trade unit through a native optimizer, then may
 * apply the best parameters of the last optimize layer to the unit's formulas and restart it. The
 * constructor wires the callback object into the native optimizer, and Begin checks that the unit
 * has latest data before starting the run. The native status and result callbacks then end the
 * task. The IsFinish flag on the report arguments lets only the first ending event do the
 * finishing work. The ending paths that reach a native outcome record it on the shared state
 * object, signal OnFinishedAction and release the native optimizer.
 */
using System;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.TradeUnit;
using torsafen;
using ZenleTec.Services.Model.NativeSpi;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 交易单元定时优化任务
    /// </summary>
    internal class TradeUnitTimeOptimizeTask
    {
        /// <summary>
        /// Native optimizer handle; it is set to null before being disposed on a background task,
        /// so later Cancel or SyncDispose calls find null and skip it.
        /// </summary>
        private CNativeArgOptimize m_NativeArgOptimize = null;

        /// <summary>
        /// Callback object whose status and result delegates are set in the constructor and route
        /// native events to this task.
        /// </summary>
        private ArgOptimizeSpi m_ArgOptimizeSpi = new ArgOptimizeSpi();

        /// <summary>
        /// Report arguments holding the optimize setting, display name and the IsFinish flag that
        /// the ending paths check and set.
        /// </summary>
        private COptimizeRptArgs m_OptimizeRptArgs = null;

        TradeTreeUnitModel m_TreeUnit = null;

        IProgramTradeService m_TradeService = null;

        /// <summary>
        /// Shared timed-optimization state: run count, last unit update time, last outcome text and
        /// apply history.
        /// </summary>
        TradeUnitTimeOptimizeInfo Info = null;

        /// <summary>
        /// 交易单元
        /// </summary>
        public TradeTreeUnitModel TreeUnit => m_TreeUnit;

        /// <summary>
        /// 时间模式对象
        /// </summary>
        public TradeUnitTimeModel TimeModel { get; private set; } = null;

        /// <summary>
        /// 时间模式保存对象
        /// </summary>
        public TradeUnitTimeData TimeData { get; private set; } = null;

        /// <summary>
        /// 优化结束
        /// </summary>
        public Action<TradeTreeUnitModel> OnFinishedAction { get; set; } = null;

        /// <summary>
        /// 交易单元定时优化任务
        /// </summary>
        /// <param name="args">优化报表参数</param>
        /// <param name="unit">交易单元</param>
        /// <param name="service">交易单元服务</param>
        /// <param name="timeData">单次时间模式数据</param>
        /// <param name="timeModel">时间模式</param>
        /// <param name="info">交易单元定时优化状态</param>
        public TradeUnitTimeOptimizeTask(COptimizeRptArgs args, TradeTreeUnitModel unit, IProgramTradeService service, TradeUnitTimeData timeData,
            TradeUnitTimeModel timeModel, TradeUnitTimeOptimizeInfo info)
        {
            m_OptimizeRptArgs = args;
            m_TreeUnit = unit;
            TimeModel = timeModel;
            TimeData = timeData;
            Info = info;
            m_TradeService = service;

            // The delegates are assigned before the callback object is registered with the native
            // optimizer, so events have handlers from the start.
            m_ArgOptimizeSpi.ArgOptimizeStatusDelegate = OnCurrentOptimizeStatus;
            m_ArgOptimizeSpi.OptimizedResultDelegate = OnOptimizedResultDelegate;

            m_NativeArgOptimize = new CNativeArgOptimize(NativeTradeSolutionType.TS_TYPE_TIMEOPTIMIZE, args.TradeSolution);
            m_NativeArgOptimize.registerStatusSpi(m_ArgOptimizeSpi);
        }

        /// <summary>
        /// 开始优化任务
        /// </summary>
        public void Begin()
        {
            // A unit without latest data is not optimized: the status text is set, finished is
            // signalled and the native optimizer released without a run starting, while IsFinish
            // stays unset.
            ProgramUnitData data = m_TradeService.ReadTradeUnitLastData(m_TreeUnit.DataObject.ID);
            var sourceData = data?.sourceData;
            if (data == null || sourceData == null || sourceData.Count < 1)
            {
                TimeData.LastStatuDesc = "无最新数据";
                CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 无单元信息，取消优化");

                OnFinishedAction?.Invoke(m_TreeUnit);
                SyncDispose();
                return;
            }
            // Clears any earlier status text before a new run starts.
            TimeData.LastStatuDesc = string.Empty;
            CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 开始优化...");

            var nativeArgOptimize = m_OptimizeRptArgs.OptimizeSetting.ConvertToNativeArgOptimize(
                    m_TradeService.WorkSpaceName, m_OptimizeRptArgs.ReportCalcSetting);

            // The run is limited to one thread whatever the converted setting holds.
            nativeArgOptimize.thread_num = 1;

            // Records the latest updateTime among all source rows as the unit's last update time.
            Info.UnitLastUpdateTime = sourceData.Max(c => { return c.updateTime; });


            m_NativeArgOptimize.BeginOptimize(nativeArgOptimize);
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        public void Cancel()
        {
            // Returns at once if the task already ended, so cancelling twice, or after a result or
            // error, does not signal finished again.
            if (m_OptimizeRptArgs.IsFinish)
                return;
            m_OptimizeRptArgs.IsFinish = true;
            TimeData.LastStatuDesc = "已取消优化";
            CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 取消优化");

            OnFinishedAction?.Invoke(m_TreeUnit);
            var tmpObj = m_NativeArgOptimize;
            if (tmpObj != null)
            {
                m_NativeArgOptimize = null;
                // Cancel and dispose run on a background task so the caller does not wait for the
                // native optimizer to stop.
                new System.Threading.Tasks.Task(() =>
                {
                    tmpObj.CancelOptimize();
                    tmpObj.Dispose();
                    tmpObj = null;
                }).Start();
            }
        }

        /// <summary>
        /// Releases the native optimizer on a background task without cancelling it; used once a
        /// run has ended or was never started.
        /// </summary>
        private void SyncDispose()
        {
            var tmpObj = m_NativeArgOptimize;
            if (tmpObj != null)
            {
                m_NativeArgOptimize = null;
                new System.Threading.Tasks.Task(() =>
                {
                    tmpObj.Dispose();
                    tmpObj = null;
                }).Start();
            }
        }

        private void OnCurrentOptimizeStatus(NativeCurrentOptInfo optInfo)
        {
            // The progress view is updated for every status, even after the task has ended.
            m_OptimizeRptArgs.ViewInfo.Updata(optInfo);
            if (m_OptimizeRptArgs.IsFinish)
                return;
            switch (optInfo.opt_status)
            {
                // Error statuses end the task: the run count is raised by one and the status
                // description is stored as the outcome.
                case NativeOptimizeStatus.ARG_OPT_RUNERROR:
                case NativeOptimizeStatus.ARG_OPT_NODATA:
                case NativeOptimizeStatus.ARG_OPT_DATAERROR:
                {
                    m_OptimizeRptArgs.IsFinish = true;
                    CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 优化错误");

                    OnFinishedAction?.Invoke(m_TreeUnit);
                    Info.Update(Info.Times + 1, DateTime.Now, CNativeEnumConvert.ConvertToDescription(optInfo.opt_status));
                    SyncDispose();
                }
                    break;

                case NativeOptimizeStatus.ARG_OPT_CANCEL:
                {
                    // A native cancel goes through Cancel, which sets IsFinish, stores the cancel
                    // text and releases the optimizer.
                    Cancel();
                }
                    break;
                case NativeOptimizeStatus.ARG_OPT_OVER:
                {
                    // Only signals finished and leaves IsFinish unset, so a later result callback
                    // is still handled.
                    OnFinishedAction?.Invoke(m_TreeUnit);
                }
                    break;
                case NativeOptimizeStatus.ARG_OPT_RUN:
                case NativeOptimizeStatus.ARG_OPT_WAIT:
                default:
                    break;
            }
        }

        private void OnOptimizedResultDelegate(NativeOptimalResult optimalResult)
        {
            // Only the first result is handled; a result after a cancel, an error or an earlier
            // result is dropped.
            if (m_OptimizeRptArgs.IsFinish)
                return;

            m_OptimizeRptArgs.IsFinish = true;
            CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 优化结束");

            OnFinishedAction?.Invoke(m_TreeUnit);

            string strTmp = string.Empty;
            // Builds text from the last layer of the result: each strategy name followed by its
            // parameter values, comma separated. For example, strategy A with values 5 and 10 and
            // strategy B with 3 give A,5,10,B,3 once the trailing comma is removed. An empty
            // result leaves the text empty.
            var cnt = optimalResult.@params.Length;
            if (cnt > 0)
            {
                var sbTmp = new System.Text.StringBuilder();
                foreach (var item in optimalResult.@params[cnt - 1].@params)
                {
                    sbTmp.AppendFormat("{0},", item.strategy_name);
                    foreach (var param in item.@params)
                    {
                        sbTmp.AppendFormat("{0},", param.defaultValue);
                    }
                }
                if (sbTmp.Length > 0)
                {
                    sbTmp.Remove(sbTmp.Length - 1, 1);
                    strTmp = sbTmp.ToString();
                }
            }

            // Every outcome from here on counts as one more run and is stamped with the same time.
            var times = Info.Times + 1;
            var timesTime = DateTime.Now;

            // Parameters are applied only to a unit that exists, is loaded, is in loaded state and
            // is not removed.
            if (m_TreeUnit.DataObject == null || !m_TreeUnit.DataObject.Loaded || !m_TreeUnit.IsStatuLoaded || m_TreeUnit.DataObject.Removed)
            {
                CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 单元未加载或已移除, 未应用参数:{strTmp}");

                Info.Update(times, timesTime, "无单元未应用");
                SyncDispose();
                return;
            }

            // Latest data is read again at result time; its first row also gives the position
            // reported on success.
            ProgramUnitData data = m_TradeService.ReadTradeUnitLastData(m_TreeUnit.DataObject.ID);
            var sourceData = data?.sourceData;
            if (data == null || sourceData == null || sourceData.Count < 1)
            {
                CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 无单元信息, 未应用参数:{strTmp}");

                Info.Update(times, timesTime, "无单元信息未应用");
                SyncDispose();
                return;
            }
            // With OnlyZeroApply set, any source row whose long position minus short position is
            // not zero blocks applying.
            if (TimeModel.OnlyZeroApply)
            {
                if (data.ExistSourceData((c) => { return c.longPos - c.shortPos != 0; }))
                {
                    CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 系统持仓不为0, 未应用参数:{strTmp}");

                    Info.Update(times, timesTime, "持仓非0未应用");
                    SyncDispose();
                    return;
                }
            }

            // Called with the result and the setting's layers before the last layer is read, so
            // the layers reflect this run.
            BriviVik.Modules.Common.ClientHelper.UpdateOptimizeParameters(optimalResult.@params, m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers);
            var lastLayer = m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers.LastOrDefault();
            if (lastLayer == null || lastLayer.StrategyArgSettings.Count < 1)
            {
                CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 无参数可应用");

                Info.Update(times, timesTime, "无参数未应用");
                SyncDispose();
                return;
            }
            // AutoStarting is read before any parameters are set and later decides whether auto
            // trading is started.
            bool bAutoStart = m_TreeUnit.AutoStarting;
            bool bFormularNone = false;
            bool bParamsAllSame = true;
            // Each strategy of the last layer is matched to a formula by code and author.
            // bFormularNone becomes true once any match is found. bParamsAllSame becomes false
            // once any matched formula differs, and that formula gets the new parameters.
            foreach (var strategy in lastLayer.StrategyArgSettings)
            {
                var fomular = m_TreeUnit.DataObject.Formulars.FirstOrDefault((x) =>
                {
                    return x.TacticSetting.Master.Code == strategy.StrategyName && x.TacticSetting.Master.Author == strategy.StrategyAuthor;
                });
                if (fomular != null)
                {
                    bFormularNone = true;
                    if (!BriviVik.Modules.Common.ClientHelper.IsParamsAllSame(strategy.OptimizeParameters, fomular.TacticSetting))
                    {
                        bParamsAllSame = false;
                        BriviVik.Modules.Common.ClientHelper.ApplyLayerToParams(strategy.OptimizeParameters, fomular.TacticSetting);
                        m_TradeService.SetFormularParameterSetting(m_TreeUnit.DataObject, fomular.TacticSetting);
                    }
                }
            }
            // With no matching formula, or no changed parameters, the task ends without applying
            // or restarting.
            if (!bFormularNone)
            {
                CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 无公式可应用");

                Info.Update(times, timesTime, "无公式未应用");
                SyncDispose();
                return;
            }
            if (bParamsAllSame)
            {
                CyvaNix.Log.Logger.Info($"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 参数相同不应用:{strTmp}");

                Info.Update(times, timesTime, "参数相同未应用");
                SyncDispose();
                return;
            }
            // The reported position comes from the first source row only; for example, long 3 and
            // short 1 give 2.
            var positioning = sourceData[0].longPos - sourceData[0].shortPos;

            var strMsg = $"定时优化: 单元 {m_OptimizeRptArgs.ShowName}, 公式参数应用成功:{strTmp}, 应用前系统仓:{positioning}";
            CyvaNix.Common.ClientMessage.ShowMessage("定时优化", ENotifyMsgType.G_MSG_OPTIMIZE,
                ENotifyMsgLevel.Prompt, strMsg);
            CyvaNix.Log.Logger.Info(strMsg);

            //trade
            if (bAutoStart)
            {
                // With AutoSyncPosition set, the unit is marked to sync its position only when one
                // of its goods is in trading time.
                if (TimeModel.AutoSyncPosition)
                {
                    //当交易时间存在品种
                    if (TradeUnitTimeOptimizeService.HaveGoodsInTradingTime(
                        m_TreeUnit.DataObject.Goods.Select((c)=> { return c.GoodsSetting.GoodsKey; }).ToList()))
                    {
                        m_TreeUnit.DataObject.IsNeedSysncPosition = true;
                    }
                }
                m_TradeService.StartAutoTrade(new System.Collections.Generic.List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>() { m_TreeUnit.DataObject }, false);
            }
            // The unit is started whether or not auto trading was started.
            m_TradeService.StartTradeUnit(m_TreeUnit.DataObject);
            // Errors while applying to other units and charts are swallowed, so the apply history
            // and success status are still recorded.
            try
            {
                ApplyToChart(lastLayer.StrategyArgSettings);
            }
            catch
            {
            }

            Info.AddApplyHistory(new TradeUnitTimeOptimizeApplyHistory(times, timesTime, positioning, strTmp));
            Info.Update(times, timesTime, "参数应用成功");
            SyncDispose();
        }


        /// <summary>
        /// Applies the same strategy parameters to other matched trade units and chart instances by
        /// apply range. CurrentUnit applies nothing more, CurrentWorkspace limits the selection to
        /// the current workspace name, and any other range passes a null name set to the selection.
        /// </summary>
        private void ApplyToChart(System.Collections.Generic.List<StrategyArgSetting> lsStrategyArgSettings)
        {
            if (TimeModel.ApplyRange == ETradeUnitTimeApplyRange.CurrentUnit)
                return;
            System.Collections.Generic.HashSet<string> lsSameKChartNames = (TimeModel.ApplyRange == ETradeUnitTimeApplyRange.CurrentWorkspace) ?
            new System.Collections.Generic.HashSet<string>() { m_TradeService.WorkSpaceName } : null;

            var batchOptimizeService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Rpt.IBatchOptimizeService>();
            var lstUnitMapper = batchOptimizeService.SelectedMatchedTradeUnits(m_OptimizeRptArgs, lsSameKChartNames);

            bool bAutoStatu = false;
            bool bTmp = false;
            foreach (var unit in lstUnitMapper)
            {
                // The current unit is skipped because its formulas were already set by the caller.
                if (m_TreeUnit != unit.TradeTreeUM)
                {
                    var tradeService = batchOptimizeService.GetProgramTradeService(unit.ProgramTradeSolutionID);
                    if (tradeService != null)
                    {
                        // Loaded and auto states are read before any parameters change, and they
                        // decide below which starts are made for this unit.
                        bTmp = unit.TradeTreeUM.IsStatuLoaded;
                        bAutoStatu = unit.TradeTreeUM.AutoStarting;

                        foreach (var strategy in lsStrategyArgSettings)
                        {
                            var fomular = unit.TradeTreeUM.DataObject.Formulars.FirstOrDefault((x) =>
                            {
                                return x.TacticSetting.Master.Code == strategy.StrategyName && x.TacticSetting.Master.Author == strategy.StrategyAuthor;
                            });
                            if (fomular != null && !BriviVik.Modules.Common.ClientHelper.IsParamsAllSame(strategy.OptimizeParameters, fomular.TacticSetting))
                            {
                                BriviVik.Modules.Common.ClientHelper.ApplyLayerToParams(strategy.OptimizeParameters, fomular.TacticSetting);
                                tradeService.SetFormularParameterSetting(unit.TradeTreeUM.DataObject, fomular.TacticSetting);
                            }
                        }

                        if (bAutoStatu)
                        {
                            if (TimeModel.AutoSyncPosition)
                            {
                                //当交易时间存在品种
                                if (TradeUnitTimeOptimizeService.HaveGoodsInTradingTime(
                                    unit.TradeTreeUM.DataObject.Goods.Select((c) => { return c.GoodsSetting.GoodsKey; }).ToList()))
                                {
                                    unit.TradeTreeUM.DataObject.IsNeedSysncPosition = true;
                                }
                            }
                            tradeService.StartAutoTrade(new System.Collections.Generic.List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>() { unit.TradeTreeUM.DataObject }, false);
                        }
                        if (bTmp)
                        {
                            tradeService.StartTradeUnit(unit.TradeTreeUM.DataObject);
                        }
                    }
                }
            }

            //客户端图表
            var insKChart = batchOptimizeService.SelectedMatchedKLineInstance(m_OptimizeRptArgs, lsSameKChartNames);
            foreach (var item in insKChart)
            {
                // Chart instances get their parameters through their solution service, and auto
                // state is set again only if it was already on.
                bAutoStatu = item.TradeModel.IsStatuAuto;
                var lsFormular = item.TradeModel.ReadAllFormular();
                foreach (var strategy in lsStrategyArgSettings)
                {
                    var fomular = lsFormular.FirstOrDefault((x) =>
                    {
                        return x.TacticSetting.Master.Code == strategy.StrategyName && x.TacticSetting.Master.Author == strategy.StrategyAuthor;
                    });
                    if (fomular != null && !BriviVik.Modules.Common.ClientHelper.IsParamsAllSame(strategy.OptimizeParameters, fomular.TacticSetting))
                    {
                        BriviVik.Modules.Common.ClientHelper.ApplyLayerToParams(strategy.OptimizeParameters, fomular.TacticSetting);
                        item.TradeSolutionService.SetStrategyParams(fomular.TacticSetting);
                    }
                }
                if (bAutoStatu)
                {
                    item.TradeSolutionService.SetAutoStatu(true, false);
                }
            }
        }
    }
}
