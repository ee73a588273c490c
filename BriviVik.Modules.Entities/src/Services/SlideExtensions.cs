/*
 * Formats doubles as text with two fractional digits, either directly or after
 * ToPercentagePercentage converts them.
 */
using System;

namespace BriviVik.Modules.Entities.Services
{
    static class SlideExtensions
    {
        public static string ToFixed(this double value)
        {
            return value.ToFixedFraction(2);
        }

        public static string ToPPFixed(this double value)
        {
            return value.ToPercentagePercentage().ToFixed();
        }
    }
}
