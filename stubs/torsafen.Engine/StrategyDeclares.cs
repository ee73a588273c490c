// Stand-in for the editor services of the native engine's compiler (the C++ half of torsafen is not here):
// the system functions of sysfuncs.xml (listed with the functions, in their groups, with their declarations;
// none is computed), and what a formula's text declares: the names of its Params and Vars sections and the
// system functions it calls, read from the text as it stands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace torsafen
{
    internal static class SystemFunctions
    {
        internal static readonly List<CNativeStrategyDeclare> Declares = XElement.Load(System.IO.Path.Combine(StandInEngine.DataDir, "sysfuncs.xml")).Elements("function").Select(x => new CNativeStrategyDeclare
        {
            strName = (string)x.Attribute("name"),
            eReturnType = (NativeTBLReturnType)Enum.Parse(typeof(NativeTBLReturnType), "ReturnType_" + (string)x.Attribute("returns"), true),
            arrayParams = ((string)x.Attribute("params")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => Param(p.Trim().Split(' '))).ToList(),
            eStrategyType = NativeStrategyType.EStrategyType_SysFunc,
            strCommentary = (string)x.Attribute("commentary"),
            strGroupName = (string)x.Attribute("group"),
            declarePos = new CursorPos { nCursorRow = -1, nCursorColumn = -1 },
        }).ToList();

        private static NativeStrategyParam Param(string[] typeAndName)
        {
            NativeTBLDataType type;
            return new NativeStrategyParam
            {
                dataType = Enum.TryParse("DataType_" + typeAndName[0], true, out type) ? type : NativeTBLDataType.DataType_Numeric,
                strName = typeAndName[typeAndName.Length - 1],
                defaultValue = string.Empty,
                strNotes = string.Empty,
                enumList = new string[0],
                strAttEnumInfo = new List<NativeParamAttachedEnum>(),
            };
        }

        /// <summary>The store's strategies and after them the system functions, each one without source, compiled.</summary>
        internal static List<StrategyStore.Entry> Add(List<StrategyStore.Entry> entries)
        {
            long now = StrategyStore.Timett();
            int id = entries.Count;
            entries.AddRange(Declares.Select(d => new StrategyStore.Entry
            {
                Id = ++id,
                Key = new CNativeStrategyKey { author = string.Empty, strName = d.strName, type = NativeStrategyType.EStrategyType_SysFunc },
                Name = d.strName,
                Remark = d.strCommentary,
                Group = d.strGroupName,
                ReturnType = d.eReturnType,
                Compiled = true,
                NoContent = true,
                Created = now,
                Modified = now,
            }));
            return entries;
        }

        /// <summary>
        /// Each "Type Name" of the Params and Vars sections (with its line and column from 1, and the // note
        /// after it on its line), and each system function the text calls, once.
        /// </summary>
        internal static void Analyze(string content, List<NativeVarDeclareInfo> vars, List<CNativeStrategyDeclare> declares)
        {
            string[] lines = (content ?? string.Empty).Split('\n');
            string section = string.Empty;
            var called = new List<string>();
            for (int i = 0; i < lines.Length; i++)
            {
                string line = Regex.Replace(lines[i].TrimEnd('\r'), "\"[^\"]*\"", m => new string(' ', m.Length));
                int comment = line.IndexOf("//", StringComparison.Ordinal);
                string code = comment < 0 ? line : line.Substring(0, comment);
                var head = Regex.Match(code, @"^\s*(Params|Vars|Defs|Events|Begin)\b", RegexOptions.IgnoreCase);
                if (head.Success)
                    section = head.Groups[1].Value.ToLower();
                if ((section == "params" || section == "vars") && !head.Success)
                {
                    foreach (Match m in Regex.Matches(code, @"(\w+)\s+(\w+)\s*(\([^)]*\))?\s*;"))
                        vars.Add(new NativeVarDeclareInfo
                        {
                            varType = m.Groups[1].Value,
                            varName = m.Groups[2].Value,
                            varNotes = comment < 0 ? string.Empty : line.Substring(comment + 2).Trim(),
                            varPosition = new CursorPos { nCursorRow = i + 1, nCursorColumn = m.Groups[2].Index + 1 },
                        });
                }
                foreach (Match m in Regex.Matches(code, @"\b(\w+)\b"))
                    if (!called.Contains(m.Groups[1].Value, StringComparer.OrdinalIgnoreCase))
                        called.Add(m.Groups[1].Value);
            }
            // A user function's declaration and source are the client's to find (FuncInsightService), so only the
            // system functions the text names (Close is called without brackets) are declared here, without a position.
            declares.AddRange(Declares.Where(d => called.Contains(d.strName, StringComparer.OrdinalIgnoreCase)));
        }
    }

    partial class CNativeCompile
    {
        public void GetAllSystemFunctions(System.Collections.Generic.List<torsafen.CNativeStrategyDeclare> declares)
        {
            declares.AddRange(SystemFunctions.Declares);
        }

        public torsafen.NativeError GetUserDeclareVarsNameAndFunctions(string author, System.Collections.Generic.List<torsafen.NativeVarDeclareInfo> infos, System.Collections.Generic.List<torsafen.CNativeStrategyDeclare> declares, torsafen.CursorPos pos)
        {
            // No text: nothing is declared.
            return new NativeError();
        }

        public torsafen.NativeError GetUserDeclareVarsNameAndFunctions(string author, string content, System.Collections.Generic.List<torsafen.NativeVarDeclareInfo> infos, System.Collections.Generic.List<torsafen.CNativeStrategyDeclare> declares, torsafen.CursorPos pos)
        {
            SystemFunctions.Analyze(content, infos, declares);
            return new NativeError();
        }
    }
}
