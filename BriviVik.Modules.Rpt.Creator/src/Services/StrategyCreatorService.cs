/*
 * Stores, loads, imports and exports strategy-creator items by serializing each
 * CStrategyCreatorItem to XML and passing that text, together with a CNativeTradeRuleProperty
 * keyed by the rule set's StrategyName, to TacticService. The constructor runs TryInit, which
 * loads the default item stored under the default tactic config name or builds a fresh one, so
 * m_DefaultItem is ready before UpdateLastItem or GetLastItem use it. Those two methods keep the
 * default item in step with the global trade settings in SysGlobals. Before an export, the static
 * check methods walk the functions and formulas a rule set references, reject user ones without
 * usable source, and collect their keys into a caller-supplied dictionary. CheckImportOld moves
 * rule files from an older per-user config folder into TacticService and then deletes that folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using BriviVik.Common;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Tactic;
using torsafen;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Rpt.Services
{
    /// <summary>
    /// Exported as a shared part, so every importer of IStrategyCreatorService receives the same
    /// instance and therefore sees the same cached default item.
    /// </summary>
    [Export(typeof(IStrategyCreatorService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StrategyCreatorService : IStrategyCreatorService
    {

        /// <summary>
        /// Cached default rule item. TryInit sets it and UpdateLastItem replaces it; GetLastItem
        /// hands out new items built from it.
        /// </summary>
        private CStrategyCreatorItem m_DefaultItem;
        /// <summary>
        /// Storage code under which the default item is kept in TacticService, both for loading in
        /// TryInit and for saving in UpdateLastItem.
        /// </summary>
        private string m_DefaultItemCode = CNativeCompile.GetDefaultTacticConfigName();

        public StrategyCreatorService()
        {
            // Loading here means the default item is set up once, when MEF creates the shared
            // part.
            TryInit();
        }

        /// <summary>
        /// Returns an empty string on success, otherwise a message. If ImportRuleCondition itself
        /// reports an error, it returns before item is touched, so the caller's item keeps its
        /// earlier value.
        /// </summary>
        public string ImportItem(string path, List<CNativeStrategyKey> lsIDs, CNativeRuleImportSpi spi, ref CStrategyCreatorItem item)
        {
            CNativeTradeRuleProperty property = null;
            string szRuleContent = String.Empty;
            // ImportRuleCondition fills property and szRuleContent through ref parameters; a
            // non-empty return is an error message that is passed straight back.
            string retMsg = TacticService.Instance.ImportRuleCondition(
                path,
                ref property,
                ref szRuleContent,
                lsIDs,
                spi);
            if (!String.IsNullOrEmpty(retMsg))
            {
                return retMsg;
            }
            // Cleared before parsing so that empty content or a failed parse ends in the failure
            // message rather than leaving the caller's old object in place.
            item = null;
            if (!String.IsNullOrEmpty(szRuleContent))
            {
                try
                {
                    // Any deserialization exception is swallowed; it ends up as the null item
                    // reported below.
                    item = Serializer.XmlDeserializer<CStrategyCreatorItem>(szRuleContent);
                }
                catch
                { }
            }
            if (item == null)
            {
                return "配置解析失败";
            }
            // The name taken from the imported property overrides whatever StrategyName was stored
            // inside the XML.
            if (property != null)
            {
                item.OrderTradeRulerSet.StrategyName = property.StrategyName;
            }
            return String.Empty;
        }


        /// <summary>
        /// Rejects a null item or an empty path. Otherwise it returns whatever ExportRuleCondition
        /// returns, passing an empty key list, so no dependent function or formula keys are bundled
        /// with this export.
        /// </summary>
        public string ExportItem(string path, CStrategyCreatorItem item)
        {
            if (item == null || String.IsNullOrEmpty(path))
            {
                return "空值，保存失败！";
            }
            // The XML form written here is the same form that ImportItem and GetStrategyItem
            // deserialize.
            string content = Serializer.XmlSerializer(item);
            return TacticService.Instance.ExportRuleCondition(
                path,
                content,
                GetNativeTradeRuleProperty(item.OrderTradeRulerSet),
                new List<CNativeStrategyKey>());
        }


        //------------------ [Move]返回错误消息，不成功的话将不进行导出操作
        public static string CheckGetExportFuncIDs(CStrategyCreatorConditionRuleSet set, Dictionary<CNativeStrategyKey, bool> lsIDs)
        {
            // The rule set fills two lists: function codes and formula codes.
            List<string> lsFuncIDs, lsFormulaIDs;
            set.GetRelativeFuncAndFormularCodes(out lsFuncIDs, out lsFormulaIDs);
            if (lsFuncIDs.Count > 0 || lsFormulaIDs.Count > 0)
            {
                // The manager service is resolved only when at least one code needs checking.
                ITacticManagerService managerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                if (lsFuncIDs.Count > 0)
                {
                    foreach (string item in lsFuncIDs)
                    {
                        // The second GetStrategy argument is false for function codes and true for
                        // formula codes.
                        var funcModel = managerService.GetStrategy(item, false);
                        // Only user-type models are checked and collected; codes that resolve to
                        // null or to built-in models are skipped without error.
                        if (funcModel != null && funcModel.IsUserType)
                        {
                            if (funcModel.IsSrcCodeEmpty)
                            {
                                return String.Format("导出失败，不能包含无源码函数{0}", item);
                            }
                            if (funcModel.IsSrcCodeInvisible)
                            {
                                return String.Format("导出失败，不能包含密文源码函数{0}", item);
                            }
                            // The ContainsKey guard stops Dictionary.Add from throwing when the
                            // same key is reached more than once.
                            if (!lsIDs.ContainsKey(funcModel.NativeStrategyKey))
                            {
                                lsIDs.Add(funcModel.NativeStrategyKey, true);
                            }
                        }
                    }
                }
                if (lsFormulaIDs.Count > 0)
                {
                    foreach (string item in lsFormulaIDs)
                    {
                        var funcModel = managerService.GetStrategy(item, true);
                        if (funcModel != null && funcModel.IsUserType)
                        {
                            if (funcModel.IsSrcCodeEmpty)
                            {
                                return String.Format("导出失败，不能包含无源码公式{0}", item);
                            }
                            if (funcModel.IsSrcCodeInvisible)
                            {
                                return String.Format("导出失败，不能包含密文源码公式{0}", item);
                            }
                            if (!lsIDs.ContainsKey(funcModel.NativeStrategyKey))
                            {
                                lsIDs.Add(funcModel.NativeStrategyKey, true);
                            }
                            // Only formulas, not functions, are followed into their dependent plot
                            // formulas. For example, if the rule uses user formula A, which
                            // depends on B, and B has empty source, A is added first and the
                            // method then returns the message naming B.
                            string retMsg = CheckGetRelativeUserFormularIDs(managerService, funcModel.NativeStrategy, lsIDs);
                            if (!String.IsNullOrEmpty(retMsg))
                            {
                                return retMsg;
                            }
                        }
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Recursive helper that follows a strategy's dependent plot formulas depth first, adding
        /// each user formula's key. Unlike the top-level check, it rejects only empty source;
        /// invisible source is allowed. A null strategy or an empty dependency list ends that
        /// branch with an empty string.
        /// </summary>
        public static string CheckGetRelativeUserFormularIDs(
            ITacticManagerService managerService,
            CNativeStrategy nativeStrategy,
            Dictionary<CNativeStrategyKey, bool> lsIDs)
        {
            if (nativeStrategy == null)
            {
                return String.Empty;
            }
            string[] szDependPlotFormulas = nativeStrategy.GetDependPlotFormulas();
            if (szDependPlotFormulas == null || szDependPlotFormulas.Length == 0)
            {
                return String.Empty;
            }
            foreach (string item in szDependPlotFormulas)
            {
                // Empty dependency names are skipped rather than looked up.
                if (!String.IsNullOrEmpty(item))
                {
                    var funcModel = managerService.GetStrategy(item, true);
                    if (funcModel != null && funcModel.IsUserType)
                    {
                        if (funcModel.IsSrcCodeEmpty)
                        {
                            return String.Format("包含无源码用户公式{0}，导出失败", item);
                        }
                        if (!lsIDs.ContainsKey(funcModel.NativeStrategyKey))
                        {
                            lsIDs.Add(funcModel.NativeStrategyKey, true);
                        }
                        // The first error found anywhere deeper stops the whole walk and is
                        // returned unchanged.
                        string retMsg = CheckGetRelativeUserFormularIDs(managerService, funcModel.NativeStrategy, lsIDs);
                        if (!String.IsNullOrEmpty(retMsg))
                        {
                            return retMsg;
                        }
                    }
                }
            }
            return String.Empty;
        }

        //------------------

        /// <summary>
        /// 点单组合创建
        /// </summary>
        /// <param name="strategyName">交易策略唯一码</param>
        public CStrategyCreatorItem GetStrategyItem(string strategyName)
        {
            // Returns null for an empty name, a lookup error, empty stored content, or an
            // exception during parsing.
            if (String.IsNullOrEmpty(strategyName))
            {
                return null;
            }
            string xmlContent = String.Empty;
            string retMsg = TacticService.Instance.GetModelRulerSetting(strategyName, ref xmlContent, false);
            if (!String.IsNullOrEmpty(retMsg) || String.IsNullOrEmpty(xmlContent))
            {
                return null;
            }
            try
            {
                //------------------ [Add]读取设置项
                CStrategyCreatorItem item = Serializer.XmlDeserializer<CStrategyCreatorItem>(xmlContent);
                //------------------
                if (item != null)
                {
                    // The requested name is written into the loaded item, so the item carries the
                    // name it was looked up by.
                    item.OrderTradeRulerSet.StrategyName = strategyName;
                }
                return item;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// strategyName 为策略标识
        /// </summary>
        /// <param name="item"></param>
        public void AddOrUpdate(CStrategyCreatorItem item)
        {
            // StrategyName serves as the storage key, so an item without a name is silently not
            // saved.
            if (String.IsNullOrEmpty(item.OrderTradeRulerSet.StrategyName))
            {
                return;
            }
            //------------------ [Add]保存设置项
            TacticService.Instance.ReplaceModelRulerSetting(
                    GetNativeTradeRuleProperty(item.OrderTradeRulerSet),
                    Serializer.XmlSerializer(item), false);
        }

        public void Remove(string strategyName)
        {
            if (String.IsNullOrEmpty(strategyName))
            {
                return;
            }
            // Deletion happens only when the stored item can be loaded and parsed; otherwise
            // nothing is deleted.
            var target = GetStrategyItem(strategyName);
            if (null != target)
            {
                TacticService.Instance.DeleteModelRulerSetting(strategyName, false);
            }
        }

        /// <summary>
        /// 交易通用规则的最后修改项，保存的数据也是关于预设规则的配置信息，（选用软件自带规则生成）
        /// 
        /// 所选用的规则属于预设规则类型，一旦修改信息，就自动改变为自定义规则类型
        /// 
        /// （use shell config）
        /// </summary>
        public void UpdateLastItem(CStrategyCreatorItem item)
        {
            if (item == null)
            {
                return;
            }
            // A new item is built from the argument, and its name and description are cleared
            // before it is stored under the default code.
            var newItem = new CStrategyCreatorItem(item);
            newItem.OrderTradeRulerSet.StrategyName = String.Empty;
            newItem.OrderTradeRulerSet.StrategyDesc = String.Empty;
            // The property uses m_DefaultItemCode as its name. RuleType is then switched from the
            // helper's ERule_Strategy to ERule_DefaultStrategy.
            var prop = GetNativeTradeRuleProperty(m_DefaultItemCode, newItem.OrderTradeRulerSet.StrategyDesc);
            prop.RuleType = NativeTradeRuleType.ERule_DefaultStrategy;
            TacticService.Instance.ReplaceModelRulerSetting(prop, Serializer.XmlSerializer(newItem), false);
            // The cached default is replaced. Its rule set is then copied into the global trade
            // settings, which are saved; GetLastItem reads those settings back.
            m_DefaultItem = newItem;
            //------------------ [Add]保存设置项
            m_DefaultItem.OrderTradeRulerSet.CopyTo(
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.OrderTradeSetting);
            SysGlobals.SaveSysTradeSettings();
            //------------------
        }

        /// <summary>
        /// 提取预设置规则配置信息
        /// 
        /// （use shell config）
        /// </summary>
        public CStrategyCreatorItem GetLastItem()
        {
            //------------------ [Add]读取设置项
            m_DefaultItem.OrderTradeRulerSet.CopyFrom(
                    SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.OrderTradeSetting);
            //------------------
            return new CStrategyCreatorItem(m_DefaultItem);
        }

        /// <summary>
        /// The rule set's ModifyTime is converted to Unix milliseconds for the native property.
        /// </summary>
        private CNativeTradeRuleProperty GetNativeTradeRuleProperty(COrderTradeRulerSet set)
        {
            var prop = GetNativeTradeRuleProperty(set.StrategyName, set.StrategyDesc);
            prop.ModifyTime = NormalCommon.DateTimeToUnixMillTime(set.ModifyTime);
            return prop;
        }

        /// <summary>
        /// Base property: strategy rule type, the given name and description, and a new extended
        /// property object.
        /// </summary>
        private CNativeTradeRuleProperty GetNativeTradeRuleProperty(string code, string desc)
        {
            return new CNativeTradeRuleProperty
            {
                RuleType = NativeTradeRuleType.ERule_Strategy,
                StrategyName = code,
                StrategyDesc = desc,
                ExtProperty = new CNativeExtendRuleProperty()
            };
        }

        /// <summary>
        /// Migrates items from the StrategyCreatorConfigs folder under the current user's config
        /// path into TacticService.
        /// </summary>
        public void CheckImportOld()
        {
            string configPath = Path.Combine(
                AppConfig.Instance.CurrentUserConfigPath, "StrategyCreatorConfigs");
            // With no old folder, there is nothing to migrate and nothing is deleted.
            if (!Directory.Exists(configPath))
            {
                return;
            }
            DirectoryInfo dir = new DirectoryInfo(configPath);
            //------------------ [Add]读取设置项
            Dictionary<string, CFuncModel> dic = ServiceLocator.Current.GetInstance<ITacticManagerService>().ReadFilterFormulars(c =>
                {
                    // Only user formulas with non-empty, visible source qualify, keyed by formula
                    // code; a file is migrated only if its StrategyName matches one of these
                    // codes.
                    return c.IsUserType && !c.IsSrcCodeEmpty && !c.IsSrcCodeInvisible;
                }).ToDictionary(c => { return c.Code; });
            //------------------
            foreach (var fileInfo in dir.GetFiles())
            {
                // Each file is read as XML with root element StrategyCreatorItem; files that do
                // not yield an item with a named rule set are skipped.
                var item = XmlSerialize.Deserialize<CStrategyCreatorItem>(fileInfo.FullName, "StrategyCreatorItem");
                //------------------ [Add]读取设置项
                if (item != null
                    && item.OrderTradeRulerSet != null
                    && !String.IsNullOrEmpty(item.OrderTradeRulerSet.StrategyName)
                    && dic.ContainsKey(item.OrderTradeRulerSet.StrategyName))
                {
                    // Rules already stored as ERule_DefaultStrategy or ERule_Strategy are left as
                    // they are; any other type is rewritten from the file.
                    var ret = TacticService.Instance.GetTradeRuleType(item.OrderTradeRulerSet.StrategyName, false);

                    // 过去的导入的老规则
                    if (ret != NativeTradeRuleType.ERule_DefaultStrategy
                        && ret != NativeTradeRuleType.ERule_Strategy)
                    {
                        //------------------ [Add]保存设置项
                        TacticService.Instance.ReplaceModelRulerSetting(
                            GetNativeTradeRuleProperty(item.OrderTradeRulerSet),
                            Serializer.XmlSerializer(item), false);
                        //------------------
                    }
                }
                //------------------
            }
            // The folder is deleted after the loop, including files that were skipped, so this
            // migration runs only once.
            FileCommon.DirectoryDelete(configPath);
        }

        /// <summary>
        /// Returns at once if the default item is already set. Otherwise it loads the item stored
        /// under m_DefaultItemCode, or creates a new one.
        /// </summary>
        private void TryInit()
        {
            // 如果默认规则已初始化
            if (m_DefaultItem != null)
                return;

            // 先尝试获取该默认规则
            m_DefaultItem = GetStrategyItem(m_DefaultItemCode);

            // 没有的话就新生成
            if (m_DefaultItem == null)
            {
                // 初始化计算的属性
                m_DefaultItem = new CStrategyCreatorItem();
                // A newly created default gets its line items set up by IPatternCreatorService. It
                // is not stored here; it is first saved when UpdateLastItem runs.
                ServiceLocator.Current.GetInstance<IPatternCreatorService>().InitLineItems(m_DefaultItem.LineItems, false);
            }
        }
    }
}
