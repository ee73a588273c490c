using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    /// <summary>
    /// 备份分组：一组需要一起备份、导出或清理的路径
    /// </summary>
    public class Group
    {
        public String Guid { get; set; } = System.Guid.NewGuid().ToString();
        public String Description { get; set; }
        public PathItem[] Items { get; set; } = new PathItem[0];
        // 清理时是否选中该组
        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// 备份清单中的一个路径。Path 以 PathConsts 的根标记开头，可含用户名标记。
    /// </summary>
    public class PathItem
    {
        /// <summary>
        /// 不按时间过滤
        /// </summary>
        public static readonly TimeSpan DefaultLifeTime = TimeSpan.Zero;

        public String Path { get; set; }
        public String Description { get; set; }
        /// <summary>
        /// 只处理这段时间内写过的文件；DefaultLifeTime 表示不限
        /// </summary>
        public TimeSpan LifeTime { get; set; } = DefaultLifeTime;

        [JsonIgnore]
        public IFileSearchPolicy FileSearchPolicy { get; set; }

        [JsonIgnore]
        public bool HasFileSearchPolicy => FileSearchPolicy != null;
    }

    /// <summary>
    /// 临时生成的路径，导出后删除
    /// </summary>
    public class TempPathItem : PathItem
    {
    }

    /// <summary>
    /// 备份路径的根标记与换算
    /// </summary>
    public static class PathConsts
    {
        /// <summary>程序目录</summary>
        public const String AppRootMark = "{App}";
        /// <summary>数据中心目录</summary>
        public const String DcRootMark = "{DataCenter}";
        /// <summary>当前用户名</summary>
        public const String UserMark = "{User}";

        public static String GetBackupSourceFullPath(String path, String userName, String root, String dcRoot)
        {
            // 清单路径按 Windows 写法用反斜杠，换成本机的分隔符
            var full = path.Replace(UserMark, userName).Replace('\\', System.IO.Path.DirectorySeparatorChar);
            if (full.StartsWith(DcRootMark))
                return dcRoot + full.Substring(DcRootMark.Length);
            if (full.StartsWith(AppRootMark))
                return root + full.Substring(AppRootMark.Length);
            return System.IO.Path.Combine(root, full);
        }

        /// <summary>
        /// 包内相对路径保留根标记与用户名标记，还原时用 GetBackupSourceFullPath 按当前目录与用户换算回去
        /// </summary>
        public static String GetBackupDestRelativePath(String path)
        {
            return path.TrimStart('\\', '/');
        }
    }
}
