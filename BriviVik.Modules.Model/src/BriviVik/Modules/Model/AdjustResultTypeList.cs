/*
 * Returns the two result choices, MiniOne then MiniZero, as a new untyped Array built on every
 * call.
 */
using System;
using System.Collections.Generic;

namespace BriviVik.Modules.Model
{
    public class AdjustResultTypeList
    {
        public static Array GetAdjustResultType()
        {
            List<AdjustResultType> list = new List<AdjustResultType>()
            {
                AdjustResultType.MiniOne,AdjustResultType.MiniZero
            };
            return list.ToArray();
        }
    }
}
