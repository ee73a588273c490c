/*
 * Evaluates an expression over numbered sets, such as "(1&2)-3", where each number selects one of
 * the caller's lists and each operator combines two lists into a new one. Reset stores the lists
 * and the expression. Calcualte or CheckSyntax then split the text into tokens, map the numbers to
 * lists in setDict, and feed the tokens to Process, an operator-precedence parser driven by the
 * table built in the constructor. The stacks and setDict are shared instance state, so one
 * instance cannot evaluate two expressions at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CyvaNix.Common
{
    public class SetExpression
    {
        public static readonly string SET_OPT_AND = "+";

        private string _expr;
        private List<List<object>> _datas;
        private bool _isSerial;

        /// <summary>
        /// For the operator on top of optStack and the incoming token, gives "&lt;" to push the
        /// token, "=" to drop a bracket pair, or "&gt;" to reduce the top operator first.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> priorityMap = new Dictionary<string, Dictionary<string, string>>();

        private Stack<string> optStack = new Stack<string>();
        /// <summary>
        /// Holds setDict keys: operand numbers and the keys of intermediate results.
        /// </summary>
        private Stack<int> numStack = new Stack<int>();

        /// <summary>
        /// GetExprTokens pads each of these with spaces; any other character stays inside a
        /// neighbouring token.
        /// </summary>
        private string[] optStrs = { "+", "-", "*", "/", @"\", "&", "(", ")", "#" };

        /// <summary>
        /// Maps set number to list: inputs from InitDataDic plus intermediate results under keys
        /// from GetMaxKey.
        /// </summary>
        private Dictionary<int, List<object>> setDict = new Dictionary<int, List<object>>();

        /// <summary>
        /// Returns one past the largest key, or 1 when empty, so a result never overwrites an
        /// input; with inputs 1 to 3 the first result goes to 4 and the next to 5.
        /// </summary>
        private int GetMaxKey()
        {
            int max = 0;
            foreach (int key in setDict.Keys)
            {
                max = Math.Max(key, max);
            }
            return max + 1;
        }
        /// <summary>
        /// 设置要计算的集合和计算表达式
        /// </summary>
        /// <param name="datas">集合数据</param>
        /// <param name="expr">计算表达式</param>
        /// <param name="isSerial">集合标识是顺序的还是表达式指定</param>
        public void Reset(List<List<object>> datas, string expr, bool isSerial = true)
        {
            // A failed run can leave tokens on the stacks and results in setDict, so all are
            // cleared; the "#" pushed back is the bottom marker Process expects.
            optStack.Clear();
            numStack.Clear();
            setDict.Clear();
            optStack.Push("#");
            this._isSerial = isSerial;
            // Line breaks are dropped so a multi-line expression tokenizes as one line.
            this._expr = RemoveSpecailChar(expr);
            this._datas = datas;
        }
        /// <summary>
        /// 按照表达式计算集合
        /// </summary>
        /// <returns></returns>
        public List<object> Calcualte()
        {
            if (_datas == null || String.IsNullOrEmpty(_expr))
            {
                return null;
            }
            List<object> result = null;
            try
            {
                // The trailing "#" token forces every pending operator to be reduced before the
                // loop ends.
                string formattedExpr = _expr + " #";
                var tokens = GetExprTokens(formattedExpr);
                if (!InitDataDic(_datas, tokens))
                {
                    return null;
                }
                foreach (var token in tokens)
                {
                    Process(token);
                }
                // A valid run leaves exactly one key; "1 2" leaves two, which raises the
                // missing-operator error.
                int max = numStack.Pop();
                if (numStack.Count > 0)
                {
                    throw new Exception("表达式缺少运算符");
                }
                // For a bare operand such as "2" this is the caller's own list from datas, while
                // any operator yields a new list.
                result = setDict[max];
            }
            catch (Exception e)
            {
                // Any exception lands here and null is returned, including an empty-stack Pop from
                // a missing operand as in "1++2", or GetPriority failing on an unmatched bracket.
                ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                torsafen.ENotifyMsgLevel.Error, String.Format("计算表达式出错: {0}", e.Message));
            }
            return result;
        }
        /// <summary>
        /// 检查表达式是否有效
        /// </summary>
        /// <returns></returns>
        public bool CheckSyntax()
        {
            if (_datas == null || String.IsNullOrEmpty(_expr))
            {
                return false;
            }
            // Runs the same steps as Calcualte and changes the same state, so after a failed check
            // call Reset before evaluating.
            try
            {
                string formattedExpr = _expr + " #";
                var tokens = GetExprTokens(formattedExpr);
                if (!InitDataDic(_datas, tokens))
                {
                    return false;
                }
                foreach (var token in tokens)
                {
                    Process(token);
                }
                int max = numStack.Pop();
                // Unlike Calcualte, this also reports false when the final key has no set, as when
                // Calculate returned 0.
                return numStack.Count == 0 && setDict.ContainsKey(max);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Lists the distinct set numbers in the expression, ascending, without evaluating it.
        /// </summary>
        public List<int> GetOperands()
        {
            String[] tokens = GetExprTokens(_expr);
            return GetOperands(tokens);
        }

        private string RemoveSpecailChar(String expr)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in expr)
            {
                switch (c)
                {
                    case '\r':
                        break;
                    case '\n':
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        private List<int> GetOperands(string[] tokens)
        {
            List<int> operands = new List<int>();
            foreach (var token in tokens)
            {
                if (IsNumber(token))
                {
                    // Each number is kept once and the list is sorted, so "3&1&3" gives [1, 3];
                    // InitDataDic relies on this order.
                    int setOap = Convert.ToInt32(token);
                    if (!operands.Contains(setOap))
                    {
                        operands.Add(setOap);
                    }
                }
            }
            operands.Sort();
            return operands;
        }

        /// <summary>
        /// 根据是否为顺序形式，提取表达式中的操作数，并结合数据list 初始化setDict
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="tokens"></param>
        /// <returns></returns>
        private bool InitDataDic(List<List<object>> datas, String[] tokens)
        {
            List<int> operands = GetOperands(tokens);
            //检查表达式中的序号是否多于数据集
            if (operands.Count > datas.Count)
            {
                // When there are more distinct numbers than lists, the numbers past the first
                // datas.Count in sorted order are reported; with two lists, "1&4&9" reports 9.
                AlertInvalidNums(operands.Skip(datas.Count));
                return false;
            }
            if (_isSerial)
            {
                //若为顺序的，那么检查 operands 中的数字，是否都小于总的数据集
                //将list 中的数据 依次存放到 setDict中
                for (int i = 0; i < datas.Count; i++)
                {
                    // Serial mode maps set number k to datas[k - 1], so valid numbers run from 1
                    // to datas.Count.
                    setDict[i + 1] = datas[i];
                }
                List<int> invalidNum = new List<int>();
                foreach (int operand in operands)
                {
                    // With 3 lists, "1&5" passes the count check with two numbers, but 5 has no
                    // entry and is reported here.
                    if (!setDict.ContainsKey(operand))
                    {
                        invalidNum.Add(operand);
                    }
                }

                if (invalidNum.Count > 0)
                {
                    AlertInvalidNums(invalidNum);
                    return false;
                }
            }
            else
            {
                for (int i = 0; i < datas.Count && i < operands.Count; i++)
                {
                    // Otherwise the sorted numbers are paired with the lists in order: two lists
                    // and "7&3" give setDict[3] = datas[0] and setDict[7] = datas[1]; extra lists
                    // are ignored.
                    setDict[operands[i]] = datas[i];
                }
            }
            return true;
        }

        private void AlertInvalidNums(IEnumerable<int> invalidNums)
        {
            ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                torsafen.ENotifyMsgLevel.Error, String.Format("表达式中存在非法序号:{0}", string.Join(",", invalidNums)));
        }
        /// <summary>
        /// 将表达式转换为seqOpt 的形式
        /// 例如：#1 +2 -3 *5 #
        /// </summary>
        /// <param name="expr"></param>
        /// <returns></returns>
        private string[] GetExprTokens(String expr)
        {
            string space = " ";
            foreach (string opt in optStrs)
            {
                // Spaces around each operator make it a token of its own: "(1&2)-3" splits into (,
                // 1, &, 2, ), -, 3. Only the space character separates tokens.
                expr = expr.Replace(opt, space + opt + space);
            }
            return expr.Split(new string[] { space }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 计算过程
        /// </summary>
        /// <param name="token"></param>
        private void Process(string token)
        {
            // Each pass either consumes the token and returns, or reduces one operator and
            // compares the same token with the new top. The closing "#" is never pushed, so the
            // bottom marker remains after the run.
            while (!"#".Equals(optStack.Peek()) || !token.Equals("#"))
            {
                if (IsNumber(token))
                {
                    numStack.Push(Convert.ToInt32(token));
                    return;
                }
                // All binary operators share one level and group left to right: in "1-2&3", "&"
                // meets "-" and gets ">", so 1-2 is reduced to a new key first, and that key is
                // then combined with 3.
                string symbol = GetPriority(optStack.Peek(), token);
                if ("<".Equals(symbol))
                {
                    optStack.Push(token);
                    return;
                }
                else if ("=".Equals(symbol))
                {
                    // Only "(" meeting ")" reaches here, which drops the bracket pair.
                    optStack.Pop();
                    return;
                }
                else
                {
                    // Arguments are evaluated left to right, so n1 is the right operand and n2 the
                    // left one.
                    int result = Calculate(optStack.Pop(), numStack.Pop(), numStack.Pop());
                    numStack.Push(result);
                }
            }
        }
        /// <summary>
        /// 根据优先级矩阵比较两个运算符的优先级
        /// </summary>
        /// <param name="op1"></param>
        /// <param name="op2"></param>
        /// <returns></returns>
        public string GetPriority(string op1, string op2)
        {
            // Throws with the token as the message when the pair has no entry, such as "#"
            // arriving while a "(" is open.
            if (!priorityMap.ContainsKey(op1))
            {
                throw new Exception(op1);
            }
            if (!priorityMap[op1].ContainsKey(op2))
            {
                throw new Exception(op2);
            }
            return priorityMap[op1][op2];
        }
        /// <summary>
        /// 集合计算函数
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="n1"></param>
        /// <param name="n2"></param>
        /// <returns></returns>
        private int Calculate(string opt, int n1, int n2)
        {
            // Returns 0 as the result key when either operand has no set; GetMaxKey never produces
            // 0.
            if (!setDict.ContainsKey(n1) || !setDict.ContainsKey(n2))
            {
                return 0;
            }
            List<object> set1 = setDict[n1];
            List<object> set2 = setDict[n2];
            int ret = GetMaxKey();
            if ("&".Equals(opt))
            {
                // Union puts the left set's items first and drops duplicates, comparing elements
                // with their Equals and GetHashCode.
                setDict[ret] = set2.Union(set1).ToList();
            }
            else if ("*".Equals(opt))
            {
                setDict[ret] = set2.Intersect(set1).ToList();
            }
            else if ("-".Equals(opt))
            {
                // Keeps the left operand's elements that are absent from the right; the backslash
                // below is the reverse, right minus left.
                setDict[ret] = set2.Except(set1).ToList();
            }
            else if (@"\".Equals(opt))
            {
                setDict[ret] = set1.Except(set2).ToList();
            }
            else if ("/".Equals(opt))
            {
                // Symmetric difference: the elements that are in exactly one of the two sets.
                List<object> unionSet = set2.Union(set1).ToList();
                List<object> interSet = set2.Intersect(set1).ToList();
                setDict[ret] = unionSet.Except(interSet).ToList();
            }
            else if ("+".Equals(opt))
            {
                // Plain concatenation, left then right, that keeps duplicates, unlike the other
                // operators.
                List<object> sum = new List<object>(set2);
                sum.AddRange(set1);
                setDict[ret] = sum;
            }
            else
            {
                throw new Exception("不支持的集合运算符:" + opt);
            }
            return ret;
        }
        /// <summary>
        /// 检查字符串是否为数字
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private bool IsNumber(string token)
        {
            int len = token.Length;
            for (int i = 0; i < len; i++)
            {
                char c = token[i];
                // Digits and '.' both pass, so "1.5" counts as a number, but Convert.ToInt32 then
                // throws and the caller's catch handles it.
                if (c == '.' || char.IsNumber(c))
                {
                    continue;
                }
                return false;
            }
            return true;
        }
        public SetExpression()
        {
            // The bottom marker; Reset pushes it again.
            optStack.Push("#");

            // The six binary-operator rows are identical: each reduces before any incoming
            // operator, ")" or "#", and lets "(" be pushed.
            Dictionary<string, string> oprs = new Dictionary<string, string>();
            oprs["+"] = ">";
            oprs["-"] = ">";
            oprs["*"] = ">";
            oprs["/"] = ">";
            oprs[@"\"] = ">";
            oprs["&"] = ">";
            oprs["("] = "<";
            oprs[")"] = ">";
            oprs["#"] = ">";
            priorityMap["+"] = oprs;

            oprs = new Dictionary<string, string>();
            oprs["+"] = ">";
            oprs["-"] = ">";
            oprs["*"] = ">";
            oprs["/"] = ">";
            oprs[@"\"] = ">";
            oprs["&"] = ">";
            oprs["("] = "<";
            oprs[")"] = ">";
            oprs["#"] = ">";
            priorityMap["-"] = oprs;

            oprs = new Dictionary<string, string>();
            oprs["+"] = ">";
            oprs["-"] = ">";
            oprs["*"] = ">";
            oprs["/"] = ">";
            oprs[@"\"] = ">";
            oprs["&"] = ">";
            oprs["("] = "<";
            oprs[")"] = ">";
            oprs["#"] = ">";
            priorityMap["*"] = oprs;

            oprs = new Dictionary<string, string>();
            oprs["+"] = ">";
            oprs["-"] = ">";
            oprs["*"] = ">";
            oprs["/"] = ">";
            oprs[@"\"] = ">";
            oprs["&"] = ">";
            oprs["("] = "<";
            oprs[")"] = ">";
            oprs["#"] = ">";
            priorityMap["/"] = oprs;

            oprs = new Dictionary<string, string>();
            oprs["+"] = ">";
            oprs["-"] = ">";
            oprs["*"] = ">";
            oprs["/"] = ">";
            oprs[@"\"] = ">";
            oprs["&"] = ">";
            oprs["("] = "<";
            oprs[")"] = ">";
            oprs["#"] = ">";
            priorityMap[@"\"] = oprs;

            oprs = new Dictionary<string, string>();
            oprs["+"] = ">";
            oprs["-"] = ">";
            oprs["*"] = ">";
            oprs["/"] = ">";
            oprs[@"\"] = ">";
            oprs["&"] = ">";
            oprs["("] = "<";
            oprs[")"] = ">";
            oprs["#"] = ">";
            priorityMap["&"] = oprs;

            oprs = new Dictionary<string, string>();
            // In the row for an open "(", every operator and another "(" are pushed on top and ")"
            // closes it. The row has no "#" entry, so an unclosed bracket throws.
            oprs["+"] = "<";
            oprs["-"] = "<";
            oprs["*"] = "<";
            oprs["/"] = "<";
            oprs[@"\"] = "<";
            oprs["&"] = "<";
            oprs["("] = "<";
            oprs[")"] = "=";
            priorityMap["("] = oprs;

            oprs = new Dictionary<string, string>();
            oprs["+"] = ">";
            oprs["-"] = ">";
            oprs["*"] = ">";
            oprs["/"] = ">";
            oprs[@"\"] = ">";
            oprs["&"] = ">";
            oprs[")"] = ">";
            oprs["#"] = ">";
            priorityMap[")"] = oprs;

            oprs = new Dictionary<string, string>();
            // In the row for the bottom "#", every token is pushed except ")", which has no entry
            // and throws.
            oprs["+"] = "<";
            oprs["-"] = "<";
            oprs["*"] = "<";
            oprs["/"] = "<";
            oprs[@"\"] = "<";
            oprs["&"] = "<";
            oprs["("] = "<";
            oprs["#"] = "=";
            priorityMap["#"] = oprs;
        }
    }
}
