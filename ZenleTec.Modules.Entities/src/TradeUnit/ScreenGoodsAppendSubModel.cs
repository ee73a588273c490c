/*
 * Holds settings that are edited through data binding and saved with XmlSerializer, split across
 * three models. ScreenGoodsAppendSubModel keeps the appended-goods choices: a set of goods keys, a
 * set of per-period flags, and a DataRangeSetting that GetEnableTerms reads when the custom period
 * is enabled. DataRangeSetting holds a DataRange entity whose RangeValue and RangeUnit change
 * meaning with RangeType, plus separate sample fields for the UI. SampleSettingFromDataRange
 * copies the entity into the sample fields, SampleSettingToDataRange writes them back, and
 * GetShowValue turns them into a DataRangeShowValue of text and millisecond times.
 * EnableBatchSettingModel is a set of flags for batch editing; SelectNotTrade reports whether any
 * of thirteen of them is set.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;

using DevExpress.Mvvm;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    ///  附加交易订阅代码
    /// </summary>
    public class ScreenGoodsAppendSubModel : BindableBase
    {
        /// <summary>
        /// Sets the defaults that a new model and XmlSerializer (which calls this parameterless
        /// constructor before filling in saved values) both start from. Every list and the range
        /// setting are created here, so DesignGoodsStr and GetEnableTerms can read them without
        /// null checks.
        /// </summary>
        public ScreenGoodsAppendSubModel()
        {
            AppendSubType = EScreenGoodsAppendSubType.MainGoods;
            DesignGoods = new List<GoodsKey>();
            DesignPlateGoods = new List<GoodsKey>();

            AddType = EAddType.Add;
            DataRangeSettingModel = new DataRangeSetting();
            // Defaults to true. When it is false, the base goods produced by the formula are kept
            // even if they equal the goods' own symbol.
            IgnoreSameMain = true;
        }

        [XmlAttribute]
        public EScreenGoodsAppendSubType AppendSubType
        {
            get { return GetProperty(() => AppendSubType); }
            set { SetProperty(() => AppendSubType, value); }
        }

        //现在几个附加商品构成的方式都用公式得到的交易品种作为基础商品，但是这个交易品种可能与原来商品自身一致，
        //以前是要剔除掉的，但是目前这样一些算法上可能会使用这个品种，现在加此开关，如果是算法的模型不剔出
        [XmlAttribute]
        public bool IgnoreSameMain
        {
            get { return GetProperty(() => IgnoreSameMain); }
            set { SetProperty(() => IgnoreSameMain, value); }
        }
        /// <summary>
        /// Serialized as a DesignGoods element that holds one goodsItem element per key. The
        /// property store raises change notification only when the whole list is replaced, not when
        /// items are added to or removed from the existing list.
        /// </summary>
        [XmlArray("DesignGoods")]
        [XmlArrayItem("goodsItem")]
        public List<GoodsKey> DesignGoods
        {
            get { return GetProperty(() => DesignGoods); }
            set
            {
                SetProperty(() => DesignGoods, value);
                // DesignGoodsStr has no stored value and is computed from this list, so it needs
                // its own notification whenever the list is replaced.
                RaisePropertyChanged(() => DesignGoodsStr);
            }
        }
        [XmlIgnore]
        public string DesignGoodsStr
        {
            get
            {
                // Builds a ';'-joined text from the Goods of at most the first 30 keys and adds
                // "..." when more exist. With 31 keys the result is the first 30 names followed by
                // "..."; with an empty list it is an empty string.
                if (DesignGoods.Count > 30)
                {
                    return string.Join(";", DesignGoods.GetRange(0, 30).Select(c => c.Goods)) + "...";
                }
                else
                {
                    return string.Join(";", DesignGoods.Select(c => c.Goods));
                }
            }
        }

        [XmlAttribute]
        public string DesignPlate
        {
            get { return GetProperty(() => DesignPlate); }
            set { SetProperty(() => DesignPlate, value); }
        }
        /// <summary>
        /// Serialized with G as each item's element name. This is a plain auto-property, so
        /// replacing the list raises no change notification, unlike DesignGoods.
        /// </summary>
        [XmlArray("DesignPlateGoods")]
        [XmlArrayItem("G")]
        public List<GoodsKey> DesignPlateGoods { get; set; }

        [XmlAttribute]
        public EAddType AddType
        {
            get { return GetProperty(() => AddType); }
            set { SetProperty(() => AddType, value); }
        }

        //用于记录用户选择的时间范围
        [XmlIgnore]
        public List<DataRange> SelectTerms { get; set; }
        /// <summary>
        /// Each EnableTerm flag is read only by GetEnableTerms, which adds one fixed period for
        /// each flag that is set.
        /// </summary>
        [XmlAttribute]
        public bool EnableTermM1
        {
            get { return GetProperty(() => EnableTermM1); }
            set { SetProperty(() => EnableTermM1, value); }
        }
        [XmlAttribute]
        public bool EnableTermM5
        {
            get { return GetProperty(() => EnableTermM5); }
            set { SetProperty(() => EnableTermM5, value); }
        }
        [XmlAttribute]
        public bool EnableTermM15
        {
            get { return GetProperty(() => EnableTermM15); }
            set { SetProperty(() => EnableTermM15, value); }
        }
        [XmlAttribute]
        public bool EnableTermM30
        {
            get { return GetProperty(() => EnableTermM30); }
            set { SetProperty(() => EnableTermM30, value); }
        }
        [XmlAttribute]
        public bool EnableTermH1
        {
            get { return GetProperty(() => EnableTermH1); }
            set { SetProperty(() => EnableTermH1, value); }
        }
        [XmlAttribute]
        public bool EnableTermH4
        {
            get { return GetProperty(() => EnableTermH4); }
            set { SetProperty(() => EnableTermH4, value); }
        }
        [XmlAttribute]
        public bool EnableTermD1
        {
            get { return GetProperty(() => EnableTermD1); }
            set { SetProperty(() => EnableTermD1, value); }
        }
        [XmlAttribute]
        public bool EnableTermW1
        {
            get { return GetProperty(() => EnableTermW1); }
            set { SetProperty(() => EnableTermW1, value); }
        }
        [XmlAttribute]
        public bool EnableTerm1M
        {
            get { return GetProperty(() => EnableTerm1M); }
            set { SetProperty(() => EnableTerm1M, value); }
        }
        [XmlAttribute]
        public bool EnableCustomTerm
        {
            get { return GetProperty(() => EnableCustomTerm); }
            set { SetProperty(() => EnableCustomTerm, value); }
        }
        /// <summary>
        /// Written as a child element, so the range entity and the persisted sample fields are
        /// saved with the model. The constructor always creates one, and GetEnableTerms relies on
        /// it when EnableCustomTerm is set.
        /// </summary>
        [XmlElement]
        public DataRangeSetting DataRangeSettingModel { get; set; }

        /// <summary>
        /// Adds periods in a fixed order: minutes 1, 5, 15 and 30, then hours 1 and 4, then day,
        /// week, month, and the custom range last. With M5, D1 and custom set, the result holds
        /// three entries in that order. With no flag set it returns an empty list.
        /// </summary>
        public List<DataRange> GetEnableTerms()
        {
            var termss = new List<DataRange>();
            if (EnableTermM1)
            {
                termss.Add(new DataRange { Term = ETerm.Minitus, NValue = 1 });
            }
            if (EnableTermM5)
            {
                termss.Add(new DataRange { Term = ETerm.Minitus, NValue = 5 });
            }
            if (EnableTermM15)
            {
                termss.Add(new DataRange { Term = ETerm.Minitus, NValue = 15 });
            }
            if (EnableTermM30)
            {
                termss.Add(new DataRange { Term = ETerm.Minitus, NValue = 30 });
            }
            if (EnableTermH1)
            {
                termss.Add(new DataRange { Term = ETerm.Hour, NValue = 1 });
            }
            if (EnableTermH4)
            {
                termss.Add(new DataRange { Term = ETerm.Hour, NValue = 4 });
            }
            if (EnableTermD1)
            {
                termss.Add(new DataRange { Term = ETerm.Day, NValue = 1 });
            }
            if (EnableTermW1)
            {
                termss.Add(new DataRange { Term = ETerm.Week, NValue = 1 });
            }
            if (EnableTerm1M)
            {
                termss.Add(new DataRange { Term = ETerm.Month, NValue = 1 });
            }
            if (EnableCustomTerm)
            {
                //自定义范围设置时间选择的提交处理
                DataRangeSettingModel.DataRange.CheckResetNValue();
                // Adds a new DataRange built from the setting's range, not the setting's instance
                // itself. The returned list therefore holds a separate object from the one the UI
                // keeps editing.
                termss.Add(new DataRange(DataRangeSettingModel.DataRange));
            }
            return termss;
        }
    }

    /// <summary>
    /// 数据范围实体类
    /// </summary>
    public class DataRangeSetting : BindableBase
    {
        /// <summary>
        /// Fills in the sample fields with defaults: 1000 for the sample count, 1 day for the
        /// cycle, and today's midnight for both dates. It does not call SampleSettingFromDataRange,
        /// so these fields do not yet reflect the new DataRange.
        /// </summary>
        public DataRangeSetting()
        {
            DataRange = new DataRange();
            SampleValue = 1000;
            SampleRangeUnit = ERangeUnit.Day;
            SampleUnitValue = 1;
            SampleStartDate = System.DateTime.Now.Date;
            SampleEndDate = System.DateTime.Now.Date;
            
            FinishedStart = 0;
            FinishedEnd = 0;
        }

        /// <summary>
        /// Builds the copy's DataRange from the source's range and then rebuilds the sample fields
        /// from it, instead of copying the source's sample fields one by one.
        /// </summary>
        public DataRangeSetting(DataRangeSetting src)
        {
            DataRange = new DataRange(src.DataRange);

            SampleValue = 1000;
            SampleRangeUnit = ERangeUnit.Day;
            SampleUnitValue = 1;
            SampleStartDate = System.DateTime.Now.Date;
            SampleEndDate = System.DateTime.Now.Date;
            // Overwrites only the fields that the range type selects, and the rest keep the
            // defaults above. For example, copying a SAMPLESIZE source leaves SampleUnitValue at 1
            // whatever the source showed. EnableSampleEndDate is set only in the begin/end case
            // and otherwise stays false.
            SampleSettingFromDataRange();

            FinishedStart = src.FinishedStart;
            FinishedEnd = src.FinishedEnd;
        }

        /// <summary>
        /// SampleStartDate and SampleEndDate are not serialized, so after loading they hold the
        /// constructor's date. They reflect the saved range only once SampleSettingFromDataRange
        /// has run on this DataRange.
        /// </summary>
        [XmlElement]
        public DataRange DataRange { get; set; }

        /// <summary>
        /// 编辑周期数据的开始时间，方便界面直接绑定timercontrol
        /// </summary>
        [XmlAttribute]
        public long FinishedStart { get; set; }
        /// <summary>
        /// 编辑周期数据的结束时间，方便界面直接绑定timercontrol
        /// </summary>
        [XmlAttribute]
        public long FinishedEnd { get; set; }

        /// <summary>
        /// 重置结束日期
        /// </summary>
        public void ChangeEndDate(DateTime dt)
        {
            // The new end date reaches DataRange.RangeUnit only for a begin/end range with
            // EnableSampleEndDate already true; otherwise only the UI field changes. An end at or
            // before the start is replaced by the reset rule in SampleSettingToDataRange.
            SampleEndDate = dt;
            SampleSettingToDataRange(true);
        }

        /// <summary>
        /// 重置开始和结束时间
        /// </summary>
        public void ChangeStartAndEndDate(DateTime dtStart, DateTime dtEnd)
        {
            SampleStartDate = dtStart;
            SampleEndDate = dtEnd;
            // Turns the end date on so that both dates are written, instead of RangeUnit being
            // stored as 0.
            EnableSampleEndDate = true;
            SampleSettingToDataRange(true);
        }

        /// <summary>
        /// 从实体数据到样本界面
        /// </summary>
        public void SampleSettingFromDataRange()
        {
            // Reads the entity into the UI fields. RangeValue is the count for SAMPLESIZE, the
            // cycle length for SPECIALCYCLE, and the start time otherwise.
            switch (DataRange.RangeType)
            {
                case NativeDataRangeType.SAMPLESIZE:
                    {
                        SampleValue = DataRange.RangeValue;
                    }
                    break;
                case NativeDataRangeType.SPECIALCYCLE:
                    {
                        SampleUnitValue = DataRange.RangeValue;
                        // For SPECIALCYCLE, RangeUnit holds the numeric value of an ERangeUnit,
                        // which is the reverse of the cast in SampleSettingToDataRange.
                        SampleRangeUnit = (ERangeUnit)DataRange.RangeUnit;
                    }
                    break;
                default:// NativeDataRangeType.BEGINEND
                    {
                        SampleStartDate = CyvaNix.Common.NormalCommon.Timett_With_Mill_Data(DataRange.RangeValue);
                        // A RangeUnit of 0 means the range has no fixed end. The end is then shown
                        // as the current time with the end date turned off, which matches the 0
                        // that SampleSettingToDataRange writes when the end is disabled.
                        if (DataRange.RangeUnit == 0)
                        {
                            SampleEndDate = System.DateTime.Now;
                            EnableSampleEndDate = false;
                        }
                        else
                        {
                            SampleEndDate = CyvaNix.Common.NormalCommon.Timett_With_Mill_Data(DataRange.RangeUnit);
                            EnableSampleEndDate = true;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 样本数据到实体模型
        /// </summary>
        /// <param name="bResetEndDate">是否可以重设结束时间，如果开始时间大于结束时间，就把结束时间设置为开始时间+2天</param>
        public void SampleSettingToDataRange(bool bResetEndDate = true)
        {
            // Writes the UI fields into the entity. Each case sets only its own fields, so for
            // SAMPLESIZE, RangeUnit keeps whatever value it had before.
            switch (DataRange.RangeType)
            {
                case NativeDataRangeType.SAMPLESIZE:
                    {
                        DataRange.RangeValue = SampleValue;
                    }
                    break;

                case NativeDataRangeType.SPECIALCYCLE:
                    {
                        DataRange.RangeValue = SampleUnitValue;
                        DataRange.RangeUnit = (long)SampleRangeUnit;
                    }
                    break;
                default:
                    {
                        //开始时间不能大于当前时间
                        if (SampleStartDate > System.DateTime.Now)
                        {
                            // Clamps a future start to the current time, changing SampleStartDate
                            // itself so that the UI shows the clamped value.
                            SampleStartDate = System.DateTime.Now;
                        }
                        DataRange.RangeValue = CyvaNix.Common.NormalCommon.DateTimeToTimett(SampleStartDate);
                        if (EnableSampleEndDate)
                        {
                            var dtend = SampleEndDate;
                            // Example: with a start of 10:30 on day 5 and an end of 09:00 on day
                            // 5, the end becomes midnight of day 7 minus 10 ms, which is
                            // 23:59:59.990 on day 6. The new end is written back to SampleEndDate.
                            // When bResetEndDate is false, the earlier end is stored as given.
                            if (bResetEndDate && dtend <= SampleStartDate)
                            {
                                //提供的结束时间与开始时间不正确
                                dtend = SampleStartDate.Date.AddDays(2).AddMilliseconds(-10);
                                SampleEndDate = dtend;
                            }
                            DataRange.RangeUnit = CyvaNix.Common.NormalCommon.DateTimeToTimett(dtend);
                        }
                        else
                        {
                            // 0 marks an open end, and SampleSettingFromDataRange reads it back as
                            // "end date disabled".
                            DataRange.RangeUnit = 0;
                        }
                    }
                    break;

            }
        }
        /// <summary>
        /// 客户端获取数据范围参数
        /// </summary>
        public DataRangeShowValue GetShowValue(bool secDesc = false, int barcount = 0)
        {
            // barcount is passed through unchanged, except in the SAMPLESIZE case, which replaces
            // it. The result is computed from the sample fields, not from DataRange, so the two
            // should be in step before this is called.
            var result = new DataRangeShowValue
            {
                BarCount = barcount
            };
            if (RangeType == NativeDataRangeType.BEGINEND)
            {
                result.StartDate = getTimeDesc(SampleStartDate, secDesc);
                // When the end date is disabled, the current time is used, which matches how an
                // open end is shown in SampleSettingFromDataRange.
                result.EndDate = getTimeDesc(EnableSampleEndDate ? SampleEndDate : System.DateTime.Now, secDesc);

                result.BeginTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(SampleStartDate);
                result.EndTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(EnableSampleEndDate ? SampleEndDate : System.DateTime.Now);
            }
            else if (RangeType == NativeDataRangeType.SAMPLESIZE)
            {
                // For SAMPLESIZE, StartDate stays null, so StrDateRange on the result is empty and
                // only BarCount carries the range.
                result.BarCount = (int)SampleValue;
            }
            else
            {
                // Any type other than BEGINEND and SAMPLESIZE is treated as a cycle that counts
                // back from now. Both ends are relative to the same nowDate, so the span is exact.
                var nowDate = System.DateTime.Now;
                var staticDate = nowDate;
                var rangeValue = (int)SampleUnitValue;
                switch (SampleRangeUnit)
                {
                    case ERangeUnit.Day:
                        staticDate = nowDate.AddDays(-rangeValue);
                        break;
                    case ERangeUnit.Week:
                        // A week is counted as 7 days. For example, a SampleUnitValue of 2 gives a
                        // start 14 days before now.
                        staticDate = nowDate.AddDays(-rangeValue * 7);
                        break;
                    case ERangeUnit.Month:
                        staticDate = nowDate.AddMonths(-rangeValue);
                        break;
                    case ERangeUnit.Year:
                        staticDate = nowDate.AddYears(-rangeValue);
                        break;
                    // An unrecognised unit gives a start equal to now, which is an empty span.
                    default:
                        staticDate = nowDate;
                        break;
                }
                result.StartDate = getTimeDesc(staticDate, secDesc);
                result.EndDate = getTimeDesc(nowDate, secDesc);

                result.BeginTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(staticDate);
                result.EndTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(nowDate);
            }
            return result;
        }

        /// <summary>
        /// secDesc chooses between second-precision text and date-only text.
        /// </summary>
        private string getTimeDesc(DateTime time, bool secDesc)
        {
            if (!secDesc)
            {
                return CyvaNix.Common.NormalCommon.DateTimeToDateFormatString(time, true);
            }
            else
            {
                return CyvaNix.Common.NormalCommon.DateTimeToSecFormatString(time);
            }
        }

        #region 实体

        /// <summary>
        /// Proxies the entity's type. Setting it does not rebuild the sample fields, so callers
        /// that need them must call SampleSettingFromDataRange or SampleSettingToDataRange
        /// themselves.
        /// </summary>
        [XmlIgnore]
        public NativeDataRangeType RangeType
        {
            get { return DataRange.RangeType; }
            set
            {
                DataRange.RangeType = value;
                RaiseRangeTypeChanged();
            }
        }
        [XmlIgnore]
        public bool IsRangeDate
        {
            get { return RangeType == NativeDataRangeType.BEGINEND; }
            set
            {
                // Maps true to BEGINEND and false to SAMPLESIZE, so SPECIALCYCLE cannot be chosen
                // through this property. A SPECIALCYCLE range reads as false.
                RangeType = value ? NativeDataRangeType.BEGINEND : NativeDataRangeType.SAMPLESIZE;
            }
        }

        [XmlIgnore]
        public bool IsEndDate
        {
            // Gets its notifications from the RangeType setter and the EnableSampleEndDate setter,
            // the two inputs of this expression.
            get { return IsRangeDate && EnableSampleEndDate; }
        }

        /// <summary>
        /// Public so that callers who change DataRange directly, for example by replacing it, can
        /// refresh the bound RangeType and IsEndDate.
        /// </summary>
        public void RaiseRangeTypeChanged()
        {
            RaisePropertyChanged(() => RangeType);
            RaisePropertyChanged(() => IsEndDate);
        }
        #endregion

        #region 界面

        /// <summary>
        /// 值数量
        /// </summary>
        [XmlAttribute]
        public long SampleValue
        {
            // The sample count, used by SAMPLESIZE ranges and returned as BarCount by
            // GetShowValue.
            get { return GetProperty(() => SampleValue); }
            set { SetProperty(() => SampleValue, value); }
        }
        /// <summary>
        /// 指定范围单位
        /// </summary>
        [XmlAttribute]
        public ERangeUnit SampleRangeUnit
        {
            get { return GetProperty(() => SampleRangeUnit); }
            set { SetProperty(() => SampleRangeUnit, value); }
        }
        /// <summary>
        /// 指定范围时长
        /// </summary>
        [XmlAttribute]
        public long SampleUnitValue
        {
            // The number of SampleRangeUnit units counted back from now for a SPECIALCYCLE range.
            get { return GetProperty(() => SampleUnitValue); }
            set { SetProperty(() => SampleUnitValue, value); }
        }
        /// <summary>
        /// 开始日期
        /// </summary>
        [XmlIgnore]
        public DateTime SampleStartDate
        {
            // Not serialized; this value is stored as the start time in DataRange.RangeValue.
            get { return GetProperty(() => SampleStartDate); }
            set { SetProperty(() => SampleStartDate, value); }
        }
        /// <summary>
        /// 结束日期
        /// </summary>
        [XmlIgnore]
        public DateTime SampleEndDate
        {
            // Not serialized; this value is stored as DataRange.RangeUnit when the end date is
            // enabled.
            get { return GetProperty(() => SampleEndDate); }
            set { SetProperty(() => SampleEndDate, value); }
        }
        /// <summary>
        /// 是否激活结束日期
        /// </summary>
        [XmlAttribute]
        public bool EnableSampleEndDate
        {
            get { return GetProperty(() => EnableSampleEndDate); }
            set
            {
                // IsEndDate depends on this flag, so bindings to it are told of the change here.
                SetProperty(() => EnableSampleEndDate, value);
                RaisePropertyChanged(() => IsEndDate);
            }
        }
        #endregion
    }

    /// <summary>
    /// Plain result type without change notification, filled by DataRangeSetting.GetShowValue.
    /// BarCount, BeginTime and EndTime start at 0, and the two text fields start as null.
    /// </summary>
    public class DataRangeShowValue
    {
        public DataRangeShowValue()
        {
            BarCount = 0;
            BeginTime = 0;
            EndTime = 0;
        }
        /// <summary>
        /// 计算数量
        /// </summary>
        public int BarCount { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string StartDate { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }
        /// <summary>
        /// 计算开始时间点
        /// </summary>
        public long BeginTime { get; set; }
        /// <summary>
        /// 计算结束时间点
        /// </summary>
        public long EndTime { get; set; }

        #region 界面描述
        /// <summary>
        /// 数据描述
        /// </summary>
        public string StrDateRange
        {
            get
            {
                // Text is shown only for time-based results. With BarCount 0 and both dates set it
                // returns "start-end". Any positive BarCount, including one passed to GetShowValue
                // for a begin/end range, gives an empty string.
                if (BarCount <= 0 && !string.IsNullOrEmpty(StartDate))
                {
                    return string.Format("{0}-{1}", StartDate, EndDate);
                }
                return string.Empty;
            }
        }
        #endregion
    }
    /// <summary>
    /// 启用批量设置的项目
    /// </summary>
    public class EnableBatchSettingModel : BindableBase
    {
        /// <summary>
        /// Every flag starts false, because the property store returns the default value for
        /// properties that have never been set.
        /// </summary>
        public EnableBatchSettingModel()
        {
        }

        /// <summary>
        /// 滑点是否使用百分比
        /// </summary>
        public bool EnablePercent
        {
            get { return GetProperty(() => EnablePercent); }
            set { SetProperty(() => EnablePercent, value); }
        }

        /// <summary>
        /// 手续费用
        /// </summary>
        public bool EnableService
        {
            get { return GetProperty(() => EnableService); }
            set { SetProperty(() => EnableService, value); }
        }

        /// <summary>
        /// 滑点
        /// </summary>
        public bool EnableSlipPoint
        {
            get { return GetProperty(() => EnableSlipPoint); }
            set { SetProperty(() => EnableSlipPoint, value); }
        }

        /// <summary>
        /// 跳价
        /// </summary>
        public bool EnableMapping
        {
            get { return GetProperty(() => EnableMapping); }
            set { SetProperty(() => EnableMapping, value); }
        }

        /// <summary>
        /// 委托价范围
        /// </summary>
        public bool EnableDelegate
        {
            get { return GetProperty(() => EnableDelegate); }
            set { SetProperty(() => EnableDelegate, value); }
        }

        /// <summary>
        /// 目标价范围
        /// </summary>
        public bool EnableAim
        {
            get { return GetProperty(() => EnableAim); }
            set { SetProperty(() => EnableAim, value); }
        }

        /// <summary>
        /// 忽略自动交易
        /// </summary>
        public bool EnableIgnore
        {
            get { return GetProperty(() => EnableIgnore); }
            set { SetProperty(() => EnableIgnore, value); }
        }

        /// <summary>
        /// 交易提示窗口
        /// </summary>
        public bool EnableConfirm
        {
            get { return GetProperty(() => EnableConfirm); }
            set { SetProperty(() => EnableConfirm, value); }
        }

        /// <summary>
        /// 弹框公式
        /// </summary>
        public bool EnableStrategyShowDialog
        {
            get { return GetProperty(() => EnableStrategyShowDialog); }
            set { SetProperty(() => EnableStrategyShowDialog, value); }
        }
        /// <summary>
        /// 算法交易
        /// </summary>
        public bool EnableAlgo
        {
            get { return GetProperty(() => EnableAlgo); }
            set { SetProperty(() => EnableAlgo, value); }
        }
        /// <summary>
        /// 周期
        /// </summary>
        public bool EnableTerm
        {
            get { return GetProperty(() => EnableTerm); }
            set { SetProperty(() => EnableTerm, value); }
        }
        /// <summary>
        /// 范围
        /// </summary>
        public bool EnableRange
        {
            get { return GetProperty(() => EnableRange); }
            set { SetProperty(() => EnableRange, value); }
        }
        /// <summary>
        /// 数据补充
        /// </summary>
        public bool EnableKChartData
        {
            get { return GetProperty(() => EnableKChartData); }
            set { SetProperty(() => EnableKChartData, value); }
        }
        /// <summary>
        /// K线参数调整
        /// </summary>
        public bool EnableCCSetting
        {
            get { return GetProperty(() => EnableCCSetting); }
            set { SetProperty(() => EnableCCSetting, value); }
        }
        /// <summary>
        /// K线截取方式
        /// </summary>
        public bool EnableKCutSetting
        {
            get { return GetProperty(() => EnableKCutSetting); }
            set { SetProperty(() => EnableKCutSetting, value); }
        }
        /// <summary>
        /// 复权方式
        /// </summary>
        public bool EnableFormerRights
        {
            get { return GetProperty(() => EnableFormerRights); }
            set { SetProperty(() => EnableFormerRights, value); }
        }
        /// <summary>
        /// 策略执行方式
        /// </summary>
        public bool EnableTacticTrade
        {
            get { return GetProperty(() => EnableTacticTrade); }
            set { SetProperty(() => EnableTacticTrade, value); }
        }
        /// <summary>
        /// 初始资金
        /// </summary>
        public bool EnableInitCapital
        {
            get { return GetProperty(() => EnableInitCapital); }
            set { SetProperty(() => EnableInitCapital, value); }
        }
        /// <summary>
        /// 入市手数
        /// </summary>
        public bool EnableEntryLots
        {
            get { return GetProperty(() => EnableEntryLots); }
            set { SetProperty(() => EnableEntryLots, value); }
        }
        /// <summary>
        /// 最大加仓
        /// </summary>
        public bool EnablePyramidNum
        {
            get { return GetProperty(() => EnablePyramidNum); }
            set { SetProperty(() => EnablePyramidNum, value); }
        }
        /// <summary>
        /// 最大持仓手数
        /// </summary>
        public bool EnableMaxContract
        {
            get { return GetProperty(() => EnableMaxContract); }
            set { SetProperty(() => EnableMaxContract, value); }
        }
        /// <summary>
        /// 交易风格
        /// </summary>
        public bool EnableStyle
        {
            get { return GetProperty(() => EnableStyle); }
            set { SetProperty(() => EnableStyle, value); }
        }
        /// <summary>
        /// 只批量赋权了交易性能，其他权限需要单独处理
        /// 如果是true说明是交易性能批量
        /// </summary>
        public bool OnlyTrade { get; set; }
        /// <summary>
        /// True when any of thirteen flags is set: percent, service, slip point, mapping, delegate,
        /// aim, term, range, K-chart data, CC setting, K cut, former rights and style. The other
        /// nine flags, such as EnableAlgo and EnableInitCapital, do not count. Because this value
        /// is computed and has no notification of its own, bindings are not refreshed when a flag
        /// changes.
        /// </summary>
        public bool SelectNotTrade
        {
            get
            {
                return EnablePercent || EnableService || EnableSlipPoint || EnableMapping || EnableDelegate
                    || EnableAim || EnableTerm|| EnableRange || EnableKChartData || EnableCCSetting 
                    || EnableKCutSetting || EnableFormerRights || EnableStyle;
            }
        }
        /// <summary>
        /// Returns a fixed display text that does not depend on any flag.
        /// </summary>
        public string CanSetTradeDesc
        {
            get
            {
                return "算法交易、忽略自动、下单确认、信号监控、初始资金、公式弹框";
            }
        }
    }
}
