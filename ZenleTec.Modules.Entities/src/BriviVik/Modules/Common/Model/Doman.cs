/*
 * Enums for table columns: where a column's data comes from, the header template kind, header
 * horizontal alignment, and which side a column is fixed to.
 */
using System;

namespace BriviVik.Modules.Common.Model
{
    public enum ColumnSource
    {
        Predefined,
        Index,
        TmpIndex,
        None,
        Local,
        DataPacket,
        Normal,
        BasicQuantData
    }

    public enum EHeaderTemplateType
    {
        HTQuote
    }

    public enum EHeaderHorzAlignment
    {
        /// <summary>
        /// Default is 0, so an unset alignment value reads as Default.
        /// </summary>
        Default = 0,
        Near = 1,
        Center = 2,
        Far = 3
    }

    public enum EFixedStyle
    {
        None = 0,
        Left = 1,
        Right = 2
    }
}
