/*
 * Extends the column settings with a sequence number, a column id and a flag for columns added at
 * run time, and can produce a shallow copy of itself.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BriviVik.Modules.Common.Model
{
    /// <summary>
    /// 列模式
    /// </summary>
    public class HeaderItemModel : ColumnItemBase
    {
        public HeaderItemModel()
        {
        }

        /// <summary>
        /// Unlike the base property default, an omitted allowFilter here is false. Index starts
        /// equal to visibleIndex, but the two are separate afterwards, and
        /// HeaderTemplateModel.ResetIndex renumbers only Index.
        /// </summary>
        public HeaderItemModel(string caption, string fieldName,
            ColumnSource columnSource, string colName, int visibleIndex = 0,
            EHeaderHorzAlignment hAlignment = EHeaderHorzAlignment.Default, EFixedStyle fixedStyle = EFixedStyle.None,
            bool visible = true, int maxWidth = 0, int width = 75, bool allowBestFit = true, bool allowFilter = false,
            SortOrder sortOrder = SortOrder.None)
            : base(caption, fieldName, columnSource, visibleIndex, hAlignment, fixedStyle, visible, maxWidth, width,
                allowBestFit, allowFilter, sortOrder)
        {
            this.Index = visibleIndex;
            this.HeaderName = colName;
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 列Id
        /// </summary>
        public string HeaderName { get; set; }

        /// <summary>
        /// 标题，与Caption相同 
        /// </summary>
        public string HeaderCaption
        {
            // HeaderCaption reads and writes Caption itself, so setting either one changes both.
            get { return this.Caption; }
            set { this.Caption = value; }
        }

        /// <summary>
        /// 是否为动态添加的
        /// </summary>
        public bool IsDynamicAdd { get; set; }

        public object Clone()
        {
            // MemberwiseClone copies every field, including the base ones, into a new object of
            // the same runtime type. Any reference held in a field is shared by the two objects,
            // not copied.
            return this.MemberwiseClone();
        }
    }
}
