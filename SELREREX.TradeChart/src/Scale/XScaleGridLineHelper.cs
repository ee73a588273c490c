/*
 * Assigns each row of a time-keyed table a grid line type (0 to 6 per the list below) and keeps
 * one LayerPeriodInfo per layer, with the active PeriodInfo taken from the first layer that is not
 * hidden. SetPeriodInfo has to run before MakeGridTimeDatas, because the time offset and the
 * trading end hour come from PeriodInfo. GetGridTimeData then reads the type back by row index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Entities;
using BriviVik.Entities.Enums;
using SELREREX.TradeChart.Enums;
using CyvaNix.Common;

namespace SELREREX.TradeChart.Scale
{
    /// <summary>
    /// X轴网格辅助类
    /// 提供周期信息
    /// 提供网格线时间数据(与平台业务数据交互的地方)
    /// </summary>
    public class XScaleGridLineHelper
    {       
        internal void Reset()
        {
            // Only the stored layers are cleared. PeriodInfo keeps the last chosen value until
            // SetPeriodInfo runs again.
            this.layerPeriodInfos.Clear();
        }

        internal void SetPeriodInfo(TradeChart tradeChart, LayerPeriodInfo periodInfo)
        {
            this.layerPeriodInfos[periodInfo.LayerId] = periodInfo;
            this.SetPeriodInfo(tradeChart);
        }

        internal void SetPeriodInfo( TradeChart tradeChart)
        {
            //激活的是第一个未隐藏的层周期信息
            foreach (var key in this.layerPeriodInfos.Keys)
            {
                // Layers are checked in the dictionary's enumeration order. If every layer is
                // hidden, PeriodInfo is left unchanged.
                if (!tradeChart.LayerIsHide(key))
                {
                    PeriodInfo=this.layerPeriodInfos[key];
                    return;
                }
            }
        }

        Dictionary<int, LayerPeriodInfo> layerPeriodInfos = new Dictionary<int, LayerPeriodInfo>();
        //K线周期类型
        public LayerPeriodInfo PeriodInfo { get; private set; } = new LayerPeriodInfo(0);
        private List<int> gridTimesList = new List<int>();
        /*
         * 0 : 普通
         * 1 : 年网格        
         * 2 : 月网格
         * 3 : 日网格 周期小于日K出现日期网格线
         * 4 : 半小时日期网格 周期小于30分钟
         * 5 : 5分钟日期网格 周期小于5分钟
         * 6 : 分钟日期网格 周期为1分钟
         */

        public int GetGridTimeData(int iIndex)
        {
            // An out-of-range index returns 0, the same value as a normal grid line.
            if (iIndex >= 0 && iIndex < this.gridTimesList.Count)
            {
                return this.gridTimesList[iIndex];    //取得特定时间网格类型
            }

            return 0; //普通网格
        }

        public void MakeGridTimeDatas(CTable dataSource, int iStart = 0)
        {
            int iCount = dataSource.RowCount;
            if (iCount < 1) { return; }
            // A start of zero or less rebuilds the list with type 0 for row 0. A positive start
            // keeps the existing entries and appends one type per row from iStart + 1 onward.
            if (iStart <= 0)
            {
                this.gridTimesList.Clear();
                this.gridTimesList.Add(0);
                iStart = 0;
            }

            double xValue = dataSource.GetPrimaryKeyValue(iStart);
            // A non-positive key at the start row stops the pass, leaving the list as it was.
            if (xValue <= 0)
            {
                return;
            }

            var curDate = ClientUtils.LongDateToDateTimeWithMS((long)xValue);
            int iYear, iMonth, iDay, iMinute;
            int iYear2, iMonth2, iDay2, iMinute2;

            // Year, month and day are read before the offset is subtracted, and hour and minute
            // after it. Day changes therefore follow the calendar date, while the minute tests use
            // the shifted clock.
            iYear = curDate.Year;  //开始时间
            iMonth = curDate.Month;
            iDay = curDate.Day;
            curDate = curDate.Subtract(PeriodInfo.TimeOffset);
            iMinute = curDate.Minute;

            //时间进行优化，增强网格线变化效果
            bool isStartTime = true;
            int gridType = 0;
            for (int i = iStart + 1; i < iCount; i++)//从开始时间向前迭代
            {
                xValue = dataSource.GetPrimaryKeyValue(i);
                curDate = ClientUtils.LongDateToDateTimeWithMS((long)xValue);
                iYear2 = curDate.Year;//迭代时间转换
                iMonth2 = curDate.Month;
                iDay2 = curDate.Day;

                curDate = curDate.Subtract(PeriodInfo.TimeOffset);

                int iHour2 = curDate.Hour;
                iMinute2 = curDate.Minute;
                gridType = 0;

                // Later tests overwrite earlier ones, so year (1) beats month (2), day (3),
                // 30-minute (4), 5-minute (5) and minute change (6). Examples: 10:31 after 10:30
                // gives 6, 10:35 gives 5, and 10:30 gives 4. The 5- and 30-minute tests do not
                // require the minute to have changed.
                if (iMinute2 != iMinute)
                {
                    gridType = 6;//迭代时分钟不同
                }
                if (iMinute2 % 5 == 0)
                {
                    gridType = 5;//迭代时分钟5倍数
                }
                if (iMinute2 % 30 == 0)
                {
                    gridType = 4; //迭代时分钟30倍数
                }

                // The plain day-change type 3 applies only with a zero time offset and a trading
                // begin hour before 15.
                if (iDay2 != iDay && TimeSpan.Equals(PeriodInfo.TimeOffset, TimeSpan.Zero)
                    && PeriodInfo.BeginDealTime.Hours < 15) //销售通达信点晚上不显示时间                
                {
                    gridType = 3;
                }


                if (iDay2 != iDay)
                {
                    isStartTime = true;
                }

                // After a day change, the first row whose shifted hour exceeds the EndDealTime
                // hour gets type 3, at most once per day.
                if (isStartTime && iHour2 > PeriodInfo.EndDealTime.Hours)//夜盘周期显示20:00是夜盘休市那个时间                                 
                {
                    gridType = 3;
                    isStartTime = false;
                }

                if (iMonth2 != iMonth)
                {
                    gridType = 2; //迭代时月份不同
                }

                if (iYear2 != iYear)
                {
                    gridType = 1; //迭代时年份不同
                }


                this.gridTimesList.Add(gridType);

                // Each row is compared with the row directly before it, not with the start row.
                iYear = iYear2;
                iMonth = iMonth2;
                iDay = iDay2;
                iMinute = iMinute2;
            }
        }
    }
}
