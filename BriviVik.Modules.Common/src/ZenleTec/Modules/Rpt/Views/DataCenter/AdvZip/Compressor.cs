/*
 * Writes files into a password-protected zip archive whose password is derived from a token.
 * Create makes a new archive and Get opens an existing one, and both set the password before any
 * Write. Each Write runs its own update transaction and replaces any entry with the same name.
 * Dispose stores the token in a metadata entry and closes the archive, so no Write may follow it.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.AdvZip
{
    using System;
    using System.IO;
    using ICSharpCode.SharpZipLib.Zip;
    using CyvaNix;
    using CyvaNix.Common;

    public class Compressor : IDisposable
    {
        private readonly ZipFile zipFile;
        private readonly string token;

        public static Compressor Create(string filePath, string token)
        {
            CyvaNix.Log.Logger.Info("正在创建.tb.zip文件：" + filePath);
            return new Compressor(ZipFile.Create(filePath), token);
        }

        public static Compressor Get(string filePath, string token)
        {
            return new Compressor(new ZipFile(new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite)), token);
        }

        private Compressor(ZipFile zipFile, string token)
        {
            this.zipFile = zipFile;
            this.token = token;
            var pwd = CompressConsts.GetPasswordFromToken(token);
            zipFile.Password = pwd;
        }

        public void Write(string entry, string filePath)
        {
            this.zipFile.BeginUpdate();
            // FindEntry is told to ignore case, so an existing entry whose name differs only in
            // case is deleted before the new one is added.
            if (this.zipFile.FindEntry(entry, true) >= 0)
            {
                this.zipFile.Delete(entry);
            }

            this.zipFile.Add(filePath, entry);
            this.zipFile.CommitUpdate();
        }

        private string WriteMetadata()
        {
            string CreateNewMetadata()
            {
                // 添加metadata要正常，文件必须存在，不能处于删除占用状态
                // 必须等到下次GC，所以metadta只能在temp路径下生成，然后再移动，再添加，但这样会产生重建压缩包的问题
                // 所以直接用随机filename
                var tempdir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                tempdir.EnsureDirectoryExists();
                var newpath = Path.Combine(tempdir, CompressConsts.Metadata);
                File.WriteAllText(newpath, this.token);
                return newpath;
            }

            var path = CreateNewMetadata();

            this.Write(CompressConsts.MetadataEntry, path);
            return path;
        }

        public void Dispose()
        {
            // Clearing the password first writes the metadata entry without encryption, because
            // Decompressor reads that entry before it knows any password. The temporary metadata
            // file is deleted only after the archive is closed.
            this.zipFile.Password = string.Empty;
            var path = this.WriteMetadata();
            this.zipFile.Close();

            File.Delete(path);
        }
    }
}
