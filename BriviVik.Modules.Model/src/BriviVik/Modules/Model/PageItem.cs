/*
 * An argument object for opening a panel. It pairs a module with its panel attributes and adds an
 * error message and a built-in flag.
 */
using torsafen;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 打开面板传参对象
    /// </summary>
    public class PageItem
    {
        public PageItem()
        {

        }

        public PageItem(ModuleItem moduleItem, PageDockAttr pageAttr)
        {
            PageModule = moduleItem;
            PageAttr = pageAttr;
            // IsSystemWorkspaces is copied from the module once and not kept in sync afterwards; a
            // null moduleItem makes this constructor throw.
            IsSystemWorkspaces = moduleItem.IsSystemWorkspaces;
        }

        /// <summary>
        /// 模块
        /// </summary>
        public ModuleItem PageModule { get; set; }

        /// <summary>
        /// 是否系统工作区
        /// </summary>
        public bool IsSystemWorkspaces { get; set; }

        /// <summary>
        /// 面板类型
        /// </summary>
        public PageDockAttr PageAttr { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrMsg { get; set; }

        /// <summary>
        /// 是否内置打包
        /// </summary>
        public bool IsBuildIn { get; set; }
    }
}
