/*
 * Builds fixed, ordered lists of PlaceOrderPriceType values, one per method, for price-type
 * pickers. Each method fills a new List, then returns it as a PlaceOrderPriceType[] typed only as
 * Array, so callers must cast or enumerate elements as object. No state is shared, so calls can
 * come in any order, and each call hands out a fresh array that the caller may change without
 * affecting later calls.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Price type choices for each screen; list order is the display order.
    /// </summary>
    public class PlaceOrderPriceTypeList
    {
        /// <summary>
        /// Five entries in this order: upper limit, lower limit, midrange, average, last price;
        /// AppointPrice is not among them.
        /// </summary>
        public static Array GetValues()
        {
            List<PlaceOrderPriceType> list = new List<PlaceOrderPriceType>()
            {
                PlaceOrderPriceType.UpperLimitPrice,PlaceOrderPriceType.LowerLimitPrice,PlaceOrderPriceType.Midrange,PlaceOrderPriceType.Average,PlaceOrderPriceType.LastPrice,
            };
            return list.ToArray();
        }
        public static Array GetSystemPriceTypes()
        {
            List<PlaceOrderPriceType> list = new List<PlaceOrderPriceType>()
            {
                PlaceOrderPriceType.MyTopPrice,
                PlaceOrderPriceType.Midrange,
                PlaceOrderPriceType.OpponentPrice, //对价
            };
            return list.ToArray();
        }
        /// <summary>
        /// With the default true the result has five entries, AppointPrice, MyTopPrice,
        /// MyBottomPrice, Midrange, OpponentPrice; with false it has the last four of these.
        /// </summary>
        public static Array GetPoPriceTypes(bool withAppointPrice = true)
        {
            List<PlaceOrderPriceType> list = new List<PlaceOrderPriceType>()
            {
                PlaceOrderPriceType.MyTopPrice,
                PlaceOrderPriceType.MyBottomPrice,
                PlaceOrderPriceType.Midrange,
                PlaceOrderPriceType.OpponentPrice
            };

            // The list is built first and AppointPrice is inserted afterwards, so the other four
            // keep their relative order either way.
            if (withAppointPrice)
            {
                // The specified price goes first when it is included.
                list.Insert(0, PlaceOrderPriceType.AppointPrice);
            }

            return list.ToArray();
        }

        /// <summary>
        /// The withPattern argument has no effect on the result.
        /// </summary>
        public static Array GetPoPriceTypesEx(bool withPattern = false)
        {
            // Eleven entries; the first four match GetTriggerPoPriceTypes, and OpponentPrice comes
            // last here, after the Ins entries.
            List<PlaceOrderPriceType> list = new List<PlaceOrderPriceType>()
            {
                PlaceOrderPriceType.AppointPrice,
                PlaceOrderPriceType.MyTopPrice,
                PlaceOrderPriceType.MyBottomPrice,
                PlaceOrderPriceType.Midrange,
                PlaceOrderPriceType.UpperLimitPrice,
                PlaceOrderPriceType.LastPrice,
                PlaceOrderPriceType.TopIns,
                PlaceOrderPriceType.BottomIns,
                PlaceOrderPriceType.RIns,
                PlaceOrderPriceType.LIns,
                PlaceOrderPriceType.OpponentPrice
            };

            return list.ToArray();
        }
        /// <summary>
        /// Same as GetPoPriceTypes(true) without OpponentPrice, giving four entries.
        /// </summary>
        public static Array GetTriggerPoPriceTypes()
        {
            List<PlaceOrderPriceType> list = new List<PlaceOrderPriceType>()
            {
                PlaceOrderPriceType.AppointPrice,
                PlaceOrderPriceType.MyTopPrice,
                PlaceOrderPriceType.MyBottomPrice,
                PlaceOrderPriceType.Midrange
            };

            return list.ToArray();
        }
        /// <summary>
        /// Only two entries, AppointPrice then Midrange, so a picker bound to this has index 0 or
        /// 1.
        /// </summary>
        public static Array GetModeTriggerPriceTypes()
        {
            List<PlaceOrderPriceType> list = new List<PlaceOrderPriceType>()
            {
                PlaceOrderPriceType.AppointPrice,
                PlaceOrderPriceType.Midrange
            };

            return list.ToArray();
        }

        /// <summary>
        /// Same as GetPoPriceTypes(true) without MyBottomPrice: AppointPrice, MyTopPrice, Midrange,
        /// OpponentPrice.
        /// </summary>
        public static Array GetOpPriceType()
        {
            List<PlaceOrderPriceType> list = new List<PlaceOrderPriceType>()
            {
                PlaceOrderPriceType.AppointPrice,
                PlaceOrderPriceType.MyTopPrice,
                PlaceOrderPriceType.Midrange,
                PlaceOrderPriceType.OpponentPrice
            };

            return list.ToArray();
        }

        /// <summary>
        /// The withPattern argument has no effect on the result.
        /// </summary>
        public static Array GetStockOrderPriceTypes(bool withPattern = false)
        {
            // Twelve entries; the first four repeat GetOpPriceType in the same order, followed by
            // the limit and last prices and the SellAble and BusyAble entries.
            List<PlaceOrderPriceType> list = new List<PlaceOrderPriceType>()
            {
                PlaceOrderPriceType.AppointPrice,
                PlaceOrderPriceType.MyTopPrice,
                PlaceOrderPriceType.Midrange,
                PlaceOrderPriceType.OpponentPrice,
                PlaceOrderPriceType.UpperLimitPrice,
                PlaceOrderPriceType.LastPrice,
                PlaceOrderPriceType.SellAble0,
                PlaceOrderPriceType.SellAble3,
                PlaceOrderPriceType.SellAble6,
                PlaceOrderPriceType.SellAble9,
                PlaceOrderPriceType.BusyAble3,
                PlaceOrderPriceType.BusyAble6
            };

            return list.ToArray();
        }
    }
}
