/*
 * Builds a zip archive on a dedicated thread: runtime files under runtimes, dumps at the root,
 * logs under logs, then a metadata entry holding the serialized DumpInfo. The constructor resolves
 * and filters every path up front. Run registers each file with the ProgressHelper, weighted by
 * its share of the total size, then adds files one at a time while a stopwatch-driven progressor
 * advances that file's share. Run's task completes when the worker signals success or failure
 * through a TaskCompletionSource.
 */
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Base;

namespace DumpSender.Create
{
    class Packer
    {
        private readonly string zipPath;
        //备注后缀文件名
        const string MetadataEntryName = "metadata";
        private readonly IEnumerable<string> dumpPaths;
        private readonly IEnumerable<string> runtimePaths;
        private readonly IEnumerable<string> logPaths;

        public ProgressHelper ProgressHelper { get; }
        private readonly DumpInfo dumpInfo;
        private readonly CancellationToken token;

        public Packer(string zipPath, DumpInfo dumpInfo, CancellationToken token)
        {
            this.zipPath = zipPath;
            dumpPaths = Normalize((dumpInfo.Dumps ?? Enumerable.Empty<DumpOne>()).Select(x => x.DumpPath).ToArray());
            // GetRuntimes reads dumpPaths, so dumpPaths must be assigned on the line before.
            // Runtime files are demanded only when at least one existing dump remains.
            runtimePaths = Normalize(GetRuntimes(ref dumpInfo));
            logPaths = Normalize(dumpInfo.Logs ?? Enumerable.Empty<string>());
            this.dumpInfo = dumpInfo;
            this.token = token;
            ProgressHelper = new ProgressHelper();
        }

        private IEnumerable<string> GetRuntimes(ref DumpInfo dumpInfo)
        {
            if (dumpPaths.IsNullOrEmpty())
            {
                return Enumerable.Empty<string>();
            }
            var dlls = dumpInfo.Metadata.Runtimes;
            if (dlls.IsNullOrEmpty()) throw new ApplicationException("未找到.Net Framework运行时文件清单，请正确初始化！");
            return dlls;
        }

        private static IEnumerable<string> Normalize(IEnumerable<string> paths)
        {
            // Duplicates are removed by exact string match, so paths differing only in letter case
            // both stay. Files that don't exist on disk are dropped.
            return new HashSet<string>(paths ?? Enumerable.Empty<string>()).Where(x => File.Exists(x)).ToArray();
        }

        private static long GetFileSize(IEnumerable<string> paths)
        {
            return paths.Select(x => new FileInfo(x)).Where(x => x.Exists).Sum(x => x.Length);
        }

        /// <summary>
        /// Estimates progress per second as if one GiB took eight minutes. A 1 GiB file advances
        /// 1/480 per second and a 512 MiB file 1/240. Files of about 2.15 MiB or less are capped at
        /// 0.99, including empty ones, where the division gives infinity.
        /// </summary>
        private static double GetPercentPerSecond(double bytes)
        {
            var lowestSeconds = new TimeSpan(0, 8, 0).TotalSeconds;
            return Math.Min(1024.0 * 1024 * 1024 / (bytes * lowestSeconds), 0.99);//最高速度也显示为99%
        }

        public async Task Run()
        {
            //开始执行打包
            var tcs = new TaskCompletionSource<bool>();
            var thread = new Thread(() =>
            {
                try
                {
                    // The abort raises ThreadAbortException inside the worker, which the catch turns into
                    // deletion and a faulted task, even for a token already cancelled.
                    token.Register(state => ((Thread)state).Abort(), Thread.CurrentThread);
                    (Path.GetDirectoryName(zipPath)).EnsureDirectoryExists();
                    (zipPath).EnsureFileDeleted();
                    //整理出需要压缩的文件列表
                    var allPaths = runtimePaths.Concat(dumpPaths).Concat(logPaths).ToArray();
                    var totalSize = GetFileSize(allPaths);
                    // Each file's weight is its size divided by the total, so a 300 MB dump next
                    // to 100 MB of other files takes 0.75 of the bar.
                    allPaths.ForEach(x => ProgressHelper.RegisterPayload(
                        Path.GetFileName(x),
                        x.GetFileSize() / (double)totalSize));//按照大小占比
                    ProgressHelper.Start();
                    //开始压缩
                    // Each file is committed on its own, so the archive is rewritten per file but
                    // a failure keeps the earlier entries intact.
                    void CompressUpdateZip(string path, string name, ZipFile zipFile)
                    {
                        zipFile.BeginUpdate();
                        zipFile.Add(path, name);
                        zipFile.CommitUpdate();
                    }
                    //压缩文件
                    using (var zipFile = ZipFile.Create(zipPath))
                    {
                        void Pack(IEnumerable<string> paths, string entryDir)
                        {
                            foreach (var file in paths)
                            {
                                var fileName = Path.GetFileName(file);
                                // The file's payload is reset to zero before its progressor
                                // starts. CompleteWorker runs inside the using block, so the file
                                // is marked done before the progressor is disposed.
                                ProgressHelper.CompletePayload(fileName, 0);
                                using (new StopwatchProgressor(ProgressHelper, fileName, GetPercentPerSecond(file.GetFileSize()), 1000, token))
                                {
                                    CompressUpdateZip(file, Path.Combine(entryDir, fileName), zipFile);
                                    ProgressHelper.CompleteWorker(fileName);
                                }
                            }
                        }
                        //打包运行时
                        Pack(runtimePaths, "runtimes");
                        //打包dump文件
                        Pack(dumpPaths, string.Empty);
                        //打包log文件
                        Pack(logPaths, "logs");
                        //打包元数据
                        {
                            //创建临时文件
                            var metaPath = Path.GetTempFileName();
                            (Path.GetDirectoryName(metaPath)).EnsureDirectoryExists();
                            //拉取反馈信息 & 写入内容
                            File.WriteAllText(metaPath, JsonConvert.SerializeObject(dumpInfo, Formatting.Indented));
                            //压缩
                            try
                            {
                                // The serialized DumpInfo omits the JsonIgnore members, so the
                                // entry carries dump names, pids, process names, the mark and the
                                // metadata but no local paths. The temporary file is removed
                                // whether or not adding it succeeds.
                                CompressUpdateZip(metaPath, MetadataEntryName, zipFile);
                            }
                            finally
                            {
                                //清理垃圾
                                (metaPath).EnsureFileDeleted();
                            }
                        }
                        // Success is signalled only after all four groups were added; any
                        // exception before this goes to the catch instead.
                        tcs.TrySetResult(true);
                    }
                }
                catch (Exception e)
                {
                    (zipPath).EnsureFileDeletedSilentlyAsync();
                    // The partial archive is deleted on a pool thread, and a failure to delete it
                    // is ignored, so the awaiting caller always sees the error.
                    tcs.TrySetException(e);
                }
            });
            thread.Start();
            // Awaiting rethrows a worker failure here, in which case Finish is not called.
            await tcs.Task;
            ProgressHelper.Finish();
        }
    }
}
