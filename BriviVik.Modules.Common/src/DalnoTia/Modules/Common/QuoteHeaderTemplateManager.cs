/*
 * Static access point for quote header templates (EHeaderTemplateType.HTQuote), forwarding each
 * request to TemplateConfigs with that fixed type. The static constructor copies the default
 * template directory into the user's template directory once, before the first use of any member.
 * Callers can therefore list and locate user templates without a separate setup step.
 */
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using BriviVik.Common;
using BriviVik.Modules.Common.Model;
using CyvaNix.Common;

namespace DalnoTia.Modules.Common
{
    public class QuoteHeaderTemplateManager
    {
        /// <summary>
        /// The one template type that every method passes to TemplateConfigs.
        /// </summary>
        public static EHeaderTemplateType Type => EHeaderTemplateType.HTQuote;

        /// <summary>
        /// Runs once per application domain, before the first access to any static member.
        /// </summary>
        static QuoteHeaderTemplateManager()
        {
            CopyResources();
        }

        private static void CopyResources()
        {
            FileHelper.DirectoryCopy(TemplateConfigs.GetDefaultHeaderTemplatePath(Type), TemplateConfigs.GetTemplateDirOfUser(Type), false, false, "");
        }

        /// <summary>
        /// 行情表头模板
        /// </summary>
        public static IEnumerable<HeaderTemplateModel> GetQuoteHeaderTemplate()
        {
            return  TemplateConfigs.GetTemplatesOfUsers(Type);
        }

        /// <summary>
        /// 获取模板路径
        /// </summary>
        /// <returns></returns>
        public static string GetHeaderTemplateTypePath()
        {            
            return TemplateConfigs.GetTemplateDirOfUser(Type);
        }

        /// <summary>
        /// 获取行情表头模板默认路径的表头模板文件路径
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static string GetDefaultHeaderTemplateFile(string fileName)
        {
            return TemplateConfigs.GetDefaultHeaderTemplateFile(Type, fileName);
        }

        /// <summary>
        /// 获取用户模板文件路径
        /// </summary>
        /// <param name="templateName"></param>
        /// <returns></returns>
        public static string GetTemplateFilePathOfUser(string templateName)
        {
            // Gets the path of the named template inside the user's template directory for the
            // quote type.
            return TemplateConfigs.GetTemplateFilePathOfUser(templateName, Type);
        }
    }
}
