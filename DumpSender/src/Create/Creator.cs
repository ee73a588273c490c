using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DumpSender.Create
{
    class Creator
    {
        readonly Process process;
        readonly string path;
        readonly CancellationToken token;
        readonly TaskCompletionSource<bool> tcs;

        const string Name = "创建";

        public BriviVik.Base.ProgressHelper ProgressHelper { get; }

        public Creator(Process process, string path, CancellationToken token)
        {
            this.process = process;
            this.path = path;
            this.token = token;
            tcs = new TaskCompletionSource<bool>();
            ProgressHelper = new BriviVik.Base.ProgressHelper();
        }

        /// <summary>
        /// Estimated progress per second shrinks with working-set size in GiB: 2 GiB gives 1/10,
        /// anything under about 0.2 GiB is capped at 1/1.01.
        /// </summary>
        static double GetProcessPercentPerSecond(Process process)
        {
            var ws = process.WorkingSet64 / 1073741824d;

            return 1 / (Math.Max(1.01, ws * 5));
        }

        public async Task RunAsync()
        {
            ProgressHelper.RegisterPayload(Name, 1);

            ProgressHelper.Start();

            using (new BriviVik.Base.StopwatchProgressor(ProgressHelper, Name, GetProcessPercentPerSecond(process), token))
            {
                // The dump is written on a dedicated thread so the blocking native call does not
                // hold the awaiting caller.
                var th = new Thread(RunCore);
                // Cancellation only prints a message; the dump thread keeps running and the await
                // still waits for it.
                token.Register(() => Console.WriteLine("Creator.RunAsync Cancel"));
                th.Start();

                await tcs.Task;
                ProgressHelper.Finish();
            }
        }

        void RunCore()
        {
            try
            {
                BriviVik.Base.MINIDUMP_EXCEPTION_INFORMATION exceptionInfo = new BriviVik.Base.MINIDUMP_EXCEPTION_INFORMATION
                {
                    ClientPointers = false,
                    ExceptionPointers = IntPtr.Zero,
                    ThreadId = 0,
                };

                // FileMode.Create overwrites an existing file at the same path.
                using (var fs = new FileStream(path, FileMode.Create))
                {
                    // A dump that fails natively throws, so the catch removes the file and faults
                    // the task.
                    if (!BriviVik.Base.NativeMethods.MiniDumpWriteDump(
                        process.Handle,
                        process.Id,
                        fs.SafeFileHandle.DangerousGetHandle(),
                        BriviVik.Base.MINIDUMP_TYPE.MiniDumpWithFullMemory,
                        ref exceptionInfo,
                        IntPtr.Zero,
                        IntPtr.Zero
                        ))
                        throw new System.ComponentModel.Win32Exception();
                }

                tcs.TrySetResult(true);
            }
            catch (Exception e)
            {
                // Removes a partial dump so a broken file is not picked up later.
                path.EnsureFileDeleted();

                tcs.TrySetException(e);
            }
        }
    }
}
