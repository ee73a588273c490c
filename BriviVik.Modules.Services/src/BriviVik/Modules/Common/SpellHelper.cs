/*
 * Turns Chinese text into pinyin initials and converts between full-width and half-width
 * characters. GetChineseSpell walks the text one UTF-16 unit at a time. It passes letters, digits,
 * symbols and punctuation through ToDBC and sends every other character to GetSpell. GetSpell
 * tries the GB2312 area-code table first, then the PinYinConverter library, and caches the letters
 * in a shared concurrent dictionary. GetChineseSpellEx lists every distinct initial of each
 * character and expands all combinations through CombineList. The GetChinesePinYin extensions
 * produce readings rather than initials, and LimitToAsciiLetterOrDigit builds on them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using CyvaNix.Log;
using Microsoft.International.Converters.PinYinConverter;

namespace BriviVik.Modules.Common
{
    /// <summary>
    /// 拼音帮助类
    /// </summary>
    public static class SpellHelper
    {
        //各声母开头汉字分隔区位  
        private static int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297,
            47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622,
            50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481};

        /// <summary>  
        /// 根据一个包含汉字的字符串返回拼音字母  
        /// </summary>  
        /// <param name="strText">字符串</param>  
        /// <returns>拼音</returns> 
        public static string GetChineseSpell(string strText)
        {
            // Null, empty or all-whitespace input yields an empty string rather than null.
            if (string.IsNullOrWhiteSpace(strText))
                return "";
            int len = strText.Length;
            string strResult = "";
            try
            {
                for (int i = 0; i < len; i++)
                {
                    //单字解析  
                    string str = strText.Substring(i, 1);
                    // Whitespace characters are dropped from the result entirely.
                    if (string.IsNullOrWhiteSpace(str))
                        continue;

                    char chr = Convert.ToChar(str);
                    // Full-width Latin letters and digits also fall in these categories, so they
                    // come out half-width. Chinese characters are in none of them and go to
                    // GetSpell.
                    if (Char.IsLower(chr) || Char.IsUpper(chr) || Char.IsNumber(chr) || Char.IsSymbol(chr) ||
                        Char.IsPunctuation(chr) || Char.IsWhiteSpace(chr))
                    {
                        //若为英文字符 数字 标点符号 转换为半角
                        strResult += ToDBC(str);
                        continue;
                    }

                    strResult += GetSpell(str);
                }
            }
            catch (Exception e)
            {
                // Any exception in the loop discards the partial result, logs the error and
                // returns the input unchanged.
                strResult = strText;
                Logger.Error("SpellHelper.GetChineseSpell, str:" + strText, e);
            }
            return strResult;
        }

        /// <summary>
        /// Shared across threads. Characters resolved through the table or the library are stored
        /// here, so repeated lookups skip the encoding and library work.
        /// </summary>
        private static ConcurrentDictionary<string, string> pinyinDic = new ConcurrentDictionary<string, string>();
        private static string GetSpell(string cnChar)
        {
            string strResult;
            if (pinyinDic.TryGetValue(cnChar, out strResult))
            {
                return strResult;
            }

            // The table holds GB2312 area codes, so the character is encoded in code page 936 (the ANSI
            // code page of the Chinese systems the table was written for), whatever the machine's own
            // code page is. A single-byte result is returned as is.
            byte[] arrCN = Encoding.GetEncoding(936).GetBytes(cnChar);
            if (arrCN.Length > 1)
            {
                // The two bytes form one number, high byte first. For example, bytes 0xC0 and 0xA1
                // give (192 << 8) + 161 = 49313.
                int area = (short)arrCN[0];
                int pos = (short)arrCN[1];
                int code = (area << 8) + pos;
                // Scans the 26 ascending bounds for the range that holds the code. The range for
                // index i runs up to the next bound, or up to 55290 for the last index. Equal
                // neighbouring bounds give an empty range, so those indexes never match. Example:
                // 49313 lies in [49062, 49324), which is index 10.
                for (int i = 0; i < 26; i++)
                {
                    int max = 55290;
                    if (i != 25) max = areacode[i + 1];
                    if (areacode[i] <= code && code < max)
                    {
                        // 97 + i is the ASCII lowercase letter at position i, so index 10 yields
                        // 'k'.
                        string strChar = Encoding.GetEncoding(936).GetString(new byte[] { (byte)(97 + i) });
                        pinyinDic.AddOrUpdate(cnChar, strChar, (key, value) => strChar);
                        return strChar;
                    }
                }
                //获取拼音
                char cn = Convert.ToChar(cnChar);
                if (ChineseChar.IsValidChar(cn))
                {
                    var cns = new ChineseChar(cn).Pinyins.Where(it => !string.IsNullOrEmpty(it)).Select(it => Convert.ToString(it[0])).Distinct();
                    string strChar = cns.FirstOrDefault();
                    pinyinDic.AddOrUpdate(cnChar, strChar, (key, value) => strChar);
                    return strChar;
                }
                else
                {
                    // Characters the library rejects are returned as they are and are not cached.
                    return cnChar;
                }
            }
            else
            {
                // nothing to do.  
                return cnChar;
            }
        }

        /// <summary>  
        /// 根据一个包含汉字的字符串返回获取组合所有的字符串 不常用无法取舍 请慎用 
        /// </summary>  
        /// <param name="strText">字符串</param>  
        /// <returns>返回以空格分割的拼音集合字符串 11317个汉字至少有 1116 个多音字 其中有些多音字在不同的语境下可以组成新的词汇</returns>   
        public static string GetChineseSpellEx(string strText)
        {
            if (string.IsNullOrWhiteSpace(strText))
                return "";

            var length = strText.Length;
            List<List<string>> listResult = new List<List<string>>();
            // Unlike GetChineseSpell, whitespace and ASCII are not filtered here. Any character
            // the library rejects becomes a one-element list holding itself.
            for (int i = 0; i < length; i++)
            {
                var Pinyin = GetFirstPinYin(Convert.ToChar(strText.Substring(i, 1)));
                listResult.Add(Pinyin);
            }

            List<string> result = new List<string>();
            // The result holds one string per combination, and the separator leads each one.
            // Joining with an empty string therefore still leaves them space-separated.
            CombineList(listResult, " ", ref result);

            // Example: initials [a, b] and [c] give " ac" and " bc", which join to " ac bc".
            return string.Join("", result);
        }

        /// <summary>  
        /// 根据一个汉字获取其所有读音的首字母 
        /// </summary>  
        /// <param name="cnChar">字符</param>  
        /// <returns>拼音集合</returns>   
        private static List<string> GetFirstPinYin(char cnChar)
        {
            if (ChineseChar.IsValidChar(cnChar))
            {
                // Each reading is reduced to its first character and duplicates are removed, so
                // readings that share an initial count once.
                return new ChineseChar(cnChar).Pinyins.Where(it => !string.IsNullOrEmpty(it)).Select(it => Convert.ToString(it[0])).Distinct().ToList();
            }
            else
            {
                return new List<string> { cnChar.ToString() }; 
            }                        
        }

        /// <summary>
        /// 合并多音字 相关文章  http://bbs.csdn.net/topics/340151011
        /// </summary>
        /// <param name="list">字符串集合</param>
        /// <param name="separation">分隔符</param>
        /// <param name="result">合并结果</param>
        public static void CombineList(List<List<string>> list, string separation, ref List<string> result)
        {
            // Builds the Cartesian product recursively. The accumulated prefix travels in
            // separation, and each string of the first list is appended before recursing on the
            // rest. The number of results is the product of the list sizes, and any empty inner
            // list yields none.
            if (list.Count <= 0) return;
            if (list.Count == 1)
            {
                for (var i = 0; i < list[0].Count; i++)
                {
                    // At the last list, each choice completes one combination.
                    result.Add(separation + list[0][i]);
                }
                return;
            }

            //访问第一个集合中的所有元素。 
            List<string> s = new List<string>(list[0]);

            //把第一个移除在进行递归 
            List<List<string>> c = new List<List<string>>(list);
            // Removes the first element, which is list[0]. Working on a copy keeps the caller's
            // list intact.
            c.Remove(c.First());

            for (int i = 0; i < s.Count; i++)
            {
                CombineList(c, separation + s[i], ref result);
            }
        }

        /// <summary>
        /// 全角转半角
        /// </summary>
        /// <param name="strChar"></param>
        /// <returns></returns>
        public static string ToDBC(string strChar) //全角转半角
        {
            char[] c = strChar.ToCharArray();
            for (var i = 0; i < c.Length; i++)
            {
                // The ideographic space U+3000 maps to an ASCII space.
                if (c[i] == 12288) //空格
                {
                    c[i] = (char)32;
                    continue;
                }
                // Full-width forms U+FF01 to U+FF5E sit 65248 above their ASCII counterparts. For
                // example, 65313 (full-width A) becomes 65.
                if (c[i] > 65280 && c[i] < 65375)
                    c[i] = (char)(c[i] - 65248);
            }
            return new string(c);
        }

        /// <summary>
        /// 半角转全角
        /// </summary>
        /// <param name="strChar"></param>
        /// <returns></returns>
        public static string ToSBC(string strChar) //半角转全角
        {
            char[] c = strChar.ToCharArray();
            for (var i = 0; i < c.Length; i++)
            {
                if (c[i] == 32) //空格
                {
                    c[i] = (char)12288;
                    continue;
                }
                // Every character below 127 other than space is shifted up by 65248, control
                // characters included. For example, 'A' (65) becomes 65313.
                if (c[i] < 127)
                    c[i] = (char)(c[i] + 65248);
            }
            return new string(c);
        }

        /// <summary>
        /// 获取汉字拼音
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public static string GetChinesePinYin(this Char ch)
        {
            if (ChineseChar.IsValidChar(ch))
            {
                // First throws if the library reports no non-empty reading.
                var res = new ChineseChar(ch).Pinyins.Where(it => !string.IsNullOrEmpty(it)).First();
                int count = 0;
                // Keeps only the leading run of characters that CharEx.IsAsciiLetter accepts, so a
                // reading such as "ABC1" becomes "ABC".
                for (; count < res.Length; count++)
                {
                    if (!CharEx.IsAsciiLetter(res[count]))
                    {
                        break;
                    }
                }
                return res.Substring(0, count);
            }
            return ch.ToString();
        }

        /// <summary>
        /// 获取汉字拼音
        /// </summary>
        /// <param name="chinese"></param>
        /// <returns></returns>
        public static string GetChinesePinYin(this string chinese)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < chinese.Length; i++)
            {
                var ch = chinese[i];
                // Only characters that CharEx.IsAsciiLetterOrDigit rejects are converted. A null
                // string throws at chinese.Length.
                if (!CharEx.IsAsciiLetterOrDigit(ch))
                {
                    sb.Append(GetChinesePinYin(ch));
                }
                else
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 格式化为 Ascii 字母与数字
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultChar"></param>
        /// <returns></returns>
        public static string LimitToAsciiLetterOrDigit(this string source, string defaultChar)
        {
            // Chinese characters are turned into readings first, so only what still fails the
            // letter-or-digit check is replaced.
            source = GetChinesePinYin(source);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < source.Length; i++)
            {
                var ch = source[i];
                if (CharEx.IsAsciiLetterOrDigit(ch))
                {
                    sb.Append(ch);
                }
                else
                {
                    // defaultChar is a string and is inserted whole for each rejected character. A
                    // longer string lengthens the result, and an empty one removes the character.
                    sb.Append(defaultChar);
                }
            }
            return sb.ToString();
        }
    }
}
