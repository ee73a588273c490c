/*
 * Builds file-system paths for layout XML files, header template folders and per-workspace data
 * folders, all rooted in directories exposed by SystemConfig. A type name becomes a file name by
 * stripping dots, hyphens and spaces, and then gets ".xml" appended under either the shared
 * Resources/Layout folder or the current user's default layout folder. TemplateConfigs maps each
 * EHeaderTemplateType to a subfolder named after the enum member, both under the shared layout
 * folder and under the user's layout folder, and can load every user template by XML
 * deserialization. WorkDatas and CommonWorkDatas derive folders beneath the current user's data
 * directory, and reading those roots creates missing directories as a side effect.
 */
using System;
using System.IO;
using System.Linq;
using BriviVik.Modules.Common.Model;
using CyvaNix.Common;

namespace BriviVik.Common
{
    /// <summary>
    /// 布局配置文件路径
    /// </summary>
    public static class LayoutConfigs
    {
        /// <summary>
        /// Appended by GetLayoutFilePath, so callers pass bare names without an extension.
        /// </summary>
        private const string LayoutFileExt = ".xml";

        /// <summary>
        /// 布局文件名
        /// </summary>
        /// <param name="fullName">类型全名： Namespace.TypeName</param>
        /// <returns></returns>
        public static string SimplifyTypeToFileName(string fullName)
        {
            // Whitespace-only names are rejected along with null and empty ones, because stripping
            // would otherwise leave an empty file name.
            if (string.IsNullOrWhiteSpace(fullName))
            {
                throw new ArgumentException("type name must not be empty", nameof(fullName));
            }

            // Example: "My.App.Grid View" becomes "MyAppGridView". Names that differ only in these
            // characters map to the same file, so "A.B" and "AB" share one layout.
            return fullName.Replace(".", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty);
        }

        public static string SimplifyTypeToLayoutFile(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            // A type whose FullName is null reaches the empty check above and raises
            // ArgumentException rather than ArgumentNullException.
            return SimplifyTypeToFileName(type.FullName);
        }

        public static string SimplifyObjectToLayoutFile(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Uses the runtime type, so an instance of a derived class gets the derived class's
            // file name, not the declared type's.
            return SimplifyTypeToFileName(obj.GetType().FullName);
        }

        /// <summary>
        /// 全局布局，此布局所有用户共享
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetGlobalLayoutFilePath(string fileName)
        {
            // DefaultLayoutPath is relative, so the result resolves against the process's current
            // directory. For example, "MyGrid" gives Resources/Layout/MyGrid.xml.
            return GetLayoutFilePath(SystemConfig.DefaultLayoutPath, fileName);
        }

        /// <summary>
        /// 返回用户默认的布局文件路径
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetDefaultLayoutFilePathOfUser(string fileName)
        {
            // Reading UserDefaultLayoutFilePath creates the folder if it is missing, so the
            // directory exists afterwards, though the file itself may not.
            return GetLayoutFilePath(SystemConfig.UserDefaultLayoutFilePath, fileName);
        }

        /// <summary>
        /// 如果不用户布局文件，则将指定的默认文件复制到用户布局目录下
        /// </summary>
        /// <param name="defaultFileName"></param>
        /// <param name="userLayoutFilePath"></param>
        public static void TryCopyGlobalDefaultFileToUserLayout(string defaultFileName, string userLayoutFilePath)
        {
            // The copy happens only when the user file is absent, so a layout the user already has
            // is left untouched by this method.
            if (!File.Exists(userLayoutFilePath))
            {
                FileHelper.FileCopy(GetGlobalLayoutFilePath(defaultFileName), userLayoutFilePath, false);
            }
        }

        private static string GetLayoutFilePath(string dir, string fileName)
        {
            // Both layout getters funnel through here. "Grid" gives dir/Grid.xml, while a name
            // that already ends in ".xml" gives Grid.xml.xml.
            return System.IO.Path.Combine(dir, fileName + LayoutFileExt);
        }
    }

    /// <summary>
    /// 模板配置文件路径
    /// </summary>
    public static class TemplateConfigs
    {
        private const string FileExt = ".xml";

        /// <summary>
        /// The enum member's name is the folder name, so renaming a member moves where its
        /// templates are looked up.
        /// </summary>
        static string ConvertToDir(EHeaderTemplateType type)
        {
            return type.ToString();
        }

        #region 系统默认模板
        /// <summary>
        /// 获取系统配置的指定类型的模板文件目录
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetDefaultHeaderTemplatePath(EHeaderTemplateType type)
        {
            // Returns a folder, not a file: a sibling of the global layout files inside
            // Resources/Layout.
            return System.IO.Path.Combine(SystemConfig.DefaultLayoutPath, ConvertToDir(type));
        }

        /// <summary>
        /// 获取系统配置的指定类型的指定模板文件的完整路径
        /// </summary>
        /// <param name="type"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetDefaultHeaderTemplateFile(EHeaderTemplateType type, string fileName)
        {
            return Path.Combine(GetDefaultHeaderTemplatePath(type), fileName + FileExt);
        }
        #endregion

        #region 用户配置的模板
        public static string GetTemplateDirOfUser(EHeaderTemplateType type)
        {
            // The UserLayoutFilePath getter creates the user's layout folder, but this per-type
            // subfolder is not created here.
            return System.IO.Path.Combine(SystemConfig.UserLayoutFilePath, ConvertToDir(type));
        }

        /// <summary>
        /// 遍历用户配置的指定类型的模板文件
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static System.Collections.Generic.IEnumerable<HeaderTemplateModel> GetTemplatesOfUsers(EHeaderTemplateType type)
        {
            // A missing folder yields an empty sequence instead of an exception.
            var dir = new DirectoryInfo(GetTemplateDirOfUser(type));

            // ToArray reads and deserializes every matching file right away, so the result
            // reflects the disk at call time. Entries that deserialize to null are dropped.
            return dir.Exists ? dir.EnumerateFiles($"*{FileExt}")
                    .Select(x => Serializer.XmlDeserializerFromFile<HeaderTemplateModel>(x.FullName))
                    .Where(x => x != null).ToArray() : Enumerable.Empty<HeaderTemplateModel>();
        }

        public static string GetTemplateFilePathOfUser(string tmplName, EHeaderTemplateType type)
        {
            // Pairs with the "*.xml" search in GetTemplatesOfUsers, so a template saved at this
            // path is picked up there.
            return Path.Combine(GetTemplateDirOfUser(type), tmplName + FileExt);
        }
        #endregion
    }

    /// <summary>
    /// Per-workspace folders laid out as UserDataDir/WorkData/&lt;workspace&gt;/{Setting,Layout}.
    /// </summary>
    public static class WorkDatas
    {
        private const string WorkData = "WorkData";
        private const string Setting = "Setting";
        private const string Layout = "Layout";

        /// <summary>
        /// Rebuilt on every call from UserDataDir, so the root follows whichever user is current at
        /// that moment.
        /// </summary>
        private static string GetCurrentWorkData() => System.IO.Path.Combine(SystemConfig.UserDataDir, WorkData);

        private static string GetWorkspacePath(string workspace) => System.IO.Path.Combine(GetCurrentWorkData(), workspace);

        /// <summary>
        /// 获取当前工作环境根目录
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public static string GetWorkspaceRoot(string workspace) => GetWorkspacePath(workspace);

        /// <summary>
        /// 获取工作环境的设置目录
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public static string GetWorkspaceSettingsPath(string workspace)
        {
            // EnsureDirectoryExists returns the path it ensures, and that path is passed straight
            // back. Workspace "Main" gives users/<user>/uidata/WorkData/Main/Setting.
            return System.IO.Path.Combine(GetWorkspacePath(workspace), Setting).EnsureDirectoryExists();
        }

        /// <summary>
        /// 工作布局的路径
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public static string GetWorkspaceLayoutsPath(string workspace, bool ensureDirectory = true)
        {
            var path = System.IO.Path.Combine(GetWorkspacePath(workspace), Layout);
            // Passing false lets callers compute the path without creating the folder, for example
            // to test whether a workspace has layouts.
            if (ensureDirectory)
            {
                path.EnsureDirectoryExists();
            }

            return path;
        }
    }

    public static class CommonWorkDatas
    {
        private const string CommonWorkData = "CommonWorkData";

        /// <summary>
        /// Computed once when the class is first touched, using the user who is current at that
        /// moment. SysGlobals.CurrentUser must therefore be set before first access, and a later
        /// user switch does not change Root.
        /// </summary>
        public static readonly string Root = System.IO.Path.Combine(SystemConfig.UserDataDir, CommonWorkData);
    }
}
