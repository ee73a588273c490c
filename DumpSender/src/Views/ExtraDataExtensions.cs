/*
 * Turns ExtraData into a DumpInfo holding current metadata, the mark, and recently touched log
 * files found under the given log paths. Each path is either a single file or a directory walked
 * recursively. Every collected file is paired with an entry name built from the path's trailing
 * directory names plus its location below that path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using DumpSender;
using DumpSender.Create;

namespace DumpSender.Views
{
    static class ExtraDataExtensions
    {
        public static DumpInfo Create(this ExtraData extraData)
        {
            var info = new DumpInfo()
            {
                Metadata = MetadataManager.GetMetadata(),
                Logs = GetLogFilePaths(extraData),
                Mark = extraData.Mark
            };
            return info;
        }
        private static IEnumerable<LogOne> GetLogFilePaths(ExtraData extraData)
        {
            // Takes the first two reversed directory names and flips them back into path order
            // before joining them.
            string GetEntry(string path)
            {
                // 选择最后两个目录.
                return Path.Combine(PathEx.GetReverseDirectoryNames(path).Take(2).Reverse().ToArray());
            }
            var paths = extraData.LogPaths;
            if (paths.IsNullOrEmpty()) { return Enumerable.Empty<LogOne>(); }

            try
            {
                // Paths that differ only in letter case count once.
                paths = new HashSet<string>(paths, StringComparer.OrdinalIgnoreCase); // 去重.
                var logs = new List<LogOne>();

                // 取 2~30 天有效时间
                var timeRange = TimeSpan.FromDays(extraData.LogDays.LimitToRange(2.0, 30.0)).Normalize();
                // This is the cutoff instant: a file qualifies if either its creation time or its
                // last write time is at or after it.
                var cmp = DateTime.Now - timeRange;
                bool CheckFileTime(string filePath)
                {
                    var info = new FileInfo(filePath);
                    var creationTime = info.CreationTime;
                    var lastWriteTime = info.LastWriteTime;
                    return info.Exists && (creationTime >= cmp || lastWriteTime >= cmp);
                }

                // 直接/间接 递归算法.
                void AddLogs(List<LogOne> logs, string dir, string groupName)
                {
                    string SetEntry(string fileEntry) => Path.Combine(groupName, Path.GetFileName(fileEntry));
                    // Each file's entry is groupName plus its file name, e.g. group "x\logs" and
                    // f.txt give "x\logs\f.txt". Subdirectories recurse with the extended group,
                    // and their own times are not checked.
                    Directory.EnumerateFiles(dir, "*", SearchOption.TopDirectoryOnly).Where(x => CheckFileTime(x)).ForEach(x => logs.Add(new LogOne(SetEntry(x), x)));
                    Directory.EnumerateDirectories(dir, "*", SearchOption.TopDirectoryOnly).ForEach(x => AddLogs(logs, x, SetEntry(x)));
                }

                foreach (var path in paths)
                {
                    if (File.Exists(path) && CheckFileTime(path))
                    {
                        logs.Add(new LogOne(GetEntry(path), path));
                    }
                    if (Directory.Exists(path))
                    {
                        AddLogs(logs, path, GetEntry(path));
                    }
                }
                return logs;
            }
            catch
            {
                // Any failure discards the logs already gathered and returns none.
                return Enumerable.Empty<LogOne>();
            }
        }
    }
}
