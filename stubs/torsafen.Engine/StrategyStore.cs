// Stand-in for the strategy store and compiler of the native engine (the C++ half of torsafen is not here):
// the built-in formulas of formulas.xml and the formulas and functions made in this session, held in memory; a
// strategy's parameters are the Params section of its text. A CNativeStrategy points at a CStrategy
// block whose id finds its entry here. Compiling checks only that the text is not empty and that its
// brackets balance.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    internal static class StrategyStore
    {
        internal class Entry
        {
            public int Id;
            public CNativeStrategyKey Key;
            public string Name, Remark, Content = string.Empty, Group = CNativeCompile.GetDefaultPatternGroup();
            public NativeTBLReturnType ReturnType;
            public bool ShowInMain, Compiled, NoContent;
            public long Created, Modified;
            public NativeTradeLineSetting TradeLine = new NativeTradeLineSetting();
        }

        internal static readonly List<Entry> Entries = SystemFunctions.Add(BuiltIn());
        /// <summary>Strategies read from files and not imported yet; their ids follow those of the store.</summary>
        internal static readonly List<Entry> Read = new List<Entry>();
        internal static string UserName = string.Empty;

        /// <summary>
        /// The built-in formulas of formulas.xml: each a formula of its group, compiled if its text passes the
        /// check, under no author (the local one).
        /// </summary>
        private static List<Entry> BuiltIn()
        {
            long now = Timett();
            int id = 0;
            return System.Xml.Linq.XElement.Load(System.IO.Path.Combine(StandInEngine.DataDir, "formulas.xml")).Elements("formula").Select(x => new Entry
            {
                Id = ++id,
                Key = new CNativeStrategyKey { author = string.Empty, strName = (string)x.Attribute("code"), type = NativeStrategyType.EStrategyType_UserFormula },
                Name = (string)x.Attribute("name"),
                Remark = string.Empty,
                Group = (string)x.Attribute("group"),
                ShowInMain = (bool)x.Attribute("showInMain"),
                Content = x.Value,
                Compiled = Check(x.Value).Count == 0,
                Created = now,
                Modified = now,
            }).ToList();
        }

        /// <summary>
        /// The parameters a text declares in its Params section, one "Type Name(default);" each, e.g.
        /// "Numeric Length(10);" is Length of DataType_Numeric with default 10.
        /// </summary>
        internal static NativeStrategyParam[] Params(string content)
        {
            var section = System.Text.RegularExpressions.Regex.Match(content ?? string.Empty, @"\bParams\b(.*?)(\b(Vars|Defs|Events|Begin)\b|$)", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return System.Text.RegularExpressions.Regex.Matches(section.Groups[1].Value, @"(\w+)\s+(\w+)\s*\(([^)]*)\)\s*;").Cast<System.Text.RegularExpressions.Match>().Select(m =>
            {
                NativeTBLDataType type;
                return new NativeStrategyParam
                {
                    dataType = Enum.TryParse("DataType_" + m.Groups[1].Value, true, out type) ? type : NativeTBLDataType.DataType_Numeric,
                    strName = m.Groups[2].Value,
                    defaultValue = m.Groups[3].Value.Trim(),
                    strNotes = string.Empty,
                    enumList = new string[0],
                    strAttEnumInfo = new List<NativeParamAttachedEnum>(),
                };
            }).ToArray();
        }

        internal static bool IsFunction(NativeStrategyType type)
        {
            return type == NativeStrategyType.EStrategyType_SysFunc || type == NativeStrategyType.EStrategyType_EmbedFunction || type == NativeStrategyType.EStrategyType_UserFunction;
        }

        internal static Entry Find(CNativeStrategyKey key)
        {
            lock (Entries)
                return key == null ? null : Entries.FirstOrDefault(e => e.Key.strName == key.strName && e.Key.type == key.type && (string.IsNullOrEmpty(key.author) || e.Key.author == key.author));
        }

        internal static Entry Find(int id)
        {
            lock (Entries)
                return Entries.Concat(Read).FirstOrDefault(e => e.Id == id);
        }

        internal static NativeError New(NativeStrategyType type, string code, string name, string remark, ref CNativeStrategyKey key)
        {
            var newKey = new CNativeStrategyKey { author = UserName, strName = code, type = type };
            if (string.IsNullOrEmpty(code))
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "名称不能为空");
            if (Find(newKey) != null)
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, code + " 已存在");
            long now = Timett();
            lock (Entries)
                Entries.Add(new Entry { Id = Entries.Concat(Read).Select(e => e.Id).DefaultIfEmpty(0).Max() + 1, Key = newKey, Name = name, Remark = remark, Created = now, Modified = now });
            key = newKey;
            return new NativeError();
        }

        /// <summary>A copy of another strategy (its text and settings) under a new code and name.</summary>
        internal static NativeError NewFromAnother(string code, string name, ref CNativeStrategyKey key, CNativeStrategyKey srcKey)
        {
            var src = Find(srcKey);
            if (src == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            var type = IsFunction(src.Key.type) ? NativeStrategyType.EStrategyType_UserFunction : NativeStrategyType.EStrategyType_UserFormula;
            var err = New(type, code, name, src.Remark, ref key);
            if (err.Succcess)
            {
                var e = Find(key);
                e.Content = src.Content;
                e.Group = src.Group;
                e.ReturnType = src.ReturnType;
                e.ShowInMain = src.ShowInMain;
            }
            return err;
        }

        /// <summary>
        /// The engine gives creation and change times as "timett": the digits of yyyyMMddHHmmss.
        /// </summary>
        internal static long Timett()
        {
            return long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"));
        }

        internal static unsafe CNativeStrategy Wrap(Entry e)
        {
            if (e == null)
                return null;
            var p = Module1.New<strategy.CStrategy>();
            p->id = e.Id;
            p->type = e.Key.type;
            return new CNativeStrategy(p);
        }

        internal static List<CNativeStrategy> All(string author, bool functions)
        {
            lock (Entries)
                return Entries.Where(e => IsFunction(e.Key.type) == functions && (string.IsNullOrEmpty(author) || e.Key.author == author)).Select(Wrap).ToList();
        }

        /// <summary>
        /// The text is accepted if it is not empty and every (, [ and { closes in order; each fault is listed
        /// with its line number (from 1). Brackets inside "strings" and after // are skipped.
        /// </summary>
        internal static List<NativeLineErrorMsg> Check(string content)
        {
            var errors = new List<NativeLineErrorMsg>();
            if (string.IsNullOrWhiteSpace(content))
            {
                errors.Add(new NativeLineErrorMsg { nLineNum = 1, strMsg = "代码为空" });
                return errors;
            }
            var open = new Stack<KeyValuePair<char, int>>();
            string[] lines = content.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                bool inString = false;
                string line = lines[i];
                for (int j = 0; j < line.Length; j++)
                {
                    char c = line[j];
                    if (c == '"')
                        inString = !inString;
                    else if (inString)
                        continue;
                    else if (c == '/' && j + 1 < line.Length && line[j + 1] == '/')
                        break;
                    else if ("([{".IndexOf(c) >= 0)
                        open.Push(new KeyValuePair<char, int>(c, i + 1));
                    else if (")]}".IndexOf(c) >= 0)
                    {
                        if (open.Count == 0 || "([{".IndexOf(open.Peek().Key) != ")]}".IndexOf(c))
                            errors.Add(new NativeLineErrorMsg { nLineNum = i + 1, strMsg = "多余的 " + c });
                        else
                            open.Pop();
                    }
                }
            }
            foreach (var o in open.Reverse())
                errors.Add(new NativeLineErrorMsg { nLineNum = o.Value, strMsg = "缺少与 " + o.Key + " 配对的括号" });
            return errors.OrderBy(e => e.nLineNum).ToList();
        }

        /// <summary>Checks the strategy, marks it compiled or not and tells the spi; the error lists the faults.</summary>
        internal static NativeError Compile(CNativeStrategyKey key, CNativeCompilerSpi spi)
        {
            var e = Find(key);
            if (e == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在");
            var errors = Check(e.Content);
            e.Compiled = errors.Count == 0;
            foreach (var x in errors)
            {
                x.eStrategyType = e.Key.type;
                x.strStrategyCode = e.Key.strName;
            }
            if (spi != null)
            {
                spi.onMsgListFetched(new NativeCompilerError { arrayErrMsg = errors, author = e.Key.author });
                spi.onStatusChanged(e.Key, e.Compiled);
                spi.onTipChanged(e.Key.strName + (e.Compiled ? " 编译成功" : " 编译失败, " + errors.Count + " 个错误"));
            }
            return e.Compiled ? new NativeError() : new NativeError(NativeErrCode.EN_NATIVE_ERR, string.Join("\n", errors.Select(x => "第" + x.nLineNum + "行: " + x.strMsg)));
        }
    }
}
