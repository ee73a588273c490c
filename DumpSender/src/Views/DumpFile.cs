/*
 * Describes one dump file for display. The constructor makes the path absolute, then reads its
 * parent folder name, base name, size text and creation time once. Equality and hashing compare
 * the full path ignoring case.
 */
using System;
using System.IO;

namespace DumpSender.Views {
  class DumpFile {    
    public string FullPath { get; }
    public DumpFile(string fullPath) {
      FullPath = Path.GetFullPath(fullPath);
      Dir = GetDir(FullPath);
      Name = Path.GetFileNameWithoutExtension(FullPath);
      Size = GetSize(FullPath);
      CreateTime = GetCreateTime(FullPath);
    }

    private static string GetDir(string fullPath) {
      // For a file at a drive root such as C:\x.dmp, the parent name is empty, so the full path is
      // shown instead.
      var dir = Path.GetFileName(Path.GetDirectoryName(fullPath));
      if (string.IsNullOrWhiteSpace(dir))
        return fullPath;
      return dir;
    }

    private static string GetSize(string fullPath) {
      // 1048576 bytes per megabyte, so 3145728 bytes formats as "3.000 M".
      var siezM = IOExtensions.GetFileSize(fullPath) / 1048576.0;
      return string.Format("{0:F3} M", siezM);
    }

    private static DateTime GetCreateTime(string fullPath) {
      FileInfo fileInfo = new FileInfo(fullPath);
      return fileInfo.CreationTime;
    }

    public override bool Equals(object obj) {
      var file = obj as DumpFile;
      return file != null && StringComparer.OrdinalIgnoreCase.Equals(this.FullPath, file.FullPath);
    }

    /// <summary>
    /// Uses the same case-insensitive comparer as Equals, so paths differing only in case hash
    /// alike.
    /// </summary>
    public override int GetHashCode() {
      return 2018552787 + StringComparer.OrdinalIgnoreCase.GetHashCode(this.FullPath);
    }

    public string Dir { get; set; }
    public string Name { get; set; }
    public string Size { get; set; }
    public DateTime CreateTime { get; set; }
  }
}
