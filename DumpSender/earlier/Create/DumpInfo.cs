/*
 * Describes dumps for packing. Each DumpOne records a dump file path and name, plus the process id
 * and name when built from a Process. DumpInfo groups these with log paths, a user mark and
 * metadata. JsonIgnore keeps the process handle, dump path and logs out of the serialized form.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace DumpSender.Create
{
    /// <summary>
    /// 单次Dump文件
    /// </summary>
    class DumpOne
    {
        /// <summary>
        /// 进程引用
        /// </summary>
        [JsonIgnore]
        public Process Process { get; }
        /// <summary>
        /// 进程PID
        /// </summary>
        public int Pid { get; }
        /// <summary>
        /// 进程名
        /// </summary>
        public string PName { get; }
        /// <summary>
        /// Dump文件路径
        /// </summary>
        [JsonIgnore]
        public string DumpPath { get; }
        /// <summary>
        /// Dump文件名
        /// </summary>
        public string DumpName { get; }
        public DumpOne(string path)
        {
            DumpPath = path;
            DumpName = Path.GetFileName(path);
        }
        /// <summary>
        /// When built from a path alone, Pid stays 0 and PName null.
        /// </summary>
        public DumpOne(Process process, string path) : this(path)
        {
            Process = process;
            Pid = process.Id;
            PName = process.ProcessName;
        }
    }

    /// <summary>
    /// 单个应用的Dump文件
    /// </summary>
    class DumpInfo
    {
        public IEnumerable<DumpOne> Dumps { get; set; }
        [JsonIgnore]
        public IEnumerable<string> Logs { get; set; }
        /// <summary>
        /// 用户上传的标记
        /// </summary>
        public string Mark { get; set; }
        //反馈信息
        public Metadata Metadata { get; set; }
    }
}
