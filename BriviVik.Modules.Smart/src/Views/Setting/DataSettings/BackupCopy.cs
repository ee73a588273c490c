/*
 * Writes the path items of the given groups into one zip archive opened with the given password,
 * then adds a JSON metadata entry describing what was stored. DoAsync drives the run: it creates
 * the progress measurer and the metadata and opens the archive. It then calls BackupToZipCore for
 * each path item, which resolves the source and hands a directory to DirectoryCopyB or a file to
 * FileCopy. Both use a per-item predicate that returns true for paths to skip, and skipped content
 * still advances the measurer. FileCopy records each entry name in the item's
 * PathDescriptionCollection, which ends up in the metadata, and any failure deletes the partial
 * archive.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Common;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Log;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings {
    /// <summary>
    /// 备份
    /// </summary>
    class BackupCopy : BackupBase {
        readonly Group[] groups;
        readonly String zipFilePath;
        readonly String zipFilePwd;
        /// <summary>
        /// Open only inside DoAsync's using block; DirectoryCopyB and FileCopy write to it, so they
        /// must only run from within that block.
        /// </summary>
        TBZipFile zipArchive;
        /// <summary>
        /// Created in DoAsync from GetGroupBackupSize(groups); every copied or skipped size is
        /// added to it.
        /// </summary>
        BRBase.RemainMeasurer measurer;

        /// <summary>
        /// Created before any copying, filled while items are processed, and written into the
        /// archive last.
        /// </summary>
        BackupMetadata metadata;

        /// <summary>
        /// usedoncloud only changes the marker passed to GetZipFilePath: the literal "-backup-"
        /// instead of the resource string.
        /// </summary>
        public BackupCopy(Group[] groups, String destRoot, String destPwd, CancellationToken token, bool usedoncloud)
            : base(token) {
            this.groups = groups;
            if (usedoncloud)
                zipFilePath = GetZipFilePath(destRoot, "-backup-");  
            else
                zipFilePath = GetZipFilePath(destRoot, Properties.Resources.ZipFileHeadString);
            zipFilePwd = destPwd;
        }

        /// <summary>
        /// The PathDescriptionCollection is registered before the source is checked, so an item
        /// whose source is missing still appears in the metadata with no entry names; a source that
        /// is neither a directory nor a file is silently skipped.
        /// </summary>
        void BackupToZipCore(PathItem pi, Group group) {
            token.ThrowIfCancellationRequested();

            var pd = this.metadata.AddPathDescription(group, pi);

            var sourcePath = pi.Path;
            var userName = SysGlobals.CurrentUser.UserName;

            // Built once per item and reused for every file and subdirectory below it, so each
            // path is judged by this item's own rules.
            Predicate<String> predicatePass = CreatePathPassPredicate(pi, userName);

            var sourceFullPath = PathConsts.GetBackupSourceFullPath(sourcePath, userName, BRBase.Root, BRBase.DcRoot);
            var destRelativePath = PathConsts.GetBackupDestRelativePath(sourcePath);

            if (Directory.Exists(sourceFullPath)) {
                token.ThrowIfCancellationRequested();
                DirectoryCopyB(sourceFullPath, destRelativePath, pd, predicatePass);
                return;
            }

            if (File.Exists(sourceFullPath)) {
                token.ThrowIfCancellationRequested();
                FileCopy(sourceFullPath, destRelativePath, pd, predicatePass);
                return;
            }
        }
        /// <summary>
        /// The returned predicate means "filter out": true when the path falls outside the item's
        /// allowed paths or fails its time check, false when it should be backed up; the time check
        /// runs only after the path check passes.
        /// </summary>
        Predicate<String> CreatePathPassPredicate(PathItem pi, string userName) {
            return delegate (String s) {
                //不满足自身配置的目录条件
                if (IsIllegalPathPass(pi, userName, s)) {
                    Logger.Info("日志导出：文件 " + s + "，清单外路径，过滤");
                    return true;
                }

                Times emptyTime;
                if (DoFileTimePass(pi, s, out emptyTime)) {
                    Logger.Info("日志导出：文件 " + s
                        + "，不满足时间要求，创建时间" + emptyTime.Create + " 写入时间" + emptyTime.Write + " 比较时间" + emptyTime.Compare
                        + "，过滤");
                    return true;
                }

                return false;
            };
        }

        /// <summary>
        /// 内部调用，备份目录，容错，失败被调用者处理
        /// </summary>
        void DirectoryCopyB(String sourceDir, String zipRelativeDestDir, BackupMetadata.PathDescriptionCollection pd, Predicate<String> predicatePass) {
            var token = this.token;
            token.ThrowIfCancellationRequested();

            if (predicatePass(sourceDir)) {
                Logger.Info("跳过备份目录：" + sourceDir);
                measurer.Increase(IOExtensions.GetDirectorySize(sourceDir));
                return;
            }

            var di = new DirectoryInfo(sourceDir);

            var files = di.GetFiles();
            foreach (var fi in files) {
                token = this.token;
                token.ThrowIfCancellationRequested();

                FileCopy(fi.FullName, Path.Combine(zipRelativeDestDir, fi.Name), pd, predicatePass);
            }

            var dirs = di.GetDirectories();
            foreach (var p in dirs) {
                token = this.token;
                token.ThrowIfCancellationRequested();
                DirectoryCopyB(p.FullName, Path.Combine(zipRelativeDestDir, p.Name), pd, predicatePass);
            }

            token = this.token;
            token.ThrowIfCancellationRequested();

            //空目录保存入口
            if (files.Length == 0 && dirs.Length == 0) {
                zipArchive.CreateEntry(zipRelativeDestDir + "\\");
            }

        }
        /// <summary>
        /// 内部调用，拷贝文件，容错， 失败被调用者处理
        /// </summary>
        void FileCopy(String s, String d, BackupMetadata.PathDescriptionCollection pd, Predicate<String> predicatePass) {
            token.ThrowIfCancellationRequested();

            var size = IOExtensions.GetFileSize(s);

            if (predicatePass(s)) {
                Logger.Info("跳过备份文件：" + s);
                measurer.Increase(size);
                return;
            }

            try {
                OnDetailChanged(String.Format(Properties.Resources.DetailFormatString, s));

                //压缩文件
                zipArchive.TBZip_CreateEntryFromFile(s, d, true);
            }catch(IOException ex) when(ex.HResult== -2147024864) {
                Logger.Warn(String.Format(Properties.Resources.BackupFileLockFormatString, s));
                //^解决文件被锁定造成复制失败的问题^ 新增：如果文件被录取软件锁定，那么先强制复制到临时文件夹，然后使用此文件复制压缩
                var tempFile = IOExtensions.GetTempFileName();
                try {
                    Logger.Warn(Properties.Resources.BackupFileLockWriteTempString);
                    File.Copy(s, tempFile, true);

                    Logger.Warn(Properties.Resources.BackupFileLockWriteZipString);
                    zipArchive.TBZip_CreateEntryFromFile(tempFile, d, false);
                    Logger.Warn(Properties.Resources.BackupFileLockWriteSucceedString);
                }catch {
                    String msg = String.Format(Properties.Resources.BackupFileLockFailFormatString, s);
                    OnStatusChanged(msg);
                    Logger.Error(msg);
                    throw;
                }finally {
                    IOExtensions.EnsureFileDeleted(tempFile);
                }
            }finally {
                measurer.Increase(size);
                pd.AddEntry(d);
            }
        }

        /// <summary>
        /// 做一次完成的操作过程
        /// </summary>
        public async override Task DoAsync() {
            try {
                measurer = new BRBase.RemainMeasurer(this, GetGroupBackupSize(groups));

                //元数据初始化
                metadata = BackupMetadataExtensions.Create();
                metadata.Groups = groups;

                using (zipArchive = new TBZipFile(zipFilePath, zipFilePwd)) {
                    foreach (var group in groups) {
                        token.ThrowIfCancellationRequested();
                        {
                            //找符合此目录的所有目录，打包进zip
                            foreach (var one in group.Items) {
                                token.ThrowIfCancellationRequested();
                                var subDesc = String.Format(Properties.Resources.BackupingFormat2String, group.Description, one.Description);
                                OnStatusChanged(subDesc);

                                BackupToZipCore(one, group);
                            }
                        }
                    }

                    //写入元数据
                    OnStatusChanged(Properties.Resources.WritingMetadataString);
                    // Written after all items so it holds every entry name recorded by FileCopy,
                    // and inside the using block while the archive is still open.
                    await zipArchive.WriteAsync(metadata, token);

                    OnStatusChanged(String.Format(Properties.Resources.BackupSucceedFormatString, zipFilePath));
                    measurer.Complete();
                }
            } catch (Exception e) {
                Logger.Error("BackupCopy.DoAsync 发生异常:", e);
                //创建过程如果终止，直接删除不完整的压缩包
                IOExtensions.EnsureFileDeleted(zipFilePath);
                throw;
            }
        }

        /// <summary>
        /// 本操作只是目标Action抽象的一个子类，读私有字段
        /// </summary>
        /// <returns></returns>
        public override String ReadZipFile() {
            return zipFilePath;
        }
    }
}
