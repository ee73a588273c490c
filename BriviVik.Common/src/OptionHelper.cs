/*
 * Static helpers that find a contract's depth-of-market tick entity and its underlying's tick,
 * then take last and mid prices from them for option pricing. GetTargetPrice chains
 * GetOptionTargetTick and GetTickPriceEx, and both option methods use it to feed
 * ContractPropertyCalc. CalcOptionData writes the computed contract property back into the tick.
 * SetCompositionData scales per-unit Greeks and royalty by the position size. No state is kept
 * between calls.
 */
using System;
using System.Linq;
using BriviVik.Modules.Entities;
using torsafen;
using BriviVik.Modules.Services;
using CyvaNix.Common;
using BriviVik.Modules.Entities.Option;
using BriviVik.Modules.Services.Option;

namespace BriviVik.Common
{
    public class OptionHelper
    {
        public static bool TryGetCodeProperty(string codeExchange, out NativeCodeProperty codeProperty, out string error)
        {
            // The service fills codeProperty by ref and reports failure as a message; a null or
            // empty message counts as success, so codeProperty should only be used when this
            // returns true.
            codeProperty = null;
            error = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodePropertyByCodeExchange(codeExchange, ref codeProperty);
            return string.IsNullOrEmpty(error);
        }

        /// <summary>
        /// 取得合约盘口数据对象
        /// </summary>
        /// <param name="codeExchange"></param>
        /// <returns></returns>
        public static TickDeepLevelEntity GetTickEntity(string codeExchange)
        {            
            // An unknown code yields null, and the method returns null instead of throwing, so
            // callers must check the result.
            var codeProperty = CodeIDExtensions.GetCodeProperty(codeExchange);
            if (codeProperty == null)
                return null;            

            return CodeIDExtensions.GetTickDeepLevelEntity(codeProperty.codeId);
        }

        /// <summary>
        /// 取得期权对应标的行情数据盘口
        /// </summary>
        /// <param name="tickEntity"></param>
        /// <returns></returns>
        public static TickDeepLevelEntity GetOptionTargetTick(TickDeepLevelEntity tickEntity)
        {
            // Any missing link in this chain (null tick, no contract property or no target code
            // ID) leaves targetCodeID null, and the method returns null.
            var targetCodeID = tickEntity?.GetContractProperty()?.GetTargetCodeID();
            if (!targetCodeID.HasValue)
                return null;
            
            return CodeIDExtensions.GetTickDeepLevelEntity(targetCodeID.Value);
        }

        /// <summary>
        /// 取得期权对应标的当前价和中间价
        /// </summary>
        /// <param name="tickEntity"></param>
        /// <returns></returns>
        public static Tuple<double, double> GetTargetPrice(TickDeepLevelEntity tickEntity)
        {            
            // When no underlying tick is found, GetTickPriceEx receives null and the result is (0,
            // 0).
            return GetTickPriceEx(GetOptionTargetTick(tickEntity));
        }

        /// <summary>
        /// 取得期权合约盘口当前价和中间价 
        /// </summary>
        /// <param name="tickEntity"></param>
        /// <returns></returns>
        public static Tuple<double, double> GetTickPriceEx(TickDeepLevelEntity tickEntity)
        {            
            // Both values default to 0, so a null entity gives (0, 0).
            double price = 0, middlePrice = 0;
            if (tickEntity != null)
            {
                price = tickEntity.Last;
                middlePrice = (tickEntity.Ask0 + tickEntity.Bid0) / 2.0;
                // An empty book such as Ask0 = Bid0 = 0 averages to zero within 0.000001, so the
                // last price is used as mid. Otherwise Ask0 10.2 and Bid0 10.0 give 10.1.
                middlePrice = NormalCommon.IsZero(middlePrice, 0.000001) ? price : middlePrice;
            }
               
            return new Tuple<double, double>(price, middlePrice);
        }

        public static void CalcOptionData(TickDeepLevelEntity tickEntity)
        {            
            if (tickEntity == null 
                || tickEntity.GetContractProperty() == null)
                return;

            var contractProperty = tickEntity.GetContractProperty();
            var tp = GetTargetPrice(tickEntity);
            // The strike stays 0 when the contract has no native option properties.
            double strikePrice = 0;
            if (contractProperty.NativeCodeProperty != null && contractProperty.NativeCodeProperty.optionProperty != null)
                strikePrice = contractProperty.NativeCodeProperty.optionProperty.strikePrice;
            // contractProperty is passed by ref, so Calc may replace it. Storing it back
            // afterwards keeps the tick holding the computed result.
            ContractPropertyCalc.Calc(ref contractProperty, tickEntity.Last, tp.Item1, tp.Item2, strikePrice);
            tickEntity.SetContractProperty(contractProperty);
        }

        public static void SetCompositionData(CompositionCalcEntity cce)
        {            
            if (cce == null 
                || cce.Tick == null 
                || cce.Tick.GetContractProperty() == null)
                return;

            double FRoyalty = 0;
            double Delta = 0, Gamma = 0, Vega = 0, Theta = 0, Rho = 0;
            int validDays = 0;

            var contractProperty = cce.Tick.GetContractProperty();
            // Calc receives the underlying's last and mid prices plus the position's own days and
            // volatility. It returns per-unit values through the ref arguments.
            var tp = GetTargetPrice(cce.Tick);
            validDays = cce.ValidDays;
            ContractPropertyCalc.Calc(contractProperty, validDays, tp.Item1, tp.Item2, cce.Volatility, 
                ref FRoyalty, ref Delta, ref Gamma, ref Vega, ref Theta, ref Rho);
            // Per-unit results are scaled by the position quantity; for example Delta 0.5 with
            // Number 10 stores 5.
            cce.Delta = Delta * cce.Number;
            cce.Gamma = Gamma * cce.Number;
            cce.Vega = Vega * cce.Number;
            cce.Theta = Theta * cce.Number;
            cce.Rho = Rho * cce.Number;
            cce.FutureRoyalty = FRoyalty * cce.Number;
        }
    }
}
