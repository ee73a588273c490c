namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BriviVik.Common;
    using CyvaNix.Log;
    using ZipFile = ICSharpCode.SharpZipLib.Zip.ZipFile;

    /// <summary>
    /// 从备份包还原：按元数据登记的条目解压回程序目录与数据中心目录
    /// </summary>
    internal class RestoreCopy : BRBase
    {
        private readonly string zipFilePath;
        private readonly string zipFilePwd;

        public RestoreCopy(string zipPath, string zipPwd, CancellationToken token) : base(token)
        {
            zipFilePath = zipPath;
            zipFilePwd = zipPwd;
        }

        public override async Task DoAsync()
        {
            using (var zip = new ZipFile(zipFilePath))
            {
                if (!string.IsNullOrEmpty(zipFilePwd))
                    zip.Password = zipFilePwd;
                var metadata = await zip.GetMetadataAsync(token);
                var userName = SysGlobals.CurrentUser.UserName;
                var entries = (from pd in metadata.PathDescriptionCollections
                               from name in pd.ZipEntryNames
                               let e = zip.GetEntry(name.Replace('\\', '/'))
                               where e != null && e.IsFile
                               select e).ToList();
                var measurer = new RemainMeasurer(this, Math.Max(1, entries.Sum(x => x.Size)));
                foreach (var entry in entries)
                {
                    token.ThrowIfCancellationRequested();
                    var dest = PathConsts.GetBackupSourceFullPath(entry.Name.Replace('/', Path.DirectorySeparatorChar), userName, Root, DcRoot);
                    OnDetailChanged(string.Format(Properties.Resources.DetailFormatString, dest));
                    IOExtensions.EnsureDirectoryExists(Path.GetDirectoryName(dest));
                    zip.TBZip_ExtractToFile(entry, dest, true);
                    measurer.Increase(entry.Size);
                }
                measurer.Complete();
                Logger.Info("还原完成：" + zipFilePath);
            }
        }

        public override string ReadZipFile()
        {
            return zipFilePath;
        }
    }
}
