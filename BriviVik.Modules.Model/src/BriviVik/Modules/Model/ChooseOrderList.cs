/*
 * Returns the two order choices, NormalOrder then ReverseOrder, as a new untyped Array built on
 * every call.
 */
using System;
using System.Collections.Generic;

namespace BriviVik.Modules.Model
{
    public class ChooseOrderList
    {
        public static Array GetChooseOrder()
        {
            List<ChooseOrderEnum> list = new List<ChooseOrderEnum>()
            {
                ChooseOrderEnum.NormalOrder,ChooseOrderEnum.ReverseOrder
            };
            return list.ToArray();
        }
    }
}
