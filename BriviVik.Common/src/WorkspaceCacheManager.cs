/*
 * Holds an in-memory index of workspace .sws files under the system and custom page roots. The
 * index has one folder tree per root, a per-mode lookup from folder path to tree node, per-mode
 * name-to-file maps, one map across all sources, and entries for built-in main pages. Build
 * reserves the built-in page names, scans both roots so the first file found for a name wins,
 * rebuilds the folder lookups, and then hands the name maps to the signed cache and the
 * abstraction manager. The public update methods keep the trees, lookups and maps in step as files
 * and folders change, and forward those changes to the workspace cache helpers. The plain
 * dictionaries are used without locking.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using CyvaNix.Log;
using System.Security.Cryptography;

namespace BriviVik.Common
{
    /// <summary>
    /// 工作区文件夹的全局控制,通过WorkspaceFolderCacheManager来形成树来进行全局更新
    /// 只通过WorkspaceFolderCacheManager管理文件缓存，保证了工作区文件名的唯一性
    /// 只可能被WindowSettingViewModel（不支持多线程，工作区的界面编排，本身就是手工操作）、JmWindowAction，WindowsManger（工作区的启动是后台操作）调用
    /// </summary>
    public class WorkspaceFolderCacheManager
    {
        public static readonly WorkspaceFolderCacheManager Instance = new WorkspaceFolderCacheManager();
        private WorkspaceFolderCacheManager()
        {
        }

        /// <summary>
        /// Maps a folder's full path to its node in the system tree. It is derived from the tree
        /// and refilled by ReBuildWorkspaceFolderDC.
        /// </summary>
        private Dictionary<string, WorkspaceFolder> htSystemWorkspaceFolder = new Dictionary<string, WorkspaceFolder>();

        private Dictionary<string, WorkspaceFolder> htCustomWorkspaceFolder = new Dictionary<string, WorkspaceFolder>();

        /// <summary>
        /// Every registered workspace name across built-in pages, system and custom files, mapped
        /// to its file path. Each duplicate check reads this map, which keeps names unique across
        /// modes.
        /// </summary>
        private Dictionary<string, string> htAllWorkspaceName = new Dictionary<string, string>();

        private Dictionary<string, string> htSystemWorkspaceName = new Dictionary<string, string>();

        private Dictionary<string, string> htCustomWorkspaceName = new Dictionary<string, string>();

        /// <summary>
        /// Settings for the built-in main pages, keyed by module title; IsBuildPage tests names
        /// against this.
        /// </summary>
        private Dictionary<string, SignedWorkSpaceSetting> htBuildPage = new Dictionary<string, SignedWorkSpaceSetting>();

        /// <summary>
        /// 在程序启动时分析工作区文件，测试工作区名字和路径之间存在稳定的对应关系，并且测试工作区放在那些文件夹下面
        /// 不支持多线程
        /// </summary>
        public void Build()
        {
            // The folder lookups are not cleared here; ReBuildWorkspaceFolderDC clears them after
            // the trees are rescanned.
            this.htAllWorkspaceName.Clear();
            this.htBuildPage.Clear();
            this.htSystemWorkspaceName.Clear();
            this.htCustomWorkspaceName.Clear();

            // Built-in names are registered before any scan, so a file with the same name on disk
            // is reported as a duplicate and dropped. System is scanned before custom, so the
            // system file wins when a name appears in both.
            this.CreateBuildPage();

            this.SystemWorkspaceFolder = this.ReadWorkspaceFolder(SystemConfig.SystemPagePath, ref this.htSystemWorkspaceName, true);
            this.CustomWorkspaceFolder = this.ReadWorkspaceFolder(SystemConfig.CustomPagePath, ref this.htCustomWorkspaceName, true);

            this.ReBuildWorkspaceFolderDC();

            SignedWorkspaceCacheManager.Instance.Build(htSystemWorkspaceName, htCustomWorkspaceName, htBuildPage);
            WorkspaceAbstractionManager.Instance.Build(htCustomWorkspaceName.Values.ToList(), htSystemWorkspaceName.Values.ToList());
        }

        private void ReBuildWorkspaceFolderDC()
        {
            this.htSystemWorkspaceFolder.Clear();
            this.htCustomWorkspaceFolder.Clear();
            // Dictionary.Add throws on a repeated key, so each folder path may appear only once in
            // a tree.
            BuildWorkspaceFolderDC(this.SystemWorkspaceFolder, ref this.htSystemWorkspaceFolder);
            BuildWorkspaceFolderDC(this.CustomWorkspaceFolder, ref htCustomWorkspaceFolder);
        }

        private void BuildWorkspaceFolderDC(WorkspaceFolder workspaceFolder, ref Dictionary<string, WorkspaceFolder> htWorkspaceFolder)
        {
            htWorkspaceFolder.Add(workspaceFolder.FullName, workspaceFolder);

            foreach (WorkspaceFolder childFolder in workspaceFolder.Childs)
            {
                BuildWorkspaceFolderDC(childFolder, ref htWorkspaceFolder);
            }
        }

        public WorkspaceFolder SystemWorkspaceFolder { get; private set; }

        public WorkspaceFolder CustomWorkspaceFolder { get; private set; }

        /// <summary>
        /// A title already registered is skipped, so a repeated title keeps its first entry. The
        /// setting points at title + ".sws" under the build page path. LastTime is set only when
        /// that file exists.
        /// </summary>
        private void CreateBuildPage()
        {
            foreach (var item in ModuleItemConstant.MainPages)
            {
                string name = item.ModuleTitle;
                if (!htAllWorkspaceName.ContainsKey(name))
                {
                    var filename = Path.Combine(Path.GetFullPath(SystemConfig.BuildPagePath), name + ".sws");
                    var signedWorkSpaceSetting = new SignedWorkSpaceSetting
                    {
                        Name = name,
                        IsSystem = true,
                        FromFile = false,
                        GroupName = string.Empty,
                        FileName = filename
                    };

                    this.htBuildPage.Add(name, signedWorkSpaceSetting);
                    htAllWorkspaceName.Add(name, filename);

                    if (File.Exists(filename))
                    {
                        signedWorkSpaceSetting.LastTime = File.GetLastWriteTime(filename);
                    }
                }
            }
        }

        public bool IsBuildPage(string workspaceName)
        {
            return this.htBuildPage.ContainsKey(workspaceName);
        }

        /// <summary>
        /// Scans a folder recursively: first its own .sws files, then each subdirectory. Each
        /// accepted file is added to the all-names map, the given per-mode map and the node. A name
        /// that is already registered keeps its earlier file, and the newer file is logged and
        /// skipped.
        /// </summary>
        public WorkspaceFolder ReadWorkspaceFolder(string workpath, ref Dictionary<string, string> htWorkspaceName, bool promptRepeat)
        {
            var res = new WorkspaceFolder();
            string fullname = Path.GetFullPath(workpath);
            res.FullName = fullname;
            res.Name = Path.GetFileName(fullname);

            foreach (string filename in Directory.EnumerateFiles(fullname, "*.sws", SearchOption.TopDirectoryOnly))
            {
                string name = Path.GetFileNameWithoutExtension(filename);
                if (htAllWorkspaceName.ContainsKey(name))
                {
                    string msg = "存在同名的工作区:" + name + ", 使用:" + htAllWorkspaceName[name] + ", 丢弃:" + filename;
                    Logger.Warn(msg);
                    // With promptRepeat false the duplicate is only logged; no message box is
                    // shown.
                    if (promptRepeat)
                    {
                        CyvaNix.Common.ClientMessage.ShowMessage("工作区初始化", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, msg);
                    }
                    continue;
                }
                htAllWorkspaceName.Add(name, filename);
                htWorkspaceName.Add(name, filename);
                res.Workspaces.Add(filename);
            }

            foreach (string childfolder in Directory.EnumerateDirectories(fullname, "*.*", SearchOption.TopDirectoryOnly))
            {
                WorkspaceFolder childWorkspaceFolder = ReadWorkspaceFolder(childfolder, ref htWorkspaceName, promptRepeat);
                res.Childs.Add(childWorkspaceFolder);
            }

            return res;
        }

        /// <summary>
        /// Removes the name from every map, whatever its mode.
        /// </summary>
        private void RemoveWorkspaceFromDC(string workspacename)
        {
            htAllWorkspaceName.Remove(workspacename);
            htSystemWorkspaceName.Remove(workspacename);
            htCustomWorkspaceName.Remove(workspacename);
        }

        /// <summary>
        /// The old name is dropped first. The new name is added only where it is absent, so an
        /// existing mapping for the new name is kept rather than overwritten.
        /// </summary>
        private void RenameWorkspaceFromDC(WorkspaceMode workspaceMode, string oldFileName, string newFileName)
        {
            var htWorkspaceName = ReadWorkspaceNameDC(workspaceMode);

            string oldWorkspaceName = Path.GetFileNameWithoutExtension(oldFileName);
            string newWorkspaceName = Path.GetFileNameWithoutExtension(newFileName);

            htAllWorkspaceName.Remove(oldWorkspaceName);
            htWorkspaceName.Remove(oldWorkspaceName);
            if (!htAllWorkspaceName.ContainsKey(newWorkspaceName))
            {
                htAllWorkspaceName.Add(newWorkspaceName, newFileName);
            }
            if (!htWorkspaceName.ContainsKey(newWorkspaceName))
            {
                htWorkspaceName.Add(newWorkspaceName, newFileName);
            }
        }

        /// <summary>
        /// Overwrites, so a name already mapped to another path now points to this file.
        /// </summary>
        public void UpdateWorkspaceFromDC(WorkspaceMode workspaceMode, string filename)
        {
            string workspacename = Path.GetFileNameWithoutExtension(filename);
            var htWorkspaceName = ReadWorkspaceNameDC(workspaceMode);
            htAllWorkspaceName[workspacename] = filename;
            htWorkspaceName[workspacename] = filename;
        }

        /// <summary>
        /// The file is removed from its folder node only when that folder is indexed. The name is
        /// dropped from the mode's map and from the all-names map, but not from the other mode's
        /// map.
        /// </summary>
        public void RemoveWorkspace(WorkspaceMode workspaceMode, string workspacename)
        {
            var htWorkspaceName = ReadWorkspaceNameDC(workspaceMode);
            if (htWorkspaceName.ContainsKey(workspacename))
            {
                string filename = htWorkspaceName[workspacename];
                string folder = Path.GetDirectoryName(filename);
                var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);
                if (htWorkspaceFolder.ContainsKey(folder))
                {
                    htWorkspaceFolder[folder].DeleteWorkspaceCacheOnFile(workspaceMode, filename);
                }

                htWorkspaceName.Remove(workspacename);
            }
            if (htAllWorkspaceName.ContainsKey(workspacename))
            {
                htAllWorkspaceName.Remove(workspacename);
            }
        }

        /// <summary>
        /// A folder that is not indexed yields an empty list without flushing. Otherwise the items
        /// are collected and then the abstraction manager is flushed.
        /// </summary>
        public List<WorkspaceCacheItem> ReadWorkspaceCaches(WorkspaceMode workspaceMode, string fullname, bool includeChildFolde)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);
            if (!htWorkspaceFolder.ContainsKey(fullname))
            {
                return new List<WorkspaceCacheItem>();
            }

            var res = htWorkspaceFolder[fullname].ReadWorkspaceCaches(workspaceMode, includeChildFolde);

            WorkspaceAbstractionManager.Instance.Flush();

            return res;
        }

        /// <summary>
        /// 授权页面调用
        /// </summary>
        /// <param name="isSystem"></param>
        /// <returns></returns>
        public List<WorkspaceCacheItem> ReadWorkspaceCaches(bool? isSystem = false)
        {
            var res = new List<WorkspaceCacheItem>();
            if (isSystem != null)
            {
                if ((bool)isSystem)
                {
                    res.AddRange(this.SystemWorkspaceFolder.ReadWorkspaceCaches(WorkspaceMode.System, true));
                }
                else
                {
                    res.AddRange(this.CustomWorkspaceFolder.ReadWorkspaceCaches(WorkspaceMode.User, true));
                }
            }
            else
            {
                res.AddRange(this.SystemWorkspaceFolder.ReadWorkspaceCaches(WorkspaceMode.System, true));
                res.AddRange(this.CustomWorkspaceFolder.ReadWorkspaceCaches(WorkspaceMode.User, true));
            }

            WorkspaceAbstractionManager.Instance.Flush();

            return res;
        }

        /// <summary>
        /// 判断文件夹下的工作区名字是否和现有工作区名字有冲突，存在冲突需要确认解决
        /// </summary>
        /// <param name="workspaceMode"></param>
        /// <param name="fullname"></param>
        /// <param name="listRepeatFile"></param>
        /// <returns></returns>
        public bool AskUpdateFolder(WorkspaceMode workspaceMode, string fullname, ref List<Tuple<string, string, string>> listRepeatFile)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);

            var htTmp = new Dictionary<string, string>();
            foreach (string filename in Directory.EnumerateFiles(fullname, "*.sws", SearchOption.AllDirectories))
            {
                string name = Path.GetFileNameWithoutExtension(filename);
                if (htAllWorkspaceName.ContainsKey(name))
                {
                    string indexedFile = htAllWorkspaceName[name];
                    if ((indexedFile.Length != filename.Length) || (string.Compare(indexedFile, filename) != 0))
                    {
                        listRepeatFile.Add(new Tuple<string, string, string>(name, indexedFile, filename));
                    }
                }
            }

            return listRepeatFile.Count == 0;
        }

        /// <summary>
        /// Each conflicting new file gets the first free suffix: for "Sales", with Sales_1 taken,
        /// the loop tries Sales_2. A suffix is skipped when it is registered or already chosen in
        /// this batch. The file is moved to the new name in its own directory. The index maps are
        /// not changed here.
        /// </summary>
        public void AutoRenameWorkspace(WorkspaceMode workspaceMode, List<Tuple<string, string, string>> listRepeatFile)
        {
            var dicTmp = new Dictionary<string, string>();
            foreach (var item in listRepeatFile)
            {
                int number = 1;
                string newName = string.Format("{0}_{1}", item.Item1, number);
                while (htAllWorkspaceName.ContainsKey(newName) || dicTmp.ContainsKey(newName))
                {
                    number++;
                    newName = string.Format("{0}_{1}", item.Item1, number);
                }
                string newFile = Path.Combine(Path.GetDirectoryName(item.Item3), newName + ".sws");
                dicTmp.Add(newName, newFile);
                Directory.Move(item.Item3, newFile);
            }
        }

        /// <summary>
        /// A folder missing from the lookup is attached as a new subtree under its nearest indexed
        /// ancestor. Otherwise its old file names are dropped and the folder is rescanned without
        /// prompts. The node's contents are replaced in place, so its parent keeps the same
        /// reference. The old and new path lists then go to the cache update.
        /// </summary>
        public void UpdateFolder(WorkspaceMode workspaceMode, string fullname)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);
            if (!htWorkspaceFolder.ContainsKey(fullname))
            {
                this.UpdateWorkspaceFolder(workspaceMode, fullname, false);
                return;
            }

            var existingFolder = htWorkspaceFolder[fullname];
            var itemmap = new List<string>();
            existingFolder.ReadAllWorkspacesOnFolder(ref itemmap);

            foreach (string filename in itemmap)
            {
                RemoveWorkspaceFromDC(Path.GetFileNameWithoutExtension(filename));
            }

            var htWorkspaceName = ReadWorkspaceNameDC(workspaceMode);
            var rereadFolder = ReadWorkspaceFolder(fullname, ref htWorkspaceName, false);
            existingFolder.Workspaces.Clear();
            existingFolder.Workspaces.AddRange(rereadFolder.Workspaces);
            existingFolder.Childs.Clear();
            existingFolder.Childs.AddRange(rereadFolder.Childs);

            // The lookup is rebuilt so it lists the rescanned child folders and no longer lists
            // removed ones.
            this.ReBuildWorkspaceFolderDC();


            var rereadItemmap = new List<string>();
            existingFolder.ReadAllWorkspacesOnFolder(ref rereadItemmap);

            WorkspaceCacheExtensions.UpdateByPath(workspaceMode, itemmap, rereadItemmap);
        }

        /// <summary>
        /// If the file's folder is not indexed, nothing is removed, not even the cache entry.
        /// Passing isflush false lets a caller delete several files and flush once.
        /// </summary>
        public void DeleteWorkspaceFile(WorkspaceMode workspaceMode, string filename, bool isflush = true)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);

            string folder = Path.GetDirectoryName(filename);
            if (!htWorkspaceFolder.ContainsKey(folder))
            {
                return;
            }

            htWorkspaceFolder[folder].DeleteWorkspaceCacheOnFile(workspaceMode, filename);

            string workspacename = Path.GetFileNameWithoutExtension(filename);
            RemoveWorkspaceFromDC(workspacename);
            WorkspaceCacheExtensions.Remove(workspacename);

            if (isflush)
            {
                WorkspaceAbstractionManager.Instance.Flush();
            }
        }

        /// <summary>
        /// The old file's folder must be indexed, or nothing changes. The new file is added to the
        /// node of the old file's folder, so the new name is expected in the same directory.
        /// </summary>
        public void ChangeWorkspaceFileName(WorkspaceMode workspaceMode, string oldFileName, string newFileName)
        {
            WorkspaceFolder originalFolder;

            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);

            string folder = Path.GetDirectoryName(oldFileName);
            if (!htWorkspaceFolder.ContainsKey(folder))
            {
                return;
            }
            originalFolder = htWorkspaceFolder[folder];

            originalFolder.DeleteWorkspaceCacheOnFile(workspaceMode, oldFileName);
            originalFolder.UpdateWorkspaceCacheOnFile(workspaceMode, newFileName);
            RenameWorkspaceFromDC(workspaceMode, oldFileName, newFileName);

            string oldWorkspaceName = Path.GetFileNameWithoutExtension(oldFileName);
            string newWorkspaceName = Path.GetFileNameWithoutExtension(newFileName);
            WorkspaceCacheExtensions.Rename(oldWorkspaceName, newWorkspaceName);
        }

        /// <summary>
        /// Built-in page names are skipped. A file in an unindexed folder first attaches that
        /// folder's subtree; if no indexed ancestor exists, the file is skipped. Only the accepted
        /// files are forwarded to the abstraction manager.
        /// </summary>
        public void UpdateWorkspaceFiles(WorkspaceMode workspaceMode, List<string> filelist)
        {

            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);

            var list = new List<string>(filelist.Count);

            foreach (string filename in filelist)
            {
                string name = Path.GetFileNameWithoutExtension(filename);
                if (IsBuildPage(name))
                {
                    continue;
                }

                string folder = Path.GetDirectoryName(filename);
                if ((!htWorkspaceFolder.ContainsKey(folder)) && (!this.UpdateWorkspaceFolder(workspaceMode, folder, true)))
                {
                    continue;
                }

                list.Add(filename);

                // A freshly attached folder's scan may already hold this file;
                // UpdateWorkspaceCacheOnFile ignores paths it already has, so no duplicate is
                // added.
                htWorkspaceFolder[folder].UpdateWorkspaceCacheOnFile(workspaceMode, filename);
                UpdateWorkspaceFromDC(workspaceMode, filename);
            }

            if (list.Count > 0)
            {
                WorkspaceAbstractionManager.Instance.UpdateByPath(list, workspaceMode);
            }
        }

        public void DeleteWorkspaceFiles(WorkspaceMode workspaceMode, List<string> filelist)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);

            foreach (string filename in filelist)
            {
                string folder = Path.GetDirectoryName(filename);
                if (htWorkspaceFolder.ContainsKey(folder))
                {
                    htWorkspaceFolder[folder].DeleteWorkspaceCacheOnFile(workspaceMode, filename);
                    string workspacename = Path.GetFileNameWithoutExtension(filename);
                    RemoveWorkspaceFromDC(workspacename);
                }
            }

            // The names of the whole list are passed on, including files whose folder was not indexed.
            WorkspaceCacheExtensions.Remove(filelist.Select(f => Path.GetFileNameWithoutExtension(f)).ToList());
        }

        /// <summary>
        /// The maps are always renamed. The tree nodes change only for source or destination
        /// folders that are indexed, so a destination outside the index leaves the file in the maps
        /// without a node.
        /// </summary>
        public void MoveWorkspaceFiles(WorkspaceMode workspaceMode, string srcfilename, string destfilename)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);

            string srcFolder = Path.GetDirectoryName(srcfilename);
            if (htWorkspaceFolder.ContainsKey(srcFolder))
            {
                htWorkspaceFolder[srcFolder].DeleteWorkspaceCacheOnFile(workspaceMode, srcfilename);
            }

            RenameWorkspaceFromDC(workspaceMode, srcfilename, destfilename);

            string destFolder = Path.GetDirectoryName(destfilename);
            if (htWorkspaceFolder.ContainsKey(destFolder))
            {
                htWorkspaceFolder[destFolder].UpdateWorkspaceCacheOnFile(workspaceMode, destfilename);
            }
        }

        /// <summary>
        /// 仅仅在文件创建时调用（目前都是工作区编辑器中的文件是系统的工作区文件还是我的工作区文件的案例，或者英文升级过程中传入系统）
        /// </summary>
        /// <param name="workspaceMode"></param>
        /// <param name="folder"></param>
        /// <param name="promptRepeat"></param>
        /// <returns></returns>
        private bool UpdateWorkspaceFolder(WorkspaceMode workspaceMode, string folder, bool promptRepeat)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);

            string fullname = folder;

            while (!htWorkspaceFolder.ContainsKey(folder))
            {
                fullname = folder;
                folder = System.IO.Path.GetDirectoryName(folder);
                if (string.IsNullOrEmpty(folder))
                {
                    return false;
                }
            }

            var htWorkspaceName = ReadWorkspaceNameDC(workspaceMode);
            WorkspaceFolder newWorkspaceFolder = ReadWorkspaceFolder(fullname, ref htWorkspaceName, promptRepeat);
            htWorkspaceFolder[folder].Childs.Add(newWorkspaceFolder);
            // Only the new subtree is added to the lookup; a full rebuild is not needed here.
            this.BuildWorkspaceFolderDC(newWorkspaceFolder, ref htWorkspaceFolder);
            return true;
        }

        /// <summary>
        /// Any mode other than System is treated as custom; the same holds in ReadWorkspaceNameDC.
        /// </summary>
        private Dictionary<string, WorkspaceFolder> ReadWorkspaceFolerDC(WorkspaceMode workspaceMode)
        {
            if (workspaceMode == WorkspaceMode.System)
            {
                return this.htSystemWorkspaceFolder;
            }
            else
            {
                return this.htCustomWorkspaceFolder;
            }
        }

        private Dictionary<string, string> ReadWorkspaceNameDC(WorkspaceMode workspaceMode)
        {
            if (workspaceMode == WorkspaceMode.System)
            {
                return this.htSystemWorkspaceName;
            }
            else
            {
                return this.htCustomWorkspaceName;
            }
        }

        /// <summary>
        /// 在文件夹创建后执行
        /// </summary>
        /// <param name="workspaceMode"></param>
        /// <param name="folder"></param>
        public void CreateWorkspaceFolder(WorkspaceMode workspaceMode, string folder)
        {
            // The result is ignored, so a folder with no indexed ancestor is silently left out.
            this.UpdateWorkspaceFolder(workspaceMode, folder, true);
        }

        /// <summary>
        /// Detaches the node from its parent and drops the name of every file in the subtree. Those
        /// names go to the cache removal in one batch, and the lookup is rebuilt so the removed
        /// paths disappear.
        /// </summary>
        public void DeleteWorkspaceFolder(WorkspaceMode workspaceMode, string folder)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);
            if (!htWorkspaceFolder.ContainsKey(folder))
            {
                return;
            }

            var workspacefolder = htWorkspaceFolder[folder];
            var parentFolder = ReadWorkspaceParentFolder(workspaceMode, folder);
            parentFolder.DeleteWorkspaceChildFolder(workspacefolder);

            var itemmap = new List<string>();

            workspacefolder.ReadAllWorkspacesOnFolder(ref itemmap);
            if (itemmap.Count > 0)
            {
                var itemlist = new List<string>(itemmap.Count);
                foreach (string filename in itemmap)
                {
                    string workspacename = Path.GetFileNameWithoutExtension(filename);
                    itemlist.Add(workspacename);
                    RemoveWorkspaceFromDC(workspacename);
                }

                WorkspaceCacheExtensions.Remove(itemlist);
            }

            this.ReBuildWorkspaceFolderDC();
        }

        /// <summary>
        /// 主要完成界面工作模式下的工作区文件夹改名
        /// </summary>
        /// <param name="workspaceMode"></param>
        /// <param name="oldfolder"></param>
        /// <param name="newfolder"></param>
        public void UpdateWorkspaceFolder(WorkspaceMode workspaceMode, string oldfolder, string newfolder)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);

            if (!htWorkspaceFolder.ContainsKey(oldfolder))
            {
                return;
            }

            var workspacefolder = htWorkspaceFolder[oldfolder];
            var parentFolder = ReadWorkspaceParentFolder(workspaceMode, oldfolder);
            parentFolder.DeleteWorkspaceChildFolder(workspacefolder);

            var itemmap = new List<string>();
            workspacefolder.ReadAllWorkspacesOnFolder(ref itemmap);
            foreach (string filename in itemmap)
            {
                RemoveWorkspaceFromDC(Path.GetFileNameWithoutExtension(filename));
            }

            var htWorkspaceName = ReadWorkspaceNameDC(workspaceMode);
            workspacefolder = ReadWorkspaceFolder(newfolder, ref htWorkspaceName, true);
            parentFolder = ReadWorkspaceParentFolder(workspaceMode, newfolder);
            parentFolder.Childs.Add(workspacefolder);

            this.ReBuildWorkspaceFolderDC();


            var newItemmap = new List<string>();
            workspacefolder.ReadAllWorkspacesOnFolder(ref newItemmap);
            if (newItemmap.Count > 0)
            {
                WorkspaceAbstractionManager.Instance.UpdateByPath(newItemmap, workspaceMode);
            }
        }

        /// <summary>
        /// When the parent is not indexed, this falls back to the root folder of the mode.
        /// </summary>
        private WorkspaceFolder ReadWorkspaceParentFolder(WorkspaceMode workspaceMode, string folder)
        {
            var htWorkspaceFolder = ReadWorkspaceFolerDC(workspaceMode);
            string parentFolder = Path.GetDirectoryName(folder);
            if (!htWorkspaceFolder.ContainsKey(parentFolder))
            {
                if (workspaceMode != WorkspaceMode.System)
                {
                    return this.CustomWorkspaceFolder;
                }
                else
                {
                    return this.SystemWorkspaceFolder;
                }
            }

            return htWorkspaceFolder[parentFolder];
        }
    }

    /// <summary>
    /// 记录工作区文件夹的树形结构
    /// </summary>
    public class WorkspaceFolder
    {
        public string Name { get; set; }

        public string FullName { get; set; }

        public List<string> Workspaces { get; set; } = new List<string>();

        public List<WorkspaceFolder> Childs { get; set; } = new List<WorkspaceFolder>();

        /// <summary>
        /// Collects this folder's items before its children's, depth first. A path for which no
        /// cache item is returned is skipped.
        /// </summary>
        public List<WorkspaceCacheItem> ReadWorkspaceCaches(WorkspaceMode workspaceMode, bool includeChildFolder)
        {
            var res = new List<WorkspaceCacheItem>();

            foreach (string filename in this.Workspaces)
            {
                WorkspaceCacheItem workspaceCache;
                if (WorkspaceAbstractionManager.Instance.TryGetOrReadItemByPath(filename, workspaceMode, out workspaceCache))
                {
                    res.Add(workspaceCache);
                }
            }

            if (includeChildFolder)
            {
                foreach (WorkspaceFolder folder in Childs)
                {
                    res.AddRange(folder.ReadWorkspaceCaches(workspaceMode, includeChildFolder));
                }
            }

            return res;
        }

        /// <summary>
        /// Appends this folder's paths, then each child's in turn, to the caller's list without
        /// clearing it.
        /// </summary>
        public void ReadAllWorkspacesOnFolder(ref List<string> listWorkspaces)
        {
            listWorkspaces.AddRange(this.Workspaces);
            foreach (WorkspaceFolder folder in Childs)
            {
                folder.ReadAllWorkspacesOnFolder(ref listWorkspaces);
            }
        }

        /// <summary>
        /// A path already present is ignored, so calling this twice does not list the file twice.
        /// </summary>
        public void UpdateWorkspaceCacheOnFile(WorkspaceMode workspaceMode, string filename)
        {
            if (!this.Workspaces.Contains(filename))
            {
                this.Workspaces.Add(filename);
            }
        }

        /// <summary>
        /// Removes the first matching path; a path not in the list leaves the folder unchanged.
        /// </summary>
        public void DeleteWorkspaceCacheOnFile(WorkspaceMode workspaceMode, string filename)
        {
            this.Workspaces.Remove(filename);
        }

        public void DeleteWorkspaceChildFolder(WorkspaceFolder folder)
        {
            this.Childs.Remove(folder);
        }
    }
}
