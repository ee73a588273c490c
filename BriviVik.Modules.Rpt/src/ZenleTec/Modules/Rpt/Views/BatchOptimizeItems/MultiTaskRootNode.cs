using System.Collections.ObjectModel;

namespace ZenleTec.Modules.Rpt.Views.BatchOptimizeItems
{
    /// <summary>
    /// 导入多任务时任务树的根：顶层节点的集合。
    /// </summary>
    public class MultiTaskRootNode : ObservableCollection<COptimizeArgsNode>
    {
    }
}
