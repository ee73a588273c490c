using System;
using System.ComponentModel;

namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// Field used to sort workspace templates. Default's description is "*", so its label shows as
    /// an asterisk.
    /// </summary>
    [Serializable]
    public enum EWorkspaceSortType
    {
        /// <summary>
        /// 模板名称
        /// </summary>
        [Description("名称")]
        Title,

        /// <summary>
        /// 模板类型
        /// </summary>
        [Description("类型")]
        Type,

        /// <summary>
        /// 创建时间
        /// </summary>
        [Description("创建时间")]
        CreateTime,

        /// <summary>
        /// 修改时间
        /// </summary>
        [Description("修改时间")]
        LastTime,

        /// <summary>
        /// 描述
        /// </summary>
        [Description("描述")]
        Remark,

        /// <summary>
        /// 默认
        /// </summary>
        [Description("*")]
        Default
    }
}
