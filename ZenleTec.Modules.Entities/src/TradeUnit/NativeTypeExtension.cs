/*
 * Tests whether an integer layer flag has every bit of a given NativeLayerFlagType mask set.
 */
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public static class NativeTypeExtension
    {
        public static bool IsSingleQuoteFlagType(this int layerFlag, NativeLayerFlagType nativeQuoteFlagType)
        {
            // A multi-bit mask needs all of its bits: flag 4 with mask 6 gives 4, not 6, so false.
            if ((layerFlag & (int)nativeQuoteFlagType) == (int)nativeQuoteFlagType)
                return true;
            return false;
        }
    }
}
