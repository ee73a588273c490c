/*
 * Opens an archive written by Compressor, reads the token from its unencrypted metadata entry, and
 * sets the password derived from that token so the other entries can be read. Test checks a file
 * by opening it and every entry stream. GetCount reports the entries other than metadata.
 * GetAllFiles returns FileReader objects that each extract one entry to a random temp path. The
 * ZipFile stays open until Dispose, so FileReader.Read must run before the owning Decompressor is
 * disposed.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.AdvZip
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ICSharpCode.SharpZipLib.Zip;
    using BriviVik.Base;
    using CyvaNix;
    using CyvaNix.Common;

    public class Decompressor : IDisposable
    {
        private readonly ZipFile zipFile;
        private readonly string token;

        public Decompressor(string filePath)
        {
            try
            {
                // Only a ZipException from opening is wrapped in CompressException; other
                // exceptions propagate as thrown.
                this.zipFile = new ZipFile(filePath);
            }
            catch (ZipException e)
            {
                throw new CompressException(e);
            }

            try
            {
                var entry = this.zipFile.GetEntry(CompressConsts.MetadataEntry);
                if (entry == null)
                {
                    throw new CompressException("缺少metadata文件");
                }

                using (var srd = new StreamReader(this.zipFile.GetInputStream(entry)))
                {
                    this.token = srd.ReadToEnd();
                    var pwd = CompressConsts.GetPasswordFromToken(this.token);
                    this.zipFile.Password = pwd;
                }
            }
            catch
            {
                CyvaNix.Log.Logger.Info("实例化Decompressor时发生异常，已主动Close流");
                // Any failure after opening, including the missing-metadata CompressException,
                // closes the archive before rethrowing, because the half-built object never
                // reaches a caller who could dispose it.
                this.zipFile?.Close();
                throw;
            }
        }

        public void Dispose()
        {
            this.zipFile.Close();
        }

        public static int GetCount(string path)
        {
            using (var dep = new Decompressor(path))
            {
                return dep.Count;
            }
        }

        public static bool Test(string zipPath)
        {
            return Decompressor.Test(zipPath, null);
        }

        public static bool Test(string zipPath, string token)
        {
            if (!File.Exists(zipPath))
            {
                return false;
            }

            try
            {
                using (var dp = new Decompressor(zipPath))
                {
                    // A null token skips the match and only checks readability; otherwise the
                    // stored token must equal the given one exactly.
                    if (token != null && dp.token != token)
                    {
                        return false;
                    }

                    var zipFile = dp.zipFile;
                    foreach (ZipEntry zipEntry in zipFile)
                    {
                        // Opening each entry's stream is the check itself; any exception it throws
                        // is caught below and turned into false.
                        using (var reader = zipFile.GetInputStream(zipEntry))
                        {
                        }
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                CyvaNix.Log.Logger.Info(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Subtracts one for the metadata entry, and checked turns a count beyond int range into an
        /// OverflowException. For example, metadata plus three files gives 3.
        /// </summary>
        private int Count => checked((int)this.zipFile.Count) - 1;

        public IEnumerable<FileReader> GetAllFiles()
        {
            return this.zipFile
                .Cast<ZipEntry>()
                .Where(x => !string.Equals(x.Name, CompressConsts.MetadataEntry, StringComparison.OrdinalIgnoreCase))
                .Select(x => new FileReader(this.zipFile, x))
                .ToArray();
        }

        public class FileReader
        {
            private readonly ZipFile zipFile;
            private readonly ZipEntry zipEntry;

            public string FullPath { get; }

            public FileReader(ZipFile zipFile, ZipEntry zipEntry)
            {
                this.zipFile = zipFile;
                this.zipEntry = zipEntry;
                // Each reader gets a fresh random temp path up front; nothing is written to it
                // until Read.
                this.FullPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            }

            public IDisposable Read()
            {
                using (var stream = this.zipFile.GetInputStream(this.zipEntry))
                {
                    using (var fs = File.Create(this.FullPath))
                    {
                        stream.CopyTo(fs);
                    }
                }

                // The returned handle deletes the extracted file when disposed; until then the
                // file at FullPath stays on disk.
                return new FileDeleteGuarantee(this.FullPath);
            }

            private class FileDeleteGuarantee : IDisposable
            {
                private readonly string path;

                public FileDeleteGuarantee(string path)
                {
                    this.path = path;
                }

                public void Dispose()
                {
                    this.path.EnsureFileDeleted();
                }
            }
        }
    }
}
