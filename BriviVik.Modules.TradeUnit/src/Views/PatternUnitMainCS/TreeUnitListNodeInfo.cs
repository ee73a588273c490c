/*
 * Holds one tree node together with its unit model, an ID, an IsLoadChild flag and a
 * ChildNodeManager created fresh for every instance.
 */
using DevExpress.XtraTreeList.Nodes;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views.PatternUnitMainCS
{
    public class TreeUnitListNodeInfo
    {
        public int ID { get; set; }
        public TreeListNode Node { get; set; }
        public PatternTreeUnitModel Data { get; set; }

        public bool IsLoadChild { get; set; }

        public ChildNodeManager Childs { get; set; } = new ChildNodeManager();
    }
}
