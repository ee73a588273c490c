/*
 * Holds the date choice for price and volume data: a subscribe mode plus begin, end and
 * single-section dates, which it renders as text for display or naming. The constructor runs
 * Validate so unset dates get defaults. The mode setter keeps a cached display description in step
 * with the mode.
 */
using System;
using CyvaNix.Common;

namespace BriviVik.Modules.Entities.Settings
{
    /// <summary>
    /// 量价数据设置
    /// </summary>
    public class QuoteDatePeriodSetting
    {
        private EQuoteSubscribeType quoteSubscribeType;
        public EQuoteSubscribeType QuoteSubscribeType
        {
            get
            {
                // The description is filled lazily when the mode was never assigned, such as a
                // fresh instance left at the enum's default value.
                if (QuoteSubscribeTypeDesc == null)
                    QuoteSubscribeTypeDesc = quoteSubscribeType.GetDescription(true);

                return quoteSubscribeType;
            }
            set
            {
                quoteSubscribeType = value;
                QuoteSubscribeTypeDesc = quoteSubscribeType.GetDescription(true);
            }
        }

        /// <summary>
        /// 描述
        /// <remarks>用于量价数据展示的描述;界面展示的值属性</remarks>
        /// </summary>
        public string QuoteSubscribeTypeDesc { get; private set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 区间日期
        /// </summary>
        public DateTime SectionDate { get; set; }

        public QuoteDatePeriodSetting()
        {
            Validate();
        }

        public void Validate()
        {
            // 1970-01-01, DateTime.MinValue and DateTime.MaxValue all count as unset.
            DateTime magicMeaningLessDate = new DateTime(1970, 1 , 1);
            if (this.EndDate == magicMeaningLessDate || EndDate == DateTime.MinValue || EndDate == DateTime.MaxValue)
            {
                this.EndDate = DateTime.Today;
            }

            if (this.BeginDate == magicMeaningLessDate || BeginDate == DateTime.MinValue || BeginDate == DateTime.MaxValue)
            {
                // The default range runs from one month before today to today. Each date is
                // checked on its own, so a set begin with an unset end still gets today as its
                // end.
                this.BeginDate = DateTime.Today.AddMonths(-1);
            }

            if (this.SectionDate == magicMeaningLessDate || SectionDate == DateTime.MinValue || SectionDate == DateTime.MaxValue)
            {
                this.SectionDate = DateTime.Today;
            }
        }

        public string GetQuoteDateInfo(string format = null)
        {
            string result = string.Empty;
            // A format passed in by the caller applies to every mode. Without one, dates use
            // "yyyy-MM-dd" and real-time output adds the clock time.
            string realtimeformat = string.IsNullOrEmpty(format) ? "yyyy-MM-dd HH:mm:ss" : format;
            format = string.IsNullOrEmpty(format) ? "yyyy-MM-dd" : format;

            switch (this.QuoteSubscribeType)
            {
                case EQuoteSubscribeType.Period:
                    result = BeginDate.ToString(format) + " - " + this.EndDate.ToString(format);
                    break;
                case EQuoteSubscribeType.Section:
                    result = this.SectionDate.ToString(format) ?? "";
                    break;
                // Real-time and any unlisted mode show the current moment, not a stored date.
                case EQuoteSubscribeType.Realtime:
                default:
                    result = DateTime.Now.ToString(realtimeformat);
                    break;
            }

            return result;
        }

        public string GetQuoteDateInfoEx()
        {
            // The compact form gives eight digits per date, joined as "begin - end" for periods.
            return GetQuoteDateInfo("yyyyMMdd");
        }

        public void CopyFrom(QuoteDatePeriodSetting src)
        {
            // Goes through the setter so the cached description follows the new mode.
            this.QuoteSubscribeType = src.QuoteSubscribeType;
            this.BeginDate = src.BeginDate;
            this.EndDate = src.EndDate;
            this.SectionDate = src.SectionDate;
        }

        public QuoteDatePeriodSetting Clone()
        {
            // MemberwiseClone copies every field, including the cached description; all of them
            // are value types or strings.
            return this.MemberwiseClone() as QuoteDatePeriodSetting;
        }
    }
}
