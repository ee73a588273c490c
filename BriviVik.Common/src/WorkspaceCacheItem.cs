/*
 * Represents one workspace as a JSON cache entry. It combines a fingerprint of the workspace file
 * (name, creation time, last write time, size) with fields copied from a PageDockAttr page. Update
 * refreshes both parts and reports whether anything differed, which lets the caller decide whether
 * the cache must be written again. The title is not stored as its own field: it is always the file
 * name without extension, held inside the fingerprint. IsSameWith offers a cheaper check that
 * compares only the write time and size against a file on disk.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using BriviVik.Modules.Model;

namespace BriviVik.Common
{
    /// <summary>
    /// 工作区缓存-JSON对象.
    /// (使用Newtonsoft.JSON)
    /// </summary>
    public class WorkspaceCacheItem
    {
        [JsonConstructor]
        public WorkspaceCacheItem()
        {

        }

        /// <summary>
        /// A comma-joined list of module titles, filled by UpdatePageBase.
        /// </summary>
        public string Modules { get; set; } = string.Empty;

        public System.Collections.Generic.IEnumerable<string> ModuleClasses { get; set; } = System.Linq.Enumerable.Empty<string>();

        /// <summary>
        /// Fingerprint of a workspace file. It is serialized as part of the item, so its
        /// parameterless constructor and public setters let Newtonsoft rebuild it.
        /// </summary>
        public class FileHash
        {
            public FileHash(string path)
            {
                SetPathCore(path);
            }

            /// <summary>
            /// 确定文件是否已经改变
            /// </summary>
            /// <param name="path"></param>
            /// <returns></returns>
            public bool IsSameWith(string path)
            {
                // Only the write time and length are compared here. A file whose name or creation
                // time changed, but whose write time and size are the same, still counts as the
                // same.
                var fi = new FileInfo(path);
                var time = fi.LastWriteTime;
                var size = fi.Length;
                return time == LastTime && size == Length;
            }

            /// <summary>
            /// 优化的性能的Set
            /// </summary>
            /// <param name="path"></param>
            /// <returns>内部有实际变化，则为true</returns>
            public bool UpdatePath(string path)
            {
                return SetPathCore(path);
            }

            /// <summary>
            /// 优化的性能的Set
            /// </summary>
            /// <param name="path"></param>
            /// <returns></returns>
            private bool SetPathCore(string path)
            {
                // The full path is resolved first, so a relative path gives the same name and file
                // data as an absolute one.
                path = System.IO.Path.GetFullPath(path);
                bool changed = false;
                var name = System.IO.Path.GetFileNameWithoutExtension(path);

                if (name != FileName)
                {
                    FileName = name;
                    changed = true;
                }

                // Each field is compared and assigned on its own, so every field is refreshed even
                // after an earlier one has already set changed. FileInfo.Length throws
                // FileNotFoundException when the file does not exist.
                var fi = new FileInfo(path);
                var creationTime = fi.CreationTime;
                if (creationTime != CreateTime)
                {
                    CreateTime = creationTime;
                    changed = true;
                }
                var lastWriteTime = fi.LastWriteTime;
                if (lastWriteTime != LastTime)
                {
                    LastTime = lastWriteTime;
                    changed = true;
                }
                var length = fi.Length;
                if (length != Length)
                {
                    Length = length;
                    changed = true;
                }
                return changed;
            }

            [JsonConstructor]
            public FileHash()
            {

            }
            public string FileName { get; set; }
            public DateTime CreateTime { get; set; }
            public DateTime LastTime { get; set; }
            public long Length { get; set; }
        }

        /// <summary>
        /// Created eagerly so that the file properties below and Empty's nested initializer never
        /// see null.
        /// </summary>
        public FileHash _FileHash { get; set; } = new FileHash();

        #region Ctor

        public static WorkspaceCacheItem Empty
        {
            // The nested initializer sets FileName on the FileHash created by the property
            // initializer instead of replacing it. Each read returns a fresh instance.
            get => new WorkspaceCacheItem { _FileHash = { FileName = "{816D61C9-0BED-41CA-BA24-522C4EF7453A}" } };
        }

        public WorkspaceCacheItem(PageDockAttr page, string filePath) : this()
        {
            Update(page, filePath);
        }



        #endregion

        #region Update

        public bool Update(PageDockAttr page, string filePath)
        {
            // Both updates are stored in locals before they are combined, so the file fingerprint
            // is refreshed even when the page already changed; a direct || would skip it.
            var pageChanged = UpdatePageBase(page);
            var fileHashChanged = UpdateFileHashBase(filePath);
            return pageChanged || fileHashChanged;
        }

        /// <summary>
        /// Update 文件特征
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool UpdateFileHashBase(string filePath)
        {
            return _FileHash.UpdatePath(filePath);
        }

        /// <summary>
        /// Update page 特征
        /// </summary>
        /// <returns></returns>
        private bool UpdatePageBase(PageDockAttr page)
        {
            string GetRemark()
            {
                // An empty Remark falls back to the import setting's description, and gives null
                // when ImportSetting is null.
                if (!string.IsNullOrEmpty(page.Remark))
                {
                    return page.Remark;
                }
                else
                {
                    return page.ImportSetting?.desc;
                }
            }

            string GetModules()
            {
                if (page.ModuleItems != null)
                {
                    // Titles "A" and "B" give "A,B". A page with no module list gives an empty
                    // string, which matches the default of Modules.
                    return string.Join(",", page.ModuleItems.Select(it => it.ModuleTitle));
                }
                return string.Empty;
            }

            string[] GetModClasses()
            {
                if (page.ModuleItems != null)
                {
                    return page.ModuleItems.Select(it => it.ModuleClass).ToArray();
                }
                return new string[0];
            }

            var changed = false;

            var newClass = page.PageClassName;
            if (newClass != ModuleClass)
            {
                ModuleClass = newClass;
                changed = true;
            }

            var newImage = page.PageIcon;
            if (newImage != ModuleImage)
            {
                ModuleImage = newImage;
                changed = true;
            }

            var newRemark = GetRemark();
            if (newRemark != Remark)
            {
                Remark = newRemark;
                changed = true;
            }

            var newIsUserCustom = page.IsUserCustom;
            if (newIsUserCustom != IsUserCustom)
            {
                IsUserCustom = newIsUserCustom;
                changed = true;
            }

            var newIsLock = page.IsLock;
            if (newIsLock != IsLock)
            {
                IsLock = newIsLock;
                changed = true;
            }

            var newModules = GetModules();
            if (newModules != Modules)
            {
                Modules = newModules;
                changed = true;
            }

            var newModClasses = GetModClasses();
            // The comparison ignores order. Old ["a","b"] and new ["b","a"] have equal counts and
            // equal sets, so the stored sequence is kept and this check does not report a change.
            var hashSet = new System.Collections.Generic.HashSet<string>(newModClasses);
            if (ModuleClasses == null || 
                ModuleClasses.Count() != newModClasses.Length || 
                !hashSet.SetEquals(ModuleClasses))
            {
                ModuleClasses = newModClasses;
                changed = true;
            }
            return changed;
        }


        #endregion

        /// <summary>
        /// 只有对自选才有意义，目前仅用于 界面用户自定义排序
        /// </summary>
        public int SortIndex { get; set; }

        public bool ContainsModule(string className)
        {
            if (ModuleClasses != null)
            {
                // Uses exact, case-sensitive string equality.
                return ModuleClasses.Any(x => x == className);
            }
            return false;
        }

        #region 文件属性
        /// <summary>
        /// 文件创建时间
        /// </summary>
        [JsonIgnore]
        public DateTime FileCreateTime
        {
            get => _FileHash.CreateTime;
        }

        /// <summary>
        /// 文件最近修改时间
        /// </summary>
        [JsonIgnore]
        public DateTime FileLastTime
        {
            get => _FileHash.LastTime;
        }

        /// <summary>
        /// 文件尺寸
        /// </summary>
        [JsonIgnore]
        public long FileLength
        {
            get => _FileHash.Length;
        }

        /// <summary>
        /// 确定文件是否已经改变
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool IsSameWith(string path)
        {
            return _FileHash.IsSameWith(path);
        }

        #endregion

#region page

        public string ModuleClass { get; set; }

        /// <summary>
        /// 工作区名字，同时也是文件名
        /// </summary>
        [JsonIgnore]
        public string ModuleTitle
        {
            // Derived from the file name and not serialized itself, so renaming an item means
            // changing _FileHash.FileName, as the container's Rename does.
            get => _FileHash.FileName;
        }

        public string ModuleImage { get; set; }

        /// <summary>
        /// 工作区的备注
        /// </summary>
        public string Remark { get; set; }

        public bool IsUserCustom { get; set; }

        public bool IsLock { get; set; }

#endregion

        public ModuleItem ConvertTo()
        {
            // Only page fields are copied; Modules, ModuleClasses, SortIndex and the file data do
            // not go into the ModuleItem.
            var item = new ModuleItem
            {
                ModuleClass = ModuleClass,
                ModuleTitle = ModuleTitle,
                ModuleImage = ModuleImage,
                Remark = Remark,
                IsUserCustom = IsUserCustom,
                IsLock = IsLock
            };
            return item;
        }
    }


}
