/*
 * Rewrites script text by running an ordered list of regular expressions, each paired with a
 * MatchEvaluator. Typed container declarations such as "IntegerArraySeries x[]" become generic
 * forms such as "Series<Array<Integer>> x", and type-specific array function names become generic
 * ones. In formula mode the first Begin…End block is also wrapped in an onBar event handler.
 * CheckInitRegex fills the shared static list and must run before GetReplaceContent, or only the
 * Begin/End step can apply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
namespace ZenleTec.Modules.Tactic.Services
{
    public class CodeReplaceService
    {
        public static CodeReplaceService Instance
        {
            get { return instance; }
        }
        //正则表达式，以及匹配方式
        private static List<KeyValuePair<Regex, MatchEvaluator>> m_lsReplaceRegex = new List<KeyValuePair<Regex, MatchEvaluator>>();
        /// <summary>
        /// With Multiline, ^ and $ match at each line, so Begin and End must each stand alone on a
        /// line. The greedy [\s\S]* stretches the content to the last End line.
        /// </summary>
        private static Regex m_BeginEndRegex = new Regex(@"^\s*Begin\s*$(?<content>[\s\S]*)^\s*End\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        private static MatchEvaluator m_BeginEndMatch = new MatchEvaluator(OutPutMatchBeginEnd);
        /// <summary>
        /// Wraps the captured block in an Events/onBar(ArrayRef&lt;Integer&gt; indexs) header,
        /// indenting each content line by four spaces and adding a closing brace.
        /// </summary>
        private static string OutPutMatchBeginEnd(Match match)
        {
            StringBuilder sbconent = new StringBuilder("Events\r\n    onBar(ArrayRef<Integer> indexs)\r\n    {");
            StringReader sr = new StringReader(match.Groups["content"].Value);
            while (sr.Peek() != -1)
            {
                sbconent.AppendLine("    " + sr.ReadLine());
            }
            sr.Close();
            sbconent.AppendLine("    }");
            return sbconent.ToString();
        }

        /// <summary>
        /// Patterns apply in list order to the whole text, and each one sees the output of the one
        /// before. With bFormular, only the first Begin/End match is replaced.
        /// </summary>
        public string GetReplaceContent(string content, bool bFormular)
        {
            foreach (var kv in m_lsReplaceRegex)
            {
                content = kv.Key.Replace(content, kv.Value);
            }
            if (bFormular)
                content = m_BeginEndRegex.Replace(content, m_BeginEndMatch, 1);
            return content;
        }
        public void CheckInitRegex()
        {
            // The list is filled once; later calls return at once.
            if (m_lsReplaceRegex.Count > 0)
                return;
            //VarType
            string arrayType = string.Join("|", new List<string>() { "Bool", "String", "Numeric", "Integer" });
            string vtype = "(?<stype>" + arrayType + ")";

            // ExplicitCapture keeps the unnamed bracket groups from capturing, so only stype,
            // svalue and name are read by the evaluators.
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture;
            // The two-bracket pattern must come before the single-bracket one, or
            // "NumericArraySeries a[][]" would leave one bracket behind. Here it becomes
            // "Series<Array<Array<Numeric>>> a".
            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(@"\b" + vtype + @"Array(?<svalue>Series|Dic|DicRef)\b\s+(?<name>\w+)(\s*\[\s*\d*\s*\]){2}", options),
                new MatchEvaluator(OutPutMatchValueArrayDouble)
                ));
            // "BoolArrayDic m[5]" becomes "Dic<Array<Bool>> m", and the bracket is dropped.
            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(@"\b" + vtype + @"Array(?<svalue>Series|Dic|DicRef)\b\s+(?<name>\w+)(\s*\[\s*\d*\s*\])?", options),
                new MatchEvaluator(OutPutMatchValueArray)
                ));

            // "StringSeries s" becomes "Series<String> s". Because IgnoreCase is set, the type
            // keeps the case it had in the source.
            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(@"\b" + vtype + @"(?<svalue>Series|Dic|DicRef)\b\s+(?<name>\w+)", options),
                new MatchEvaluator(OutPutMatchValue)));

            // "IntegerArray a[3][4]" becomes "Array<Array<Integer>> a".
            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(@"\b" + vtype + @"(?<svalue>Array|ArrayRef)\b\s+(?<name>\w+)(\s*\[\s*\d*\s*\]){2}", options),
                new MatchEvaluator(OutPutMatchValueArray)));
            // "IntegerArray a[10]" becomes "Array<Integer> a". The \b after Array stops this from
            // matching the ArraySeries forms.
            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(@"\b" + vtype + @"(?<svalue>Array|ArrayRef)\b\s+(?<name>\w+)(\s*\[\s*\d*\s*\])?", options),
                new MatchEvaluator(OutPutMatchValue)));

            //Array type
            string arr = "(" + arrayType + ")";
            // Only the function name, the open parenthesis and the first argument are matched, so
            // the rest of the call stays. "GetNumeric2DArrayColumnSize(m" becomes
            // "GetArraySize(m[0]".
            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(@"Get" + arr + @"(2D)?Array(?<svalue>Size|RowSize|ColumnSize)" + @"\s*\(\s*(?<name>\w+)", options),
                new MatchEvaluator(OutPutMatchGetArraySize)));

            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(@"Set" + arr + @"(2D)?ArraySize", options),
                new MatchEvaluator(OutPutMatchSetArraySize)));
            // There is no leading word boundary, so the type can follow other text. InsertRange is
            // listed before Insert so that the longer name wins, for example
            // "Integer2DArrayInsertRange" becomes "ArrayInsertRange".
            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(arr + @"(2D)?Array(?<svalue>Swap|Sort|Clear|Copy|InsertRange|Insert|Compare|Equal|Erase)", options),
                new MatchEvaluator(OutPutMatchStartArray)));

            // "TextIntegerArray" and "TextNumeric2DArray" both become "TextArray".
            m_lsReplaceRegex.Add(new KeyValuePair<Regex, MatchEvaluator>(
                new Regex(@"Text" + arr + @"(2D)?Array", options),
                new MatchEvaluator(OutPutMatchTextArray)));
        }

        private string OutPutMatchValue(Match match)
        {
            return string.Format("{0}<{1}> {2}",
                match.Groups["svalue"].Value, match.Groups["stype"].Value, match.Groups["name"].Value);
        }
        private string OutPutMatchValueArray(Match match)
        {
            return string.Format("{0}<Array<{1}>> {2}",
                 match.Groups["svalue"].Value, match.Groups["stype"].Value,match.Groups["name"].Value );
        }
        private string OutPutMatchValueArrayDouble(Match match)
        {
            return string.Format("{0}<Array<Array<{1}>>> {2}",
               match.Groups["svalue"].Value, match.Groups["stype"].Value,match.Groups["name"].Value  );
        }

        private string OutPutMatchGetArraySize(Match match)
        {
            // The value is lowercased because IgnoreCase lets "ColumnSize" match in any case.
            // Column size is read from the first row.
            if (match.Groups["svalue"].Value.ToLower().Equals("columnsize"))
                return string.Format("GetArraySize({0}[0]", match.Groups["name"].Value);
            return string.Format("GetArraySize({0}", match.Groups["name"].Value);
        }

        private string OutPutMatchSetArraySize(Match match)
        {
            return "SetArraySize";
        }

        private string OutPutMatchStartArray(Match match)
        {
            return string.Format("Array{0}", match.Groups["svalue"].Value);
        }

        private string OutPutMatchTextArray(Match match)
        {
            return "TextArray";
        }
        /// <summary>
        /// Static fields initialize in textual order, and constructing the instance does not depend
        /// on the regex fields declared above.
        /// </summary>
        private static CodeReplaceService instance = new CodeReplaceService();
    }
}
