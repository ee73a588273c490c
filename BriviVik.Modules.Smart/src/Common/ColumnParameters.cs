/*
 * A value type that pairs a grid column's header text with the entity type and the property name
 * the column reads.
 */
using DevExpress.XtraGrid.Columns;
using System;

namespace BriviVik.Modules.Smart.Common
{
    /// <summary>
    /// Being a struct, every assignment copies all three values, so changing a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct ColumnParameters
    {
        #region 公共属性
        public string ColumnHeaderText
        {
            get;
            set;
        }

        public Type EntityType
        {
            get;
            set;
        }

        public string PropertyName
        {
            get;
            set;
        }
        #endregion
    }
}
