using System;
using System.IO;
using System.Linq;

namespace BelriVia.Core.Common
{
    /// <summary>
    /// 崩溃文件的上传记录：最近一次提示过的崩溃文件，以及用户是否取消了上传。
    /// </summary>
    public class TBDumpConfig
    {
        public string LastDumpFile { get; set; }

        public bool IsCancel { get; set; }
    }

    public static class DumpFileHelper
    {
        /// <summary>
        /// 崩溃文件所在目录（程序目录下的 Dump），记录文件与之同在。
        /// </summary>
        public static readonly string DumpPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dump");

        /// <summary>
        /// 最新的崩溃文件与上次记录的不同时返回 true；config 为（更新为最新文件的）记录，configFile 为其保存位置。
        /// </summary>
        public static bool HaveNewDumpFile(out TBDumpConfig config, out string configFile)
        {
            configFile = Path.Combine(DumpPath, "TBDumpConfig.xml");
            config = (File.Exists(configFile) ? BriviVik.Common.Serializer.XmlDeserializerFromFile<TBDumpConfig>(configFile) : null) ?? new TBDumpConfig();
            var newest = Directory.Exists(DumpPath)
                ? new DirectoryInfo(DumpPath).GetFiles("*.dmp").OrderByDescending(f => f.LastWriteTime).FirstOrDefault()
                : null;
            if (newest == null || string.Equals(newest.FullName, config.LastDumpFile, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            Directory.CreateDirectory(DumpPath);
            config.LastDumpFile = newest.FullName;
            return true;
        }
    }
}
