/*
 * Builds the relative template folder path by joining the resources folder name with the templates
 * folder name.
 */
using System.IO;

namespace BriviVik.Common
{
    public static class PredefinedResources
    {
        private const string ResourcesMark = "Resources";
        private const string TemplateMark = "Templates";
        private static readonly string ResourceDir = ResourcesMark;
        public static readonly string TemplateDir = Path.Combine(ResourceDir, TemplateMark);
    }
}
