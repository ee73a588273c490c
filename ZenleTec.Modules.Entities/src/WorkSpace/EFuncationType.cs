/*
 * Codes for the kinds of window or document a workspace can hold, from chart views to user-defined
 * functions and indicators.
 */
namespace ZenleTec.Modules.Entities.WorkSpace
{
    public enum EFuncationType
    {
        /// <summary>
        /// Zero, so an unassigned field of this type reads as None.
        /// </summary>
        None = 0,
        DChart = 1,                             // 分时图
        KChart = 2,                             // K线图
        TChart = 3,                             // 图表
        PChart = 4,                             // 批量K线
        EmptySpace = 5,                         // 空白窗口
        UserFunc = 6,                           // 用户自定义函数
        UserFormular = 7,                       // 用户自定义指标
        WorkWindow = 8,                         // 自定义工作区
        MChart = 9,                             // 模拟盘
        FChart = 10,                            // 综合(Flash)图表
        TacticDocument = 11                     // 战法文档
    }
}
