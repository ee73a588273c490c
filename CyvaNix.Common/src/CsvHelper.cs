/*
 * Converts between lists of objects and CSV text, with ExportNameAttribute deciding which
 * properties become columns. GetCsvStrFormList writes a header of ExportName values and one row
 * per item, wrapping strings through FormatVal. ImportCSV reads such a file back by splitting on
 * plain commas, undoing that wrapping and filling the marked properties in GetProperties order.
 * ReadCsvFile separately checks a title line and splits rows with the quote-aware
 * SplitColumnsByComma into raw string lists. CheckAllowImport is the single rule for which
 * properties take part in both directions.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace CyvaNix.Common
{
    public class CsvHelper
    {
        /// <summary>
        /// 导出（集合）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="title"></param>
        /// <param name="list"></param>
        public static void ExportCSV<T>(List<T> list, string fileName)
        {
            // Errors from building or writing are logged by message only; the caller cannot tell
            // whether the file was written.
            try
            {
                string csvStr = GetCsvStrFormList<T>(list);
                FileHelper.WriteStringToFile(csvStr, fileName);
            }
            catch (Exception e)
            {
                Log.Logger.Error(string.Format("数据导出失败:{0}", e.Message));
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static List<T> ImportCSV<T>(string fileName)
        {
            List<T> resultList = new List<T>();
            try
            {
                if (fileName == null || !File.Exists(fileName))
                    return resultList;

                // Reads with Encoding.Default; the first line is taken as the header and discarded
                // without checking its columns.
                StreamReader sr = new StreamReader(fileName, Encoding.Default);
                string line = sr.ReadLine();
                while ((line = sr.ReadLine()) != null)
                {
                    // Splits on every comma with no quote handling; a row is used only when its
                    // field count equals the number of ExportName properties, otherwise it is
                    // skipped silently.
                    string[] values = line.Split(',');
                    // T needs a public parameterless constructor; one instance is created per row.
                    T t = Activator.CreateInstance<T>();
                    PropertyInfo[] propertys = t.GetType().GetProperties();
                    if (propertys != null && propertys.Length > 0 && values.Count() == propertys.Count(CheckAllowImport))
                    {
                        int i = 0;
                        // Fields are assigned in GetProperties order, the order GetCsvStrFormList
                        // writes them, with i counting only marked properties.
                        foreach (PropertyInfo pi in propertys)
                        {
                            if (CheckAllowImport(pi))
                            {
                                object val;
                                if (pi.PropertyType.IsEnum)
                                {
                                    // Enums parse by name or numeric text; an unknown name throws
                                    // and ends the import, keeping the rows already read.
                                    val = Enum.Parse(pi.PropertyType, values[i]);
                                }
                                else
                                    val = Convert.ChangeType(values[i], pi.PropertyType);

                                if (pi.PropertyType.Equals(typeof(string)))
                                {
                                    // Undoes FormatVal: ="abc" becomes abc by dropping the leading
                                    // '=' and the surrounding quotes.
                                    val = string.Format("{0}", val).TrimStart('=').Trim('\"');
                                }

                                pi.SetValue(t, val);
                                i++;
                            }
                        }

                        resultList.Add(t);
                    }
                }

                sr.Close();
            }
            catch (Exception e)
            {
                // Any exception ends the import; resultList still holds the rows parsed before it.
                Log.Logger.Error(string.Format("数据导入失败:{0}", e.Message));
            }

            return resultList;
        }

        /// <summary>
        /// 将列表转化为CSV
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string GetCsvStrFormList<T>(IEnumerable<T> list)
        {
            string csvStr = string.Empty;
            string val = string.Empty;

            //获取表头
            if (list.Count() > 0)
            {
                // The header uses the first item's runtime type; an empty list produces an empty
                // string with no header.
                T firstValue = list.FirstOrDefault();

                PropertyInfo[] propertys = firstValue.GetType().GetProperties();
                if (propertys == null || propertys.Length == 0)
                {
                    return csvStr;
                }

                //生成表头
                val = string.Empty;
                for (int i = 0; i < propertys.Length; i++)
                {
                    object[] attrs = propertys[i].GetCustomAttributes(typeof(ExportNameAttribute), false);
                    ExportNameAttribute[] exAttrs = (ExportNameAttribute[])attrs;
                    if (exAttrs != null && exAttrs.Count() > 0 && !string.IsNullOrEmpty(exAttrs[0].ExportName))
                    {
                        // Only properties with a non-empty ExportName add a header cell, the same
                        // test CheckAllowImport applies to the rows.
                        csvStr += exAttrs[0].ExportName + ",";
                    }
                }

                // Trim(',') drops the trailing separator; each line ends with CRLF.
                csvStr = string.Format("{0}\r\n", csvStr.Trim(','));
            }

            foreach (T t in list)
            {
                PropertyInfo[] propertys = t.GetType().GetProperties();
                if (propertys == null || propertys.Length == 0)
                {
                    return csvStr;
                }

                val = string.Empty;
                for (int i = 0; i < propertys.Length; i++)
                {
                    PropertyInfo pi = propertys[i];
                    if (CheckAllowImport(pi))
                    {
                        object value = pi.GetValue(t, null);
                        // A null property value becomes an empty field, and strings are wrapped by
                        // FormatVal even when empty, e.g. Name "abc" and Count 5 give the row
                        // ="abc",5.
                        val = val + (value != null ? FormatVal(value.ToString(), pi.PropertyType) : FormatVal(string.Empty, pi.PropertyType)) + ",";
                    }
                }

                csvStr += string.Format("{0}\r\n", val.Trim(','));
            }

            return csvStr;
        }


        /// <summary>
        /// True only when the property carries ExportNameAttribute with a non-empty name; the same
        /// test selects export columns and import targets.
        /// </summary>
        private static bool CheckAllowImport(PropertyInfo ppi)
        {
            //导出属性值，为空则不导入
            bool bRet = true;
            object[] attrs = ppi.GetCustomAttributes(typeof(ExportNameAttribute), false);
            ExportNameAttribute[] exAttrs = (ExportNameAttribute[])attrs;
            if (exAttrs == null || exAttrs.Count() <= 0 || string.IsNullOrEmpty(exAttrs[0].ExportName))
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// 导出过滤处理
        /// </summary>
        /// <param name="val"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string FormatVal(string val, Type type)
        {
            string strRes = val;

            if (type.Equals(typeof(string)))
            {
                // Wraps strings as ="…" so spreadsheet programs keep the text as written, e.g.
                // 00123 keeps its leading zeros; other types pass through unchanged.
                strRes = "=\"" + strRes + "\"";
            }

            return strRes;
        }

        //从过滤字符串中获取设置
        public static Dictionary<string, string> GetMsgFilterKeys(string msgFilterStr)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(msgFilterStr))
            {
                return result;
            }

            // Each comma-separated piece maps to itself; Dictionary.Add throws ArgumentException
            // on a repeated piece such as in "a,a", and nothing here catches it.
            string[] keys = msgFilterStr.Split(',');
            if (keys.Length > 0)
            {
                foreach (string key in keys)
                {
                    result.Add(key, key);
                }

            }

            return result;
        }

        public static bool ReadCsvFile(string csvFileName, string title, out string erroMsg, out List<List<string>> table)
        {
            table = null;
            erroMsg = null;

            // The extension test is case-sensitive, so ".CSV" is rejected; table stays null in
            // that case.
            if (!csvFileName.EndsWith(".csv"))
            {
                erroMsg = "暂不支持.csv格式以外的文件";
                return false;
            }

            // The number of columns in title is the minimum field count a data row needs in order
            // to be kept.
            int fieldCount = SplitColumnsByComma(title).Count;

            table = new List<List<string>>();

            // An absent or locked file throws from here to the caller.
            using (var fs = new FileStream(csvFileName, FileMode.Open, FileAccess.Read))
            {
                using (var sr = new StreamReader(fs, Encoding.Default))
                {
                    string strFirstLine = sr.ReadLine();
                    // The first line only has to start with title, so extra trailing header
                    // columns are accepted; on mismatch the caller gets false with an empty,
                    // non-null table.
                    if (strFirstLine == null || !strFirstLine.StartsWith(title))
                    {
                        erroMsg = ".csv文件内容不符合规范，导入失败!";
                        return false;
                    }

                    string strLine = string.Empty;
                    while (!sr.EndOfStream)
                    {
                        strLine = sr.ReadLine();
                        List<string> fields = SplitColumnsByComma(strLine);
                        // Rows with fewer fields, including blank lines, are skipped; rows with
                        // more fields are kept whole.
                        if (fields.Count < fieldCount)
                            continue;
                        table.Add(fields);
                    }
                }
            }
            return true;

        }

        /// <summary>
        /// Splits one line on commas outside double quotes and trims each field: a,"b,c",d gives a,
        /// b,c and d. An empty line gives an empty list; otherwise the last field is always added,
        /// even when empty.
        /// </summary>
        private static List<string> SplitColumnsByComma(string line)
        {
            List<string> result = new List<string>();

            if (string.IsNullOrEmpty(line))
                return result;

            bool bMark = false;
            StringBuilder column = new StringBuilder();
            for (int i = 0, len = line.Length; i < len; i++)
            {
                char ch = line[i];
                switch (ch)
                {
                    case '\"':
                        // A closing quote ends the field only when the next non-space character is
                        // a comma; i then jumps to that comma and the loop's i++ moves past it.
                        // Before any other character the quote is kept as text and the field stays
                        // quoted. At line end nothing is added here, and the field is taken after
                        // the loop.
                        if (bMark)
                        {
                            //到结尾或者返回当前记录
                            int nextIdx;
                            char nextChar;
                            if (ReadNextChar(line, i, out nextIdx, out nextChar))
                            {
                                if (nextChar == ',')
                                {
                                    result.Add(column.ToString().Trim());
                                    i = nextIdx;
                                    bMark = false;
                                    column.Clear();
                                }
                                else
                                {
                                    column.Append(ch);
                                }
                            }
                        }
                        else
                        {
                            // Opening quote: it switches to quoted mode and is not stored.
                            bMark = true;
                        }
                        break;
                    case ',':
                        if (bMark)
                        {
                            column.Append(ch);
                        }
                        else
                        {
                            result.Add(column.ToString().Trim());
                            bMark = false;
                            column.Clear();
                        }
                        break;
                    default:
                        column.Append(ch);
                        break;
                }
            }
            result.Add(column.ToString().Trim());
            return result;
        }

        /// <summary>
        /// 获取非空格字符
        /// </summary>
        /// <param name="line"></param>
        /// <param name="start"></param>
        /// <param name="outIndex"></param>
        /// <param name="ch"></param>
        /// <returns></returns>
        private static bool ReadNextChar(string line, int start, out int outIndex, out char ch)
        {
            // Scans past start for the first non-space character; returns false with ' ' and
            // outIndex equal to line.Length when only spaces remain.
            int inLength = line.Length;
            while (++start < inLength)
            {
                if (line[start] != ' ')
                {
                    ch = line[start];
                    outIndex = start;
                    return true;
                }
            }
            outIndex = start;
            ch = ' ';
            return false;
        }
    }

    /// <summary>
    /// 用于标记属性到处到csv文件的字段名
    /// </summary>
    public class ExportNameAttribute : Attribute
    {
        /// <summary>
        /// Column name used in the CSV header; a null or empty name excludes the property from both
        /// export and import.
        /// </summary>
        private string exportName;

        /// <summary>
        /// 文件名
        /// </summary>
        public string ExportName
        {
            get { return this.exportName; }
            set { this.exportName = value; }
        }

        public ExportNameAttribute(string exportName)
        {
            this.exportName = exportName;
        }
    }
}
