/*
 * Batch-add prompt answers: auto-rename, clear then add, ignore, change naming.
 */
using System.Windows;

namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EBatchNewUnitPromptResult
    {
        AutoRename = 0, //自动改名之后的添加
        Recover = 1, //清空之前的内容之后添加
        Ignore = 2,//忽略
        Change = 3,//更改命名方式
    }
}
