/*
 * Declares operations on workspaces: removing a module, creating workspaces, renaming or saving
 * under a new name, and adding or removing components. Rename and SaveAs take an old and a new
 * name; RemoveBeforeRenameOrSaveAs takes one.
 */
using System.Windows.Forms;

using BriviVik.Common.Interface;
using BriviVik.Entities;
using BriviVik.Modules.Model;

namespace BriviVik.Common.Services
{
    public interface IOperationOnWorkspaceService
    {
        void Remove(ModuleItem module);
        void BrandNew(string workspaceName);
        void OverrideNew(string workspaceName);
        void RemoveBeforeRenameOrSaveAs(string name);
        void SaveAs(string oldName, string newName);
        void Rename(string oldName, string newName);
        void AddComponent(string workspace, ModuleItem module);
        void RemoveComponent(string workspace, ModuleItem module);
    }
}
