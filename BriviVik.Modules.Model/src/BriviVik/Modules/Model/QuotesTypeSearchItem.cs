/*
 * A search-result entry that wraps a quote board behind the ISearchItem members. Name reads back
 * as an empty string instead of null, and QuotesType reads back as a new empty board instead of
 * null.
 */
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Insert;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 品种搜索Item
    /// </summary>
    public class QuotesTypeSearchItem : ISearchItem
    {
        /// <summary>
        /// 品种版块
        /// </summary>
        private QuotesType quotesType;

        /// <summary>
        /// 品种版块
        /// </summary>
        public QuotesType QuotesType
        {
            // On read, a null board is replaced by a new QuotesType whose Type is the enum default
            // and whose strings are null, and that board is stored.
            get { return quotesType ?? (quotesType = new QuotesType()); }
            set { quotesType = value; }
        }

        /// <summary>
        /// 名字
        /// </summary>
        private string name;

        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            // A null name becomes an empty string on read, so searches can call string methods on
            // Name directly.
            get { return name ?? (name = string.Empty); }
            set { name = value; }
        }

        public string Code { get; set; } = string.Empty;

        public string Group { get;  set; }
        
        /// <summary>
        /// XmlSerializer does not write the spelling fields or IsEquals, so they read back as null
        /// or false after an XML round trip.
        /// </summary>
        [XmlIgnore]
        public string CNSpellName { get; set; }

        [XmlIgnore]
        public string CNSpellGroup { get; set; }

        public string Time { get; set; }

        /// <summary>
        /// 是否相等
        /// </summary>
        [XmlIgnore]
        public bool IsEquals { get; set; }

        /// <summary>
        /// Passing null here still leaves a usable board, because the QuotesType getter replaces it
        /// on the first read.
        /// </summary>
        public QuotesTypeSearchItem(QuotesType quotesType)
        {
            this.QuotesType = quotesType;
        }    
    }
}
