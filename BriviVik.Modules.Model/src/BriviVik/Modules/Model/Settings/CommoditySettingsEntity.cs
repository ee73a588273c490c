/*
 * Holds K-line chart settings: the bar period and its sub-type, the bar count, a look-back span or
 * date range, and the label-to-enum tables that feed the selectors. Period setters also raise
 * notifications for the computed IsNValue and NTypeText, so bound views re-evaluate them. Several
 * numeric getters return a default when the stored value is zero or negative. The three lookup
 * tables are created lazily on first read. Clone copies fields memberwise and then rebuilds each
 * table, so the copy can be edited on its own.
 */
using System;
using BriviVik.Modules.Entities;
using System.Xml.Serialization;
using BriviVik.Entities.Enums;
using BriviVik.Entities;

namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// K线主图设置实体
    /// </summary>
    public class CommoditySettingsEntity : ObservableEntity, ICloneable
    {
        

        /// <summary>
        /// The period and its three sub-type selections are stored separately. IsNValue consults
        /// only the sub-type that matches timeBigType, so the other two keep their last values when
        /// the period changes.
        /// </summary>
        private TimeBigType timeBigType;
        private SecondType selectedSecondType;
        private MinuteType selectedMinuteType;
        private DayType selectedDayType;
        /// <summary>
        /// 每根K线周期
        /// </summary>
        public TimeBigType TimeBigType
        {
            get { return timeBigType; }
            set
            {
                timeBigType = value;
                RaisePropertyChanged("TimeBigType");
                // IsNValue and NTypeText have no setters and are computed from timeBigType, so
                // this setter must announce them. NTypeText depends only on the period, which is
                // why the sub-type setters raise IsNValue alone.
                RaisePropertyChanged("IsNValue");
                RaisePropertyChanged("NTypeText");
            }
        }
        /// <summary>
        /// 选中的秒类型
        /// </summary>
        public SecondType SelectedSecondType
        {
            get { return selectedSecondType; }
            set
            {
                selectedSecondType = value;
                RaisePropertyChanged("SelectedSecondType");
                RaisePropertyChanged("IsNValue");
            }
        }
        /// <summary>
        /// 选中的分钟类型
        /// </summary>
        public MinuteType SelectedMinuteType
        {
            get { return selectedMinuteType; }
            set
            {
                selectedMinuteType = value;
                RaisePropertyChanged("SelectedMinuteType");
                RaisePropertyChanged("IsNValue");
            }
        }
        /// <summary>
        /// 选中的天类型
        /// </summary>
        public DayType SelectedDayType
        {
            get { return selectedDayType; }
            set
            {
                selectedDayType = value;
                RaisePropertyChanged("SelectedDayType");
                RaisePropertyChanged("IsNValue");
            }
        }

        private int timeTypeValue;
        /// <summary>
        /// 每根K线周期中个数0无限制
        /// </summary>
        public int TimeTypeValue
        {
            get
            {
                // A zero or negative value reads back as 1. The raw value is still stored and
                // announced, so setting -3 raises TimeTypeValue but the getter returns 1.
                if (timeTypeValue <= 0)
                {
                    return 1;
                }
                return timeTypeValue;
            }
            set
            {
                timeTypeValue = value;
                RaisePropertyChanged("TimeTypeValue");
            }
        }

        /// <summary>
        /// 是否显示N的类型
        /// </summary>
        public bool IsNValue
        {
            get
            {
                // True only when the active period's sub-type is its N variant. For example,
                // Minute with MN gives true, while Minute with M5 gives false. Any period other
                // than Second, Minute or Day always gives false.
                if (timeBigType == TimeBigType.Second && selectedSecondType == SecondType.SN)
                {
                    return true;
                }
                if (timeBigType == TimeBigType.Minute && selectedMinuteType == MinuteType.MN)
                {
                    return true;
                }
                if (timeBigType == TimeBigType.Day && selectedDayType == DayType.DN)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 显示HTYZ值中N的单位
        /// </summary>
        public string NTypeText
        {
            get
            {
                // Only Second yields the seconds label. Every other period, Day included, falls
                // back to the minutes label.
                if (timeBigType == TimeBigType.Second)
                {
                    return "秒";
                }
                return "分钟";
            }
        }

        private int sampleNum;
        /// <summary>
        /// 取的总周期数
        /// </summary>
        public int SampleNum
        {
            get
            {
                // An unset or non-positive sample count reads as 1000 bars.
                if (sampleNum <= 0)
                {
                    return 1000;
                }
                return sampleNum;
            }
            set
            {
                sampleNum = value;
                RaisePropertyChanged("SampleNum");
            }
        }

        private int sinceTime;
        /// <summary>
        /// 时间长度
        /// </summary>
        public int SinceTime
        {
            get
            {
                // A non-positive span reads as 1. Together with the sinceTimeType default of Day,
                // an untouched object describes a span of one Day.
                if (sinceTime <= 0)
                {
                    return 1;
                }
                return sinceTime;
            }
            set
            {
                sinceTime = value;
                RaisePropertyChanged("SinceTime");
            }
        }

        private TimeBigType sinceTimeType = TimeBigType.Day;
        /// <summary>
        /// 时间长度类型
        /// </summary>
        public TimeBigType SinceTimeType
        {
            get { return sinceTimeType; }
            set
            {
                sinceTimeType = value;
                RaisePropertyChanged("SinceTimeType");
            }
        }

        /// <summary>
        /// Both dates default to the date on which the object is constructed. DateTime.Today has a
        /// midnight time part.
        /// </summary>
        private DateTime startDate = DateTime.Today;
        /// <summary>
        /// 取历史数据的起始日期
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                RaisePropertyChanged("StartDate");
            }
        }

        private DateTime endDate = DateTime.Today;
        /// <summary>
        /// 取历史数据的结束日期
        /// </summary>
        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        private bool enableEndDate;
        /// <summary>
        /// 是否启用终止日期
        /// </summary>
        public bool EnableEndDate
        {
            get { return enableEndDate; }
            set
            {
                enableEndDate = value;
                RaisePropertyChanged("EnableEndDate");
            }
        }

        private RangeType rangeType;
        /// <summary>
        /// 设置取数方式
        /// </summary>
        public RangeType RangeType
        {
            get { return rangeType; }
            set
            {
                rangeType = value;
                RaisePropertyChanged("RangeType");
            }
        }

        private SerializableDictionary<string, SecondType> secondTypes;
        /// <summary>
        /// 秒周期类型
        /// </summary>
        public SerializableDictionary<string, SecondType> SecondTypes
        {
            get 
            {
                // Built on first read, so a new or deserialized object has the options even if
                // none were stored. Assigning null through the setter makes the next read rebuild
                // the two default entries.
                if (secondTypes == null)
                {
                    secondTypes = new SerializableDictionary<string,SecondType>() 
                    {
                        {"1 Tick",SecondType.T1},
                        {"10 秒",SecondType.S10}
                    };
                }
                return secondTypes; 
            }
            set 
            {
                secondTypes = value;
                RaisePropertyChanged("SecondTypes");
            }
        }

        private SerializableDictionary<string, MinuteType> minuteTypes;
        /// <summary>
        /// 分周期类型
        /// </summary>
        public SerializableDictionary<string, MinuteType> MinuteTypes
        {
            get 
            {
                if (minuteTypes == null)
                {
                    // Same lazy default as SecondTypes, with six labelled minute periods from 1 to
                    // 240.
                    minuteTypes = new SerializableDictionary<string, MinuteType>() 
                    { 
                        {"1 分钟",MinuteType.M1},
                        {"5 分钟",MinuteType.M5},
                        {"15 分钟",MinuteType.M15},
                        {"30 分钟",MinuteType.M30},
                        {"60 分钟",MinuteType.M60},
                        {"240 分钟",MinuteType.M240}
                    };
                }
                return minuteTypes;
            }
            set 
            {
                minuteTypes = value;
                RaisePropertyChanged("MinuteTypes");
            }
        }

        private SerializableDictionary<string, TimeBigType> sinceTimeTypes;
        /// <summary>
        /// 时间长度类型
        /// </summary>
        public SerializableDictionary<string, TimeBigType> SinceTimeTypes
        {
            get 
            {
                if (sinceTimeTypes == null)
                {
                    // Supplies the labelled choices for SinceTimeType, which pairs with the
                    // SinceTime count.
                    sinceTimeTypes = new SerializableDictionary<string, TimeBigType>() 
                    {
                        {"天以来",TimeBigType.Day},
                        {"周以来",TimeBigType.Week},
                        {"月以来",TimeBigType.Month},
                        {"年以来",TimeBigType.Year}
                    };
                }
                return sinceTimeTypes;
            }
            set 
            {
                sinceTimeTypes = value;
                RaisePropertyChanged("SinceTimeTypes");
            }
        }

        public CommoditySettingsEntity()
        {
            // Sets Day and 1 directly on the fields, so no notifications are raised. The three
            // selected sub-types start at their enum's zero value.
            timeBigType = TimeBigType.Day;
            timeTypeValue = 1;
        }

        public object Clone()
        {
            // MemberwiseClone also copies the three dictionary references. The rebuilt tables
            // below replace them, so edits to the clone's options do not reach the original.
            // Reading SecondTypes and the other tables on the source also creates their defaults
            // there if they were still null.
            CommoditySettingsEntity uNew = MemberwiseClone() as CommoditySettingsEntity;
            uNew.SecondTypes = new SerializableDictionary<string, SecondType>();
            // Copying entry by entry carries over any entries the source added or replaced, not
            // just the defaults. Duplicate keys cannot arise because the keys come from a
            // dictionary.
            foreach (var item in SecondTypes)
            {
                uNew.SecondTypes.Add(item.Key, item.Value);
            }
            uNew.MinuteTypes = new SerializableDictionary<string, MinuteType>();
            foreach (var item in MinuteTypes)
            {
                uNew.MinuteTypes.Add(item.Key, item.Value);
            }
            uNew.SinceTimeTypes = new SerializableDictionary<string, TimeBigType>();
            foreach (var item in SinceTimeTypes)
            {
                uNew.SinceTimeTypes.Add(item.Key, item.Value);
            }
            return uNew;
        }

        
    }
}
