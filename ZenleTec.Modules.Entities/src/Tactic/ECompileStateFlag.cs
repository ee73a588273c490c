using System;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// The source of a compile request. Null, 0, means a newly added menu item triggered it.
    /// </summary>
    public enum ECompileStateFlag
    {
        Null = 0,//判断发出主体  空  表示新添加菜单 
        Single,//单条编译
        BatchFunc,//批量编译函数 包括formula内部的函数
        BatchFormula,//批量编译公式
        /// <summary>
        /// Marked as unused in its own comment, but it still holds number 4, so removing it would
        /// shift the numbers of the members after it.
        /// </summary>
        WillAll,//暂时没有使用
        AllFunc,//编译所有函数 包括formula内部的函数
        AllFormula,//编译所有公式
        Import,//导入编译
        Delete,//删除编译
        Replace,//替换编译
    }
}
