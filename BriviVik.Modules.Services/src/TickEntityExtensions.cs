/*
 * Computes option figures for a tick and stores them back on it. The contract property is read,
 * passed by reference to ContractPropertyCalc.Calc with the last price, both target-price values
 * and the strike, then set on the tick again.
 */
using System.Linq;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services.Option;

namespace BriviVik.Modules.Services
{
    public static class TickEntityExtensions
    {
        public static void CalcOptionData(this TickDeepLevelEntity tickEntity)
        {
            if (tickEntity == null || tickEntity.GetContractProperty() == null)
            {
                return;
            }

            var contractProperty = tickEntity.GetContractProperty();
            var targetPrice = OptionHelper.GetTargetPrice(tickEntity);
            // The strike stays 0 when there is no native code or option property, and Calc still
            // runs.
            double strikePrice = 0;
            if(contractProperty.NativeCodeProperty != null && contractProperty.NativeCodeProperty.optionProperty != null)
            {
                strikePrice = contractProperty.NativeCodeProperty.optionProperty.strikePrice;
            }
            ContractPropertyCalc.Calc(ref contractProperty, tickEntity.Last, targetPrice.Item1, targetPrice.Item2, strikePrice);
            tickEntity.SetContractProperty(contractProperty);
        }
    }
}
