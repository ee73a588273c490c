using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace BriviVik.Common.Services
{
    /// <summary>
    /// 工作区及其组件增删改名时，按工作区名同步工作区缓存（目录缓存、授权缓存、摘要缓存）
    /// </summary>
    [Export(typeof(IOperationOnWorkspaceService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OperationOnWorkspaceService : IOperationOnWorkspaceService
    {
        /// <summary>
        /// 删除工作区：删除其工作区文件和布局文件，并移除该名字的缓存。
        /// 调用方随后按文件名更新目录缓存（DeleteWorkspaceFiles）。
        /// </summary>
        public void Remove(ModuleItem module)
        {
            var name = module.ModuleTitle;
            var setting = SignedWorkspaceCacheManager.Instance.Get(name);
            if (setting != null)
            {
                FileHelper.DeleteFile(setting.FileName);
                FileHelper.DeleteFile(SystemConfig.GetCurrentPageLayoutFile(name, setting.IsSystem));
            }
            WorkspaceCacheExtensions.Remove(new[] { name });
        }

        /// <summary>
        /// 新建工作区首次保存前调用
        /// </summary>
        public void BrandNew(string workspaceName)
        {
            RemoveBeforeRenameOrSaveAs(workspaceName);
        }

        /// <summary>
        /// 已保存的工作区另存（同名覆盖或新名）前调用
        /// </summary>
        public void OverrideNew(string workspaceName)
        {
            RemoveBeforeRenameOrSaveAs(workspaceName);
        }

        public void RemoveBeforeRenameOrSaveAs(string name)
        {
            var setting = SignedWorkspaceCacheManager.Instance.Get(name);
            if (setting != null)
            {
                WorkspaceFolderCacheManager.Instance.RemoveWorkspace(GetMode(setting), name);
            }
            WorkspaceCacheExtensions.Remove(new[] { name });
        }

        /// <summary>
        /// 工作区文件已复制为同目录下的新名文件后调用
        /// </summary>
        public void SaveAs(string oldName, string newName)
        {
            RemoveBeforeRenameOrSaveAs(newName);
            var setting = SignedWorkspaceCacheManager.Instance.Get(oldName);
            if (setting == null)
            {
                return;
            }
            var mode = GetMode(setting);
            var newFile = GetFileName(setting, newName);
            SignedWorkspaceCacheManager.Instance.New(mode, newFile);
            WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFiles(mode, new List<string> { newFile });
        }

        /// <summary>
        /// 工作区文件已在同目录下改为新名后调用
        /// </summary>
        public void Rename(string oldName, string newName)
        {
            RemoveBeforeRenameOrSaveAs(newName);
            var setting = SignedWorkspaceCacheManager.Instance.Get(oldName);
            if (setting == null)
            {
                return;
            }
            WorkspaceFolderCacheManager.Instance.ChangeWorkspaceFileName(GetMode(setting), setting.FileName, GetFileName(setting, newName));
            WorkspaceAbstractionManager.Instance.Flush();
        }

        /// <summary>
        /// 组件加入工作区后，摘要中记下该组件（未保存过的工作区不在缓存中，不做处理）
        /// </summary>
        public void AddComponent(string workspace, ModuleItem module)
        {
            UpdateComponents(workspace, module, (list, value) => list.Add(value));
        }

        /// <summary>
        /// 组件关闭后，摘要中去掉该组件的一个实例
        /// </summary>
        public void RemoveComponent(string workspace, ModuleItem module)
        {
            UpdateComponents(workspace, module, (list, value) => list.Remove(value));
        }

        private static void UpdateComponents(string workspace, ModuleItem module, Action<List<string>, string> change)
        {
            // 关闭的组件可能没有模块信息
            if (module == null)
            {
                return;
            }
            WorkspaceAbstractionManager.Instance.GetAndUpdateByName(workspace, x =>
            {
                var classes = x.ModuleClasses.ToList();
                change(classes, module.ModuleClass);
                x.ModuleClasses = classes.ToArray();

                var titles = string.IsNullOrEmpty(x.Modules) ? new List<string>() : x.Modules.Split(',').ToList();
                change(titles, module.ModuleTitle);
                x.Modules = string.Join(",", titles);
            }, out _);
        }

        private static WorkspaceMode GetMode(SignedWorkSpaceSetting setting)
        {
            return setting.IsSystem ? WorkspaceMode.System : WorkspaceMode.User;
        }

        private static string GetFileName(SignedWorkSpaceSetting setting, string name)
        {
            return Path.Combine(Path.GetDirectoryName(setting.FileName), name + ".sws");
        }
    }
}
