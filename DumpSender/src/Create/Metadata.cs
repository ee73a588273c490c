using System.Collections.Generic;

namespace DumpSender.Create
{
    class Metadata
    {
        /// <summary>
        /// Written into every saved metadata file so older files can be told apart.
        /// </summary>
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

        public string MainLogPath { get; set; }

        public string DcLogPath { get; set; }

        public string CloudLogPath { get; set; }
    }
}
