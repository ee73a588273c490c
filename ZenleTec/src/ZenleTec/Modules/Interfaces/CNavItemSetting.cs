using System;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Interfaces
{
    /// <summary>
    /// Describes one navigation module entry as XML attributes.
    /// </summary>
    [Serializable]
    public class CNavItemSetting
    {
        /// <summary>
        /// XmlSerializer needs this constructor. When the attributes are absent, the defaults are
        /// the Documents region and visible.
        /// </summary>
        public CNavItemSetting()
        {
            DocumentLocation = Regions.Documents;
            IsVisible = true;
        }

        /// <summary>
        /// 模块标识
        /// </summary>
        [XmlAttribute]
        public string Key { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        [XmlAttribute]
        public string Caption { get; set; }

        /// <summary>
        /// 模块图标
        /// </summary>
        [XmlAttribute]
        public string Image { get; set; }

        /// <summary>
        /// ViewModel类型
        /// </summary>
        [XmlAttribute]
        public string VM { get; set; }

        /// <summary>
        /// VM所在的程序集
        /// </summary>
        [XmlAttribute]
        public string VMAssmbly { get; set; }

        /// <summary>
        /// 视图
        /// </summary>
        [XmlAttribute]
        public string View { get; set; }

        /// <summary>
        /// 是否允许打开多个实例
        /// </summary>
        [XmlAttribute]
        public bool MultiInstance { get; set; }

        /// <summary>
        /// 呈现区位置
        /// </summary>
        [XmlAttribute]
        public string DocumentLocation { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        [XmlAttribute]
        public bool IsVisible { get; set; }
    }
}
