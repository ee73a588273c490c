/*
 * Lets a part report unsaved changes and get, save or load its settings for a named workspace.
 */
namespace BriviVik.Common.Interface
{
    public interface IWorkspacePart
    {
        bool WorkspaceIsChanged { get; }
        string GetWorkspaceSetting(string workspaceName);
        void SaveWorkspaceSetting(string workspaceName);
        void LoadWorkspaceSetting(string settingsXml);
    }
}
