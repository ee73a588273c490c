/*
 * Pairs one tree node with a list of its selected single-date rows; the constructor sets the node,
 * starts the list empty, and checks neither for null.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 已选择的数据信息
    /// </summary>
    public class CSelectBasicStrategyData
    {
        public CSelectBasicStrategyData(CBasicStrategyTreeData treeData)
        {
            TreeData = treeData;
            Datas = new List<CBasicStrategyData>();
        }
        /// <summary>
        /// 树结构节点
        /// </summary>
        public CBasicStrategyTreeData TreeData { get; set; }

        /// <summary>
        /// 已选择的单日期数据列表
        /// </summary>
        public List<CBasicStrategyData> Datas { get; set; }
    }
}
