/*
 * Static helpers for option quotes. They resolve a contract's tick, follow an option's tick to its
 * underlying's tick, and reduce a tick to a last price and a fallback price. SetCompositionData
 * chains these: it takes the underlying prices for a position's option, passes them with days and
 * volatility to ContractPropertyCalc, and scales the resulting royalty and Greeks by the position
 * size.
 */
using System;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Option;
using CyvaNix.Common;

namespace BriviVik.Modules.Services.Option
{
    public class OptionHelper
    {
        /// <summary>
        /// 根据合约获取tickEntity
        /// </summary>
        /// <param name="codeExchange"></param>
        /// <returns></returns>
        public static TickDeepLevelEntity GetTickEntity(string codeExchange)
        {
            // A code with no contract property gives null rather than a tick.
            var codeProperty = codeExchange.GetCodeProperty();
            return codeProperty?.codeId.GetTickDeepLevelEntity();
        }

        /// <summary>
        /// 从期权Tick中获取标的Tick
        /// </summary>
        /// <param name="tickEntity">期权行情</param>
        /// <returns></returns>
        public static TickDeepLevelEntity GetOptionTargetTick(TickDeepLevelEntity tickEntity)
        {
            // A null tick, a missing property or a missing target code all end as null.
            var optCodeId = tickEntity?.GetContractProperty()?.GetTargetCodeID();
            if (optCodeId == null)
                return null;
            return optCodeId.Value.GetTickDeepLevelEntity();
        }

        /// <summary>
        /// 获取标的最新价与初始价
        /// </summary>
        /// <param name="tickEntity"></param>
        /// <returns></returns>
        public static Tuple<double, double> GetTargetPrice(TickDeepLevelEntity tickEntity)
        {
            // A null result from the target lookup goes through GetTickPriceEx's null case and
            // gives (0, 0).
            return GetTickPriceEx(GetOptionTargetTick(tickEntity));
        }

        /// <summary>
        /// Returns (last, mid), where mid equals last unless last is zero, and then it is the
        /// bid/ask midpoint. For example, last 0, ask 10 and bid 8 give (0, 9); last 9.5 gives
        /// (9.5, 9.5).
        /// </summary>
        public static Tuple<double, double> GetTickPriceEx(TickDeepLevelEntity tickEntity)
        {
            double last = 0;
            double mid = 0;
            if (tickEntity != null)
            {
                last = tickEntity.Last;
                mid = (tickEntity.Ask0 + tickEntity.Bid0) / 2;
                mid = NormalCommon.IsZero(last) ? mid : last;
            }
            return new Tuple<double, double>(last, mid);
        }

        public static void SetCompositionData(CompositionCalcEntity cce)
        {
            // Any missing input returns without touching cce, so its previous Greeks stay.
            if (cce == null || cce.Tick == null || cce.Tick.GetContractProperty() == null)
                return;
  

            double royalty = 0, delta = 0, gamma = 0, vega = 0, theta = 0, rho = 0;
            int day = 0;

            var contractProperty = cce.Tick.GetContractProperty();
            var targetPrices = GetTargetPrice(cce.Tick);

            day = cce.ValidDays;
            // Calc writes per-unit results into the ref locals; they stay 0 for any output it does
            // not set.
            ContractPropertyCalc.Calc(contractProperty, day, targetPrices.Item1, targetPrices.Item2, cce.Volatility, ref royalty, ref delta, ref gamma, ref vega, ref theta, ref rho);
            // Each per-unit result is scaled by the position count, e.g. delta 0.5 × Number 3 =
            // 1.5.
            cce.Delta = delta * cce.Number;
            cce.Gamma = gamma * cce.Number;
            cce.Vega = vega * cce.Number;
            cce.Theta = theta * cce.Number;
            cce.Rho = rho * cce.Number;
            cce.FutureRoyalty = royalty * cce.Number; // 期货权利金
        }
    }
}
