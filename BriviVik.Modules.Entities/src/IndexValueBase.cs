/*
 * Wraps plain values for plot charts so they can be sorted through IComparable and printed through
 * ToString according to an EPlotValueFormat. IndexValueBase<T> holds a Value fixed at construction
 * and a Format that can still change, defaulting to two decimals, and each subclass supplies its
 * own comparison. NumberValue renders doubles, turns NaN, infinities and the double extremes into
 * "-", and exposes static helpers that scale large numbers by ten thousand or one hundred million
 * and can show zero as "-". StringValue compares and prints strings unchanged.
 */
using System;
using CyvaNix.Common;

namespace BriviVik.Modules.Entities
{
    public abstract class IndexValueBase<T> : IIndexValue
    {
        /// <summary>
        /// default format value...
        /// </summary>
        public EPlotValueFormat Format { get; set; } = EPlotValueFormat.EPlotValueFormat_N2;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public IndexValueBase(T value)
        {
            this.Value = value;
        }

        public T Value { get; }

        /// <summary>
        /// Each subclass decides how to order operands of another type; both shown here return 1
        /// for them.
        /// </summary>
        public abstract int CompareTo(object obj);
    }

    /// <summary>
    ///  numeric value use double type
    /// </summary>
    public class NumberValue : IndexValueBase<double>, IComparable<NumberValue>
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="format"></param>
        public NumberValue(double value, EPlotValueFormat format) : base(value)
        {
            this.Format = format;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override int CompareTo(object value)
        {
            NumberValue casted;
            // Anything that is not a NumberValue, null included, compares as smaller, so this
            // instance sorts after it.
            if ((casted = value as NumberValue) != null)
            {
                return CompareTo(casted);
            }

            return 1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(NumberValue other)
        {
            if (other == null)
            {
                return 1;
            }

            // Ordering follows double.CompareTo, in which NaN sorts below every other number.
            return this.Value.CompareTo(other.Value);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // NaN, both infinities, double.MinValue and double.MaxValue print as "-" whatever
            // Format says.
            if (Double.IsNaN(this.Value) || Double.IsInfinity(this.Value) || Value.Equals(double.MinValue) || Value.Equals(double.MaxValue))
            {
                return LineString;
            }

            string s = string.Empty;
            // N0 to N4 map to fixed-point text with that many decimals, e.g. 3.14159 with N2 gives
            // "3.14". A format not listed here leaves s empty, so an empty string is returned.
            switch (this.Format)
            {
                case EPlotValueFormat.EPlotValueFormat_None:
                    s = this.Value.ToString();

                    break;
                case EPlotValueFormat.EPlotValueFormat_N0:
                    s = this.Value.ToString("F0");

                    break;
                case EPlotValueFormat.EPlotValueFormat_N1:
                    s = this.Value.ToString("F1");

                    break;
                case EPlotValueFormat.EPlotValueFormat_N2:
                    s = this.Value.ToString("F2");

                    break;
                case EPlotValueFormat.EPlotValueFormat_N3:
                    s = this.Value.ToString("F3");

                    break;
                case EPlotValueFormat.EPlotValueFormat_N4:
                    s = this.Value.ToString("F4");

                    break;
                case EPlotValueFormat.EPlotValueFormat_NString:
                    // NString delegates to the unit-scaling helper below, with showLine left at
                    // true.
                    s = TurnOverFormatString(this.Value);

                    break;
            }

            return s;
        }

        /// <summary>
        /// 千、万、亿转换
        /// </summary>
        /// <param name="value"></param>
        public static string TurnOverFormatString(IComparable value, bool showLine = true)
        {
            // Non-double input skips scaling and only gets the zero-to-"-" treatment, with the
            // result turned into text.
            if (!(value is double))
            {
                return NumericToEmptyString(value).ToString();
            }

            double numValue;
            var result = string.Empty;
            var v = (double)value;
            if (v.Equals(double.MaxValue))
            {
                return LineString; 
            }

            // The thresholds are strict and compare magnitudes, so the sign is kept. For example,
            // 123456789 gives "1.23亿", -25000 gives "-2.50万", and exactly 10000 falls to the last
            // branch as "10000.00".
            if (Math.Abs(v) > OneHundredMillion)
            {
                numValue = Convert.ToDouble(v / OneHundredMillion);
                result = string.Format("{0:F2}亿", numValue);
            }
            else if (Math.Abs(v) > TenThousand)
            {
                numValue = Convert.ToDouble(v / TenThousand);
                result = string.Format("{0:F2}万", numValue);
            }
            else
            {
                // The helper returns either the double itself, which F2 formats, or the "-"
                // string, which the format item prints unchanged. So 0 gives "-" when showLine is
                // true and "0.00" when it is false.
                result = string.Format("{0:F2}", NumericToEmptyString(value, showLine));
            }

            return result;
        }

        /// <summary>
        /// 0值的时候转为Empty
        /// </summary>
        /// <param name="numValue"></param>
        /// <returns></returns>
        public static object NumericToEmptyString(object numValue, bool showLine = true)
        {
            var empty = LineString;
            // Null always yields "-", even when showLine is false.
            if (numValue == null)
            {
                return empty;
            }

            var result = numValue;
            if (numValue is double)
            {
                var v = (double)numValue;
                // With showLine false, a zero double is returned unchanged. NaN, the infinities
                // and the extremes still become "-".
                if (!showLine && Math.Equals(v, 0d))
                {
                    result = numValue;
                }
                else if (Math.Equals(v, 0d) || Double.IsNaN(v) || Double.IsInfinity(v) || v.Equals(double.MinValue) || v.Equals(double.MaxValue))
                {
                    result = empty;
                }
            }
            else
            {
                decimal nnn;
                // On a failed parse, TryParse leaves nnn at zero, so any text that is not a
                // decimal number also becomes "-" when showLine is true. Non-double values are
                // otherwise returned unchanged.
                decimal.TryParse(numValue.ToString(), out nnn);
                if ((decimal.Zero == nnn) && showLine)
                {
                    result = empty;
                }
            }

            return result;
        }

        /// <summary>
        /// These are the divisors behind the 亿 and 万 suffixes in TurnOverFormatString.
        /// </summary>
        public static readonly double OneHundredMillion = 100000000d;
        public static readonly double TenThousand = 10000d;
        /// <summary>
        /// The shared placeholder returned for missing or unprintable values.
        /// </summary>
        private const string LineString = "-";
    }

    /// <summary>
    /// Represents the String value that hold in this plot value object, the default format value will be 
    /// set to EPlotValueFormat.EPlotValueFormat_None
    /// </summary>
    /// <remarks>Not used at the moment, implemented It to make class hierarchy conplete</remarks>
    public class StringValue : IndexValueBase<string>, IComparable<StringValue>
    {
        public StringValue(string value) : base(value)
        {
            // Strings ignore Format entirely, because ToString returns Value as it is.
            this.Format = EPlotValueFormat.EPlotValueFormat_None;
        }

        public override int CompareTo(object value)
        {
            StringValue casted;
            if ((casted = value as StringValue) != null)
            {
                return CompareTo(casted);
            }

            return 1;
        }

        public int CompareTo(StringValue other)
        {
            if (other == null)
            {
                return 1;
            }

            // string.CompareTo orders by the current culture's rules.
            return this.Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return this.Value;
        }

        /// <summary>
        /// A shared instance holding the same "-" placeholder that NumberValue prints.
        /// </summary>
        public static readonly StringValue Null = new StringValue("-");
    }
}
