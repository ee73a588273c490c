// Stand-in for the native engine's stock-picking expression parsers (CNativePickParser, CNativePickSetParser; the C++
// half of torsafen is not here). A pick expression combines the group's conditions by number ("#1 > 0 and #2",
// "#1 up #2", "#1 inc 'IH'", "#1 desc 0.3"); a group expression combines groups by number with & | - ("1 & 2").
// Each is checked against the numbers registered with SetConditionNos and turned into its postfix form "[a,b,op]",
// handed back in strErrorInfo with blSuccess true (the script the pick formulas get); a fault is handed back with
// blSuccess false. Evaluating the conditions on bars is the engine's computation and is not done here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace torsafen
{
    internal static class PickExpression
    {
        private static readonly Dictionary<string, int> pickOps = new Dictionary<string, int>
        {
            { "or", 1 }, { "and", 2 }, { "not", 3 },
            { ">", 4 }, { "<", 4 }, { ">=", 4 }, { "<=", 4 }, { "==", 4 }, { "=", 4 }, { "!=", 4 },
            { "inc", 4 }, { "exc", 4 }, { "up", 4 }, { "down", 4 }, { "asc", 4 }, { "desc", 4 },
        };
        private static readonly Dictionary<string, int> setOps = new Dictionary<string, int> { { "|", 1 }, { "-", 1 }, { "&", 2 } };

        private static readonly Regex pickToken = new Regex(@"\s*(#\d+|\d+(\.\d+)?|'[^']*'|>=|<=|==|!=|[<>=()]|[A-Za-z]+)");
        private static readonly Regex setToken = new Regex(@"\s*(\d+|[&|()-])");

        // Pick expression over condition numbers #1..#count.
        public static NativeSelectResult ParsePick(string text, int count)
        {
            List<string> nos;
            return Parse(text, pickToken, pickOps, t => t.StartsWith("#") ? t.Substring(1) : null, count, out nos);
        }

        // Group expression over the registered group numbers; nos gets the groups it uses.
        public static NativeSelectResult ParseSet(string text, List<string> groupNos, out string[] nos)
        {
            List<string> used;
            var result = Parse(text, setToken, setOps, t => t, -1, out used, groupNos);
            nos = result.blSuccess ? used.Distinct().ToArray() : null;
            return result;
        }

        private static NativeSelectResult Parse(string text, Regex token, Dictionary<string, int> ops, Func<string, string> refOf,
            int count, out List<string> used, List<string> known = null)
        {
            used = new List<string>();
            var output = new List<string>();
            var stack = new Stack<string>();
            bool wantOperand = true;
            int pos = 0;
            text = text ?? string.Empty;
            while (pos < text.Length)
            {
                if (text.Substring(pos).Trim().Length == 0)
                    break;
                Match m = token.Match(text, pos);
                if (!m.Success || m.Index != pos)
                    return Fail("无法识别: " + text.Substring(pos).Trim());
                pos += m.Length;
                string t = m.Groups[1].Value;
                string lower = t.ToLower();
                if (t == "(")
                {
                    if (!wantOperand) return Fail("缺少运算符: " + t);
                    stack.Push(t);
                }
                else if (t == ")")
                {
                    if (wantOperand) return Fail("缺少运算数: " + t);
                    while (stack.Count > 0 && stack.Peek() != "(")
                        output.Add(stack.Pop());
                    if (stack.Count == 0) return Fail("括号不匹配");
                    stack.Pop();
                }
                else if (ops.ContainsKey(lower))
                {
                    if (lower == "not" ? !wantOperand : wantOperand) return Fail("缺少运算数: " + t);
                    while (lower != "not" && stack.Count > 0 && stack.Peek() != "(" && ops[stack.Peek()] >= ops[lower])
                        output.Add(stack.Pop());
                    stack.Push(lower);
                    wantOperand = true;
                }
                else
                {
                    if (!wantOperand) return Fail("缺少运算符: " + t);
                    if (char.IsLetter(t[0]) && lower != "true" && lower != "false")
                        return Fail("无法识别: " + t);
                    string no = refOf(t);
                    if (no != null)
                    {
                        int n;
                        if (known != null ? !known.Contains(no) : !(int.TryParse(no, out n) && n >= 1 && n <= count))
                            return Fail("序号不存在: " + t);
                        used.Add(no);
                    }
                    output.Add(t);
                    wantOperand = false;
                }
            }
            if (output.Count == 0) return Fail("表达式为空");
            if (wantOperand) return Fail("表达式不完整");
            while (stack.Count > 0)
            {
                if (stack.Peek() == "(") return Fail("括号不匹配");
                output.Add(stack.Pop());
            }
            if (used.Count == 0) return Fail("表达式未使用序号");
            return new NativeSelectResult { blSuccess = true, strErrorInfo = "[" + string.Join(",", output) + "]" };
        }

        private static NativeSelectResult Fail(string info)
        {
            return new NativeSelectResult { blSuccess = false, strErrorInfo = info };
        }
    }
}
