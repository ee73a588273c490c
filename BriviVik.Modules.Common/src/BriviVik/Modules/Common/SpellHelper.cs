/*
 * Turns text into a string of pinyin initials, and converts characters between full-width and
 * half-width forms. GetChineseSpell handles each character in turn: letters, digits, symbols and
 * punctuation pass through ToDBC, and any other character goes to GetSpell. GetSpell first checks
 * the static pinyinDic cache, then a byte-range lookup in areacode, then the PinYinConverter
 * library, and caches what it finds. GetChineseSpellEx instead keeps every distinct initial of a
 * polyphonic character and expands them into all combinations through the recursive CombineList.
 */
using Microsoft.International.Converters.PinYinConverter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BriviVik.Modules.Common
{
    public class SpellHelper
    {
        /// <summary>
        /// 汉字转换为拼音首字母
        /// </summary>
        /// <param name="strText">汉字</param>
        /// <returns>拼音首字母</returns>
        public static string GetChineseSpell(string strText)
        {
            if (string.IsNullOrWhiteSpace(strText))
            {
                return "";
            }

            // Whitespace characters pass the outer check but are skipped by the per-character
            // check, so they never reach the output. Chinese characters are not upper or lower
            // case, so they fall through to GetSpell.
            int nLength = strText.Length;
            string strCell = null;
            string strRet = "";
            for (int i = 0; i < nLength; i++)
            {
                strCell = strText.Substring(i, 1);
                if (!string.IsNullOrWhiteSpace(strCell))
                {
                    char ch = Convert.ToChar(strCell);
                    if (char.IsLower(ch) || char.IsUpper(ch) || char.IsNumber(ch) || char.IsSymbol(ch) || char.IsPunctuation(ch) || char.IsWhiteSpace(ch))
                    {
                        strRet += ToDBC(strCell);
                    }
                    else
                    {
                        strRet += GetSpell(strCell);
                    }
                }
            }
            return strRet;
        }

        /// <summary>
        /// 得到单个字的拼音缩写
        /// </summary>
        /// <param name="cnChar"></param>
        /// <returns></returns>
        private static string GetSpell(string cnChar)
        {
            // pinyinDic is seeded with fixed initials for a few characters, and these win over the
            // lookup below. Each later successful lookup is added to the same shared dictionary.
            if (pinyinDic.ContainsKey(cnChar))
            {
                return pinyinDic[cnChar];
            }
            // A character that encodes to a single byte is returned unchanged. Otherwise the first
            // two bytes form code = first*256 + second. For example, bytes 180 and 100 give 46180.
            byte[] arrCN = Encoding.Default.GetBytes(cnChar);
            if (arrCN.Length > 1)
            {
                int area = (short)arrCN[0];
                int pos = (short)arrCN[1];
                int code = (area << 8) + pos;
                // Index i matches when areacode[i] <= code < areacode[i+1], and the last range
                // ends at 55290. The letter is 'a'+i. 46180 falls in [45761, 46318) at i=2, so the
                // result is "c". Repeated table entries make some ranges empty, so those letters
                // are never produced here.
                for (int i = 0; i < 26; i++)
                {
                    int max = 55290;
                    if (i != 25)
                    {
                        max = areacode[i + 1];
                    }
                    if (areacode[i] <= code && code < max)
                    {
                        string strVal = System.Text.Encoding.Default.GetString(new byte[] { (byte)(97 + i) });
                        pinyinDic[cnChar] = strVal;
                        return strVal;
                    }
                }
                // Codes outside every range fall back to the library's readings. Only the first
                // distinct initial is kept and cached.
                char ch = Convert.ToChar(cnChar);
                if (!ChineseChar.IsValidChar(ch))
                {
                    return cnChar;
                }
                string strX = new ChineseChar(ch)
                                        .Pinyins
                                        .Where(it => !string.IsNullOrEmpty(it))
                                        .Select(it => Convert.ToString(it[0]))
                                        .Distinct()
                                        .FirstOrDefault();
                pinyinDic[cnChar] = strX;
                return strX;
            }
            else
            {
                return cnChar;
            }

        }

        #region 开头多音字获取 GetChineseSpellEx
        /// <summary>
        /// 汉字转换为拼音，每个字的拼音首字母作为返回字符串
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static string GetChineseSpellEx(string strText)
        {
            if (string.IsNullOrWhiteSpace(strText))
            {
                return "";
            }

            // Each character adds one list of candidate initials. A character the library doesn't
            // know adds a one-item list holding itself.
            int nLength = strText.Length;
            List<List<string>> list = new List<List<string>>();
            for (int i = 0; i < nLength; i++)
            {
                var oneList =  GetFirstPinYin(Convert.ToChar(strText.Substring(i, 1)));
                list.Add(oneList);
            }

            List<string> result = new List<string>();
            // The first separator is " ", so every combination starts with a space. For "行" with
            // two readings, the result is " x h". For two characters with lists [a,b] and [c], it
            // is " ac bc".
            CombineList(list, " ", ref result);

            return string.Join("", result);
        }


        private static List<string> GetFirstPinYin(char cnChar)
        {
            if (ChineseChar.IsValidChar(cnChar))
            {
                return new ChineseChar(cnChar)
                                        .Pinyins
                                        .Where(it => !string.IsNullOrEmpty(it))
                                        .Select(it => Convert.ToString(it[0]))
                                        .Distinct()
                                        .ToList();
            }
            return new List<string>() { cnChar.ToString() };
        }


        /// <summary>
        /// 递归 循环合并多音字 ref结果
        /// </summary>
        /// <param name="list"></param>
        /// <param name="separation"></param>
        /// <param name="result"></param>
        public static void CombineList(List<List<string>> list, string separation, ref List<string> result)
        {
            // With one list left, each option is appended to the accumulated prefix and added to
            // result. With more lists, each option of the first list is added to the prefix and
            // the function recurses on the rest. The list copy keeps the caller's list unchanged.
            if (list.Count <= 0) return;
            if (list.Count == 1)
            {
                for (int i = 0; i < list[0].Count; i++)
                {
                    result.Add(separation + list[0][i]);

                }
                return;
            }

            List<string> lstTemp = new List<string>(list[0]);
            List<List<string>> lstTempList = new List<List<string>>(list);
            lstTempList.Remove(lstTempList.First());
            for (int i = 0; i < lstTemp.Count; i++)
            {
                CombineList(lstTempList, separation + lstTemp[i], ref result);
            }
        }
        #endregion

        /// <summary>
        /// Ideographic space 12288 becomes a plain space. Characters 65281–65374 are shifted down
        /// by 65248, so 'Ａ' (65313) becomes 'A' (65).
        /// </summary>
        public static string ToDBC(string strChar)
        {
            char[] arr = strChar.ToCharArray();
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] == 12288)
                {
                    arr[i] = (char)32;
                    continue;
                }
                if (arr[i] > 65280 && arr[i] < 65375)
                    arr[i] = (char)(arr[i] - 65248);
            }
            return new string(arr);
        }

        /// <summary>
        /// 半角 到 全角
        /// </summary>
        /// <returns></returns>
        public static string ToSBC(string strChar)
        {
            // This is the reverse of ToDBC. A space becomes 12288, and every other character below
            // 127 is shifted up by 65248, so 'A' (65) becomes 65313. This includes control
            // characters.
            char[] arr = strChar.ToCharArray();
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] == 32)
                {
                    arr[i] = (char)12288;
                    continue;
                }
                if (arr[i] < 127)
                    arr[i] = (char)(arr[i] + 65248);
            }
            return new string(arr);
        }

        private static readonly int[] areacode = new int[]
        {
            45217,45253,45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324,
            49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481
        };


        static Dictionary<string, string> pinyinDic = new Dictionary<string, string>()
        {
            {"行", "h"},
            {"藏", "z"},
            {"调", "t"},
            {"燵", "t"},
        };

    }

}
