/*
 * Pairs each value of an enum type with display text and caches the pairs once per type, and lets
 * a long be tested for enum flags. The text comes from a DescriptionAttribute if present, else
 * from the CyvaNix description attribute, else an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CyvaNix;

namespace BriviVik.Common
{
    public class EnumDescription<T> where T : System.Enum
    {
        public static readonly EnumDescription<T>[] Items;

        public T Value { get; }
        public string Description { get; }

        static EnumDescription()
        {
            // Must be assigned before Items is built, because ev reads it for every value.
            type = typeof(T);
            Items = Enum.GetValues(typeof(T)).Cast<T>()
                .Select(x => new EnumDescription<T>(x, ev(x))).ToArray();
        }
        private EnumDescription(T value, string desc)
        {
            Value = value; Description = desc;
        }

        /// <summary>
        /// The result follows the order of Items, not the input; repeated input values count once.
        /// </summary>
        public static IEnumerable<EnumDescription<T>> Filter(IEnumerable<T> values)
        {
            var hash = new HashSet<T>(values);
            return Items.Where(x => hash.Contains(x.Value)).ToArray();
        }

        /// <summary>
        /// Equality and hash depend on Value alone, ignoring Description.
        /// </summary>
        public override bool Equals(object obj)
        {
            EnumDescription<T> that = obj as EnumDescription<T>;
            return that != null && EqualityComparer<T>.Default.Equals(this.Value, that.Value);
        }

        public override int GetHashCode()
        {
            return -1937169414 + EqualityComparer<T>.Default.GetHashCode(this.Value);
        }

        static readonly Type type;
        internal static string ev(T value)
        {
            var attrs = type.GetField(value.ToString()).GetCustomAttributes(true);
            var desc = attrs.OfType<DescriptionAttribute>().FirstOrDefault();
            if (desc != null)
                return desc.Description;
            return attrs.OfType<CyvaNix.EnumDescriptionAttribute>().FirstOrDefault()?.Desc ?? string.Empty;
        }
    }
    public static class EnumExtensions
    {
        /// <summary>
        /// Parses the number's decimal text as T, so unnamed values work too; e.g. host 5 tested
        /// with flag 4 gives true.
        /// </summary>
        public static bool HasFlag<T>(this long host, T test) where T : Enum
        {
            return ((T)Enum.Parse(typeof(T), host.ToString(), true)).HasFlag(test);
        }
    }
}
