/*
 * Manages workspace folders (groups) and the .sws workspace files in them, under a page root
 * chosen by IsSystemWorkspace. Each operation first changes the disk and then updates
 * WorkspaceFolderCacheManager and the SignedWorkspaceCacheManager entries so their file paths and
 * group names match the new location. SelectedGroup is the shared state that relative names are
 * resolved against, and its setter copies the value into SysGlobals. The view supplies the
 * RefreshGroups, RefreshWorkspaces and FocuseToSeletedGroup callbacks, which are called after a
 * change. Any of these callbacks may be null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Services;
using BriviVik.Entities;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace CalvaVia.ViewModel.Common
{
    /// <summary>
    /// 工作区视图模型
    /// </summary>
    public class UserWorkspaceViewModel : ViewModelCore
    {
        /// <summary>
        /// 工作区目录是否为系统工作区
        /// </summary>
        public bool IsSystemWorkspace { get; set; }

        /// <summary>
        /// 页面文件路径
        /// </summary>
        public string PagePath
        {
            // Both roots are returned as full paths, so SelectedGroup and the prefix lengths used
            // below are compared in one absolute form.
            get { return IsSystemWorkspace ? Path.GetFullPath(SystemConfig.SystemPagePath) : Path.GetFullPath(SystemConfig.CustomPagePath); }
        }

        /// <summary>
        /// 工作区缓存模式
        /// </summary>
        public WorkspaceMode WorkspaceCacheMode
        {
            // This value is passed to every WorkspaceFolderCacheManager call, so system and user
            // folders are cached separately.
            get { return IsSystemWorkspace ? WorkspaceMode.System : WorkspaceMode.User; }
        }

        /// <summary>
        /// A null or empty value means the page root itself is selected.
        /// </summary>
        private string selectedGroup;
        /// <summary>
        /// 现在选择的工作区分组
        /// </summary>
        public string SelectedGroup
        {
            // Falls back to PagePath, so callers always get a folder to combine names with, even
            // before anything is selected.
            get
            {
                return string.IsNullOrEmpty(selectedGroup) ? PagePath : selectedGroup;
            }
            set
            {
                selectedGroup = value;
                this.RaisePropertyChanged();
                // Only the global for the current mode is updated, so the system and user
                // selections are remembered separately.
                if (IsSystemWorkspace)
                {
                    SysGlobals.CurrentSystemWsPath = selectedGroup;
                }
                else
                {
                    SysGlobals.CurrentUserWsPath = selectedGroup;
                }
            }
        }
        /// <summary>
        /// 工作区缓存列表
        /// </summary>
        public List<WorkspaceCacheItem> WorkspaceList { get; set; } = new List<WorkspaceCacheItem>();

        /// <summary>
        /// Callbacks are assigned by the view and are invoked with ?. wherever they are used, so
        /// leaving them unset only skips the UI refresh.
        /// </summary>
        public Action RefreshGroups;
        public Action RefreshWorkspaces;
        public Action FocuseToSeletedGroup;

        private DelegateCommand<string> deleteGroupCmd;
        /// <summary>
        /// 删除工作区分组命令
        /// </summary>
        public DelegateCommand<string> DeleteGroupCmd
        {
            // Each command is created on the first get and then cached, so bindings always receive
            // the same instance.
            get { return deleteGroupCmd ?? (deleteGroupCmd = new DelegateCommand<string>(DeleteGroupCmdExecute)); }
        }

        private DelegateCommand<Tuple<string, string>> modifyGroupCmd;
        /// <summary>
        /// 修改工作区分组命令
        /// </summary>
        public DelegateCommand<Tuple<string, string>> ModifyGroupCmd
        {
            get { return modifyGroupCmd ?? (modifyGroupCmd = new DelegateCommand<Tuple<string, string>>(ModifyGroupCmdExecute)); }
        }

        private DelegateCommand<string> addNewGroupCmd;
        /// <summary>
        /// 新增工作区分组命令
        /// </summary>
        public DelegateCommand<string> AddNewGroupCmd
        {
            get { return addNewGroupCmd ?? (addNewGroupCmd = new DelegateCommand<string>(AddNewGroupCmdExecute)); }
        }

        private DelegateCommand<string> selectGroupCmd;
        /// <summary>
        /// 选择工作区分组命令
        /// </summary>
        public DelegateCommand<string> SelectGroupCmd
        {
            get { return selectGroupCmd ?? (selectGroupCmd = new DelegateCommand<string>(SelectGroupCmdExecute)); }
        }

        private DelegateCommand<ModuleItem> deleteWorkspaceCmd;
        /// <summary>
        /// 删除工作区命令
        /// </summary>
        public DelegateCommand<ModuleItem> DeleteWorkspaceCmd
        {
            get { return deleteWorkspaceCmd ?? (deleteWorkspaceCmd = new DelegateCommand<ModuleItem>(DeleteWorkspaceCmdExecute)); }
        }

        /// <summary>
        /// 默认构造方法
        /// </summary>
        public UserWorkspaceViewModel()
        {

        }

        /// <summary>
        /// 获取新的工作组名称
        /// </summary>
        /// <returns></returns>
        public string GetNewWorkspaceGroupName()
        {
            // The candidate name is the prefix followed by a number starting at 1. For example, if
            // 目录1 and 目录2 exist in the selected group, the result is 目录3.
            var prefix = "目录";
            string dir = prefix;
            var dirs = Directory.GetDirectories(SelectedGroup);
            for (int i = 1; i < short.MaxValue; i++)
            {
                dir = Path.GetFullPath(Path.Combine(SelectedGroup, prefix + i));
                // This test relies on GetDirectories returning paths in the same absolute form as
                // the candidate, which holds when SelectedGroup is already a full path, as
                // PagePath is.
                if (!dirs.Contains(dir))
                {
                    break;
                }
            }
            return Path.GetFileName(dir);
        }

        /// <summary>
        /// 获取选中分组的工作区列表
        /// </summary>
        /// <param name="selectedGroup">选中的分组</param>
        /// <param name="isAll">所有子目录</param>
        public IEnumerable<WorkspaceCacheItem> GetSelectedGroupWorkspaceList(string selectedGroup, bool isAll = false)
        {
            // The list is ordered by SortIndex, then newest FileLastTime first. ToArray takes a
            // snapshot, so the result is fixed before later disk changes.
            return WorkspaceFolderCacheManager.Instance.ReadWorkspaceCaches(WorkspaceCacheMode, Path.GetFullPath(selectedGroup), isAll)
                                               .OrderBy(it => it.SortIndex).ThenByDescending(it => it.FileLastTime).ToArray();
        }

        /// <summary>
        /// 加载选中分组的工作区列表
        /// </summary>
        public void LoadWorkspaceList()
        {
            // The list is cleared and refilled in place, so existing references to it see the new
            // contents.
            WorkspaceList.Clear();
            WorkspaceList.AddRange(GetSelectedGroupWorkspaceList(SelectedGroup));
        }

        #region 工作区分组

        /// <summary>
        /// 新增一个工作区分组
        /// </summary>
        /// <param name="groupName"></param>
        private void AddNewGroupCmdExecute(string groupName)
        {
            // Only null or empty is rejected here. A name made of whitespace passes this check.
            if (string.IsNullOrEmpty(groupName))
            {
                ClientMessage.ShowMessage(Resources.Prompt, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "工作区目录名不能为空");
                return;
            }
            string folderPath = Path.Combine(SelectedGroup, groupName);
            // The selection moves to the new folder only when it is actually created. The cache
            // entry is created whether or not the folder already existed.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
                SelectedGroup = folderPath;
            }
            WorkspaceFolderCacheManager.Instance.CreateWorkspaceFolder(WorkspaceCacheMode, folderPath);
        }

        /// <summary>
        /// 删除一个工作区分组
        /// </summary>
        /// <param name="groupName"></param>
        private void DeleteGroupCmdExecute(string groupName)
        {
            // The page root itself is refused. The command acts on SelectedGroup, whichever folder
            // that is.
            if (SelectedGroup == Path.GetFullPath(PagePath))
            {
                ClientMessage.ShowMessage(Resources.Prompt, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "工作区目录不能被删除");
                return;
            }
            try
            {
                // The folder is removed from disk before its cache entry. If either step throws,
                // the error is shown and the steps after it are skipped.
                FileHelper.DeleteDirectory(SelectedGroup);
                WorkspaceFolderCacheManager.Instance.DeleteWorkspaceFolder(WorkspaceCacheMode, SelectedGroup);
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(Resources.Prompt, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "删除工作区目录失败:" + ex.Message);
            }
            finally
            {
                RefreshGroups?.Invoke();
            }
            // After the delete, the selection moves up to the parent folder, and the view is asked
            // to focus it.
            SelectedGroup = Directory.GetParent(SelectedGroup).FullName;
            FocuseToSeletedGroup?.Invoke();
        }

        /// <summary>
        /// 修改一个工作区分组
        /// </summary>
        /// <param name="groupNames"></param>
        private void ModifyGroupCmdExecute(Tuple<string, string> groupNames)
        {
            // Item1 is the current folder path and Item2 the new path.
            if (string.IsNullOrWhiteSpace(groupNames.Item2))
            {
                ClientMessage.ShowMessage(Resources.Prompt, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "工作区目录名不能为空");
                return;
            }
            // The comparison ignores case, so a rename that only changes letter case is treated as
            // no change and does nothing.
            if (Path.GetFullPath(groupNames.Item1).ToLower() == Path.GetFullPath(groupNames.Item2).ToLower())
            {
                return;
            }
            try
            {
                Directory.Move(groupNames.Item1, groupNames.Item2);
                WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFolder(WorkspaceCacheMode, groupNames.Item1, groupNames.Item2);

                //更新保存过的信号工作区目录
                var wsSettings = Directory.EnumerateFiles(groupNames.Item2, "*.sws", SearchOption.AllDirectories);
                // The +1 skips the separator after the root. For example, root C:\P gives 5, so
                // folder C:\P\A\B gives group name "A\B".
                var pagePathLength = Path.GetFullPath(PagePath).Length + 1;
                foreach (var filePath in wsSettings)
                {
                    var importWorkSpaceName = Path.GetFileNameWithoutExtension(filePath);
                    var folder = Path.GetDirectoryName(filePath);
                    string groupName = string.Empty;
                    // A file directly in the root has a folder 1 character shorter than
                    // pagePathLength, so its group name stays empty.
                    if (folder.Length > pagePathLength)
                    {
                        groupName = folder.Substring(pagePathLength);
                    }
                    // Signed settings are looked up by file name without extension. Files with no
                    // such entry are skipped.
                    var wsSetting = SignedWorkspaceCacheManager.Instance.Get(importWorkSpaceName);
                    if (wsSetting != null)
                    {
                        wsSetting.FileName = filePath;
                        wsSetting.GroupName = groupName;
                    }
                }
                // Selecting the renamed folder also reloads or refreshes the workspace list.
                SelectGroupCmdExecute(groupNames.Item2);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("UserWorkspaceViewModel.ModifyGroupCmdExecute 发生异常:", ex);
            }
            finally
            {
                RefreshGroups?.Invoke();
                FocuseToSeletedGroup?.Invoke();
            }
        }

        /// <summary>
        /// 移动工作区分组
        /// </summary>
        /// <param name="moveSourcePath">移动来源</param>
        /// <param name="moveDestPath">移动目的</param>
        public void MoveGroup(string moveSourcePath, string moveDestPath)
        {
            // Records whether Directory.Move succeeded, so the finally block can tell a failed
            // move from a completed one.
            bool moved = false;
            try
            {
                //更改的是文件夹的名字, 所以要修改该文件夹及其子文件,子文件夹的绝对路径
                var oldDirItems = GetSelectedGroupWorkspaceList(moveSourcePath, true);
                Directory.Move(moveSourcePath, moveDestPath);
                moved = true;
                WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFolder(WorkspaceCacheMode, moveSourcePath, moveDestPath);

                var workspaceRoot = Path.GetFullPath(PagePath);
                var moveSource = Path.GetFullPath(moveSourcePath);
                var moveDest = Path.GetFullPath(moveDestPath);
                var workspaceRootLength = workspaceRoot.Length + 1;

                // Worked example: source C:\P\A and file C:\P\A\B\x.sws give the relative part
                // "B\x.sws". With destination C:\P\C, the new path is C:\P\C\B\x.sws, and against
                // root C:\P the group name is "C\B".
                var sourceLength = moveSource.Length + 1;
                foreach (WorkspaceCacheItem item in oldDirItems)
                {
                    var wsSetting = SignedWorkspaceCacheManager.Instance.Get(item.ModuleTitle);
                    if (wsSetting != null)
                    {
                        // This assumes every signed setting found here has a FileName that starts
                        // with the source folder path.
                        string oldFilePath = wsSetting.FileName.Substring(sourceLength);
                        string newFilePath = Path.Combine(moveDest, oldFilePath);
                        string folder = Path.GetDirectoryName(newFilePath);
                        string groupName = string.Empty;
                        if (folder.Length > workspaceRootLength)
                        {
                            groupName = folder.Substring(workspaceRootLength);
                        }
                        wsSetting.FileName = newFilePath;
                        wsSetting.GroupName = groupName;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, before or after the move, is shown to the user in an alert.
                ClientMessage.Alert(Resources.Prompt, ex.Message);
            }
            finally
            {
                RefreshGroups?.Invoke();
                // The selection moves to the destination only once the folder has actually moved.
                if (moved)
                {
                    SelectedGroup = moveDestPath;
                }
                FocuseToSeletedGroup?.Invoke();
            }
        }

        /// <summary>
        /// 选取一个工作区分组
        /// </summary>
        /// <param name="workspaceGroup"></param>
        public void SelectGroupCmdExecute(string workspaceGroup)
        {
            SelectedGroup = workspaceGroup;
            // If the view has not registered a refresh callback, the list is reloaded directly so
            // WorkspaceList still matches the selection.
            if (RefreshWorkspaces == null)
            {
                LoadWorkspaceList();
            }
            else
            {
                RefreshWorkspaces();
            }
        }

        #endregion 工作区分组

        #region 工作区

        /// <summary>
        /// 删除工作区页面
        /// </summary>
        /// <param name="pageModule"></param>
        void DeleteWorkspaceCmdExecute(ModuleItem pageModule)
        {
            // A null item is ignored. Otherwise removal is handed to the
            // IOperationOnWorkspaceService resolved from the service locator.
            if (pageModule == null) return;
            ServiceLocator.Current.GetInstance<IOperationOnWorkspaceService>().Remove(pageModule);
        }

        /// <summary>
        /// 移动工作区文件到其他目录
        /// </summary>
        /// <param name="wsNames"></param>
        /// <param name="destPath"></param>
        public void MoveWsToOtherDirectory(string[] wsNames, string destPath)
        {
            // Each name is moved on its own, and errors are caught per file, so one failure does
            // not stop the others. EndMove runs once after the whole batch.
            if (wsNames == null)
            {
                return;
            }
            foreach (var item in wsNames)
            {
                MoveWsToOtherDirectory(item, destPath);
            }
            EndMove();
        }

        private void MoveWsToOtherDirectory(string wsName, string destPath)
        {
            if (string.IsNullOrWhiteSpace(wsName) || string.IsNullOrWhiteSpace(destPath))
            {
                return;
            }
            // Names are given without extension and are resolved against the currently selected
            // group.
            var sourcePath = Path.Combine(SelectedGroup, wsName + ".sws");
            var destFilePath = Path.Combine(destPath, Path.GetFileName(sourcePath));
            // A move onto the same file, compared case-insensitively, is skipped.
            if (string.Compare(Path.GetFullPath(sourcePath), Path.GetFullPath(destFilePath), true) == 0)
            {
                return;
            }
            try
            {
                // Overwriting an existing file needs a Yes from the user. Any other answer leaves
                // both files untouched.
                if (File.Exists(destFilePath))
                {
                    var result = System.Windows.Forms.MessageBox.Show("该目录中已存在工作区"
                                                                      + Path.GetFileNameWithoutExtension(destFilePath) + "，是否覆盖？",
                        Resources.Prompt,
                        System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                    if (result != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }
                    // The existing file is deleted first so that File.Move can write to the
                    // destination path.
                    File.Delete(destFilePath);
                }
                File.Move(sourcePath, destFilePath);
                WorkspaceFolderCacheManager.Instance.MoveWorkspaceFiles(WorkspaceCacheMode, sourcePath, destFilePath);
                var wsSetting = SignedWorkspaceCacheManager.Instance.Get(wsName);
                if (wsSetting != null)
                {
                    var startPath = Path.GetFullPath(PagePath);
                    var endPath = Path.GetFullPath(destPath);
                    string groupName = string.Empty;
                    // A destination equal to the page root leaves the group name empty. For a
                    // deeper folder, the root and its separator are cut off, so C:\P\X\Y under
                    // root C:\P gives "X\Y".
                    if (endPath.Length > startPath.Length)
                    {
                        groupName = endPath.Substring(startPath.Length + 1);
                    }
                    wsSetting.GroupName = groupName;
                    wsSetting.FileName = destFilePath;
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("UserWorkspaceViewModel.MoveWsToOtherDirectory 发生异常:", ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Reloads the list for the current selection, then lets the view refresh and refocus the
        /// group.
        /// </summary>
        private void EndMove()
        {
            LoadWorkspaceList();
            RefreshWorkspaces?.Invoke();
            FocuseToSeletedGroup?.Invoke();
        }
        #endregion
    }
}
