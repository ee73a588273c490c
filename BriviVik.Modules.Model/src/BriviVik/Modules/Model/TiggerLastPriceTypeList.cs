/*
 * Returns the three last-price trigger choices, Add, Reduce then Offset, as a new untyped Array
 * built on every call.
 */
using System;
using System.Collections.Generic;

namespace BriviVik.Modules.Model
{
    public class TiggerLastPriceTypeList
    {
        public static Array GetTiggerLastPriceType()
        {
            List<TiggerLastPriceType> list = new List<TiggerLastPriceType>()
            {
                TiggerLastPriceType.Add,TiggerLastPriceType.Reduce,TiggerLastPriceType.Offset
            };
            return list.ToArray();
        }
    }
}
