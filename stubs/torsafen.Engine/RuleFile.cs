// Stand-in for the native engine's rule files (the C++ half of torsafen is not here): the export of a pattern
// or strategy-creator rule and its reading back. The file is XML: the client's extended info (its own
// serialized rule), the rule property the client gives and the user formulas the rule relies on, with their text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace torsafen
{
    internal static class RuleFile
    {
        private static readonly System.Xml.Serialization.XmlSerializer s_property = new System.Xml.Serialization.XmlSerializer(typeof(CNativeTradeRuleProperty));

        internal static NativeError Write(string file, string extInfo, CNativeTradeRuleProperty property, List<CNativeStrategyKey> keys)
        {
            var root = new XElement("rule", new XElement("ext", extInfo ?? string.Empty));
            if (property != null)
            {
                var doc = new XDocument();
                using (var writer = doc.CreateWriter())
                    s_property.Serialize(writer, property);
                root.Add(new XElement("property", doc.Root));
            }
            foreach (var key in keys ?? new List<CNativeStrategyKey>())
            {
                var e = StrategyStore.Find(key);
                if (e == null)
                    return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在: " + key.strName);
                root.Add(new XElement("strategy", new XAttribute("type", e.Key.type), new XAttribute("code", e.Key.strName), new XAttribute("author", e.Key.author ?? string.Empty),
                    new XAttribute("name", e.Name ?? string.Empty), new XAttribute("remark", e.Remark ?? string.Empty), new XAttribute("returnType", e.ReturnType), e.Content));
            }
            try
            {
                root.Save(file);
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException)
            {
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "无法写入规则文件: " + ex.Message);
            }
            return new NativeError();
        }

        /// <summary>
        /// Reads a rule file back: its extended info and property, and joins the formulas it carries to the store
        /// (one already there with other text is replaced only when the spi answers to cover it).
        /// </summary>
        internal static NativeError Read(string file, ref string extInfo, ref CNativeTradeRuleProperty property, ref List<CNativeStrategyKey> keys, CNativeRuleImportSpi spi)
        {
            XElement root;
            try
            {
                using (var stream = System.IO.File.OpenRead(file))
                    root = XElement.Load(stream);
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "无法读取规则文件: " + ex.Message);
            }
            if (root.Name != "rule" || root.Element("ext") == null)
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "不是规则文件");
            extInfo = (string)root.Element("ext");
            var p = root.Element("property")?.Elements().FirstOrDefault();
            if (p != null)
                using (var reader = p.CreateReader())
                    property = (CNativeTradeRuleProperty)s_property.Deserialize(reader);
            var read = root.Elements("strategy").Select(x => new StrategyStore.Entry
            {
                Key = new CNativeStrategyKey { author = (string)x.Attribute("author"), strName = (string)x.Attribute("code"), type = (NativeStrategyType)Enum.Parse(typeof(NativeStrategyType), (string)x.Attribute("type")) },
                Name = (string)x.Attribute("name"),
                Remark = (string)x.Attribute("remark"),
                ReturnType = (NativeTBLReturnType)Enum.Parse(typeof(NativeTBLReturnType), (string)x.Attribute("returnType")),
                Content = x.Value,
            }).ToList();
            var changed = read.Where(e => StrategyStore.Find(e.Key) != null && StrategyStore.Find(e.Key).Content != e.Content).ToList();
            bool cover = changed.Count > 0 && spi != null && spi.onConflict(changed.Select(e => e.Key.strName).ToList()) == NativeRuleCoverType.ECover_CoverAll;
            keys = new List<CNativeStrategyKey>();
            long now = StrategyStore.Timett();
            foreach (var e in read)
            {
                var old = StrategyStore.Find(e.Key);
                if (old == null)
                    lock (StrategyStore.Entries)
                    {
                        e.Id = StrategyStore.Entries.Concat(StrategyStore.Read).Select(x => x.Id).DefaultIfEmpty(0).Max() + 1;
                        e.Created = e.Modified = now;
                        e.Compiled = StrategyStore.Check(e.Content).Count == 0;
                        StrategyStore.Entries.Add(e);
                    }
                else if (cover && changed.Contains(e))
                {
                    old.Content = e.Content;
                    old.Modified = now;
                    old.Compiled = StrategyStore.Check(e.Content).Count == 0;
                }
                keys.Add(e.Key);
            }
            return new NativeError();
        }
    }
}
