/*
 * Field names carry a source prefix such as "IndexData." or "Mark.", and ColumnFieldType is a
 * closed set of instances, one per prefix, plus Common with none. Parse finds the kind from a
 * name, Convert adds the prefix and Revert removes it. Source maps a kind to a ColumnSource.
 * FileNameExtensions wraps the fixed instances as string extension methods.
 */
using System;
using System.Text;
using BriviVik.Common;
using BriviVik.Modules.Common.Model;

namespace DalnoTia.Modules.Quote.Model
{
    public sealed class ColumnFieldType
    {
        /// <summary>
        /// Common has an empty prefix, so it never matches and is Parse's fallback; Convert on it
        /// returns the name unchanged.
        /// </summary>
        public static readonly ColumnFieldType Common = new ColumnFieldType(string.Empty);
        public static readonly ColumnFieldType BasicData = new ColumnFieldType("BasicData.");
        public static readonly ColumnFieldType IndexData = new ColumnFieldType("IndexData.");
        public static readonly ColumnFieldType ExData = new ColumnFieldType("ExData.");
        public static readonly ColumnFieldType MarkData = new ColumnFieldType("Mark.");

        /// <summary>
        /// Common is left out on purpose. No prefix here starts another, so at most one can match.
        /// </summary>
        private static readonly ColumnFieldType[] CanTestItems = new[] {BasicData , IndexData , ExData , MarkData};

        private readonly string prefix;

        private ColumnFieldType(string prefix)
        {
            this.prefix = prefix;
        }

        /// <summary>
        /// Example: "IndexData.MA5" gives IndexData, and "Open" gives Common.
        /// </summary>
        public static ColumnFieldType Parse(string fieldName)
        {
            foreach (var item in CanTestItems)
            {
                if (item.IsMatch( fieldName))
                {
                    return item;
                }
            }
            return Common;
        }

        /// <summary>
        /// Uses culture-sensitive, case-sensitive StartsWith, so "indexdata.x" does not match
        /// IndexData.
        /// </summary>
        internal bool IsMatch(string fieldName)
        {
            if (string.IsNullOrEmpty(prefix)) { return false; }
            return fieldName.StartsWith(prefix);
        }

        public string Convert(string sourceFieldName)
        {
            return prefix + sourceFieldName;
        }

        /// <summary>
        /// Example: MarkData.Revert("Mark.Flag") gives "Flag", while a name without the prefix
        /// comes back unchanged.
        /// </summary>
        public string Revert(string fieldName)
        {
            if(IsMatch(fieldName)==false)
            {
                return fieldName;
            }
            return fieldName.Substring(prefix.Length);
        }

        /// <summary>
        /// Only IndexData maps to Index; every other kind, Common included, maps to BasicQuantData.
        /// </summary>
        public ColumnSource Source
        {
            get
            {
                if(ReferenceEquals(this , IndexData))
                {
                    return ColumnSource.Index;
                }
                return ColumnSource.BasicQuantData;
            }
        }
    }

    public static class FileNameExtensions
    {
        public static string AttachToIndexFieldName(this string sourceFieldName)
        {
            return ColumnFieldType.IndexData.Convert(sourceFieldName);
        }

        public static bool IsFieldNameAttachedToIndex(this string fieldName)
        {
            return ColumnFieldType.IndexData.IsMatch(fieldName);
        }

        public static bool IsFieldNameAttachedToMark(this string fieldName)
        {
            return ColumnFieldType.MarkData.IsMatch(fieldName);
        }

        public static bool IsFieldNameAttachedToBasicData(this string fieldName)
        {
            return ColumnFieldType.BasicData.IsMatch(fieldName);
        }

        public static bool IsFieldNameAttachedToExData(this string fieldName)
        {
            return ColumnFieldType.ExData.IsMatch(fieldName);
        }

        public static string RevertMarkFieldName(this string fieldName)
        {
            return ColumnFieldType.MarkData.Revert(fieldName);
        }
    }
}
