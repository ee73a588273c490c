/*
 * Packs dump files, runtime files, logs and a JSON copy of the dump description into one zip
 * archive, and also writes that JSON beside it as a separate meta file. The constructor resolves
 * the input paths once, dropping duplicates and files that do not exist. Run then does all the
 * work on a dedicated thread in a fixed order: meta file, progress weights, runtimes, logs, dumps,
 * and lastly the metadata entry. Progress goes through ProgressHelper, with one payload per file
 * weighted by its size. A locked file is retried through a temporary copy; any other failure
 * deletes both outputs and is rethrown to the awaiting caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json;

namespace DumpSender.Create
{
    internal class Packer
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(Program));

        private readonly string zipPath;
        private readonly string metaPath;
        private readonly IEnumerable<string> dumpPaths;
        private readonly IEnumerable<string> runtimePaths;
        private readonly IEnumerable<LogOne> logPaths;
        private readonly DumpInfo dumpInfo;
        private readonly CancellationToken token;

        private const string MetadataEntryName = "metadata";

        public BriviVik.Base.ProgressHelper ProgressHelper { get; }
        public Packer(string zipPath, string metaPath, DumpInfo dumpInfo, CancellationToken token)
        {
            this.zipPath = zipPath;
            this.metaPath = metaPath;
            // dumpPaths must be assigned before GetRuntimes runs, because GetRuntimes reads it to
            // decide whether any runtimes are packed.
            this.dumpPaths = Normalize((dumpInfo.Dumps ?? Enumerable.Empty<DumpOne>()).Select(x => x.DumpPath).ToArray());
            this.runtimePaths = Normalize(GetRuntimes(dumpInfo));
            // Logs do not pass through Normalize: each keeps its own entry name, and its file is
            // not checked for existence here.
            this.logPaths = dumpInfo.Logs ?? Enumerable.Empty<LogOne>();
            this.dumpInfo = dumpInfo;
            this.token = token;
            this.ProgressHelper = new BriviVik.Base.ProgressHelper();
        }

        private IEnumerable<string> GetRuntimes(DumpInfo dumpInfo)
        {
            // If no listed dump file exists, no runtime is packed, even when the metadata lists
            // some.
            if (dumpPaths.IsNullOrEmpty()) return Enumerable.Empty<string>();
            return dumpInfo.Metadata.Runtimes ?? Enumerable.Empty<string>();
        }

        private static IEnumerable<string> Normalize(IEnumerable<string> paths)
        {
            // The HashSet drops exact duplicate strings. ToArray materializes the result, so the
            // existence check runs once, at construction.
            return new HashSet<string>(paths ?? Enumerable.Empty<string>()).Where(x => File.Exists(x)).ToArray();
        }

        public async Task Run()
        {
            // The TaskCompletionSource carries the thread's outcome back to the awaiting caller.
            // An exception set on it is rethrown by the await, so Finish runs only after a
            // successful pack.
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            System.Threading.Thread thread = new Thread(() =>
            {
                try
                {
                    // Registered inside the try, so the abort of a token already cancelled still
                    // reaches the catch.
                    token.Register(state => ((Thread)state).Abort(), Thread.CurrentThread);
                    Path.GetDirectoryName(zipPath).EnsureDirectoryExists();
                    zipPath.EnsureFileDeleted();
                    CreateMetaFile();
                    GenProgress();
                    // Entries land as runtimes/<name>, logs/<entry>, and a bare <name> for dumps,
                    // since Path.Combine with an empty directory returns the name alone. The
                    // metadata entry is added last.
                    using (var zipArchive = System.IO.Compression.ZipFile.Open(zipPath, ZipArchiveMode.Create))
                    {
                        PackAll(runtimePaths, "runtimes", zipArchive);
                        PackAll(logPaths, zipArchive);
                        PackAll(dumpPaths, string.Empty, zipArchive);
                        PackMetadata(zipArchive);
                    }
                    // Only after the archive is disposed is its central directory written and the file closed.
                    tcs.TrySetResult(true);
                }
                catch (Exception ex)
                {
                    // The deletions are started without being awaited, so the exception is handed
                    // on at once.
                    metaPath.EnsureFileDeletedSilentlyAsync();
                    zipPath.EnsureFileDeletedSilentlyAsync();
                    tcs.TrySetException(ex);
                }
            });

            thread.Start();
            await tcs.Task;
            ProgressHelper.Finish();
        }

        private static double GetPercentPerSecond(double bytes)
        {
            double totalSecs = TimeSpan.FromMinutes(1).TotalSeconds;
            // This assumes a gigabyte is packed per minute. A 1 GiB file gives 1073741824 /
            // (1073741824 × 60) ≈ 0.0167 per second. A 10 MiB file gives 102.4 / 60 ≈ 1.7, which
            // is capped at 0.99. A zero-byte file divides by zero to infinity and is also capped.
            return Math.Min(1024 * 1024 * 1024 / (bytes * totalSecs), 0.99);
        }

        private void GenProgress()
        {
            var paths = runtimePaths.Concat(dumpPaths).Concat(logPaths.Select(x => x.FilePath)).Select(x => new { p = x, len = x.GetFileSize() }).ToArray();
            var total = paths.Sum(x => x.len);
            foreach (var item in paths)
            {
                // Each weight is the file's share of the total size; for example, files of 30 and
                // 70 bytes get 0.3 and 0.7. If every file is empty, total is zero and each weight
                // is 0/0 (NaN). Payloads are keyed by file name, the same key that BeginWorker and
                // CompleteWorker use in PackAll.
                ProgressHelper.RegisterPayload(Path.GetFileName(item.p), item.len * 1.0 / total);
            }
            ProgressHelper.Start();
        }

        private void PackAll(IEnumerable<string> paths, string entryDir, ZipArchive zipArchive)
        {
            foreach (var path in paths)
            {
                var filename = Path.GetFileName(path);
                ProgressHelper.BeginWorker(filename);
                // CompleteWorker runs inside the using, so the file is marked complete before its
                // stopwatch progressor is disposed.
                using (new BriviVik.Base.StopwatchProgressor(this.ProgressHelper, filename, GetPercentPerSecond(path.GetFileSize()), token))
                {
                    PackOne(path, Path.Combine(entryDir, filename), zipArchive);
                    ProgressHelper.CompleteWorker(filename);
                }
            }
        }

        private void PackAll(IEnumerable<LogOne> logOnes, ZipArchive zipArchive)
        {
            foreach (var logOne in logOnes)
            {
                var path = logOne.FilePath;
                var filename = Path.GetFileName(path);
                ProgressHelper.BeginWorker(filename);
                using (new BriviVik.Base.StopwatchProgressor(this.ProgressHelper, filename, GetPercentPerSecond(path.GetFileSize()), token))
                {
                    // A log's zip entry comes from its Entry field rather than its file name,
                    // while progress is still keyed by file name.
                    PackOne(path, Path.Combine("logs", logOne.Entry), zipArchive);
                    ProgressHelper.CompleteWorker(filename);
                }
            }
        }

        private void PackMetadata(ZipArchive zipArchive)
        {
            var tempPathOfMetadata = IOExtensions.GetTempFileName();
            Path.GetDirectoryName(tempPathOfMetadata).EnsureDirectoryExists();
            // The metadata entry holds the same indented JSON as the meta file. It is written to a
            // temporary file first because PackOne reads from disk, and the finally removes that
            // file whether or not packing succeeds.
            File.WriteAllText(tempPathOfMetadata, JsonConvert.SerializeObject(this.dumpInfo, Formatting.Indented));
            try
            {
                PackOne(tempPathOfMetadata, MetadataEntryName, zipArchive);
            }
            finally
            {
                tempPathOfMetadata.EnsureFileDeleted();
            }
        }

        private void CreateMetaFile()
        {
            metaPath.EnsureFileDeleted();
            File.WriteAllText(metaPath, JsonConvert.SerializeObject(this.dumpInfo, Formatting.Indented));
        }

        private void PackOne(string path, string name, ZipArchive zipArchive)
        {
            try
            {
                // An IOException with this one HResult, or an UnauthorizedAccessException,
                // switches to FallbackPack. Any other exception propagates and fails the whole
                // run.
                zipArchive.CreateEntryFromFile(path, name);
            }
            catch (IOException e) when (e.HResult == -2147024864)
            {
                FallbackPack(path, name, zipArchive);
            }
            catch (UnauthorizedAccessException)
            {
                FallbackPack(path, name, zipArchive);
            }
        }

        /// <summary>
        /// Copies the file and packs the copy. If either step fails, the error is logged and
        /// swallowed, so the file is left out of the archive and packing goes on.
        /// </summary>
        private void FallbackPack(string path, string name, ZipArchive zipArchive)
        {
            logger.Warn($"文件 {path} 被占用，将采用拷贝至临时文件再压缩策略");
            var tempFile = IOExtensions.GetTempFileName();
            try
            {
                logger.Warn("拷贝至临时文件");
                File.Copy(path, tempFile, true);
                logger.Warn("压缩临时文件中...");
                zipArchive.CreateEntryFromFile(tempFile, name);
                logger.Warn("压缩临时文件成功");
            }
            catch
            {
                logger.Error("拷贝临时文件再压缩策略失败，跳过拷贝该文件");
            }
            finally
            {
                // The temporary copy is removed in every case, including when the copy itself
                // failed.
                tempFile.EnsureFileDeleted();
            }
        }
    }
}
