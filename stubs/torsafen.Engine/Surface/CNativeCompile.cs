// Stand-in for the native engine behind CNativeCompile (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace torsafen
{
    partial class CNativeCompile
    {
        // The model rules (strategy and pattern creators): each rule's property and content, by pattern or
        // strategy, author and name, kept in memory.
        private class ModelRule
        {
            public CNativeTradeRuleProperty Property;
            public string Content;
        }

        private static readonly Dictionary<string, ModelRule> s_rules = new Dictionary<string, ModelRule>();

        private static string RuleKey(string author, string name, bool isPattern)
        {
            return (isPattern ? "P|" : "S|") + author + "|" + name;
        }

        private static ModelRule Rule(CNativeTradeRuleProperty property, bool isPattern)
        {
            string key = RuleKey(property.ExtProperty == null ? string.Empty : property.ExtProperty.Author ?? string.Empty, property.StrategyName, isPattern);
            ModelRule rule;
            if (!s_rules.TryGetValue(key, out rule))
                s_rules[key] = rule = new ModelRule();
            rule.Property = property;
            return rule;
        }

        public torsafen.NativeError ChangeFormulaScaleMode(torsafen.CNativeStrategyKey key, bool absScale)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChangeFormulaShowMode(torsafen.CNativeStrategyKey key, bool isShowMain)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChangeFunctionReturnType(torsafen.CNativeStrategyKey key, torsafen.NativeTBLReturnType returnType)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChangeStrategyGroup(string group, torsafen.CNativeStrategyKey key)
        {
            var e = StrategyStore.Find(key);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            e.Group = group;
            return new NativeError();
        }

        public torsafen.NativeError ChangeStrategyNameAndRemark(torsafen.CNativeStrategyKey key, string name, string remark)
        {
            var e = StrategyStore.Find(key);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            e.Name = name;
            e.Remark = remark;
            return new NativeError();
        }

        public torsafen.NativeError CheckExportPassword(string pwd)
        {
            throw new NotSupportedException();
        }

        public NativeError CheckLegalForm(string author, string code)
        {
            var e = StrategyStore.Find(new CNativeStrategyKey { author = author, strName = code, type = NativeStrategyType.EStrategyType_UserFormula })
                ?? StrategyStore.Find(new CNativeStrategyKey { author = author, strName = code, type = NativeStrategyType.EStrategyType_UserFunction });
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, code + " 不存在");
            return e.Compiled ? new NativeError() : new NativeError(NativeErrCode.EN_UNKNOWN, code + " 需要重新编译");
        }

        public torsafen.NativeError CheckPassWord(torsafen.CNativeStrategyKey key, string pwd)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChgPrintOrderLine(torsafen.CNativeStrategyKey key, torsafen.CNativeOrderLineSetting lineSetting)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChgPrintOrderTrade(ref torsafen.CNativeStrategyKey key, torsafen.CNativeOrderTradeRulerSet tradeSetting)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError CompileAllFormula(string author, object spi)
        {
            return CompileEach(StrategyStore.All(author, false).Select(s => s.GetKey()).ToList(), spi as CNativeCompilerSpi);
        }

        public torsafen.NativeError CompileAllFunction(string author, object spi)
        {
            return CompileEach(StrategyStore.All(author, true).Select(s => s.GetKey()).ToList(), spi as CNativeCompilerSpi);
        }

        public torsafen.NativeError CompileFormula(torsafen.CNativeStrategyKey key, torsafen.CNativeCompilerSpi spi)
        {
            return StrategyStore.Compile(key, spi);
        }

        public torsafen.NativeError CompileFormulaInBatch(string author, System.Collections.Generic.List<torsafen.CNativeStrategyKey> keys, torsafen.CNativeCompilerSpi spi)
        {
            return CompileEach(keys, spi);
        }

        public torsafen.NativeError CompileFunctionInBatch(string author, System.Collections.Generic.List<torsafen.CNativeStrategyKey> keys, torsafen.CNativeCompilerSpi spi, System.Collections.Generic.List<torsafen.CNativeStrategyKey> affects)
        {
            var err = CompileEach(keys, spi);
            CompileEach(affects, spi);
            return err;
        }

        public torsafen.NativeError CompileFunctionWithAffected(torsafen.CNativeStrategyKey functionKey, torsafen.CNativeCompilerSpi spi, System.Collections.Generic.List<torsafen.CNativeStrategyKey> affects)
        {
            var err = StrategyStore.Compile(functionKey, spi);
            foreach (var key in affects ?? new List<CNativeStrategyKey>())
                StrategyStore.Compile(key, spi);
            return err;
        }

        public torsafen.NativeError CreatePrintOrderLine(torsafen.CNativeOrderLineSetting lineSetting, ref torsafen.CNativeStrategyKey createdKey)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError CreatePrintOrderTrade(string author, torsafen.CNativeOrderTradeRulerSet tradeSetting, ref torsafen.CNativeStrategyKey createdKey)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError DeleteFormula(torsafen.CNativeStrategyKey key, bool isLast)
        {
            return Delete(key);
        }

        public torsafen.NativeError DeleteFunction(torsafen.CNativeStrategyKey key, System.Collections.Generic.List<torsafen.CNativeStrategyKey> affects, bool isLast)
        {
            return Delete(key);
        }

        public void DeleteModelRulerSetting(string author, string code, bool isPattern)
        {
            lock (s_rules)
                s_rules.Remove(RuleKey(author, code, isPattern));
        }

        public torsafen.NativeError DeleteTemp(string tempAuthor)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ExportRuleCondition(string path, string extraInfo, torsafen.CNativeTradeRuleProperty property, System.Collections.Generic.List<torsafen.CNativeStrategyKey> reliedIds)
        {
            return RuleFile.Write(path, extraInfo, property, reliedIds);
        }

        public torsafen.NativeError ExportStrategyToFile(System.Collections.Generic.List<torsafen.CNativeStrategyKey> functions, System.Collections.Generic.List<torsafen.CNativeStrategyKey> formulas, string exportPath, object option)
        {
            return StrategyFile.Export(functions.Concat(formulas), exportPath, (NativeOptionExportType)option);
        }

        public torsafen.NativeError ExportStrategyWithExtendToFile(string filename, string authCode, System.Collections.Generic.List<torsafen.CNativeStrategyKey> formulaIds, string extInfo, torsafen.NativeExportSetting exSetting)
        {
            return SignedFile.Write(filename, formulaIds, extInfo, exSetting);
        }

        public void GetAffectFormulas(torsafen.CNativeStrategyKey key, ref System.Collections.Generic.List<torsafen.CNativeStrategyKey> formulaIds)
        {
            throw new NotSupportedException();
        }

        public void GetAllFormulas(string author, System.Collections.Generic.List<torsafen.CNativeStrategy> formulas)
        {
            formulas.AddRange(StrategyStore.All(author, false));
        }

        public void GetAllFunctions(string author, System.Collections.Generic.List<torsafen.CNativeStrategy> functions)
        {
            functions.AddRange(StrategyStore.All(author, true));
        }

        public torsafen.NativeError GetAllRuleProerty(ref System.Collections.Generic.List<torsafen.CNativeTradeRuleProperty> items, bool isPattern)
        {
            string prefix = isPattern ? "P|" : "S|";
            lock (s_rules)
                items = s_rules.Where(r => r.Key.StartsWith(prefix)).Select(r => r.Value.Property).ToList();
            return new NativeError();
        }

        public System.Collections.Generic.List<string> GetAuthors()
        {
            lock (StrategyStore.Entries)
                return StrategyStore.Entries.Select(e => e.Key.author).Distinct().ToList();
        }

        public string GetContent(torsafen.CNativeStrategyKey key)
        {
            var e = StrategyStore.Find(key);
            return e == null ? string.Empty : e.Content;
        }

        public torsafen.NativeError GetFormDllPath(string author, ref string dllDirPath)
        {
            // The stand-in's compile builds no library, so no author has a directory of its own: the
            // client's default directory stays.
            return new NativeError();
        }

        public torsafen.NativeError GetModelRulerSetting(string author, string code, ref string content, bool isPattern)
        {
            ModelRule rule;
            lock (s_rules)
                if (!s_rules.TryGetValue(RuleKey(author, code, isPattern), out rule))
                    return new NativeError(NativeErrCode.EN_NOT_EXIST, "规则不存在: " + code);
            content = rule.Content;
            return new NativeError();
        }

        public void GetReferenceFunctions(torsafen.CNativeStrategyKey key, ref System.Collections.Generic.List<torsafen.CNativeStrategyKey> functionIds)
        {
            throw new NotSupportedException();
        }

        public torsafen.CNativeStrategy GetStrategy(torsafen.CNativeStrategyKey key)
        {
            return StrategyStore.Wrap(StrategyStore.Find(key));
        }

        public bool GetStrategyEncryptionSatus(torsafen.CNativeStrategyKey key)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<torsafen.CNativeStrategy> GetThirdGroupMembers(string group, bool isFunc)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<string> GetThirdGroupNames(bool isFunc)
        {
            throw new NotSupportedException();
        }

        public void GetTradeRuleProerty(string author, string code, ref torsafen.CNativeTradeRuleProperty property, bool isPattern)
        {
            ModelRule rule;
            lock (s_rules)
                if (s_rules.TryGetValue(RuleKey(author, code, isPattern), out rule))
                    property = rule.Property;
        }

        public torsafen.NativeError ImportRuleCondition(string path, ref string extraInfo, ref torsafen.CNativeTradeRuleProperty property, ref System.Collections.Generic.List<torsafen.CNativeStrategyKey> newIds, torsafen.CNativeRuleImportSpi spi)
        {
            return RuleFile.Read(path, ref extraInfo, ref property, ref newIds, spi);
        }

        public torsafen.NativeError ImportStrategy(System.Collections.Generic.List<torsafen.CNativeStrategy> functions, System.Collections.Generic.List<torsafen.CNativeStrategy> formulas, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> functionRelations, string file)
        {
            return StrategyFile.Import(functions.Concat(formulas));
        }

        public torsafen.NativeError ImportStrategyWithSpi(string author, System.Collections.Generic.List<torsafen.CNativeStrategy> functions, System.Collections.Generic.List<torsafen.CNativeStrategy> formulas, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> functionRelations, ref System.Collections.Generic.List<torsafen.CNativeStrategyKey> newIds, torsafen.CNativeRuleImportSpi spi)
        {
            // Strategies read from a signed file join the store under the file's author; one of the same
            // key is replaced.
            newIds = new List<CNativeStrategyKey>();
            long now = StrategyStore.Timett();
            foreach (var strategy in functions.Concat(formulas))
            {
                lock (StrategyStore.Entries)
                {
                    var e = StrategyStore.Read.FirstOrDefault(x => x.Id == strategy.GetID());
                    if (e == null)
                        return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
                    StrategyStore.Read.Remove(e);
                    e.Key.author = author;
                    StrategyStore.Entries.RemoveAll(x => x.Key.strName == e.Key.strName && x.Key.type == e.Key.type && x.Key.author == author);
                    e.Created = e.Modified = now;
                    StrategyStore.Entries.Add(e);
                    newIds.Add(e.Key);
                }
            }
            return new NativeError(NativeErrCode.EN_OK, string.Empty);
        }

        public NativeError Init(string sdkPath, string userPath, string userName, ref System.Collections.Generic.List<string> updateAuthors)
        {
            StrategyStore.UserName = userName ?? string.Empty;
            return new NativeError();
        }

        public bool IsSetExportPassword()
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ModifyExportPassword(string oldPwd, string newPwd)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ModifyPassWord(torsafen.CNativeStrategyKey key, string oldPwd, string newPwd)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError NewFormula(string code, string name, string remark, bool isShowMain, ref torsafen.CNativeStrategyKey key)
        {
            var err = StrategyStore.New(NativeStrategyType.EStrategyType_UserFormula, code, name, remark, ref key);
            if (err.Succcess)
                StrategyStore.Find(key).ShowInMain = isShowMain;
            return err;
        }

        public torsafen.NativeError NewFormulaFromAnother(string code, string name, ref torsafen.CNativeStrategyKey newKey, torsafen.CNativeStrategyKey sourceKey)
        {
            return StrategyStore.NewFromAnother(code, name, ref newKey, sourceKey);
        }

        public torsafen.NativeError NewFunction(string code, string name, string remark, torsafen.NativeTBLReturnType returnType, ref torsafen.CNativeStrategyKey key)
        {
            var err = StrategyStore.New(NativeStrategyType.EStrategyType_UserFunction, code, name, remark, ref key);
            if (err.Succcess)
                StrategyStore.Find(key).ReturnType = returnType;
            return err;
        }

        public torsafen.NativeError NewFunctionFromAnother(string code, string name, ref torsafen.CNativeStrategyKey newKey, torsafen.CNativeStrategyKey sourceKey)
        {
            return StrategyStore.NewFromAnother(code, name, ref newKey, sourceKey);
        }

        public torsafen.NativeError QueryKeyWordAllFiles(string keyWord, torsafen.NativeQuerySpaceType spaceType, torsafen.NativeQueryFlagType queryFlag, System.Collections.Generic.List<torsafen.NativeQueryResult> queryResults)
        {
            // Each line of the user's functions and/or formulas that holds the word (whole word and case as
            // the flags say) is one result, with its line and column from 1.
            string pattern = Regex.Escape(keyWord);
            if ((queryFlag & NativeQueryFlagType.EQuery_Whole) != 0)
                pattern = @"\b" + pattern + @"\b";
            var regex = new Regex(pattern, (queryFlag & NativeQueryFlagType.EQuery_Icase) != 0 ? RegexOptions.IgnoreCase : RegexOptions.None);
            List<StrategyStore.Entry> entries;
            lock (StrategyStore.Entries)
                entries = StrategyStore.Entries.Where(e => spaceType == NativeQuerySpaceType.EAll_File
                    || (spaceType == NativeQuerySpaceType.EFunction_File && StrategyStore.IsFunction(e.Key.type))
                    || (spaceType == NativeQuerySpaceType.EFormula_File && !StrategyStore.IsFunction(e.Key.type))).ToList();
            foreach (var e in entries)
            {
                string[] lines = (e.Content ?? string.Empty).Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    var m = regex.Match(lines[i]);
                    if (m.Success)
                        queryResults.Add(new NativeQueryResult { nLineNum = i + 1, nColumnNum = m.Index + 1, strContent = lines[i].TrimEnd('\r'), strategyKey = e.Key });
                }
            }
            return new NativeError();
        }

        public torsafen.NativeError ReadExtendContentFromFile(string filename, ref string extInfo, ref torsafen.NativeImportSetting exSetting)
        {
            System.Xml.Linq.XElement body;
            return SignedFile.Read(filename, ref extInfo, ref exSetting, out body);
        }

        public torsafen.NativeError ReadStrategyFromImportFile(string file, System.Collections.Generic.List<torsafen.CNativeStrategy> funcs, System.Collections.Generic.List<torsafen.CNativeStrategy> formulas, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> functionRelations)
        {
            return StrategyFile.ReadFile(file, funcs, formulas);
        }

        public torsafen.NativeError ReadStrategyWithExtendFromFile(string filename, ref string extInfo, System.Collections.Generic.List<torsafen.CNativeStrategy> functions, System.Collections.Generic.List<torsafen.CNativeStrategy> formulas, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> functionRelations, ref torsafen.NativeImportSetting exSetting)
        {
            // The file's strategies are held apart until ImportStrategyWithSpi takes them; no function
            // relations are kept.
            System.Xml.Linq.XElement body;
            var err = SignedFile.Read(filename, ref extInfo, ref exSetting, out body);
            if (!err.Succcess)
                return err;
            foreach (var e in SignedFile.Strategies(body, exSetting.author))
            {
                lock (StrategyStore.Entries)
                {
                    e.Id = StrategyStore.Entries.Concat(StrategyStore.Read).Select(x => x.Id).DefaultIfEmpty(0).Max() + 1;
                    StrategyStore.Read.Add(e);
                }
                (StrategyStore.IsFunction(e.Key.type) ? functions : formulas).Add(StrategyStore.Wrap(e));
            }
            return new NativeError(NativeErrCode.EN_OK, string.Empty);
        }

        public void ReplaceModelRulerProperty(torsafen.CNativeTradeRuleProperty property, bool isPattern)
        {
            lock (s_rules)
                Rule(property, isPattern);
        }

        public void ReplaceModelRulerSetting(torsafen.CNativeTradeRuleProperty property, string content, bool isPattern)
        {
            lock (s_rules)
                Rule(property, isPattern).Content = content;
        }

        public void ReplaceModelSetting(string author, string strategyName, torsafen.NativeTradeRuleType ruleType, string content, bool isPattern)
        {
            ModelRule rule;
            lock (s_rules)
            {
                if (s_rules.TryGetValue(RuleKey(author, strategyName, isPattern), out rule))
                    rule.Property.RuleType = ruleType;
                else
                    rule = Rule(new CNativeTradeRuleProperty { RuleType = ruleType, StrategyName = strategyName, ExtProperty = new CNativeExtendRuleProperty { Author = author } }, isPattern);
                rule.Content = content;
            }
        }

        public torsafen.NativeError SaveStrategy(torsafen.CNativeStrategyKey key, string content)
        {
            var e = StrategyStore.Find(key);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            e.Content = content ?? string.Empty;
            e.Compiled = false;
            e.Modified = StrategyStore.Timett();
            return new NativeError();
        }

        public torsafen.NativeError SetExportPassword(string pwd)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError SetSeriesVarMaxLength(bool enableMax, ulong maxLength)
        {
            return new NativeError();
        }

        public torsafen.NativeError SetStrategyEncryptionSatus(torsafen.CNativeStrategyKey key, bool enable, string pwd)
        {
            throw new NotSupportedException();
        }

        public void SetTradeRuleVisualType(string author, string code, int visualType, bool isPattern)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError UpdateFormulaParameters(torsafen.CNativeStrategyKey key, torsafen.NativeStrategyParam[] parameters)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError UpdatePlotSetting(torsafen.CNativeStrategyKey key, torsafen.NativePlotSetting[] plotSettings)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError UpdateSignalSetting(torsafen.CNativeStrategyKey key, torsafen.NativeSignalSetting[] signalSettings)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError UpdateTradeLineSetting(torsafen.CNativeStrategyKey key, torsafen.NativeTradeLineSetting setting)
        {
            var e = StrategyStore.Find(key);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            e.TradeLine = setting;
            return new NativeError();
        }

        /// <summary>Compiles each strategy; the result is the first failure, else success.</summary>
        private static NativeError CompileEach(List<CNativeStrategyKey> keys, CNativeCompilerSpi spi)
        {
            var result = new NativeError();
            foreach (var key in keys ?? new List<CNativeStrategyKey>())
            {
                var err = StrategyStore.Compile(key, spi);
                if (result.Succcess)
                    result = err;
            }
            return result;
        }

        private static NativeError Delete(CNativeStrategyKey key)
        {
            var e = StrategyStore.Find(key);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            lock (StrategyStore.Entries)
                StrategyStore.Entries.Remove(e);
            return new NativeError();
        }
    }
}
