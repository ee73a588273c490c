/*
 * Locates, loads and saves grid header templates, each stored as its own XML file in a folder per
 * template type. GetHeaderTemplateTypePath builds that folder under the user layout root, or under
 * a workspace's layout folder when a workspace is named, with an optional subdirectory.
 * GetHeaderTemplates deserializes the folder's files, and SaveTemplateToFile writes one template
 * to the file named after its TemplateName. Default templates are addressed by relative paths
 * under Resources\Layout.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Model;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using BriviVik.Modules.Common.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.Utils;

namespace BriviVik.Modules.Common
{
    public class HeaderTemplateHelper
    {
        public static string SysFuturesHeaderTemplate = "期货方案";
        public static string SysStockHeaderTemplate = "股票方案";
        public static string SysOptionHeaderTemplate = "期权方案";
        public static string SysBaseHeaderTemplate = "基本面方案";
        public static string SysIndexHeaderTemplate = "指数方案";

        public static List<HeaderTemplateModel> GetHeaderTemplates(EHeaderTemplateType headerTemplateType, string workSpaceName = null, string subDirectory = null)
        {
            List<HeaderTemplateModel> flowTemplates = new List<HeaderTemplateModel>();
            var path = GetHeaderTemplateTypePath(headerTemplateType, workSpaceName, subDirectory);
            // A missing folder yields an empty list rather than an error.
            if (!Directory.Exists(path))
            {
                return flowTemplates;
            }

            DirectoryInfo directory = new DirectoryInfo(path);
            // Every file in the folder is tried regardless of extension, and files that
            // deserialize to null are skipped.
            foreach (var file in directory.GetFiles())
            {
                var model = Serializer.XmlDeserializerFromFile<HeaderTemplateModel>(file.FullName);
                if (model != null)
                {
                    string name = Path.GetFileNameWithoutExtension(file.Name);
                    // The file name overrides the stored name: a file "Mine.xml" whose
                    // TemplateName is "Old" loads as "Mine".
                    if (model.TemplateName != name)
                    {
                        model.TemplateName = name;
                    }

                    // Templates loaded without a workspace are marked as system templates;
                    // workspace templates keep their stored IsSystem value.
                    if (workSpaceName == null)
                    {
                        model.IsSystem = true;
                    }
                    flowTemplates.Add(model);
                }
            }
            return flowTemplates;
        }

        public static string GetTemplateFilePath(string templateName, EHeaderTemplateType headerTemplateType, string workspaceName = null, string subDirectory = "")
        {
            var path = GetHeaderTemplateTypePath(headerTemplateType, workspaceName, subDirectory);
            // With an empty template name the result is the folder path itself.
            if (!string.IsNullOrEmpty(templateName))
            {
                path = Path.Combine(path, templateName + ".xml");
            }

            return path;
        }

        public static string GetDefaultHeaderTemplatePath(EHeaderTemplateType headerTemplateType)
        {
            string typeName = headerTemplateType.ToString();
            // These paths are relative, so they resolve against the process's current working
            // directory.
            return $@"Resources\Layout\{typeName}";
        }

        public static string GetDefaultHeaderTemplateFile(EHeaderTemplateType headerTemplateType,string fileName)
        {
            string typeName = headerTemplateType.ToString();
            return $@"Resources\Layout\{typeName}\{fileName}.xml";
        }

        public static string GetHeaderTemplateTypePath(EHeaderTemplateType headerTemplateType, string workSpaceName = null, string subDirectory = null)
        {
            string typeName = headerTemplateType.ToString();
            // The backslash is added only for a non-empty subdirectory: type X with subdirectory
            // "a" gives "<root>\X\a", and without one gives "<root>\X". Only a null workspace name
            // selects the user root; an empty string takes the workspace branch.
            string strSubDirectory = string.IsNullOrEmpty(subDirectory) ? string.Empty : $"\\{subDirectory}";
            if (workSpaceName == null)
            {
                return $@"{SystemConfig.UserLayoutFilePath}\{typeName}{strSubDirectory}";
            }
            else
            {
                return $@"{WorkDatas.GetWorkspaceLayoutsPath(workSpaceName, false)}\{typeName}{strSubDirectory}";
            }
        }

        public static string GetHeaderTemplateTypeFile(EHeaderTemplateType headerTemplateType, string fileName)
        {
            string typeName = headerTemplateType.ToString();
            // Unlike GetTemplateFilePath, this always uses the user root and ignores any workspace
            // or subdirectory.
            return $@"{SystemConfig.UserLayoutFilePath}\{typeName}\{fileName}.xml";
        }

        public static void SaveTemplateToFile(HeaderTemplateModel templateModel, EHeaderTemplateType headerTemplateType, string workspaceName = null, string subDirectory = "")
        {
            var file = GetTemplateFilePath(templateModel.TemplateName, headerTemplateType, workspaceName, subDirectory);
            // Files are written with Encoding.Unicode, which is UTF-16 little-endian.
            Serializer.XmlSerializerToFile(templateModel, file, System.Text.Encoding.Unicode);
        }
    }
}
