using System;
using System.IO;

namespace BriviVik.Common
{
    /// <summary>
    /// Folder and file helpers of the settings and cache paths. It lives here, beside XmlSerialize, so
    /// that every part that keeps files this way can reach it. Empty paths (before a user is set) are
    /// left alone.
    /// </summary>
    public static class FileCommon
    {
        /// <summary>Creates the folder if it is not there yet.</summary>
        public static void EnsurePath(string path)
        {
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public static bool PathExists(string path)
        {
            return Directory.Exists(path) || File.Exists(path);
        }

        /// <summary>Creates the file (and its folder) empty if it is not there, so it can be opened with FileMode.Truncate.</summary>
        public static void FileIsExits(string fileName)
        {
            if (File.Exists(fileName))
            {
                return;
            }
            EnsurePath(Path.GetDirectoryName(fileName));
            File.Create(fileName).Dispose();
        }

        /// <summary>Deletes the folder with all it holds, if it is there.</summary>
        public static void DirectoryDelete(string path)
        {
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>Deletes the files and folders inside the folder; the folder itself stays.</summary>
        public static void ClearDirectorie(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return;
            }
            foreach (var file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }
            foreach (var dir in Directory.GetDirectories(path))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>Creates a new folder with a random (GUID) name under the given folder and returns its path.</summary>
        public static string CreateRadomDirectory(string parentPath)
        {
            string path = Path.Combine(parentPath, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Brings back a settings file from its backup copy (the file name + ".bak") when the file is
        /// missing or empty, e.g. after a write that was cut off.
        /// </summary>
        public static void TBRestoreBackFile(string fileName)
        {
            string backFile = fileName + ".bak";
            if (File.Exists(backFile) && (!File.Exists(fileName) || new FileInfo(fileName).Length == 0))
            {
                File.Copy(backFile, fileName, true);
            }
        }
    }
}
