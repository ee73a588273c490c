/*
 * Copies TreeList column layout to and from TreeListColumnMetadata. CreateMetadata takes a
 * snapshot of caption, visibility, position, width and a lock flag, and FillBackToTreeListColumn
 * writes caption, visibility, position and width back. Columns and metadata are paired by
 * FieldName through GetKey, and the lock flag is kept as a string in the column's Tag.
 */
using System;
using System.Linq;
using DevExpress.XtraTreeList.Columns;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views.ColumnEditor
{
    internal static class MetadataExtensions
    {
        public const string LockTag = "lock";

        /// <summary>
        /// Substring match: any string Tag containing "lock" counts as locked. A null or non-string
        /// Tag gives false.
        /// </summary>
        public static bool GetLock(this TreeListColumn column)
        {
            string tag = column.Tag as string;
            return tag != null && tag.Contains(LockTag);
        }

        /// <summary>
        /// Replaces whatever the Tag held before.
        /// </summary>
        public static void SetLock(this TreeListColumn column)
        {
            column.Tag = LockTag;
        }

        public static TreeListColumnMetadata CreateMetadata(this TreeListColumn column)
        {
            return new TreeListColumnMetadata
            {
                Lock = GetLock(column),
                FieldName = column.FieldName,
                Caption = column.Caption,
                Visible = column.Visible,
                VisibleIndex = column.VisibleIndex,
                Width = column.Width
            };
        }

        /// <summary>
        /// Lock and FieldName are not written back. Each property is assigned only when it differs
        /// from the column's current value.
        /// </summary>
        public static void FillBackToTreeListColumn(this TreeListColumnMetadata metadata, TreeListColumn column)
        {
            if (metadata.Caption != column.Caption)
            {
                column.Caption = metadata.Caption;
            }

            SetVisible(column, metadata.Visible, metadata.VisibleIndex);

            if (column.Width != metadata.Width)
            {
                column.Width = metadata.Width;
            }
        }

        /// <summary>
        /// A hidden column gets VisibleIndex -1. For example, visible false with index 4 sets
        /// VisibleIndex to -1 and then Visible to false. The index is applied before the Visible
        /// flag.
        /// </summary>
        private static void SetVisible(this TreeListColumn column, bool visible, int visibleIndex)
        {
            int newVisibleIndex = visible ? visibleIndex : -1;

            if (newVisibleIndex != column.VisibleIndex)
            {
                column.VisibleIndex = newVisibleIndex;
            }

            if (visible != column.Visible)
            {
                column.Visible = visible;
            }
        }

        /// <summary>
        /// FieldName is the key that pairs a column with its saved metadata.
        /// </summary>
        public static string GetKey(this TreeListColumn column)
        {
            return column.FieldName;
        }

        public static string GetKey(this TreeListColumnMetadata metadata)
        {
            return metadata.FieldName;
        }
    }
}
