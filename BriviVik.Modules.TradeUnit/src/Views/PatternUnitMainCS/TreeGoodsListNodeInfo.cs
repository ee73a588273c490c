/*
 * Pairs a pattern goods data model with its DevExpress tree list node.
 */
using DevExpress.XtraTreeList.Nodes;

namespace BriviVik.Modules.TradeUnit.Views.PatternUnitMainCS
{
    using ZenleTec.Modules.Entities.TradeUnit;

    public class TreeGoodsListNodeInfo
    {
        public PatternTreeGoodsModel Data { get; set; }

        public TreeListNode Node { get; set; }
    }
}
