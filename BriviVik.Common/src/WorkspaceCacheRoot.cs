/*
 * Holds the root JSON document of the workspace cache, split into user and system containers.
 * Callers add, update, rename or remove entries through the root. Each of these marks it Modified
 * when something actually changed. FlushTo then writes the whole document to disk in one go, and
 * only if it is marked.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using BriviVik.Modules.Model;
using CyvaNix.Log;

namespace BriviVik.Common
{
    /// <summary>
    /// 工作区缓存的根节点-JSON对象.
    /// (使用Newtonsoft.JSON)
    /// </summary>
    public class WorkspaceCacheRoot
    {
        public WorkspaceCacheRoot()
        {
            User = new WorkspaceCacheContainer();
            System = new WorkspaceCacheContainer();
        }

        public string Version { get; set; } = "v0.1";


        /// <summary>
        /// 用户工作区（--格式化路径）
        /// </summary>
        public WorkspaceCacheContainer User { get; set; }

        /// <summary>
        /// 系统工作区
        /// </summary>
        public WorkspaceCacheContainer System { get; set; }

        /// <summary>
        /// 通过名字
        /// </summary>
        /// <returns></returns>
        public bool TryGetItemByName(string key, out WorkspaceCacheItem item)
        {
            // The user container is searched first, so a name held in both containers resolves to
            // the user entry.
            if (User.TryGetItemByName(key, out item))
            {
                return true;
            }
            if (System.TryGetItemByName(key, out item))
            {
                return true;
            }
            item = null;
            return false;
        }

        /// <summary>
        /// Rename
        /// 
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public bool Rename(string oldName, string newName)
        {
            // System is tried only when no user entry had oldName.
            if (User.Rename(oldName, newName))
            {
                Modified = true;
                return true;
            }
            else if (System.Rename(oldName, newName))
            {
                Modified = true;
                return true;
            }
            return false;
        }

        private void AddCore(WorkspaceCacheItem item, WorkspaceMode mode)
        {
            // A mode that is neither User nor System adds nothing.
            switch (mode)
            {
                case WorkspaceMode.User:
                    User.Add(item);
                    break;
                case WorkspaceMode.System:
                    System.Add(item);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// (Base path)更新文件缓存信息
        /// </summary>
        /// <param name="path"></param>
        /// <param name="item"></param>
        /// <param name="mode"></param>
        public void AddOrUpdateByPath(string path, PageDockAttr item, WorkspaceMode mode)
        {
            path = Path.GetFullPath(path);
            string moduleTitle = Path.GetFileNameWithoutExtension(path);
            // The title comes from the file name. A match in either container is updated where it
            // is, whatever mode is passed, and Modified is set only when Update reports a
            // difference.
            if (TryGetItemByName(moduleTitle, out WorkspaceCacheItem matchItem))
            {
                if (matchItem.Update(item, path))
                {
                    Modified = true;
                }
            }
            else
            {
                Add(new WorkspaceCacheItem(item, path), mode);
            }

        }

        /// <summary>
        /// Remove
        /// 
        /// </summary>
        /// <param name="key"></param>
        public void Remove(string key)
        {
            // Removes from User if it holds the key, and otherwise from System, so at most one
            // entry is removed.
            if (User.Remove(key))
            {
                Modified = true;
            }
            else if (System.Remove(key))
            {
                Modified = true;
            }
        }

        /// <summary>
        /// Being internal, this property is not serialized by Newtonsoft's default settings.
        /// </summary>
        internal bool Modified { get; set; }

        public void Add(WorkspaceCacheItem item, WorkspaceMode mode)
        {
            AddCore(item, mode);
            Modified = true;
        }

        /// <summary>
        /// 将数据非增量的写入
        /// </summary>
        /// <param name="path"></param>
        public void FlushTo(string path)
        {
            // Modified is cleared only after Write returns, so a failed write leaves the root
            // marked for the next flush.
            if (Modified)
            {
                Logger.Info("FlushTo: start....");
                Write(this, path);
                Modified = false;
                Logger.Info("FlushTo: end");
            }
        }


        /// <summary>
        /// 写入到本地文件
        /// </summary>
        /// <param name="root"></param>
        /// <param name="path"></param>
        static void Write(WorkspaceCacheRoot root, string path)
        {
            //To convert an object to a JSON string.
            var output = JsonConvert.SerializeObject(root);

            // The System property shadows the System namespace inside this class, so File is
            // reached through global::. CreateText replaces any existing file.
            using (var file = global::System.IO.File.CreateText(path))
            {
                file.Write(output);
            }
        }
    }


}
