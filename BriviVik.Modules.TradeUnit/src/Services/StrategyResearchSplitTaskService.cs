/*
 * Splits each research unit's bar history into overlapping date segments and queues one
 * batch-optimization task per segment. DoSplitFast drives the flow. SplitResearchUnitList takes
 * boundary dates from ReadPeriodDateTimeList and turns them into segments using SplitInfo.Period
 * and SplitInfo.Repeat, both counted in months. CreateSplitUnit clones the unit with a new id, a
 * suffixed name and the segment's date range. The task profile is saved once, after all units are
 * pushed.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 按投资组合拆分任务:服务
    /// </summary>
    class StrategyResearchSplitTaskService
    {
        #region 属性
        /// <summary>
        /// 交易单元
        /// </summary>
        public List<ResearchUnitModel> TradeUnitList { get; private set; }
        /// <summary>
        /// 拆分参数
        /// </summary>
        public TradeUnitSplitInfo SplitInfo { get; set; }

        #endregion
        #region 构造函数
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="listResearchUnit"></param>
        /// <param name="tradeUnitSplitInfo"></param>
        public StrategyResearchSplitTaskService(List<ResearchUnitModel> listResearchUnit,TradeUnitSplitInfo tradeUnitSplitInfo)
        {
            TradeUnitList = listResearchUnit;
            SplitInfo = tradeUnitSplitInfo;
        }
        #endregion

        #region  拆分任务——执行
        /// <summary>
        /// 拆分优化任务
        /// </summary>
        public void DoSplitFast()
        {
            // A failed push is only logged. The remaining segments and units still run, and the
            // profile is still saved at the end.
            IBatchOptimizeService svc = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            //遍历交易单元
            foreach (ResearchUnitModel tUnit in TradeUnitList)
            {
                List<ResearchUnitModel> listSplitUnit = SplitResearchUnitList(tUnit);


                int count = 0;
                foreach (var unit in listSplitUnit)
                {
                    //PushTasksFast
                    var args = unit.ConvertToRptArgs();
                    if (svc.PushTasksFast(args, true))
                    {
                        ++count;
                    }
                    else
                    {
                        CyvaNix.Log.Logger.Info("分段新建优化任务失败");
                    }
                }
            }
            //最后保存
            svc.SaveTaskProfile();
        
        }
        /// <summary>
        /// 将交易单元按日期拆分为N个交易单元
        /// </summary>
        /// <param name="researchUnitModel"></param>
        /// <returns></returns>
        List<ResearchUnitModel> SplitResearchUnitList(ResearchUnitModel researchUnitModel)
        {
            List<ResearchUnitModel> unitModelList = new List<ResearchUnitModel>();
            // When no start date is enabled, the unit's first bar date is used, cut to midnight.
            DateTime dtStart = SplitInfo.StartDate;
            if (!SplitInfo.EnableStartDate)
            {
                var dt = researchUnitModel.Main.ReadBarStartDate();
                dtStart = new DateTime(dt.Year, dt.Month, dt.Day);

            }
            // Each boundary closes a segment, and the next segment starts Repeat months before
            // that boundary, so neighbouring segments overlap. With Period 12, Repeat 3 and bars
            // from month S to S+40, the boundaries are S+12, S+24 and S+40. That gives the
            // segments S to S+15, S+9 to S+24, and S+21 to S+40.
            List<DateTime> periodDateTimes = ReadPeriodDateTimeList(dtStart, researchUnitModel.Main.ReadBarEndDate());
            for (int i=0;i< periodDateTimes.Count;++i) {
                var periodDateTime = periodDateTimes[i];
                // Only the first segment is stretched Repeat months past its boundary. When it is
                // the only segment, it covers the full range unchanged.
                if (i == 0)
                {
                    //只有一个分段条件，代表全期
                    if (periodDateTimes.Count == 1)
                    {
                        unitModelList.Add(CreateSplitUnit(researchUnitModel, dtStart, periodDateTime));
                    }
                    else {
                        unitModelList.Add(CreateSplitUnit(researchUnitModel, dtStart, periodDateTime.AddMonths(SplitInfo.Repeat)));
                    }
                    
                }
                else
                {
                    unitModelList.Add(CreateSplitUnit(researchUnitModel, dtStart, periodDateTime));
                }
                dtStart = periodDateTime.AddMonths(-SplitInfo.Repeat);

            }
            return unitModelList;
        }
        /// <summary>
        /// 根据分段参数，生成所有的分段日期
        /// </summary> 
        public List<DateTime> ReadPeriodDateTimeList(DateTime dtStart,DateTime dtEnd)
        {
            List<DateTime> periodDateTimes = new List<DateTime>(); 
            // Steps forward from the start in Period-month strides, collecting every stride end
            // that lies strictly before dtEnd.
            while (true) {
                var dt = dtStart.AddMonths(SplitInfo.Period);
                if (dtEnd <= dt)
                {
                    break;
                }
                periodDateTimes.Add(dt);
                dtStart = dtStart.AddMonths(SplitInfo.Period);
            }
            // The tail after the last stride gets its own segment only if it is longer than
            // Period/3 months. This is integer division, so 12 gives 4. Otherwise dtEnd replaces
            // the last boundary and the tail is merged into it. When no stride fits, dtEnd is
            // added alone, so the list is never empty.
            var remainderThreshold = dtStart.AddMonths(SplitInfo.Period / 3);
            if (dtEnd > remainderThreshold)//大于1/3的时候，单独分一份段
            {
                periodDateTimes.Add(dtEnd);
            }
            else if (periodDateTimes.Count > 0)
            {
                periodDateTimes[periodDateTimes.Count - 1] = dtEnd;
            }
            else
            {
                periodDateTimes.Add(dtEnd);
            }
            return periodDateTimes;
        }
        #endregion
        /// <summary>
        /// 生成的分段
        /// </summary>
        /// <param name="researchUnitModel"></param>
        /// <param name="dtStart"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public ResearchUnitModel CreateSplitUnit(ResearchUnitModel researchUnitModel,DateTime dtStart,DateTime dtEnd)
        {
          
           CyvaNix.Log.Logger.Info(string.Format("StrategyResearchSplitTaskService:StartDate:{0:yyyyMMdd}, EndDate:{1:yyyyMMdd}",dtStart,dtEnd));


            var svcResarch = ServiceLocator.Current.GetInstance<IStrategyResearchService>();
            // The copy gets a fresh id from the research service. Its name is the original name
            // plus the segment's end date as yyyyMMdd.
            ResearchUnitModel changunit = new ResearchUnitModel(researchUnitModel, false)
            {
                ID = svcResarch.NewID()
            };

            ((UnitNameBaseModel)changunit).UnitName = string.Format("{0}_{1:yyyyMMdd}", ((UnitNameBaseModel)researchUnitModel).UnitName, dtEnd);

            // The main goods, when present, and every child goods receive the same start and end
            // dates.
            if (changunit.Main != null)
            {
                changunit.Main.GoodsSetting.DataRangeSetting.ChangeStartAndEndDate(dtStart, dtEnd);

            }
            foreach (ResearchGoodsModel goods in changunit.Childs)
            {
                goods.GoodsSetting.DataRangeSetting.ChangeStartAndEndDate(dtStart, dtEnd);
            }
            return changunit;
        }
    }
}
