/*
 * Shared helpers for operations that walk the path items of groups: size estimation for progress,
 * zip file naming, filter checks and age checks. Source paths are resolved from a PathItem path,
 * the current user name and the two BRBase roots. The age check compares the creation and write
 * times of a file against a threshold built from the constructor's period and the item's own
 * lifetime.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.Threading;
    using System.Linq;
    using System.Collections.Generic;
    using System.IO;
    using BriviVik.Common;
    using BriviVik.Modules.Services.Common;
    using ZenleTec.Modules.Interfaces;

    /// <summary>
    /// 备份基础类
    /// </summary>
    public abstract class BackupBase : BRBase
    {
        private static readonly HashSet<string> EmptyHash = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        #region Fields
        protected readonly DateTime minFileTime;
        #endregion
        #region

        public BackupBase(CancellationToken token) : base(token)
        {
            // Nothing can be earlier than DateTime.MinValue, so DoFileTimePass rejects every file
            // unless the item sets its own lifetime.
            this.minFileTime = DateTime.MinValue;
        }
        public BackupBase(TimeSpan passPeriod, CancellationToken token) : base(token)
        {
            // Example: a 30-day period lets files pass whose creation and last write are both more
            // than 30 days before construction.
            this.minFileTime = DateTime.Now - passPeriod;
        }

        protected static long GetPathItemSize(PathItem pi)
        {
            var originPath = pi.Path;
            
            string userName = SysGlobals.CurrentUser.UserName;

            var srcPath = PathConsts.GetBackupSourceFullPath(originPath, userName, BRBase.Root, BRBase.DcRoot);

            if (Directory.Exists(srcPath))
            {
                if (pi.HasFileSearchPolicy)
                {
                    if (pi.FileSearchPolicy is IFileEnumOncePolicy search)
                    {
                        // Only an IFileEnumOncePolicy narrows the total to the files it
                        // enumerates; any other policy falls back to the whole directory size.
                        return search.GetFilesInDirectory(srcPath).Sum(x => x.GetFileSize());
                    }
                }
                return srcPath.GetDirectorySize();
            }

            if (File.Exists(srcPath))
            {
                return srcPath.GetFileSize();
            }

            // Paths that are neither a directory nor a file count as zero bytes.
            return 0;
        }

        protected static long GetGroupBackupSize(IEnumerable<Group> groups)
        {
            return groups.SelectMany(x => x.Items).Sum(x => GetPathItemSize(x));
        }

        protected static string GetZipFilePath(string destRoot, string nameKey)
        {
            // The name is platform type, nameKey and version, then a hyphen and the local time to
            // the second, so two calls within the same second give the same path.
            return Path.Combine(destRoot, ($"{ImageConsts.BrokerInfo.GetPlatformType()}{nameKey}{ImageConsts.BrokerInfo.GetVersion()}-{DateTime.Now:yyyyMMddHHmmss}.zip"));
        }

        /// <summary>
        /// 判断是否满足构件过滤条件
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="userName"></param>
        /// <param name="path"></param>
        /// <returns>
        ///  True：满足
        ///  False：不满足
        /// </returns>
        protected static bool IsIllegalPathPass(PathItem pi, string userName, string path)
        {
            //拿到原始路径
            var srcPath = PathConsts.GetBackupSourceFullPath(pi.Path, userName, BRBase.Root, BRBase.DcRoot).TrimEndDirectorySeperator();
            //默认哪些可以通过
            if (!pi.HasFileSearchPolicy)
            {
                // Items without a search policy are never caught by this check.
                return false;
            }
            var tbFilter = pi.FileSearchPolicy;
            // True only when a policy exists and IsMatch rejects the path against the item's
            // resolved source root.
            return tbFilter != null && !tbFilter.IsMatch(srcPath, path);
        }

        /// <summary>
        /// Carries back to the caller the times DoFileTimePass looked at, with the threshold used
        /// in Compare.
        /// </summary>
        protected internal struct Times
        {
            public DateTime Create;
            public DateTime Write;
            public DateTime Compare;
        }

        protected virtual bool DoFileTimePass(PathItem host, string filePath,out Times times)
        {
            DateTime GetMinFileTime()
            {
                //如果本Item特殊设置，那么返回特殊设置的时间
                if (host.LifeTime != PathItem.DefaultLifeTime)
                {
                    // The item's own lifetime, counted back from now, is combined with minFileTime
                    // through MaxByDate.
                    return TimeExtensions.MaxByDate(DateTime.Now - host.LifeTime.Normalize(), this.minFileTime);
                }
                return this.minFileTime;
            }
            var minTime = GetMinFileTime();
            times = new Times(){Compare = minTime};
            var fileInfo = new FileInfo(filePath);
            var createTime = fileInfo.CreationTime;
            var writeTime = fileInfo.LastWriteTime;

            times.Create = createTime;
            times.Write = writeTime;

            // The Exists check matters because FileInfo reports an early default time for a
            // missing file, which would otherwise look old enough; creation and write time must
            // both precede the threshold.
            return fileInfo.Exists && createTime<minTime && writeTime<minTime;
        }
        #endregion
    }
}
