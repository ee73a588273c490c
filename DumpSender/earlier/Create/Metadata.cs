/*
 * Feedback record stored as JSON: format version defaulting to v0.1, software version, platform,
 * contact fields, IP addresses, login user and the runtime file paths gathered from target
 * processes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace DumpSender.Create
{
    /// <summary>
    /// 反馈信息
    /// </summary>
    class Metadata
    {
        public string MetadataVersion { get; set; } = "v0.1";
        public string SoftwareVersion { get; set; }
        public string Platform { get; set; }
        public string Phone { get; set; }
        public string QQ { get; set; }
        public string WeChat { get; set; }
        public string Email { get; set; }
        public string[] Ips { get; set; }
        public string LoginUser { get; set; }
        public IEnumerable<string> Runtimes { get; set; }
    }
}
