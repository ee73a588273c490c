/*
 * Describes one column of a list template as a flat set of layout settings. Each setting is an XML
 * attribute, so a column serializes to a single element. A derived type is built in one of two
 * ways: empty, which keeps the property initializer defaults, or through the full constructor,
 * which assigns every setting and so replaces those defaults.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BriviVik.Modules.Common.Model
{
    /// <summary>
    /// 列表模板列数据模式的基类
    /// </summary>
    public abstract class ColumnItemBase
    {
        /// <summary>
        /// Leaves the initializer defaults in place: visible, width 75, filtering and best-fit
        /// allowed, MaxWidth 0 and SortOrder.None. XmlSerializer needs a parameterless constructor
        /// to create a derived column while reading.
        /// </summary>
        public ColumnItemBase()
        {
        }

        /// <summary>
        /// Assigns all twelve settings in one pass, so no initializer default survives. For
        /// example, passing false for allowFilter stores false even though the property default is
        /// true.
        /// </summary>
        public ColumnItemBase(string caption, string fieldName, ColumnSource columnSource, int visibleIndex,
            EHeaderHorzAlignment hAlignment, EFixedStyle fixedStyle, bool visible, int maxWidth, int width,
            bool allowBestFit, bool allowFilter, SortOrder sortOrder)
        {
            this.Caption = caption;
            this.FieldName = fieldName;
            this.Source = columnSource;
            this.VisibleIndex = visibleIndex;
            this.HeaderHAlign = hAlignment;
            this.FixedStyle = fixedStyle;
            this.IsVisible = visible;
            this.MaxWidth = maxWidth;
            // No check ties Width to MaxWidth, so a width of 200 with a MaxWidth of 100 is stored
            // exactly as given.
            this.Width = width;
            this.AllowBestFit = allowBestFit;
            this.AllowFilter = allowFilter;
            this.SortOrder = sortOrder;
        }

        /// <summary>
        /// 标题
        /// </summary>
        [XmlAttribute]
        public string Caption { get; set; }

        /// <summary>
        /// 字段名
        /// </summary>
        [XmlAttribute]
        public string FieldName { get; set; }

        /// <summary>
        /// 列数据来源
        /// </summary>
        [XmlAttribute]
        public ColumnSource Source { get; set; }

        /// <summary>
        /// 可见序号
        /// </summary>
        [XmlAttribute]
        public int VisibleIndex { get; set; }

        /// <summary>
        /// 头部水平对齐方式
        /// </summary>
        [XmlAttribute]
        public EHeaderHorzAlignment HeaderHAlign { get; set; }

        /// <summary>
        /// 固定类型
        /// </summary>
        [XmlAttribute]
        public EFixedStyle FixedStyle { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        [XmlAttribute]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// 排序类型
        /// </summary>
        [XmlAttribute]
        public SortOrder SortOrder { get; set; }

        /// <summary>
        /// 最大宽度
        /// </summary>
        [XmlAttribute]
        public int MaxWidth { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [XmlAttribute]
        public int Width { get; set; } = 75;

        /// <summary>
        /// 允许筛选
        /// </summary>
        [XmlAttribute]
        public bool AllowFilter { get; set; } = true;

        /// <summary>
        /// 允许智能宽度
        /// </summary>
        [XmlAttribute]
        public bool AllowBestFit { get; set; } = true;

    } // ColumnItemBase


} // namespace BriviVik.Modules.Common.Model
