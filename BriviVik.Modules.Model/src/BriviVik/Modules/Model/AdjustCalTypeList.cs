/*
 * Returns the two calculation choices, Rounding then Rounddown, as a new untyped Array built on
 * every call.
 */
using System;
using System.Collections.Generic;

namespace BriviVik.Modules.Model
{
    public class AdjustCalTypeList
    {
        public static Array GetAdjustCalType()
        {
            List<AdjustCalType> list = new List<AdjustCalType>()
            {
                AdjustCalType.Rounding,AdjustCalType.Rounddown
            };
            return list.ToArray();
        }
    }
}
