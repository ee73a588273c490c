/*
 * Helpers for copying, creating, emptying and deleting folders and files, and for moving data
 * between files, byte arrays, memory streams and strings. The folder methods recurse through
 * subfolders. DirectoryCopy passes its comma-separated list of failed file names down each
 * recursive call and returns it. EmptyDirectory and DeleteDirectory swallow per-item delete
 * errors, while EmptyFiles, DeleteFile and the stream and read helpers let exceptions reach the
 * caller. WriteStringToFile instead returns the error message, and ReadStringFromFile reads its
 * text back with the same Encoding.Default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CyvaNix.Common
{
    public class FileHelper
    {
        /// <summary>
        /// 文件夹复制
        /// </summary>
        /// <param name="sourceDirName">源文件夹</param>
        /// <param name="destDirName">目标文件夹</param>
        /// <param name="copySubDirs">子文件夹处理</param>
        /// <param name="overwrite">是否覆盖同名文件，不会覆盖文件夹</param>
        /// <returns>Names of the files that could not be copied, comma separated, after failedFiles; empty when all were copied.</returns>
        public static string DirectoryCopy(string sourceDirName, string destDirName, Boolean copySubDirs = true, Boolean overwrite = true, string failedFiles="")
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            // A missing source folder is created rather than reported, so copying from a folder
            // that does not exist yields an empty destination folder and returns failedFiles
            // unchanged.
            if (!Directory.Exists(sourceDirName))
            {
                Directory.CreateDirectory(sourceDirName);
            }
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!System.IO.Directory.Exists(destDirName))
            {
                System.IO.Directory.CreateDirectory(destDirName);
            }
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                try
                {
                    // With overwrite off, a file already at the destination is skipped silently
                    // and is not counted as a failure.
                    if (!overwrite && File.Exists(temppath)) continue;

                    file.CopyTo(temppath, overwrite);
                }
                catch
                {
                    // Only the bare file name is recorded, not its folder. For example, starting
                    // from "", a failing a.txt gives "a.txt" and a later failing b.txt gives
                    // "a.txt,b.txt".
                    failedFiles = (string.IsNullOrEmpty(failedFiles) ? failedFiles + file.Name : failedFiles + "," + file.Name);
                }
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // The accumulated list is passed down and taken back, so failures from every
                    // depth end up in the one string returned by the outermost call.
                    failedFiles = DirectoryCopy(subdir.FullName, temppath, copySubDirs, overwrite, failedFiles);
                }
            }
            return failedFiles;
        }
        /// <summary>
        /// 文件复制
        /// </summary>
        /// <param name="srcFile">包含完整路径的源文件</param>
        /// <param name="destFile">包含完整路径的目标文件</param>
        public static void FileCopy(string srcFile, string destFile, bool isCreateDestDirectory = false)
        {
            if (!File.Exists(srcFile))
            {
                // A missing source file is a silent no-op, not an error.
                return;
            }

            if (isCreateDestDirectory)
            {
                // The parent folder is created only when asked; otherwise a missing target folder
                // makes CopyTo throw.
                Directory.CreateDirectory(Path.GetDirectoryName(destFile));
            }

            FileInfo file = new FileInfo(srcFile);
            if (File.Exists(srcFile))
            {
                // Always overwrites an existing destination file.
                file.CopyTo(destFile, true);
            }
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="basepath"></param>
        /// <param name="childpath"></param>
        public static string CreateDirectory(string basepath, string childpath)
        {
            if (!System.IO.Directory.Exists(basepath))
            {
                System.IO.Directory.CreateDirectory(basepath);
            }
            if (string.IsNullOrEmpty(childpath))
            {
                return basepath;
            }
            // childpath is split only on the platform separator. For example, on Windows basepath
            // "C:\data" and childpath "a\b" creates C:\data\a and then C:\data\a\b, and returns
            // "C:\data\a\b".
            string[] subPath = childpath.Split(Path.DirectorySeparatorChar);
            foreach (string sub in subPath)
            {
                basepath = Path.Combine(basepath, sub);
                if (!Directory.Exists(basepath))
                {
                    Directory.CreateDirectory(basepath);
                }
            }
            return basepath;
        }

        /// <summary>
        /// Removes everything inside dirName but keeps dirName itself. Files and subfolders that
        /// cannot be deleted are left in place without error.
        /// </summary>
        public static void EmptyDirectory(string dirName)
        {
            DirectoryInfo dir = new DirectoryInfo(dirName);
            foreach (FileInfo file in dir.GetFiles())
            {
                // Read-only files must be cleared of that flag first, because deleting them
                // otherwise fails.
                file.IsReadOnly = false;
                try
                {
                    file.Delete();
                }
                catch { }
            }
            foreach (DirectoryInfo subdir in dir.GetDirectories())
            {
                // Each subfolder is emptied first, because a plain Delete only removes an empty
                // folder.
                EmptyDirectory(subdir.FullName);
                try
                {
                    subdir.Delete();
                }
                catch { }
            }
        }

        /// <summary>
        /// Deletes the top-level files, letting any error propagate, and empties each subfolder
        /// through EmptyDirectory. The top-level subfolders themselves remain, with no files or
        /// subfolders left inside them.
        /// </summary>
        public static void EmptyFiles(string dirName)
        {
            DirectoryInfo dir = new DirectoryInfo(dirName);
            foreach (FileInfo file in dir.GetFiles())
            {
                file.IsReadOnly = false;
                file.Delete();
            }
            foreach (DirectoryInfo subdir in dir.GetDirectories())
            {
                EmptyDirectory(subdir.FullName);
            }
        }

        public static void DeleteDirectory(string dirName)
        {
            if (Directory.Exists(dirName))
            {
                // Emptying first clears read-only flags, which a recursive Directory.Delete would
                // otherwise fail on. Any error in the final delete is ignored, and a missing
                // folder is a no-op.
                EmptyDirectory(dirName);
                try
                {
                    Directory.Delete(dirName, true);
                }
                catch { }
            }
        }

        public static void DeleteFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            FileInfo file = new FileInfo(fileName);
            // Unlike the folder helpers, this does not clear the read-only flag, so deleting a
            // read-only file throws.
            file.Delete();
        }


        public static void MemoryStreamToFile(MemoryStream ms, string fileName)
        {
            // A two-argument call binds to this overload rather than the one with the optional
            // parameter, and it always uses FileMode.Create, which truncates an existing file.
            MemoryStreamToFile(ms, fileName, FileMode.Create);
        }
        public static void MemoryStreamToFile(MemoryStream ms, string fileName, FileMode fileMode = FileMode.Create)
        {
            FileStream fs = new FileStream(fileName, fileMode);
            // WriteTo writes the whole buffer whatever the stream's Position is. Both streams are
            // closed afterwards, so the caller cannot reuse ms.
            ms.WriteTo(fs);
            fs.Close();
            ms.Close();
        }

        /// <summary>
        /// Despite its name, this returns the file's bytes, or null when the file does not exist.
        /// </summary>
        public static byte[] FileToMemoryStream(string fileName)
        {
            if (!File.Exists(fileName))
                return null;

            MemoryStream memoryStream = new MemoryStream();
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                fileStream.CopyTo(memoryStream);
                memoryStream.Close();
            }
            // ToArray still works on a closed MemoryStream, so closing it inside the using block
            // does not lose the data.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// 从文件中读取之前存储的数据
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public static string ReadStringFromFile(string fullPath)
        {
            string result = null;
            using (MemoryStream ms = new MemoryStream())
            {
                // A missing file throws here, unlike the helpers above that return early.
                using (FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
                {
                    Byte[] bytes = new Byte[fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    // Decodes with Encoding.Default, the same encoding WriteStringToFile writes
                    // with, so text saved by that method reads back the same.
                    result = Encoding.Default.GetString(bytes);
                    ms.Close();
                    return result;
                }
            }
        }

        /// <summary>
        /// 将数据写入文件保存
        /// </summary>
        /// <param name="data"></param>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public static string WriteStringToFile(string data, string fullPath)
        {
            try
            {
                FileInfo info = new FileInfo(fullPath);
                if (!info.Directory.Exists)
                {
                    info.Directory.Create();
                }
                FileStream stream = new FileStream(fullPath, FileMode.Create, FileAccess.Write);
                StreamWriter write = new StreamWriter(stream, Encoding.Default);
                write.Write(data);
                write.Close();
                stream.Close();
                // Success is signalled by an empty string and failure by the exception message, so
                // callers must test for empty rather than catch.
                return string.Empty;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// 给不能用于文件名称的字符串进行替换
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string ReplaceInvalidCharOfFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }

            // Each reserved character is swapped for a full-width or look-alike Unicode character,
            // so the name stays readable. Dots are replaced too, so "a.txt" becomes "a．txt" and
            // any extension must be appended afterwards.
            return fileName.Replace("\\", "＼").
                            Replace("/", "∕").
                            Replace(":", "：").
                            Replace("*", "＊").
                            Replace("?", "？").
                            Replace("\"", "’").
                            Replace("<", "＜").
                            Replace(">", "＞").
                            Replace("|", "∣").
                            Replace(".", "．");
        }
    }
}
