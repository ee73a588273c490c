/*
 * Converts report calculation settings between an XML-serializable, bindable form and the native
 * NativeCalcSetting and NativeReportSetting objects. ReportCalcSetting owns the initial capital,
 * calculation type, weighting type and per-group multipliers. It also owns a flag word whose
 * RST_LASTESTTIME bit turns on an array of ReportLatestSetting windows. Data enters through the
 * constructors and CopyFrom overloads and leaves through ToNative, ToNativeReport and the CopyTo
 * overloads. ReportLatestSetting's conversions clamp NValue to at least 1 and UnitType to at least
 * TU_Day.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// Pairs a group key with its multiplier; the key is serialized as a child element and the
    /// multiplier as an attribute.
    /// </summary>
    public class ReportCalcGroupMulItem
    {
        public ReportCalcGroupMulItem()
        {
        }

        public ReportCalcGroupMulItem(NativeGroupKey group, double mul)
        {
            GroupKey = group;
            Mul = mul;
        }

        /// <summary>
        /// The copy constructor passes src.GroupKey through unchanged and copies Mul.
        /// </summary>
        public ReportCalcGroupMulItem(ReportCalcGroupMulItem src)
            : this(src.GroupKey, src.Mul)
        {
        }

        [XmlElement]
        public NativeGroupKey GroupKey { get; set; }

        [XmlAttribute]
        public double Mul { get; set; }
    }

    /// <summary>
    /// Describes one latest-period window, NValue units of UnitType, and defaults to one day. For
    /// example, NValue 3 with TU_Week produces the column prefix "近3周".
    /// </summary>
    public class ReportLatestSetting
    {
        public ReportLatestSetting()
        {
            NValue = 1;
            UnitType = NativeTimeUnitType.TU_Day;
        }

        /// <summary>
        /// Validates while copying, so a source with NValue 0 gives 1 here.
        /// </summary>
        public ReportLatestSetting(ReportLatestSetting src)
        {
            NValue = getValidNValue(src.NValue);
            UnitType = getValidUnitType(src.UnitType);
        }

        public void CopyFrom(ReportLatestSetting src)
        {
            NValue = getValidNValue(src.NValue);
            UnitType = getValidUnitType(src.UnitType);
        }

        public ReportLatestSetting(NativeLatestSetting src)
        {
            NValue = getValidNValue(src.value);
            UnitType = getValidUnitType(src.unit);
        }

        public void CopyFrom(NativeLatestSetting src)
        {
            NValue = getValidNValue(src.value);
            UnitType = getValidUnitType(src.unit);
        }

        /// <summary>
        /// Writes validated values into dest, so this path does not hand over 0 or a unit below
        /// TU_Day.
        /// </summary>
        public void CopyTo(NativeLatestSetting dest)
        {
            dest.value = getValidNValue(NValue);
            dest.unit = getValidUnitType(UnitType);
        }

        /// <summary>
        /// Compares the raw stored values without validation, so NValue 0 and NValue 1 differ here
        /// even though both convert to 1.
        /// </summary>
        public bool IsEqual(ReportLatestSetting src)
        {
            return (NValue == src.NValue) && (UnitType == src.UnitType);
        }

        [XmlAttribute]
        public uint NValue { get; set; }

        [XmlAttribute]
        public NativeTimeUnitType UnitType { get; set; }

        /// <summary>
        /// Gives UnitType's offset from TU_Day for index-based selection, and values below TU_Day
        /// read as 0. The setter adds the index to TU_Day without a range check.
        /// </summary>
        [XmlIgnore]
        public int UnitTypeIndex 
        { 
            get
            {
                if (UnitType >= NativeTimeUnitType.TU_Day)
                    return ((int)UnitType) - (int)NativeTimeUnitType.TU_Day;
                else
                    return 0;                    
            }

            set
            {
                UnitType = (NativeTimeUnitType.TU_Day + value);
            }
        }

        public NativeLatestSetting ConvertToNative()
        {
            return new NativeLatestSetting
                {
                    value = getValidNValue(NValue),
                    unit = getValidUnitType(UnitType)
                };
        }

        /// <summary>
        /// Passes the raw stored NValue and UnitType, not the validated ones.
        /// </summary>
        public void AddColNames(IList<string> lsCols)
        {
            AddColNames(lsCols, NValue, UnitType);
        }

        /// <summary>
        /// Adds three column names that share one prefix. For example, value 5 with TU_Month gives
        /// "近5月平均收益率%%", "近5月最大亏损率%%" and "近5月最大盈利率%%". The "%%" is concatenated after
        /// string.Format, so it stays as two percent signs.
        /// </summary>
        public static void AddColNames(IList<string> lsCols, uint value, NativeTimeUnitType type)
        {
            string key = string.Format("近{0}{1}", value, GetUnitTypeDesc(type));
            lsCols.Add(key + "平均收益率%%");
            lsCols.Add(key + "最大亏损率%%");
            lsCols.Add(key + "最大盈利率%%");
        }

        /// <summary>
        /// Any unit other than TU_Week or TU_Month, including TU_Day, falls through to "日".
        /// </summary>
        public static string GetUnitTypeDesc(NativeTimeUnitType type)
        {
            switch (type)
            {
                case NativeTimeUnitType.TU_Week:
                    return "周";
                case NativeTimeUnitType.TU_Month:
                    return "月";
                default:
                    return "日";
            }
        }

        /// <summary>
        /// Builds three fresh windows, each with NValue 1, in the order day, week, month; the
        /// parameterless ReportCalcSetting constructor uses this array.
        /// </summary>
        public static ReportLatestSetting[] GetNewSettingsAry()
        {
            return new[]
                {
                    new ReportLatestSetting {UnitType = NativeTimeUnitType.TU_Day},
                    new ReportLatestSetting {UnitType = NativeTimeUnitType.TU_Week},
                    new ReportLatestSetting {UnitType = NativeTimeUnitType.TU_Month},
                };
        }

        /// <summary>
        /// Turns 0 into 1 and leaves larger values unchanged.
        /// </summary>
        private static uint getValidNValue(uint nvalue)
        {
            return Math.Max(1, nvalue);
        }

        /// <summary>
        /// Maps any unit below TU_Day to TU_Day and passes the others through unchanged.
        /// </summary>
        private static NativeTimeUnitType getValidUnitType(NativeTimeUnitType utype)
        {
            if (utype >= NativeTimeUnitType.TU_Day)
                return utype;
            else
                return NativeTimeUnitType.TU_Day;
        }
    }

    /// <summary>
    /// Report calculation settings bound to the UI; LatestSettings must always hold three entries,
    /// matching native LatestSetting1, LatestSetting2 and LatestSetting3.
    /// </summary>
    public class ReportCalcSetting : BindableBase
    {
        /// <summary>
        /// ReportSettingType 0 clears every flag bit, so EnableLatestSettings starts false. The
        /// capital of 20000000 reads as 2000 through dShowInitCapital.
        /// </summary>
        public ReportCalcSetting()
        {
            dInitCapital = 20000000.0;
            eCalcType = NativeReportCalcType.eFact;
            GroupMulItems = new List<ReportCalcGroupMulItem>();
            eWeighType = NativeWeighType.eStaticWeigh;
            ReportSettingType = 0;
            LatestSettings = ReportLatestSetting.GetNewSettingsAry();
        }

        /// <summary>
        /// Makes new group items and new latest entries so that editing the copy leaves src's lists
        /// and entries unchanged. This needs src.LatestSettings to hold at least three entries.
        /// Assigning EnableLatestSettings after ReportSettingType reapplies the same bit that was
        /// already copied.
        /// </summary>
        public ReportCalcSetting(ReportCalcSetting src)
        {
            dInitCapital = src.dInitCapital;
            eCalcType = src.eCalcType;
            GroupMulItems = new List<ReportCalcGroupMulItem>();
            foreach (ReportCalcGroupMulItem item in src.GroupMulItems)
            {
                GroupMulItems.Add(new ReportCalcGroupMulItem(item));
            }
            eWeighType = src.eWeighType;
            ReportSettingType = src.ReportSettingType;

            EnableLatestSettings = src.EnableLatestSettings;
            LatestSettings = new[]
                {
                    new ReportLatestSetting(src.LatestSettings[0]),
                    new ReportLatestSetting(src.LatestSettings[1]),
                    new ReportLatestSetting(src.LatestSettings[2])
                };
        }

        /// <summary>
        /// GroupMulItems must exist before ResetGroupItemsWithDt, which clears and fills it.
        /// EnableLatestSettings is not assigned separately because casting eReportSettingType
        /// already carries the RST_LASTESTTIME bit.
        /// </summary>
        public ReportCalcSetting(NativeCalcSetting src)
        {
            dInitCapital = src.dMaxCash;
            eCalcType = src.eCalcType;
            GroupMulItems = new List<ReportCalcGroupMulItem>();
            ResetGroupItemsWithDt(src.weightSetting.mapSrcWeight);
            eWeighType = src.weightSetting.eWeighType;
            ReportSettingType = (NativeReportSettingType)src.eReportSettingType;

            LatestSettings =  new []
                {
                    new ReportLatestSetting(src.LatestSetting1),
                    new ReportLatestSetting(src.LatestSetting2),
                    new ReportLatestSetting(src.LatestSetting3)
                };
        }

        /// <summary>
        /// Clamps the capital to the range 0 to 10000000000000 and logs when it clamps. For
        /// example, -5 is stored as 0 and 2e13 is stored as 1e13.
        /// </summary>
        [XmlAttribute]
        public double dInitCapital
        {
            get { return GetProperty(() => dInitCapital); }
            set
            {
                if (value > 10000000000000.0)
                {
                    SetProperty(() => dInitCapital, 10000000000000.0);
                    CyvaNix.Log.Logger.Info(string.Format("初始资金{0}大于最大值,自动修改为10万亿", value));
                }
                else if (value < 0)
                {
                    SetProperty(() => dInitCapital, 0.0);
                    CyvaNix.Log.Logger.Info(string.Format("初始资金{0}小于最小值,自动修改为0", value));
                }
                else
                   SetProperty(() => dInitCapital, value);
            }
        }

        /// <summary>
        /// Shows the capital in units of 10000, so setting 3000 stores 30000000. The value passes
        /// through dInitCapital's clamp, and this property raises its own notification because
        /// dInitCapital's setter only notifies dInitCapital.
        /// </summary>
        [XmlIgnore]
        public double dShowInitCapital
        {
            get { return dInitCapital / 10000.0; }
            set
            {
                dInitCapital = value * 10000.0;
                RaisePropertyChanged("dShowInitCapital");
            }
        }

        [XmlAttribute]
        public NativeReportCalcType eCalcType
        {
            get { return GetProperty(() => eCalcType); }
            set { SetProperty(() => eCalcType, value); }
        }

        /// <summary>
        /// True only for eInvented; assigning false selects eFact. It raises its own notification
        /// because the eCalcType setter notifies only eCalcType.
        /// </summary>
        [XmlIgnore]
        public bool IsCalcTypeSS
        {
            get { return (eCalcType == NativeReportCalcType.eInvented); }
            set
            {
                eCalcType = value ? NativeReportCalcType.eInvented : NativeReportCalcType.eFact;
                RaisePropertyChanged("IsCalcTypeSS");
            }
        }

        public bool IsCalcTypeAnn
        {
            get { return !IsCalcTypeSS; }
        }

        [XmlArray("GroupMulItems"), XmlArrayItem("ReportCalcGroupMulItem")]
        public List<ReportCalcGroupMulItem> GroupMulItems { get; set; }

        [XmlAttribute]
        public NativeWeighType eWeighType
         {
            get { return GetProperty(() => eWeighType); }
            set { SetProperty(() => eWeighType, value); }
        }

        /// <summary>
        /// Also notifies the dependent names, since EnableLatestSettings reads its value from this
        /// flag word.
        /// </summary>
        [XmlAttribute]
        public NativeReportSettingType ReportSettingType
        {
            get { return GetProperty(() => ReportSettingType); }
            set
            {
                SetProperty(() => ReportSettingType, value);
                RaisePropertyChanged("IsWeightReturn");
                RaisePropertyChanged("EnableLatestSettings");
            }
        }

        /// <summary>
        /// Kept only as the RST_LASTESTTIME bit of ReportSettingType. The setter goes through that
        /// property, so other bits are preserved and notifications fire. For example, clearing this
        /// flag on a word with several bits set removes only that bit.
        /// </summary>
        [XmlIgnore]
        public bool EnableLatestSettings
        {
            get { return (ReportSettingType & NativeReportSettingType.RST_LASTESTTIME) == NativeReportSettingType.RST_LASTESTTIME; }
            set
            {
                if (value)
                {
                    ReportSettingType |= NativeReportSettingType.RST_LASTESTTIME;
                }
                else
                {
                    ReportSettingType &= ~NativeReportSettingType.RST_LASTESTTIME;
                }
            }
        }

        [XmlArray("LatestSettings"), XmlArrayItem("LatestSetting")]
        public ReportLatestSetting[] LatestSettings { get; set; }

        /// <summary>
        /// Each window adds three names, so three windows give nine, which is why the capacity is
        /// 9. The windows' columns come in array order, and the raw NValue values are used without
        /// validation.
        /// </summary>
        public List<string> GetLatestSettingKeys()
        {
            List<string> lsCols = new List<string>(9);
            foreach (var setting in LatestSettings)
            {
                setting.AddColNames(lsCols);
            }
            return lsCols;
        }

        /// <summary>
        /// Builds the same nine names straight from the native windows without validation, so a
        /// native value of 0 yields a name such as "近0日平均收益率%%".
        /// </summary>
        public static List<string> GetLatestSettingKeys(NativeCalcSetting calcSetting)
        {
            List<string> lsCols = new List<string>(9);
            ReportLatestSetting.AddColNames(lsCols, calcSetting.LatestSetting1.value, calcSetting.LatestSetting1.unit);
            ReportLatestSetting.AddColNames(lsCols, calcSetting.LatestSetting2.value, calcSetting.LatestSetting2.unit);
            ReportLatestSetting.AddColNames(lsCols, calcSetting.LatestSetting3.value, calcSetting.LatestSetting3.unit);
            return lsCols;
        }

        /// <summary>
        /// Checks the enable flag and then each window in turn. The loop bound comes from this
        /// array while it indexes src, so src needs at least as many entries.
        /// </summary>
        public bool EqualLatestSettings(ReportCalcSetting src)
        {
            if (EnableLatestSettings != src.EnableLatestSettings) return false;
            for (int i = 0; i < LatestSettings.Length; i++)
            {
                if (!LatestSettings[i].IsEqual(src.LatestSettings[i]))
                    return false;
            }
            return true;
        }

        public void CopyLatestSettings(ReportCalcSetting src)
        {
            CopyLatestSettings(src.EnableLatestSettings, src.LatestSettings);
        }

        /// <summary>
        /// Copies into the existing ReportLatestSetting objects rather than replacing them, and
        /// each CopyFrom validates. The settings array needs at least LatestSettings.Length
        /// entries.
        /// </summary>
        public void CopyLatestSettings(bool enable, ReportLatestSetting[] settings)
        {
            EnableLatestSettings = enable;
            for (int i = 0; i < LatestSettings.Length; i++)
            {
                LatestSettings[i].CopyFrom(settings[i]);
            }
        }
        
        /// <summary>
        /// bDisConfig skips capital, calculation type, the latest flag and the latest windows;
        /// bOnlyDefault skips ReportSettingType and the group items; eWeighType is copied in every
        /// case. Because ReportSettingType is assigned after EnableLatestSettings, when
        /// bOnlyDefault is false src's whole flag word wins, including its latest bit, even when
        /// bDisConfig is true.
        /// </summary>
        public void CopyFrom(ReportCalcSetting src, bool bOnlyDefault = false, bool bDisConfig=false)
        {
            if (!bDisConfig)
            {
                dInitCapital = src.dInitCapital;
                eCalcType = src.eCalcType;
                EnableLatestSettings = src.EnableLatestSettings;
                for (int i = 0; i < LatestSettings.Length; i++)
                {
                    LatestSettings[i].CopyFrom(src.LatestSettings[i]);
                }
            }
            if (!bOnlyDefault)
            {
                ReportSettingType = src.ReportSettingType;
                // The items are re-created rather than shared, so later edits to either setting's
                // items do not affect the other.
                GroupMulItems.Clear();
                foreach (ReportCalcGroupMulItem item in src.GroupMulItems)
                {
                    GroupMulItems.Add(new ReportCalcGroupMulItem(item));
                }
            }
            eWeighType = src.eWeighType;
        }

        /// <summary>
        /// Both overloads return 1 for every input without reading GroupMulItems.
        /// </summary>
        public double GetItemMul(UnitNameBaseModel namemodel)
        {
            return 1; // 不支持
        }

        public double GetItemMul(NativeGroupKey groupKey)
        {
            return 1; // 不支持
        }

        /// <summary>
        /// Replaces every item with one per dictionary entry, in the dictionary's enumeration
        /// order; an empty dictionary leaves the list empty.
        /// </summary>
        public void ResetGroupItemsWithDt(Dictionary<NativeGroupKey, double> dt)
        {
            GroupMulItems.Clear();
            foreach (var item in dt)
            {
                GroupMulItems.Add(new ReportCalcGroupMulItem(item.Key, item.Value));
            }
        }

        /// <summary>
        /// Merges by group_name and unit_name rather than by key equality: a match gets its Mul
        /// updated and other entries are appended. For example, with an existing (G1,U1,2.0) and
        /// input {(G1,U1):3.0, (G2,U1):1.5}, the first item becomes 3.0 and a (G2,U1,1.5) item is
        /// appended.
        /// </summary>
        public void AddGroupItemsWithDt(Dictionary<NativeGroupKey, double> dt)
        {
            foreach (var item in dt)
            {
                var finded = GroupMulItems.FirstOrDefault(c => c.GroupKey.group_name == item.Key.group_name
                    && c.GroupKey.unit_name == item.Key.unit_name);
                if (finded == null)
                {
                    GroupMulItems.Add(new ReportCalcGroupMulItem(item.Key, item.Value));
                }
                else
                {
                    finded.Mul = item.Value;
                }
            }
        }

        /// <summary>
        /// Builds a new dictionary on each call; ToDictionary throws if two items have keys that
        /// are equal under NativeGroupKey's equality.
        /// </summary>
        public Dictionary<NativeGroupKey, double> GetDtGroupItems()
        {
            return GroupMulItems.ToDictionary(c => c.GroupKey, d => d.Mul);
        }

        /// <summary>
        /// The window values are validated through ConvertToNative. The int cast of
        /// ReportSettingType carries the latest bit, and the capital is already clamped by its
        /// setter.
        /// </summary>
        public NativeCalcSetting ToNative()
        {
            return new NativeCalcSetting
            {
                dMaxCash = dInitCapital,
                eCalcType = eCalcType,
                eReportSettingType = (int)ReportSettingType,
                LatestSetting1 = LatestSettings[0].ConvertToNative(),
                LatestSetting2 = LatestSettings[1].ConvertToNative(),
                LatestSetting3 = LatestSettings[2].ConvertToNative(),
                weightSetting = new NativeWeightSetting
                {
                    eWeighType = eWeighType,
                    mapSrcWeight = GetDtGroupItems()
                }
            };
        }

        /// <summary>
        /// Mirrors the ReportCalcSetting overload. The latest flag is read from the raw int bits,
        /// then replaced by the full cast flag word when bOnlyDefault is false.
        /// </summary>
        public void CopyFrom(NativeCalcSetting src, bool bOnlyDefault = false, bool bDisConfig=false)
        {
            if (!bDisConfig)
            {
                dInitCapital = src.dMaxCash;
                eCalcType = src.eCalcType;
                EnableLatestSettings = IsEnableLatestSetting(src.eReportSettingType);
                LatestSettings[0].CopyFrom(src.LatestSetting1);
                LatestSettings[1].CopyFrom(src.LatestSetting2);
                LatestSettings[2].CopyFrom(src.LatestSetting3);
            }
            if (!bOnlyDefault)
            {
                ReportSettingType = (NativeReportSettingType)src.eReportSettingType;
                ResetGroupItemsWithDt(src.weightSetting.mapSrcWeight);
            }
            eWeighType = src.weightSetting.eWeighType;
        }

        /// <summary>
        /// Writes into dest, and when bOnlyDefault is false it needs dest.weightSetting to exist.
        /// SetEnableLatestSetting changes only the latest bit, and the later whole-word assignment
        /// carries that same bit, so both steps agree.
        /// </summary>
        public void CopyTo(NativeCalcSetting dest, bool bOnlyDefault = false, bool bDisConfig=false)
        {
            if (!bDisConfig)
            {
                dest.dMaxCash = dInitCapital;
                dest.eCalcType = eCalcType;
                SetEnableLatestSetting(dest, EnableLatestSettings);
                LatestSettings[0].CopyTo(dest.LatestSetting1);
                LatestSettings[1].CopyTo(dest.LatestSetting2);
                LatestSettings[2].CopyTo(dest.LatestSetting3);
            }
            if (!bOnlyDefault)
            {
                dest.eReportSettingType = (int)ReportSettingType;
                dest.weightSetting.mapSrcWeight = GetDtGroupItems();
            }
            dest.weightSetting.eWeighType = eWeighType;
        }

        /// <summary>
        /// Copies the times and weighting type, and adds the weight entries one by one instead of
        /// assigning setting's map.
        /// </summary>
        public static NativeWeightSetting GetCopyNativeWeightSetting(NativeWeightSetting setting)
        {
            NativeWeightSetting dest = new NativeWeightSetting();
            dest.nBeginTime = setting.nBeginTime;
            dest.nEndTime = setting.nEndTime;
            dest.eWeighType = setting.eWeighType;            
            foreach (var item in setting.mapSrcWeight)
            {
                dest.mapSrcWeight.Add(item.Key, item.Value);
            }
            return dest;
        }

        /// <summary>
        /// Also copies eReportFlag, which the instance conversions do not touch. The latest windows
        /// are copied raw, without the NValue and unit validation used by ReportLatestSetting.
        /// </summary>
        public static NativeCalcSetting GetCopyNativeSetting(NativeCalcSetting setting)
        {
            NativeCalcSetting dest = new NativeCalcSetting
                {
                    weightSetting = GetCopyNativeWeightSetting(setting.weightSetting),
                };
            dest.dMaxCash = setting.dMaxCash;
            dest.eCalcType = setting.eCalcType;
            dest.eReportSettingType = setting.eReportSettingType;
            dest.eReportFlag = setting.eReportFlag;
            CopyLatestSetting(setting.LatestSetting1, dest.LatestSetting1);
            CopyLatestSetting(setting.LatestSetting2, dest.LatestSetting2);
            CopyLatestSetting(setting.LatestSetting3, dest.LatestSetting3);
            return dest;
        }

        /// <summary>
        /// True whenever the RST_LASTESTTIME bit is set, whatever the other bits are.
        /// </summary>
        public static bool IsEnableLatestSetting(int setting)
        {
            return (setting & (int)NativeReportSettingType.RST_LASTESTTIME) == (int)NativeReportSettingType.RST_LASTESTTIME;
        }
        /// <summary>
        /// Sets or clears only the RST_LASTESTTIME bit and leaves every other bit of
        /// eReportSettingType as it was.
        /// </summary>
        public static void SetEnableLatestSetting(NativeReportSetting setting, bool enable)
        {
            if (enable)
            {
                setting.eReportSettingType |= (int)NativeReportSettingType.RST_LASTESTTIME;
            }
            else
            {
                setting.eReportSettingType &= ~((int)NativeReportSettingType.RST_LASTESTTIME);
            }
        }

        /// <summary>
        /// Uses the same bit logic as the NativeReportSetting overload, applied to a
        /// NativeCalcSetting.
        /// </summary>
        public static void SetEnableLatestSetting(NativeCalcSetting setting, bool enable)
        {
            if (enable)
            {
                setting.eReportSettingType |= (int)NativeReportSettingType.RST_LASTESTTIME;
            }
            else
            {
                setting.eReportSettingType &= ~((int)NativeReportSettingType.RST_LASTESTTIME);
            }
        }

        /// <summary>
        /// Copies value and unit exactly as they are, with no clamping.
        /// </summary>
        public static void CopyLatestSetting(NativeLatestSetting src, NativeLatestSetting dest)
        {
            dest.value = src.value;
            dest.unit = src.unit;
        }

        /// <summary>
        /// Like ToNative but without the weighting type or group multipliers.
        /// </summary>
        public NativeReportSetting ToNativeReport()
        {
            return new NativeReportSetting
            {
                dMaxCash = dInitCapital,
                eCalcType = eCalcType,
                eReportSettingType = (int)ReportSettingType,
                LatestSetting1 = LatestSettings[0].ConvertToNative(),
                LatestSetting2 = LatestSettings[1].ConvertToNative(),
                LatestSetting3 = LatestSettings[2].ConvertToNative(),
            };
        }

        /// <summary>
        /// Assigns the whole flag word, so EnableLatestSettings follows src's bit. The weighting
        /// type and group items are left unchanged.
        /// </summary>
        public void CopyFrom(NativeReportSetting src)
        {
            dInitCapital = src.dMaxCash;
            eCalcType = src.eCalcType;
            ReportSettingType = (NativeReportSettingType)src.eReportSettingType;
            LatestSettings[0].CopyFrom(src.LatestSetting1);
            LatestSettings[1].CopyFrom(src.LatestSetting2);
            LatestSettings[2].CopyFrom(src.LatestSetting3);
        }

        /// <summary>
        /// Writes into dest the same fields that the NativeReportSetting CopyFrom reads, with the
        /// windows validated by ReportLatestSetting.CopyTo.
        /// </summary>
        public void CopyTo(NativeReportSetting dest)
        {
            dest.dMaxCash = dInitCapital;
            dest.eCalcType = eCalcType;
            dest.eReportSettingType = (int)ReportSettingType;
            LatestSettings[0].CopyTo(dest.LatestSetting1);
            LatestSettings[1].CopyTo(dest.LatestSetting2);
            LatestSettings[2].CopyTo(dest.LatestSetting3);
        }

        /// <summary>
        /// Only the capital changes, and IniMargin passes through dInitCapital's clamp to the range
        /// 0 to 1e13.
        /// </summary>
        public void Update(CTacticTradeSetting tacticTradeSetting)
        {
            dInitCapital = tacticTradeSetting.IniMargin;
        }
    }
}
