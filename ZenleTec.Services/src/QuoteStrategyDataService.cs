/*
 * Relays refresh notices for strategy index data and for report data to subscribers through two
 * progress events on one lazily created shared instance. Callers raise the events through the
 * refresh methods, and handlers run on the caller's thread.
 */
using System.ComponentModel;

namespace ZenleTec.Services
{
    public class QuoteStrategyDataService
    {
        public event ProgressChangedEventHandler IndexDataChanged;//数据指标数据刷新
        public event ProgressChangedEventHandler ReportDataChanged; //打印实例， 数据报告相关的数据刷新，以导出图片
        private static readonly object lockHelper = new object();//线程同步

        public QuoteStrategyDataService()
        {
        }

        public void RefreshData(int progressPct, object userState) // 激活该事件
        {
            if (IndexDataChanged != null)
            {
                IndexDataChanged(this, new ProgressChangedEventArgs(progressPct, userState));
            }
        }

        public void RefreshReportData(int progressPct, object userState) 
        {
            if (ReportDataChanged != null)
            {
                ReportDataChanged(this, new ProgressChangedEventArgs(progressPct, userState));
            }
        }

        /// <summary>
        /// 清空整个实例数据缺省只刷新数据不刷新图形界面,如果需要图形界面刷新可以主动调用
        /// </summary>
        public void Clear()
        {
            // Clear raises only the index-data event, at 100 percent with an empty state; report
            // subscribers are not notified.
            RefreshData(100, string.Empty);
        }

        private static QuoteStrategyDataService strategyExecuteService = null;//实例

        public static QuoteStrategyDataService Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner one stops two
                // threads that both saw null from each creating an instance.
                if (strategyExecuteService == null)
                {
                    lock (lockHelper)
                    {
                        if (strategyExecuteService == null)
                        {
                            strategyExecuteService = new QuoteStrategyDataService();
                        }
                    }
                }
                return strategyExecuteService;
            }
        }
    }
}
