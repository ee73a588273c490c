// Stand-in for the native contract-property lookup of the torsafen engine (the C++ half is not
// here): the contracts of market.xml (futures, an index and options on a future, each of its category), grouped
// in varieties (the letters of its code unless market.xml names one). A variety's main continuous contract
// (codeType FCT888) is its main contract. The exchanges of market.xml are all in the Shanghai time zone; every
// contract trades in the sessions of market.xml.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    public partial class CNativeCodeProperty
    {

        private static NativeError NoContract(string code)
        {
            return new NativeError(NativeErrCode.EN_INVALID_PARAM, "合约不存在: " + code);
        }

        private static NativeCategoryID CategoryOf(StandInEngine.Contract c)
        {
            return new NativeCategoryID { BigCategory = c.CodeId.category, ExchangeID = c.CodeId.exch, CategoryCode = c.Variety, CategoryName = c.VarietyName };
        }

        private static NativeCodeProperty PropertyOf(StandInEngine.Contract c)
        {
            // The price's decimals are the tick's (0.2 has one); the tick is minMove steps of 0.1^decDigits.
            int digits = (decimal.GetBits((decimal)c.MinMove)[3] >> 16) & 0xFF;
            return new NativeCodeProperty
            {
                codeId = c.CodeId, symbolName = c.Name, region = NativeTimeZone.TZ_AS_SHANGHAI, dealTimes = "|||" + ((string)StandInEngine.Market.Attribute("sessions")).Replace(',', ';') + "|||", decDigits = digits, priceScale = Math.Pow(0.1, digits), minMove = (int)Math.Round(c.MinMove * Math.Pow(10, digits)), bigPointValue = c.Multiplier, contractUnit = 1, marginRate = c.Margin,
                futureProperty = new NativeFutureProperty
                {
                    codeType = c.CodeType, categoryName = CategoryOf(c).CategoryName, relativeSymbol = c.Target,
                    expiredUtcTime = c.Expire == DateTime.MinValue ? 0 : new DateTimeOffset(c.Expire.AddHours(15)).ToUnixTimeMilliseconds(),
                },
                optionProperty = c.OptionType == NativeOptionType.OT_Unknown ? null : new NativeOptionProperty { opType = c.OptionType, opStyle = NativeOptionStyle.OS_American, strikePrice = c.Strike },
            };
        }

        /// <summary>The main continuous contract of the variety, or not found.</summary>
        private static NativeError MainOf(NativeExchange exch, string variety, ref NativeCodeID mainCodeId)
        {
            var main = StandInEngine.Contracts.FirstOrDefault(x => x.CodeType == NativeFutureCodeType.FCT888 && x.CodeId.exch == exch && x.Variety == variety);
            if (main == null)
            {
                return NoContract(variety);
            }
            mainCodeId = main.CodeId;
            return new NativeError();
        }

        public NativeError GetCodePropertyByCodeid(NativeCodeID source_codeid, long time, ref NativeCodeProperty codeproperty)
        {
            var c = StandInEngine.Find(source_codeid);
            if (c == null)
            {
                return NoContract(source_codeid.code ?? source_codeid.id.ToString());
            }
            codeproperty = PropertyOf(c);
            return new NativeError();
        }

        // codeExchange is "code.exchange" (032 CodeIDExtensions.GetCodeExch).
        public NativeError GetCodePropertyByCodeExchange(string codeExchange, long time, ref NativeCodeProperty codeproperty)
        {
            return GetCodePropertyByCodeid(new NativeCodeID { code = codeExchange.Split('.')[0] }, time, ref codeproperty);
        }
    }
}
