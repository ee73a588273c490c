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
                case FutureBiz.PositionType.PositionType_Open:
                    {
                        return NativeCloseFlag.NativeCloseFlag_Open;
                    }
                case FutureBiz.PositionType.PositionType_Close:
                    {
                        return NativeCloseFlag.NativeCloseFlag_Close;
                    }
                case FutureBiz.PositionType.PositionType_Force_Close:
                    {
                        // A forced close is sent as ReduceAndStop, not as a plain Close.
                        return NativeCloseFlag.NativeCloseFlag_ReduceAndStop;
                    }
            }
            return NativeCloseFlag.NativeCloseFlag_Unknown;
        }
        public static NativeHedgeFlag Trans2NativeHedgeFlag(FutureBiz.AimType aimType)
        {
            switch (aimType)
            {

                case FutureBiz.AimType.Speculate:
                    {
                        // Speculation maps to the Total hedge flag, not to a speculation flag.
                        return NativeHedgeFlag.NativeHedgeFlag_Total;

                    }
                case FutureBiz.AimType.Arbitrage:
                    {
                        return NativeHedgeFlag.NativeHedgeFlag_Spread;
                    }
                // Bargin maps to the Cover flag.
                case FutureBiz.AimType.Bargin:
                    {
                        return NativeHedgeFlag.NativeHedgeFlag_Cover;
                    }
                case FutureBiz.AimType.Hedge:
                    {
                        return NativeHedgeFlag.NativeHedgeFlag_Hedge;
                    }
            }

            return NativeHedgeFlag.NativeHedgeFlag_Unknown;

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
                    return NativeSide.NativeSide_Buy;

                }
                case FutureBiz.Direct.Sell:
                    {
                        return NativeSide.NativeSide_Sell;
                    }
                case FutureBiz.Direct.Default:
                    {
                        return NativeSide.NativeSide_Unknown;
                    }
            }

            return NativeSide.NativeSide_Unknown;
        }
    }
}
