/*
 * Keeps a thread-safe cache of signed workspace settings, keyed by workspace file name without
 * extension. The constructor records, for the system and custom page roots, the index just past
 * each root path, so a file's directory can be cut down to a group name relative to its root.
 * Build fills the cache from built-in pages first, then system files, then custom files; TryAdd
 * keeps the first entry for a name, so an earlier source wins a clash. Read returns a cached entry
 * or builds an uncached one, New builds one and overwrites, and the remaining members look up,
 * patch, add or remove entries directly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using BriviVik.Modules.Model;

namespace BriviVik.Common
{
    /// <summary>
    /// Signed WorkSpace 缓存,相当于用于快速获取授权页面的一些信息
    /// <para>Build直接改cache,所以不存在客户端查询并发问题,但是没必要先最后刷新wpa</para>
    /// </summary>
    public class SignedWorkspaceCacheManager
    {
        public static readonly SignedWorkspaceCacheManager Instance = new SignedWorkspaceCacheManager();
        private SignedWorkspaceCacheManager()
        {
            string rootFullPath = Path.GetFullPath(SystemConfig.SystemPagePath);
            // The stored index is the trimmed root length plus one, which skips the separator
            // after the root. For a root of C:\Pages\System (15 characters), group names start at
            // index 16.
            systemGroupNameStartIndex = GetTailSeperatorIndex(rootFullPath);

            rootFullPath = Path.GetFullPath(SystemConfig.CustomPagePath);
            customGroupNameStartIndex = GetTailSeperatorIndex(rootFullPath);
        }

        private int systemGroupNameStartIndex;

        private int customGroupNameStartIndex;

        private readonly ConcurrentDictionary<string, SignedWorkSpaceSetting> dict = new ConcurrentDictionary<string, SignedWorkSpaceSetting>();

        public void Build(
            Dictionary<string, string> sysworkspacedc
           , Dictionary<string, string> custworkspacedc
           , Dictionary<string, SignedWorkSpaceSetting> buildworkspacedc
           )
        {
            // 在 BuildPage中存在
            foreach (var keypair in buildworkspacedc)
            {
                // Built-in pages go in first so their names take precedence over same-named files
                // found on disk.
                dict.TryAdd(keypair.Key, keypair.Value);
            }
            // 在 wscache中存在
            foreach (var keypair in sysworkspacedc)
            {
                var setting = CreateSignedWorkSpaceSetting(keypair.Key, keypair.Value, systemGroupNameStartIndex);
                // Only entries from the system folder are flagged; custom entries keep the default
                // value.
                setting.IsSystem = true;
                dict.TryAdd(keypair.Key, setting);
            }
            foreach (var keypair in custworkspacedc)
            {
                dict.TryAdd(keypair.Key, CreateSignedWorkSpaceSetting(keypair.Key, keypair.Value, customGroupNameStartIndex));
            }
        }

        /// <summary>
        /// The group name is the file's directory with the root prefix cut off. With a start index
        /// of 16, C:\Pages\System\Sales\A.sws gives directory C:\Pages\System\Sales (21
        /// characters), so the group is "Sales". A file directly in the root has a 15-character
        /// directory, which is not longer than 16, so the group is empty. LastTime comes from the
        /// file's last write time.
        /// </summary>
        private static SignedWorkSpaceSetting CreateSignedWorkSpaceSetting(string name, string filename, int groupNameStartIndex)
        {
            string GetGroupName()
            {
                string fullPath = Path.GetDirectoryName(filename);
                if (fullPath.Length > groupNameStartIndex)
                    return fullPath.Substring(groupNameStartIndex);
                return string.Empty;
            }
            var groupName = GetGroupName();
            return new SignedWorkSpaceSetting
            {
                Name = name,
                FileName = filename,
                GroupName = groupName,
                LastTime = File.GetLastWriteTime(filename)
            };
        }

        /// <summary>
        /// A cached entry is returned whatever the mode. A miss builds a fresh setting from the
        /// path and mode without storing it, so repeated misses rebuild it each time.
        /// </summary>
        public SignedWorkSpaceSetting Read(WorkspaceMode mode, string filename)
        {

            //name构造与上面一致
            string name = Path.GetFileNameWithoutExtension(filename);
            if (dict.ContainsKey(name))
                return dict[name];

            int startIndex = this.customGroupNameStartIndex;
            if (mode == WorkspaceMode.System)
            {
                startIndex = this.systemGroupNameStartIndex;
            }

            //拆分group时，在 wsedit请求时，会到达这里
            return CreateSignedWorkSpaceSetting(name, filename, startIndex);
        }

        /// <summary>
        /// Unlike Build and UnsafeAdd, this overwrites any entry with the same name, so a renamed
        /// or recreated file replaces the stale setting.
        /// </summary>
        public void New(WorkspaceMode mode, string filename)
        {
            string name = Path.GetFileNameWithoutExtension(filename);

            //name构造与上面一致
            int startIndex = this.customGroupNameStartIndex;
            if (mode == WorkspaceMode.System)
            {
                startIndex = this.systemGroupNameStartIndex;
            }

            var info = CreateSignedWorkSpaceSetting(name, filename, startIndex);

            //如果是重新命令,覆盖之
            dict[name] = info;
        }

        /// <summary>
        /// A null name returns null instead of reaching the dictionary, which would throw on a null
        /// key.
        /// </summary>
        public SignedWorkSpaceSetting Get(string name)
        {
            if (name == null || !dict.TryGetValue(name, out SignedWorkSpaceSetting info))
                return null;
            return info;
        }

        public bool Contains(string name)
        {
            return dict.ContainsKey(name);
        }

        public IEnumerable<SignedWorkSpaceSetting> GetAllWithPage()
        {
            return this.dict.Values;
        }

        /// <summary>
        /// Changes the cached setting object in place. An unknown name leaves the cache unchanged
        /// and returns false.
        /// </summary>
        public bool TrySetPage(string name, PageDockAttr pageAttr)
        {
            if (!dict.TryGetValue(name, out var setting))
                return false;
            setting.PageAttr = pageAttr;
            return true;
        }

        /// <summary>
        /// Overwrites any existing entry, whereas UnsafeAdd leaves an existing entry untouched.
        /// </summary>
        public void UnsafeSet(string name, SignedWorkSpaceSetting setting)
        {
            this.dict[name] = setting;
        }

        public void UnsafeAdd(string name, SignedWorkSpaceSetting setting)
        {
            this.dict.TryAdd(name, setting);
        }

        private void UnsafeRemoveCore(string name)
        {
            this.dict.TryRemove(name, out var _);
        }

        /// <summary>
        /// 非线程安全
        /// </summary>
        /// <param name="name"></param>
        public void UnsafeRemove(string name)
        {
            UnsafeRemoveCore(name);
        }

        /// <summary>
        /// 非线程安全,批量移除名称对应的工作区缓存(提高效率)
        /// </summary>
        /// <param name="names"></param>
        public void UnsafeRemove(IEnumerable<string> names)
        {
            // Each name is removed on its own; names that are not cached are ignored by TryRemove.
            names.ForEach(x => UnsafeRemoveCore(x));
        }

        private static int GetTailSeperatorIndex(string rootFullPath)
        {
            return rootFullPath.TrimEndDirectorySeperator().Length + 1;
        }
    }
}
