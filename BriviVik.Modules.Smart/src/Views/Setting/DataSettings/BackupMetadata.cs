/*
 * Defines the JSON-serialized description of a backup and the helpers that store it in, and read
 * it back from, a zip entry named by MetadataPath. BackupMetadata holds user, software and time
 * information plus one PathDescriptionCollection per backed-up path item, each listing the zip
 * entry names written for it. The extension methods come in parallel sets for
 * System.IO.Compression.ZipArchive, SharpZipLib's ZipFile and TBZipFile. Writing serializes the
 * whole metadata object, and reading looks up the metadata entry and deserializes it. The
 * remaining helpers normalize entry names, skip duplicates and copy entries out to files, and
 * GetZipEntryDescriptionMap turns the collections into a lookup from entry name to a group and
 * item label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BriviVik.Common;
using CyvaNix.Common;
using ZenleTec.Modules.Interfaces;
using ZipEntry = ICSharpCode.SharpZipLib.Zip.ZipEntry;
using ZipException = ICSharpCode.SharpZipLib.Zip.ZipException;
using ZipFile = ICSharpCode.SharpZipLib.Zip.ZipFile;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings {
    /// <summary>
    /// Serialized whole by JsonConvert, so every public property is part of the stored format that
    /// the GetMetadata methods read back.
    /// </summary>
    class BackupMetadata {

        public String Version { get; set; } = "v0.2";
        public String SoftVersion { get; set; }
        public DateTime WriteTime { get; set; }
        public Boolean IsSingleProcess { get; set; }
        public String UserName { get; set; }
        public String MD5 { get; set; } = String.Empty;        //特殊名称，放置对自身的校验值，原生zip不支持
        public IEnumerable<Group> Groups { get; set; }       //描述备份的目录结构
        public List<PathDescriptionCollection> PathDescriptionCollections { get; set; } = new List<PathDescriptionCollection>();

        /// <summary>
        /// BackupCopy keeps the reference returned by AddPathDescription and appends entry names
        /// while copying, so the names are in place by the time the metadata is serialized.
        /// </summary>
        public class PathDescriptionCollection {
            public String GroupGuid { get; set; }
            public String GroupDescription { get; set; }
            public String PathItemGuid { get; set; }
            public String PathItemDescription { get; set; }
            /// <summary>
            /// Does nothing when ZipEntryNames has been set to null, as Newtonsoft.Json does for a
            /// JSON null.
            /// </summary>
            public void AddEntry(String entry) {
                ZipEntryNames?.Add(entry);
            }
            public List<String> ZipEntryNames { get; set; } = new List<string>();
        }

        /// <summary>
        /// The new collection is appended and returned by reference, so entries added to it later
        /// belong to this metadata; a null PathDescriptionCollections makes the append a no-op but
        /// the object is still returned.
        /// </summary>
        public PathDescriptionCollection AddPathDescription(Group group, PathItem pathItem) {
            var pdc = new PathDescriptionCollection() {
                GroupGuid = group.Guid,
                GroupDescription = group.Description,
                PathItemGuid = System.Guid.Empty.ToString(),
                PathItemDescription = pathItem.Description,
            };
            PathDescriptionCollections?.Add(pdc);
            return pdc;
        }

    }

    static class BackupMetadataExtensions {
        // ^，这个变量不能修改，否则不兼容
        const string MetadataPath = "metadata";

        static String GetFullPath(String root) {
            return Path.Combine(root, MetadataPath);
        }

        /// <summary>
        /// WriteTime is stored in UTC; the user name and the software details are taken from the
        /// current session at the moment of the call.
        /// </summary>
        public static BackupMetadata Create() {
            String userName = SysGlobals.CurrentUser.UserName;
            var isSingleProcess = ImageConsts.BrokerInfo.IsSingleProcess();
            String softVersion = ImageConsts.BrokerInfo.GetVersion();
            return new BackupMetadata() {
                SoftVersion = softVersion,
                WriteTime = DateTime.UtcNow,
                IsSingleProcess = isSingleProcess,
                UserName = userName
            };
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task; the StreamWriter is disposed
        /// on return, which flushes the JSON into the entry.
        /// </summary>
        public static Task WriteAsync(this System.IO.Compression.ZipArchive zipArchive, BackupMetadata metadata, CancellationToken token) {
            token.ThrowIfCancellationRequested();
            using (var writer = new StreamWriter(zipArchive.CreateEntry(MetadataPath).Open())) {
                writer.Write(JsonConvert.SerializeObject(metadata));
                return Task.FromResult(true);
            }
        }
        /// <summary>
        /// An archive without the metadata entry is rejected with NotSupportedFormatException
        /// rather than returning null.
        /// </summary>
        public static async Task<BackupMetadata> GetMetadataAsync(this System.IO.Compression.ZipArchive zip, CancellationToken token) {
            token.ThrowIfCancellationRequested();
            var entry = zip.GetEntry(MetadataPath);
            if (entry == null) {
                throw new NotSupportedFormatException();
            }
            using (var reader = new StreamReader(entry.Open())) {
                return JsonHelper.DeserializeObject<BackupMetadata>(await reader.ReadToEndAsync());
            }
        }

        /// <summary>
        /// Same lookup and error as GetMetadataAsync, but reads synchronously and takes no token.
        /// </summary>
        public static BackupMetadata GetMetadata(this System.IO.Compression.ZipArchive zip) {
            var entry = zip.GetEntry(MetadataPath);
            if (entry == null) {
                throw new NotSupportedFormatException();
            }

            using (var reader = new StreamReader(entry.Open())) {
                return JsonHelper.DeserializeObject<BackupMetadata>(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// These wrappers only forward to ZipFileExtensions, giving ZipArchive the same TBZip_
        /// method names as the ZipFile overloads below.
        /// </summary>
        public static System.IO.Compression.ZipArchiveEntry TBZip_CreateEntryFromFile(this System.IO.Compression.ZipArchive destination, String sourceFileName, String entryName)
            => System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(destination, sourceFileName, entryName);

        public static System.IO.Compression.ZipArchiveEntry TBZip_CreateEntryFromFile(this System.IO.Compression.ZipArchive destination, String sourceFileName, String entryName, System.IO.Compression.CompressionLevel compressionLevel)
            => System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(destination, sourceFileName, entryName, compressionLevel);

        public static void TBZip_ExtractToDirectory(this System.IO.Compression.ZipArchive source, String destinationDirectoryName)
            => System.IO.Compression.ZipFileExtensions.ExtractToDirectory(source, destinationDirectoryName);

        public static void TBZip_ExtractToFile(this System.IO.Compression.ZipArchiveEntry source, String destinationFileName)
            => System.IO.Compression.ZipFileExtensions.ExtractToFile(source, destinationFileName);

        public static void TBZip_ExtractToFile(this System.IO.Compression.ZipArchiveEntry source, String destinationFileName, Boolean overwrite)
            => System.IO.Compression.ZipFileExtensions.ExtractToFile(source, destinationFileName, overwrite);

        /// <summary>
        /// Add is wrapped in BeginUpdate and CommitUpdate, the update sequence SharpZipLib's
        /// ZipFile uses, so the entry is written when CommitUpdate returns.
        /// </summary>
        public static Task WriteAsync(this ZipFile zipArchive, BackupMetadata metadata, CancellationToken token) {
            token.ThrowIfCancellationRequested();

            String metaDataTempPath = CreateMetadataFile(metadata);

            zipArchive.BeginUpdate();
            zipArchive.Add(metaDataTempPath, MetadataPath);
            zipArchive.CommitUpdate();

            return Task.FromResult(true);
        }
        /// <summary>
        /// Goes through a temp file because entries are added from files here; the JSON is the same
        /// as in the other WriteAsync overloads.
        /// </summary>
        public static Task WriteAsync(this TBZipFile zipArchive, BackupMetadata metadata, CancellationToken token) {
            token.ThrowIfCancellationRequested();

            String metaDataTempPath = CreateMetadataFile(metadata);

            zipArchive.TBZip_CreateEntryFromFile(metaDataTempPath, MetadataPath, true);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Each call uses a fresh random folder under the temp path, so the file can be named
        /// exactly MetadataPath, which becomes the entry name, without clashing with earlier runs.
        /// </summary>
        private static String CreateMetadataFile(BackupMetadata metadata) {
            String tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            IOExtensions.EnsureDirectoryExists(tempFolder);

            String metaDataTempPath = Path.Combine(tempFolder, MetadataPath);
            File.WriteAllText(metaDataTempPath, JsonConvert.SerializeObject(metadata));
            return metaDataTempPath;
        }

        public static async Task<BackupMetadata> GetMetadataAsync(this ZipFile zip, CancellationToken token) {
            token.ThrowIfCancellationRequested();
            var entry = zip.GetEntry(MetadataPath);
            if (entry == null) {
                throw new NotSupportedFormatException();
            }
            using (var reader = new StreamReader(zip.GetInputStream(entry))) {
                return JsonHelper.DeserializeObject<BackupMetadata>(await reader.ReadToEndAsync());
            }
        }

        /// <summary>
        /// Returns null in two cases callers must tell apart: no metadata entry, where needpwd
        /// stays false, or a ZipException while reading, where needpwd is true only for the HResult
        /// compared below; other exceptions propagate.
        /// </summary>
        public static BackupMetadata GetMetadata(this ZipFile zip, out bool needpwd) {
            var entry = zip.GetEntry(MetadataPath);
            needpwd = false;
            if (entry == null) {
                return null;
            }

            //密码输入校验
            try {
                using (var reader = new StreamReader(zip.GetInputStream(entry))) {
                    return JsonHelper.DeserializeObject<BackupMetadata>(reader.ReadToEnd());
                }
            }catch(ZipException ex) {
                needpwd = ex.HResult == -2146233088;
            }

            return null;
        }

        /// <summary>
        /// Backslashes become forward slashes first, so a\b\ is looked up and added as a/b/, and an
        /// existing entry ends the call; errors from AddDirectory are ignored and CommitUpdate runs
        /// regardless.
        /// </summary>
        public static void CreateEntry(this ZipFile zipFile, String entryName) {
            entryName = entryName.Replace('\\', '/');
            if (zipFile.GetEntry(entryName) != null) {
                return;
            }
            try {
                zipFile.BeginUpdate();
                zipFile.AddDirectory(entryName);
            }
            catch (Exception) {
            }
            finally {
                zipFile.CommitUpdate();
            }
        }
        /// <summary>
        /// Names are normalized the same way, and an existing entry ends the call, so a second file
        /// with the same entry name is never added.
        /// </summary>
        public static void TBZip_CreateEntryFromFile(this ZipFile destination, String sourceFileName, string entryName) {
            entryName = entryName.Replace('\\', '/');
            if (destination.GetEntry(entryName) != null)
                return;
            destination.Add(sourceFileName, entryName);
        }
        /// <summary>
        /// With overwrite false the target is opened with CreateNew, which throws if the file
        /// exists; with true, Create truncates it. Data is copied in 1,048,576-byte blocks until
        /// Read returns 0.
        /// </summary>
        public static void TBZip_ExtractToFile(this ZipFile zipFile, ZipEntry source, String destinationFileName, Boolean overwrite) {
            var fileMode = FileMode.CreateNew;
            if (overwrite)
                fileMode = FileMode.Create;

            //自己写流，保证目录正常
            var BufferSize = 1024 * 1024;
            byte[] buffer = new byte[BufferSize];
            using (FileStream destinationStream = new FileStream(destinationFileName, fileMode, FileAccess.Write, FileShare.None, 8192, true))
            using (Stream sourceStream = zipFile.GetInputStream(source)) {
                while (true) {
                    var readcount = sourceStream.Read(buffer, 0, BufferSize);
                    if (readcount == 0)
                        break;
                    destinationStream.Write(buffer, 0, readcount);
                }
            }
        }
        /// <summary>
        /// 是否自己创建的备份文件
        /// </summary>
        /// <param name="metadata"></param>
        /// <returns></returns>
        public static bool IsSameUser(this BackupMetadata metadata) {
            return metadata.UserName == SysGlobals.CurrentUser.UserName;
        }

        /// <summary>
        /// An entry listed under group "Docs" and item "Reports" maps to "Docs - Reports"; if one
        /// name appears in several collections, the last one wins because the indexer overwrites.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> GetZipEntryDescriptionMap(this BackupMetadata metadata) {
            var pairs = from x in metadata.PathDescriptionCollections
                        from y in x.ZipEntryNames
                        select new { ZipEntry = y, DirDesc = x.GroupDescription + " - " + x.PathItemDescription };
            var maps = new System.Collections.Generic.Dictionary<string, string>();
            foreach (var pair in pairs) {
                maps[pair.ZipEntry] = pair.DirDesc;
            }
            return maps;
        }
    }
}
