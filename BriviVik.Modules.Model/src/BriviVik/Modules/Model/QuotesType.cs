using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 品种板块
    /// </summary>
    public class QuotesType : ICloneable
    {
        /// <summary>
        /// 版块类型
        /// </summary>
        [XmlAttribute]
        public EQuotesType Type { get; set; }

        /// <summary>
        /// 组
        /// </summary>
        [XmlAttribute]
        public string CustomGroup { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        [XmlAttribute]
        public string CustomQuotesID { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        [XmlAttribute]
        public string Title { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        [XmlIgnore]
        public bool IsChecked { get; set; }

        /// <summary>
        /// 板块父对象
        /// </summary>
        [XmlElement]
        public QuotesType ParentID { get; set; }

        /// <summary>
        /// Native sector ID; the value "F001" marks a type that IsValidQuoteType rejects as a
        /// parent.
        /// </summary>
        [XmlAttribute]
        public string NativeSecDataID { get; set; }

        [XmlAttribute]
        public string IndexCode { get; set; }

        [XmlAttribute]
        public string IndexGroup { get; set; }

        /// <summary>
        /// Computed through GetFullName with "." as separator.
        /// </summary>
        public string FullTitle { get { return GetFullName(); } }

        /// <summary>
        /// 是否自定义品种
        /// </summary>
        public bool IsCustom { get { return Type == EQuotesType.Custom; } }

        /// <summary>
        /// Prefixes only a valid parent's title, one level, e.g. parent "Bank", title "City" gives
        /// "Bank_City".
        /// </summary>
        public string TitleWithParent
        {
            get
            {
                if (!IsValidQuoteType(ParentID)) return Title;
                return ParentID.Title + "_" + Title;
            }
        }

        /// <summary>
        /// 获取板块层级。
        /// 且仅在用户版块中使用。 <br />
        /// 如果不是用户版块，则结果不可确定。
        /// </summary>
        public BoardLevel Level
        {
            get
            {
                // Counts this node plus every ancestor, including an "F001" parent, so a node with
                // no parent is level 0 and depth above 3 yields BoardLevel.Null.
                int depth = 0;
                QuotesType tp = this;
                while (tp != null)
                {
                    ++depth;
                    tp = tp.ParentID;
                }
                return BoardLevel.Parse(depth - 1);
            }
        }

        /// <summary>
        /// 获取板块全称
        /// </summary>
        /// <param name="splitChar"></param>
        /// <returns></returns>
        public string GetFullName(string splitChar = ".")
        {
            List<string> parts = new List<string>();
            QuotesType q = this;
            // Falls back to CustomGroup when Title is empty; walking stops at a null or "F001"
            // parent, so that parent's name is left out.
            do
            {
                parts.Add(string.IsNullOrEmpty(q.Title) ? q.CustomGroup : q.Title);
                q = q.ParentID;
            } while (q != null && IsValidQuoteType(q));
            parts.Reverse();
            return string.Join(splitChar, parts);
        }

        /// <summary>
        /// 检查 QuotesType 对象是否在品种版块中
        /// </summary>
        /// <param name="quotesType"></param>
        /// <returns></returns>
        public static bool IsValidQuoteType(QuotesType quotesType)
        {
            return quotesType != null && quotesType.NativeSecDataID != "F001";
        }

        /// <summary>
        /// 获取Key,Value字符串
        /// </summary>
        /// <returns></returns>
        public string GetKeyValueStr()
        {
            // Custom boards are keyed by their parent-qualified title, others by the native ID.
            if (Type == EQuotesType.Custom)
            {
                return "USER_Industry," + TitleWithParent;
            }
            else
            {
                return "TB_INDUSTRY," + NativeSecDataID;
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// 实现相等判断
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            QuotesType quote = obj as QuotesType;
            if (quote == null) return false;

            // A matching non-empty CustomQuotesID or NativeSecDataID is enough, even when titles
            // or types differ.
            if (!string.IsNullOrEmpty(CustomQuotesID) && quote.CustomQuotesID == CustomQuotesID
               || (!string.IsNullOrEmpty(NativeSecDataID) && quote.NativeSecDataID == NativeSecDataID))
                return true;

            if (quote.Type == Type && quote.Title == Title && quote.TitleWithParent == TitleWithParent
                 && quote.CustomQuotesID == CustomQuotesID && quote.NativeSecDataID == NativeSecDataID)
            {
                return true;
            }

            // Boards that match neither by ID nor by all fields are distinct.
            return false;
        }

        /// <summary>
        /// 重载哈西
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // A board with an ID hashes by that ID alone, as a matching ID makes boards equal;
            // others combine with XOR the parts Equals compares, the parent through TitleWithParent.
            if (!string.IsNullOrEmpty(CustomQuotesID)) return CustomQuotesID.GetHashCode();
            if (!string.IsNullOrEmpty(NativeSecDataID)) return NativeSecDataID.GetHashCode();
            int result = Type.GetHashCode();
            if (NativeSecDataID != null) result ^= NativeSecDataID.GetHashCode();
            if (CustomQuotesID != null) result ^= CustomQuotesID.GetHashCode();
            if (Title != null) result ^= Title.GetHashCode();
            if (TitleWithParent != null) result ^= TitleWithParent.GetHashCode();
            return result;
        }
    }
}
