/*
 * Converts FutureBiz enums for position type, trading aim and direction into the matching native
 * close, hedge and side flags. Each of the three static methods is a stateless switch with an
 * unknown fallback, so they can be called in any order and from any thread.
 */
using DevExpress.XtraGrid.Columns;
using torsafen;
using FutureBiz = torsafen.FutureBiz;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services.Futures;
using SELREREX.TradeChart;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Model.Trade;

namespace BriviVik.Modules.Smart.Common
{
    public static class EnumTransHelper
    {
        /// <summary>
        /// Any position type not listed maps to NativeCloseFlag_Unknown.
        /// </summary>
        public static NativeCloseFlag Trans2NativeCloseFlag(FutureBiz.PositionType type)
        {
            switch (type)
            {
                case FutureBiz.PositionType.Open:
                    {
                        return NativeCloseFlag.COMBOFFSET_OPEN;
                    }
                case FutureBiz.PositionType.Cover:
                    {
                        return NativeCloseFlag.COMBOFFSET_CLOSE;
                    }
                // CoverAutoOpenClose gets its own auto-close flag rather than the plain close
                // flag.
                case FutureBiz.PositionType.CoverAutoOpenClose:
                    {
                        return NativeCloseFlag.COMBOFFSET_CLOSE_AUTO;
                    }
            }
            // Reached for any position type without a case above, so an unlisted value yields
            // COMBOFFSET_UNKNOWN instead of throwing.
            return NativeCloseFlag.COMBOFFSET_UNKNOWN;
        }
        /// <summary>
        /// Maps each of the four listed aim types to its native hedge flag; any other aim value
        /// falls through to HEDGE_UNKNOWN.
        /// </summary>
        public static NativeHedgeFlag Trans2NativeHedgeFlag(FutureBiz.AimType aimType)
        {
            switch (aimType)
            {

                case FutureBiz.AimType.Speculate:
                    {
                        return NativeHedgeFlag.HEDGE_SPECULATIO;

                    }
                case FutureBiz.AimType.Arbitrage:
                    {
                        return NativeHedgeFlag.HEDGE_ARBITRAGE;
                    }
                case FutureBiz.AimType.MarketMaker:
                    {
                        return NativeHedgeFlag.HEDGE_MAREKTMAKER;
                    }
                case FutureBiz.AimType.Hedging:
                    {
                        return NativeHedgeFlag.HEDGE_HEDGE;
                    }
            }

            return NativeHedgeFlag.HEDGE_UNKNOWN;

        }

        /// <summary>
        /// Default and any unlisted direction both give NativeSide_Unknown.
        /// </summary>
        public static NativeSide Trans2NativeSide(FutureBiz.Direct direct)
        {
            switch (direct)
            {

                case FutureBiz.Direct.Buy:
                {
                    return NativeSide.S_BUY;

                }
                case FutureBiz.Direct.Sell:
                    {
                        return NativeSide.S_SELL;
                    }
                // UnknownDirect is listed explicitly but gives the same S_UNKNOWN as the fallback
                // below.
                case FutureBiz.Direct.UnknownDirect:
                    {
                        return NativeSide.S_UNKNOWN;
                    }
            }

            // Reached only for direction values with no case above.
            return NativeSide.S_UNKNOWN;
        }
    }
}
