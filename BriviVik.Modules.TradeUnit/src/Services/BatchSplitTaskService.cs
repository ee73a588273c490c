/*
 * Splits each trade unit into time-window copies and queues one optimization backtest task per
 * copy. ReadPeriodDateTimeList picks the segment end dates. SplitTradeUnitList turns those dates
 * into start/end pairs, and CreateSplitTradeUnit builds the copies with narrowed data ranges.
 * DoSplit or DoSplitFast pushes the tasks through the located IBatchOptimizeService and saves its
 * task profile once, after every unit is done.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using torsafen;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 将操作单元分割为若干区间的操作单元进行回测，并将回测任务加入回测任务队列客户端中。
    /// </summary>
    class BatchSplitTaskService
    {
        /// <summary>
        /// Keeps both references as given; SplitInfo.StartDate, Period and Repeat (months, via
        /// AddMonths) drive every split.
        /// </summary>
        public BatchSplitTaskService(List<TradeUnitModel> listTradeUnit, TradeUnitSplitInfo tradeUnitSplitInfo)
        {
            this.TradeUnitList = listTradeUnit;
            this.SplitInfo = tradeUnitSplitInfo;
        }

        public List<TradeUnitModel> TradeUnitList
        {
            get;
            set;
        }

        public TradeUnitSplitInfo SplitInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 切分操作单元，并将切分后的操作单元加入回测任务队列客户端中
        /// </summary>
        public void DoSplit()
        {
            // Resolved once per call, so tasks pushed for all units are persisted together by the
            // single SaveTaskProfile at the end.
            var batchOptimizeService = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            // This service is created here and closed at the end of the method, whereas
            // DoSplitFast borrows one from the caller and leaves it open.
            var programTradeService =new ProgramTradeService();
            foreach (var item in TradeUnitList)
            {
                var trandeUnitList = SplitTradeUnitList(item);
                var taskCount = 0;
                foreach (var splitTradeUnit in trandeUnitList)
                {
                    // Each segment is loaded and its trade solution read on its own; the using
                    // block disposes that solution before the next segment.
                    var tu = programTradeService.LoadTradeUnit(splitTradeUnit, null, false);
                    using (var pTradeSolution = programTradeService.ReadTradeSolution(tu))
                    {
                        var optimize = batchOptimizeService.GetOptimizeSetting(tu);
                        // A segment without optimize settings is skipped with no task and no log
                        // entry.
                        if (optimize == null)
                            continue;
                        var optimizeRptArgs = new COptimizeRptArgs(tu.GroupName, tu.UnitName, tu.Goods, pTradeSolution, optimize,
                            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, tu.StrategyTradeSetting.TradeSetting);
                        // The args get the system report calc settings, which are then updated
                        // from the segment's own trade setting.
                        optimizeRptArgs.ReportCalcSetting.Update(tu.StrategyTradeSetting.TradeSetting);
                        // A rejected push is only logged; the loop goes on with the next segment.
                        if (batchOptimizeService.PushTasksFast(optimizeRptArgs, true))
                        {
                            taskCount++;
                        }
                        else
                        {
                            CyvaNix.Log.Logger.Info("分段新建优化任务失败");
                        }
                    }
                }
            }
            // Saved once after all units, including when no task was pushed.
            batchOptimizeService.SaveTaskProfile();
            programTradeService.OnClose();
            programTradeService = null;
        }

        /// <summary>
        /// 快速切分操作单元，并将切分后的操作单元加入回测任务队列客户端中
        /// </summary>
        /// <param name="programTradeService"></param>
        public void DoSplitFast(IProgramTradeService programTradeService)
        {
            var batchOptimizeService = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            foreach (var item in TradeUnitList)
            {
                var trandeUnitList = SplitTradeUnitList(item);
                var taskCount = 0;
                // The solution is read once from the unsplit unit and shared by all its segments,
                // so no segment is loaded separately here.
                using (var pTradeSolution = programTradeService.ReadTradeSolution(item))
                {
                    foreach (var splitTradeUnit in trandeUnitList)
                    {
                        var optimize = batchOptimizeService.GetOptimizeSetting(splitTradeUnit);
                        if (optimize == null)
                            continue;
                        var optimizeRptArgs = new COptimizeRptArgs(splitTradeUnit.GroupName, splitTradeUnit.UnitName, splitTradeUnit.Goods,
                            pTradeSolution, optimize, SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting,
                            splitTradeUnit.StrategyTradeSetting.TradeSetting);
                        optimizeRptArgs.ReportCalcSetting.Update(splitTradeUnit.StrategyTradeSetting.TradeSetting);
                        if (batchOptimizeService.PushTasksFast(optimizeRptArgs, true))
                        {
                            taskCount++;
                        }
                        else
                        {
                            CyvaNix.Log.Logger.Info("分段新建优化任务失败");
                        }
                    }
                }
            }
            batchOptimizeService.SaveTaskProfile();
        }

        /// <summary>
        /// 将实战交易单元分割为多个时间区间的实战交易单元。
        /// </summary>
        /// <param name="tradeUnitModel"></param>
        private List<TradeUnitModel> SplitTradeUnitList(TradeUnitModel tradeUnitModel)
        {
            var listTradeUnit = new List<TradeUnitModel>();
            // The end is the sample end date of the first goods only, at day precision, so the
            // unit needs at least one goods.
            var listEndDatetime = ReadPeriodDateTimeList(SplitInfo.StartDate, tradeUnitModel.Goods[0].GoodsSetting.DataRangeSetting.SampleEndDate.Date);
            var startTime = SplitInfo.StartDate;
            // Example with Repeat 1 and end dates S+6, S+12, S+20 months: the pairs are (S, S+7),
            // (S+5, S+12), (S+11, S+20).
            for (int i = 0, j = listEndDatetime.Count; i < j; i++)
            {
                var endTime = listEndDatetime[i];
                if (i == 0)
                {
                    // With a single end date the segment runs from StartDate to the sample end,
                    // with no extension.
                    if (j == 1)  //即只有一个时间区间，按开始时间和设定时间段进行切分
                    {
                        listTradeUnit.Add(CreateSplitTradeUnit(tradeUnitModel, startTime, endTime));
                    }
                    else
                    {
                        // Only the first of several segments is stretched Repeat months past its
                        // end date.
                        listTradeUnit.Add(CreateSplitTradeUnit(tradeUnitModel, startTime, endTime.AddMonths(SplitInfo.Repeat)));
                    }
                }
                else
                {
                    listTradeUnit.Add(CreateSplitTradeUnit(tradeUnitModel, startTime, endTime));
                }
                // Each later segment starts Repeat months before the previous end date, so
                // neighbouring segments overlap.
                startTime = endTime.AddMonths(-SplitInfo.Repeat);
            }
            return listTradeUnit;
        }

        /// <summary>
        /// 按照分割参数分割后，每个子结点的回测区间。
        /// </summary>
        /// <param name="dtStart"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public List<DateTime> ReadPeriodDateTimeList(DateTime dtStart, DateTime dtEnd)
        {
            var listDatetime = new List<DateTime>();
            while (true)
            {
                // Steps forward one Period at a time, keeping only ends that lie strictly before
                // dtEnd. Example: Period 6 and dtEnd at S+20 give S+6, S+12, S+18, and the loop
                // stops at S+24.
                var endTime = dtStart.AddMonths(SplitInfo.Period);
                if (dtEnd <= endTime)
                {
                    break;
                }
                listDatetime.Add(endTime);

                dtStart = dtStart.AddMonths(SplitInfo.Period);
            }
            // Period / 3 is integer division, for example 6 gives 2 months; a remainder longer
            // than this becomes its own segment. Otherwise it is merged into the previous segment.
            // In the example, S+20 is not after S+18+2, so S+18 is replaced and the result is S+6,
            // S+12, S+20.
            var theEndTime = dtStart.AddMonths(SplitInfo.Period / 3);
            if (dtEnd > theEndTime)
            {
                listDatetime.Add(dtEnd);
            }
            else if (listDatetime.Count > 0)
            {
                //调整最后一个结点的回测区间
                listDatetime[listDatetime.Count - 1] = dtEnd;
            }
            else
            {
                // When dtEnd lies within one Period of the start, the list holds dtEnd alone.
                listDatetime.Add(dtEnd);
            }
            return listDatetime;
        }

        /// <summary>
        /// 将实战交易单元分割为多个时间区间的实战交易单元。
        /// </summary>
        /// <param name="tradeUnit"></param>
        /// <param name="dtStart">开始地日期</param>
        /// <param name="dtEnd">结束的日期</param>
        /// <returns></returns>
        public TradeUnitModel CreateSplitTradeUnit(TradeUnitModel tradeUnit, DateTime dtStart, DateTime dtEnd)
        {
            // Logs each segment's range at day precision.
            CyvaNix.Log.Logger.Info(string.Format("BatchSplitTaskService:StartDate:{0:yyyyMMdd}, EndDate:{1:yyyyMMdd}", dtStart, dtEnd));

            var newTradeUnit = new TradeUnitModel();
            newTradeUnit.Expand = tradeUnit.Expand;
            newTradeUnit.Formulars = tradeUnit.Formulars;
            // The end date is appended to the name as yyyyMMdd, so segments of one unit get
            // distinct names unless two share an end day.
            newTradeUnit.UnitName = $"{tradeUnit.UnitName}_{dtEnd:yyyyMMdd}";
            newTradeUnit.GroupName = tradeUnit.GroupName;
            // Settings objects are assigned by reference, not copied, so each segment shares them
            // with the source unit.
            newTradeUnit.ProgramTradeSetting = tradeUnit.ProgramTradeSetting;
            newTradeUnit.Remark = tradeUnit.Remark;
            newTradeUnit.StrategyTradeSetting = tradeUnit.StrategyTradeSetting;

            foreach (var item in tradeUnit.Goods)
            {
                var newGoods = new TradeGoodsModel(item.GoodsSetting);
                // The goods date range is narrowed to this segment; the whole unit's other
                // settings stay as in the source.
                newGoods.GoodsSetting.DataRangeSetting.ChangeStartAndEndDate(dtStart, dtEnd);
                newTradeUnit.Goods.Add(newGoods);
            }
            return newTradeUnit;
        }
    }
}
