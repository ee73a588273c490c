/*
 * Each dialog answer has a fixed code, from Cancel at 0 to Rename at 5.
 */
using System.Windows;

namespace ZenleTec.Modules.Entities.Rpt
{
    //当策略 品种 工作空间名称已存在时，是否覆盖
    //对话框统一返回结果
    public enum ECoverPromptResult
    {
        Cancel = 0,
        Yes = 1,
        AllYes = 2,
        No = 3,
        AllNo = 4,
        Rename = 5,
    }
}
