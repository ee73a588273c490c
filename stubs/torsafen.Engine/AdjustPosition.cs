// Stand-in for the native engine behind CAdjustPositionWrapper (the C++ half of torsafen is not here): the members
// of IAdjustPositionClr that called into native code. 
using System;
using System.Collections.Generic;
using torsafen.FutureBiz;

namespace torsafen
{
     partial class CAdjustPositionWrapper
    {
        public List<PlaceOrder> CalcAutoOpenCover(List<PlaceOrder> poList)
        {
            throw new NotSupportedException();
        }

        public List<PlaceOrder> BatchCalcAutoOpenCover(List<PlaceOrder> poList)
        {
            throw new NotSupportedException();
        }

        public List<PlaceOrder> ComputeOrderForCover(List<AdjustParam> param)
        {
            throw new NotSupportedException();
        }

        public List<PlaceOrder> ComputeOrderForReverse(List<AdjustParam> param)
        {
            throw new NotSupportedException();
        }

        public List<PlaceOrder> PositionsToOrdersByRatio(List<AdjustParam> param, string ratio, bool isRounding, bool isMiniOne)
        {
            throw new NotSupportedException();
        }

        public List<PlaceOrder> PositionsToOrdersByCapitalEntity(List<AdjustParam> param, double lastValue, double intentValue, bool isRounding, bool isMiniOne)
        {
            throw new NotSupportedException();
        }

        public List<PlaceOrder> BatchOrdersPositionsByCodeIds(List<AdjustParam> param)
        {
            throw new NotSupportedException();
        }

        public List<PlaceOrder> BatchOdersPotisionsByAccount(List<AdjustParam> param)
        {
            throw new NotSupportedException();
        }
    }
}
