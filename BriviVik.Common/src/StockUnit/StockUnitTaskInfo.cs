/*
 * Pairs an execution task with a timer task for one stock unit. Either part may be left null.
 */
namespace BriviVik.Common.StockUnit
{
    public class StockUnitTaskInfo
    {
        public StockUnitTaskEventArgs ExecTask
        {
            get;
            set;
        }
        public StockUnitTimerTaskInfo TimerTask
        {
            get;
            set;
        }
        public StockUnitTaskInfo()
        {
        }
    }
}
