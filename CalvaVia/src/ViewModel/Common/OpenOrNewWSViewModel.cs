/*
 * Lists the saved workspaces that contain one chosen module, and lets the user delete a workspace
 * or open a module as a new pane. IsSystemWorkspace picks both the system or user cache and the
 * matching page path and cache mode. CheckedModuleItem must be set before LoadWorkspaceList is
 * called, because it filters the list. A null module is ignored by delete and select.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Services;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace CalvaVia.ViewModel.Common
{
    public class OpenOrNewWSViewModel : ViewModelCore
    {
        /// <summary>
        /// Switches PagePath, WorkspaceCacheMode and the cache that GetSelectedGroupWorkspaceList
        /// reads between system and user workspaces.
        /// </summary>
        public bool IsSystemWorkspace { get; set; } = false;

        public string PagePath => IsSystemWorkspace ? SystemConfig.SystemPagePath : SystemConfig.CustomPagePath;

        public WorkspaceMode WorkspaceCacheMode => IsSystemWorkspace ? WorkspaceMode.System : WorkspaceMode.User;

        /// <summary>
        /// The list instance never changes; LoadWorkspaceList clears it and fills it again.
        /// </summary>
        public List<WorkspaceCacheItem> WorkspaceList { get; } = new List<WorkspaceCacheItem>();

        private ModuleItem checkedModuleItem;
        public ModuleItem CheckedModuleItem
        {
            get { return checkedModuleItem; }
            set
            {
                checkedModuleItem = value;
                RaisePropertyChanged();
            }
        }
       

        public OpenOrNewWSViewModel()
        {
        }

        /// <summary>
        /// 检测是否包含当前模块
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool CheckModuleItemIsContains(WorkspaceCacheItem item)
        {
            // With no module checked, every workspace is rejected, so the list comes out empty.
            if (CheckedModuleItem == null)
                return false;
            return item.ContainsModule(CheckedModuleItem.ModuleClass);
        }
        /// <summary>
        /// 包含当前模块的工作区列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<WorkspaceCacheItem> GetSelectedGroupWorkspaceList()
        {
            var dirCaches = WorkspaceFolderCacheManager.Instance.ReadWorkspaceCaches(IsSystemWorkspace);
            // Sorts by SortIndex ascending, then newest file first. For example, two caches with
            // SortIndex 0 are ordered by their FileLastTime, latest first.
            var sortedCaches = dirCaches.OrderBy(it => it.SortIndex).ThenByDescending(it => it.FileLastTime);

            // ToArray evaluates the filter once, so later changes to CheckedModuleItem do not
            // change the returned result.
            return sortedCaches.Where(x => CheckModuleItemIsContains(x)).ToArray();//模块不为空并且包含这个模块
        }
        /// <summary>
        /// 加载工作区列表
        /// </summary>
        public void LoadWorkspaceList()
        {
            WorkspaceList.Clear();
            WorkspaceList.AddRange(GetSelectedGroupWorkspaceList());
        }
        /// <summary>
        /// 删除工作区命令
        /// </summary>
        private DelegateCommand<ModuleItem> deleteWorkspaceCmd;
        public DelegateCommand<ModuleItem> DeleteWorkspaceCmd
        {
            // The command is created on first access and the same instance is returned after that.
            get { return deleteWorkspaceCmd ?? (deleteWorkspaceCmd = new DelegateCommand<ModuleItem>(DeleteWorkspaceCmdExecute)); }
        }

        /// <summary>
        /// 删除工作区命令执行
        /// </summary>
        /// <param name="pageModule"></param>
        private void DeleteWorkspaceCmdExecute(ModuleItem pageModule)
        {
            if (pageModule == null)
            {
                return;
            }
            // The remove service is looked up on every call.
            ServiceLocator.Current.GetInstance<IOperationOnWorkspaceService>().Remove(pageModule);
        }

        /// <summary>
        /// 选择当前模块
        /// </summary>
        /// <param name="moduleItem"></param>
        public void SelectCurrentModule(ModuleItem moduleItem)
        {
            if (moduleItem == null)
            {
                return;
            }

            // The custom page is opened before the message is sent. If CMainForm is null, opening
            // the page is skipped but the message is still sent.
            AppHelper.CMainForm?.OpenPage(ModuleItemConstant.CustomPage, false, false); //先打开自定义页
            //发送消息
            Messenger.Default.Send(moduleItem, MessageIDs.AddModulePane);
        }
    }
}
