/*
 * Holds a stock unit model for timed screening and works out when its next run is due.
 */
using System;
using torsafen;
using ZenleTec.Modules.Entities.StockUnit;
using CyvaNix;

namespace BriviVik.Common.StockUnit
{
    public class StockUnitTimerTaskInfo
    {
        public StockUnitTimerTaskInfo(StockUnitModel stockUnitModel)
        {
            this.DataObject = stockUnitModel;
            this.SyncInfo = new StockUnitModel(stockUnitModel, false);
            this.CreateDateTime = DateTime.Now;
            //1.8.2 调整下次执行计算方式，增加10000限制
            this.NextStartDateTime = SyncInfo.TimeScreenMode.StartTime.Date;
            NextStartDateTime = NextStartDateTime.AddHours(SyncInfo.TimeScreenMode.StartTime.Hour)
                .AddMinutes(SyncInfo.TimeScreenMode.StartTime.Minute);
            int count = 10000;
            while (NextStartDateTime < CreateDateTime && count > 0)
            {
                count--;
                NextStartDateTime = NextStartDateTime.AddMinutes(SyncInfo.TimeScreenMode.TermMin);
            }
            // If 10,000 steps are not enough, the next run is set one term after creation. This
            // also happens when TermMin is 0, because the run time never moves.
            if (count == 0)
            {
                NextStartDateTime = CreateDateTime.AddMinutes(SyncInfo.TimeScreenMode.TermMin);
            }
        }
        public StockUnitModel DataObject
        {
            get;
            private set;
        }
        public StockUnitModel SyncInfo
        {
            get;
            private set;
        }

        public bool Cancel
        {
            get;
            set;
        }
        public bool Finished
        {
            get;
            set;
        }

        public ScreenExecResultManager ExecResultManager
        {
            get;
            set;
        } = new ScreenExecResultManager();

        public bool IsError { get; set; }
        public DateTime CreateDateTime
        {
            get;
            private set;
        }
        public DateTime NextStartDateTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Reading this property has a side effect: when it returns true, it moves the next run
        /// time forward by one term. If the timer fell several terms behind, it returns true on
        /// each read until the run time catches up with the clock. Whether timing is enabled is
        /// read from DataObject, but the term length is read from SyncInfo.
        /// </summary>
        public bool Ticked
        {
            get
            {
                if (!this.DataObject.TimeScreenMode.EnableTime)
                {
                    return false;
                }
                if (DateTime.Now < this.NextStartDateTime)
                {
                    return false;
                }
                this.NextStartDateTime = this.NextStartDateTime.AddMinutes(SyncInfo.TimeScreenMode.TermMin);
                return true;
            }
        }
    }
}
