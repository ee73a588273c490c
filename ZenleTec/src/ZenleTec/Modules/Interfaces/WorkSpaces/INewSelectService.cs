/*
 * Declares the new-selection contract: GetFuncCategories supplies function categories, NewSelect
 * takes a NewSelectModel, and the Selected event carries SelectedEventArgs.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Interfaces.WorkSpaces
{
    /// <summary>
    /// 新选择操作
    /// </summary>
    public interface INewSelectService
    {
        /// <summary>
        /// 获取方法分类
        /// </summary>
        List<CFuncCategory> GetFuncCategories();

        /// <summary>
        /// 新选择
        /// </summary>
        void NewSelect(NewSelectModel SelectModel);

        event EventHandler<SelectedEventArgs> Selected;
    }

}
