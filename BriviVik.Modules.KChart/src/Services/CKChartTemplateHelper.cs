/*
 * Keeps the in-memory list of chart templates and a most-recently-used list of template names,
 * both loaded from Template.xml in the user's template directory. The constructor loads the file,
 * or builds two default templates when the file is missing, and subscribes ChekcAll to
 * AppConfig.Instance.ThreadWork. Mutating methods only set m_isNeedSerialize, and ChekcAll
 * rewrites the file whenever that flag is set, so saving is deferred. Both lists are guarded by
 * locking m_templateList. Default templates are tied to product categories, and SaveAsDefault
 * moves a newly saved default's categories away from the other defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaNix;
using BriviVik.Common;
using System.IO;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.KChart;
using torsafen;

namespace BriviVik.Modules.KChart.Services
{
    class CKChartTemplateHelper
    {
        #region 变量
        /// <summary>
        /// Set by every mutating method and cleared by ChekcAll just before it writes. It is read
        /// and written outside the lock.
        /// </summary>
        private bool m_isNeedSerialize = false;
        /// <summary>
        /// Also the lock object for m_templateLastList, so every access to either list locks this
        /// instance.
        /// </summary>
        private List<CKChartTemplate> m_templateList = new List<CKChartTemplate>();
        /// <summary>
        /// Template names in most-recent-first order. An entry whose template no longer exists
        /// stays here and is only skipped when read.
        /// </summary>
        private List<string> m_templateLastList = new List<string>();
        #endregion

        #region 单例模式
        private static CKChartTemplateHelper m_Instance = null;
        public static CKChartTemplateHelper Instance 
        {
            get 
            {
                // Created on first access. Because the constructor reads and writes the template
                // file, that first access does file I/O.
                if (m_Instance == null)
                {
                    m_Instance = new CKChartTemplateHelper();
                }
                return m_Instance; 
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Each constructed instance loads the file into its own lists and adds its own ChekcAll
        /// handler to ThreadWork.
        /// </summary>
        public CKChartTemplateHelper()
        {
            //读取配置信息
            ReadLocalTemplateFile();
            //更新配置文件
            AppConfig.Instance.ThreadWork += ChekcAll;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 重新读取配置文件
        /// </summary>
        public void ReadLocalTemplateFile()
        {
            // A missing file falls back to the two built-in defaults. Those defaults are written
            // to disk at the end of this method.
            var ctl = File.Exists(TemplatePath) ? CKChartTemplateColllection.Deserialize(TemplatePath) : GetDefaultTemplateColllection();

            var service = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var tpl in ctl.Templates)
            {
                // Templates are appended without clearing the list and without the lock, so
                // calling this again adds the file's templates a second time.
                m_templateList.Add(tpl);
                foreach (var item in tpl.TacticSettings)
                {
                    var func = service.GetStrategy(item.Master.Code, true, item.Master.Author);
                    if (func != null)
                    {
                        // Master is rebound only when the strategy resolves. Otherwise the setting
                        // keeps its deserialized Master.
                        item.Master = func;
                        // For non-user strategies, only a stored Value is carried into the rebuilt
                        // parameter, and parameters missing from the definition are dropped. User
                        // strategies keep their stored parameters untouched.
                        if (!func.IsUserType) //不是用户公式的设置参数和画线
                        {
                            List<CTacticsParameter> lsParam = new List<CTacticsParameter>();
                            foreach (var param in func.NativeStrategy.GetStrategyParam())
                            {
                                var curParam = new CTacticsParameter(param);//公式定义
                                var prevParam = item.Parameters.Find(c => c.EqualTypeAndCode(param));//预定义完成的参数
                                if (prevParam != null) 
                                {
                                    curParam.Value = prevParam.Value;//预定义的值，修改定义中的值信息
                                }
                                lsParam.Add(curParam);
                            }
                            item.Parameters = lsParam;
                        }
                    }
                }
                if(tpl.DefaultTemplate)
                {
                    tpl.CheckResetOldTemplateDesc();
                }
            }

            // Names are appended in file order, which is the most-recent-first order that
            // SetLastTemplate maintains.
            m_templateLastList.AddRange(ctl.LastTemplates);

            // Writes the file straight back after loading, which persists the defaults on first
            // run and any rebinding done above.
            CKChartTemplateColllection.Serializer(ctl, TemplatePath);
        }
        
        /// <summary>
        /// Runs on each ThreadWork event and does nothing unless a mutation has set the flag since
        /// the last save.
        /// </summary>
        public void ChekcAll(object sender, EventArgs e)
        {
            if (!m_isNeedSerialize)
            {
                return;
            }
            try
            {
                // The flag is cleared before writing. If the write fails, the error is only logged
                // and the flag stays false, so the changes are not saved until another mutation
                // sets it again.
                m_isNeedSerialize = false;
                // The existing file is reloaded so that only Templates and LastTemplates are
                // replaced, and anything else it holds is written back as read.
                var ctl = CKChartTemplateColllection.Deserialize(TemplatePath);
                ctl.Templates.Clear();
                ctl.LastTemplates.Clear();
                lock (m_templateList)
                {
                    ctl.Templates.AddRange(m_templateList);
                    ctl.LastTemplates.AddRange(m_templateLastList);
                }
                CKChartTemplateColllection.Serializer(ctl, TemplatePath);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// 获取模板列表
        /// </summary>
        /// <returns></returns>
        public List<CKChartTemplate> GetAllTemplate()
        {
            var lsResult = new List<CKChartTemplate>();
            lock (this.m_templateList)
            {
                // Returns a new list, so callers can change it freely, but the template objects
                // are shared with the helper.
                lsResult.AddRange(this.m_templateList);
            }
            return lsResult;
        }

        public List<CKChartTemplate> GetAllTacticsTemplate()
        {
            var lsResult = new List<CKChartTemplate>();
            lock (this.m_templateList)
            {
                foreach (var item in m_templateList)
                {
                    // Keeps only templates of type EKChartCopyFlag.Tactics.
                    if (item.KChartTemplateType == EKChartCopyFlag.Tactics)
                    {
                        lsResult.Add(item);
                    }
                }
            }
            return lsResult;
        }

        /// <summary>
        /// 获取默认的模板列表
        /// </summary>
        /// <returns></returns>
        public List<CKChartTemplate> GetDefaultTemplateNameList(NativeCategory category)
        {
            // Same filter and result as GetDefaultTemplate.
            var lsResult = new List<CKChartTemplate>();
            lock (this.m_templateList)
            {
                lsResult.AddRange(m_templateList.Where(c => c.DefaultCategorys.Contains(category)));
            }
            return lsResult;
        }

        /// <summary>
        /// 获取最近使用的模板
        /// </summary>
        /// <param name="maxCount">数据最大数量</param>
        /// <returns></returns>
        public List<CKChartTemplate> GetLastTemplates(int maxCount, string filteName)
        {
            // A maxCount below 1 returns an empty list without taking the lock.
            var lsResult = new List<CKChartTemplate>();
            if (maxCount < 1)
            {
                return lsResult;
            }
            // Despite its name, filteNameNull is true when a filter name is given. That name is
            // then left out of the result. For example, a recent list [A,B,C] with filter B and
            // maxCount 2 gives A and C.
            bool filteNameNull = !string.IsNullOrEmpty(filteName);
            lock (this.m_templateList)
            {
                foreach (var lastName in m_templateLastList)
                {
                    if (filteNameNull && filteName.Equals(lastName))
                    {
                        continue;
                    }
                    // string.Compare here is culture-sensitive and case-sensitive, and the first
                    // template with a matching name is used.
                    var findItem = m_templateList.FirstOrDefault(c => string.Compare(c.TemplateName, lastName) == 0);
                    if (findItem == null)
                    {
                        continue;
                    }
                    lsResult.Add(findItem);
                    if (lsResult.Count >= maxCount)
                    {
                        break;
                    }
                }
            }
            return lsResult;
        }

        /// <summary>
        /// 设置当前最近使用的模板
        /// </summary>
        /// <param name="name"></param>
        public void SetLastTemplate(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            lock (this.m_templateList)
            {
                // If the name is already first, nothing changes and no save is requested.
                if (name.Equals(m_templateLastList.FirstOrDefault()))
                {
                    return;
                }
                // Moves the name to the front. For example, [A,B,C] with C gives [C,A,B]. A new
                // name is added at the front even if no template has it, and the list is never
                // trimmed.
                m_templateLastList.Remove(name);
                m_templateLastList.Insert(0, name);
            }
            m_isNeedSerialize = true;
        }

        /// <summary>
        /// 获取默认配置列表
        /// </summary>
        /// <param name="category">产品类型</param>
        public List<CKChartTemplate> GetDefaultTemplate(NativeCategory category)
        {
            var lsResult = new List<CKChartTemplate>();
            lock (this.m_templateList)
            {
                lsResult.AddRange(m_templateList.Where(c => c.DefaultCategorys.Contains(category)));
            }
            return lsResult;
        }

        /// <summary>
        /// 存储模板文件
        /// </summary>
        /// <param name="item"></param>
        public void Push(CKChartTemplate item)
        {
            CKChartTemplate findItem = null;
            lock (this.m_templateList)
            {
                // Templates are matched by name. A same-named template is replaced, and the new
                // item goes to the end of the list rather than the old position.
                findItem = this.m_templateList.Find(c => string.Compare(c.TemplateName, item.TemplateName) == 0);
                if (findItem == null)
                {
                    this.m_templateList.Add(item);
                }
                else
                {
                    this.m_templateList.Remove(findItem);
                    this.m_templateList.Add(item);
                }
            }
            // Saving a default template also strips its categories from the other defaults.
            if (item.DefaultTemplate)
            {
                SaveAsDefault(item);
            }
            this.m_isNeedSerialize = true;
        }

        /// <summary>
        /// 删除一个模板
        /// </summary>
        /// <param name="item"></param>
        public void Delete(CKChartTemplate item)
        {
            lock (this.m_templateList)
            {
                // The template is removed by reference, and its name is removed from the recent
                // list, first occurrence only.
                this.m_templateList.Remove(item);
                m_templateLastList.Remove(item.TemplateName);
            }
            this.m_isNeedSerialize = true;
        }

        /// <summary>
        /// 清空非默认模块
        /// </summary>
        public List<CKChartTemplate> ClearNotDefaults()
        {
            lock (this.m_templateList)
            {
                // The removed templates are returned to the caller. A save is requested even when
                // none were removed.
                var findItems = m_templateList.Where(c => !c.DefaultTemplate).ToList();
                foreach (var item in findItems)
                {
                    m_templateList.Remove(item);
                    m_templateLastList.Remove(item.TemplateName);
                }
                m_isNeedSerialize = true;
                return findItems;
            }
        }

        /// <summary>
        /// 修改模板
        /// </summary>
        /// <param name="template"></param>
        /// <param name="templateName"></param>
        public void ReName(CKChartTemplate template, string templateName)
        {
            lock (this.m_templateList)
            {
                // Only the first matching entry in the recent list is renamed. The new name is not
                // checked against existing templates here.
                int index = this.m_templateLastList.IndexOf(template.TemplateName);
                if(index >= 0)
                {
                    this.m_templateLastList[index] = templateName;
                }
            }
            template.TemplateName = templateName;
            this.m_isNeedSerialize = true;
        }

        public void SaveAsDefault(CKChartTemplate template)
        {
            // Marks the template as default even if it is not in m_templateList.
            template.DefaultTemplate = true; //有产品类型设置，则设置为缺省模板

            //根据产品类型更新缺省模板
            lock (this.m_templateList)
            {
                foreach (var item in m_templateList)
                {
                    // Only other templates that are already defaults are adjusted.
                    if (item == template || !item.DefaultTemplate)
                    {
                        continue;
                    }
                    bool isSame = false;
                    //需要取消的产品属性
                    foreach (var prod in template.DefaultCategorys)
                    {
                        // Each category of the new default is removed from the others. For
                        // example, new {Stocks} against an existing {Stocks, Futures} leaves
                        // {Futures}, and that template stays default.
                        if (item.DefaultCategorys.Contains(prod))
                        {
                            isSame = true;
                            item.DefaultCategorys.Remove(prod);
                        }
                    }
                    // A template left with no categories, or with only UnknownCategory, stops
                    // being a default. Its description is reset either way once it has lost a
                    // category.
                    if (isSame)
                    {
                        //去掉之后如果没有产品属性，则取消缺省模板
                        item.DefaultTemplate = item.DefaultCategorys.Exists(c=>c!=NativeCategory.UnknownCategory);
                        //重新设置使用描述
                        item.ResetTemplateDesc();
                    }

                }
            }
            this.m_isNeedSerialize = true;
        }
        
        /// <summary>
        /// 判断模块名是否存在
        /// </summary>
        /// <param name="templatename"></param>
        /// <returns></returns>
        public bool TemplateIsExit(string templatename)
        {
            lock (this.m_templateList)
            {
                // Uses the same culture-sensitive, case-sensitive name comparison as Push and
                // GetLastTemplates.
                return this.m_templateList.Exists(c => string.Compare(c.TemplateName, templatename) == 0);
            }
        }

        /// <summary>
        /// 将公式信息转为使用描述
        /// </summary>
        /// <param name="tactic"></param>
        /// <returns></returns>
        public CTemplateApplyDescription GetTacticsDesc(CTacticSetting tactic)
        {
            // The description is the strategy code, the parameter values joined by commas, and a
            // fixed label. For example, values 5, 10 and 20 become "5,10,20".
            return new CTemplateApplyDescription(
                tactic.Master.Code,
                string.Join(",", tactic.Parameters.Select(c => c.Value)), "公式应用");
        }

        /// <summary>
        /// 生成默认的模板
        /// </summary>
        /// <returns></returns>
        private CKChartTemplateColllection GetDefaultTemplateColllection()
        {
            // Both defaults share one timestamp, taken once.
            var date = DateTime.Now;
            var tplRtn = new CKChartTemplateColllection();

            var item = new CKChartTemplate();
            // The name also drives content: ResetTacticSettingAndApplyDesc splits it on '+' to
            // pick the strategy codes.
            item.TemplateName = "MA+VOL+TurnOver";
            item.KChartTemplateType = EKChartCopyFlag.Tactics;
            item.DefaultTemplate = true;
            item.DefaultCategorys.Add(NativeCategory.CategoryStocks);
            item.UpdateTime = date;
            ResetTacticSettingAndApplyDesc(item);
            tplRtn.Templates.Add(item);

            item = new CKChartTemplate();
            item.TemplateName = "MA+VOL+OpenInt";
            item.KChartTemplateType = EKChartCopyFlag.Tactics;
            item.DefaultTemplate = true;
            item.DefaultCategorys.Add(NativeCategory.CategoryFutures);
            item.UpdateTime = date;
            ResetTacticSettingAndApplyDesc(item);
            tplRtn.Templates.Add(item);
            return tplRtn;
        }
        private void ResetTacticSettingAndApplyDesc(CKChartTemplate _template)
        {
            // Each '+'-separated part is looked up as a strategy code with an empty author. Parts
            // that do not resolve are skipped, so a default can have fewer settings than its name
            // lists.
            var tacticList = new List<string>(_template.TemplateName.Split('+'));

            var service = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var tacticName in tacticList)
            {
                var func = service.GetStrategy(tacticName, true, "");
                if (func != null)
                {
                    var tacticSets = new CTacticSetting(func,true);
                    _template.TacticSettings.Add(tacticSets);
                    _template.ApplyDesc.Add(GetTacticsDesc(tacticSets));
                }
            }
        }
        #endregion

        #region 属性
        public string TemplatePath
        {
            get { return m_templatePath; }
        }
        /// <summary>
        /// Computed once when the helper is constructed, from AppConfig's current-user template
        /// path.
        /// </summary>
        private string m_templatePath = System.IO.Path.Combine(AppConfig.Instance.CurrentUserKChartTemplatePath, "Template.xml");
        #endregion


    }
}
