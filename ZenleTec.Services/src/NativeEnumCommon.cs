/*
 * Builds lists of enum values paired with display text for the native torsafen enums. The
 * Type-based overloads read Enum.GetValues, drop values by position or by listed integer, and pass
 * what is left to the List<Enum> overload. That overload asks GetNativeDesciption for each value's
 * text. GetNativeDesciption picks a converter by the value's full type name, and any type it does
 * not list gets an empty string. nEnumRedundantNum is the count of trailing values each Type-based
 * overload trims.
 */
using System;
using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Services
{
    /// <summary>
    /// native 枚举类本地化公共实现
    /// </summary>
    public class NativeEnumCommon
    {
        //native枚举类中存在的冗余个数
        private static readonly int nEnumRedundantNum = 0;

        /// <summary>
        /// 将枚举类型转为列表类型, 默认取标准描述
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IList<KeyValuePair<Enum, String>> NativeEnumToList(System.Type type, EDesciptionType dType = EDesciptionType.Desciption)
        {
            // GetValues orders by the values' unsigned magnitude, not by declaration, so "first"
            // and "last" in these overloads mean smallest and largest value; type must be an enum
            // type or GetValues throws ArgumentException.
            Array values = Enum.GetValues(type); //、获取的值

            //当数组中的值不足排除冗余值, 直接返回
            if (values.Length <= nEnumRedundantNum)
            {
                return new List<KeyValuePair<Enum, string>>();
            }

            List<Enum> enums = new List<Enum>();
            // The loop stops short of the last nEnumRedundantNum entries; with the count at 0 it
            // runs over every value.
            for (int i = 0; i < values.Length - nEnumRedundantNum; i++)
            {
                enums.Add((Enum)values.GetValue(i));
            }

            return NativeEnumToList(enums, dType);
        }

        /// <summary>
        /// 将枚举类型转为列表类型, 排除第一个,默认取标准描述
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dType"></param>
        /// <returns></returns>
        public static IList<KeyValuePair<Enum, String>> NativeEnumToListDisFirst(System.Type type, EDesciptionType dType = EDesciptionType.Desciption)
        {
            Array values = Enum.GetValues(type); //、获取的值
            // One more than the redundant count because the first value is also removed; an enum
            // with that many values or fewer gives an empty list, e.g. a one-value enum when the
            // count is 0.
            int disNum = (nEnumRedundantNum + 1);
            
            //当数组中的值不足排除冗余值, 直接返回
            if (values.Length <= disNum)
            {
                return new List<KeyValuePair<Enum, string>>();
            }

            List<Enum> enums = new List<Enum>();
            // Example: values A, B, C, D, E with count 0 loop i = 1..4 and keep B, C, D, E.
            for (int i = 1; i < values.Length - nEnumRedundantNum; i++) //去除i=0以及后面的冗余值
            {
                enums.Add((Enum)values.GetValue(i));
            }

            return NativeEnumToList(enums, dType);
        }

        /// <summary>
        /// 将枚举类型转为列表类型, 排除最后一个, 默认取标准描述
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dType"></param>
        /// <returns></returns>
        public static IList<KeyValuePair<Enum, String>> NativeEnumToListDisLast(System.Type type, EDesciptionType dType = EDesciptionType.Desciption)
        {
            Array values = Enum.GetValues(type); //、获取的值
            // Same threshold as NativeEnumToListDisFirst, here because the last value is removed
            // as well as the redundant tail.
            int disNum = (nEnumRedundantNum + 1);

            //当数组中的值不足排除冗余值, 直接返回
            if (values.Length <= disNum)
            {
                return new List<KeyValuePair<Enum, string>>();
            }

            List<Enum> enums = new List<Enum>();
            // Example: values A, B, C, D, E with count 0 loop i = 0..3 and keep A, B, C, D.
            for (int i = 0; i < values.Length - 1 - nEnumRedundantNum; i++) //去除最后一个及最后的冗余值
            {
                enums.Add((Enum)values.GetValue(i));
            }

            return NativeEnumToList(enums, dType);
        }

        /// <summary>
        /// 将枚举类型转为列表类型, 排除需要去掉的枚举值, 默认取标准描述
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dType"></param>
        /// <returns></returns>
        public static IList<KeyValuePair<Enum, String>> NativeEnumToList(System.Type type, List<int> DisGetEnums, EDesciptionType dType = EDesciptionType.Desciption)
        {
            // Exclusion here goes by integer value rather than by position, so the caller lists
            // the numbers to leave out.
            Array values = Enum.GetValues(type); //、获取的值

            //当数组中的值不足排除冗余值, 直接返回
            if (values.Length <= nEnumRedundantNum)
            {
                return new List<KeyValuePair<Enum, string>>();
            }

            List<Enum> enums = new List<Enum>();
            for (int i = 0; i < values.Length - nEnumRedundantNum; i++)
            {
                // Unboxing to int needs an enum whose underlying type is int, or an
                // InvalidCastException is thrown; DisGetEnums must not be null, and each value
                // costs a linear Contains scan. Example: excluding [0] from values 0, 1, 2 keeps 1
                // and 2.
                if (!DisGetEnums.Contains((int)values.GetValue(i))) //需要获取才存储
                {
                    enums.Add((Enum)values.GetValue(i));
                }
            }

            return NativeEnumToList(enums, dType);
        }

        /// <summary>
        /// 将枚举类型转为列表类型
        /// </summary>
        /// <param name="enums"></param>
        /// <param name="dType"></param>
        /// <returns></returns>
        public static IList<KeyValuePair<Enum, String>> NativeEnumToList(List<Enum> enums, EDesciptionType dType = EDesciptionType.Desciption)
        {
            // The output keeps the input order and any duplicates, one pair per input value; an
            // empty input gives an empty list.
            IList<KeyValuePair<Enum, string>> map = new List<KeyValuePair<Enum, string>>();

            foreach (Enum value in enums)
            {
                map.Add(new KeyValuePair<Enum, string>(value, GetNativeDesciption(value, dType)));
            }

            return map;
        }

        /// <summary>
        /// 此方法从native获取该枚举类型的描述信息:case表示返回类型
        /// </summary>
        /// <param name="value"></param>
        /// <param name="dType"></param>
        /// <returns></returns>
        public static String GetNativeDesciption(Enum value, EDesciptionType dType = EDesciptionType.Desciption)
        {
            // Stays empty for any enum type without a case below.
            string strDesc = string.Empty; //返回字符串

            // Matches the full type name, so only torsafen enums listed here get text; any other
            // enum gets an empty string and no error is raised.
            switch (value.GetType().ToString())
            {
                case "torsafen.NativeCloseFlag":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeCloseFlag)value);
                    break;
                case "torsafen.NativeHedgeFlag":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeHedgeFlag)value);
                    break;
                case "torsafen.NativeCategory":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeCategory)value);
                    break;
                case "torsafen.NativeExchange":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeExchange)value);
                    break;
                case "torsafen.NativeMarketType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeMarketType)value);
                    break;
                case "torsafen.NativeMoneyMark":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeMoneyMark)value);
                    break;
                case "torsafen.NativeOrderStatus":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeOrderStatus)value);
                    break;
                case "torsafen.NativePriceType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativePriceType)value);
                    break;
                case "torsafen.NativeServiceType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeServiceType)value);
                    break;
                case "torsafen.NativeSide":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeSide)value);
                    break;
                case "torsafen.NativeStrategyType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeStrategyType)value);
                    break;
                case "torsafen.NativeTBLReturnType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeTBLReturnType)value);
                    break;
                case "torsafen.NativeSyncRuleType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeSyncRuleType)value);
                    break;
                case "torsafen.NativeOptimizeFlag":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeOptimizeFlag)value);
                    break;
                case "torsafen.NativeOptimizeStatus":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeOptimizeStatus)value);
                    break;
                case "torsafen.NativeSlidingUnitType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeSlidingUnitType)value);
                    break;
                case "torsafen.NativeOrderOperatorType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeOrderOperatorType)value);
                    break;
                case "torsafen.NativePriceMode":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativePriceMode)value);
                    break;
                case "torsafen.NativePlotType":
                    // Plot types and, below, TBL data types are rendered with ConvertToName rather
                    // than ConvertToDescription.
                    strDesc = CNativeEnumConvert.ConvertToName((NativePlotType)value);
                    break;
                case "torsafen.NativeTBLDataType":
                    strDesc = CNativeEnumConvert.ConvertToName((NativeTBLDataType)value);
                    break;
                case "torsafen.NativeSequenceType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeSequenceType)value);
                    break;
                case "torsafen.NativeTimeZone":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeTimeZone)value);
                    break;
                case "torsafen.NativeNightTradeType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeNightTradeType)value);
                    break;
                case "torsafen.NativeRuleStyleType":
                    strDesc = CNativeEnumConvert.ConvertToDescription((NativeRuleStyleType)value);
                    break;
                default:
                    break;
            }

            return strDesc;
        }
    }
}
