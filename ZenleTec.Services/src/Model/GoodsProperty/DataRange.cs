/*
 * Describes one chart data request: which instrument it is for, how much history to take, and the
 * bar period as a base ETerm unit times NValue. ConvertToETerm splits a native period into Term
 * and NValue, while RangeTerm multiplies them back when ConverToNative builds a NativeDataRange.
 * ConverToNative also turns the range fields and a KChartGoodsDataSetting into native flag bits.
 * CheckChange, CopyFrom and EqualTerm work on groups of fields chosen by EDataRangeCopyFlag bits:
 * the goods key, the term group and the range group. Only Term and NValue raise PropertyChanged;
 * the other setters do not.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using CyvaNix.Common;
using System.ComponentModel;
using ZenleTec.Services.GoodsProperty;
using torsafen;
using BriviVik.Modules.Entities;
namespace ZenleTec.Services.Model.GoodsProperty
{
    public class DataRange : INotifyPropertyChanged
    {
        /// <summary>
        /// Returned by CheckResetNValue: bNValueChanged reports that NValue was corrected, and
        /// bEnableChangeNValue reports whether the current Term allows a period count other than 1.
        /// </summary>
        public class CheckResetNValueResult
        {
            public CheckResetNValueResult()
            {
                this.bEnableChangeNValue = true;
                this.bNValueChanged = false;
            }
            public bool bEnableChangeNValue { get; set; }
            public bool bNValueChanged { get; set; }
        }
        #region 构造函数
        /// <summary>
        /// Defaults to a sample-size range of 1000 items with a one-minute period from the standard
        /// period list.
        /// </summary>
        public DataRange()
        {
            GoodsKey = new GoodsKey();
            RangeType = NativeDataRangeType.SAMPLESIZE;
            RangeValue = 1000;
            RangeUnit = 0;

            Term = ETerm.Minitus;
            NValue = 1;
            EnableNValue = false;

        }
        /// <summary>
        /// Makes a new GoodsKey rather than sharing the source's instance, so later edits to either
        /// key do not affect the other.
        /// </summary>
        public DataRange(DataRange src)
        {
            GoodsKey = new GoodsKey(src.GoodsKey);
            

            RangeType = src.RangeType;
            RangeValue = src.RangeValue;
            RangeUnit = src.RangeUnit;

            Term = src.Term;
            NValue = src.NValue;
            EnableNValue = src.EnableNValue;
        }

        /// <summary>
        /// Copies every setting from src but binds the copy to a separate copy of the given goods.
        /// </summary>
        public DataRange(DataRange src,GoodsKey goods)
        {
            GoodsKey = new GoodsKey(goods);

            RangeType = src.RangeType;
            RangeValue = src.RangeValue;
            RangeUnit = src.RangeUnit;

            Term = src.Term;
            NValue = src.NValue;
            EnableNValue = src.EnableNValue;
        }

        /// <summary>
        /// Copies src but replaces the period. EnableNValue is still taken from src, so it is not
        /// recomputed for the new term and value.
        /// </summary>
        public DataRange(DataRange src, ETerm term, int value)
        {
            GoodsKey = new GoodsKey(src.GoodsKey);


            RangeType = src.RangeType;
            RangeValue = src.RangeValue;
            RangeUnit = src.RangeUnit;

            Term = term;
            NValue = value;
            EnableNValue = src.EnableNValue;
        }

        /// <summary>
        /// Term is set through ConvertToETerm, which also sets NValue and EnableNValue as a side
        /// effect, so those two fields are not assigned here.
        /// </summary>
        public DataRange(NativeDataRange src)
        {
            GoodsKey = new GoodsKey(src.CodeID);

            RangeType = src.RangeType;
            RangeValue = src.RangeValue;
            RangeUnit = src.RangeUnit;

            Term = ConvertToETerm(src.Term, src.flag);
        }

        /// <summary>
        /// Unlike the constructor, this updates the existing GoodsKey in place, so GoodsKey must be
        /// non-null, and any other holder of the same GoodsKey instance sees the new code.
        /// </summary>
        public void CopyFrom(NativeDataRange src)
        {
            GoodsKey.Reset(src.CodeID);

            RangeType = src.RangeType;
            RangeValue = src.RangeValue;
            RangeUnit = src.RangeUnit;

            Term = ConvertToETerm(src.Term, src.flag);
        }
        #endregion

        #region priterm

        /// <summary>
        /// Splits a native period into a base unit, returned as the result, and a multiplier
        /// written to NValue. Any term below 1000 is Tick with NValue 1. The default flag asks for
        /// the fixed table of standard periods first. If the flag bit is absent, or the term is not
        /// in the table, EnableNValue becomes true and the term is decomposed arithmetically. For
        /// example, three times ETerm.Minitus with the standard flag misses the table and returns
        /// Minitus with NValue 3.
        /// </summary>
        public ETerm ConvertToETerm(uint term, int flag = (int)torsafen.NativeQuoteFlagType.QUOTEFLAG_IS_ROUTINETERM)
        {
            EnableNValue = false; //flag有的话改变值
            NValue = 1;//缺省值
            if (term < 1000)
                return ETerm.Tick;
            ETerm rtnTerm = ETerm.Tick;
            if ((flag & (int)torsafen.NativeQuoteFlagType.QUOTEFLAG_IS_ROUTINETERM) == (int)torsafen.NativeQuoteFlagType.QUOTEFLAG_IS_ROUTINETERM)
            {
                EnableNValue = false;
            }
            else
            {
                EnableNValue = true;
            }
            // Table lookup for the standard periods. Every case sets a non-Tick term, so a match
            // always returns here.
            if (EnableNValue == false)
            {
                switch (term)
                {
                    case 10 * (uint)ETerm.Seconds:
                        {
                            rtnTerm = ETerm.Seconds;
                            NValue = 10;
                        }
                        break;
                    case (uint)ETerm.Minitus:
                        {
                            rtnTerm = ETerm.Minitus;
                            NValue = 1;
                        }
                        break;
                    case 5 * (uint)ETerm.Minitus:
                        {
                            rtnTerm = ETerm.Minitus;
                            NValue = 5;
                        }
                        break;
                    case 15 * (uint)ETerm.Minitus:
                        {
                            rtnTerm = ETerm.Minitus;
                            NValue = 15;
                        }
                        break;
                    case 30 * (uint)ETerm.Minitus:
                        {
                            rtnTerm = ETerm.Minitus;
                            NValue = 30;
                        }
                        break;
                    case (uint)ETerm.Hour:
                        {
                            rtnTerm = ETerm.Hour;
                            NValue = 1;
                        }
                        break;
                    case 4 * (uint)ETerm.Hour:
                        {
                            rtnTerm = ETerm.Hour;
                            NValue = 4;
                        }
                        break;
                    case (uint)ETerm.Day:
                        {
                            rtnTerm = ETerm.Day;
                            NValue = 1;
                        }
                        break;
                    case (uint)ETerm.Week:
                        {
                            rtnTerm = ETerm.Week;
                            NValue = 1;
                        }
                        break;
                    case (uint)ETerm.Month:
                        {
                            rtnTerm = ETerm.Month;
                            NValue = 1;
                        }
                        break;

                }
                if (rtnTerm != ETerm.Tick)
                    return rtnTerm;
            }
            EnableNValue = true;

            // Anything of one day or longer becomes whole days, and integer division drops any
            // remainder.
            uint minterm = (uint)ETerm.Day;
            if (term >= minterm)
            {
                NValue = (int)(term / minterm);
                return ETerm.Day;
            }


            minterm = (uint)ETerm.Minitus;
            //分钟的倍数出现时
            if (term >= minterm && term % minterm == 0)
            {
                NValue = (int)(term / minterm);
                return ETerm.Minitus;
            }

            // Remaining terms become seconds, again by integer division.
            NValue = (int)(term / (uint)ETerm.Seconds);
            return ETerm.Seconds;
        }
        #endregion

        #region Properties
        /// <summary>
        /// 代码信息
        /// </summary>
        [XmlElement ]
        public GoodsKey GoodsKey { get; set; }

        [XmlAttribute]
        public NativeDataRangeType RangeType { get; set; }

        private ETerm term;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        [XmlAttribute]
        public ETerm Term
        {
            get { return term; }
            set
            {
                term = value;
                OnNotifyPropertyChanged("Term");
            }
        }
        /// <summary>
        /// 描述周期
        /// </summary>
        [XmlIgnore]
        public string TermDesc
        {
            get
            {

                String strTermDesc = String.Empty;

                // The label pairs the current NValue with a unit name. A Term value not listed
                // here gives an empty string.
                switch (Term)
                {
                    case ETerm.Tick:
                        {
                            strTermDesc = "Tick";
                        }
                        break;
                    case ETerm.Seconds:
                        {
                            strTermDesc = string.Format("{0}秒", NValue);
                        }
                        break;
                    case ETerm.Minitus:
                        {
                            strTermDesc = string.Format("{0}分钟", NValue);
                        }
                        break;
                    case ETerm.Hour:
                        {
                            strTermDesc = string.Format("{0}小时", NValue);
                        }
                        break;
                    case ETerm.Day:
                        {
                            strTermDesc = string.Format("{0}日", NValue);
                        }
                        break;
                    case ETerm.Week:
                        {
                            strTermDesc = string.Format("{0}周", NValue);
                        }
                        break;
                    case ETerm.Month:
                        {
                            strTermDesc = string.Format("{0}月", NValue);
                        }
                        break;
                }
                return strTermDesc;
            }
        }
        [XmlIgnore]
        public string TermDescEx
        {
            get
            {
                String strTermDescEx = String.Empty ;

                // Short code form of the same period. For example, Minitus with NValue 5 gives
                // "M5", and Month gives "MON" followed by the count.
                switch (Term)
                {
                    case ETerm.Tick:
                        {
                            strTermDescEx = "Tick";
                        }
                        break;
                    case ETerm.Seconds:
                        {
                            strTermDescEx = string.Format("S{0}", NValue);
                        }
                        break;
                    case ETerm.Minitus:
                        {
                            strTermDescEx = string.Format("M{0}", NValue);
                        }
                        break;
                    case ETerm.Hour:
                        {
                            strTermDescEx = string.Format("H{0}", NValue);
                        }
                        break;
                    case ETerm.Day:
                        {
                            strTermDescEx = string.Format("D{0}", NValue);
                        }
                        break;
                    case ETerm.Week:
                        {
                            strTermDescEx = string.Format("W{0}", NValue);
                        }
                        break;
                    case ETerm.Month:
                        {
                            strTermDescEx = string.Format("MON{0}", NValue);
                        }
                        break;
                }
                return strTermDescEx;
            }
        }
            /// <summary>
        /// 数据描述
        /// </summary>
        [XmlIgnore]
        public string DataRangeDesc
        {
            get
            {
                // Joins the goods code and the period label with a dash, for example "IF888-5分钟"
                // for the default key with a five-minute period.
                return string.Format("{0}-{1}", GoodsKey.Goods, TermDesc);
            }
        }
        /// <summary>
        /// 时间值
        /// </summary>
        [XmlIgnore]
        public string RangeDesc
        {
            get
            { switch (RangeType)
                {
                    case NativeDataRangeType.SAMPLESIZE:
                        return string.Format("样本数{0}", RangeValue);
                    case NativeDataRangeType.SPECIALCYCLE:
                        {
                            if (RangeUnit == (long)ERangeUnit.Day)
                                return string.Format("{0}天", RangeValue);
                            else if (RangeUnit == (long)ERangeUnit.Week)
                                return string.Format("{0}周", RangeValue);
                            else if (RangeUnit == (long)ERangeUnit.Month)
                                return string.Format("{0}月", RangeValue);
                            else if (RangeUnit == (long)ERangeUnit.Year)
                                return string.Format("{0}年", RangeValue);
                            // A RangeUnit outside the four handled units gives no description.
                            return string.Empty;
                        }
                    case NativeDataRangeType.BEGINEND:
                        {
                            // A zero end value is shown as an open range, with only the start
                            // followed by a dash.
                            if ( RangeUnit==0)
                            return string.Format("{0}-",
                                      NormalCommon.TimettToDateFormatString(RangeValue));
                            return string.Format("{0}-{1}",
                                     NormalCommon.TimettToDateFormatString(RangeValue), NormalCommon.TimettToDateFormatString(RangeUnit));
                        }
                    default:
                        return  string.Empty;
                }
            }
        }
        /// <summary>
        /// 周期
        /// </summary>
        private int nvalue;

        [XmlAttribute]
        public int NValue
        {
            get
            {
                return nvalue;
            }
            set
            {
                nvalue = value;
                OnNotifyPropertyChanged("NValue");
            }
        }
        /// <summary>
        /// 检查新周期是否合法，并调整
        /// </summary>
        /// <returns></returns>
        public CheckResetNValueResult CheckResetNValue()
        {

            CheckResetNValueResult rtn = new CheckResetNValueResult();
            // A value below 1 is raised to 1 before the per-term rules run, so the rules below
            // only ever see a value of at least 1. Each correction raises PropertyChanged for
            // NValue.
            if (NValue < 1)
            {
                NValue = 1;
                rtn.bNValueChanged = true;
            }
            switch (Term)
            {
                case ETerm.Tick:
                    {
                        if (NValue != 1)
                        {
                            NValue = 1;
                            rtn.bNValueChanged = true;
                        }
                        rtn.bEnableChangeNValue = false;

                    }
                    break;
                case ETerm.Seconds:
                    {
                        // Caps seconds at one day's worth, 86400. For example, 100000 becomes
                        // 86400 and bNValueChanged is set.
                        if (NValue > 60 * 24 * 60)
                        {
                            NValue = 60 * 24 * 60;
                            rtn.bNValueChanged = true;
                        }
                    }
                    break;
                case ETerm.Minitus:
                    {
                        // Caps minutes at 1440, the number of minutes in a day.
                        if (NValue > 60 * 24)
                        {
                            NValue = 60 * 24;
                            rtn.bNValueChanged = true;
                        }
                    }
                    break;
                case ETerm.Hour:
                    {
                        // Only 1 and 4 hours are accepted, which matches the ETerm.Hour and 4 *
                        // ETerm.Hour entries in ConvertToETerm's table. Any other value falls back to
                        // 1, not to the nearest allowed value.
                        if (NValue != 1 && NValue != 4)
                        {
                            NValue = 1;
                            rtn.bNValueChanged = true;
                        }
                    }
                    break;
                case ETerm.Day:
                    {
                        // Caps days at 30.
                        if (NValue > 30)
                        {
                            NValue = 30;
                            rtn.bNValueChanged = true;
                        }
                    }
                    break;
                case ETerm.Week:
                case ETerm.Month:
                    {
                        if (NValue != 1)
                        {
                            NValue = 1;
                            rtn.bNValueChanged = true;
                        }
                        // Week and Month, like Tick, allow only a count of 1, so the caller is
                        // told the value cannot be edited.
                        rtn.bEnableChangeNValue = false;
                    }
                    break;
            }
            return rtn;
        }
        [XmlAttribute]
        public long RangeUnit { get; set; }

        [XmlAttribute]
        public long RangeValue { get; set; }

        [XmlAttribute]
        public bool EnableNValue { get; set; } //是否启用周期修正值

        [XmlIgnore]
        public uint RangeTerm
        {
            get
            {

                // Recombines the period for native use. For example, Minitus with NValue 5 gives 5
                // times the Minitus value, which matches a case in ConvertToETerm's table, so a
                // round trip gives back the same Term and NValue.
                return (uint)Term * (uint)NValue;
            }
        }

        #endregion

        #region 帮助方法
        /// <summary>
        /// 周期相同
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public bool EqualTerm(DataRange src ){
            // Compares Term and NValue only. EnableNValue is not part of the comparison.
            return (!CheckChange(src, EDataRangeCopyFlag.Term));
        }
        /// <summary>
        /// 读取价格显示格式
        /// </summary>
        /// <returns></returns>
        public string ReadPriceFormatString()
        {
            int nDigits = 0;
            NativeCodeProperty cprop = new NativeCodeProperty();
            // GetCodeProperty's returned string is treated as success when it is null or empty,
            // and only then are the decimal digits read. On any other result the format falls back
            // to "F0". For example, decDigits 2 gives "F2".
            if (string.IsNullOrEmpty(GoodsPropertyService.Instance.GetCodeProperty(this.GoodsKey, ref cprop)))
            {
                nDigits = cprop.decDigits;
            }
            return string.Format("F{0}", nDigits);
        }
        #endregion

        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        /// <summary>
        /// 转换到NativeDataRange
        /// dataSetting需要属性界面先保存
        /// </summary>
        /// <returns></returns>
        public NativeDataRange ConverToNative(KChartGoodsDataSetting dataSetting, bool bNotUpdate = false,bool resetCoreFlag = true)
        {

            NativeDataRange ndata = new NativeDataRange();
            if (this.GoodsKey != null)
            {
                // ConvertToCodeID may first fill in a missing numeric id through
                // GoodsPropertyService. With no GoodsKey, CodeID keeps its default value.
                ndata.CodeID = this.GoodsKey.ConvertToCodeID();
            }
            
            ndata.RangeType = RangeType;
            ndata.RangeUnit = RangeUnit;
            ndata.RangeValue = RangeValue;
            ndata.Term = RangeTerm;


            NativeQuoteFlagType flag = 0;
            if (bNotUpdate)
            {
                flag |= NativeQuoteFlagType.QUOTEFLAG_NO_REALTIME;

            }
            
                
           
            // A sample-size request sends RangeUnit as 0. A RangeValue of 0 in this case also adds
            // the super-authority flag.
            if (RangeType == NativeDataRangeType.SAMPLESIZE)
            {
                ndata.RangeUnit = 0;
                //本地止笑合并表数据
                if (RangeValue == 0)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_SUPER_AUTHORITY;
                }

            }


            if (EnableNValue == false)
            {
                flag |= NativeQuoteFlagType.QUOTEFLAG_IS_ROUTINETERM;

            }


            // A begin-end range with a closed end asks for no realtime updates even when
            // bNotUpdate is false. A RangeUnit of 0, meaning an open end, keeps realtime updates.
            if (!bNotUpdate && RangeType == NativeDataRangeType.BEGINEND && RangeUnit  > 0)
            {
                flag |= NativeQuoteFlagType.QUOTEFLAG_NO_REALTIME;
            }
            // ResetCoreFlags runs before any flag is read from dataSetting, and only when
            // resetCoreFlag is true. GetLayerFlag is then called, and its return value is not
            // used.
            if (dataSetting != null)
            {
                if (resetCoreFlag)
                {
                    dataSetting.ResetCoreFlags();
                } 
            }


            if (dataSetting != null)
            {
                dataSetting.GetLayerFlag();
                if (dataSetting.eFormerRights == EFormerRights.Back)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_ROLLOVER_FORWARD;
                }

                // Day and Night are mutually exclusive. Any other value adds neither flag.
                if (dataSetting.eKChartDataRange == EKChartDataRange.Day)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_ONLY_DAY;
                }
                else if (dataSetting.eKChartDataRange == EKChartDataRange.Night)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_ONLY_NIGHT;
                }

                if (dataSetting.EnableCC)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_CC_DATA;
                }


                if (dataSetting.EnableKCutTradeTime)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_KCUT_TRADETIME;
                }

                // Each of the two listed values adds one flag. Any other value adds none.
                switch (dataSetting.KCutTradeTimeFlag)
                {
                    case EKCutTradeTimeFlag.Normal:
                        {
                            flag |= NativeQuoteFlagType.QUOTEFLAG_KCUT_EQUIDISTANT;
                        }
                        break;
                    case EKCutTradeTimeFlag.Distant:
                        {
                            flag |= NativeQuoteFlagType.QUOTEFLAG_KCUT_TRADETIME_NORMAL;
                        }
                        break;
                }

                if (dataSetting.EnableKCutShowEndTime)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_KCUT_SHOW_ENDTIME;
                }


                if (dataSetting.TradeQuoteType == eTradeQuoteType.NoQuote)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_NO_QUOTEDATA;
                }

                // Building a user index suppresses quote data and restores the original RangeUnit,
                // which undoes the zeroing done above for sample-size requests.
                if (dataSetting.IsBuildUserIndex)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_NO_QUOTEDATA;
                    flag |= NativeQuoteFlagType.QUOTEFLAG_BUILD_USERINDEX;

                    ndata.RangeUnit = this.RangeUnit;//能复权，但是不能建立合并K线等
                }

                if (dataSetting.IsAutoSwapPosition)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_AUTO_SWAPPOSITION;
                }
                if (dataSetting.IsOnlyLocalData)
                {
                    flag |= NativeQuoteFlagType.QUOTEFLAG_ONLY_LOCAL;
                }
            }

            // All accumulated bits are stored as a plain int in the native structure.
            ndata.flag = (int)flag;

            return ndata;
        }

        /// <summary>
        /// 比较是否改变
        /// </summary>
        /// <param name="src"></param>
        public bool CheckChange(DataRange src, EDataRangeCopyFlag flag = EDataRangeCopyFlag.All)
        {
            // Groups are checked in order, and the method returns true at the first difference
            // found. With no bits set it always returns false. The goods comparison uses
            // GoodsKey.Equals, so nCodeID is ignored.
            if (((flag & EDataRangeCopyFlag.GoodsKey) == EDataRangeCopyFlag.GoodsKey))
            {
                if (!this.GoodsKey.Equals(src.GoodsKey))
                    return true;
            }

            if ((flag & EDataRangeCopyFlag.Term) == EDataRangeCopyFlag.Term)
            {
                // EnableNValue is not compared even though CopyFrom copies it as part of the Term
                // group.
                if (Term != src.Term)
                    return true;
                if (NValue != src.NValue)
                    return true;
            }

            if ((flag & EDataRangeCopyFlag.Range) == EDataRangeCopyFlag.Range)
            {

                if (RangeType != src.RangeType)
                    return true;
                if (RangeUnit != src.RangeUnit)
                    return true;
                if (RangeValue != src.RangeValue)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// 比较除goodkey外的属性中是否改变
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public bool CheckChangeExceptGoods(DataRange src)
        {
            return CheckChange(src,EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range);
        }

        public void CopyFrom(DataRange src, EDataRangeCopyFlag flag)
        {
            // Each group is copied only when its bit is set. The goods key is copied into a new
            // instance, not shared with src.
            if ((flag & EDataRangeCopyFlag.GoodsKey) == EDataRangeCopyFlag.GoodsKey)
            {
                this.GoodsKey = new GoodsKey(src.GoodsKey);
            }

            if ((flag & EDataRangeCopyFlag.Term) == EDataRangeCopyFlag.Term)
            {
                Term = src.Term;
                NValue= src.NValue;
                EnableNValue = src.EnableNValue;
            }

            if ((flag & EDataRangeCopyFlag.Range) == EDataRangeCopyFlag.Range)
            {
                RangeType = src.RangeType;
                RangeValue = src.RangeValue;
                RangeUnit = src.RangeUnit;

            }
        }
    }
}
