/*
 * Exports the path items of the given groups into one zip archive, together with metadata that
 * records the groups and the entries written for each path. DoAsync opens the archive and walks
 * every item of every group. BackupToZipCore resolves each item's source and sends directories to
 * the recursive DirectoryCopyB and single files to FileCopy. Both ask a shared predicate whether
 * to skip a path, and both credit skipped and copied bytes to the measurer. The zipArchive,
 * measurer and metadata fields are assigned only in DoAsync, so the copy methods depend on it. On
 * any exception the partial zip is deleted and the exception is rethrown.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CyvaNix;
using CyvaNix.Log;
using BriviVik.Modules.Smart.Properties;
using BriviVik.Common;
using System;
using System.Collections.Generic;
using BriviVik.Base;
using Resources = BriviVik.Modules.Smart.Properties.Resources;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    internal class ExportCopy : BackupBase
    {
        private readonly Group[] groups;
        private readonly string zipFilePath;

        private TBZipFile zipArchive;
        private BRBase.RemainMeasurer measurer;
        private BackupMetadata metadata;

        public ExportCopy(Group[] groups, string destRoot, TimeSpan period, CancellationToken token) : base(period, token)
        {
            this.groups = groups;
            this.zipFilePath = GetZipFilePath(destRoot, Resources.ExportFileHeaderString);
        }

        #region 导出日志相关

        /// <summary>
        /// Case-insensitive set of source files already handled by FileCopy. The pass predicate
        /// checks it first, so a file reached through two path items is written only once.
        /// </summary>
        private readonly HashSet<string> exportedFilePaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // 导出 PathItem 下的信息
        private void BackupToZipCore(PathItem pi, Group group)
        {
            token.ThrowIfCancellationRequested();
            // pd gathers the zip entry names written for this item. It is registered in the
            // metadata even when the source turns out to be missing.
            var pd = metadata.AddPathDescription(group, pi);

            var localPath = pi.Path;
            var currentUserName = SysGlobals.CurrentUser.UserName;
            var pass = CreatePathPassPredicate(pi, currentUserName);

            var sourcePath = PathConsts.GetBackupSourceFullPath(localPath, currentUserName, BRBase.Root, BRBase.DcRoot);
            var destRelativePath = PathConsts.GetBackupDestRelativePath(localPath);

            // A source that is neither a directory nor a file produces no entries. A temporary
            // source is deleted only after its copy returns normally.
            if (Directory.Exists(sourcePath))
            {
                token.ThrowIfCancellationRequested();
                DirectoryCopyB(sourcePath, destRelativePath, pd, pass);

                //如果是临时存储的备份路径，需要删除
                if (pi is TempPathItem)
                    sourcePath.EnsureDirectoryDeleted();
            }
            else if (File.Exists(sourcePath))
            {
                token.ThrowIfCancellationRequested();
                FileCopy(sourcePath, destRelativePath, pd, pass);

                //如果是临时存储的备份路径，需要删除
                if (pi is TempPathItem)
                    sourcePath.EnsureFileDeleted();
            }
        }

        // 路径过滤
        private Predicate<string> CreatePathPassPredicate(PathItem pi, string userName)
        {
            // Returns true to skip a path. The checks run in order (already exported, outside the
            // list, failing the time rule), and the first match logs its reason and wins.
            return s =>
            {
                // 1. 已处理过的文件不再处理
                if (this.exportedFilePaths.Contains(s))
                {
                    Logger.Info($"日志导出：文件 {s}，已导出，过滤");
                    return true;
                }

                // 2.1 黑名单过滤
                if (IsIllegalPathPass(pi, userName, s))
                {
                    Logger.Info($"日志导出：文件 {s}，清单外路径，过滤");
                    return true;
                }

                // 2.2 时间上要求的过滤
                if (DoFileTimePass(pi, s, out var t))
                {
                    Logger.Info($"日志导出：文件 {s}，不满足时间要求，创建时间{t.Create.ToString()} 写入时间{t.Write.ToString()} 比较时间{t.Compare.ToString()}，过滤");
                    return true;
                }
                return false;
            };
        }

        private void DirectoryCopyB(string sourceDir, string zipRelativeDestDir, BackupMetadata.PathDescriptionCollection pd, Predicate<string> predicatePass)
        {
            this.token.ThrowIfCancellationRequested();

            // 1. sourceDir 本身是否满足要求，这里过滤包括黑名单和文件创建修改时间两方面的检查
            if (predicatePass(sourceDir))
            {
                Logger.Info($"跳过导出目录：{sourceDir}");
                // A skipped directory still credits its whole size to the measurer, so progress
                // keeps pace with the total estimated up front.
                measurer.Increase(sourceDir.GetDirectorySize());
                return;
            }

            var di = new DirectoryInfo(sourceDir);

            // 2. sourceDir 当前目录下的文件
            var files = di.GetFiles();
            // Files are written before subdirectories. Entry names are built by Path.Combine on
            // the relative destination, e.g. destination "Logs" and file "a.txt" give
            // "Logs\a.txt".
            foreach (var fi in files)
            {
                this.token.ThrowIfCancellationRequested();
                FileCopy(fi.FullName, Path.Combine(zipRelativeDestDir, fi.Name), pd, predicatePass);
            }

            // 3. sourceDir 子目录
            var subDirs = di.GetDirectories();
            foreach (var subDi in subDirs)
            {
                this.token.ThrowIfCancellationRequested();
                DirectoryCopyB(subDi.FullName, Path.Combine(zipRelativeDestDir, subDi.Name), pd, predicatePass);
            }

            // The emptiness test counts every file and subdirectory found, not only those that
            // were exported. A directory whose contents were all filtered out therefore gets no
            // entry of its own.
            this.token.ThrowIfCancellationRequested();
            // 4. 源目录内没有文件，没有子目录，说明源目录为空
            if (files.Length == 0 && subDirs.Length == 0)
                zipArchive.CreateEntry(zipRelativeDestDir + '\\');
        }

        private void FileCopy(string s, string d, BackupMetadata.PathDescriptionCollection pd, Predicate<string> predicatePass)
        {
            token.ThrowIfCancellationRequested();

            // The size is read before filtering, so skipped and copied files advance progress
            // alike.
            var length = s.GetFileSize();

            if (predicatePass(s))
            {
                measurer.Increase(length);
                return;
            }

            // Only an IOException with the sharing-violation HResult falls back to copying the
            // locked file to a temp file and zipping that copy. Other exceptions propagate.
            try
            {
                this.OnDetailChanged(string.Format(Resources.DetailFormatString, s));
                zipArchive.TBZip_CreateEntryFromFile(s, d, true);
            }
            catch (IOException ex) when (ex.HResult == unchecked((int)0x80070020))
            {
                //当文件被锁定时，开始拷贝备份
                Logger.Warn(string.Format(Resources.ExportFileLockFormatString, s));
                // The temp copy is deleted in the finally block whether or not writing it into the
                // zip succeeds.
                var tempFile = IOExtensions.GetTempFileName();
                try
                {
                    try
                    {
                        Logger.Warn(Resources.ExportFileLockWriteTempString);
                        File.Copy(s, tempFile, true);

                        Logger.Warn(Resources.ExportFileLockWriteZipString);
                        zipArchive.TBZip_CreateEntryFromFile(tempFile, d, false);

                        Logger.Warn(Resources.ExportFileLockWriteSucceedString);
                    }
                    catch
                    {
                        // A failed fallback is reported and rethrown, which aborts the whole
                        // export in DoAsync.
                        var message = string.Format(Resources.ExportFileLockFailFormatString, s);
                        OnStatusChanged(message);
                        Logger.Error(message);
                        throw;
                    }
                }
                finally
                {
                    tempFile.EnsureFileDeleted();
                }
            }
            finally
            {
                // This runs even when the copy threw. Progress, the pd entry and the exported set
                // are therefore updated before the exception leaves the method.
                measurer.Increase(length);
                pd.AddEntry(d);
                this.exportedFilePaths.Add(s);
            }
        }

        #endregion

        public override async Task DoAsync()
        {
            try
            {
                // The measurer's total comes from GetGroupBackupSize over all groups, and every
                // FileCopy or skipped directory adds to its count.
                measurer = new BRBase.RemainMeasurer(this, GetGroupBackupSize(groups));
                metadata = BackupMetadataExtensions.Create();
                metadata.Groups = groups;

                // The using block disposes the archive after the metadata is written, and also
                // before the catch block deletes the file.
                using (zipArchive = new TBZipFile(zipFilePath, string.Empty))
                {
                    foreach (var group in groups)
                    {
                        token.ThrowIfCancellationRequested();

                        foreach (var pi in group.Items)
                        {
                            token.ThrowIfCancellationRequested();

                            OnStatusChanged(string.Format(Resources.ExportingFormat2String, group.Description, pi.Description));
                            BackupToZipCore(pi, group);
                        }
                    }

                    OnStatusChanged(Resources.WritingMetadataString);
                    // Metadata is written after every item, so it holds the complete entry list
                    // gathered in each pd.
                    await BackupMetadataExtensions.WriteAsync(zipArchive, metadata, token);
                    OnStatusChanged(string.Format(Resources.ExportSucceedFormatString, zipFilePath));
                    // Complete is reached only on success. Cancellation or errors skip it.
                    measurer.Complete();
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"{nameof(ExportCopy)}.{nameof(DoAsync)} 过程中发生致命错误！", ex);
                // OperationCanceledException is caught here too, so a cancelled export also leaves
                // no zip behind.
                zipFilePath.EnsureFileDeleted();
                throw;
            }
            finally
            {
                // The collection runs on both success and failure.
                GC.Collect();
            }
        }
    }
}
