using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using System.Text;
// ReSharper disable once CheckNamespace
namespace System.Text
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Trim原地操作
        /// </summary>
        /// <param name="sb"></param>
        /// <returns></returns>
        public static StringBuilder Trim(this StringBuilder sb)
        {
            int pos = 0;

            // trim start
            for (; pos < sb.Length && IsTrimWhiteSpace(sb[pos]); pos++)
            {
            }

            // Leading whitespace is removed first, so the end scan works on the shortened buffer.
            // An all-whitespace buffer is emptied here, and the end scan then finds nothing left
            // to remove.
            int removeStart = pos;
            if (removeStart > 0)
            {
                sb.Remove(0, removeStart);
            }

            // trim end
            pos = sb.Length - 1;
            for (; pos >= 0 && IsTrimWhiteSpace(sb[pos]); pos--)
            {
            }

            // pos is the last index that is not whitespace. For "ab  ", pos is 1 and removeEnd is
            // 4 - 2 = 2.
            int removeEnd = sb.Length - (pos + 1);
            if (removeEnd > 0)
            {
                sb.Remove(pos + 1, removeEnd);
            }

            return sb;
        }

        /// <summary>
        /// Uses char.IsWhiteSpace, so tabs, line breaks and Unicode spaces are removed too.
        /// </summary>
        public static bool IsTrimWhiteSpace(this char c) => char.IsWhiteSpace(c);
    }
}

// ReSharper disable once CheckNamespace
namespace System.IO
{
    public static class IOExtensions
    {
        /// <summary>
        /// 如果现有，则删除该文件
        /// </summary>
        /// <param name="filePath"></param>
        public static void EnsureFileDeleted(this string filePath)
        {
            // A missing path is not treated as an error.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Deletes the file on a pool thread and ignores any failure.
        /// </summary>
        public static Task EnsureFileDeletedSilentlyAsync(this string filePath)
        {
            return Task.Run(() =>
            {
                try
                {
                    filePath.EnsureFileDeleted();
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// 如果现有，则删除该目录
        /// </summary>
        /// <param name="dirPath"></param>
        public static void EnsureDirectoryDeleted(this string dirPath)
        {
            if (Directory.Exists(dirPath))
            {
                // The true flag deletes all files and subfolders as well.
                Directory.Delete(dirPath, true); ;
            }
        }

        /// <summary>
        /// 保证这个目录存在，如果不存在则创建
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static string EnsureDirectoryExists(this string dir)
        {
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            return dir;
        }

        /// <summary>
        /// 保证这个目录存在，如果不存在则创建
        /// 如果存在先清空这个目录
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static string EnsureEmptyDirectoryExists(this string dir)
        {
            // Everything already in the folder is deleted before it is created again.
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }

            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// 获取目录大小 
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <returns></returns>
        public static long GetDirectorySize(this string sourceDir)
        {
            long size = 0;
            DirectoryInfo dir = new DirectoryInfo(sourceDir);

            // Adds up file lengths at every level of the tree. A missing folder throws from
            // GetFiles.
            foreach (FileInfo fileInfo in dir.GetFiles())
            {
                size += fileInfo.Length;
            }

            foreach (DirectoryInfo subDir in dir.GetDirectories())
            {
                size += GetDirectorySize(subDir.FullName);
            }

            return size;
        }

        public static long GetFileSize(this string fileFullPath) => new FileInfo(fileFullPath).Length;

        /// <summary>
        /// 去除路径前后的斜角
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string TrimDirectorySeperator(this string path) => path.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        public static string TrimEndDirectorySeperator(this string path) => path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        public static string TrimStartDirectorySeperator(this string path) => path.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        public static bool CanFileWrite(this string filePath)
        {
            // A file that does not exist yet counts as writable.
            if (!File.Exists(filePath))
            {
                return true;
            }

            return !IsFileLocked(filePath);
        }

        public static bool IsFileLocked(this string filePath)
        {
            FileStream stream = null;
            try
            {
                // FileShare.None fails if any other handle has the file open. Any IOException
                // counts as locked, while other exceptions such as access denied propagate.
                stream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // The stream is closed at once, so this check never holds the file.
                stream?.Dispose();
            }

            //file is not locked
            return false;
        }

        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, bool overwriteFile)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("source directory is not found: " + sourceDirName);
            }

            // This makes no change if the target already exists.
            Directory.CreateDirectory(destDirName);

            // Get the file contents of the directory to copy.
            foreach (FileInfo file in dir.GetFiles())
            {
                // When overwriteFile is false, a file that already exists at the target makes
                // CopyTo throw.
                string destFileName = Path.Combine(destDirName, file.Name);
                //copy file from sourcePath to destination path
                file.CopyTo(destFileName, overwriteFile);
            }

            // If copySubDirs is true, then create the subdirectories and copy their contents to them.
            if (copySubDirs)
            {
                // Get the subdirectories for the specified directory.
                foreach (DirectoryInfo subdir in dir.GetDirectories())
                {
                    string subFullName = Path.Combine(destDirName, subdir.Name);
                    // Passes copySubDirs on, so the whole tree is copied.
                    DirectoryCopy(subdir.FullName, subFullName, copySubDirs, overwriteFile);
                }
            }
        }

        public static string GetTempFileName()
        {
            (Path.GetTempPath()).EnsureDirectoryExists();
            // Path.GetTempFileName fails if the temp folder is missing, which is why the folder is
            // created first. The call also creates an empty file with the returned name.
            return Path.GetTempFileName();
        }
    }
}
