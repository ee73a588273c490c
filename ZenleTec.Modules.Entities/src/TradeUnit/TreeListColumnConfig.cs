/*
 * Defines the XML shape of saved column layouts. TreeListColumnConfig is a flat list of column
 * metadata. TBDisplayConfig holds display items, each pairing a display type with a TBLayoutConfig
 * of columns and sort columns. TBLayoutConfig can be copied and can update a column found by
 * FieldName. TreeListColumnMetadata describes one column's lock, caption, visibility, order and
 * width, plus a control name derived from FieldName.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using CyvaNix.Common;
using System.Xml;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 列信息
    /// </summary>
    [XmlRoot()]
    public sealed class TreeListColumnConfig
    {
        /// <summary>
        /// 版本号
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; } = "v0.1";

        /// <summary>
        /// ctor
        /// </summary>
        public TreeListColumnConfig()
        {
            // Starts empty, so a config with no columns can still be used and added to.
            Metadatas = new List<TreeListColumnMetadata>();
        }

        /// <summary>
        /// 列信息
        /// </summary>
        [XmlArray()]
        public List<TreeListColumnMetadata> Metadatas { get; set; }
    }

    /// <summary>
    /// 组件显示信息
    /// </summary>
    [XmlRoot()]
    public sealed class TBDisplayConfig
    {
        /// <summary>
        /// 版本号
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; } = "1.0.0.0";

        /// <summary>
        /// 显示项列表
        /// </summary>
        [XmlArray()]
        [XmlArrayItem("Display")]
        public List<TBDisplayItem> Items { get; set; } = new List<TBDisplayItem>();

        public TBDisplayConfig()
        {
            Items = new List<TBDisplayItem>();
        }
    }
    
    /// <summary>
    /// 组件显示信息项
    /// </summary>
    public sealed class TBDisplayItem
    {
        /// <summary>
        /// 显示类型
        /// </summary>
        [XmlAttribute]
        public string DisplayType { get; set; }

        /// <summary>
        /// 布局信息
        /// </summary>
        [XmlElement("TBLayoutConfig")]
        public TBLayoutConfig LayoutConfig { get; set; }
    }

    /// <summary>
    /// 组件布局信息
    /// </summary>
    public sealed class TBLayoutConfig
    {
        [XmlAttribute]
        public string Version { get; set; } = "1.0.0.0";

        [XmlArray()]
        [XmlArrayItem("Column")]
        public List<TBSortedColumnMetadata> SortedColumns { get; set; } = new List<TBSortedColumnMetadata>();

        /// <summary>
        /// Only Metadatas needs this constructor; SortedColumns and Version come from their
        /// initializers.
        /// </summary>
        public TBLayoutConfig()
        {
            Metadatas = new List<TreeListColumnMetadata>();
        }

        /// <summary>
        /// Makes a deep copy: each column becomes a new TreeListColumnMetadata, so edits to the
        /// copy leave the source alone. SortedColumns is not copied and stays a new empty list.
        /// layoutConfig and its Metadatas must not be null.
        /// </summary>
        public TBLayoutConfig(TBLayoutConfig layoutConfig)
        {
            Version = layoutConfig.Version;
            Metadatas = new List<TreeListColumnMetadata>(layoutConfig.Metadatas.Count);
            foreach (var info in layoutConfig.Metadatas)
            {
                Metadatas.Add(new TreeListColumnMetadata(info));
            }
        }

        /// <summary>
        /// Unlike the copy constructor, this adds the source's own column objects, so both layouts
        /// then share them and SetColumn on one shows in the other. SortedColumns is left
        /// unchanged.
        /// </summary>
        public void CopyFrom(TBLayoutConfig src)
        {
            Version = src.Version;
            Metadatas.Clear();
            foreach (var info in src.Metadatas)
            {
                Metadatas.Add(info);
            }
        }


        /// <summary>
        /// 列信息
        /// </summary>
        [XmlArray()]
        [XmlArrayItem("Column")]
        public List<TreeListColumnMetadata> Metadatas { get; set; }

        public void SetColumnVisible(string fieldName, bool visible, int visibleIndex)
        {
            // Changes only the first column whose FieldName equals fieldName under a
            // culture-sensitive, case-sensitive compare. If nothing matches, the layout is left
            // untouched.
            var target = Metadatas.Find(c => string.Compare(c.FieldName, fieldName) == 0);
            if (target != null)
            {
                target.Visible = visible;
                target.VisibleIndex = visibleIndex;
            }
        }

        public void SetColumn(string fieldName, bool visible, int visibleIndex, int width)
        {
            // Uses the same lookup as SetColumnVisible and also sets the width.
            var target = Metadatas.Find(c => string.Compare(c.FieldName, fieldName) == 0);
            if (target != null)
            {
                target.Visible = visible;
                target.VisibleIndex = visibleIndex;
                target.Width = width;
            }
        }
    }

    /// <summary>
    /// 树列元信息
    /// </summary>
    public sealed class TreeListColumnMetadata
    {
        private string name;

        public TreeListColumnMetadata()
        {
        }

        public TreeListColumnMetadata(TreeListColumnMetadata columnMetadata)
        {
            // Copies every stored value except Index, which stays 0; Clone copies the same set.
            Lock = columnMetadata.Lock;
            Caption = columnMetadata.Caption;
            FieldName = columnMetadata.FieldName;

            Visible = columnMetadata.Visible;
            VisibleIndex = columnMetadata.VisibleIndex;

            Width = columnMetadata.Width;

        }

        [XmlAttribute]
        public int Index {get;set;}

        /// <summary>
        /// 列是否锁定
        /// true：锁定  false: 不锁定
        /// </summary>
        [XmlAttribute]
        public bool Lock { get; set; }

        /// <summary>
        /// 列头显示名称
        /// </summary>
        [XmlAttribute]
        public string Caption { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        [XmlAttribute]
        public bool Visible { get; set; }

        /// <summary>
        /// 展示的列序号
        /// </summary>
        [XmlAttribute]
        public int VisibleIndex { set; get; }

        /// <summary>
        /// 列宽度
        /// </summary>
        [XmlAttribute]
        public int Width { get; set; }

        /// <summary>
        /// 属性对应的字段名
        /// </summary>
        [XmlAttribute]
        public string FieldName { get; set; }

        [XmlIgnore]
        public string Name
        {
            get
            {
                // Built once as "col" plus FieldName and then cached; for example, FieldName Price
                // gives colPrice. Changing FieldName later does not change Name.
                if(name == null)
                {
                    name = "col" + FieldName;
                }
                return name;
            }
        }

        public TreeListColumnMetadata Clone()
        {
            return new TreeListColumnMetadata()
            {
                Lock = this.Lock,
                FieldName = this.FieldName,
                Caption = this.Caption,
                Visible = this.Visible,
                VisibleIndex = this.VisibleIndex,
                Width = this.Width
            };
        }
    }

    /// <summary>
    /// 组件排序列信息
    /// </summary>
    public class TBSortedColumnMetadata
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// 排序类型
        /// </summary>
        public TBSortOrder SortOrder { get; set; }
    }
}
