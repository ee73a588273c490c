/*
 * Builds user index code settings with a default base period of one year before today, optionally
 * filled from a goods key's code ID.
 */
using System;
using BriviVik.Modules.Model.Quote;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Common.Quote
{
    public static class UserIndexCodeSettingFactory
    {
        public static UserIndexCodeSetting CreateFrom(GoodsKey goodsKey)
        {
            if (goodsKey == null)
            {
                // A null key gives null, not a default setting.
                return null;
            }
            var @this = CreateDefault();
            @this.FillCodePorperty(goodsKey.nCodeID);
            return @this;
        }

        public static DateTime GetDefaultBasePeriod()
        {
            // Uses local midnight, so repeated calls on the same day give the same value.
            return DateTime.Today.AddYears(-1);
        }

        public static UserIndexCodeSetting CreateDefault()
        {
            return new UserIndexCodeSetting { DtBasePeriod = GetDefaultBasePeriod() };
        }
    }
}
