/*
 * Keeps feedback metadata in a JSON file under the program root and builds file names from it.
 * Refresh loads the stored copy and overlays the non-blank user, version and platform from the
 * parsed arguments. It also replaces the IP list, optionally records runtime files found in the
 * manually named processes, and writes the result back. The extension methods turn platform,
 * version and a timestamp into names for dump files and their zip archives.
 */
using DumpSender.Settings;
using Newtonsoft.Json;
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
        static readonly string MetadataPath = Path.Combine(ProcessExtensions.Root, "dump-metadata");
        public const string DumpZipExt = ".dmp.zip";
        public static Metadata GetMetadata()
        {
            // A missing file yields an empty Metadata. An unreadable or malformed one is deleted
            // and also replaced by an empty Metadata, so callers never see a parse error.
            if (!File.Exists(MetadataPath)) return new Metadata();
            try
            {
                return JsonConvert.DeserializeObject<Metadata>(File.ReadAllText(MetadataPath));
            }
            catch
            {
                (MetadataPath).EnsureFileDeleted();
                return new Metadata();
            }
        }

        public static void SaveMetadata(Metadata metadata)
        {
            var json = JsonConvert.SerializeObject(metadata, Formatting.Indented);
            File.WriteAllText(MetadataPath, json);
        }

        public static async Task Refresh(ProgramArgSetting setting)
        {
            var metadata = GetMetadata();
            var changed = false;
            if (string.IsNullOrWhiteSpace(setting.User) == false)
            {
                metadata.LoginUser = setting.User;
                //最新的覆盖最老的
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.Version) == false)
            {
                metadata.SoftwareVersion = setting.Version;
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.Platform) == false)
            {
                metadata.Platform = setting.Platform;
                changed = true;
            }
            //IP
            metadata.Ips = GetCurrentIps();
            // Because the IP list is replaced on every call, changed is always true from here and
            // the file is always rewritten.
            changed = true;
            //运行时
            var manual = setting.ArgManualSetting;
            if (manual != null)
            {
                // Runtime paths from the main and second process are merged through the set, so a
                // file loaded by both appears once. An empty result leaves the stored list as it
                // was.
                var hash = new HashSet<string>();
                (await GetRuntimeDlls(manual.Main)).Concat(
                    await GetRuntimeDlls(manual.Second)).ForEach(x => hash.Add(x));
                if (!hash.IsNullOrEmpty())
                {
                    metadata.Runtimes = hash;
                    changed = true;
                }
            }
            if (changed) SaveMetadata(metadata);
        }

        internal static async Task<IEnumerable<string>> GetRuntimeDlls(string procKey)
        {
            // A blank key or a process that can't be looked up gives an empty list instead of an
            // error.
            if (string.IsNullOrWhiteSpace(procKey)) return Enumerable.Empty<string>();
            if (!ProcessExtensions.TryLookupProcess(procKey, out var p)) return Enumerable.Empty<string>();
            var sniffer = new NfxRuntimeSniffer(p);
            return await sniffer.GetAsync();
        }

        private static string GetCurrentMac()
        {
            //当前网络Mac
            return NetworkInterface.GetAllNetworkInterfaces().Where(x =>
                x.OperationalStatus == OperationalStatus.Up &&
                x.NetworkInterfaceType != NetworkInterfaceType.Loopback).Select(x => x.GetPhysicalAddress().ToString()).FirstOrDefault();
        }

        private static string[] GetCurrentIps()
        {
            return (from x in Dns.GetHostEntry(Dns.GetHostName()).AddressList select x.ToString()).ToArray();
        }

        public static string GetNewDumpZipName(this Metadata metadata)
        {
            // Platform "win" with version "1.2" gives winV1.2-<timestamp>.dmp.zip, version "v1.2"
            // gives winv1.2-<timestamp>.dmp.zip, and a blank version gives
            // win-<timestamp>.dmp.zip.
            var vtag = string.IsNullOrWhiteSpace(metadata.SoftwareVersion) || metadata.SoftwareVersion.StartsWith("v", StringComparison.OrdinalIgnoreCase) ? string.Empty : "V";
            return metadata.Platform + vtag + metadata.SoftwareVersion + "-" + TimeExtensions.GetTimeStamp() + MetadataManager.DumpZipExt;
        }

        public static string GetNewDumpName(this Metadata metadata, Process proc)
        {
            // Same rule with a lower-case tag, so process app with version 1.2 becomes
            // appv1.2-<timestamp>.dmp.
            var vtag = string.IsNullOrWhiteSpace(metadata.SoftwareVersion) || metadata.SoftwareVersion.StartsWith("v", StringComparison.OrdinalIgnoreCase) ? string.Empty : "v";
            return proc.ProcessName + vtag + metadata.SoftwareVersion + "-" + TimeExtensions.GetTimeStamp() + ".dmp";
        }
    }
}
