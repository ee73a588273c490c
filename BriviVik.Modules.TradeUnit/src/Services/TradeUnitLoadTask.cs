/*
 * Queues trading-unit load requests from any thread and, when Run is called, performs them in
 * arrival order on the calling thread until the queue empties or IsCancel is set.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// The NonShared creation policy gives each import its own instance, so each consumer has a
    /// separate queue and cancel flag.
    /// </summary>
    [Export(typeof(ITradeUnitLoadTask))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TradeUnitLoadTask: ITradeUnitLoadTask
    {
        public bool IsCancel{get; set;}

        /// <summary>
        /// 添加执行交易单元加载任务
        /// </summary>
        /// <param name="arg"></param>
        public void EnqueueTradeUnitLoad(TradeUnitLoadEventArgs arg)
        {
            m_TradeUnitLoadQueue.Enqueue(arg);
        }


        private ConcurrentQueue<TradeUnitLoadEventArgs> m_TradeUnitLoadQueue = new ConcurrentQueue<TradeUnitLoadEventArgs>();
        /// <summary>
        /// 执行已添加的交易单元加载任务
        /// </summary>
        public void Run()
        {
            InvokeLoadTradeUnit();
        }

        /// <summary>
        /// Drains the queue until empty or the task is cancelled, skipping cancelled requests and
        /// units already removed.
        /// </summary>
        private void InvokeLoadTradeUnit()
        {
            TradeUnitLoadEventArgs arg = null;
            // IsCancel is checked before each dequeue, so setting it stops the loop after the
            // current load, and the remaining requests stay queued.
            while (!IsCancel)
            {
                // An empty queue ends the run, so requests enqueued after that wait for the next
                // Run.
                if (!m_TradeUnitLoadQueue.TryDequeue(out arg)) break;

                if (arg != null)
                {
                    if (arg.IsCancel)
                    {
                        CyvaNix.Log.Logger.Info("取消交易单元加载操作!");
                        continue;
                    }

                    if (arg.TradeUnit.Removed)
                    {
                        CyvaNix.Log.Logger.Info("交易单元已删除，取消加载!");
                        continue;
                    }

                    arg.LoadAction.DoLoad(arg.TradeUnit, arg.LocalUnit);
                }
            }
        }
    }
}
