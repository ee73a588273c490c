/*
 * Lists saved pattern rules from the native rule store and loads, saves, deletes, imports and
 * exports their XML configurations, checking that the formulas they use still match. Calls into
 * TacticService.Instance return an error string that is empty on success and fill their ref
 * outputs; configurations are XML-serialized CPatternCreatorItem objects looked up by strategy
 * name and author. A separate JSON record holds a CPatternDefaultSetting that the constructor
 * loads and this instance caches; its PatternItemCodes put those patterns first in listings.
 * Loaded configurations pass through ResetItemTactics so their parameters follow the current
 * compiled formulas, and GetValidTacticSettings does the same work strictly, reporting any
 * mismatch. The service also merges built-in function and formula entries into line item lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;

using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Authen;
using ZenleTec.Modules.Interfaces.Tactic;
using BriviVik.Modules.Entities;
using BriviVik.Common;
using CyvaNix.Log;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Rpt.Services
{
    /// <summary>
    /// Exported as a shared MEF part, so every importer from the same container gets one instance
    /// and sees the same cached default setting.
    /// </summary>
    [Export(typeof(IPatternCreatorService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PatternCreatorService : IPatternCreatorService
    {
        /// <summary>
        /// Rule record under which the default setting is stored. TryInit builds it with an unknown
        /// rule type and the name from GetDefaultPatternConfigName, and UpdateLastItem converts it
        /// to native form to save the setting.
        /// </summary>
        CPatternItem m_DefaultPatterItem;
        /// <summary>
        /// Cached default setting. TryInit always leaves it non-null, and GetPatternItems depends
        /// on that when it reads PatternItemCodes.
        /// </summary>
        CPatternDefaultSetting m_DefaultItem;

        /// <summary>
        /// Built-in system variables. IsLineSystem checks codes against this list, and
        /// InitLineItems adds any entry a SysFunction line is missing.
        /// </summary>
        List<CStrategyCreatorLinePairItem> m_lsDefaultSysFuncs = new List<CStrategyCreatorLinePairItem>() 
        { 
            new CStrategyCreatorLinePairItem("Open", "当前公式应用商品在当前Bar的开盘价", ""),
            new CStrategyCreatorLinePairItem("High", "当前公式应用商品在当前Bar的最高价", ""),
            new CStrategyCreatorLinePairItem("Low", "当前公式应用商品在当前Bar的最低价", ""),
            new CStrategyCreatorLinePairItem("Close", "当前公式应用商品在当前Bar的收盘价", ""),
            new CStrategyCreatorLinePairItem("Vol", "当前公式应用商品在当前Bar的成交量", ""),
            new CStrategyCreatorLinePairItem("OpenInt", "当前公式应用商品在当前Bar的持仓量", ""),
            new CStrategyCreatorLinePairItem("MarketPosition", "当前持仓状态", ""),
            new CStrategyCreatorLinePairItem("CurrentBar", "当前公式应用商品在当前Bar的索引值", ""),
        };
        /// <summary>
        /// Built-in formula codes for Strategy lines. Each one is resolved through
        /// ITacticManagerService before it is added, so a code the manager cannot find is skipped.
        /// </summary>
        List<string> m_lsDefaultStrategy = new List<string>()
        {
             "MA",
             "MACD",
             "RSI",
             "KDJ",
             "BOLL",
             "AMA"
        };

        /// <summary>
        /// Built-in formula codes for NoLineStrategy lines. InitLineItems uses this list only when
        /// it is called with bPattern true.
        /// </summary>
        List<string> m_lsDefaultNoLineStrategy = new List<string>()
        {
            "EntryStop",
            "ExitStop",
            "PatternProxy",
            "TrailStop",
            "TrailEntry",
            "TimingExit",
            "VirtualOpen"
        };


        /// <summary>
        /// Reads the default setting from TacticService during construction, so that service has to
        /// be ready when the shared part is first created.
        /// </summary>
        public PatternCreatorService()
        {
            TryInit();
        }

        /// <summary>
        /// Returns ordered pattern items. Items listed in the default setting's PatternItemCodes
        /// come first, then user models, then system models. An error from the store, a null list
        /// or an empty list gives an empty result.
        /// </summary>
        public List<CPatternItem> GetPatternItems(bool bAll, bool bCheckTime, torsafen.NativeRuleVisualType eCheckShowFlag, torsafen.NativeRuleStyleType eCheckRuleStyle, bool bCheckEnableDataSource, bool bEnableDataSource)
        {
            List<CPatternItem> lsTotal = new List<CPatternItem>();
            List<torsafen.CNativeTradeRuleProperty> properties = null;
            if (!string.IsNullOrEmpty(TacticService.Instance.GetAllModelRuleItems(ref properties)) || properties == null || properties.Count < 1)
            {
                return lsTotal;
            }

            // Keeps only user and system model rules that have a strategy name; every other rule
            // type is dropped before any filtering.
            properties = properties.Where(c => (!string.IsNullOrEmpty(c.StrategyName) && (c.RuleType == torsafen.NativeTradeRuleType.ERule_UserModel || c.RuleType == torsafen.NativeTradeRuleType.ERule_SystemModel))).ToList();
            
            List<CPatternItem> lsTemps = new List<CPatternItem>();
            //构建过滤器
            if (bAll)
            {
                // With bAll set, all of the filter arguments below are ignored.
                lsTemps.AddRange(properties.Select<torsafen.CNativeTradeRuleProperty, CPatternItem>(c => new CPatternItem(c)));
            }
            else
            {
                // The visual flag is a bit mask. A rule passes only if it has every bit of the
                // flag set. For a flag of 2 (binary 10), a rule value of 3 gives 3 & 2 = 2 and
                // passes, while a value of 1 gives 0 and is skipped.
                int nFlag = (int)eCheckShowFlag;
                foreach (var p in properties)
                {
                    if (bCheckTime && p.isExpired())
                    {
                        continue;
                    }

                    if (eCheckShowFlag != torsafen.NativeRuleVisualType.ERuleVisual_All)
                    {
                        int nValue = (int)(p.VisualType);
                        if ((nValue & nFlag) != nFlag)
                        {
                            continue;
                        }
                    }

                    // A rule passes the style filter only when all of its own style bits lie
                    // inside eCheckRuleStyle. Rules with no ExtProperty are not filtered by style.
                    if (eCheckRuleStyle != torsafen.NativeRuleStyleType.ERuleStyle_None && p.ExtProperty != null && (p.ExtProperty.styleType & eCheckRuleStyle) != p.ExtProperty.styleType)
                    {
                        continue;
                    }

                    // When this filter is on, a rule with no ExtProperty is always excluded,
                    // whatever bEnableDataSource is set to.
                    if (bCheckEnableDataSource && (p.ExtProperty == null || p.ExtProperty.EnableDataSource != bEnableDataSource))
                    {
                        continue;
                    }

                    lsTemps.Add(new CPatternItem(p));
                }
            }

            

            // Moves the items matching the default codes to the front, in the order of
            // PatternItemCodes. Each pass moves only the first item with that key. A code with no
            // match is ignored.
            foreach (var defaultCode in m_DefaultItem.PatternItemCodes)
            {
                var item = lsTemps.FirstOrDefault(c => string.Compare(c.Key, defaultCode) == 0);
                if (item != null)
                {
                    lsTemps.Remove(item);
                    lsTotal.Add(item);
                }
            }

            // User models are inserted in turn after the defaults, and system models are appended.
            // Tracing defaults [A] and remaining items [S1, U1, S2, U2]: i starts at 1, giving
            // [A,S1], then [A,U1,S1], then [A,U1,S1,S2], then [A,U1,U2,S1,S2].
            int i = lsTotal.Count;
            foreach (var v in lsTemps)
            {
                if (v.RuleType == torsafen.NativeTradeRuleType.ERule_UserModel)
                {
                    lsTotal.Insert(i++, v);
                }
                else
                {
                    lsTotal.Add(v);
                }
            }

            return lsTotal;
        }

        /// <summary>
        /// Imports a rule file, passing lsIDs and spi to the native importer. Returns that
        /// importer's error unchanged, an error message if the configuration cannot be parsed, or
        /// an empty string on success, in which case item and patternItem are filled.
        /// </summary>
        public string ImportItem(string path, List<torsafen.CNativeStrategyKey> lsIDs,torsafen.CNativeRuleImportSpi spi, ref CPatternItem patternItem, ref CPatternCreatorItem item)
        {
            torsafen.CNativeTradeRuleProperty property = null;
            string strStrategyCfg = string.Empty;
            string strret = TacticService.Instance.ImportRuleCondition(path, ref property, ref strStrategyCfg, lsIDs, spi);
            if (!string.IsNullOrEmpty(strret))
            {
                return strret;
            }

            // A verified file whose author is the current user has its verification and author
            // cleared. The author computed below is therefore empty for such a file.
            if (property != null && property.ExtProperty != null && property.ExtProperty.Verify && string.Compare(property.ExtProperty.Author, AuthenService.Instance.UserName) == 0)
            {
                property.ExtProperty.Verify = false;
                property.ExtProperty.Author = string.Empty;
            }

            // item is cleared first, so an empty configuration string leads to the parse-failure
            // return.
            item = null;
            if (!string.IsNullOrEmpty(strStrategyCfg))
            {
                try{
                    // An exception during deserialization leaves item null. An exception thrown
                    // later in this block is swallowed too, but the deserialized item stays set.
                    item = BriviVik.Common.Serializer.XmlDeserializer<CPatternCreatorItem>(strStrategyCfg);
                    if (item != null)
                    {
                        // Only user-type master formulas get this author, which is empty unless
                        // the imported rule is still marked verified at this point.
                        string author = (property !=null && property.ExtProperty.Verify ? property.ExtProperty.Author : string.Empty);
                        foreach(var tac in item.PatternSet.TacticSettings)
                        {
                            if (tac.TacticSetting.Master.IsUserType)
                            {
                                tac.TacticSetting.Master.Author = author;
                            }
                        }

                        // Rebuilds each formula's parameters from the currently compiled formula,
                        // so an imported configuration follows the local parameter lists.
                        ResetItemTactics(item);
                    }
                }catch{}
         
            }

            if (item == null)
            {
                return "配置解析失败";
            }

            // When the file has a native property, its strategy name and settings override those
            // in the configuration. Otherwise the pattern item is built from the configuration
            // itself.
            if (property != null)
            {
                item.PatternSet.StrategyName = property.StrategyName;
                item.PatternSet.UpdateByProperty(property);
                patternItem = new CPatternItem(property);
            }
            else
            {
                patternItem = new CPatternItem(item.PatternSet);
            }

            return string.Empty;
        }

        /// <summary>
        /// Exports a configuration that is already in memory. SetConfigsFlag(true) is applied
        /// before serializing, and an empty list of strategy keys is passed to the native exporter.
        /// </summary>
        public string ExportItem(string path, CPatternCreatorItem item)
        {
            if (item == null || string.IsNullOrEmpty(path))
            {
                return "空值，保存失败！";
            }
            item.SetConfigsFlag(true);
            torsafen.CNativeTradeRuleProperty property = (new CPatternItem(item.PatternSet)).ConvertToNative();

            return TacticService.Instance.ExportRuleCondition(path, BriviVik.Common.Serializer.XmlSerializer<CPatternCreatorItem>(item), property, new List<torsafen.CNativeStrategyKey>());
        }

        /// <summary>
        /// Exports a stored pattern by name and author. User formulas with empty or hidden source
        /// are rejected. With bOwnerExport the file is marked verified under the current user name;
        /// otherwise verification and author are cleared.
        /// </summary>
        public string ExportItem(string path, CPatternItem patternItem, bool bOwnerExport)
        {
            if (patternItem == null || string.IsNullOrEmpty(path))
            {
                return "空值，保存失败！";
            }

            CPatternCreatorItem item = GetStrategyItem(patternItem, patternItem.StrategyName, patternItem.Author);
            if (item == null)
            {
                return "获取模式失败！";
            }

            // The custom comparer makes keys with equal content count as one entry, so a formula
            // used by several tactics is listed once.
            Dictionary<torsafen.CNativeStrategyKey, bool> lsIDs = new Dictionary<torsafen.CNativeStrategyKey, bool>(new CNativeStrategyKeyComparer());
            ITacticManagerService managerservice = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            List<string> lsStrategyCodes = item.PatternSet.TacticSettings.Select(c => c.StrategyCode).ToList();
            foreach (string code in lsStrategyCodes)
            {
                // Only user-type formulas are checked. Formulas the manager cannot find, and
                // system formulas, are exported without a key.
                CFuncModel tradeModel = managerservice.GetStrategy(code, true, ""); 
                if (tradeModel != null && tradeModel.IsUserType)
                {
                    if (tradeModel.IsSrcCodeEmpty)
                    {
                        return string.Format("导出失败，不能包含无源码公式{0}", code);
                    }

                    if (tradeModel.IsSrcCodeInvisible)
                    {
                        return string.Format("导出失败，不能包含密文源码公式{0}", code);
                    }
                    if (!lsIDs.ContainsKey(tradeModel.NativeStrategyKey))
                    {
                        lsIDs.Add(tradeModel.NativeStrategyKey, true);
                    }

                    // The same key dictionary is passed along for related user formulas. A
                    // non-empty message aborts the export with that text.
                    string strCheck = StrategyCreatorService.CheckGetRelativeUserFormularIDs(managerservice, tradeModel.NativeStrategy, lsIDs);
                    if (!string.IsNullOrEmpty(strCheck))
                    {
                        return strCheck;
                    }
                }
            }

            // The configuration flag is set to false here, unlike the in-memory overload above,
            // which sets it to true.
            item.SetConfigsFlag(false);
            torsafen.CNativeTradeRuleProperty property = patternItem.ConvertToNative();

            if (bOwnerExport)
            {
                property.ExtProperty.Verify = true;
                property.ExtProperty.Author = AuthenService.Instance.UserName;
            }
            else
            {
                property.ExtProperty.Verify = false;
                property.ExtProperty.Author = string.Empty;
            }
            // Only the native export call is guarded. A thrown exception is logged and turned into
            // an error string, and earlier steps are not covered.
            try
            {
                return TacticService.Instance.ExportRuleCondition(path, BriviVik.Common.Serializer.XmlSerializer<CPatternCreatorItem>(item), property, lsIDs.Keys.ToList());
            }
            catch (Exception ex)
            {
                Logger.Error("PatternCreatorService.ExportItem 发生异常:", ex);
                return "底层导出失败";
            }
            finally
            {
                // Runs after the export result has been computed, clearing the verification and
                // author that were set above on this property object.
                property.ExtProperty.Verify = false;
                property.ExtProperty.Author = string.Empty;
            }

        }

        /// <summary>
        /// Returns one setting per distinct strategy code, in configuration order. The first
        /// occurrence of a code wins, and a matching entry in lsOldTactics replaces the stored one
        /// so edits already made are kept. When item is null it is loaded by name and author, with
        /// no pattern item to apply.
        /// </summary>
        public List<CTacticSetting> GetTacticSettings(string strategyName, string author, CPatternCreatorItem item, List<CTacticSetting> lsOldTactics)
        {
            List<CTacticSetting> lsResults = new List<CTacticSetting>();
            if (lsOldTactics == null)
            {
                lsOldTactics = new List<CTacticSetting>();
            }
            if (item == null)
            {
                item = GetStrategyItem(null,strategyName,author);
            }

            if (item == null)
            {
                return lsResults;
            }

            foreach (var setting in item.PatternSet.TacticSettings)
            {
                if (!lsResults.Exists(c=>string.Compare(c.StrategyCode,setting.StrategyCode) == 0))
                {
                    CTacticSetting olditem = lsOldTactics.FirstOrDefault(c => string.Compare(c.StrategyCode, setting.StrategyCode) == 0);
                    lsResults.Add(olditem == null ? setting.TacticSetting : olditem);
                }
            }

            return lsResults;
        }

        /// <summary>
        /// Finds the first tactic parameter that is a default volume parameter for one of the
        /// allowed rules. Tactics are searched in order, then parameters, then rules. The matching
        /// rule is returned and its value is parsed into dValue; a failed parse sets dValue to 0.
        /// </summary>
        public ETraderVolumeRule GetFirstBatchDataType(bool bStock, List<CTacticSetting> lsTactics, ref double dValue)
        {
            // Stock patterns allow user ratio, user volume and custom rules. Other patterns try
            // fixed capital ratio and fixed original first.
            List<ETraderVolumeRule> lsDefaultTypes = bStock ? new List<ETraderVolumeRule>() {
                ETraderVolumeRule.UserDefRatio,
                ETraderVolumeRule.UserDefVolume,
                ETraderVolumeRule.Custom
            } : new List<ETraderVolumeRule>() { 
                 ETraderVolumeRule.FixedCapitalRatio,
                 ETraderVolumeRule.FixedOriginal,
                 ETraderVolumeRule.UserDefRatio,
                 ETraderVolumeRule.UserDefVolume
            };

            foreach (var t in lsTactics)
            {
                foreach (var p in t.Parameters)
                {
                    foreach (ETraderVolumeRule rule in lsDefaultTypes)
                    {
                        if(CPatternItem.IsDefaultVolumeParam(p.DataType, p.Name, rule))
                        {
                            double.TryParse(p.Value, out dValue);
                            return rule;
                        }
                    }
                }
            }
            // When nothing matches, UserDefVolume is returned and dValue is left as the caller
            // passed it.
            return ETraderVolumeRule.UserDefVolume;
        }


       
        /// <summary>
        /// Returns an empty string when a trading pattern has the parameters needed for batch
        /// account orders, and otherwise a message. Failures from strict formula validation are
        /// returned as they are.
        /// </summary>
        public string GetBatchAccountVolumeError(CPatternItem item)
        {
            if (item == null || !item.EnableTrade)
            {
                return "非交易模式";
            }

            List<CTacticSetting> lsTactics = null;
            bool bError, bReCompile;
            string strInfo = GetValidTacticSettings(GetStrategyItem(item, item.StrategyName, item.Author), out lsTactics, out bError, out bReCompile);
            if (!string.IsNullOrEmpty(strInfo))
            {
                return strInfo;
            }

            // Looks for a side parameter of the kind matched with the false flag. Both branches
            // below depend on it.
            bool bBuy = lsTactics.Exists(t => t.Parameters.Exists(p => CPatternItem.IsDefaultSideParam(p.DataType, p.Name, false)));
            // With three or more move-position parameters, either kind of side parameter is
            // enough, and no volume parameter is required.
            if (CPatternItem.GetDefaultMovePositionParams(lsTactics).Count >= 3)
            {
                if ((bBuy || lsTactics.Exists(t => t.Parameters.Exists(p => CPatternItem.IsDefaultSideParam(p.DataType, p.Name, true)))))
                {
                    return string.Empty;
                }
            }



            // Otherwise a side parameter of the false kind plus a trade volume parameter are both
            // required.
            if (!bBuy)
            {
                return "无下单方向参数";
            }

            if (lsTactics.Exists(t => t.Parameters.Exists(p => CPatternItem.IsDefaultTradeVolumeParam(p.DataType, p.Name, false))))
            {
                return string.Empty;
            }

            return "无下单数量参数";
        }

        /// <summary>
        /// Checks each formula in the pattern against its compiled native version and rebuilds its
        /// parameters in native order. The first failure is returned as a message. bCheckedError is
        /// set only when the load check fails, and bReCompile comes from the last load check that
        /// ran.
        /// </summary>
        public string GetValidTacticSettings(CPatternCreatorItem SelectPatternItem, out List<CTacticSetting> lsTactics, out bool bCheckedError, out bool bReCompile)
        {
            bCheckedError = false;
            bReCompile = false;
            lsTactics = new List<CTacticSetting>();
            // A null pattern counts as valid here: it returns an empty message and an empty list.
            if (SelectPatternItem == null)
            {
                return string.Empty;
            }

            TacticService service = TacticService.Instance;

            foreach (var tac in SelectPatternItem.PatternSet.TacticSettings)
            {
                torsafen.CNativeStrategy strategy = service.GetTactic(tac.TacticSetting.Master.NativeStrategyKey);
                if (strategy == null)
                {
                    return string.Format("包含的公式{0}不存在",tac.StrategyCode);
                }
                if (!strategy.IsCompiled())
                {
                    return string.Format("包含的公式{0}未编译", tac.StrategyCode);
                }

                // Each call overwrites bReCompile, so after a loop that runs all the way through
                // it reflects only the last formula.
                string msg = service.CheckLoadTacticErrMsg(tac.StrategyCode, tac.TacticSetting.Master.Author, out bReCompile);
                if (!string.IsNullOrEmpty(msg))
                {
                    bCheckedError = true;
                    return msg;
                }
                 List<CTacticsParameter> lsParams = new List<CTacticsParameter>();
                torsafen.NativeStrategyParam[] paramItems = strategy.GetStrategyParam();
                // Any change in the number of parameters counts as a changed formula, even when
                // the names that remain still match.
                if (paramItems.Length != tac.TacticSetting.Parameters.Count)
                {
                    return string.Format("包含的公式{0}参数已变化", tac.StrategyCode);
                }

                foreach (var paramItem in paramItems)
                {
                    CTacticsParameter re = new CTacticsParameter(paramItem);
                    CTacticsParameter config = tac.TacticSetting.Parameters.Find(c => c.EqualTypeAndCode(paramItem));
                    if (config != null)
                    {
                        // A saved value that is no longer one of the allowed enum values counts as
                        // a change. For example, native values ["A","B"] with a saved "C" fail the
                        // check.
                        if ((re.Enums.Count > 0) && !re.Enums.Contains(config.Value))//变化了
                        {
                            return string.Format("包含的公式{0}参数已变化", tac.StrategyCode);
                        }

                        re.CopyData(config);
                    }
                    else
                    {
                        return string.Format("包含的公式{0}参数已变化", tac.StrategyCode);
                    }

                    lsParams.Add(re);
                }

                // The stored settings are modified in place. Formulas checked before a later
                // failure have already had their parameters replaced.
                tac.TacticSetting.Parameters = lsParams;
                tac.TacticSetting.Master.ResetNative(strategy);

                lsTactics.Add(tac.TacticSetting);
            }

            // A pattern with no formulas at all is reported as invalid.
            if (lsTactics.Count < 1)
            {
                return "该模式已经失效";
            }

            return string.Empty;
        }

        /// <summary>
        /// Unlike GetValidTacticSettings, this never fails. Formulas that are missing or not
        /// compiled are left unchanged, parameters with no saved value keep the values built from
        /// the native parameter, and saved parameters the formula no longer has are dropped.
        /// </summary>
        private void ResetItemTactics(CPatternCreatorItem item)
        {
            TacticService service = TacticService.Instance;
            foreach (var tac in item.PatternSet.TacticSettings)
            {
                torsafen.CNativeStrategy strategy = service.GetTactic(tac.TacticSetting.Master.NativeStrategyKey);
                if (strategy != null && strategy.IsCompiled())
                {
                    List<CTacticsParameter> lsParams = new List<CTacticsParameter>();
                    foreach (var paramItem in strategy.GetStrategyParam())
                    {
                        var re = new CTacticsParameter(paramItem);
                        var config = tac.TacticSetting.Parameters.Find(c => c.EqualTypeAndCode(paramItem));
                        if (config != null)
                        {
                            re.CopyData(config);
                        }

                        lsParams.Add(re);
                    }

                    tac.TacticSetting.Parameters = lsParams;
                    tac.TacticSetting.Master.ResetNative(strategy);
                }
            }
        }

        /// <summary>
        /// Loads and deserializes a stored configuration. Returns null for an empty name, a store
        /// error, an empty configuration, or any exception during deserialization, the parameter
        /// reset, or the property update.
        /// </summary>
        public CPatternCreatorItem GetStrategyItem(CPatternItem patternitem, string strategyName, string author)
        {
            if (string.IsNullOrEmpty(strategyName))
            {
                return null;
            }

            string strStrategyCfg = string.Empty;
            if (!string.IsNullOrEmpty(TacticService.Instance.GetModelRulerSetting(strategyName, ref strStrategyCfg, true, author))
                || string.IsNullOrEmpty(strStrategyCfg))
            {
                return null;
            }

            try
            {
                CPatternCreatorItem item = BriviVik.Common.Serializer.XmlDeserializer<CPatternCreatorItem>(strStrategyCfg);
                if (item != null)
                {
                    ResetItemTactics(item);
                    // The requested name replaces the stored one, and the pattern item's native
                    // property, if one is given, is applied on top.
                    item.PatternSet.StrategyName = strategyName;
                    if (patternitem != null)
                    {
                        item.PatternSet.UpdateByProperty(patternitem.NativeProperty);
                    }
                }

                return item;
            }
            catch
            {
                return null;
            }
        }

        //Add or Update Strategy
        public void AddOrUpdate(CPatternCreatorItem item, CPatternItem patternItem)
        {
            if (patternItem == null)
            {
                if (item == null)
                {
                    return;
                }
                patternItem = new CPatternItem(item.PatternSet);
            }

            if (string.IsNullOrEmpty(patternItem.StrategyName))
            {
                return;
            }

            TacticService.Instance.ReplaceModelRulerSetting(patternItem.ConvertToNative(), BriviVik.Common.Serializer.XmlSerializer<CPatternCreatorItem>(item), true);
        }

        //Delete Strategy
        public void Remove(string strategyName, string author)
        {
            if (string.IsNullOrEmpty(strategyName))
            {
                return;
            }

            TacticService.Instance.DeleteModelRulerSetting(strategyName, true, author);
        }

        /// <summary>
        /// Saves the setting as JSON under the default rule record, then caches it. If saving
        /// throws, the cached setting stays as it was.
        /// </summary>
        public void UpdateLastItem(CPatternDefaultSetting item)
        {
            if (item == null)
            {
                return;
            }

            TacticService.Instance.ReplaceModelRulerSetting(m_DefaultPatterItem.ConvertToNative(), Newtonsoft.Json.JsonConvert.SerializeObject(item), true);
            m_DefaultItem = item;
        }

        /// <summary>
        /// Returns a new object built from the cached setting, so the caller never holds the cached
        /// instance itself.
        /// </summary>
        public CPatternDefaultSetting GetLastItem()
        {

            return new CPatternDefaultSetting(m_DefaultItem);
        }

        /// <summary>
        /// The guard matters only for repeated calls, since the field is null during construction.
        /// A missing record, a store error or unreadable JSON leaves a default-constructed setting.
        /// </summary>
        private void TryInit()
        {
            if (m_DefaultItem != null) //已经获取
            {
                return;
            }

            m_DefaultPatterItem = new CPatternItem();
            m_DefaultPatterItem.RuleType = torsafen.NativeTradeRuleType.ERule_Unknown;
            m_DefaultPatterItem.StrategyName = torsafen.CNativeCompile.GetDefaultPatternConfigName();
            string strStrategyCfg = string.Empty;
            if (string.IsNullOrEmpty(TacticService.Instance.GetModelRulerSetting(m_DefaultPatterItem.StrategyName, ref strStrategyCfg, true, ""))
                     && !string.IsNullOrEmpty(strStrategyCfg))
            {
                try
                {
                    m_DefaultItem = JsonHelper.DeserializeObject<CPatternDefaultSetting>(strStrategyCfg);
                }
                catch
                {
                }
            }

            if (m_DefaultItem == null)
            {
                m_DefaultItem = new CPatternDefaultSetting();
            }
        }

        /// <summary>
        /// Tells whether a code is one of the built-in entries for its line type. Comparisons are
        /// case-sensitive, and any other type returns false.
        /// </summary>
        public bool IsLineSystem(EConditionFunctionType type, string code)
        {
            switch (type) {
                case EConditionFunctionType.SysFunction:
                    return m_lsDefaultSysFuncs.Exists(c => string.Compare(c.Code, code) == 0);

                case EConditionFunctionType.Strategy:
                    return m_lsDefaultStrategy.Contains(code);
                case EConditionFunctionType.NoLineStrategy:
                    return m_lsDefaultNoLineStrategy.Contains(code);
                default:
                    return false;
            }
        }

        /// <summary>
        /// With bPattern set, only the NoLineStrategy line is prepared. Otherwise every type except
        /// Number and NoLineStrategy is. Missing line items are created and built-in entries are
        /// merged in without duplicating codes.
        /// </summary>
        public void InitLineItems(List<CStrategyCreatorLineItem> items, bool bPattern)
        {
            foreach (EConditionFunctionType type in Enum.GetValues(typeof(EConditionFunctionType)))
            {
                if (type == EConditionFunctionType.Number //值类型参数拼装
                    || (type == EConditionFunctionType.NoLineStrategy && !bPattern)
                    || (type != EConditionFunctionType.NoLineStrategy && bPattern))
                {
                    continue;
                }

                CStrategyCreatorLineItem item = items.FirstOrDefault(c => c.LineType == type);
                if (item == null)
                {
                    item = new CStrategyCreatorLineItem(type);
                    items.Add(item);
                }

                // The count taken beforehand means the list is re-sorted by code only when
                // something was added. A list that gets nothing new keeps its order.
                int nCount = item.LinePairItems.Count;
                switch (type)
                {
                    case EConditionFunctionType.SysFunction:
                        {
                            List<CStrategyCreatorLinePairItem> lsSysVaribales = m_lsDefaultSysFuncs;
                            foreach(var funcItem in lsSysVaribales)
                            {
                                if (!item.LinePairItems.Exists(c => string.Compare(c.Code, funcItem.Code) == 0))
                                {
                                     item.LinePairItems.Add(funcItem);
                                }
                            }
                        }

                        break;
                    case EConditionFunctionType.Strategy:
                        CheckGetDefaultStrategy(item.LinePairItems, m_lsDefaultStrategy);
                        break;
                    case EConditionFunctionType.NoLineStrategy:
                        CheckGetDefaultStrategy(item.LinePairItems, m_lsDefaultNoLineStrategy);
                        break;
                }

                if (item.LinePairItems.Count > nCount)
                {
                    item.LinePairItems.Sort(delegate(CStrategyCreatorLinePairItem a, CStrategyCreatorLinePairItem b)
                    {
                        return a.Code.CompareTo(b.Code);
                    });
                }
            }
        }

        /// <summary>
        /// Appends the built-in codes that are missing, in the order given. Codes the manager
        /// cannot resolve are skipped, and each added entry carries the formula's name and the
        /// model object itself.
        /// </summary>
        private void CheckGetDefaultStrategy(List<CStrategyCreatorLinePairItem> lines, List<string> codes)
        {
            ITacticManagerService service = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            foreach (string strategyCode in codes)
            {
                if (!lines.Exists(c => string.Compare(c.Code, strategyCode) == 0))
                {
                    CFuncModel func = service.GetStrategy(strategyCode, true, "");
                    if (func != null)
                    {
                        lines.Add(new CStrategyCreatorLinePairItem()
                        {
                            Code = strategyCode,
                            Name = func.Name,
                            Obj = func
                        });
                    }
                }
            }
        }



        
    }
}
