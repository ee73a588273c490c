/*
 * Converts commodity display settings into data-range settings and back, and builds per-goods
 * setting models from the global system defaults. ConveretToDataRangeSetting and
 * CopyToCommoditySettingsEntity are near inverses: bar period kinds map to a term plus count, and
 * the since-time type is shifted by one in each direction. The default helpers read and write the
 * shared settings in SysGlobals.GlSysSettings, while the category lookups fill trade and delegate
 * defaults for a goods key. Trade units loaded from XML without a version are migrated to category
 * defaults, and saving stamps the current version so a saved file is not migrated again on load.
 */
using System;
using System.ComponentModel.Composition;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model.Settings;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.Trade;
using ZenleTec.Services.Trade;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.Trade;

namespace BriviVik.Common
{
    /// <summary>
    /// Exported for MEF as a shared part, so importers receive one instance; it holds no fields of
    /// its own.
    /// </summary>
    [Export(typeof(IGoodsSettingService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class GoodsSettingService : IGoodsSettingService
    {

        /// <summary>
        /// Fixed presets set the count directly while the N variants copy TimeTypeValue; a subtype
        /// matching no case leaves DataRange at its defaults. Sixty and 240 minutes become 1 and 4
        /// hours, and a year becomes 12 months.
        /// </summary>
        public DataRangeSetting ConveretToDataRangeSetting(CommoditySettingsEntity cs)
        {
            DataRangeSetting setting = new DataRangeSetting();
            switch (cs.TimeBigType)
            {
                case TimeBigType.Second:
                    {
                        switch (cs.SelectedSecondType)
                        {
                            case SecondType.T1:
                                setting.DataRange.Term = ETerm.Tick;
                                setting.DataRange.NValue = 1;
                                break;
                            case SecondType.S10:
                                setting.DataRange.Term = ETerm.Seconds;
                                setting.DataRange.NValue = 10;
                                break;
                            case SecondType.SN:
                                setting.DataRange.Term = ETerm.Seconds;
                                setting.DataRange.NValue = cs.TimeTypeValue;
                                break;
                        }
                        break;
                    }
                case TimeBigType.Minute:
                    {
                        switch (cs.SelectedMinuteType)
                        {
                            case MinuteType.M1:
                                setting.DataRange.Term = ETerm.Minitus;
                                setting.DataRange.NValue = 1;
                                break;
                            case MinuteType.M5:
                                setting.DataRange.Term = ETerm.Minitus;
                                setting.DataRange.NValue = 5;
                                break;
                            case MinuteType.M15:
                                setting.DataRange.Term = ETerm.Minitus;
                                setting.DataRange.NValue = 15;
                                break;
                            case MinuteType.M30:
                                setting.DataRange.Term = ETerm.Minitus;
                                setting.DataRange.NValue = 30;
                                break;
                            case MinuteType.M60:
                                setting.DataRange.Term = ETerm.Hour;
                                setting.DataRange.NValue = 1;
                                break;
                            case MinuteType.M240:
                                setting.DataRange.Term = ETerm.Hour;
                                setting.DataRange.NValue = 4;
                                break;
                            case MinuteType.MN:
                                setting.DataRange.Term = ETerm.Minitus;
                                setting.DataRange.NValue = cs.TimeTypeValue;
                                break;

                        }
                        break;
                    }
                case TimeBigType.Day:
                    {
                        switch (cs.SelectedDayType)
                        {
                            case DayType.D1:
                                setting.DataRange.Term = ETerm.Day;
                                setting.DataRange.NValue = 1;
                                break;
                            case DayType.DN:
                                setting.DataRange.Term = ETerm.Day;
                                setting.DataRange.NValue = cs.TimeTypeValue;
                                break;
                        }
                        break;
                    }
                case TimeBigType.Month:
                    setting.DataRange.Term = ETerm.Month;
                    setting.DataRange.NValue = 1;
                    break;
                case TimeBigType.Week:
                    setting.DataRange.Term = ETerm.Week;
                    setting.DataRange.NValue = 1;
                    break;
                // Stored as 12 months; the reverse copy turns a month count of 12 or more back
                // into Year.
                case TimeBigType.Year:
                    setting.DataRange.Term = ETerm.Month;
                    setting.DataRange.NValue = 12;
                    break;
            }
            // Cast straight across, so the two range enums must keep matching numeric values.
            setting.DataRange.RangeType = (NativeDataRangeType)cs.RangeType;

            setting.SampleValue = cs.SampleNum;
            // The since-time enum runs one ahead of the range unit; e.g. a since type whose
            // integer is 3 gives unit 2, while integers of 1 or less leave unit and count unset.
            var stt = (int)(cs.SinceTimeType) - 1;
            if (stt > 0)
            {
                setting.SampleRangeUnit = (ERangeUnit)stt;
                setting.SampleUnitValue = cs.SinceTime;
            }
            setting.SampleStartDate = cs.StartDate;
            setting.SampleEndDate = cs.EndDate;
            setting.EnableSampleEndDate = cs.EnableEndDate;
            // Runs only after every sample field above has been assigned.
            setting.SampleSettingToDataRange(true);
            return setting;
        }

        /// <summary>
        /// Each part is copied only when its flag bit is set, so a caller can update the period
        /// without touching the range, or the reverse.
        /// </summary>
        public void CopyToCommoditySettingsEntity(DataRangeSetting src, CommoditySettingsEntity dest, EDataRangeCopyFlag flag)
        {
            if (flag.HasFlag(EDataRangeCopyFlag.Term))
            {
                // A term with no case below leaves the destination's period fields unchanged.
                switch (src.DataRange.Term)
                {
                    case ETerm.Tick:
                        dest.TimeBigType = TimeBigType.Second;
                        dest.SelectedSecondType = SecondType.T1;
                        break;
                    case ETerm.Seconds:
                        dest.TimeBigType = TimeBigType.Second;
                        // Only exactly 10 seconds maps to the preset; any other count, 1 included,
                        // becomes SN with the count kept.
                        if (src.DataRange.NValue == 10)
                            dest.SelectedSecondType = SecondType.S10;
                        else
                        {
                            dest.SelectedSecondType = SecondType.SN;
                            dest.TimeTypeValue = src.DataRange.NValue;
                        }
                        break;
                    case ETerm.Minitus:
                        dest.TimeBigType = TimeBigType.Minute;
                        // Counts of 60 and 240 pick the hour presets, so a round trip through the
                        // forward conversion turns them into Hour 1 and Hour 4.
                        switch (src.DataRange.NValue)
                        {
                            case 1: dest.SelectedMinuteType = MinuteType.M1; break;
                            case 5: dest.SelectedMinuteType = MinuteType.M5; break;
                            case 15: dest.SelectedMinuteType = MinuteType.M15; break;
                            case 30: dest.SelectedMinuteType = MinuteType.M30; break;
                            case 60: dest.SelectedMinuteType = MinuteType.M60; break;
                            case 240: dest.SelectedMinuteType = MinuteType.M240; break;
                            default:
                                dest.SelectedMinuteType = MinuteType.MN;
                                dest.TimeTypeValue = src.DataRange.NValue;
                                break;
                        }
                        break;
                    case ETerm.Hour:
                        dest.TimeBigType = TimeBigType.Minute;
                        switch (src.DataRange.NValue)
                        {
                            case 1: dest.SelectedMinuteType = MinuteType.M60; break;
                            case 4: dest.SelectedMinuteType = MinuteType.M240; break;
                            // Other hour counts become minutes; e.g. 2 hours is stored as MN with
                            // 120.
                            default: dest.SelectedMinuteType = MinuteType.MN; dest.TimeTypeValue = src.DataRange.NValue * 60; break;
                        }
                        break;
                    case ETerm.Day:
                        dest.TimeBigType = TimeBigType.Day;
                        if (src.DataRange.NValue == 1)
                            dest.SelectedDayType = DayType.D1;
                        else
                        {
                            dest.SelectedDayType = DayType.DN;
                            dest.TimeTypeValue = src.DataRange.NValue;
                        }
                        break;
                    case ETerm.Week:
                        // Only the type is set; the week count is dropped, as the forward
                        // conversion always uses 1.
                        dest.TimeBigType = TimeBigType.Week;
                        break;
                    case ETerm.Month:
                        // Counts of 12 or more become Year and others become Month, so counts
                        // other than 1 and 12 are not kept.
                        dest.TimeBigType = src.DataRange.NValue >= 12 ? TimeBigType.Year : TimeBigType.Month;
                        break;
                }
            }
            if (flag.HasFlag(EDataRangeCopyFlag.Range))
            {
                dest.RangeType = (RangeType)src.DataRange.RangeType;
                // Both casts truncate any fraction, and SinceTimeType is written as unit plus one
                // even when the forward conversion skipped the unit.
                dest.SampleNum = (int)src.SampleValue;
                dest.SinceTime = (int)src.SampleUnitValue;
                dest.SinceTimeType = (TimeBigType)(src.SampleRangeUnit + 1);
                dest.StartDate = src.SampleStartDate;
                dest.EndDate = src.SampleEndDate;
                dest.EnableEndDate = src.EnableSampleEndDate;
            }
        }

        /// <summary>
        /// Writes into the global commodity settings object in place.
        /// </summary>
        public void SetToDefaultCommoditySettingsEntity(DataRangeSetting dataRange, EDataRangeCopyFlag flag)
        {
            CopyToCommoditySettingsEntity(dataRange, SysGlobals.GlSysSettings.SysQuoteSettings.CommoditySettings, flag);
        }
        public DataRangeSetting GetDataRangeSettingFromDefault()
        {
            return ConveretToDataRangeSetting(SysGlobals.GlSysSettings.SysQuoteSettings.CommoditySettings);
        }
        /// <summary>
        /// Stores a GoodsLineSetting constructed from the argument rather than the argument itself;
        /// the getter below likewise returns one newly constructed from the stored value.
        /// </summary>
        public void SetToDefaultGoodsLineSetting(GoodsLineSetting setting)
        {
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GoodsLineSetting = new GoodsLineSetting(setting);
        }

        public GoodsLineSetting GetGoodsLineSettingFromDefault()
        {
            return new GoodsLineSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GoodsLineSetting);
        }
        /// <summary>
        /// Starts from the global commodity settings and trade defaults, then applies the
        /// category's trade and delegate defaults when the goods key's category has any.
        /// </summary>
        public GoodsSettingModel GetGoodsSettingModelFromDefault(GoodsKey goodsKey, bool bRangeClose = false)
        {
            GoodsSettingModel model = new GoodsSettingModel();
            model.DataRangeSetting = ConveretToDataRangeSetting(SysGlobals.GlSysSettings.SysQuoteSettings.CommoditySettings);
            if (bRangeClose)
            {
                // Measured before the overwrite below, so it records whether begin-end mode with
                // an end date was already in force.
                var changed = model.DataRangeSetting.RangeType != NativeDataRangeType.BEGINEND || model.DataRangeSetting.EnableSampleEndDate == false;
                model.DataRangeSetting.RangeType = NativeDataRangeType.BEGINEND;
                model.DataRangeSetting.EnableSampleEndDate = true;
                // The end becomes now when it is before 1970 or the mode had to change; the start
                // becomes one year before the end when it is before 1970 or not on an earlier
                // calendar day, e.g. a start on the end's day moves back a year.
                if (model.DataRangeSetting.SampleEndDate.Year < 1970 || changed)
                {
                    model.DataRangeSetting.SampleEndDate = DateTime.Now;
                }
                if (model.DataRangeSetting.SampleStartDate.Year < 1970 || model.DataRangeSetting.SampleStartDate.Date >= model.DataRangeSetting.SampleEndDate.Date)
                {
                    model.DataRangeSetting.SampleStartDate = model.DataRangeSetting.SampleEndDate.AddYears(-1);
                }
                // Rerun because the range and date fields changed after the first call inside
                // ConveretToDataRangeSetting.
                model.DataRangeSetting.SampleSettingToDataRange(true);
            }
            // A new GoodsKey is built from the argument rather than storing the argument itself.
            model.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(goodsKey);
            model.MappingSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.MappingSetting);
            model.GoodsLineSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GoodsLineSetting);
            model.AimSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.AimSetting);
            model.KChartGoodsDataSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting, true);


            NativeCategoryID categoryId = new NativeCategoryID();
            // Fills categoryId by reference; when no category setting is found, the model keeps
            // the trade and delegate settings it was created with.
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodsKey, ref categoryId, false);
            var categoryTradeSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId);
            if (categoryTradeSetting != null)
            {
                model.TradeSetting.CopyFrom(categoryTradeSetting.DefaultTradeSetting, true, true, true);
                model.DelegateSetting.CopyFrom(categoryTradeSetting.DefaultDelegateSetting);
            }
            return model;

        }

        /// <summary>
        /// The result may be null; MigrateGoodsTradeSetting checks for that.
        /// </summary>
        public CategoryTradeSetting GetCategoryTradeAndDelegateSetting(GoodsKey goodsKey)
        {
            NativeCategoryID tempSameNativeCategoryID = new NativeCategoryID();
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodsKey, ref tempSameNativeCategoryID, false);
            return SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(tempSameNativeCategoryID);
        }

        /// <summary>
        /// Overwrites each goods' trade and delegate settings with its category defaults; goods
        /// whose lookup returns null are logged and keep their own settings.
        /// </summary>
        public void MigrateGoodsTradeSetting(TradeUnitModel lsUnits)
        {
            foreach (var unit in lsUnits.Goods)
            {
                var setting = GetCategoryTradeAndDelegateSetting(unit.GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                if (setting == null)
                {
                    CyvaNix.Log.Logger.Warn("TradeUnit.MigrateGoodsTradeSetting GetCategoryTradeAndDelegateSetting(" + unit.Code + ") is NULL");
                    continue;
                }
                unit.GoodsSetting.TradeSetting.CopyFrom(setting.DefaultTradeSetting, true, true, true);
                unit.GoodsSetting.DelegateSetting.CopyFrom(setting.DefaultDelegateSetting);
            }
        }
        /// <summary>
        /// Returns the deserialized unit as object, possibly null. A unit with no name but an old
        /// name gets its names rebuilt from the old name, and one with no version is migrated to
        /// category defaults.
        /// </summary>
        public object GetImportPathTradeUnitObject(string path)
        {
            var vret = XmlSerialize.Deserialize<TradeUnitModel>(path, "TradeUnit", true);
            if (vret != null && string.IsNullOrEmpty(vret.UnitName) && !string.IsNullOrEmpty(vret.OldName))
            {
                vret.ResetNamesWithFileNameAndOldGroup(vret.OldName);
            }
            if (vret != null && string.IsNullOrEmpty(vret.UnitVersion))
            {
                MigrateGoodsTradeSetting(vret);
            }
            return vret;
        }

        public void SaveTradeUnit(TradeUnitModel tradeunit, string filename)
        {
            // Stamping the current version before writing means the file is not migrated again
            // when imported.
            tradeunit.UnitVersion = TradeUnitModel.UsedUnitVersion.ToString();
            XmlSerialize.Serializer(tradeunit, filename, true);
        }
    }
}
