/*
 * Runs background work on one shared instance and lets shutdown cancel it. The instance holds a
 * token source, a task factory bound to its token, and the list of started tasks. Add starts each
 * action at once and records it. Exit cancels and waits up to 30 seconds, while ForceExit only
 * cancels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaNix;

namespace BelriVia.Core.App
{
    public class AppTask
    {
        private static AppTask instance = new AppTask();
        public static AppTask Instance { get { return instance; } }

        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private List<Task> initTaskList = new List<Task>();
        private TaskFactory taskFactory;
        public CancellationToken Token { get; private set; }
        public AppTask()
        {
            // Token and the factory share one source, so cancelling stops tasks not yet started;
            // running actions must check Token themselves to end early.
            Token = cancellationTokenSource.Token;
            taskFactory = new TaskFactory(Token);
        }

        public void Add(Action action)
        {
            initTaskList.Add(taskFactory.StartNew(action, Token));
        }

        /// <summary>
        /// 退出程序时，等待任务退出
        /// </summary>
        public void Exit()
        {
            // This guard makes cancellation happen once, so a repeated call, or Exit after
            // ForceExit, returns at once without waiting.
            if (!cancellationTokenSource.IsCancellationRequested)
            {
                cancellationTokenSource.Cancel();
                var timeout = TimeSpan.FromSeconds(30);
                CyvaNix.Log.Logger.Info($"{nameof(AppTask)}: 正在等待任务运行结束... 最长等待时间：{timeout.TotalSeconds} 秒");
                try
                {
                    // Canceled or faulted tasks raise AggregateException here; it is logged, so
                    // shutdown goes on.
                    Task.WaitAll(initTaskList.ToArray(), timeout);
                }
                catch (AggregateException ex)
                {
                    CyvaNix.Log.Logger.Info($"{nameof(AppTask)}: {ex.Flatten().Message}");
                }
                CyvaNix.Log.Logger.Info($"{nameof(AppTask)}: 等待任务运行结束");
            }
        }
        /// <summary>
        /// 强制退出程序，终止任务
        /// </summary>
        public void ForceExit()
        {
            if (!cancellationTokenSource.IsCancellationRequested)
            {
                cancellationTokenSource.Cancel();
            }

        }
    }
}
