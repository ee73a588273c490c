using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.StockUnit;
using CyvaNix.Common;

namespace BriviVik.Common.StockUnit
{
    /// <summary>
    /// 选股结果中的一个品种及选出它的公式组
    /// </summary>
    public class ScreenExecResult
    {
        public torsafen.NativeCodeID CodeID { get; set; }

        public ScreenTacticsGroup TacticsGroup { get; set; }
    }

    /// <summary>
    /// 一次选股中各公式组的执行结果(按组序号), 各选股单元的结果汇入同一组;
    /// 最后按集合运算表达式(如"(1+2)*3", 数字为公式组序号)合成选股结果
    /// </summary>
    public class ScreenExecResultManager
    {
        private readonly SortedDictionary<int, ScreenExecTacticsGroup> groups = new SortedDictionary<int, ScreenExecTacticsGroup>();

        public ScreenExecTacticsGroup ReadScreenExecTacticsGroup(ScreenTacticsGroup tacticsGroup)
        {
            lock (groups)
            {
                if (!groups.TryGetValue(tacticsGroup.Seq, out var execGroup))
                {
                    execGroup = new ScreenExecTacticsGroup { TacticsGroup = tacticsGroup };
                    groups.Add(tacticsGroup.Seq, execGroup);
                }
                return execGroup;
            }
        }

        /// <summary>
        /// 按表达式合成各组标记的品种; 表达式为空时取各组之并
        /// </summary>
        public List<ScreenExecResult> ReadScreenExecResultList(string logicalOperationSetting)
        {
            List<ScreenExecTacticsGroup> execGroups;
            lock (groups)
            {
                execGroups = groups.Values.ToList();
            }
            var datas = execGroups.Select(x => x.MarkSymbols.Distinct().Cast<object>().ToList()).ToList();
            IEnumerable<torsafen.NativeCodeID> codeIds;
            if (string.IsNullOrEmpty(logicalOperationSetting))
            {
                codeIds = datas.SelectMany(x => x).Cast<torsafen.NativeCodeID>().Distinct();
            }
            else
            {
                var expression = new SetExpression();
                expression.Reset(datas, logicalOperationSetting);
                codeIds = (expression.Calcualte() ?? new List<object>()).Cast<torsafen.NativeCodeID>();
            }
            return codeIds.Select(x => new ScreenExecResult
            {
                CodeID = x,
                TacticsGroup = execGroups.First(g => g.MarkSymbols.Contains(x)).TacticsGroup
            }).ToList();
        }
    }
}
