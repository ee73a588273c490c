/*
 * Filters parameter-optimization results through one shared native selector and keeps named filter
 * templates in memory and on disk. AddUserParameterColNames gives the selector its column names:
 * the built-in keywords followed by the user's names. SelectMain turns each result row into a
 * report whose values are keyword data followed by user values, tries the commands in turn, and
 * returns the IDs of the selected rows. Templates sit in a dictionary keyed by name. Start loads
 * them from disk, adds the default template and writes the set back, and each save or delete
 * rewrites the whole set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt
{
    public class OptimizeRptFilterHelper
    {
        /// <summary>
        /// Keyed by strTemplateName, so storing a template under a name already present replaces
        /// the earlier entry.
        /// </summary>
        private Dictionary<string, OptimizeRptFilterTemplate> m_allTemplate = new Dictionary<string, OptimizeRptFilterTemplate>();
        /// <summary>
        /// Names handed out by GetUniqueTemplateName that are not yet saved, so the same default
        /// name is not offered twice.
        /// </summary>
        private List<string> m_tmpNameList = new List<string>();
        /// <summary>
        /// Read once, when the singleton is built. It is the target passed to Serializer and the
        /// folder GetLocalTemplate reads FilterTemplate.xml from.
        /// </summary>
        private string m_kChartTemplatePath = AppConfig.Instance.CurrentUserKChartTemplatePath;
        /// <summary>
        /// Built eagerly when the type is first used, so every caller shares one template
        /// dictionary.
        /// </summary>
        private static OptimizeRptFilterHelper m_instance = new OptimizeRptFilterHelper();
        public static OptimizeRptFilterHelper Instance
        {
            get
            {
                return m_instance;
            }
        }
        /// <summary>
        /// 初始化筛选模块
        /// </summary>
        public void OptimizeRptFilterInit()
        {
        }
        /// <summary>
        /// Static and shared, so column names set through AddUserParameterColNames apply to every
        /// later ParseOnly and SelectMain call.
        /// </summary>
        static torsafen.CNativeAutoSelector m_NativeAutoSelector = new torsafen.CNativeAutoSelector();

        public static List<string> CurrentWords { get; set; } = new List<string>() { };
        /// <summary>
        /// 设置指标名称
        /// </summary>
        /// <param name="userList"></param>
        /// <returns></returns>
        public static bool AddUserParameterColNames(List<string> userList)
        {
            // Copies the keyword list so that AddRange below leaves
            // COptimizeSetting.OptimizekeyWords unchanged.
            var tmplist = new List<string>(COptimizeSetting.OptimizekeyWords);
            tmplist.AddRange(userList);
            CurrentWords = tmplist;
            // Returns whether the native selector accepted the combined name list; CurrentWords is
            // updated even if it did not.
            return m_NativeAutoSelector.SetColName(tmplist);
        }

        public CSelectResult ParseOnly(string strCMD)
        {
            // Only parses the command against the registered column names; no data is filtered.
            var ret = m_NativeAutoSelector.Parse(strCMD);
            var finalRet = new CSelectResult();
            // If the selector returns null, the CSelectResult is returned as constructed, with no
            // result or error text copied in.
            if (ret != null)
            {
                finalRet.blResult = ret.blSuccess;
                finalRet.strErrorInfo = ret.strErrorInfo;
            }
            return finalRet;
        }
        /// <summary>
        /// 开始筛选的入口函数
        /// </summary>
        /// <param name="srcList">原始数据集合</param>
        /// <param name="strCMD">筛选条件的命令集</param>
        /// <returns></returns>
        public CSelectResult SelectMain(List<CArgOptimalData> srcList, List<string> strCMD)
        {
            var convertReportSet = ConvertToReportSet(srcList);
            var outReportSet = new List<torsafen.NativeAutoSelectorReport>();
            // Starts from a fresh result object, so an empty command list still produces a
            // non-null result, and that default object is what gets converted.
            torsafen.NativeSelectResult ptrResult = new torsafen.NativeSelectResult();
            // Commands run in order and the first one that yields any rows wins. For commands A
            // and B, B runs only if A selected nothing. ptrResult keeps the result of the last
            // command run.
            foreach (var cmd in strCMD)
            {
                ptrResult = m_NativeAutoSelector.SelectMain(cmd, convertReportSet, outReportSet);
                if (outReportSet.Count != 0)
                {
                    break;
                }
            }

            var ret = new CSelectResult();
            if (ptrResult != null)
            {
                ret = ConvertToSelectResult(ptrResult, outReportSet);
            }
            return ret;
        }

        CSelectResult ConvertToSelectResult(torsafen.NativeSelectResult ptrResult, List<torsafen.NativeAutoSelectorReport> outReportSet)
        {
            var tsscList = new CSelectResult();
            tsscList.blResult = ptrResult.blSuccess;
            // On success the selected IDs are copied out. On failure only the error text is set
            // and no IDs are added.
            if (tsscList.blResult)
            {
                foreach (var item in outReportSet)
                {
                    // nID was set from CArgOptimalData.Seq in ConvertToReportSet, so callers match
                    // these IDs back to their source rows by Seq.
                    tsscList.ResultSet.Add(item.nID);
                }
            }
            else
            {
                tsscList.strErrorInfo = ptrResult.strErrorInfo;
            }
            return tsscList;
        }

        List<torsafen.NativeAutoSelectorReport> ConvertToReportSet(List<CArgOptimalData> srcList)
        {
            var convertList = new List<torsafen.NativeAutoSelectorReport>();

            foreach (var item in srcList)
            {
                var report = new torsafen.NativeAutoSelectorReport();
                report.nID = item.Seq;
                // The value sequence starts with the keyword data and then appends each user
                // entry's Value in enumeration order, matching the layout of names given to
                // SetColName.
                report.vdColumValueSequence = COptimizeSetting.ConverToOptimizeKeyDatas(item);
                foreach (var Custom in item.dUserOptimizeValue)
                {
                    report.vdColumValueSequence.Add(Custom.Value);
                }
                convertList.Add(report);
            }
            return convertList;
        }


        #region 筛选模板管理
        /// <summary>
        /// 是否存在该模板
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ExitSameName(string name)
        {
            // Uses the dictionary's default comparer, so the match is exact and case-sensitive.
            return m_allTemplate.ContainsKey(name);
        }
        /// <summary>
        /// 获取本地所有模板
        /// </summary>
        /// <returns></returns>
        public List<OptimizeRptFilterTemplate> GetAllTemplates()
        {
            // Returns a snapshot list, so later changes to the dictionary do not affect it.
            lock (m_allTemplate)
                return m_allTemplate.Values.ToList();
        }
        /// <summary>
        /// 生成一个当前不存在的模板名字字符串，如：文本1
        /// </summary>
        /// <returns></returns>
        public string GetUniqueTemplateName()
        {
            string defaultName;
            int count = 1;
            // Counts upward from 1 until a name is neither saved nor reserved. For example, with
            // 文本1 saved and 文本2 reserved, it returns 文本3.
            do
            {
                defaultName = string.Format("文本{0}", count);
                count++;
            }
            while (ExitSameName(defaultName) || m_tmpNameList.Contains(defaultName));
            // Reserves the name so a second call before saving gives a different one.
            m_tmpNameList.Add(defaultName);
            return defaultName;
        }
        /// <summary>
        /// 根据模板的名字获取该模板，如果没有该模板则该返回null
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
 
        public OptimizeRptFilterTemplate GetTemplateByName(string name)
        {
            if (!m_allTemplate.ContainsKey(name))
            {
                return null;
            }
            // Returns a copy made with CopyFrom, so edits by the caller reach the stored set only
            // through SaveTemplate.
            var template = new OptimizeRptFilterTemplate();
            template.CopyFrom(m_allTemplate[name]);
            return template;
        }
        /// <summary>
        /// 根据传进来的模板，更新或保存到本地
        /// </summary>
        /// <param name="template"></param>
        public void SaveTemplate(OptimizeRptFilterTemplate template)
        {
            // Stores the passed object itself, not a copy, so later changes to it show in the
            // dictionary.
            if (m_allTemplate.ContainsKey(template.strTemplateName))
            {
                m_allTemplate[template.strTemplateName] = template;
            }
            else
            {
                m_allTemplate.Add(template.strTemplateName, template);
            }
            // Rewrites the whole collection on every save.
            SerializerToLocal();

            // Once saved, the name is held by the dictionary, so its reservation is released.
            if (m_tmpNameList.Contains(template.strTemplateName))
            {
                m_tmpNameList.Remove(template.strTemplateName);
            }
        }
        /// <summary>
        /// 从本地中删除该模板
        /// </summary>
        /// <param name="templateName"></param>
        public void DeleteTemplate(string templateName)
        {
            lock (m_allTemplate)
            {
                // An unknown name leaves the dictionary unchanged, but the collection is still
                // rewritten below.
                if (m_allTemplate.ContainsKey(templateName))
                {
                    m_allTemplate.Remove(templateName);
                }
            }
            SerializerToLocal();
        }

        /// <summary>
        /// 把当前的模板集合序列化到本地
        /// </summary>
        public void SerializerToLocal()
        {
            var tempTemplates = new OptimizeRptFilterTemplateColllection();
            // Writes the current dictionary values in enumeration order, not the contents last
            // loaded from disk.
            tempTemplates.Templates.AddRange(m_allTemplate.Values.ToList());

            OptimizeRptFilterTemplateColllection.Serializer(tempTemplates, m_kChartTemplatePath);
        }
        #endregion

        public void Start()
        {
            // Until this runs, the dictionary holds only templates added through SaveTemplate.
            GetLocalTemplate();
        }

        /// <summary>
        /// 导入模板
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public List<OptimizeRptFilterTemplate> ImportTemplate(string fileName)
        {
            // Reads the file into a new list and leaves the stored templates untouched; a null
            // read gives null.
            var data = OptimizeRptFilterTemplateColllection.Deserialize(fileName);
            if (data == null)
                return null;

            var templates = new List<OptimizeRptFilterTemplate>();
            foreach (var template in data.Templates)
            {
                // Entries without a name are dropped because templates are looked up by name.
                if (string.IsNullOrEmpty(template.strTemplateName))
                    continue;

                templates.Add(template);
            }
            return templates;
        }
        /// <summary>
        /// 导出模板
        /// </summary>
        /// <param name="templates"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool ExportTemplate(List<OptimizeRptFilterTemplate> templates, string fileName)
        {
            var templateCollection = new OptimizeRptFilterTemplateColllection();
            templateCollection.Templates.AddRange(templates);
            // Writes only the given templates to the chosen file through SerializerTemplate,
            // separately from the local store.
            return OptimizeRptFilterTemplateColllection.SerializerTemplate(templateCollection, fileName);
        }
        #region 获取本地筛选模板
        /// <summary>
        /// 获取本地已经保存的筛选模板
        /// </summary>
        private void GetLocalTemplate()
        {
            var data = OptimizeRptFilterTemplateColllection.Deserialize(Path.Combine(m_kChartTemplatePath,"FilterTemplate.xml"));
            if (data != null)
            {
                // The dictionary is cleared only when the file was read, so a failed read keeps
                // what was already in memory.
                m_allTemplate.Clear();
                foreach (var template in data.Templates)
                {
                    if (string.IsNullOrEmpty(template.strTemplateName))
                        continue;

                    if (string.IsNullOrEmpty(template.strSaveTime))
                    {
                        // A missing save time is filled with the current local time when loading.
                        template.strSaveTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                    }

                    // If the file holds duplicate names, the later entry replaces the earlier one.
                    if (m_allTemplate.ContainsKey(template.strTemplateName))
                    {
                        m_allTemplate[template.strTemplateName] = template;
                    }
                    else
                    {
                        m_allTemplate.Add(template.strTemplateName, template);
                    }
                }
            }

            // The default template is rebuilt when the file is missing or unreadable, or when no
            // template named 通用模板 is loaded. When the file loaded, the default template is added
            // to the loaded collection before it goes to disk below.
            if (data == null || !m_allTemplate.ContainsKey("通用模板"))
            {
                // A missing or unreadable file is replaced by an empty collection so the default
                // template can be added and written.
                data = data ?? new OptimizeRptFilterTemplateColllection();
                var layers = new List<ScreeningLayer>();
                var layer1 = new ScreeningLayer("第1层");
                layer1.ScreeningConditions = "Max(净利润, 0.3) And Max(调整收益风险比, 0.3)";
                layer1.RulesDescription = "先筛选出净利润最大的30%的参数，然后从筛选结果中筛选调整收益风险比最大的30%的参数。如果原始记录是1000条参数，第1次筛选出300条参数，第2次从300条中再选择30%，最后选出90条参数。";
                var layer2 = new ScreeningLayer("第2层");
                layer2.ScreeningConditions = "ptg(净利润, 0.5, 0.9) And min(最大回撤率%, 0.3)";
                layer2.RulesDescription = "先筛选出(净利润-最小值)/(最大值-最小值)介入50%到90%之间的参数，然后从筛选结果中筛选最大回撤率最小的30%的参数。";

                layers.Add(layer1);
                layers.Add(layer2);
                var template = new OptimizeRptFilterTemplate("通用模板", layers, null);
                data.Templates.Add(template);

                if (m_allTemplate.ContainsKey(template.strTemplateName))
                {
                    m_allTemplate[template.strTemplateName] = template;
                }
                else
                {
                    m_allTemplate.Add(template.strTemplateName, template);
                }

            }

            // Writes back the loaded collection, including any unnamed or duplicate entries it
            // held, with the default template added when needed. The store is rewritten on every
            // Start.
            OptimizeRptFilterTemplateColllection.Serializer(data, m_kChartTemplatePath);
        }
        #endregion
    }
}
