using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BriviVik.Base.Oss;

namespace DumpSender.Create
{
    class DumpOne
    {
        public DumpOne(string path)
        {
            DumpPath = path;
            DumpName = System.IO.Path.GetFileName(path);
        }

        /// <summary>
        /// Only this constructor fills Pid and PName; dumps built from a path alone keep 0 and
        /// null.
        /// </summary>
        public DumpOne(Process process, string path) : this(path)
        {
            Process = process;
            Pid = process.Id;
            PName = process.ProcessName;
        }

        /// <summary>
        /// The live Process and local path are kept out of the JSON; only id, names and file name
        /// are written.
        /// </summary>
        [JsonIgnore]
        public Process Process { get; }

        public int Pid { get; }

        public string PName { get; }

        [JsonIgnore]
        public string DumpPath { get; }

        public string DumpName { get; }
    }

    class LogOne
    {
        public LogOne(string entry, string filePath)
        {
            Entry = entry;
            FilePath = filePath;
        }

        public string Entry { get; }

        public string FilePath { get; }
    }

    class DumpInfo
    {
        // 指定进程的Dump
        public IEnumerable<DumpOne> Dumps { get; set; }
        /// <summary>
        /// Logs are not serialized with the rest of the info.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<LogOne> Logs { get; set; }

        public string Mark { get; set; }

        public Metadata Metadata { get; set; }
    }
}
