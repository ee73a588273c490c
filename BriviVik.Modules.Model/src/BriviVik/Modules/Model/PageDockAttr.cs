/*
 * A serializable description of a docked panel: class name, index, title, icon, flags, group, sort
 * order, times and the modules shown in it. ModuleItems is created on its first read. Modules
 * returns the module titles as a comma-separated string whenever that list exists, and the stored
 * string otherwise. Clone copies the panel shallowly and then replaces the module list with clones
 * of each module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using torsafen;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 面板中属性对象
    /// </summary>
    [Serializable]
    public class PageDockAttr : ICloneable
    {
        /// <summary>
        /// New panels start as first-load and closeable; IsLock defaults to true through its
        /// initializer.
        /// </summary>
        public PageDockAttr()
        { 
            IsFirstLoad = true;
            IsCloseable = true;
        }

        /// <summary>
        /// 面板对象类名
        /// </summary>
        public string PageClassName { get; set; }

        /// <summary>
        /// 面板索引
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// 面板名称
        /// </summary>
        public string PageTitle { get; set; }

        /// <summary>
        /// 面板图标
        /// </summary>
        public string PageIcon { get; set; }

        /// <summary>
        /// 是否首次加载面板
        /// </summary>
        public bool IsFirstLoad { get; set; }

        /// <summary>
        /// 是否允许关闭
        /// </summary>
        public bool IsCloseable { get;  set; }

        /// <summary>
        /// 是否自定义面板
        /// </summary>
        public bool IsUserCustom { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        [XmlIgnore]
        public bool IsChecked { get; set; }

        /// <summary>
        /// 是否联动
        /// </summary>
        public bool IsLock { get; set; } = true;

        /// <summary>
        /// 内容模块
        /// </summary>
        private List<ModuleItem> moduleItems;
        /// <summary>
        /// 内容模块
        /// </summary>
        public List<ModuleItem> ModuleItems
        {
            get
            {
                // Any read creates an empty list, and from then on Modules stops returning its
                // stored string.
                if (moduleItems == null)
                {
                    moduleItems = new List<ModuleItem>();
                }
                return moduleItems;
            }
            set
            {
                moduleItems = value;
            }
        }

        private string modules = string.Empty;
        /// <summary>
        /// 内容模块--用逗号隔开
        /// </summary>
        public string Modules
        {
            get
            {
                // The stored string is returned only while the list was never created or was set
                // to null. For example, a stored value of "A,B" reads back as "A,B" with no list.
                // Once the list exists, the setter's value is ignored on read.
                if (moduleItems == null)
                {
                    return modules;
                }
                else
                {
                    // Joins the module titles, so modules titled X and Y give "X,Y" and an empty
                    // list gives an empty string.
                    return string.Join(",",moduleItems.Select(it => it.ModuleTitle));
                }
            }
            set
            {
               modules = value;
            }
        }

        /// <summary>
        /// 面板分组
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 排序号码
        /// </summary>
        public int SortIndex { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 最后保存时间
        /// </summary>
        public DateTime LastTime { get; set; }

        /// <summary>
        /// 备注 导入包时使用
        /// </summary>
        [XmlIgnore]
        public string Remark { get; set; }

        /// <summary>
        /// 导入信息
        /// </summary>
        [XmlIgnore]
        public NativeImportSetting ImportSetting { get; set; }


        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone copies every field, including moduleItems, modules and
            // ImportSetting, so at this point the copy still shares the source's list.
            PageDockAttr pageDockAttr = this.MemberwiseClone() as PageDockAttr;
            // Replaces the shared list with a new list of cloned ModuleItems, so adding or
            // removing modules in the copy, or reassigning their properties, leaves the source
            // alone. When the source list was never created, the copy has none either and keeps
            // the stored string.
            if (moduleItems != null)
            {
                pageDockAttr.ModuleItems = new List<ModuleItem>();
                foreach (var itemx in moduleItems)
                {
                    pageDockAttr.ModuleItems.Add(itemx.Clone() as ModuleItem);
                }
            }
            return pageDockAttr;
        }
    }
}
