/*
 * Holds the settings for waiting on real quotes: how many quotes to wait for, the longest wait in
 * seconds, a minute window around market state changes, and a list of category strings. The
 * defaults are 1, 10 and 5, with an empty list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Trade;
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.Sys
{
    public class CSystemRealQuote
    {
        public CSystemRealQuote()
        {
            this.QuoteNums = 1;
            this.QuoteWaiteSecs = 10;
            this.BeforeOrAfterMinutes = 5;
            SpecailCategories = new List<string>();
        }

        //真实行情等待数量
        public int QuoteNums { get; set; }

        //真实等待行情最长等待时间
        public int QuoteWaiteSecs { get; set; }

        //市场状态变化前后获取真实行情的时间窗口 单位为分
        public int BeforeOrAfterMinutes { get; set; }

        /// <summary>
        /// These attributes write the list as a SpecailCategories element with one SpecailCategory
        /// child per string. Renaming either attribute changes the element names that reading the
        /// XML expects.
        /// </summary>
        [XmlArray("SpecailCategories")]
        [XmlArrayItem("SpecailCategory")]
        public List<string> SpecailCategories
        {
            get;
            set;
        }


        //制表 COPY 
        public void CopyFrom(CSystemRealQuote src)
        {
            // CopyFrom leaves SpecailCategories untouched.
            this.QuoteNums = src.QuoteNums;
            this.QuoteWaiteSecs = src.QuoteWaiteSecs;
            this.BeforeOrAfterMinutes = src.BeforeOrAfterMinutes;
        }
    }
}
