// Stand-in for the native engine behind CNativeCompile (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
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

        public torsafen.NativeError ChangeFormulaScaleMode(torsafen.CNativeStrategyKey arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChangeFormulaShowMode(torsafen.CNativeStrategyKey arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChangeFunctionReturnType(torsafen.CNativeStrategyKey arg0, torsafen.NativeTBLReturnType arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChangeStrategyGroup(string arg0, torsafen.CNativeStrategyKey arg1)
        {
            var e = StrategyStore.Find(arg1);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            e.Group = arg0;
            return new NativeError();
        }

        public torsafen.NativeError ChangeStrategyNameAndRemark(torsafen.CNativeStrategyKey arg0, string arg1, string arg2)
        {
            var e = StrategyStore.Find(arg0);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            e.Name = arg1;
            e.Remark = arg2;
            return new NativeError();
        }

        public torsafen.NativeError CheckExportPassword(string arg0)
        {
            throw new NotSupportedException();
        }

        public NativeError CheckLegalForm(string arg0, string arg1)
        {
            var e = StrategyStore.Find(new CNativeStrategyKey { author = arg0, strName = arg1, type = NativeStrategyType.EStrategyType_UserFormula })
                ?? StrategyStore.Find(new CNativeStrategyKey { author = arg0, strName = arg1, type = NativeStrategyType.EStrategyType_UserFunction });
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, arg1 + " 不存在");
            return e.Compiled ? new NativeError() : new NativeError((NativeErrCode)(-1), arg1 + " 需要重新编译");
        }

        public torsafen.NativeError CheckPassWord(torsafen.CNativeStrategyKey arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChgPrintOrderLine(torsafen.CNativeStrategyKey arg0, torsafen.CNativeOrderLineSetting arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ChgPrintOrderTrade(ref torsafen.CNativeStrategyKey arg0, torsafen.CNativeOrderTradeRulerSet arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError CompileAllFormula(string arg0, object arg1)
        {
            return CompileEach(StrategyStore.All(arg0, false).Select(s => s.GetKey()).ToList(), arg1 as CNativeCompilerSpi);
        }

        public torsafen.NativeError CompileAllFunction(string arg0, object arg1)
        {
            return CompileEach(StrategyStore.All(arg0, true).Select(s => s.GetKey()).ToList(), arg1 as CNativeCompilerSpi);
        }

        public torsafen.NativeError CompileFormula(torsafen.CNativeStrategyKey arg0, torsafen.CNativeCompilerSpi arg1)
        {
            return StrategyStore.Compile(arg0, arg1);
        }

        public torsafen.NativeError CompileFormulaInBatch(string arg0, System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg1, torsafen.CNativeCompilerSpi arg2)
        {
            return CompileEach(arg1, arg2);
        }

        public torsafen.NativeError CompileFunctionInBatch(string arg0, System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg1, torsafen.CNativeCompilerSpi arg2, System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg3)
        {
            var err = CompileEach(arg1, arg2);
            CompileEach(arg3, arg2);
            return err;
        }

        public torsafen.NativeError CompileFunctionWithAffected(torsafen.CNativeStrategyKey arg0, torsafen.CNativeCompilerSpi arg1, System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg2)
        {
            var err = StrategyStore.Compile(arg0, arg1);
            foreach (var key in arg2 ?? new List<CNativeStrategyKey>())
                StrategyStore.Compile(key, arg1);
            return err;
        }

        public torsafen.NativeError CreatePrintOrderLine(torsafen.CNativeOrderLineSetting arg0, ref torsafen.CNativeStrategyKey arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError CreatePrintOrderTrade(string arg0, torsafen.CNativeOrderTradeRulerSet arg1, ref torsafen.CNativeStrategyKey arg2)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError DeleteFormula(torsafen.CNativeStrategyKey arg0, bool arg1)
        {
            return Delete(arg0);
        }

        public torsafen.NativeError DeleteFunction(torsafen.CNativeStrategyKey arg0, System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg1, bool arg2)
        {
            return Delete(arg0);
        }

        public void DeleteModelRulerSetting(string arg0, string arg1, bool arg2)
        {
            lock (s_rules)
                s_rules.Remove(RuleKey(arg0, arg1, arg2));
        }

        public torsafen.NativeError DeleteTemp(string arg0)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ExportRuleCondition(string arg0, string arg1, torsafen.CNativeTradeRuleProperty arg2, System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg3)
        {
            return RuleFile.Write(arg0, arg1, arg2, arg3);
        }

        public torsafen.NativeError ExportStrategyToFile(System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg0, System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg1, string arg2, object arg3)
        {
            return StrategyFile.Export(arg0.Concat(arg1), arg2, (NativeOptionExportType)arg3);
        }

        public torsafen.NativeError ExportStrategyWithExtendToFile(string arg0, string arg1, System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg2, string arg3, torsafen.NativeExportSetting arg4)
        {
            return SignedFile.Write(arg0, arg2, arg3, arg4);
        }

        public void GetAffectFormulas(torsafen.CNativeStrategyKey arg0, ref System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg1)
        {
            throw new NotSupportedException();
        }

        public void GetAllFormulas(string arg0, System.Collections.Generic.List<torsafen.CNativeStrategy> arg1)
        {
            arg1.AddRange(StrategyStore.All(arg0, false));
        }

        public void GetAllFunctions(string arg0, System.Collections.Generic.List<torsafen.CNativeStrategy> arg1)
        {
            arg1.AddRange(StrategyStore.All(arg0, true));
        }

        public torsafen.NativeError GetAllRuleProerty(ref System.Collections.Generic.List<torsafen.CNativeTradeRuleProperty> arg0, bool arg1)
        {
            string prefix = arg1 ? "P|" : "S|";
            lock (s_rules)
                arg0 = s_rules.Where(r => r.Key.StartsWith(prefix)).Select(r => r.Value.Property).ToList();
            return new NativeError();
        }

        public System.Collections.Generic.List<string> GetAuthors()
        {
            lock (StrategyStore.Entries)
                return StrategyStore.Entries.Select(e => e.Key.author).Distinct().ToList();
        }

        public string GetContent(torsafen.CNativeStrategyKey arg0)
        {
            var e = StrategyStore.Find(arg0);
            return e == null ? string.Empty : e.Content;
        }

        public torsafen.NativeError GetFormDllPath(string arg0, ref string arg1)
        {
            // The stand-in's compile builds no library, so no author has a directory of its own: the
            // client's default directory stays.
            return new NativeError();
        }

        public torsafen.NativeError GetModelRulerSetting(string arg0, string arg1, ref string arg2, bool arg3)
        {
            ModelRule rule;
            lock (s_rules)
                if (!s_rules.TryGetValue(RuleKey(arg0, arg1, arg3), out rule))
                    return new NativeError(NativeErrCode.EN_NOT_EXIST, "规则不存在: " + arg1);
            arg2 = rule.Content;
            return new NativeError();
        }

        public void GetReferenceFunctions(torsafen.CNativeStrategyKey arg0, ref System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.CNativeStrategy GetStrategy(torsafen.CNativeStrategyKey arg0)
        {
            return StrategyStore.Wrap(StrategyStore.Find(arg0));
        }

        public bool GetStrategyEncryptionSatus(torsafen.CNativeStrategyKey arg0)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<torsafen.CNativeStrategy> GetThirdGroupMembers(string arg0, bool arg1)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<string> GetThirdGroupNames(bool arg0)
        {
            throw new NotSupportedException();
        }

        public void GetTradeRuleProerty(string arg0, string arg1, ref torsafen.CNativeTradeRuleProperty arg2, bool arg3)
        {
            ModelRule rule;
            lock (s_rules)
                if (s_rules.TryGetValue(RuleKey(arg0, arg1, arg3), out rule))
                    arg2 = rule.Property;
        }

        public torsafen.NativeError ImportRuleCondition(string arg0, ref string arg1, ref torsafen.CNativeTradeRuleProperty arg2, ref System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg3, torsafen.CNativeRuleImportSpi arg4)
        {
            return RuleFile.Read(arg0, ref arg1, ref arg2, ref arg3, arg4);
        }

        public torsafen.NativeError ImportStrategy(System.Collections.Generic.List<torsafen.CNativeStrategy> arg0, System.Collections.Generic.List<torsafen.CNativeStrategy> arg1, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> arg2, string arg3)
        {
            return StrategyFile.Import(arg0.Concat(arg1));
        }

        public torsafen.NativeError ImportStrategyWithSpi(string arg0, System.Collections.Generic.List<torsafen.CNativeStrategy> arg1, System.Collections.Generic.List<torsafen.CNativeStrategy> arg2, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> arg3, ref System.Collections.Generic.List<torsafen.CNativeStrategyKey> arg4, torsafen.CNativeRuleImportSpi arg5)
        {
            // Strategies read from a signed file join the store under the file's author; one of the same
            // key is replaced.
            arg4 = new List<CNativeStrategyKey>();
            long now = StrategyStore.Timett();
            foreach (var strategy in arg1.Concat(arg2))
            {
                lock (StrategyStore.Entries)
                {
                    var e = StrategyStore.Read.FirstOrDefault(x => x.Id == strategy.GetID());
                    if (e == null)
                        return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
                    StrategyStore.Read.Remove(e);
                    e.Key.author = arg0;
                    StrategyStore.Entries.RemoveAll(x => x.Key.strName == e.Key.strName && x.Key.type == e.Key.type && x.Key.author == arg0);
                    e.Created = e.Modified = now;
                    StrategyStore.Entries.Add(e);
                    arg4.Add(e.Key);
                }
            }
            return new NativeError(NativeErrCode.EN_OK, string.Empty);
        }

        public NativeError Init(string arg0, string arg1, string arg2, ref System.Collections.Generic.List<string> arg3)
        {
            StrategyStore.UserName = arg2 ?? string.Empty;
            return new NativeError();
        }

        public bool IsSetExportPassword()
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ModifyExportPassword(string arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError ModifyPassWord(torsafen.CNativeStrategyKey arg0, string arg1, string arg2)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError NewFormula(string arg0, string arg1, string arg2, bool arg3, ref torsafen.CNativeStrategyKey arg4)
        {
            var err = StrategyStore.New(NativeStrategyType.EStrategyType_UserFormula, arg0, arg1, arg2, ref arg4);
            if (err.Succcess)
                StrategyStore.Find(arg4).ShowInMain = arg3;
            return err;
        }

        public torsafen.NativeError NewFormulaFromAnother(string arg0, string arg1, ref torsafen.CNativeStrategyKey arg2, torsafen.CNativeStrategyKey arg3)
        {
            return StrategyStore.NewFromAnother(arg0, arg1, ref arg2, arg3);
        }

        public torsafen.NativeError NewFunction(string arg0, string arg1, string arg2, torsafen.NativeTBLReturnType arg3, ref torsafen.CNativeStrategyKey arg4)
        {
            var err = StrategyStore.New(NativeStrategyType.EStrategyType_UserFunction, arg0, arg1, arg2, ref arg4);
            if (err.Succcess)
                StrategyStore.Find(arg4).ReturnType = arg3;
            return err;
        }

        public torsafen.NativeError NewFunctionFromAnother(string arg0, string arg1, ref torsafen.CNativeStrategyKey arg2, torsafen.CNativeStrategyKey arg3)
        {
            return StrategyStore.NewFromAnother(arg0, arg1, ref arg2, arg3);
        }

        public torsafen.NativeError QueryKeyWordAllFiles(string arg0, torsafen.NativeQuerySpaceType arg1, torsafen.NativeQueryFlagType arg2, System.Collections.Generic.List<torsafen.NativeQueryResult> arg3)
        {
            // Each line of the user's functions and/or formulas that holds the word (whole word and case as
            // the flags say) is one result, with its line and column from 1.
            string pattern = Regex.Escape(arg0);
            if ((arg2 & NativeQueryFlagType.EQuery_Whole) != 0)
                pattern = @"\b" + pattern + @"\b";
            var regex = new Regex(pattern, (arg2 & NativeQueryFlagType.EQuery_Icase) != 0 ? RegexOptions.IgnoreCase : RegexOptions.None);
            List<StrategyStore.Entry> entries;
            lock (StrategyStore.Entries)
                entries = StrategyStore.Entries.Where(e => arg1 == NativeQuerySpaceType.EAll_File
                    || (arg1 == NativeQuerySpaceType.EFunction_File && StrategyStore.IsFunction(e.Key.type))
                    || (arg1 == NativeQuerySpaceType.EFormula_File && !StrategyStore.IsFunction(e.Key.type))).ToList();
            foreach (var e in entries)
            {
                string[] lines = (e.Content ?? string.Empty).Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    var m = regex.Match(lines[i]);
                    if (m.Success)
                        arg3.Add(new NativeQueryResult { nLineNum = i + 1, nColumnNum = m.Index + 1, strContent = lines[i].TrimEnd('\r'), strategyKey = e.Key });
                }
            }
            return new NativeError();
        }

        public torsafen.NativeError ReadExtendContentFromFile(string arg0, ref string arg1, ref torsafen.NativeImportSetting arg2)
        {
            System.Xml.Linq.XElement body;
            return SignedFile.Read(arg0, ref arg1, ref arg2, out body);
        }

        public torsafen.NativeError ReadStrategyFromImportFile(string arg0, System.Collections.Generic.List<torsafen.CNativeStrategy> arg1, System.Collections.Generic.List<torsafen.CNativeStrategy> arg2, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> arg3)
        {
            return StrategyFile.ReadFile(arg0, arg1, arg2);
        }

        public torsafen.NativeError ReadStrategyWithExtendFromFile(string arg0, ref string arg1, System.Collections.Generic.List<torsafen.CNativeStrategy> arg2, System.Collections.Generic.List<torsafen.CNativeStrategy> arg3, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> arg4, ref torsafen.NativeImportSetting arg5)
        {
            // The file's strategies are held apart until ImportStrategyWithSpi takes them; no function
            // relations are kept.
            System.Xml.Linq.XElement body;
            var err = SignedFile.Read(arg0, ref arg1, ref arg5, out body);
            if (!err.Succcess)
                return err;
            foreach (var e in SignedFile.Strategies(body, arg5.author))
            {
                lock (StrategyStore.Entries)
                {
                    e.Id = StrategyStore.Entries.Concat(StrategyStore.Read).Select(x => x.Id).DefaultIfEmpty(0).Max() + 1;
                    StrategyStore.Read.Add(e);
                }
                (StrategyStore.IsFunction(e.Key.type) ? arg2 : arg3).Add(StrategyStore.Wrap(e));
            }
            return new NativeError(NativeErrCode.EN_OK, string.Empty);
        }

        public void ReplaceModelRulerProperty(torsafen.CNativeTradeRuleProperty arg0, bool arg1)
        {
            lock (s_rules)
                Rule(arg0, arg1);
        }

        public void ReplaceModelRulerSetting(torsafen.CNativeTradeRuleProperty arg0, string arg1, bool arg2)
        {
            lock (s_rules)
                Rule(arg0, arg2).Content = arg1;
        }

        public void ReplaceModelSetting(string arg0, string arg1, torsafen.NativeTradeRuleType arg2, string arg3, bool arg4)
        {
            ModelRule rule;
            lock (s_rules)
            {
                if (s_rules.TryGetValue(RuleKey(arg0, arg1, arg4), out rule))
                    rule.Property.RuleType = arg2;
                else
                    rule = Rule(new CNativeTradeRuleProperty { RuleType = arg2, StrategyName = arg1, ExtProperty = new CNativeExtendRuleProperty { Author = arg0 } }, arg4);
                rule.Content = arg3;
            }
        }

        public torsafen.NativeError SaveStrategy(torsafen.CNativeStrategyKey arg0, string arg1)
        {
            var e = StrategyStore.Find(arg0);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            e.Content = arg1 ?? string.Empty;
            e.Compiled = false;
            e.Modified = StrategyStore.Timett();
            return new NativeError();
        }

        public torsafen.NativeError SetExportPassword(string arg0)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError SetSeriesVarMaxLength(bool arg0, ulong arg1)
        {
            return new NativeError();
        }

        public torsafen.NativeError SetStrategyEncryptionSatus(torsafen.CNativeStrategyKey arg0, bool arg1, string arg2)
        {
            throw new NotSupportedException();
        }

        public void SetTradeRuleVisualType(string arg0, string arg1, int arg2, bool arg3)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError UpdateFormulaParameters(torsafen.CNativeStrategyKey arg0, torsafen.NativeStrategyParam[] arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError UpdatePlotSetting(torsafen.CNativeStrategyKey arg0, torsafen.NativePlotSetting[] arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError UpdateSignalSetting(torsafen.CNativeStrategyKey arg0, torsafen.NativeSignalSetting[] arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError UpdateTradeLineSetting(torsafen.CNativeStrategyKey arg0, torsafen.NativeTradeLineSetting arg1)
        {
            var e = StrategyStore.Find(arg0);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            e.TradeLine = arg1;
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
