/*
 * Computes option figures for a contract entity. The first Calc takes market prices and obtains a
 * volatility from NativeCommon.ImpliedVolatility. It then fills intrinsic and time value, passes
 * that volatility to NativeCommon.OptionsComplex and writes the results onto the entity. The
 * second Calc makes the same OptionsComplex call with caller-supplied days and volatility, and
 * returns the results through ref parameters. Both overloads pick the asset code via GetAssetType
 * and zero all outputs when OptionsComplex returns anything but 1.
 */
using System;
using System.Linq;
using BriviVik.Modules.Entities;
using torsafen;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Services.Option
{
    public class ContractPropertyCalc
    {

        /// <summary>
        /// Requires pe.NativeCodeProperty.optionProperty to be set, since nothing here checks for
        /// null. targetPriceEx feeds only the volatility call, while targetPrice feeds intrinsic
        /// value and OptionsComplex.
        /// </summary>
        public static void Calc(ref ContractPropertyEntity pe, double optionPrice, double targetPrice, double targetPriceEx, double strikePrice)
        {
            //默认波动率近似
            double volatility = 5;
            NativeOptionType opType = pe.NativeCodeProperty.optionProperty.opType;
            NativeOptionStyle opStyle = pe.NativeCodeProperty.optionProperty.opStyle;
            double innerVol = DataManager.Instance.NativeCommon.ImpliedVolatility(pe.ValidDays, strikePrice, targetPriceEx, volatility, optionPrice, opType, opStyle);

            pe.InnerVol = innerVol;
            pe.InnerValue = Intrinsic(targetPrice, strikePrice, opType);
            // Premium minus intrinsic value: a call at target 12, strike 10, price 3 gives inner
            // value 2 and time value 1. It goes negative if optionPrice is below intrinsic.
            pe.TimeValue = optionPrice - pe.InnerValue;

            double averagePrice = 0.0;
            double delta = 0.0;
            double gamma = 0.0;
            double vega = 0.0;
            double theta = 0.0;
            double rho = 0.0;


            double aType = GetAssetType(pe.CodeID);
            // The freshly computed innerVol goes in the slot where the other overload passes the
            // caller's volatility.
            if (1 != DataManager.Instance.NativeCommon.OptionsComplex(aType, pe.ValidDays, strikePrice, targetPrice,
                           volatility, 0, 0, innerVol, opType, opStyle,
                           ref averagePrice, ref delta, ref gamma, ref vega, ref theta, ref rho))
            {
                averagePrice = 0;
                delta = 0;
                gamma = 0;
                vega = 0;
                theta = 0;
                rho = 0;
            }

            pe.AbstractPrice = averagePrice;
            pe.Delta = delta;
            pe.Gamma = gamma;
            pe.Vega = vega;
            pe.Theta = theta;
            // Rho is stored scaled by 100 here, while the other overload returns it unscaled.
            pe.Rho = rho * 100;

        }


        /// <summary>
        /// Stock maps to 3, spot (bullion) to 4, and every other category to 1.
        /// </summary>
        public static double GetAssetType(NativeCodeID codeID)
        {
            double aType = 1;
            if(codeID.category ==NativeCategory.CategoryStocks)
            {
                aType = 3;
            }
            else if(codeID.category ==NativeCategory.CategorySpotTrans)
            {
                aType = 4;
            }

            return aType;
        }



        /// <summary>
        /// A null pe returns immediately and leaves the ref outputs unchanged. Without an option
        /// property, strike 0 and default type and style are used.
        /// </summary>
        public static void Calc(ContractPropertyEntity pe, double validDays, double targetPrice, double targetPriceEx, double volatility, ref double abstractPrice, ref double delta, ref double gamma, ref double vega, ref double theta, ref double rho)
        {
            if (pe == null)
                return;

            //默认波动率近似
            double volatilityRidx = 5;
            NativeOptionType opType = default(NativeOptionType);
            NativeOptionStyle opStyle = default(NativeOptionStyle);

            int reserve = 0;
            int reserve1= 0;

            double aType = GetAssetType(pe.CodeID);
            double strikePrice = 0;
            if(pe.NativeCodeProperty != null && pe.NativeCodeProperty.optionProperty != null)
            {
                strikePrice = pe.NativeCodeProperty.optionProperty.strikePrice;
                opType = pe.NativeCodeProperty.optionProperty.opType;
                opStyle = pe.NativeCodeProperty.optionProperty.opStyle;
            }

            // The zeroes passed as reserve and reserve1 match the literal zeroes in the first
            // overload.
            if (1 != DataManager.Instance.NativeCommon.OptionsComplex(aType, validDays, strikePrice, targetPrice,
                            volatilityRidx, reserve, reserve1, volatility, opType, opStyle,
                            ref abstractPrice, ref delta, ref gamma, ref vega, ref theta, ref rho))
            {
                abstractPrice = 0;
                delta = 0;
                gamma = 0;
                vega = 0;
                theta = 0;
                rho = 0;
            }
        }


        public static double Intrinsic(double assetPr, double strikePr, NativeOptionType optionType)
        {
            double resultPrice = 0;
            // Any type other than OT_Call is priced as a put.
            if (optionType == NativeOptionType.OT_Call)
            {
                resultPrice = assetPr - strikePr;
            }
            else
            {
                resultPrice = strikePr - assetPr;
            }
            // Clamps out-of-the-money cases: a put with strike 10 and asset 12 gives -2, which
            // becomes 0.
            return Math.Max(resultPrice, 0);
        }


    }
}
