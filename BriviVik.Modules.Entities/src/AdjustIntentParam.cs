/*
 * Carries a trade account together with one double value, both as public fields.
 */
using torsafen;

namespace BriviVik.Modules.Entities
{
    public class AdjustIntentParam
    {
        public NativeTradeAccountID TradeAcc;

        public double AdjustIntentData;
    }
}
