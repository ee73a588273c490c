/*
 * Holds the auto-optimization options that are stored as XML attributes, plus a list of template
 * texts written as TemplateText elements under TemplateTexts. The copy constructor and CopyFrom
 * both copy the scalar options and then copy the texts item by item, so the two objects end up
 * with separate lists. ResetTemplateTexts replaces the list content from outside input and drops
 * blank entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Rpt
{
    [System.Serializable]
    public class CAutoOptimizeSettings
    {
        public CAutoOptimizeSettings()
        {
            // AutoSelectTemplateName is not assigned here, so it stays null until it is set or
            // read from XML.
            bAutoSelectParamters = false;
            ApplyParamtersDirection = EApplyParamtersToChart.None;
            bReportNoTrace = false;
            TemplateTexts = new List<string>();
        }

        public CAutoOptimizeSettings(CAutoOptimizeSettings src)
        {
            AutoSelectTemplateName = src.AutoSelectTemplateName;
            bAutoSelectParamters = src.bAutoSelectParamters;
            ApplyParamtersDirection = src.ApplyParamtersDirection;
            bReportNoTrace = src.bReportNoTrace;
            TemplateTexts = new List<string>();
            foreach (string item in src.TemplateTexts)
            {
                TemplateTexts.Add(item);
            }
        }

        /// <summary>
        /// Refills the existing TemplateTexts list instead of assigning a new one, so code holding
        /// a reference to that list sees the new content.
        /// </summary>
        public void CopyFrom(CAutoOptimizeSettings src)
        {
            AutoSelectTemplateName = src.AutoSelectTemplateName;
            bAutoSelectParamters = src.bAutoSelectParamters;
            ApplyParamtersDirection = src.ApplyParamtersDirection;
            bReportNoTrace = src.bReportNoTrace;
            TemplateTexts.Clear();
            foreach (string item in src.TemplateTexts)
            {
                TemplateTexts.Add(item);
            }
        }

        /// <summary>
        /// Null and empty strings are dropped, but whitespace-only strings are kept; for example
        /// {"A", "", null, " "} becomes {"A", " "}.
        /// </summary>
        public void ResetTemplateTexts(List<string> texts)
        {
            TemplateTexts.Clear();
            foreach (string item in texts)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    TemplateTexts.Add(item);
                }
            }
        }

        [XmlAttribute]
        public string AutoSelectTemplateName { get; set; }

        // 自动选择较优参数
        [XmlAttribute]
        public bool bAutoSelectParamters { get; set; }
        [XmlAttribute]
        public EApplyParamtersToChart ApplyParamtersDirection { get; set; }
        [XmlAttribute]
        public bool bReportNoTrace { get; set; }
        [XmlArray("TemplateTexts"), XmlArrayItem("TemplateText")]
        public List<string> TemplateTexts { get; set; }
    }
}
