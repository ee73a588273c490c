/*
 * Turns column filter selections into one filter expression string, rebuilt on every read of a
 * FilterExpString property. CellFilterMessage compares one bracketed field against each text in
 * FilterTextList. MultiCellFilterMessage wraps each of its cell expressions in parentheses and
 * joins them with "and". RowFilterMessage wraps each of those groups and joins them with "or",
 * negating the whole when IsNeq is set. Values are always written as single-quoted text, even for
 * ">" and "<".
 */
using System.Collections.Generic;
using System.Text;

namespace DalnoTia.Modules.Entities.Account
{
    public class CellFilterMessage
    {
        public int PageCode { get; set; }
        public bool IsHistory { get; set; }
        public string FieldName { get; set; }
        public ECellFilterOpearateObject FilterObject { get; set; }
        public ECellFilterCompareMode FilterCompareMode { get; set; }

        public string FilterText { get; set; }

        /// <summary>
        /// With NEQ over several values this builds Not(a = x or a = y), so a row must match none;
        /// any other mode joins the values with "or".
        /// </summary>
        public string FilterExpString
        {
            get
            {
                var filterExpBuilder = new StringBuilder();
                // A single NEQ value skips this branch and gives a plain "<>" test. With FieldName
                // Code and values a and b, this branch gives Not([Code] = 'a' or [Code] = 'b'),
                // while mode EQ gives [Code] = 'a' or [Code] = 'b'.
                if (FilterTextList.Count > 1 && FilterCompareMode == ECellFilterCompareMode.NEQ)
                {
                    foreach (var variable in FilterTextList)
                    {
                        if (filterExpBuilder.Length > 0)
                        {
                            filterExpBuilder.Append(" or ");
                        }

                        filterExpBuilder.Append(FormartFilterString(ECellFilterCompareMode.EQ, variable));
                    }

                    // Not( is inserted only after the loop, so it wraps every joined term. The
                    // branch needs at least two values, so the parentheses never enclose an empty
                    // string.
                    filterExpBuilder.Insert(0, "Not(");
                    filterExpBuilder.Append(")");
                }
                else
                {
                    // An empty FilterTextList leaves the builder empty, so the property returns an
                    // empty string.
                    foreach (var variable in FilterTextList)
                    {
                        if (filterExpBuilder.Length > 0)
                        {
                            filterExpBuilder.Append(" or ");
                        }

                        filterExpBuilder.Append(FormartFilterString(FilterCompareMode, variable));
                    }
                }

                return filterExpBuilder.ToString();
            }
        }

        /// <summary>
        /// A mode outside the listed cases keeps the "=" default. A null filterText passes the ?.
        /// untouched and interpolates as nothing, giving [Field] = ''.
        /// </summary>
        private string FormartFilterString(ECellFilterCompareMode compareMode, string filterText)
        {
            // Single quotes are doubled so the value stays one quoted literal in the expression.
            filterText = filterText?.Replace("'", "''");
            var symBol = "=";
            switch (compareMode)
            {
                case ECellFilterCompareMode.EQ:
                    symBol = "=";
                    break;
                case ECellFilterCompareMode.NEQ:
                    symBol = "<>";
                    break;
                case ECellFilterCompareMode.GT:
                    symBol = ">";
                    break;
                case ECellFilterCompareMode.LT:
                    symBol = "<";
                    break;
                case ECellFilterCompareMode.Contains:
                    // Contains returns early in function form, for example Contains([Name], 'ab'),
                    // instead of the field-operator-value form below.
                    return $"Contains([{FieldName}], '{filterText}')";
                default:
                    break;
            }
            // With FieldName Price, mode GT and text 10, this gives [Price] > '10'.
            return $"[{FieldName}] {symBol} '{filterText}'";
        }

        public List<string> FilterTextList { get; set; }  = new List<string>();
    }

    public class MultiCellFilterMessage
    {
        public List<CellFilterMessage> CellFilters { get; set; } = new List<CellFilterMessage>();
       

        /// <summary>
        /// Column filters are joined with "and", so a row must pass every column.
        /// </summary>
        public string FilterExpString
        {
            get
            {
                var filterExpBuilder = new StringBuilder();
                // With no CellFilters the result is an empty string; two filters A and B give (A)
                // and (B).
                foreach (var variable in CellFilters)
                {
                    if (filterExpBuilder.Length > 0)
                    {
                        filterExpBuilder.Append(" and ");
                    }

                    filterExpBuilder.Append($"({variable.FilterExpString})");
                }
            
                return filterExpBuilder.ToString();
            }
        }
    }

    public class RowFilterMessage
    {
        //指当前过滤器是否为叉号过滤器
        public bool IsClear { get; set; }
        public bool IsNeq { get; set; }
        public List<MultiCellFilterMessage> RowFilters { get; set; } = new List<MultiCellFilterMessage>();
        /// <summary>
        /// Each group is parenthesised and joined with "or"; IsNeq negates the whole expression.
        /// </summary>
        public string FilterExpString
        {
            get
            {
                var filterExpBuilder = new StringBuilder();
                foreach (var variable in RowFilters)
                {
                    if (filterExpBuilder.Length > 0)
                    {
                        filterExpBuilder.Append(" or ");
                    }

                    filterExpBuilder.Append($"({variable.FilterExpString})");
                }

                // Negation comes after the join, so it covers every group, as in Not ((g1) or
                // (g2)).
                if (IsNeq)
                {
                    return $"Not ({filterExpBuilder})";
                }
                return filterExpBuilder.ToString();
            }
        }
    }
}
