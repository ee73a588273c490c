// ReSharper disable once CheckNamespace
namespace System
{
    public static class StringFormatExtensions
    {
        /// <summary>
        /// string.Format(format, args)
        /// </summary>
        public static string FormatStr(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
