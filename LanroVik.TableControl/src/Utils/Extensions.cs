/*
 * Maps the table's HorzAlignment values to GDI+ StringAlignment for horizontal and vertical text
 * placement, and sorts an IQueryable by a list of column sort settings. The OrderBy extension
 * walks the columns in list order, adding OrderBy or OrderByDescending for the first column that
 * has a FieldName and ThenBy variants for the ones after it. Dotted FieldName paths are resolved
 * to property-access expressions by reflection, while Custom columns and paths that cannot be
 * resolved sort the element itself with the supplied comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using LanroVik.TableControl.Element;
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;

namespace LanroVik.TableControl.Utils
{
    static public class Extensions
    {
        /// <summary>
        /// Center and Far map directly; Near and any other value give Near.
        /// </summary>
        public static StringAlignment ToHStringAlignment(this HorzAlignment horzAlignment)
        {
            StringAlignment result = StringAlignment.Near;
            switch (horzAlignment)
            {
                case HorzAlignment.Center:
                    {
                        result = StringAlignment.Center;
                        break;
                    }
                case HorzAlignment.Far:
                    {
                        result = StringAlignment.Far;
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Unlike the horizontal mapping, the default here is Center: only Near and Far change it,
        /// and Center or any other value stays centered.
        /// </summary>
        public static StringAlignment ToVStringAlignment(this HorzAlignment horzAlignment)
        {
            StringAlignment result = StringAlignment.Center;
            switch (horzAlignment)
            {
                case HorzAlignment.Near:
                    {
                        result = StringAlignment.Near;
                        break;
                    }
                case HorzAlignment.Far:
                    {
                        result = StringAlignment.Far;
                        break;
                    }
            }

            return result;
        }

    }

    /// <summary>
    /// Pairs a column with the comparer used when that column sorts in Custom mode or its FieldName
    /// cannot be resolved.
    /// </summary>
    public class CustomColumnSortInfo<T>
    {
        public TableColumn Column { get; set; }

        public IComparer<T> Comparer { get; set; }
    }

    public static class IQueryableExtension
    {
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> query, List<CustomColumnSortInfo<T>> sortColumnInfos)
        {
            string methodAsc = "OrderBy";
            string methodDesc = "OrderByDescending";

            // All sort calls are chained onto this one expression, and the query is created once
            // at the end, so a null or empty list yields the same query unsorted.
            Expression resultExpression = query.Expression;

            if (sortColumnInfos != null)
            {
                foreach (var columnSortInfo in sortColumnInfos)
                {
                    // Any order other than Ascending, including None, sorts descending.
                    string methodName = (columnSortInfo.Column.SortOrder == SortOrder.Ascending) ? methodAsc : methodDesc;
                    Type type = query.ElementType;

                    // Columns with an empty FieldName are skipped and do not use up the first
                    // OrderBy slot.
                    if (!string.IsNullOrEmpty(columnSortInfo.Column.FieldName))
                    {
                        ParameterExpression argParam = Expression.Parameter(type, "m");
                        Tuple<PropertyInfo, MemberExpression> propertyInfo =  GetPropertyMemberExpressionInfo(argParam, type, columnSortInfo.Column.FieldName);

                        if (columnSortInfo.Column.SortMode == ColumnSortMode.Custom|| propertyInfo.Item1 == null)
                        {
                            // The identity key m => m, together with the comparer embedded as a
                            // constant, calls the Queryable overload that takes an IComparer<T>,
                            // with the element type used as the key type.
                            var lambda = Expression.Lambda(argParam, argParam);
                            var arg = Expression.Quote(lambda);
                            var comparerArg = Expression.Constant(columnSortInfo.Comparer, typeof(IComparer<T>));
                            resultExpression = Expression.Call(typeof(Queryable), methodName, new Type[] { type, type }, new Expression[] { resultExpression, arg, comparerArg });
                        }
                        else
                        {
                            // The key selector follows the resolved path and is typed by the last
                            // property: FieldName "Customer.Name" gives m => m.Customer.Name with
                            // key type string.
                            var lambda = Expression.Lambda(propertyInfo.Item2, argParam);
                            var arg = Expression.Quote(lambda);
                            resultExpression = Expression.Call(typeof(Queryable), methodName, new Type[] { type, propertyInfo.Item1.PropertyType }, new Expression[] { resultExpression, arg });
                        }

                        // After the first emitted sort, later columns refine the order instead of
                        // replacing it.
                        methodAsc = "ThenBy";
                        methodDesc = "ThenByDescending";
                    }
                }
            }

            return query.Provider.CreateQuery<T>(resultExpression);
        }

        static PropertyInfo GetPropertyInfo(Type parentType, string propertyName)
        {
            PropertyInfo propertyInfo = null;

            string[] split = propertyName.Split('.');
            if (split.Length > 1)
            {
                string subPropertyName = split.Skip(1).Aggregate((a, i) => a + '.' + i);
                propertyInfo = GetPropertyInfo(parentType.GetProperty(split[0]).PropertyType, subPropertyName);
            }
            else
            {
                propertyInfo = parentType.GetProperty(propertyName);
            }

            return propertyInfo;
        }

        /// <summary>
        /// Splits the path on '.', looks up the first segment on parentType, wraps the current
        /// expression in an access to that property, and recurses on the rest with the property's
        /// type. "A.B.C" resolves A, then "B.C", then B, then C, and the returned PropertyInfo
        /// belongs to the last segment. If any segment is not found, both parts of the result are
        /// null.
        /// </summary>
        static Tuple<PropertyInfo, MemberExpression> GetPropertyMemberExpressionInfo(Expression parameter, Type parentType, string propertyName)
        {
            PropertyInfo propertyInfo = null;
            MemberExpression memberExpression = null;

            string[] split = propertyName.Split('.');
            if (split.Length > 1)
            {
                // Aggregate joins the remaining segments back together with '.', so "A.B.C" leaves
                // "B.C".
                string subPropertyName = split.Skip(1).Aggregate((a, i) => a + '.' + i);
                var pro = parentType.GetProperty(split[0]);
                if (pro != null)
                {
                    memberExpression = Expression.MakeMemberAccess(parameter, pro);
                    return GetPropertyMemberExpressionInfo(memberExpression, pro.PropertyType, subPropertyName);
                }
                else
                {
                    return new Tuple<PropertyInfo, MemberExpression>(propertyInfo, memberExpression);
                }

               
            }
            else
            {
                propertyInfo = parentType.GetProperty(propertyName);
                if (propertyInfo != null)
                {
                    memberExpression = Expression.MakeMemberAccess(parameter, propertyInfo);
                }
            }

            return new Tuple<PropertyInfo, MemberExpression>(propertyInfo, memberExpression);
        }
    }
}
