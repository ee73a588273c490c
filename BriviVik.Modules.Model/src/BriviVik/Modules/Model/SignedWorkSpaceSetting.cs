using System;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 已加载工作区信息，不序列化，存储所有相关信息 = XmlSetting+ PageDockAttr +ModuleItem
    /// </summary>
    public class SignedWorkSpaceSetting
    {
        /// <summary>
        /// 工作区名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否系统默认工作区，系统默认工作区不允许修改、删除、导出工作区
        /// </summary>
        public bool IsSystem { get; set; }

        /// <summary>
        /// 工作区分组名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 工作区文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 工作区备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 工作区过期时间
        /// </summary>
        public string ExpireDate { get; set; }

        /// <summary>
        /// 工作区内容dat文件
        /// </summary>
        public string TmpDatFile { get; set; }

        /// <summary>
        /// 是否本地工作区文件
        /// </summary>
        public bool FromFile { get; set; } = true;

        /// <summary>
        /// xml
        /// </summary>
        public PageDockAttr PageAttr { get; set; }

        /// <summary>
        /// 工作区最后操作时间
        /// 这个时间用以判断工作区文件是否被修改，用于提示用户是否需要保存
        /// </summary>
        public DateTime LastTime { get; set; }

        /// <summary>
        /// 工作区DatFile是否有异常
        /// </summary>
        public bool IsErrorFile { get; set; }
    }
}
