using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Base;
using static BriviVik.Base.NativeMethods;

namespace DumpSender.Create
{
    /// <summary>
    /// Writes one full-memory minidump of a process to a file on a dedicated thread, so
    /// cancellation can abort the write and the caller can await its result.
    /// </summary>
    class Creator
    {
        private readonly Process process;
        private readonly string path;
        private readonly CancellationToken token;
        public ProgressHelper ProgressHelper { get; }
        private readonly TaskCompletionSource<bool> tcs;
        private const string Name = "创建";

        public Creator(Process process, string path, CancellationToken token)
        {
            this.process = process;
            this.path = path;
            this.token = token;
            tcs = new TaskCompletionSource<bool>();
            ProgressHelper = new ProgressHelper();
        }

        public async Task RunAsync()
        {
            ProgressHelper.RegisterPayload(Name, 1);
            ProgressHelper.Start();
            // Progress advances by time at 0.5% per 1000 ms, because the native dump call reports
            // no progress of its own.
            using (new StopwatchProgressor(ProgressHelper, Name, 0.005, 1000, token))
            {
                //创建任务
                var thread = new Thread(RunCore);
                // Cancelling aborts the worker thread; the abort lands in RunCore's catch, which
                // deletes the partial file; the awaited task is cancelled here as well, in case the
                // abort lands before RunCore's try block is entered.
                token.Register(() =>
                {
                    thread.Abort();
                    tcs.TrySetCanceled(token);
                });
                thread.Start();
                // Completes when RunCore sets a result or an exception, or on cancel, so a failed dump
                // rethrows here and Finish is skipped.
                await tcs.Task;
                //退出
                ProgressHelper.Finish();
            }
        }

        private void RunCore()
        {
            try
            {
                //创建Dump
                var e = new MINIDUMP_EXCEPTION_INFORMATION()
                {
                    ClientPointers = false,
                    ExceptionPointers = IntPtr.Zero,
                    ThreadId = 0
                };
                // FileMode.Create truncates any existing file at this path before the dump is
                // written.
                using (var fs = new FileStream(path, FileMode.Create))
                {
                    // A dump that fails natively throws, so the catch removes the file and faults
                    // the task.
                    var ret = MiniDumpWriteDump(
                        process.Handle,
                        process.Id,
                        fs.SafeFileHandle.DangerousGetHandle(),
                        MINIDUMP_TYPE.MiniDumpWithFullMemory,
                        ref e,
                        IntPtr.Zero,
                        IntPtr.Zero);
                    if (!Convert.ToBoolean(ret))
                        throw new Win32Exception();
                }
                tcs.TrySetResult(true);
            }
            catch (Exception e)
            {
                // Removes a half-written dump so no truncated file is left behind for packing.
                path.EnsureFileDeleted();
                tcs.TrySetException(e);
            }
        }
    }
}
