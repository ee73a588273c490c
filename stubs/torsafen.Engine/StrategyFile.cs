// Stand-in for the native engine's formula export/import files (the C++ half of torsafen is not here):
// export writes the chosen functions and formulas of the stand-in store to an XML file (without their
// text when the export hides it); reading a file gives strategies that are not yet in the store, and
// importing puts the ones handed back into the store, replacing a strategy of the same code and type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torsafen
{
    internal static class StrategyFile
    {
        internal static NativeError Export(IEnumerable<CNativeStrategyKey> keys, string path, NativeOptionExportType option)
        {
            var entries = keys.Select(StrategyStore.Find).Where(e => e != null).ToList();
            if (entries.Count == 0)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "没有可导出的公式");
            bool noContent = (option & (NativeOptionExportType.EOption_NoContent | NativeOptionExportType.EOption_Invisible)) != 0;
            var root = new XElement("Strategies", entries.Select(e => new XElement("Strategy",
                new XAttribute("type", e.Key.type),
                new XAttribute("code", e.Key.strName),
                new XAttribute("name", e.Name ?? string.Empty),
                new XAttribute("remark", e.Remark ?? string.Empty),
                new XAttribute("group", e.Group ?? string.Empty),
                new XAttribute("returnType", e.ReturnType),
                new XAttribute("showInMain", e.ShowInMain),
                new XAttribute("noContent", noContent || e.NoContent),
                noContent ? string.Empty : e.Content)));
            try
            {
                root.Save(path);
            }
            catch (Exception ex)
            {
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, ex.Message);
            }
            return new NativeError();
        }

        internal static NativeError ReadFile(string path, List<CNativeStrategy> funcs, List<CNativeStrategy> formulas)
        {
            XElement root;
            try
            {
                root = XElement.Load(path);
            }
            catch (Exception ex)
            {
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "导入文件无法读取: " + ex.Message);
            }
            foreach (var x in root.Elements("Strategy"))
            {
                var type = (NativeStrategyType)Enum.Parse(typeof(NativeStrategyType), (string)x.Attribute("type"));
                var entry = new StrategyStore.Entry
                {
                    Id = NextId(),
                    Key = new CNativeStrategyKey { author = StrategyStore.UserName, strName = (string)x.Attribute("code"), type = type },
                    Name = (string)x.Attribute("name"),
                    Remark = (string)x.Attribute("remark"),
                    Group = (string)x.Attribute("group"),
                    ReturnType = (NativeTBLReturnType)Enum.Parse(typeof(NativeTBLReturnType), (string)x.Attribute("returnType")),
                    ShowInMain = (bool)x.Attribute("showInMain"),
                    NoContent = (bool)x.Attribute("noContent"),
                    Content = x.Value,
                };
                lock (StrategyStore.Entries)
                    StrategyStore.Read.Add(entry);
                (StrategyStore.IsFunction(type) ? funcs : formulas).Add(StrategyStore.Wrap(entry));
            }
            return new NativeError();
        }

        internal static NativeError Import(IEnumerable<CNativeStrategy> strategies)
        {
            long now = StrategyStore.Timett();
            foreach (var s in strategies)
            {
                StrategyStore.Entry entry;
                lock (StrategyStore.Entries)
                    entry = StrategyStore.Read.FirstOrDefault(e => e.Id == s.GetID());
                if (entry == null)
                    continue;
                var old = StrategyStore.Find(entry.Key);
                if (old != null)
                {
                    // The strategy already in the store takes the file's text and settings; the read
                    // copy stays readable under its own id.
                    old.Name = entry.Name;
                    old.Remark = entry.Remark;
                    old.Group = entry.Group;
                    old.ReturnType = entry.ReturnType;
                    old.ShowInMain = entry.ShowInMain;
                    old.NoContent = entry.NoContent;
                    old.Content = entry.Content;
                    old.Compiled = false;
                    old.Modified = now;
                    continue;
                }
                entry.Created = entry.Modified = now;
                lock (StrategyStore.Entries)
                    StrategyStore.Read.Remove(entry);
                lock (StrategyStore.Entries)
                    StrategyStore.Entries.Add(entry);
            }
            return new NativeError();
        }

        private static int NextId()
        {
            lock (StrategyStore.Entries)
                return StrategyStore.Entries.Concat(StrategyStore.Read).Select(e => e.Id).DefaultIfEmpty(0).Max() + 1;
        }
    }
}
