/*
 * Keeps the sliding-window optimization settings for UI binding and converts them to and from
 * NativeSlidingArgsSetting. On the native side the two accumulation switches have no flags of
 * their own; a negative limit means off. The constructor from the native type decodes the limits
 * into IsAddUp/AddUpNums and IsPreTest/PreTestNums, and ConvertToNativeSlidingArgsSetting encodes
 * them back. Valid reports the first rule a setting breaks, and CheckResetNums raises counts to
 * their minimums. Conversion to the native type first switches the feature off when the user's
 * privilege check fails.
 */
using DevExpress.Mvvm;
using System;
using torsafen;
using System.Xml.Serialization;
using ZenleTec.Services.Authen;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CSlidingArgsSetting : BindableBase
    {
        /// <summary>
        /// Defaults are inactive, one month per unit, one segment each for optimization and test,
        /// and both accumulations off with limits 1 and 2. The custom begin date is one month
        /// before today and stays disabled; IntervalNums is not set here.
        /// </summary>
        public CSlidingArgsSetting()
        {
            IsActitive = false;
            SlidingUnitType = NativeSlidingUnitType.eMonth;
            SlidingUnitNums = 1;
            OptSegNums = 1;
            IsAddUp = false;
            AddUpNums = 1;
            TestNums = 1;
            IsPreTest = false;
            PreTestNums = 2;
            EnableBeginDate = false;
            BeginDate = DateTime.Today.AddMonths(-1);
        }

        public CSlidingArgsSetting(CSlidingArgsSetting src)
        {
            IsActitive = src.IsActitive;
            SlidingUnitType = src.SlidingUnitType;
            SlidingUnitNums = src.SlidingUnitNums;
            OptSegNums = src.OptSegNums;
            IsAddUp = src.IsAddUp;
            AddUpNums = src.AddUpNums;
            TestNums = src.TestNums;
            IsPreTest = src.IsPreTest;
            PreTestNums = src.PreTestNums;
            IntervalNums = src.IntervalNums;
            EnableBeginDate = src.EnableBeginDate;
            BeginDate = src.BeginDate;
        }

        public CSlidingArgsSetting(NativeSlidingArgsSetting src)
        {
            IsActitive = src.IsActitive;
            SlidingUnitType = src.Type;
            SlidingUnitNums = src.SlidingUnitNums;
            OptSegNums = src.OptSegNums;
            // Any negative AddUpOptNums means accumulation is off and AddUpNums falls back to 1,
            // while 0 or more turns it on with that limit. So -1 gives off with 1, and 4 gives on
            // with 4. IsAddUp must be assigned first because the next line reads it.
            IsAddUp = src.AddUpOptNums >= 0;
            AddUpNums = IsAddUp ? src.AddUpOptNums : 1;
            TestNums = src.TestNums;
            // Test accumulation is decoded the same way with a fallback of 2, the same minimum
            // CheckResetNums enforces for PreTestNums.
            IsPreTest = src.AddUpTestNums >= 0;
            PreTestNums = IsPreTest ? src.AddUpTestNums : 2;
            IntervalNums = src.IntervalNums;
            EnableBeginDate = src.SetCustomTestTime;
            // BeginDate is converted even when SetCustomTestTime is false, so the stored timestamp
            // is kept while the option is off.
            BeginDate = NormalCommon.UnixMillTimeToDateTime(src.CustomTestBeginTime);
        }

        /// <summary>
        /// Applies the same field set as the copy constructor to an existing object, so its
        /// bindings receive change notifications for each value.
        /// </summary>
        public void CopyFrom(CSlidingArgsSetting src)
        {
            IsActitive = src.IsActitive;
            SlidingUnitType = src.SlidingUnitType;
            SlidingUnitNums = src.SlidingUnitNums;
            OptSegNums = src.OptSegNums;
            IsAddUp = src.IsAddUp;
            AddUpNums = src.AddUpNums;
            TestNums = src.TestNums;
            IsPreTest = src.IsPreTest;
            PreTestNums = src.PreTestNums;
            IntervalNums = src.IntervalNums;
            EnableBeginDate = src.EnableBeginDate;
            BeginDate = src.BeginDate;
        }

        [XmlAttribute]
        public bool IsActitive
        {
            get { return GetProperty(() => IsActitive); }
            set { SetProperty(() => IsActitive, value); }
        }

        /// <summary>
        /// 单位样本时间  2016/3/17
        /// </summary>
        [XmlAttribute]
        public NativeSlidingUnitType SlidingUnitType
        {
            get { return GetProperty(() => SlidingUnitType); }
            set { SetProperty(() => SlidingUnitType, value); }
        }

        /// <summary>
        /// 单位样本时间数
        /// </summary>
        [XmlAttribute]
        public int SlidingUnitNums
        {
            get { return GetProperty(() => SlidingUnitNums); }
            set { SetProperty(() => SlidingUnitNums, value); }
        }

        /// <summary>
        /// 优化样本份数
        /// </summary>
        [XmlAttribute]
        public int OptSegNums
        {
            get { return GetProperty(() => OptSegNums); }
            set { SetProperty(() => OptSegNums, value); }
        }

        /// <summary>
        /// 开启优化累计
        /// </summary>
        [XmlAttribute]
        public bool IsAddUp
        {
            get { return GetProperty(() => IsAddUp); }
            set { SetProperty(() => IsAddUp, value); }
        }

        /// <summary>
        /// 优化累计上限
        /// </summary>
        [XmlAttribute]
        public int AddUpNums
        {
            get { return GetProperty(() => AddUpNums); }
            set { SetProperty(() => AddUpNums, value); }
        }

        /// <summary>
        /// 开启检验累计
        /// </summary>
        [XmlAttribute]
        public bool IsPreTest
        {
            get { return GetProperty(() => IsPreTest); }
            set { SetProperty(() => IsPreTest, value); }
        }

        /// <summary>
        /// 检验累计上限
        /// </summary>
        [XmlAttribute]
        public int PreTestNums
        {
            get { return GetProperty(() => PreTestNums); }
            set { SetProperty(() => PreTestNums, value); }
        }

        /// <summary>
        /// 检验样本份数
        /// </summary>
        [XmlAttribute]
        public int TestNums
        {
            get { return GetProperty(() => TestNums); }
            set { SetProperty(() => TestNums, value); }
        }

        /// <summary>
        /// 滑动间隔份数
        /// </summary>
        public int IntervalNums { 
            // Without an XmlAttribute, XmlSerializer writes this public property as a child
            // element rather than an attribute.
            get { return GetProperty(() => IntervalNums); }
            set { SetProperty(() => IntervalNums, value); }
        }

        [XmlAttribute]
        /// <summary>
        /// 启用自定义起始日期
        /// </summary>
        public bool EnableBeginDate
        {
            get { return GetProperty(() => EnableBeginDate); }
            // EnableOptNums is the inverse of this flag and has no setter, so its change is raised
            // here.
            set { SetProperty(() => EnableBeginDate, value); RaisePropertyChanged("EnableOptNums"); }
        }

        public bool EnableOptNums
        {
            // Being read-only, this is not written by XmlSerializer and is always recomputed from
            // EnableBeginDate.
            get { return !EnableBeginDate; }
        }

        [XmlAttribute]
        /// <summary>
        /// 自定义起始检验日期
        /// </summary>
        public DateTime BeginDate
        {
            get { return GetProperty(() => BeginDate); }
            set { SetProperty(() => BeginDate, value); }
        }

        /// <summary>
        /// 合法性检查
        /// </summary>
        /// <returns>合法性检查字符串</returns>
        public string Valid()
        {
            // The unit count must be at least 1 except when the unit is bars, where any value
            // passes this check.
            if (SlidingUnitType != NativeSlidingUnitType.eBar && SlidingUnitNums < 1)
            {
                return String.Format("单位样本时间数 必须大于0！");
            }
            // The optimization accumulation limit is checked only while no custom begin date is
            // set. With OptSegNums 3, AddUpNums 3 passes and 2 fails.
            if (EnableOptNums)
            {
                if (IsAddUp && AddUpNums < OptSegNums)
                {
                    return ("优化累计上限 必须大于等于 优化样本份数！");
                }
            }
            // The test accumulation limit must be strictly greater: with TestNums 2, PreTestNums 2
            // fails and 3 passes. Reaching the empty-string return means every check passed.
            if (IsPreTest && PreTestNums <= TestNums)
            {
                return ("检验累计上限 必须大于 检验样本份数！");
            }
            return string.Empty;
        }

        /// <summary>
        /// 重制数据
        /// </summary>
        public void CheckResetNums()
        {
            // Raises each count to its minimum without applying the cross-field rules in Valid, so
            // TestNums 2 with PreTestNums 2 still fails validation afterwards.
            if (SlidingUnitNums < 1)
            {
                SlidingUnitNums = 1;
            }
            if (AddUpNums < 1)
            {
                AddUpNums = 1;
            }
            if (OptSegNums < 1)
            {
                OptSegNums = 1;
            }
            if (PreTestNums < 2)
            {
                PreTestNums = 2;
            }
            if (TestNums < 1)
            {
                TestNums = 1;
            }
        }

        public void CheckCloseActitive()
        {
            // The privilege service is queried only while active, and this method can switch the
            // feature off but never on.
            if (IsActitive)
            {
                ZenleTec.Services.Model.Authen.PrivilegeQryResult desc = AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_SLIDINGOPTIMIZE);
                if ((!desc.Enable))
                {
                    IsActitive = false;
                }
            }
        }

        /// <summary>
        /// 将类转换为NativeSlidingArgsSetting
        /// 注意：如果开启了滚动优化授权，则必须使用此函数来保存到服务
        /// </summary>
        /// <returns>返回转换后的NativeSlidingArgsSetting类</returns>
        public NativeSlidingArgsSetting ConvertToNativeSlidingArgsSetting()
        {
            // Runs first so a user without the sliding optimization privilege sends an inactive
            // setting; this also leaves IsActitive false on this object.
            CheckCloseActitive();
            // Disabled accumulations are encoded as -1, which the native-type constructor above
            // decodes back to a disabled flag with its fallback limit.
            NativeSlidingArgsSetting setting = new NativeSlidingArgsSetting
            {
                IsActitive = IsActitive,
                Type = SlidingUnitType,
                SlidingUnitNums = SlidingUnitNums,
                OptSegNums = OptSegNums,

                AddUpOptNums = IsAddUp ? AddUpNums : -1,

                TestNums = TestNums,
                AddUpTestNums = IsPreTest ? PreTestNums : -1,

                IntervalNums = IntervalNums,

                SetCustomTestTime = EnableBeginDate,
                CustomTestBeginTime = NormalCommon.DateTimeToUnixMillTime(BeginDate)
            };
            return setting;
        }
    }
}
