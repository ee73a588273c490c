using DumpSender.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace DumpSender.Create
{
    static class MetadataManager
    {
        public const string DumpZipExt = ".dmp.zip";

        /// <summary>
        /// One metadata file under the process root is shared by every run, so values persist
        /// between calls.
        /// </summary>
        static readonly string MetadataPath = Path.Combine(ProcessExtensions.Root, "dump-metadata");

        public static Metadata GetMetadata()
        {
            // A missing or unreadable file gives an empty Metadata; an unreadable one is deleted
            // first.
            if (!File.Exists(MetadataPath))
            {
                return new Metadata();
            }

            try
            {
                return JsonConvert.DeserializeObject<Metadata>(File.ReadAllText(MetadataPath));
            }
            catch
            {
                MetadataPath.EnsureFileDeleted();
                return new Metadata();
            }
        }

        public static void SaveMetadata(Metadata metadata)
        {
            var json = JsonConvert.SerializeObject(metadata, Formatting.Indented);
            File.WriteAllText(MetadataPath, json);
        }

        /// <summary>
        /// Merges only non-blank argument values into the stored metadata, so earlier values stay
        /// when a flag is omitted.
        /// </summary>
        public static async Task Refresh(ProgramArgSetting setting)
        {
            Metadata metadata;
            bool changed;

            #region local function
            void sv(string value, Action<string> action)
            {
                if (string.IsNullOrWhiteSpace(value)) return;
                action?.Invoke(value);
                changed = true;
            }

            void svs<T>(IEnumerable<T> value, Action<IEnumerable<T>> action)
            {
                if (value.IsNullOrEmpty()) return;
                action?.Invoke(value);
                changed = true;
            }

            void RefreshIps()
            {
                metadata.Ips = GetCurrentIps();
                changed = true;
            }
            #endregion

            // Runs on every refresh, so a run without a valid -sc resets the token to the built-in
            // one.
            AccessTokens.SetAccessToken(setting.AccessTokenSetting);
            metadata = GetMetadata();
            changed = false;
            sv(setting.User, x => metadata.LoginUser = x);
            sv(setting.Version, x => metadata.SoftwareVersion = x);
            sv(setting.Platform, x => metadata.Platform = x);

            // IPs are re-read every time, so changed is always true and the file is always
            // rewritten.
            RefreshIps();

            var manual = setting.ArgManualSetting;
            if (manual != null)
            {
                // The HashSet drops runtime files shared by both processes; one runtime directory
                // for both gives each path once.
                var hash = new HashSet<string>();

                var r1 = await CollectRuntimesAsync(manual.Main);
                var r2 = await CollectRuntimesAsync(manual.Second);
                (r1.Concat(r2)).ForEach(x => hash.Add(x));

                svs(hash, x => metadata.Runtimes = x);
            }

            var logs = setting.Log;
            if (logs != null)
            {
                sv(logs.Main, x => metadata.MainLogPath = x);
                sv(logs.Dc, x => metadata.DcLogPath = x);
                sv(logs.Cloud, x => metadata.CloudLogPath = x);
            }

            if (changed) SaveMetadata(metadata);
        }

        internal static async Task<IEnumerable<string>> CollectRuntimesAsync(string procKey)
        {
            // A blank key or a process that cannot be found gives no runtimes instead of an error.
            if (string.IsNullOrWhiteSpace(procKey) || !ProcessExtensions.TryLookupProcess(procKey, out var proc)) return Enumerable.Empty<string>();
            var runtimeSniffer = new NfxRuntimeSniffer(proc);

            return await runtimeSniffer.GetAsync();
        }

        static string GetCurrentMac()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(x => x.GetPhysicalAddress().ToString())
                .FirstOrDefault();
        }

        static string[] GetCurrentIps()
        {
            return Dns.GetHostEntry(Dns.GetHostName()).AddressList.Select(x => x.ToString()).ToArray();
        }

        public static string GetNewDumpZipName(this Metadata metadata)
        {
            //{JC-V2.14.4.4}-{2021-0104-1107}-{姓名}

            string versionPrefix = string.IsNullOrWhiteSpace(metadata.SoftwareVersion) || metadata.SoftwareVersion.StartsWith("v", StringComparison.OrdinalIgnoreCase) ? string.Empty : "V";

            return $"{metadata.Platform}{versionPrefix}{metadata.SoftwareVersion}-{TimeExtensions.GetSuperTimeStamp()}-{metadata.LoginUser}{DumpZipExt}";
        }

        public static string GetNewDumpName(this Metadata metadata, Process proc)
        {
            //{JC-V2.14.4.4}-{2021-0104-1107}-{姓名}

            string versionPrefix = string.IsNullOrWhiteSpace(metadata.SoftwareVersion) || metadata.SoftwareVersion.StartsWith("v", StringComparison.OrdinalIgnoreCase) ? string.Empty : "v";

            return $"{proc.ProcessName}{versionPrefix}{metadata.SoftwareVersion}-{TimeExtensions.GetSuperTimeStamp()}-{metadata.LoginUser}.dmp";
        }
    }
}
