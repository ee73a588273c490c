/*
 * A serializable link between a custom quote field and boards. It holds one first board and a list
 * of second boards. The list is created on first read, so it is never null.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 品种自定义字段设置
    /// </summary>
    [Serializable]
    public class QuotesCustomFieldSetting : ICloneable
    {
        public QuotesCustomFieldSetting()
        {
            
        }

        public QuotesCustomFieldSetting(QuoteCustomField quoteCustomField, QuotesType firstQuotesType)
        {
            QuoteField = quoteCustomField;
            FirstQuotesType = firstQuotesType;
        }

        /// <summary>
        /// 行情自定义字段
        /// </summary>
        public QuoteCustomField QuoteField { get; set; }

        /// <summary>
        /// 第一个板块
        /// </summary>
        public QuotesType FirstQuotesType { get; set; }

        private List<QuotesType> secondQuoteTypes;

        /// <summary>
        /// 第二种板块 需要设置一系统和二级板块对应关系
        /// </summary>
        public List<QuotesType> SecondQuoteTypes
        {
            // Reading SecondQuoteTypes creates and stores an empty list, so even after it is set
            // to null, the next read returns a fresh empty list.
            get { return secondQuoteTypes ?? ( secondQuoteTypes = new List<QuotesType>()); }
            set { secondQuoteTypes = value; }
        }

        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The field object is shared. The first board is copied with QuotesType.Clone, a
            // MemberwiseClone, so its parent board is still shared. A null FirstQuotesType makes
            // this throw.
            var copy = new QuotesCustomFieldSetting(this.QuoteField, this.FirstQuotesType.Clone() as QuotesType);
            // The new list holds the same QuotesType objects as the source. Editing a second board
            // shows in both settings, but adding or removing entries does not.
            copy.SecondQuoteTypes.AddRange(this.SecondQuoteTypes);
            return copy;
        }
    }
}
