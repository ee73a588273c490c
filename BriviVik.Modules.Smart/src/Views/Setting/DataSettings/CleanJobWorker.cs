/*
 * Deletes files under each group item's backup source path for the current user, reporting status,
 * per-file detail and progress through BackupBase. DoAsync walks groups and items in order on a
 * worker thread. CleanCore resolves each path and then either deletes every file a
 * once-enumeration policy lists, or walks a directory or single file through a predicate that
 * skips already-handled, illegal or too-recent paths. Every file's size feeds one shared
 * RemainMeasurer.
 */
using DevExpress.Mvvm;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    internal class CleanJobWorker : BackupBase
    {
        /// <summary>
        /// The HRESULT for a sharing violation, matched so a file locked by another process is
        /// logged and skipped instead of ending the run.
        /// </summary>
        private const int HResultSharingViolation = unchecked((int)0x80070020);

        private readonly Group[] groups;

        private BRBase.RemainMeasurer measurer;

        // 本次轮询中清理的文件路径。
        private readonly HashSet<string> removedFilePaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public CleanJobWorker(Group[] groups, TimeSpan period, CancellationToken token) : base(period, token)
        {
            this.groups = groups;
        }

        private void CleanCore(PathItem pi, Group group)
        {
            token.ThrowIfCancellationRequested();

            string userName = SysGlobals.CurrentUser.UserName;
            string backupSourceFullPath = PathConsts.GetBackupSourceFullPath(pi.Path, userName, BRBase.Root, BRBase.DcRoot);

            // A once-enumeration policy bypasses the predicate, so its files are deleted
            // regardless of age, illegal-path checks or earlier removal.
            if (pi.HasFileSearchPolicy && pi.FileSearchPolicy is IFileEnumOncePolicy oncePolicy)
            {
                token.ThrowIfCancellationRequested();

                CleanFiles(oncePolicy.GetFilesInDirectory(backupSourceFullPath));
                return;
            }

            Predicate<string> predicatePass = CreatePathPassPredicate(pi, userName);

            if (Directory.Exists(backupSourceFullPath))
            {
                token.ThrowIfCancellationRequested();
                CleanDirectory(backupSourceFullPath, predicatePass);
                return;
            }

            if (File.Exists(backupSourceFullPath))
            {
                token.ThrowIfCancellationRequested();
                RemoveFile(backupSourceFullPath, predicatePass);
                return;
            }
        }

        protected override bool DoFileTimePass(PathItem host, string filePath, out Times times)
        {
            // With the default lifetime the cutoff is the base minFileTime; otherwise it is
            // MaxByDate of now minus the normalized lifetime and minFileTime.
            DateTime GetMinFileTime()
            {
                if (host.LifeTime == PathItem.DefaultLifeTime)
                {
                    return minFileTime;
                }

                return TimeExtensions.MaxByDate(DateTime.Now - host.LifeTime.Normalize(), minFileTime);
            }

            DateTime modifiedMinTime = GetMinFileTime();

            times = new Times() { Compare = modifiedMinTime };

            var fileInfo = new FileInfo(filePath);
            // writeTime holds the creation time and createTime the last write time, so
            // Times.Create and Times.Write still receive the matching values.
            DateTime writeTime = fileInfo.CreationTime;
            DateTime createTime = fileInfo.LastWriteTime;
            times.Create = writeTime;
            times.Write = createTime;

            // A file is kept when either time is at or after the cutoff. With a cutoff of 10:00, a
            // file created at 09:00 but written at 11:00 passes and is not deleted. A missing path
            // returns false.
            return fileInfo.Exists && (writeTime >= modifiedMinTime || createTime >= modifiedMinTime);
        }

        private Predicate<string> CreatePathPassPredicate(PathItem pi, string userName)
        {
            // 过滤已删除的文件。
            // 过滤创建时间、修改时间大于等于 minFileTime 的文件。
            return (string s) =>
            {
                // Matched case-insensitively, so a path revisited, even in a different casing, is
                // skipped.
                if (removedFilePaths.Contains(s))
                {
                    CyvaNix.Log.Logger.Info($"日志清理：文件 {s}，已清理，过滤");
                    return true;
                }

                if (IsIllegalPathPass(pi, userName, s))
                {
                    return true;
                }

                if (DoFileTimePass(pi, s, out Times nowTimes))
                {
                    CyvaNix.Log.Logger.Info($"日志清理：文件 {s}，不满足时间要求，创建时间{nowTimes.Create.ToString()} 写入时间{nowTimes.Write.ToString()} 比较时间{nowTimes.Compare.ToString()}，过滤");
                    return true;
                }

                return false;
            };
        }

        private void CleanDirectory(string sourceDir, Predicate<string> predicatePass)
        {
            // FileInfo.Exists is false for a directory, so the time test never skips one. A
            // directory is skipped whole, with its size counted, only when it is in
            // removedFilePaths or IsIllegalPathPass accepts it.
            token.ThrowIfCancellationRequested();

            // 目录不会创建时间过晚，目录时间也不重要
            if (predicatePass(sourceDir))
            {
                measurer.Increase(sourceDir.GetDirectorySize());

                return;
            }

            // Only files are deleted; subdirectories are recursed into and left in place even when
            // emptied.
            var di = new DirectoryInfo(sourceDir);

            foreach (FileInfo fi in di.GetFiles())
            {
                token.ThrowIfCancellationRequested();
                RemoveFile(fi.FullName, predicatePass);
            }

            foreach (DirectoryInfo diTmp in di.GetDirectories())
            {
                token.ThrowIfCancellationRequested();
                CleanDirectory(diTmp.FullName, predicatePass);
            }
        }

        private void CleanFiles(IEnumerable<string> files)
        {
            token.ThrowIfCancellationRequested();
            
            foreach(string f in files)
            {
                token.ThrowIfCancellationRequested();
                RemoveFile(f, (string _) => false);
            }
        }

        private void RemoveFile(string s, Predicate<string> predicatePass)
        {
            token.ThrowIfCancellationRequested();
            // Read before deletion, since it can't be read afterwards; the size counts as progress
            // whether the file is skipped or deleted.
            long fileSize = s.GetFileSize();
            if (predicatePass(s))
            {
                measurer.Increase(fileSize);

                return;
            }

            // Only sharing violations are caught; any other exception propagates after the finally
            // block and ends the run.
            try
            {
                OnDetailChanged("正在清理 " + s);
                s.EnsureFileDeleted();
                CyvaNix.Log.Logger.Info("清理文件 " + s + " 成功");
            }
            catch (IOException ex) when (ex.HResult == HResultSharingViolation)
            {
                CyvaNix.Log.Logger.Warn($"文件 {s} 被占用，无法清理");
            }
            finally
            {
                // Runs even when the file was locked or deletion threw. A locked file therefore
                // still counts as progress and is marked removed, so later visits in this worker
                // skip it.
                measurer.Increase(fileSize);
                removedFilePaths.Add(s);
            }
        }

        public override Task DoAsync()
        {
            return Task.Run(() =>
            {
                measurer = new BRBase.RemainMeasurer(this, GetGroupBackupSize(groups));

                foreach (var g in groups)
                {
                    token.ThrowIfCancellationRequested();

                    foreach (var i in g.Items)
                    {
                        token.ThrowIfCancellationRequested();

                        OnStatusChanged("正在清理 " + g.Description + " - " + i.Description);

                        CleanCore(i, g);
                    }
                }

                // Reached only without cancellation or a propagated exception; either one ends the
                // task before this final status and measurer.Complete.
                OnStatusChanged("清理结束");
                measurer.Complete();
            });
        }
    }
}
