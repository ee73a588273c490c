using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using ZenleTec.Services.Tactic;

namespace ZenleTec.Modules.Tactic.AvalonEdit
{
    /// <summary>
    /// 公式语言的语法表: 关键字、系统函数、事件函数与用户函数名, 供编辑器着色、提示与自动完成.
    /// </summary>
    public class TBSchemaHelper
    {
        //Begin/Defs/Events 之前可用的关键字
        private static readonly string[] PreBeginKeyWords = { "Params", "Vars", "Defs", "Events", "Begin", "End",
            "Numeric", "Integer", "Bool", "String", "NumericSeries", "IntegerSeries", "BoolSeries", "StringSeries",
            "NumericRef", "BoolRef", "StringRef", "NumericArray", "BoolArray", "StringArray" };
        private static readonly string[] KeyWords = { "If", "Then", "Else", "For", "To", "DownTo", "While", "Break",
            "Continue", "Return", "True", "False", "And", "Or", "Not", "Plot", "Global" };
        private static readonly string[] EventFunctions = { "OnInit", "OnReady", "OnBar", "OnBarOpen", "OnDestroy" };

        // After the keyword tables: static fields start in the order they are written.
        private static readonly TBSchemaHelper m_Instance = new TBSchemaHelper();
        public static TBSchemaHelper Instance { get { return m_Instance; } }

        private Dictionary<string, List<string>> m_UserFuncKeyWords = new Dictionary<string, List<string>>();

        private TBSchemaHelper()
        {
            PreBeginKeyWordList = new List<string>(PreBeginKeyWords);
            EventFuncDeclares = EventFunctions.ToDictionary(c => c.ToLower(), c => string.Format("Event {0}()", c));
            DtEventFunctionCodes = EventFunctions.ToDictionary(c => c.ToLower(), c => c);
            SysAndKeywordlist = new List<string>(PreBeginKeyWords.Concat(KeyWords).Concat(EventFunctions));
            AllSysKeyWords = string.Join(" ", SysAndKeywordlist).ToLower();
        }

        public string AllSysKeyWords { get; private set; }
        public List<string> SysAndKeywordlist { get; private set; }
        public List<string> PreBeginKeyWordList { get; private set; }
        public Dictionary<string, string> EventFuncDeclares { get; private set; }
        public Dictionary<string, string> DtEventFunctionCodes { get; private set; }

        /// <summary>
        /// 读取系统函数, 与关键字一起用于着色与自动完成.
        /// </summary>
        public void Init()
        {
            var list = new List<string>(PreBeginKeyWords.Concat(KeyWords).Concat(EventFunctions));
            list.AddRange(TacticService.Instance.GetAllSystemFunc().Select(c => c.strName));
            SysAndKeywordlist = list;
            AllSysKeyWords = string.Join(" ", list).ToLower();
            RefreshUserFuncRuleItems();
        }

        public void RefreshUserFuncRuleItems()
        {
            var dic = new Dictionary<string, List<string>>();
            foreach (string author in new[] { TacticService.LocalAuthor }.Concat(TacticService.Instance.GetAuthors()).Distinct())
            {
                List<CNativeStrategy> funcs = new List<CNativeStrategy>();
                TacticService.Instance.GetAllFunctions(author, funcs);
                dic[author] = funcs.Select(c => c.GetKey().strName).ToList();
            }
            m_UserFuncKeyWords = dic;
        }

        public string ReadUserFuncKeyWords(string author)
        {
            List<string> words;
            if (!m_UserFuncKeyWords.TryGetValue(author ?? string.Empty, out words))
            {
                return string.Empty;
            }
            return string.Join(" ", words).ToLower();
        }
    }
}
