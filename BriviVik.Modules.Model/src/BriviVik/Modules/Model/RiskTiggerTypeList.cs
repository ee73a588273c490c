/*
 * Returns the four trigger kinds, Capital, Offset, Percent then Price, as a new untyped Array
 * built on every call.
 */
using System;
using System.Collections.Generic;

namespace BriviVik.Modules.Model
{
    public class RiskTiggerTypeList
    {
        public static Array GetValues()
        {
            List<RiskTiggerType> list = new List<RiskTiggerType>()
            {
                RiskTiggerType.Capital,RiskTiggerType.Offset,RiskTiggerType.Percent,RiskTiggerType.Price,
            };
            return list.ToArray();
        }
    }
}
