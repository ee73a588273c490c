using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    /// <summary>
    /// 写入备份包：按顺序写入条目，可加密码（读取端用 SharpZipLib 的 ZipFile 与同一密码）
    /// </summary>
    public class TBZipFile : IDisposable
    {
        private readonly ZipOutputStream zip;
        private readonly System.Collections.Generic.HashSet<string> names = new System.Collections.Generic.HashSet<string>();

        public TBZipFile(String zipFilePath, String password)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(zipFilePath));
            zip = new ZipOutputStream(File.Create(zipFilePath));
            if (!String.IsNullOrEmpty(password))
                zip.Password = password;
        }

        public void CreateEntry(String entryName)
        {
            entryName = entryName.Replace('\\', '/');
            if (!names.Add(entryName))
                return;
            zip.PutNextEntry(new ZipEntry(entryName) { DateTime = DateTime.Now });
            zip.CloseEntry();
        }

        /// <summary>
        /// shareRead 为 true 时按普通方式打开源文件（被占用时抛出 IOException），为 false 时允许他人同时写
        /// </summary>
        public void TBZip_CreateEntryFromFile(String sourceFileName, String entryName, bool shareRead)
        {
            entryName = entryName.Replace('\\', '/');
            if (names.Contains(entryName))
                return;
            using (var source = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, shareRead ? FileShare.Read : FileShare.ReadWrite))
            {
                names.Add(entryName);
                zip.PutNextEntry(new ZipEntry(entryName) { DateTime = File.GetLastWriteTime(sourceFileName), Size = source.Length });
                source.CopyTo(zip);
                zip.CloseEntry();
            }
        }

        public void Dispose()
        {
            zip.Dispose();
        }
    }
}
