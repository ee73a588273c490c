using System;

namespace BriviVik.Modules.Common
{
    /// <summary>
    /// State kept in a grid control's Tag that controls how its header layout is loaded, saved and
    /// restored.
    /// </summary>
    public class GridControlTag
    {
        /// <summary>
        /// 表头版本
        /// </summary>
        public string LayoutVersion { get; set; } = string.Empty;
        /// <summary>
        /// 用户布局文件
        /// </summary>
        public string LayoutFile { get; set; }
        /// <summary>
        /// 默认布局文件
        /// </summary>
        public string DefaultLayoutFile { get; set; }
        /// <summary>
        /// 是否忽略读取(保存)布局标记
        /// </summary>
        public bool IsIgnoreLayout { get; set; } = false;
        /// <summary>
        /// 优先级最高的额外表头
        /// </summary>
        public object Extra { get; set; }
        /// <summary>
        /// 表头变化后的保存标记
        /// </summary>
        public bool IsSaveFlag { get; set; }
        /// <summary>
        /// 是否需要还原布局
        /// </summary>
        public bool RestoreLayout { get; set; } = false;
        /// <summary>
        /// 额外附加数据
        /// </summary>
        public object Tag { get; set; }
        /// <summary>
        /// 恢复布局后执行
        /// </summary>
        public Action AfterRestoreLayoutAction { get; set; }
        /// <summary>
        /// 自定义恢复表头显示样式的方法
        /// </summary>
        public Action RestoreDisplayLayoutAction { get; set; }
        /// <summary>
        /// 自定义保存表头显示样式的方法
        /// </summary>
        public Action SaveDisplayLayoutAction { get; set; }
        /// <summary>
        /// 弹出表头编辑器方法
        /// </summary>
        public Action PopColumnEditorAction { get; set; }
    }
}
