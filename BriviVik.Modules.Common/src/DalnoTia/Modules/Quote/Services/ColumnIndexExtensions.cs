/*
 * Turns the index groups of an index template into predefined grid column items:
 * IndexSnapshot.Create yields one snapshot per tactic variable, and each snapshot becomes an
 * IndexData column whose caption and field name come from the snapshot's lazy values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Common.Model;
using DalnoTia.Modules.Quote.Model;

namespace DalnoTia.Modules.Quote.Services
{
    public static class ColumnIndexExtensions
    {
        public static IEnumerable<TemplateColumnItem> Convert(IndexTemplateItem indexTemplate, int groupCountOnTemplate)
        {
            if (indexTemplate == null)
            {
                throw new ArgumentNullException(nameof(indexTemplate));
            }

            var groups = indexTemplate.Setting.Groups;
            // Groups already on the template count too: one setting group plus zero on the
            // template gives true, so captions are bare variable names, while one plus one gives
            // false and captions get a group suffix.
            var isSingleGroup = (groups.Count() + groupCountOnTemplate) == 1;
            return IndexSnapshot.Create(groups, isSingleGroup)
                .Select(x => ConvertFrom(x))
                .ToArray();
        }

        public static TemplateColumnItem ConvertFrom(this IndexSnapshot snap)
        {
            return TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.IndexData, 
                    snap.ColumnCaption.Value,
                    snap.FieldName.Value,
                    EHeaderHorzAlignment.Near,
                    EFixedStyle.None, 
                    true, 
                    200,
                    80,
                    true,
                    false,
                    System.Windows.Forms.SortOrder.None,
                    ColumnSource.Normal);
        }
    }
}
