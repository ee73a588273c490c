/*
 * Turns position adjustment requests into orders: every method takes a list and returns a list of
 * PlaceOrder.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using torsafen.FutureBiz;

namespace torsafen
{
    public interface IAdjustPositionClr
    {
        // Methods
        List<PlaceOrder> CalcAutoOpenCover(List<PlaceOrder> poList);
        List<PlaceOrder> BatchCalcAutoOpenCover(List<PlaceOrder> poList);
        List<PlaceOrder> ComputeOrderForCover(List<AdjustParam> param);
        List<PlaceOrder> ComputeOrderForReverse(List<AdjustParam> param);
        /// <summary>
        /// Both bool flags marshal as one byte, not the default four-byte Windows BOOL.
        /// </summary>
        List<PlaceOrder> PositionsToOrdersByRatio(List<AdjustParam> param, string ratio, [MarshalAs(UnmanagedType.U1)] bool isRounding, [MarshalAs(UnmanagedType.U1)] bool isMiniOne);
        /// <summary>
        /// lastValue and intentValue take the place of the ratio string in
        /// PositionsToOrdersByRatio.
        /// </summary>
        List<PlaceOrder> PositionsToOrdersByCapitalEntity(List<AdjustParam> param, double lastValue, double intentValue, [MarshalAs(UnmanagedType.U1)] bool isRounding, [MarshalAs(UnmanagedType.U1)] bool isMiniOne);
        List<PlaceOrder> BatchOrdersPositionsByCodeIds(List<AdjustParam> param);
        List<PlaceOrder> BatchOdersPotisionsByAccount(List<AdjustParam> param);
    }
}
